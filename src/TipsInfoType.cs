/// <summary>
/// Seconds a TipsInfoGUI notice stays up before it closes.
/// </summary>
public static class TipsInfoType
{
    public const int MessageThenClose = 3;
}
