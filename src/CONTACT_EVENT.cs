/// <summary>
/// Event codes of MailContactGUI.
/// </summary>
public enum CONTACT_EVENT
{
    CONTACT_CLOSE = 0,
    CONTACT_SELECT_PLAYER = 1,
}
