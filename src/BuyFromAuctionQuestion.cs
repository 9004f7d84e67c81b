/*
 * 描述： 从拍卖行购买道具Event类
 */
public class BuyFromAuctionQuestion : IGUIEvent
{
    //购买物品Guid
    private long lGuid;

    public BuyFromAuctionQuestion()
    {
    }

    /// <summary>
    /// The dialog closes first, then the auction purchase goes out for the guid that SetData
    /// stored, so SetData must be called before confirm.
    /// </summary>
    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
       Control.businessManager.BuyFromAuction(true,lGuid);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    /// <summary>
    /// Stores the guid of the auction item that ProcessOK will buy.
    /// </summary>
    public void SetData(long guid)
    {
        this.lGuid=guid;
    }
}
