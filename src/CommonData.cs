/// <summary>
/// Codes shared by server replies.
/// </summary>
public static class CommonData
{
    public const short SUCCEED = 0;
}
