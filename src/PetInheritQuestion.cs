/// <summary>
/// OK sends the source pet id, destination pet id and inherit type given to the constructor, then
/// closes the dialog; cancel only closes it.
/// </summary>
public class PetInheritQuestion : IGUIEvent {
    private short iScrId;
    private short iDestId;
    private byte iType;
    public PetInheritQuestion(short scrId, short destId, byte type) {
        iScrId = scrId;
        iDestId = destId;
        iType = type;
    }
    public void ProcessOK() {
        PlayerManager.petManager.HandleInherit(true, iScrId, iDestId, iType, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
