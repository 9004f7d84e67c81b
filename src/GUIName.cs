/// <summary>
/// Event codes of windows, by window name.
/// </summary>
public class GUIName
{
    /// <summary>
    /// Event codes of ChooseTrialsGUI; NO_CLICK_POINT is what CurrentClickButton answers when no
    /// button was clicked.
    /// </summary>
    public enum ChooseTrialsGUI
    {
        NO_CLICK_POINT = -1,
        UI_CLOSE = 0,
        UI_ENTER_TRIALS = 1,
        UI_BUY_TIMES = 2,
        UI_CHANGE_LEFT_PAGE = 3,
        UI_CHANGE_RIGHT_PAGE = 4,
    }
}
