/*
 * 描述： 装备属性重置确认框Event类
 */
public class EquipResetQuestion : IGUIEvent
{
    //装备Guid
    private long lGuid;

    public EquipResetQuestion()
    {
    }

    public void ProcessOK()
    {
        // Closes first, then asks for an attribute reset of the equipment whose guid SetData
        // stored, so SetData must be called before confirm.
        Control.guiManager.CloseGUI();
        Control.equipmentManager.ResetEquipmentAttr(true, lGuid);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    public void SetData(long guid)
    {
        lGuid = guid;
    }
}
