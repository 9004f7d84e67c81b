/// <summary>
/// OK calls GrabLibao with the stored send id and argument 1, then closes the dialog; cancel only
/// closes it.
/// </summary>
public class SpeedGrabTiliQuestion : IGUIEvent {
    private int sendId;
    public SpeedGrabTiliQuestion(int sendId) {
        this.sendId = sendId;
    }
    public void ProcessOK() {
        Control.feteManager.GrabLibao(true, this.sendId, 1, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
