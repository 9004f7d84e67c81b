/// <summary>
/// Recharge activity types (RechargeAwardsManager.acts key, PayActivityMainGUI.OpenSonGUI index).
/// </summary>
public enum ACTIVITY_TYPE
{
    DailyAccumulatedPayMainGUI = 5,
}
