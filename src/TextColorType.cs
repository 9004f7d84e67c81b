/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum TextColorType
{
    Yellow = 0,
    White = 2,
    Red = 9,
}
