/// <summary>
/// Event codes of ChooseLimitTowerGUI.
/// </summary>
public enum CHOOSECROSSINGEVENT
{
    CLOSE = 0,
    ENTER = 1,
    BUY = 2,
    JIXIAN = 3,
    XUEZHAN = 4,
    SELECT = 5,
    SHOWRANK = 6,
    OPENDES = 7,
    BOTTOM = 8,
    TOP = 9,
    VIEWPLAYER = 10,
}
