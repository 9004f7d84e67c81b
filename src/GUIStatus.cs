/// <summary>
/// Close event of GuildWarReportGUI.
/// </summary>
public enum GUIStatus
{
    OnCloseGuildWarReport = 0,
}
