/*
 * Holds the chosen payment type and amount between two steps. First, HandlerPay with card details
 * checks card input and sends the pay message. Later, HandlerPay with an order id and session
 * records the order in statistics and calls the pay method of the current Android activity.
 */
using UnityEngine;

public class PayManager
{
    /// <summary>
    /// These codes equal the tab indices of PayGUI's tab list.
    /// </summary>
    public static int PAYTYPE_ALIPAY = 0;
    public static int PAYTYPE_UNIONPAY = 1;
    public static int PAYTYPE_SHENZHOUPAY = 2;

    public int payType;
    public int payAmount;

    public static string orderid;
    public string session;

    public PayManager() { }

    /// <summary>
    /// 发送充值的消息！
    /// </summary>
    /// <param name="paytype">支付类型：0支付宝，1银联，2神州行充值卡</param>
    /// <param name="amount">金额</param>
    /// <param name="cardnumber">卡号</param>
    /// <param name="password">密码</param>
    private void HandlerPayMessage(int paytype, float amount, string cardnumber, string password)
    {
        // Reads the payType field rather than the paytype parameter. HandlerPay sets the field to
        // the same value just before this call, so types 0, 1 and 2 go out as bytes 1, 2 and 3.
        byte type = (byte)(payType + 1);
        Message m = new Message(4108);
        m.PutByte(type);
        m.PutFloat(amount);
        m.PutString(cardnumber);
        m.PutString(password);
        m.Send();
        m = null;

        MessageHandler.EnableSendingStatus(14106);
    }

    public void HandlerPay(int type, int amount, string cardnumber, string password)
    {
        payType = type;
        payAmount = amount;

        // Only the card type is checked. A number shorter than 10 characters or a password shorter
        // than 3 opens an error box and sends nothing.
        if (type == PAYTYPE_SHENZHOUPAY)
        {
            if (cardnumber.Length < 10)
            {
                Control.guiManager.OpenGUI(new ShowPayInfoGUI("充值卡卡号长度错误！"));
                return;
            }

            if (password.Length < 3)
            {
                Control.guiManager.OpenGUI(new ShowPayInfoGUI("充值卡密码长度错误！"));
                return;
            }
        }

        HandlerPayMessage(type, payAmount, cardnumber, password);
    }

    /// <summary>
    /// Uses the payType and payAmount stored by the first HandlerPay, and any type other than 0 or
    /// 1 is labelled as a card. The statistics record 100 items per unit of amount, so an amount of
    /// 10 becomes "1000金元宝" and 1000.
    /// </summary>
    public void HandlerPay(string orderid_, string session)
    {   
        orderid = orderid_;

        string typeMark = null;
        if (payType == PAYTYPE_ALIPAY)
        {
            typeMark = "支付宝";
        }
        else if (payType == PAYTYPE_UNIONPAY)
        {
            typeMark = "银联";
        }
        else
        {
            typeMark = "充值卡";
        }

        //统计充值 初始化充值订单
        Statistics.OnPay(false, orderid_,payAmount *100 + "金元宝", payAmount, payAmount * 100, typeMark);

        // Calls pay on the current Unity player activity through the Android Java bridge, which
        // exists only in Android builds.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("pay", payType, payAmount, orderid_, session);
    }
}
