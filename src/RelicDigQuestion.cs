/// <summary>
/// OK closes the dialog, then sends a dig request with the stored current round followed by the dig
/// type; cancel only closes it.
/// </summary>
public class RelicDigQuestion : IGUIEvent {
    private byte iType;
    private int iCurrRound;
    public RelicDigQuestion(byte type, int round) {
        this.iType = type;
        this.iCurrRound = round;
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        PlayerManager.relicDiggerManager.HandleDig(true, iCurrRound, iType, null);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
