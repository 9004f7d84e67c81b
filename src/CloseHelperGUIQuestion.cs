/*
 * 描述： 初識界面中點擊返回按鈕的框
 */
public class CloseHelperGUIQuestion : IGUIEvent
{
    public CloseHelperGUIQuestion()
    {
    }

    public void ProcessOK()
    {
        // Confirming closes every open GUI, whereas cancelling closes only this dialog.
        Control.guiManager.CloseAllGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
