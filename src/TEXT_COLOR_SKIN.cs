/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum TEXT_COLOR_SKIN
{
    ITEM = 2,
}
