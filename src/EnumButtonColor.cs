/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum EnumButtonColor
{
    Gold = 0,
    Blue = 4,
}
