/*
 * 描述： 解散战队问题Event类
 */
public class DissolveClanQuestion : IGUIEvent
{
    public DissolveClanQuestion()
    {
    }

    public void ProcessOK()
    {
        // Dissolving goes through the same exit request as leaving. ExitClanQuestion opens this
        // dialog when the leader is the only member.
        Control.playerManager.HandleExitClan(true);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
