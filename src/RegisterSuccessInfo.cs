/// <summary>
/// Both buttons save the login account as the username and an empty string as the password, close
/// every window, and open a new login screen.
/// </summary>
public class RegisterSuccessInfo : IGUIEvent {
    public RegisterSuccessInfo() {
    }
    public void ProcessOK() {
        Config.SaveUsername(PlayerManager.strLoginAccount);
        Config.SavePassword(string.Empty);
        Control.guiManager.CloseAllGUI();
        Control.guiManager.OpenGUI(new UserLoginGUI());
    }

    public void ProcessCancel() {
        Config.SaveUsername(PlayerManager.strLoginAccount);
        Config.SavePassword(string.Empty);
        Control.guiManager.CloseAllGUI();
        Control.guiManager.OpenGUI(new UserLoginGUI());
    }
}
