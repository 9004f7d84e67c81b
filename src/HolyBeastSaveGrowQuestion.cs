/*
 * 描述： 金声玉振 保存成长值
 */

public class HolyBeastSaveGrowQuestion : IGUIEvent
{
    public HolyBeastSaveGrowQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // Closes the dialog, then saves the grow value; no data beyond the flag is passed.
        Control.alphardSystemManager.SaveGrow(true);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
