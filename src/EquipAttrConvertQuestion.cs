/*
 * 描述： 装备属性转换Event类
 */
public class EquipAttrConvertQuestion : IGUIEvent
{
    //第一个道具位置
    private int firstPropsWeiZhi;

    //第二个道具位置
    private int secondPropsWeiZhi;

    public EquipAttrConvertQuestion()
    {
    }

    public void ProcessOK()
    {
        // Closes first, then converts attributes between the two package positions stored by
        // SetData, which must be called beforehand. The positions are passed in the order they
        // were stored.
        Control.guiManager.CloseGUI();
        Control.equipmentManager.ConvertEquipmentAttr(true,firstPropsWeiZhi,secondPropsWeiZhi);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    /// <summary>
    /// Records the first and second positions in that order.
    /// </summary>
    public void SetData(int firstWeiZhi,int secondWeiZhi)
    {
        firstPropsWeiZhi=firstWeiZhi;
        secondPropsWeiZhi=secondWeiZhi;
    }
}
