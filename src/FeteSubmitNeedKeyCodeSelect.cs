/// <summary>
/// Event codes of FeteSubmitDetailGUI.
/// </summary>
public enum FeteSubmitNeedKeyCodeSelect
{
    JIAO = 0,
    WENHAO = 1,
    SHUAXIN = 2,
}
