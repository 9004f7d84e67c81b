/// <summary>
/// 描述：时装绑定问题GUIEvent
/// </summary>
public class FashionDressBindingQuestion :IGUIEvent
{
    public FashionDressBindingQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // Uses the currently selected props: its second type, narrowed to byte, and its position.
        // That selection must still be the fashion item when OK is pressed.
        Control.equipmentManager.ChangeFashionDress(true, (byte)Control.packageManager.SelectProps.iSecondType,
            Control.packageManager.SelectProps.iWeiZhi);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
    
}
