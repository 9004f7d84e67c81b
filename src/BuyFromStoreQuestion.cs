/*
 * 描述： 从商城购买道具Event类
 */
public class BuyFromStoreQuestion : IGUIEvent
{
    /// <summary>
    /// Purchase quantity, 1 unless SetBuyNum changes it.
    /// </summary>
    private int iNum = 1;

    public BuyFromStoreQuestion()
    {
    }

    public void ProcessOK()
    {
        // The item number is read from the package manager's currently selected props when OK is
        // pressed, not stored here, so that selection must still be the item being bought.
        Control.businessManager.BuyFromStore(true,Control.packageManager.SelectProps.BizAttr.iBianHao, iNum);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    public void SetBuyNum(int num)
    {
        iNum = num;
    }
}
