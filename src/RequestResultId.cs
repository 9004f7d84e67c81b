/// <summary>
/// Result code (short) of the online/offline award replies.
/// </summary>
public static class RequestResultId
{
    public const short Success = 0;
    public const short ParaError = -1;
    public const short ServerError = -2;
    public const short OnLineAwardLater = -3;
    public const short OnLineAward_Geted = -4;
}
