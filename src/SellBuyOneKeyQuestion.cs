/// <summary>
/// OK sends the one-key sell-equipment request and closes the dialog; cancel closes it and reopens
/// the one-key selling window.
/// </summary>
public class SellBuyOneKeyQuestion : IGUIEvent {
    public SellBuyOneKeyQuestion() {
    }
    public void ProcessOK() {
        Control.businessManager.SellEquipBuyOnekey(true, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
        Control.guiManager.OpenGUI(new SellBuyOneKeyGUI());
    }
}
