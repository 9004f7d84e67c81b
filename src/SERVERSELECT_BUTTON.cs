/// <summary>
/// Event codes of ServerSelectGUI: 0 goes back to the server choice, 1 connects.
/// </summary>
public enum SERVERSELECT_BUTTON
{
    QUIT_BUTTON = 0,
    ENTER_BUTTON = 1,
}
