/// <summary>
/// Both buttons close the dialog and start the APK install, so the install runs whichever button is
/// pressed.
/// </summary>
public class RestartClientInstall : IGUIEvent {
    public RestartClientInstall() {
    }

    public void ProcessOK() {

        Control.guiManager.CloseGUI();
        Control.updateManager.InstallAPK();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
        Control.updateManager.InstallAPK();
    }
}
