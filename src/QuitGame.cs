/// <summary>
/// Both buttons close all windows and quit the game with the flag false.
/// </summary>
public class QuitGame : IGUIEvent {
    public QuitGame() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseAllGUI();
        Control.QuitGame(false);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseAllGUI();
        Control.QuitGame(false);
    }
}
