/// <summary>
/// Event codes of FeteSubmitGrabPackGUI.
/// </summary>
public enum EnumFeteButton
{
    FGBP_DESBTN = 0,
    FGBP_GRAB = 1,
    FGBP_SPEED = 2,
}
