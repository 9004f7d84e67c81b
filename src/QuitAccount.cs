/// <summary>
/// Both buttons close the dialog with CloseGUI and call QuitAccountFreeData, unlike
/// JumpToUserLogin, which calls CloseAllGUI.
/// </summary>
public class QuitAccount : IGUIEvent {
    public QuitAccount() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        Control.actorManager.QuitAccountFreeData();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
        Control.actorManager.QuitAccountFreeData();
    }
}
