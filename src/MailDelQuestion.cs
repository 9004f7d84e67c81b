/// <summary>
/// OK passes the whole stored array of mail ids to DelMail in a single call, then closes the
/// dialog; cancel only closes it.
/// </summary>
public class MailDelQuestion : IGUIEvent {
    public long[] mailID;
    public MailDelQuestion(long[] mailID) {
        this.mailID = mailID;
    }
    public void ProcessOK() {
        Control.mailManager.DelMail(true, this.mailID, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
