/// <summary>
/// OK sends HandleTeamAIInvite with reply 1 for the stored role and scene ids, then closes. Cancel
/// only closes, sending no reply and removing no invite entry.
/// </summary>
public class TeamInvitationAiQuestion : IGUIEvent {
    private int invitationId;
    private int fubenID;
    public TeamInvitationAiQuestion(int role, int sceneID) {
        invitationId = role;
        fubenID = sceneID;
    }
    public void ProcessOK() {
        Control.playerManager.HandleTeamAIInvite(true, invitationId, fubenID, 1, null);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
