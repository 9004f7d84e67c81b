/// <summary>
/// OK closes every window, installs the device service and quits; cancel also closes everything and
/// quits.
/// </summary>
public class InstallServiceQuestion : IGUIEvent {
    public InstallServiceQuestion() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseAllGUI();
        DeviceInterface.InstallService();
        Control.QuitGame(false);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseAllGUI();
        Control.QuitGame(false);
    }
}
