/*
 * 描述： 拍卖行购买高价物品提示Event类
 */
public class BuyAuctionHighPriceQuestion : IGUIEvent
{
    //购买物品Guid
    private long lGuid;
    //购买确认文字
    private string strText;

    public BuyAuctionHighPriceQuestion()
    {
    }

    /// <summary>
    /// After the high-price warning the normal purchase confirmation follows.
    /// </summary>
    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        BuyFromAuctionQuestion tmpEvent = new BuyFromAuctionQuestion();
        tmpEvent.SetData(lGuid);
        Control.guiManager.OpenGUI(new QuestionGUI(strText, tmpEvent));
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }

    public void SetData(long guid, string text)
    {
        this.lGuid = guid;
        this.strText = text;
    }
}
