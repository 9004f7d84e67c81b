/// <summary>
/// OK picks up the attachment of the stored mail id. Both buttons close GUI_QuestionGUI by its id,
/// while most other handlers call CloseGUI with no argument.
/// </summary>
public class MailPayQuestion : IGUIEvent {
    private long mailID = -1L;
    public MailPayQuestion(long mailID) {
        this.mailID = mailID;
    }
    public void ProcessOK() {
        Control.mailManager.PickAttachMent(true, this.mailID, null);
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }
}
