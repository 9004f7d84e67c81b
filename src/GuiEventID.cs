/// <summary>
/// Close event of WorldmapGUI and YunYingZhengCeGUI, apart from their numbered events (100 to 301,
/// 1 to 4).
/// </summary>
public static class GuiEventID
{
    public const int CLOSE = 0;
}
