/// <summary>
/// Event codes of RelicDiggerGUI, below its 100 and 101. DIG_ONE and DIG_TEN are also the dig type
/// sent with the request (the free dig sends 0).
/// </summary>
public enum GUIStatusType
{
    CLOSE = 0,
    DIG_ONE = 1,
    DIG_TEN = 2,
    FREE_DIG = 3,
    OPEN_PACKAGE = 4,
    CLICK_ITEM_INFO = 5,
    OPEN_PLAYER_MENU = 6,
}
