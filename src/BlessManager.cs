/*
 * Keeps the client's copy of praying and blessing data in static fields and drives five request
 * and reply exchanges with the server. Each public method serves both halves of an exchange. With
 * isReq true it checks what it can locally, sends a Message and reports the pending reply to
 * MessageHandler. With isReq false it reads the reply, which starts with a short result code;
 * listed negative codes show a tip and stop. When the code is 0 it overwrites the static fields
 * from the reply, records point changes for Pray and OneKeyPray, and adjusts the player's currency
 * locally.
 */
using System.Collections.Generic;

public class BlessManager
{
    private static int prayProgress = 0;
    private static byte prayNormalType = 0;
    private static int prayNormalCost = 0;
    private static byte prayProType = 0;
    private static int prayProCost = 0;
    private static byte buyPrayType = 0;
    private static int buyPrayPrice = 0;
    private static int buyPrayNum = 0;


    private static int prayRemainCount = 0;
    private static int getBlessRemain = 0;
    private static int blessPoint = 0;
    private static OneKeyBless[] onekey_pray_list = null;
    private static string[] onekey_pray_tips = null;

    /// <summary>
    /// This class only appends to the list: each Pray or OneKeyPray reply with code 0 adds one
    /// entry holding the change in bless points.
    /// </summary>
    private static LinkedList<ChangeOfBless> listOfChanges = new LinkedList<ChangeOfBless>();

    public static LinkedList<ChangeOfBless> ListOfChanges
    {
        // Returns the live list, so callers see entries as they are added.
        get { return BlessManager.listOfChanges; }
    }

    public const int MAX_START_COUNT = 7;

    //=====================
    //一键祈禳：列表
    //==========================

    public static OneKeyBless[] OneKeyPrayList
    {
        get
        {
            return BlessManager.onekey_pray_list;
        }
    }

    public static string[] OneKeyPrayTips
    {
        get
        {
            return onekey_pray_tips;
        }
    }
    //=====================
    //祈禳前 进度条上的进度
    //==========================
    public static int PrayProgress
    {
        get { return prayProgress; }
    }
    //=====================
    //祈禳消耗价格
    //==========================
    public static byte PrayNormalType
    {
        get { return prayNormalType; }
    }

    public static int PrayNormalCost
    {
        get { return prayNormalCost; }
    }

    public static byte PrayProType
    {
        get { return prayProType; }
    }

    public static int PrayProCost
    {
        get { return prayProCost; }
    }
    //==================================
    //购买祈禳数量
    //========================
    public static byte BuyPrayType
    {
        get { return buyPrayType; }
    }
    public static int BuyPrayPrice
    {
        get { return buyPrayPrice; }
    }
    public static int BuyPrayNum
    {
        get { return buyPrayNum; }
    }
    //=================
    //祈禳剩余次数
    //====================
    public static int PrayRemainCount
    {
        get { return prayRemainCount; }
    }
    //==================
    //获得祝福后，剩余祝福点，参加战斗自动获得祝福用
    //========================================
    public static int GetBlessRemain
    {
        get { return getBlessRemain; }
    }

    //=============
    //当前祝福点
    //=================
    public static int BlessPoint
    {
        get { return blessPoint; }
    }

