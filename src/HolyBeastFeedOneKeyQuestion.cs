/*
 * 描述： 金声玉振一键補充确认
 */
public class HolyBeastFeedOneKeyQuestion : IGUIEvent
{
	public HolyBeastFeedOneKeyQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // Feeds the selected beast type, with -1L and 1 as the fixed last two arguments of this
        // one-key path.
        Control.alphardSystemManager.FeedHolyBeast(true, AlphardSystemManager.iSelectHolyBeastType, -1L, 1);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
