/// <summary>
/// Recharge activity types (RechargeAwardsManager.acts key, PayActivityMainGUI.OpenSonGUI index).
/// </summary>
public enum ActType
{
    ConsumedRanking = 8,
}
