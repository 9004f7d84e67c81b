/// <summary>
/// Replies to a team invite for the stored role and scene: OK sends 0 and cancel sends 1, the
/// reverse of the recruit dialog's 1 and 0. Both then remove the Team invite entry and close the
/// dialog.
/// </summary>
public class TeamInvitationQuestion : IGUIEvent {
    private int invitationId;
    private int fubenID;
    public TeamInvitationQuestion(int role, int sceneID) {
        invitationId = role;
        fubenID = sceneID;
    }
    public void ProcessOK() {
        Control.playerManager.HandleReplyTeamInvite(true, 0, invitationId, fubenID, null);
        Control.playerManager.RemoveInviteGUI(invitationId, EInvitationType.Team);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.playerManager.HandleReplyTeamInvite(true, 1, invitationId, fubenID, null);
        Control.playerManager.RemoveInviteGUI(invitationId, EInvitationType.Team);
        Control.guiManager.CloseGUI();
    }
}
