/// <summary>
/// Rank type sent with and read back from the cross-server rank request (CSBattleManager.GetBattleRanks).
/// </summary>
public enum CSBattleRankType
{
    LimitTower = 2,
}
