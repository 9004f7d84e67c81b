/// <summary>
/// Event codes of SelectRoleGUI and SelectionBoxGUI.
/// </summary>
public enum ButtonEvent
{
    BTN_RETURN = 0,
    BE_SELECT_ROLE = 1,
    BTN_CREATE_ROLE = 2,
    BTN_ENTER_GAME = 3,
    BTN_DELETE_ROLE = 4,
    BTN_QUIT = 5,
    BTN_CONFIM = 6,
}
