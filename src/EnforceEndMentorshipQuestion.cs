/*
 * 描述： 掌門終止師徒關係（強制）Event類
 */

public class EnforceEndMentorshipQuestion : IGUIEvent
{
    /// <summary>
    /// Role id from the constructor that is sent to HandleEnforceExit on confirm. Because the field
    /// is public, it can be changed before OK is pressed.
    /// </summary>
    public int iRole;

    public EnforceEndMentorshipQuestion(int role)
    {
        iRole = role;
    }

    public void ProcessOK()
    {
        PlayerManager.mentorshipManager.HandleEnforceExit(true, iRole);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
