/// <summary>
/// Holds a crossing id and a birth position. OK requests entry to that crossing and then sets
/// enterFubenPos to the stored position before closing the dialog; cancel only closes it.
/// </summary>
public class LoginCompletedStarQuestion : IGUIEvent {
    private int iCrossingId;
    private UnityEngine.Vector3 bornPos;
    public LoginCompletedStarQuestion(int crossing,UnityEngine.Vector3 pos) {
        this.iCrossingId = crossing;
        this.bornPos = pos;
    }
    public void ProcessOK() {
        Control.sceneManager.HandleLoginFuben(true, this.iCrossingId, null);
        Control.sceneManager.enterFubenPos = bornPos;
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
