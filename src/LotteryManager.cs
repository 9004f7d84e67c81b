/*
 * Keeps the client copy of the lottery (锦囊) list and the daily counters, and exchanges them with
 * the server through paired request and reply calls. GetLotteriesData, OperateLottery and
 * SpeedUPLottery each send a numbered message when isReq is true; when it is false, the same
 * method parses the server reply in a fixed field order. OperateLottery remembers the requested
 * operation in lastOperateType so that its reply can pay out rewards. Each parsed remaining time
 * feeds next_tip_time, which Update counts down to raise a one-off ready notice and twinkle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LotteryManager : MonoBehaviour
{
    #region // member properties
    // 记录当日派遣总次数和剩余次数
    private int tack_count;
    /// <summary>
    /// Update requires a nonzero value here before it shows the ready notice, and it also sets the
    /// twinkler count after an operation.
    /// </summary>
    private int tack_remain;

    // 加速消耗类型和数量
    private byte  tack_cost_type;
    /// <summary>
    /// Filled only by the full list reply; operation replies leave these unchanged.
    /// </summary>
    private int   tack_cost_count;

    // 锦囊列表
    private List<Lottery> lotteryList = new List<Lottery>();

    // 记录最后操作类型(请求or加速)
    private byte lastOperateType;

    // 是否初始化完毕
    private bool isInited = false;
    /// <summary>
    /// Negative means no countdown is running; Update ignores it until a reply sets it to zero or
    /// more.
    /// </summary>
    private float next_tip_time = -1.0f;// 下次提示时机...
    #endregion // member properties

    #region // member methods

    // 是否初始化跑商数据
    public bool IsInited
    {
        get {return isInited;}
    }

    /// <summary>
    /// 得到全部锦囊信息
    /// </summary>
    public List<Lottery> LotteryList
    {
        get {return lotteryList;}
    }

    public int TackCount
    {
        get {return tack_count;}
    }

    public int TackRemain
    {
        get {return tack_remain;}
    }

    public byte TackCostType
    {
        get {return tack_cost_type;}
    }

    public int TackCostCount
    {
        get {return tack_cost_count;}
    }

    /// <summary>
    /// 清空所有数据
    /// </summary>
    public void Reset()
    {
        // Returns to the same state as a fresh instance, including stopping the countdown with -1.
        tack_count      = 0;
        tack_remain     = 0;
        tack_cost_type  = 0;
        tack_cost_count = 0;
        next_tip_time   = -1.0f;

        lotteryList.Clear();

        lastOperateType = 0;
        isInited = false;
    }
    /// <summary>
    /// 得到锦囊数据
    /// </summary>
    /// <param name="isReq">
    /// A <see cref="System.Boolean"/>
    /// 
    /// true : request for new data.
    /// false: get data from message.
    /// </param>
    /// <param name="msg">
    /// A <see cref="Message"/>
    /// </param>
    public void GetLotteriesData(bool isReq, Message msg)
    {
        // The list is cleared at request time, so it is empty until the reply arrives, and
        // IsInited reports false in between.
        if(isReq)
        {
            this.isInited = false;
            lotteryList.Clear();
            msg = new Message((short)4400);
            msg.PutByte(0);
            msg.Send();
            MessageHandler.EnableSendingStatus((short)14400);
        }
        else
        {
            if(msg == null) //检验信息
            {
                return;
            }
            else
            {
                short state = msg.GetShort(); //state值.
                // State 0 continues; -1 and -2 show a tip and stop; any other value also falls
                // through to parsing.
                switch(state)
                {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取锦囊失败!", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取锦囊失败,服务器错误!", Color.red, false));
                    return;
                }
                // lotteryList[i] assumes the list was empty when parsing started, which the
                // request branch or Reset ensures; parsing onto a filled list would write over
                // earlier entries.
                short lotteryCount = msg.GetShort();

                for(short i = 0; i < lotteryCount; ++i)
                {
                    lotteryList.Add(new Lottery());
                    lotteryList[i].type = msg.GetByte();
                    lotteryList[i].icon = msg.GetString();

                    lotteryList[i].name = msg.GetString();
                    lotteryList[i].describe = msg.GetString();
                    lotteryList[i].openLevel = msg.GetInt();
                    lotteryList[i].quality = msg.GetByte();

                    // Icon textures are cached in the shared static dictionary by icon name, so
                    // each icon is loaded once for all lotteries.
                    if(!Lottery.iconTextures.ContainsKey(lotteryList[i].icon))
                    {
                        Texture texture = Resource.GetIcon(lotteryList[i].icon, 1, 1, false, false);
                        Lottery.iconTextures.Add(lotteryList[i].icon, texture);
                    }

                    lotteryList[i].lotteryItems.Clear();
                    short itemCount = msg.GetShort();
                    for(short j = 0; j < itemCount; ++j)
                    {
                        LotteryItem item = new LotteryItem();
                        item.type  = (LotteryItemType)msg.GetByte();
                        item.value = msg.GetInt();
                        
                        lotteryList[i].lotteryItems.Add(item);
                    }

                    lotteryList[i].lotteryProps.Clear();
                    short propsCount = msg.GetShort();
                    for(short j = 0; j < propsCount; ++j)
                    {
                        Props props = new Props();
                        props.strName = msg.GetString();
                        props.iPropsId = msg.GetInt();
                        props.strPictureName = msg.GetString();
                        props.iQuality = msg.GetByte();
                        props.iCurStack = msg.GetShort();
                        lotteryList[i].lotteryProps.Add(props);
                    }

                    // These reads must stay in the same order as the item and props blocks above,
                    // because the message is read sequentially.
                    lotteryList[i].cool_down = msg.GetInt();
                    lotteryList[i].time_cost_type = msg.GetByte();
                    lotteryList[i].time_cost_count = msg.GetInt();
                    lotteryList[i].remain_time = msg.GetInt();

                    // 添加下次提示时间
                    next_tip_time = Mathf.Max(next_tip_time, lotteryList[i].remain_time);
                }

                // Trailer read after all lotteries: two bytes of counters, the speed-up cost type
                // as a byte, and the cost amount as an int.
                tack_count      = msg.GetByte();
                tack_remain     = msg.GetByte();
                tack_cost_type  = msg.GetByte();
                tack_cost_count = msg.GetInt();

                isInited = true;
            }
        }
    }

    /// <summary>
    /// 开启和加速锦囊
    /// </summary>
    /// <param name="isReq">
    /// A <see cref="System.Boolean"/>
    /// 
    /// true : request for new data.
    /// false: get data from message.
    /// </param>
    /// <param name="msg">
    /// A <see cref="Message"/>
    /// </param>
    public void OperateLottery(bool isReq, byte operate_type, byte lottery_type, Message msg)
    {
        if(isReq)
        {
            msg = new Message((short)4401);
            msg.PutByte(operate_type);
            msg.PutByte(lottery_type);
            msg.Send();

            // Stored so the reply branch knows whether to grant rewards; the reply itself does not
            // carry the operation.
            lastOperateType = operate_type;
            MessageHandler.EnableSendingStatus((short)14401);
        }
        else
        {
            if(msg == null) //检验信息
            {
                return;
            }
            else
            {
                short state = msg.GetShort(); //state值.
                // Codes -1 to -6 each show their own red tip and stop; the lottery stays
                // unchanged.
                switch(state)
                {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "操作失败!", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取失败,服务器错误!", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "今日纳计次数已用完!", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您的代币不足!", Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "背包空间不足,请清理背包!", Color.red, false));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "时机尚未成熟,请等待时机或使用加速!", Color.red, false));
                    return;
                }
                byte type = msg.GetByte();
                // Returns null if the list has no entry of this type, for example when the reply
                // arrives before the list has been loaded.
                Lottery lottery = GetLottery(type);

                // Rewards are granted from the lottery's cached items before the reply overwrites
                // them, so the payout uses the data the player saw.
                if(this.lastOperateType == 1)
                {
                    string rewardStr = string.Empty, sep = string.Empty;

                    if(lottery != null)
                    {
                        foreach(LotteryItem li in lottery.lotteryItems)
                        {
                            // sep starts empty, then becomes a newline, so two items give "A+10
                            // \nB+5 " with no leading newline.
                            rewardStr += sep + PackageManager.strEnumReward[(byte)li.type] + "+" + li.value + " ";
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)li.type, li.value, 1);
                            Statistics.OnReward(li.value, "锦囊>" + PackageManager.strEnumReward[(byte)li.type]);
                            sep = "\n";
                        }

                        // The chat line takes only the currency rewards at this point; props are
                        // appended afterwards, both to the chat line and to the popup text.
                        string chatString = string.Format("开启{0}, {1}", lottery.name, rewardStr);
                        foreach(Props p in lottery.lotteryProps)
                        {
                            chatString = chatString + ChatSystemManager.GetPropString(p) + " ";
                            rewardStr += sep + ViewBlock.ColorText("[" + p.strName + "]", CommonText.textColors[p.iQuality]) + "x" + p.iCurStack;
                            sep = "\n";
                        }
                        ChatSystemManager.HandleLoaclMessage(chatString, ChatMessageChannel.EMSGTYPE_SYSTEM, false);

                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, rewardStr, false));
                    }
                    else
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取物品失败!", false));
                    }
                }

                // With no matching lottery, the rest of the reply is left unread.
                if(lottery == null)
                    return;

                lottery.type = type;
                // The icon field is read and dropped, so the following reads stay aligned; the
                // cached icon name is not updated.
                msg.GetString();
                lottery.name = msg.GetString();
                lottery.describe = msg.GetString();
                lottery.openLevel = msg.GetInt();
                lottery.quality = msg.GetByte();

                lottery.lotteryItems.Clear();
                short itemCount = msg.GetShort();
                for(short j = 0; j < itemCount; ++j)
                {
                    LotteryItem item = new LotteryItem();
                    item.type  = (LotteryItemType)msg.GetByte();
                    item.value = msg.GetInt();
                    
                    lottery.lotteryItems.Add(item);
                }

                lottery.lotteryProps.Clear();
                short propsCount = msg.GetShort();
                for(short j = 0; j < propsCount; ++j)
                {
                    Props props = new Props();
                    props.strName = msg.GetString();
                    props.iPropsId = msg.GetInt();
                    props.strPictureName = msg.GetString();
                    props.iQuality = msg.GetByte();
                    props.iCurStack = msg.GetShort();
                    lottery.lotteryProps.Add(props);
                }

                lottery.cool_down = msg.GetInt();
                lottery.time_cost_type = msg.GetByte();
                lottery.time_cost_count = msg.GetInt();
                lottery.remain_time = msg.GetInt();

                // This reply carries only the two counters, not the cost trailer that the list
                // reply has.
                tack_count  = msg.GetByte();
                tack_remain = msg.GetByte();

                next_tip_time = Mathf.Max(next_tip_time, lottery.remain_time);

                // twinkle
                Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.jinnang);
                // The twinkler is cleared first and then set again using the new remaining count.
                Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jinnang, true, tack_remain);
            }
        }
    }

    public void Update ()
    {
        // Update returns at once after the countdown ends, so the notice below fires only on the
        // frame the value reaches zero or less; for example, remaining 0 from -1 gives 0, which
        // drops below 0 on the next frame and fires then.
        if(next_tip_time < 0.0f)
            return;

        next_tip_time -= Time.deltaTime;

        // If the lottery window is open or no tries remain on that frame, the notice is skipped
        // for this countdown.
        if(isInited && next_tip_time <= 0.0f && Control.guiManager.FindGUI(GUIDef.GUI_LotteryGUI)==null && tack_remain != 0)
        {
            Control.fightGUI.HandleSingleTwinkler(FightGUI.Func.huodong);
            ChatSystemManager.HandleLoaclMessage("【锦囊妙计】准备就绪，奖励丰厚，快去采纳吧！", ChatMessageChannel.EMSGTYPE_NOTICE, (byte)0);
        }
    }
    /// <summary>
    /// 得到锦囊
    /// </summary>
    /// <param name="lottery_type">
    /// A <see cref="System.Int32"/>
    /// 锦囊类型
    /// </param>
    /// <returns>
    /// A <see cref="Lottery"/>
    /// </returns>
    public Lottery GetLottery(byte lottery_type)
    {
        // Searches the list held by Control.lotteryManager and returns the first entry of the
        // matching type, or null if none matches.
        for(int j = 0; j < Control.lotteryManager.LotteryList.Count; ++j)
        {
            if(Control.lotteryManager.LotteryList[j].type == lottery_type)
            {
                return Control.lotteryManager.LotteryList[j];
            }
        }
        return null;
    }

    /// <summary>
    /// 加速
    /// </summary>
    /// <param name="isReq">
    /// A <see cref="System.Boolean"/>
    /// 
    /// true : request for new data.
    /// false: get data from message.
    /// </param>
    /// <param name="msg">
    /// A <see cref="Message"/>
    /// </param>
    public void SpeedUPLottery(bool isReq, byte type, Message msg)
    {
        if(isReq)
        {
            // The cost check runs on the client before sending, so an unknown type or an
            // unaffordable cost sends nothing.
            Lottery lottery = GetLottery(type);

            if(lottery == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "错误的锦囊!", Color.red, false));
                return ;
            }
            
            // remain_time and cool_down are floats, so the share of the cooldown left is kept whole:
            // for remain 1800, cool_down 3600 and cost 10 it gives 5. A full timer (3600) gives 10.
            // The cost is at least 1.
            int costValue = (int)(lottery.remain_time / lottery.cool_down * lottery.time_cost_count + 0.5f);
            costValue = Mathf.Max(costValue, 1);
            // If CheckCost returns false, the request is dropped before anything is sent.
            if(!ChallengeGUI.CheckCost(lottery.time_cost_type, costValue, "无法加速"))
            {
                return ;
            }

            msg = new Message((short)4402);
            msg.PutByte((byte)type);
            msg.Send();
            MessageHandler.EnableSendingStatus((short)14402);
        }
        else
        {
            if(msg == null) //检验信息
            {
                return;
            }
            else
            {
                short state = msg.GetShort(); //state值.
                switch(state)
                {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加速失败!", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加速失败,服务器错误!", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加速失败,今日纳计次数已用完!", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您的代币不足!", Color.red, false));
                    return;
                }
                type = msg.GetByte();

                Lottery lottery = GetLottery(type);
                // The reply's type is looked up again, because the list may have changed since the
                // request.
                if(lottery == null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "错误的锦囊!", Color.red, false));
                    return ;
                }

                // Remaining time is set to zero locally without changing next_tip_time.
                lottery.remain_time = 0;
                String reduceValueString = string.Empty;
                short reduceValueCount = msg.GetShort();
                // Each entry is a byte type and an int amount; the amount is subtracted from the
                // player value and logged, for example type gold with amount 20 adds "gold-20 " to
                // the text.
                for(short j=0; j < reduceValueCount; ++j)
                {
                    byte reduceType = msg.GetByte();
                    int reduceValue =  msg.GetInt();
                    Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)reduceType, -reduceValue, 1);
                    Statistics.UseCoins("锦囊-加速",1 ,PackageManager.strEnumReward[(byte)reduceType], reduceValue);
                    reduceValueString += PackageManager.strEnumReward[(byte)reduceType] + "-" + reduceValue + " ";
                }
                // A tip shows only if the server reported at least one deduction.
                if(reduceValueString.Length > 0)
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, reduceValueString, false));
            }
        }
    }
    #endregion // member methods
}
