/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum TextColor
{
    normal = 0,
    yellow = 0,
    WHITE = 2,
    white = 2,
    green = 3,
    blue = 4,
    orange = 6,
    red = 9,
    black = 11,
}
