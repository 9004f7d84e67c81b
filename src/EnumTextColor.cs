/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum EnumTextColor
{
    Gold = 0,
    Green = 3,
    Orange = 6,
}
