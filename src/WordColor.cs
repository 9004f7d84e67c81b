/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum WordColor
{
    White0 = 2,
    Green = 3,
    Yellow2 = 7,
    Red = 9,
    Black = 11,
}
