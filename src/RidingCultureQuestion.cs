/// <summary>
/// OK closes the dialog and then follows the flag given at construction. True opens the item shop.
/// False first marks the training need as shown on the mount window, when one was passed, then
/// sends the mount-training request.
/// </summary>
public class RidingCultureQuestion : IGUIEvent {
    private bool toOpenShop;
    private MountGUI mountGUI;
    public RidingCultureQuestion(MountGUI gui, bool openGUI) {
        this.mountGUI = gui;
        this.toOpenShop = openGUI;
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        if (this.toOpenShop) {
            Control.guiManager.OpenGUI(new StoreBusinessGUI(BusinessManager.EnumStoreSellList.NormalList, BusinessManager.EnumStorePropsType.DaoJu));
        }else {
            if (mountGUI != null) {
                mountGUI.SetHadShowTrainNeed(true);
            }
            PlayerManager.mountManager.HandleMountTraining(true, null);
        }
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
