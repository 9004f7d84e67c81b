/// <summary>
/// tipsType passed with player value changes (0 no tip, 1 chat, 2 prompt, 3 both).
/// </summary>
public static class AddReduceType
{
    public const int Libao = 1;
    public const int ShengDanJi = 1;
}
