/*
 * 描述： 战队邀请问韩Event类
 */
public class ClanInvitationQuestion : IGUIEvent
{
    /// <summary>
    /// Id from the constructor that identifies the invitation, both in the reply and when its
    /// invite GUI is removed.
    /// </summary>
    private int invitationId;

    public ClanInvitationQuestion(int role)
    {
        invitationId=role;
    }

    public void ProcessOK()
    {
        // Accepting sends reply code 0, while ProcessCancel sends 1 with the same id. Both paths
        // then remove the invite GUI and close the dialog, so declining clears the invitation too.
        Control.playerManager.HandleReplyClanInvite(true,0,invitationId);
        Control.playerManager.RemoveInviteGUI(invitationId, EInvitationType.Clan);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.playerManager.HandleReplyClanInvite(true, 1, invitationId);
        Control.playerManager.RemoveInviteGUI(invitationId, EInvitationType.Clan);
        Control.guiManager.CloseGUI();
    }
}
