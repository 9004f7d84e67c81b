/// <summary>
/// OK calls HandleLoginFuben with the trial id given to the constructor, then closes the dialog;
/// cancel only closes it.
/// </summary>
public class JoinTrialsCheckQuestion : IGUIEvent {
    private int trialsId;
    public JoinTrialsCheckQuestion(int id) {
        this.trialsId = id;
    }
    public void ProcessOK() {
        Control.sceneManager.HandleLoginFuben(true, this.trialsId, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
