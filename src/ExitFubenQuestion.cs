/*
 * 描述： 退出副本问题Event类
 */
public class ExitFubenQuestion : IGUIEvent
{
    private bool isFinishFuben;

    public ExitFubenQuestion(bool isfinish)
    {
        isFinishFuben = isfinish;
    }

    public void ProcessOK()
    {
        // The logout request is sent before the guide check, so it goes out whether or not the
        // guide is active.
        Control.playerManager.HandleLogoutFuben(true);

        // With the guide active, the guide step becomes 1 after a finished fuben and 0 otherwise.
        // Without the guide, no step changes.
        if (Control.guideManager.GetState() && isFinishFuben)
        {
            Control.guideManager.ChangeStatusStep(1);
        }
        else if(Control.guideManager.GetState()&&!isFinishFuben)
        {

            Control.guideManager.ChangeStatusStep(0);
        }

            Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        // While the guide is active, cancelling leaves the dialog open.
        if (!Control.guideManager.GetState())
        {
            Control.guiManager.CloseGUI();
        }
    }
}
