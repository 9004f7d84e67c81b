/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum EColor
{
    Black = 11,
    CYAN = 4,
    ORANGE = 6,
    WHITE = 2,
}
