/*
 * 描述： 金声玉振元宝召唤
 */
public class HolyBeastIngotCallQuestion : IGUIEvent
{
	public HolyBeastIngotCallQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // The spirit call targets the beast type held in AlphardSystemManager.iSelectHolyBeastType
        // at the moment of confirm.
        Control.alphardSystemManager.CallSpirit(true, AlphardSystemManager.iSelectHolyBeastType);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
