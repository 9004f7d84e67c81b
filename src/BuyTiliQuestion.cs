/*
 * 描述： 购买体力次数的问题Event类
 */
public class BuyTiliQuestion : IGUIEvent
{
    public BuyTiliQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // Confirming closes this dialog and opens the normal store list filtered to the XiaoHao
        // props type, where the actual purchase is made.
        Control.guiManager.OpenGUI(new StoreBusinessGUI(BusinessManager.EnumStoreSellList.NormalList, BusinessManager.EnumStorePropsType.XiaoHao));
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
