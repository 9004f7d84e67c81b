/// <summary>
/// OK calls HandleLoginBattlefield with its last flag true, then closes the dialog; cancel only
/// closes it.
/// </summary>
public class WatchAthleticsQuestion : IGUIEvent {
    public WatchAthleticsQuestion() {
    }
    public void ProcessOK() {
        Control.playerManager.HandleLoginBattlefield(true, null, true);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
