/*
 * 描述： 从NPC购买道具Event类
 */
public class BuyFromNPCQuestion : IGUIEvent
{
    //购买物品编号
    private int iBianHao;

    //购买物品Guid
    private long guid;

    //购买数量
    private int iNum = 1;

    public BuyFromNPCQuestion()
    {
    }

    /// <summary>
    /// Sends the NPC purchase with the item number and guid from SetData. The quantity comes from
    /// SetBuyNum and stays 1 if that is never called. The dialog closes after the request.
    /// </summary>
    public void ProcessOK()
    {
        Control.businessManager.BuyFromNPC(true, this.iBianHao,iNum,this.guid);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    public void SetData(int iBianHao, long guid)
    {
        this.iBianHao=iBianHao;
        this.guid=guid;
    }

    /// <summary>
    /// Replaces the purchase quantity with the given value as is, without range checks.
    /// </summary>
    public void SetBuyNum(int num)
    {
        iNum = num;
    }
}
