/*
 * 描述： 金声玉振吞噬一键
 */
public class HolyBeastSwallowOneKeyQuestion : IGUIEvent
{
	public HolyBeastSwallowOneKeyQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // Swallows by one key for the beast type selected at confirm time, after closing the
        // dialog.
        Control.alphardSystemManager.SwallowSpiritOnkey(true, AlphardSystemManager.iSelectHolyBeastType);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
