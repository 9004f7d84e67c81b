/*
 * 描述： 金声玉振刷新冷却时间确认
 */
public class HolyBeastClearCDQuestion : IGUIEvent
{
	public HolyBeastClearCDQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // The beast type is read from the static AlphardSystemManager.iSelectHolyBeastType when OK
        // is pressed, after the dialog has closed.
        Control.alphardSystemManager.ClearCallCooling(true, AlphardSystemManager.iSelectHolyBeastType);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
