/// <summary>
/// OK closes the dialog and then calls HandleRecharge; cancel only closes it.
/// </summary>
public class RechargeQuestion : IGUIEvent {
    public RechargeQuestion() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        Control.playerManager.HandleRecharge();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
