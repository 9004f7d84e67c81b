/// <summary>
/// Event codes of DailyAnswerGUI.
/// </summary>
public enum DailyAnswerButtonType
{
    Close = 0,
    AnswerStart = 1,
    AnswerReturn = 2,
    AnswerSure = 3,
    AnswerSelect = 4,
}
