/*
 * 描述： 主動終止師徒關係Event類
 */

public class InitiativeEndMentorshipQuestion : IGUIEvent
{

    public int iRole;

    public InitiativeEndMentorshipQuestion()
    {
    }

    public void ProcessOK()
    {
        // The voluntary exit request carries nothing but the flag; the dialog closes after sending
        // it.
        PlayerManager.mentorshipManager.HandleInitiativeExit(true);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
