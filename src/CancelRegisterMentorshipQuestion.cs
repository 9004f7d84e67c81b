/*
 * 描述： 取消师徒注册问题Event类
 */

public class CancelRegisterMentorshipQuestion : IGUIEvent
{
    /// <summary>
    /// True when the registration being cancelled is a master's, false when it is a prentice's.
    /// </summary>
    private bool isRegisterMaster;

    public CancelRegisterMentorshipQuestion(bool isMaster)
    {
        isRegisterMaster = isMaster;
    }

    public void ProcessOK()
    {
        // The flag becomes the request code: 1 when isRegisterMaster is true, 0 otherwise. The
        // dialog closes after either request.
        if (isRegisterMaster)
        {
            PlayerManager.mentorshipManager.HandleCancelRegisterPrentice(true, 1);
        }else
        {
            PlayerManager.mentorshipManager.HandleCancelRegisterPrentice(true, 0);
        }

        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
