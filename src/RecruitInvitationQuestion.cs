/// <summary>
/// Replies to a recruit invitation from the stored role id: OK answers 1 and cancel answers 0. Both
/// then remove that invitation's Recruit entry and close the dialog.
/// </summary>
public class RecruitInvitationQuestion : IGUIEvent {
    private int invitationId;
    public RecruitInvitationQuestion(int role) {
        invitationId = role;
    }
    public void ProcessOK() {
        PlayerManager.mentorshipManager.HandleReplyRecruit(true, invitationId, 1, null);
        Control.playerManager.RemoveInviteGUI(invitationId, EInvitationType.Recruit);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        PlayerManager.mentorshipManager.HandleReplyRecruit(true, invitationId, 0, null);
        Control.playerManager.RemoveInviteGUI(invitationId, EInvitationType.Recruit);
        Control.guiManager.CloseGUI();
    }
}
