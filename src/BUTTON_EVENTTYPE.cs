/// <summary>
/// Event codes of NumberPadGUI; NUMBERn is n.
/// </summary>
public enum BUTTON_EVENTTYPE
{
    NUMBER0 = 0,
    NUMBER1 = 1,
    NUMBER2 = 2,
    NUMBER3 = 3,
    NUMBER4 = 4,
    NUMBER5 = 5,
    NUMBER6 = 6,
    NUMBER7 = 7,
    NUMBER8 = 8,
    NUMBER9 = 9,
    CLOSE = 10,
    BACKSPACE = 11,
    DELETE = 12,
    MAX = 13,
    MIN = 14,
    OK = 15,
}
