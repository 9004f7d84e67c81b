/// <summary>
/// Only ingots count here. If they fall short of the stored cost, the not-enough handler runs and
/// CloseGUI is skipped; otherwise HandleFlopCard gets 1 and the stored card index, and the dialog
/// closes.
/// </summary>
public class PayForFlopCardQuestion : IGUIEvent {
    private int iNeedIngot;
    private byte iIndex;
    public PayForFlopCardQuestion(int ingot,byte index) {
        this.iNeedIngot = ingot;
        this.iIndex = index;
    }
    public void ProcessOK() {
        if (PlayerManager.player.iIngot < iNeedIngot) {
            Control.playerManager.HandleIngotNotEnough();
            return;
        }
        PlayerManager.wingManager.HandleFlopCard(true, 1, this.iIndex, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
