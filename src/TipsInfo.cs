/// <summary>
/// Seconds a TipsInfoGUI notice stays up.
/// </summary>
public static class TipsInfo
{
    public const int Info_1 = 1;
    public const int Info_2 = 2;
    public const int Info_3 = 3;
}
