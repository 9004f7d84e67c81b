/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum FontColorType
{
    Yellow1 = 0,
    White = 2,
    Green1 = 3,
}
