/// <summary>
/// Keys of the rects and images in the HelperGrowGUI layout read by HelperScheduleGUI; each key is the
/// number in its name.
/// </summary>
public static class ResEnum
{
    public const int ID4 = 4;
    public const int ID12 = 12;
    public const int ID14 = 14;
    public const int ID23 = 23;
    public const int ID42 = 42;
    public const int ID45 = 45;
    public const int ID74 = 74;
    public const int ID105 = 105;
}
