/// <summary>
/// tipsType passed with player value changes (0 no tip, 1 chat, 2 prompt, 3 both).
/// </summary>
public enum EXPENDTYPE
{
    CROSSING = 1,
}
