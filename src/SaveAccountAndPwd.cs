/// <summary>
/// Follow-up to an account-save prompt, where OK depends on the save type given at construction.
/// Only ModifySave acts: it closes the info and modify-password windows, fills any open login
/// window with the username and an empty password, saves the username, and clears the saved
/// password. Cancel closes everything and opens a new login window.
/// </summary>
public class SaveAccountAndPwd : IGUIEvent {
    public enum EnumSaveAccountType
    {
        LoginSave =0,
        ModifySave,
        QuickRegSave,
    }
    private EnumSaveAccountType saveType;
    private string strUserName;
    private string strPwd;
    public SaveAccountAndPwd(EnumSaveAccountType type, string username, string pwd) {
        this.saveType = type;
        this.strUserName = username;
        this.strPwd = pwd;
    }
    public void ProcessOK() {
        // For LoginSave and QuickRegSave, OK does nothing, and no window is closed.
        if (saveType == EnumSaveAccountType.LoginSave) { 
        }else if (saveType == EnumSaveAccountType.ModifySave) {
            Control.guiManager.CloseGUI(GUIDef.GUI_ShowInfoGUI);
            Control.guiManager.CloseGUI(GUIDef.GUI_ModifyPasswordGUI);
            UserLoginGUI userLoginGUI = (UserLoginGUI)Control.guiManager.FindGUI(GUIDef.GUI_UserLoginGUI);
            if (userLoginGUI != null) {
                userLoginGUI.SetUserName(strUserName);
                userLoginGUI.SetPassWord(string.Empty);
            }
            // Runs whether or not a login window was found above.
            Config.SaveUsername(strUserName);
            Config.UnSavePassword();
        }
        else if (saveType == EnumSaveAccountType.QuickRegSave) { }
    }

    public void ProcessCancel() {
        Control.guiManager.CloseAllGUI();
        Control.guiManager.OpenGUI(new UserLoginGUI());
    }
}
