/*
 * 描述： 购买宝石次数的问题Event类
 */
public class BuyStonesQuestion : IGUIEvent
{
    public BuyStonesQuestion()
    {
    }

    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        // Confirming does not buy anything itself; it closes this dialog and opens the normal
        // store list filtered to the BaoShi props type.
        Control.guiManager.OpenGUI(new StoreBusinessGUI(BusinessManager.EnumStoreSellList.NormalList, BusinessManager.EnumStorePropsType.BaoShi));
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
