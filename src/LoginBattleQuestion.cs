/// <summary>
/// OK calls HandleLoginBattlefield with its last flag false, then closes the dialog; cancel only
/// closes it.
/// </summary>
public class LoginBattleQuestion : IGUIEvent {
    public LoginBattleQuestion() {
    }
    public void ProcessOK() {
        Control.playerManager.HandleLoginBattlefield(true, null, false);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
