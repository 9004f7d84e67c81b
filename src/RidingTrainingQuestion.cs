/// <summary>
/// The enum type is stored as a byte, and the time is narrowed to short when OK sends the training
/// request; the dialog then closes.
/// </summary>
public class RidingTrainingQuestion : IGUIEvent {
    private byte type;
    private int iTime;
    public RidingTrainingQuestion(ERidingTrain type, int time) {
        this.type = (byte)type;
        this.iTime = time;
    }
    public void ProcessOK() {
        PlayerManager.mountManager.HandleTrainingRiding(true, type, (short)iTime, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
