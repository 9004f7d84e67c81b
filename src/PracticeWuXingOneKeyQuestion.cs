/// <summary>
/// OK closes the dialog, sets the static one-key flag, and only then starts growth with the
/// currently selected grow type; cancel only closes.
/// </summary>
public class PracticeWuXingOneKeyQuestion : IGUIEvent {
    public PracticeWuXingOneKeyQuestion() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        AlphardSystemManager.isPracticeWuXingOneKey = true;
        Control.alphardSystemManager.WuXingGrow(true, AlphardSystemManager.iSelectGrowType, null);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
