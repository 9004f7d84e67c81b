/// <summary>
/// Event codes of ModifyPasswordGUI and MoneyTreeGUI.
/// </summary>
public enum Events
{
    Close = 0,
    Sure = 1,
    ChangePassWord = 2,
}
