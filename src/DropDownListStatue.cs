/// <summary>
/// DropDownListGUI event codes.
/// </summary>
public enum DropDownListStatue
{
    CLOSE_THIS = 0,
    LEFT_MOUSE_BUTTON_CLICK,
}