    /// <summary>
    /// The reply fields must be read in exactly this order, because each Get call consumes the next
    /// value in the message.
    /// </summary>
    public static void InitBless(bool isReq, Message msg = null)
    {
        if (isReq)
        {
            //向服务器请求信息
            msg = new Message((short)4700);
            msg.Send();
            // Every request in this class passes a status value equal to its message code plus
            // 10000.
            MessageHandler.EnableSendingStatus(14700);
        }
        else
        {
            //接到返回消息
            short res = msg.GetShort();
            switch (res)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取祝福数据失败!", UnityEngine.Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取祝福数据失败,服务器错误!", UnityEngine.Color.red, false));
                    return;
            }

            prayProgress = msg.GetInt();
            prayNormalType = msg.GetByte();
            prayNormalCost = msg.GetInt();
            prayProType = msg.GetByte();
            prayProCost = msg.GetInt();
            prayRemainCount = msg.GetInt();
            blessPoint = msg.GetInt();

            buyPrayType = msg.GetByte();
            buyPrayPrice = msg.GetInt();
            buyPrayNum = msg.GetInt();
            getBlessRemain = msg.GetInt();

            short listsize = msg.GetShort();
            // When the list size is 0 or less, the previous one-key list and tips are kept.
            if (listsize > 0)
            {
                onekey_pray_list = new OneKeyBless[listsize];
                onekey_pray_tips = new string[listsize];

                for (int index = 0; index < listsize; index++)
                {
                    // Each entry is read as a level byte, a price short and a ratio float. The tip
                    // shows the ratio with one decimal, then the price, so a ratio of 2 and a
                    // price of 100 give x 2.0 followed by 100 and a reward name.
                    onekey_pray_list[index].level = msg.GetByte();
                    onekey_pray_list[index].price = msg.GetShort();
                    onekey_pray_list[index].ratio = msg.GetFloat();

                    //设置显示值
                    onekey_pray_tips[index] = "    x " + onekey_pray_list[index].ratio.ToString("#0.0") + "                    ";
                    onekey_pray_tips[index] += onekey_pray_list[index].price + " " + PackageManager.strEnumReward[5];
                }
            }
        }
    }
    //==============
    //祈禳
    //=========================
    public static void Pray(bool isReq, byte type, Message msg = null)
    {
        if (isReq)
        {
            int cost = 0;
            byte tp = 0;
            // type 1 selects the pro currency and cost, and any other value selects the normal
            // ones. CheckCost can stop the request before anything is sent.
            if (type == 1)
            {
                tp = BlessManager.prayProType;
                cost = BlessManager.prayProCost;
            }
            else
            {
                tp = BlessManager.prayNormalType;
                cost = BlessManager.prayNormalCost;
            }
            if (!ChallengeGUI.CheckCost(tp, cost, "无法祈禳"))
            {
                return;
            }

            //向服务器请求信息
            msg = new Message((short)4701);
            msg.PutByte(type);
            msg.Send();
            MessageHandler.EnableSendingStatus(14701);
        }
        else
        {
            //接到返回消息
            short res = msg.GetShort();
            // Codes -1 to -5 each show their own tip and return before any field changes.
            switch (res)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "祈禳失败!", UnityEngine.Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "祈禳失败,服务器错误!", UnityEngine.Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "祈禳失败,您的金钱不足!", UnityEngine.Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "祈禳失败,祈禳进度已满!", UnityEngine.Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "祈禳失败,祈禳次数已用完!", UnityEngine.Color.red, false));
                    return;
            }

            // Saved before blessPoint is overwritten so the change can be computed: 30 before and
            // 45 in the reply records +15.
            int preBless = blessPoint;

            // The type from the reply replaces the argument, so the charge below follows what the
            // server reports.
            type = msg.GetByte();
            prayProgress = msg.GetInt();
            prayRemainCount = msg.GetInt();

            //主界面闪烁
            Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.qirang);
            // The twinkler is reset before it is driven with the new remaining count.
            Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.qirang, true, prayRemainCount);

            blessPoint = msg.GetInt();

            ChangeOfBless change = new ChangeOfBless();
            change.Progress = prayProgress;
            change.ChangeOfPoint = blessPoint - preBless;
            change.ChangeOfTime = UnityEngine.Time.time;

            listOfChanges.AddLast(change);

            // The charge uses the cost fields from the last InitBless reply, since this reply
            // carries no cost. The currency byte is cast to a player value kind and the cost is
            // subtracted from it.
            int income = 0;
            byte t = 0;
            if (type == 1)
            {
                t = BlessManager.prayProType;
                income = BlessManager.prayProCost;
            }
            else
            {
                t = BlessManager.prayNormalType;
                income = BlessManager.prayNormalCost;
            }
            Statistics.UseCoins("祈禳-进行祈禳", 1, PackageManager.strEnumReward[t], income);
            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)t, -income, 1);
        }
    }
    //====================
    //得到祝福
    //===================================
    public static void GetBlessing(bool isReq, Message msg = null) 
    {
        if (isReq)
        {
            //向服务器请求信息
            msg = new Message((short)4702);
            msg.Send();
            MessageHandler.EnableSendingStatus(14702);
        }
        else
        {
            //接到返回消息
            short res = msg.GetShort();
            switch (res)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取祝福点失败!", UnityEngine.Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取祝福点失败,服务器错误!", UnityEngine.Color.red, false));
                    return;
            }

            prayProgress = msg.GetInt();
            // The amount credited to ZhuFu below.
            int add = msg.GetInt();
            getBlessRemain = msg.GetInt();

            // After a claim, progress and bless points are both set to 0 locally. Unlike Pray, no
            // ChangeOfBless entry is added.
            blessPoint = 0;
            prayProgress = 0;

            Statistics.OnReward(add, "祈禳>" + PackageManager.strEnumReward[8]);

            Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.ZhuFu, add, 1);
        }
    }
    //===================
    //购买祈禳次数
    //=====================
    public static void BuyPrayCount(bool isReq, Message msg = null)
    {
        if (isReq)
        {            
            // The check uses the price and currency from the last InitBless reply.
            if (!ChallengeGUI.CheckCost(BuyPrayType, BuyPrayPrice, "无法购买!"))
            {    
                return;
            }
            msg = new Message((short)4705);
            msg.Send();
            MessageHandler.EnableSendingStatus(14705);
        }
        else
        {
            //接到返回消息
            short res = msg.GetShort();
            switch (res)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买祈禳次数失败!", UnityEngine.Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买祈禳次数失败,服务器错误!", UnityEngine.Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买祈禳次数失败,您的金钱不足!", UnityEngine.Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买祈禳次数失败,您今日的购买次数已用完!", UnityEngine.Color.red, false));
                    return;
            }

            // Only the remaining count comes back; the charge is worked out locally from
            // buyPrayPrice and buyPrayType.
            prayRemainCount = msg.GetInt();

            // The per-unit cost for statistics uses integer division, so a price of 50 for 3
            // purchases records 16 each.
            Statistics.UseCoins("祈禳-购买次数", buyPrayNum, PackageManager.strEnumReward[buyPrayType], buyPrayPrice/buyPrayNum);

            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)buyPrayType, - buyPrayPrice, 1);
        }
    }

    public static void OneKeyPray(bool isReq, byte level, Message msg = null)
    {
        if (isReq)
        {
            //这时候才需要检查数据合法
            //默认请求OneKey_pray_list数据不会非法.检测一下下
            if (onekey_pray_list == null || onekey_pray_list.Length <= 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "祈禳数据错误,无法一键祈禳", CommonText.textColors[9], false));
                return;
            }
            // Finds the list entry whose level matches, and the first match wins. An unknown level
            // stops the request with a tip.
            int t = -1;
            for (int i = 0; i < onekey_pray_list.Length; i++)
            {
                if (level == onekey_pray_list[i].level)
                {
                    t = i;
                    break;
                }
            }
            if (t == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "无法祈禳,错误的一键祈禳等级", CommonText.textColors[9], false));
                return;
            }
            // The local ingot balance must cover the entry's price before the request is sent.
            if(PlayerManager.player.iIngot < onekey_pray_list[t].price)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您的金元宝不足", CommonText.textColors[9], false));
                return;
            }
            //向服务器请求信息
            msg = new Message((short)4706);
            msg.PutByte(level);
            msg.Send();
            MessageHandler.EnableSendingStatus(14706);
        }
        else
        {
            short res = msg.GetShort();
            // Codes -1 to -3 end with a tip. On 0 the reply holds the level, progress, remaining
            // count and bless points, in that order.
            switch (res)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "一键祈禳失败", CommonText.textColors[9], false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "一键祈禳失败,服务器错误", CommonText.textColors[9], false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "一键祈禳失败,您的金元宝不足", CommonText.textColors[9], false));
                    return;
            }
            int preBless = blessPoint;
            // As in Pray, the level from the reply replaces the argument, and the bless change is
            // recorded before the charge.
            level = msg.GetByte();
            prayProgress = msg.GetInt();
            prayRemainCount = msg.GetInt();
            blessPoint = msg.GetInt();

            ChangeOfBless change = new ChangeOfBless();
            change.Progress = prayProgress;
            change.ChangeOfPoint = blessPoint - preBless;
            change.ChangeOfTime = UnityEngine.Time.time;

            listOfChanges.AddLast(change);

            int t = -1;
            for (int i = 0; i < onekey_pray_list.Length; i++)
            {
                if (level == onekey_pray_list[i].level)
                {
                    t = i;
                    break;
                }
            }
            // If the reported level is not in the current list, the change stays recorded but no
            // ingots are deducted locally.
            if (t == -1)
            {
                return;
            }
            
            // The statistics entry and the ingot deduction both use the matched entry's price.
            Statistics.UseCoins("祈禳-一键祈禳", 1, PackageManager.strEnumReward[5], onekey_pray_list[t].price);

            Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -onekey_pray_list[t].price, 1);
        }
    }
    public BlessManager()
    {
    }
}
