/// <summary>
/// OK closes the dialog, then opens the money-tree window singleton; cancel only closes.
/// </summary>
public class UseMoneyTreeQuestion : IGUIEvent {
    public UseMoneyTreeQuestion() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        Control.guiManager.OpenGUI(MoneyTreeGUI.Instance());
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
