/// <summary>
/// Result code (short) at the start of rank and recharge-activity replies.
/// </summary>
public enum ResultType : short
{
    OK = 0,
    NO = -1,
    SERVER_ERROR = -2,
}
