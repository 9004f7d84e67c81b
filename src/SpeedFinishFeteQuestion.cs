/// <summary>
/// OK calls JiaoTask with argument 1, then closes the dialog; cancel only closes it.
/// </summary>
public class SpeedFinishFeteQuestion : IGUIEvent {
    public SpeedFinishFeteQuestion() {
    }
    public void ProcessOK() {
        Control.feteManager.JiaoTask(true, 1, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
