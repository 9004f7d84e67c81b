/// <summary>
/// Seconds a TipsInfoGUI notice stays up.
/// </summary>
public enum TipsCommon
{
    HINT = 2,
    POWER = 3,
}
