/// <summary>
/// DailyFirstPayGUI event codes.
/// </summary>
public enum DailyFirstPayStatus
{
    GET_DAILY_BENEFITS = 1,
    CHANGE_SET,
    VIEW_INFO,
}
