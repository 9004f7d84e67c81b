/// <summary>
/// Event codes of MountIllustratedGUI.
/// </summary>
public enum MountIllustratedEvent
{
    CLOSE = 0,
    SELECT_DIFF_MOUNT = 1,
    LEFT_PAGE = 2,
    RIGHT_PAGE = 3,
}
