/// <summary>
/// Modes of NPCBusinessGUI.FlashTheBtnName.
/// </summary>
public enum E_GUI_Control
{
    E_GUICONTROL_MODE_ACTIVATE = 0,
    E_GUICONTROL_MODE_BEGIN_TIMER = 1,
}
