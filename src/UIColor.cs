/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum UIColor
{
    Yellow = 0,
    Gray = 1,
    White = 2,
    Green = 3,
    Orange = 6,
    Red = 9,
}
