/// <summary>
/// The lock choice is stored as byte 1 for true or 0 for false. OK closes the dialog before sending
/// it together with the pet id.
/// </summary>
public class PetLockQuestion : IGUIEvent {
    public byte isLock;
    public short iPetId;
    public PetLockQuestion(short pet,bool islock) {
        iPetId = pet;
        this.isLock = (islock ? (byte)1 : (byte)0);
    }
    public void ProcessOK() {
        Control.guiManager.CloseGUI();
        PlayerManager.petManager.HandleLockPet(true, iPetId, isLock, null);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
