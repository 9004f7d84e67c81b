/*
 * 描述： 关闭竞技场奖励领取
 */
public class CloseArenacontestQuestion : IGUIEvent
{
    public CloseArenacontestQuestion()
    {
    }

    public void ProcessOK()
    {
        // Closes this dialog and the arena contest GUI, then releases the arena manager's data
        // through FreeData. Cancelling leaves both untouched.
        Control.guiManager.CloseGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_ArenacontestGUI);
        Control.arenacontestManager.FreeData();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

}
