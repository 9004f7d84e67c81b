/// <summary>
/// Rank tabs of ChooseLimitTowerGUI (index into ShowNames).
/// </summary>
public static class CrossingRankTabs
{
    public const int LocalRank = 0;
    public const int CsRank = 1;
}
