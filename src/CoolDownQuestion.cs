/// <summary>
/// 点击“元神出窍”冷却之后的问题马上出现
/// </summary>
public class CoolDownQuestion : IGUIEvent
{
    public CoolDownQuestion()
    {
    }

    public void ProcessOK()
    {
        // Sends the cooldown request to the spirit manager, then closes; cancelling only closes.
        Control.spiritManager.CoolDown(true);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
