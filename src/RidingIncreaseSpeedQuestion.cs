/// <summary>
/// OK closes the dialog, then either opens the item shop when constructed with true or sends the
/// mount speed-increase request; cancel only closes.
/// </summary>
public class RidingIncreaseSpeedQuestion : IGUIEvent {
    private bool toOpenShop;
    public RidingIncreaseSpeedQuestion(bool openShop) {
        this.toOpenShop = openShop;
    }

    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        if (this.toOpenShop) {
            Control.guiManager.OpenGUI(new StoreBusinessGUI(BusinessManager.EnumStoreSellList.NormalList, BusinessManager.EnumStorePropsType.DaoJu));
        }else {
            PlayerManager.mountManager.HandleIncreaseSpeed(true, null);
        }
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
