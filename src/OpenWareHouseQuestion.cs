/// <summary>
/// OK closes the dialog, then requests opening the warehouse; cancel only closes it.
/// </summary>
public class OpenWareHouseQuestion : IGUIEvent {
    public OpenWareHouseQuestion() {
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        Control.packageManager.OpenWareHouseDir(true, null);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
