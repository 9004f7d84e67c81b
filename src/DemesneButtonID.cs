/// <summary>
/// Event codes of GuildDemesneWarGUI.
/// </summary>
public enum DemesneButtonID
{
    Close = 0,
    AtkPrev = 1,
    AtkNext = 2,
    DefPrev = 3,
    DefNext = 4,
    Join = 5,
}
