/// <summary>
/// Event codes of FeteSubmitGUI (CLOSE 0 and SWICH 1, as its own GUIEvent(0) and GUIEvent(1)) and
/// PlayerEquipGUI.
/// </summary>
public enum EventTypeEnum
{
    CLOSE = 0,
    SWICH = 1,
    EVENT_SELECT_EUQIP = 2,
    EVENT_SELECT_FASHION_DRESS = 3,
    EVENT_OPEN_PACKAGE = 4,
    EVENT_OPEN_PLAYER_ATTRIBUTE = 5,
    EVENT_OPEN_PLAYER_OFFICER = 6,
}
