/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum ETextColor
{
    否定打击色 = 9,
}
