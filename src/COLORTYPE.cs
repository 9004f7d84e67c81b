/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum COLORTYPE
{
    YELLOW = 0,
    WHITE = 2,
    GREEN = 3,
    RED = 9,
}
