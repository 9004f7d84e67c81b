/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum GUIColor
{
    Yellow = 0,
    White = 2,
    WillPurple = 5,
    Orange = 6,
}
