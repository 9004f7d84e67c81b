/// <summary>
/// Tip type codes ONE and TWO, numbered from 1, so 0 matches neither.
/// </summary>
public enum TIPS_TYPE
{
    ONE = 1,
    TWO = 2,
}
