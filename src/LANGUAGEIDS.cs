/// <summary>
/// The type and the seconds of the notice TipsInfoGUI shows after a screenshot is saved.
/// </summary>
public enum LANGUAGEIDS
{
    SUCCESSFULLY1 = 1,
    SUCCESSFULLY2 = 2,
}
