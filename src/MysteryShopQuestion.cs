/// <summary>
/// OK closes the dialog and then requests a mystery-shop refresh using the refresh type given to
/// the constructor; cancel only closes it.
/// </summary>
public class MysteryShopQuestion : IGUIEvent {
    private int refreshType;
    public MysteryShopQuestion(int refreshType) {
        this.refreshType = refreshType;
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        Control.mysteryShopManager.Refresh(true, this.refreshType, null);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
