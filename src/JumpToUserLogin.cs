/// <summary>
/// Both buttons close every window and call QuitAccountFreeData, so either choice has the same
/// effect.
/// </summary>
public class JumpToUserLogin : IGUIEvent {
    public JumpToUserLogin() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseAllGUI();
        Control.actorManager.QuitAccountFreeData();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseAllGUI();
        Control.actorManager.QuitAccountFreeData();
    }
}
