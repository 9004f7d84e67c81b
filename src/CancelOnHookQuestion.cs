/*
 * 描述： 取消挂机问题Event类
 */
public class CancelOnHookQuestion : IGUIEvent
{
    public CancelOnHookQuestion()
    {
    }

    public void ProcessOK()
    {
        // Sends the cancel request first, then closes this dialog and, by id, the on-hook GUI as
        // well.
        Control.playerManager.HandleOnHookCancel(true);
        Control.guiManager.CloseGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_OnHookGUI);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
