/// <summary>
/// Close event of ServerSelectPostGUI, its event 0.
/// </summary>
public enum SERVERSELECTPOST_BUTTON
{
    QUIT_BUTTON = 0,
}
