/*****************************/
//  文件名：OnLineAwardManager.cs
//  功能描述：离线奖励管理器
/*******************************/
using UnityEngine;
using System;

public class OnLineAwardManager
{
    private Control control;

    /// <summary>
    /// Shared by every instance of the class and indexed by round number minus one. From the code,
    /// iFlag 0 marks a claimed round, 1 a round ready to claim and 2 a round still counting down.
    /// The array stays null until a successful InitAward and again after Reset.
    /// </summary>
    public static Reward[] aOnLineRewards;//在线奖励数据

    /// <summary>
    /// Leaves Control null, so it must be assigned through the property before InitAward,
    /// SetCurRoundTiming, GetOnLineAward or Reset run.
    /// </summary>
    public OnLineAwardManager()
    {

    }
    public OnLineAwardManager(Control control)
    {
        this.control = control;
    }
    public Control Control
    {
        get { return control; }
        set { this.control = value; }
    }
    /// <summary>
    /// 在线、离线奖励
    /// </summary>
    public void InitAward(Message reMsg)
    {
        // A null message is ignored, with no error tip.
        if (reMsg != null)
        {
            string error = null;
            // Every reply starts with the result id, and the remaining fields are read only on
            // Success, in exactly this order. Reading them out of order would shift every later
            // field.
            short resultId = reMsg.GetShort();
            switch (resultId)
            {
                case RequestResultId.Success:
                    // The offline seconds act as a budget that is spent on the rounds in the order
                    // they are read.
                    int iOffLineSecond = reMsg.GetInt();//离线秒数
                    int aLen = (int)reMsg.GetShort();//在线奖励轮数
                    aOnLineRewards = new Reward[aLen];//初始化在线奖励轮数
                    for (int a = 0; a < aLen; a++)
                    {
                        //奖励数据赋值
                        Reward tempOnLine = new Reward();

                        tempOnLine.iOnLineRound =  reMsg.GetByte();
                        tempOnLine.iRewardID = reMsg.GetInt();
                        tempOnLine.iFlag = reMsg.GetByte();
                        tempOnLine.iOnLineTotalTime = reMsg.GetInt();
                        tempOnLine.iOnLineLeftTime = tempOnLine.iOnLineTotalTime;

                        // A claimed round keeps flag 0 and has no time left, but its total still
                        // uses up the budget, clamped at zero.
                        if (tempOnLine.iFlag == 0)
                        {
                            tempOnLine.iOnLineLeftTime = 0;
                            iOffLineSecond = Math.Max(0, iOffLineSecond - tempOnLine.iOnLineTotalTime);
                        }
                        else
                        {
                            // For example, with a budget of 500 and round totals of 300, 300 and
                            // 600: round 1 becomes 1 with 200 left in the budget, round 2 becomes
                            // 2 with 100 seconds left, and round 3 becomes 2 with its full 600.
                            if ((iOffLineSecond - tempOnLine.iOnLineTotalTime) >= 0)
                            {
                                if (tempOnLine.iFlag != 0)
                                    tempOnLine.iFlag = 1;//待领取
                                tempOnLine.iOnLineLeftTime = 0;
                                iOffLineSecond -= tempOnLine.iOnLineTotalTime;

                                // Each round that becomes ready turns on the reward button
                                // twinkle.
                                if (tempOnLine.iFlag != 0)
                                    Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli,true,1);
                            }
                            else//在线不足
                            {
                                // The budget cannot cover this round, so it keeps counting down
                                // the remainder. Setting the budget to zero gives every later
                                // round its full total.
                                tempOnLine.iFlag = 2;
                                tempOnLine.iOnLineLeftTime = tempOnLine.iOnLineTotalTime - iOffLineSecond;
                                iOffLineSecond = 0;
                            }
                        }

                        // Each round's items arrive as flag/value pairs and are stored through
                        // SetValue.
                        int bLen = reMsg.GetShort();//该轮奖励项数
                        for (int b = 0; b < bLen; b++)
                        {
                            byte flag = reMsg.GetByte();
                            int value = reMsg.GetInt();

                            tempOnLine.SetValue(flag, value);
                        }

                        // Rounds are placed by their round number, not by read order, so each
                        // number must lie between 1 and aLen or the index is out of range.
                        aOnLineRewards[tempOnLine.iOnLineRound - 1] = tempOnLine;
                    }

                    // Starts the countdown for the first unfinished round once every round has
                    // been read.
                    SetCurRoundTiming();

                    // The offline award block comes after the rounds and is read only when its
                    // count is above zero.
                    int offLineAward = reMsg.GetShort();
                    if (offLineAward > 0)
                    {
                        int offLineTime = reMsg.GetInt();
                        string strChatContent = string.Format("离线{0}分钟，获得奖励：", offLineTime);

                        int reLen = (int)reMsg.GetShort();
                        for (int c = 0; c < reLen; c++)
                        {
                            byte flag = reMsg.GetByte();
                            int value = reMsg.GetInt();

                            // Each item is added to the chat text and to the player's values, with
                            // its flag used both as an index into strEnumReward and as an
                            // EnumPlayerValue.
                            strChatContent += PackageManager.strEnumReward[flag] + "x" + value + "　";
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)flag, value, 1);
                        }
                        ChatSystemManager.HandleLoaclMessage(strChatContent, ChatMessageChannel.EMSGTYPE_SYSTEM, false);
                    }
                    break;
                case RequestResultId.ParaError:
                    error = "获取在线、离线奖励数据，操作失败！";
                    break;
                case RequestResultId.ServerError:
                    error = "获取在线、离线奖励数据，服务器出错！";
                    break;
            }
            // Only ParaError and ServerError set an error, so any other result id ends without a
            // tip.
            if (error != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, (int)MessageBoxType.Confirm, error, CommonText.textColors[(int)CommonColor.C_LevelRed],false));
            }
        }
    }

    /// <summary>
    /// Registers a timer only for the first round that has flag 2 and time left, then stops, so one
    /// round counts down at a time. Callers that rebuild the states remove the old timers first, as
    /// the OnLineAwardLater branch does.
    /// </summary>
    public void SetCurRoundTiming()
    {
        if (aOnLineRewards == null)
            return;
       for (int i = 0; i < aOnLineRewards.Length; i++)
       {
            if (aOnLineRewards[i].iFlag == 2 && aOnLineRewards[i].iOnLineLeftTime > 0)
            {
                aOnLineRewards[i].leftTimeEvent = new RewardOnLineTimeEvent(aOnLineRewards[i].iOnLineLeftTime, true);
                aOnLineRewards[i].leftTimeEvent.SetRewardData(aOnLineRewards[i].iOnLineRound);
                Control.eventTimerManager.Add(aOnLineRewards[i].leftTimeEvent);
                break;
            }
       }
    }
    /// <summary>
    /// 领取在线、离线奖励
    /// </summary>
    public void GetOnLineAward(bool isReq, int iRound, Message reMsg = null)
    {
        // With isReq true, this sends a claim for iRound. The server's reply comes back through
        // this same method, with isReq false and the reply message.
        if (isReq)
        {
            Message msg = new Message(MessageInfo1.C2S_GET_ONLINE_AWARD);
            // The round is sent as a single byte.
            msg.PutByte((byte)iRound);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageInfo1.S2C_GET_ONLINE_AWARD);
        }
        else
        {
            if (reMsg != null)
            {
                string error = null;
                // The result id, round and seconds are read before the switch, so every reply
                // carries all three.
                short resultId = reMsg.GetShort();
                int iRst = (int)reMsg.GetByte();
                int seconds = reMsg.GetInt();
                switch (resultId)
                {
                    case RequestResultId.Success:

                        if (aOnLineRewards == null)
                            return;

                        for (int i = 0; i < aOnLineRewards.Length; i++)
                        {
                            // The reply is matched by round number, not by array index.
                            if (iRst == aOnLineRewards[i].iOnLineRound)
                            {
                                aOnLineRewards[i].iFlag = 0;
                                aOnLineRewards[i].AddValueToPlayer(0, string.Format("第[{0}]轮在线奖励",iRst));
                                string szTxt = aOnLineRewards[i].TipsForOneLine();
                                ChatSystemManager.HandleLoaclMessage("获得在线奖励：" + szTxt, ChatMessageChannel.EMSGTYPE_SYSTEM, false);

                                RewardMainGUI rGui = (RewardMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_RewardMainGUI);
                                if (rGui != null)
                                {
                                    //奖励飞入动画
                                    rGui.FlyGetReward();
                                }
                                //关闭提示
                                Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, false, 1);
                                break;
                            }
                        }
                        // On Success the sound plays even when no round matched iRst.
                        Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
                        break;
                    case RequestResultId.ParaError:
                        error = "领取在线奖励，操作失败！";
                        break;
                    case RequestResultId.ServerError:
                        error = "领取在线奖励，服务器出错！";
                        break;
                    // The claim was too early, so the seconds sent by the server are used to
                    // rebuild every round's state.
                    case RequestResultId.OnLineAwardLater:
                        error = "本轮领取时间未到！";
                        if (aOnLineRewards == null)
                            return;
                        for (int i = 0; i < aOnLineRewards.Length; i++)
                        {
                            // Old timers are removed first so that SetCurRoundTiming afterwards
                            // leaves only one registered.
                            if (aOnLineRewards[i].leftTimeEvent != null)
                            {
                                Control.eventTimerManager.Del(aOnLineRewards[i].leftTimeEvent);
                                aOnLineRewards[i].leftTimeEvent = null;
                            }

                            aOnLineRewards[i].iOnLineLeftTime = aOnLineRewards[i].iOnLineTotalTime;

                            // This uses the same budget split as InitAward. With 250 seconds and
                            // totals of 100 and 200, round 1 becomes 1 with 150 left in the
                            // budget, and round 2 becomes 2 with 50 seconds left. Unlike in
                            // InitAward, a claimed round that the budget cannot cover is set back
                            // to 2 here.
                            if ((seconds - aOnLineRewards[i].iOnLineTotalTime) >= 0)
                            {
                                if (aOnLineRewards[i].iFlag != 0)
                                    aOnLineRewards[i].iFlag = 1;
                                aOnLineRewards[i].iOnLineLeftTime = 0;
                                seconds -= aOnLineRewards[i].iOnLineTotalTime;
                            }
                            else
                            {
                                aOnLineRewards[i].iFlag = 2;
                                aOnLineRewards[i].iOnLineLeftTime = aOnLineRewards[i].iOnLineTotalTime - seconds;
                                seconds = 0;
                            }


                        }
                        //设置状态按时间顺序
                        SetCurRoundTiming();
                        break;
                    // The server says this round was already claimed, so it is marked 0 locally
                    // without adding any reward.
                    case RequestResultId.OnLineAward_Geted:
                        error = "本轮奖励已领取！";
                        if (aOnLineRewards == null)
                            return;

                        for (int i = 0; i < aOnLineRewards.Length; i++)
                        {
                            if (iRst == aOnLineRewards[i].iOnLineRound)
                            {
                                aOnLineRewards[i].iFlag = 0;
                                break;
                            }
                        }

                        break;
                }
                // The tip also shows for OnLineAwardLater and OnLineAward_Geted after the local
                // state changes. Those branches skip it when the array is null.
                if (error != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, (int)MessageBoxType.Confirm, error, CommonText.textColors[(int)CommonColor.C_LevelRed],false));
                }
            }
        }
    }
    /// <summary>
    /// 重新初始化
    /// </summary>
    public void Reset()
    {
        // Unregisters every round's timer before dropping the static array, so the next InitAward
        // starts with no stale countdown. Null entries are skipped.
        if (aOnLineRewards != null)
        {
            for (int i = 0; i < aOnLineRewards.Length; i++)
            {
                if (aOnLineRewards[i] != null && aOnLineRewards[i].leftTimeEvent != null)
                {
                    Control.eventTimerManager.Del(aOnLineRewards[i].leftTimeEvent);
                    aOnLineRewards[i].leftTimeEvent = null;
                }
            }
            aOnLineRewards = null;
        }
    }

}
