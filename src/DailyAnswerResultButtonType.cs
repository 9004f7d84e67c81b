/// <summary>
/// Event codes of DailyAnswerResultGUI.
/// </summary>
public enum DailyAnswerResultButtonType
{
    Close = 0,
    Return = 1,
    NextQuestion = 2,
    PropsInfo = 3,
}
