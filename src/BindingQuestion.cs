/*
 * 描述： 装备绑定问题Event类
 */
public class BindingQuestion : IGUIEvent
{
    public BindingQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // Uses the package manager's currently selected item, so SelectProps must be set before
        // this dialog opens.
        Control.equipmentManager.ChangeEquipment(true, Control.packageManager.SelectProps.iPosition, Control.packageManager.SelectProps.iWeiZhi, null);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
