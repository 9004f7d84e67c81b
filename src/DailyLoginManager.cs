/*
 * Keeps client-side state for daily sign-in, monthly and consecutive-login rewards, a seven-day
 * reward track, update notices, a trial and worship feature, CD keys and invite rewards, all in
 * static fields shared by every instance. Each network method works in two modes: with isReq true
 * it sends a request and calls MessageHandler.EnableSendingStatus with the request id plus 10000;
 * with isReq false it parses the server reply from reMsg. Every reply starts with a short status,
 * where 0 means success and negative values pick an error text shown in a TipsInfoGUI.
 * InitDailyLoginData must run before the sign and claim handlers, which update the arrays it
 * builds, and Reset clears most of that state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyLoginManager
{
    //每日奖励
    public static Reward[] aDailyLoginRewards = null;
    //连续签到
    public static Reward[] aMonthLoginRewards;
	/// <summary>
	/// Seven-day track entries, matched by iCreatRoleDays rather than iLoginDays when a claim reply
	/// arrives.
	/// </summary>
	public static Reward[] aSevenDayRewards;
	/// <summary>
	/// Set to true when any seven-day entry arrives with flag 1; neither the init handler nor Reset
	/// sets it back to false.
	/// </summary>
	public static bool isSevenDayRewardEnable;
	/// <summary>
	/// Set to true whenever a login init reply carries at least one seven-day entry, and cleared
	/// only by Reset.
	/// </summary>
	public static bool isNeedDraw7DayReward;

    /// <summary>
    /// Month number from the login init reply.
    /// </summary>
    public static int iCurMonth;
    /// <summary>
    /// Day count of the current month; it sets the length of aLoginDays.
    /// </summary>
    public static int iMonthDayCount;
    /// <summary>
    /// Today's day of the month, 1-based. CheckIfNeedFlashing uses it to index aLoginDays, and the
    /// 0 left by Reset makes that check skip its unsigned-today test.
    /// </summary>
    public static int iCurDay;
    /// <summary>
    /// Weekday of day 1 of the month, used to derive each LoginDay.iWeek.
    /// </summary>
    public static int iFirstDayWeek;
    /// <summary>
    /// Number of signed days this month, compared with each month reward's iLoginDays to decide
    /// whether that reward is unlocked.
    /// </summary>
    public static int iTotalSignDays;
    /// <summary>
    /// One entry per day of the month, with index i holding day i + 1.
    /// </summary>
    public static LoginDay[] aLoginDays;

    //更新公告
    public static List<string> listPostContents;
    /// <summary>
    /// Notice number compared with Config.GetPostVersion to decide whether the update notice is
    /// shown again.
    /// </summary>
    public static int iPostXuHao;
    /// <summary>
    /// Version text read from the notice reply.
    /// </summary>
    public static string strPostVersion;

    //仙魔试炼
    public static int iCurTrials;
    /// <summary>
    /// Worship value from the server, refreshed by InitTrials and WorshipTheSupperMan.
    /// </summary>
    public static int iCurWorship;
    /// <summary>
    /// One byte flag per entry in the trials init reply; replaced only when that count is above
    /// zero.
    /// </summary>
    public static int[] aWorshipFlags;

    /// <summary>
    /// Supplies the GUI, audio, guide, player and fight managers that every reply handler uses; it
    /// must be set, through the constructor or the Control property, before a reply is handled.
    /// </summary>
    private Control control;

    //邀请有好礼
    public static bool isEnableInputInvite;
    public static string strCreatRoleTime;
    public static string strMyInviteCode;
    public static int iInviteFriendNum;
    /// <summary>
    /// Invite rewards, looked up by iRewardID when a claim or code reply arrives.
    /// </summary>
    public static Reward[] aInviteReward;

    /// <summary>
    /// State of one calendar day in the sign-in grid, rebuilt from scratch on each login init
    /// reply.
    /// </summary>
    public class LoginDay
    {
        /// <summary>
        /// Day of the month, 1-based.
        /// </summary>
        public int iDay;
        /// <summary>
        /// Weekday in the range 1 to 7, where 7 replaces the 0 that the modulo gives.
        /// </summary>
        public int iWeek;
        /// <summary>
        /// 1 when the day appears in the reply's pipe-separated award list, otherwise 0.
        /// </summary>
        public int iFlag;
        /// <summary>
        /// True once signed, set from the init list, from a successful sign, or from a reply saying
        /// today was already signed.
        /// </summary>
        public bool isSign;
    }

    /// <summary>
    /// Leaves control null, so Control must be assigned before any reply handler runs.
    /// </summary>
    public DailyLoginManager()
    {}

    public DailyLoginManager(Control control)
    {
        this.control = control;
    }

    /// <summary>
    /// Handlers read the managers through this property, so assigning a new value redirects all
    /// later replies.
    /// </summary>
    public Control Control
    {
        set { control = value; }
        get { return control; }
    }

    /// <summary>
    /// Requests or parses the login data snapshot. On success it rebuilds aLoginDays, marks signed
    /// and award days, reads the month, daily and seven-day reward lists in that fixed order, then
    /// may flash the helper button and open the helper window. The reads must follow the server's
    /// field order exactly, since every value comes from the same sequential reader.
    /// </summary>
    public void InitDailyLoginData(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message(4550);
            req.Send();
            MessageHandler.EnableSendingStatus(14550);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();
            switch (re)
            {
                case 0:
                    // Four bytes in this order: month, day count, weekday of day 1, today.
                    iCurMonth = reMsg.GetByte();
                    iMonthDayCount = reMsg.GetByte();
                    iFirstDayWeek = reMsg.GetByte();
                    iCurDay = reMsg.GetByte();
                    aLoginDays = new LoginDay[iMonthDayCount];
                    for (int i = 0; i < iMonthDayCount; i++)
                    {
                        aLoginDays[i] = new LoginDay();
                        aLoginDays[i].iDay = i + 1;
                        // Example with iFirstDayWeek 3: day 1 gets 3, day 5 gets (4 + 3) % 7 = 0,
                        // which becomes 7, day 6 gets 1, and day 9 gets (1 + 3) % 7 = 4.
                        aLoginDays[i].iWeek = (i % 7 + iFirstDayWeek) % 7;
                        if (aLoginDays[i].iWeek == 0)
                        {
                            aLoginDays[i].iWeek = 7;
                        }
                        aLoginDays[i].iFlag = 0;
                        aLoginDays[i].isSign = false;
                    }

                    // Comma-separated list of signed day numbers; "1,2,5" gives iTotalSignDays 3
                    // and marks days 1, 2 and 5. Each number indexes aLoginDays at day - 1, so it
                    // must lie between 1 and iMonthDayCount.
                    string firsetSignDaysStr = reMsg.GetString();
                    if (firsetSignDaysStr.Length > 0)
                    {
                        string[] firsetSignDaysStrs = firsetSignDaysStr.Split(',');
                        iTotalSignDays = firsetSignDaysStrs.Length;
                        for (int i = 0; i < firsetSignDaysStrs.Length; i++)
                        {
                            // A non-numeric piece makes int.Parse throw, which stops the rest of
                            // the reply from being parsed.
                            int iDay = int.Parse(firsetSignDaysStrs[i]);
                            aLoginDays[iDay-1].isSign = true;
                        }
                    }
                    else
                    {
                        iTotalSignDays = 0;
                    }

                    // Pipe-separated days whose iFlag becomes 1. An empty string leaves every flag
                    // at 0 and changes no count.
                    string getSignAwardDaysStr = reMsg.GetString();
                    if (getSignAwardDaysStr.Length > 0)
                    {
                        string[] getSignAwardDaysStrs = getSignAwardDaysStr.Split('|');
                        for (int i = 0; i < getSignAwardDaysStrs.Length; i++)
                        {
                            int iDay = int.Parse(getSignAwardDaysStrs[i]);
                            aLoginDays[iDay-1].iFlag = 1;
                        }
                    }

                    // The array is replaced only when the count is positive; a count of zero keeps
                    // whatever array an earlier reply or Reset left.
                    int monthAwardsLen = reMsg.GetShort();
                    if (monthAwardsLen > 0)
                    {
                        aMonthLoginRewards = new Reward[monthAwardsLen];
                    }
                    for (int i = 0; i < monthAwardsLen; i++)
                    {
                        aMonthLoginRewards[i] = new Reward();
                        aMonthLoginRewards[i].iLoginDays = reMsg.GetByte();
                        aMonthLoginRewards[i].iFlag = reMsg.GetByte();
                        // A flag of 1 from the server becomes 2 while the signed-day total is
                        // still below the reward's threshold, for example 3 signed days against a
                        // 5-day reward. HandleSign later turns it back to 1.
                        if (aMonthLoginRewards[i].iFlag == 1)
                        {
                            if (iTotalSignDays < aMonthLoginRewards[i].iLoginDays)
                            {
                                aMonthLoginRewards[i].iFlag = 2;
                            }
                        }

                        // Key and value pairs are read before the item list for month and daily
                        // rewards; the invite reply uses the opposite order.
                        int idAndValLen = reMsg.GetShort();
                        for (int j = 0; j < idAndValLen; j++)
                        {
                            byte key = reMsg.GetByte();
                            int value = reMsg.GetInt();
                            aMonthLoginRewards[i].SetValue(key, value);
                        }

                        // Each item entry is id, name, quality byte, icon and count, the same
                        // layout used by every reward list in this class.
                        int awardPropsLen = reMsg.GetShort();
                        if (awardPropsLen > 0)
                        {
                            aMonthLoginRewards[i].aAwardProps = new Reward.Prop[awardPropsLen];
                            for (int j = 0; j < awardPropsLen; j++)
                            {
                                aMonthLoginRewards[i].aAwardProps[j] = new Reward.Prop();
                                aMonthLoginRewards[i].aAwardProps[j].iPropsId = reMsg.GetInt();
                                aMonthLoginRewards[i].aAwardProps[j].strName = reMsg.GetString();
                                aMonthLoginRewards[i].aAwardProps[j].iQuality = reMsg.GetByte();
                                aMonthLoginRewards[i].aAwardProps[j].strIcon = reMsg.GetString();
                                aMonthLoginRewards[i].aAwardProps[j].iNum = reMsg.GetShort();
                            }
                        }
                    }

                    // Daily rewards share the month layout but skip the threshold check, so their
                    // flags stay exactly as sent.
                    int dailyAwardsLen = reMsg.GetShort();
                    if (dailyAwardsLen > 0)
                    {
                        aDailyLoginRewards = new Reward[dailyAwardsLen];
                    }
                    for (int i = 0; i < dailyAwardsLen; i++)
                    {
                        aDailyLoginRewards[i] = new Reward();
                        aDailyLoginRewards[i].iLoginDays = reMsg.GetByte();
                        aDailyLoginRewards[i].iFlag = reMsg.GetByte();

                        int idAndValLen = reMsg.GetShort();
                        for(int j = 0; j < idAndValLen; j++)
                        {
                            byte key = reMsg.GetByte();
                            int value = reMsg.GetInt();
                            aDailyLoginRewards[i].SetValue(key, value);
                        }

                        int awardPropsLen = reMsg.GetShort();
                        if (awardPropsLen > 0)
                        {
                            aDailyLoginRewards[i].aAwardProps = new Reward.Prop[awardPropsLen];
                            for (int j = 0; j < awardPropsLen; j++)
                            {
                                aDailyLoginRewards[i].aAwardProps[j] = new Reward.Prop();
                                aDailyLoginRewards[i].aAwardProps[j].iPropsId = reMsg.GetInt();
                                aDailyLoginRewards[i].aAwardProps[j].strName = reMsg.GetString();
                                aDailyLoginRewards[i].aAwardProps[j].iQuality = reMsg.GetByte();
                                aDailyLoginRewards[i].aAwardProps[j].strIcon = reMsg.GetString();
                                aDailyLoginRewards[i].aAwardProps[j].iNum = reMsg.GetShort();
                            }
                        }
                    }
				// Seven-day entries are keyed by iCreatRoleDays and carry a description string
				// instead of key and value pairs.
				int sevenDayAwardsLen = reMsg.GetShort();
				if (sevenDayAwardsLen > 0)
				{
					aSevenDayRewards = new Reward[sevenDayAwardsLen];
					isNeedDraw7DayReward = true;
				}
				for (int i = 0; i < sevenDayAwardsLen; ++i)
				{
					aSevenDayRewards[i] = new Reward();
					aSevenDayRewards[i].iCreatRoleDays = reMsg.GetByte();
					aSevenDayRewards[i].iFlag = reMsg.GetByte();
					// Each entry with flag 1 flashes the tianjiecifu button, so several claimable
					// days make the call several times.
					if(aSevenDayRewards[i].iFlag == 1){
						isSevenDayRewardEnable = true;
						Control.fightGUI.HandleSingleTwinkler(FightGUI.Func.tianjiecifu);
					}
					aSevenDayRewards[i].strSevenDayDes = reMsg.GetString();
					int iCount = reMsg.GetShort();
					if(iCount > 0){
						aSevenDayRewards[i].aAwardProps = new Reward.Prop[iCount];
						for (int j = 0; j < iCount; ++j)
						{
							aSevenDayRewards[i].aAwardProps[j] = new Reward.Prop();
							aSevenDayRewards[i].aAwardProps[j].iPropsId = reMsg.GetInt();
							aSevenDayRewards[i].aAwardProps[j].strName = reMsg.GetString();
							aSevenDayRewards[i].aAwardProps[j].iQuality = reMsg.GetByte();
							aSevenDayRewards[i].aAwardProps[j].strIcon = reMsg.GetString();
							aSevenDayRewards[i].aAwardProps[j].iNum = reMsg.GetShort();
						}
					}
				}//7天赐福

                    // Flashes the helper button when a reward is claimable or today is unsigned.
                    // The helper window opens at tab 1 only when the player is in a scene, the
                    // guide is not active and the window is not already open.
                    if (CheckIfNeedFlashing(iCurDay))
                    {
                        Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.xiaozhushou, true, 1);

                        if (PlayerManager.isInScene && !Control.guideManager.GetState() && Control.guiManager.FindGUI(GUIDef.GUI_HelperMainGUI) == null)
                        {
                            HelperMainGUI helperGUI = new HelperMainGUI(1);
                            Control.guiManager.OpenGUI(helperGUI);
                        }
                    }
                    break;
                case -1:
                    errMsg = "初始化每日登录数据，操作失败！";
                    break;
                case -2:
                    errMsg = "初始化每日登录数据，服务器错误！";
                    break;
            }
            // Only the -1 and -2 statuses set a message; any other nonzero status shows nothing.
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// Sends the sign request or applies its reply. The day byte is read before the status switch,
    /// so it is available to both the success case and the already-signed case.
    /// </summary>
    public void HandleSign(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message(4551);
            req.Send();
            MessageHandler.EnableSendingStatus(14551);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();
            int iDay = reMsg.GetByte();

            switch (re)
            {
                case 0:
                    // Counting the new day first lets the loop below compare thresholds against
                    // the updated total.
                    iTotalSignDays++;
                    aLoginDays[iDay-1].isSign = true;
                    // Unlocks every month reward whose day threshold is now reached, turning 2
                    // into 1. Rewards already claimed (0) are left alone. Skipped when no earlier
                    // init filled aMonthLoginRewards.
                    for (int i = 0; aMonthLoginRewards != null && i < aMonthLoginRewards.Length; i++)
                    {
                        if (iTotalSignDays >= aMonthLoginRewards[i].iLoginDays)
                        {
                            if (aMonthLoginRewards[i].iFlag == 2)
                            {
                                aMonthLoginRewards[i].iFlag = 1;
                            }
                        }
                    }

                    // A sub flag of 1 means the reply carries an extra award: a label string, key
                    // and value pairs, then items. It is shown in a RewardInfoGUI, added to the
                    // player, echoed to the system chat channel and followed by a success tip.
                    int extraAwardSubFlag = reMsg.GetByte();
                    if (extraAwardSubFlag == 1)
                    {
                        string vipLevelStr = reMsg.GetString();

                        Reward extraAward = new Reward();
                        int awardValLen = reMsg.GetShort();
                        for (int i = 0; i < awardValLen; i++)
                        {
                            byte key = reMsg.GetByte();
                            int value = reMsg.GetInt();
                            extraAward.SetValue(key, value);
                        }

                        int awardPropsLen = reMsg.GetShort();
                        if (awardPropsLen > 0)
                        {
                            extraAward.aAwardProps = new Reward.Prop[awardPropsLen];
                            for (int i = 0; i < awardPropsLen; i++)
                            {
                                extraAward.aAwardProps[i] = new Reward.Prop();
                                extraAward.aAwardProps[i].iPropsId = reMsg.GetInt();
                                extraAward.aAwardProps[i].strName = reMsg.GetString();
                                extraAward.aAwardProps[i].iQuality = reMsg.GetByte();
                                extraAward.aAwardProps[i].strIcon = reMsg.GetString();
                                extraAward.aAwardProps[i].iNum = reMsg.GetShort();
                            }
                        }

                        // The title wraps the label from the reply in the hex form of
                        // CommonText.textColors[10].
                        RewardInfoGUI rewardInfoGUI = new RewardInfoGUI(0f, string.Format("获得<color={0}>{1}</color>奖励",
                            Utils.ColorToHex(CommonText.textColors[10]), vipLevelStr));
                        rewardInfoGUI.SetShowContent(extraAward, -1);
                        Control.guiManager.OpenGUI(rewardInfoGUI);

                        extraAward.AddValueToPlayer(0, "每日签到奖励");
                        string tipStr = extraAward.TipsForOneLine();
                        ChatSystemManager.HandleLoaclMessage(string.Format("获得{0}奖励：{1}", vipLevelStr, tipStr), ChatMessageChannel.EMSGTYPE_SYSTEM);

                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "签到成功，获得额外奖励！", CommonText.textColors[10], false));
                    }
                    else
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "签到成功！", CommonText.textColors[10], false));
                    }

                    // Plays for both the plain success and the extra-award success.
                    Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
                    break;
                case -1:
                    errMsg = "处理今日签到，操作失败！";
                    break;
                case -2:
                    errMsg = "处理今日签到，服务器错误！";
                    break;
                case -3:
                    errMsg = "今日已签到！";
                    // The server reports today as already signed, so the local day is marked too,
                    // which stops CheckIfNeedFlashing from asking for a sign again.
                    aLoginDays[iDay-1].isSign = true;
                    break;
                case -4:
                    errMsg = "即将获得神秘奖励，背包已满，请先整理背包！";
                    break;
            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// bDays is sent as the threshold of the reward to claim. On success the reply's day is matched
    /// against iLoginDays; the first match gets flag 0 and is granted and announced, and an open
    /// helper window plays its fly animation.
    /// </summary>
    public void GetMonthLoginReward(bool isReq, byte bDays, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message(4552);
            req.PutByte(bDays);
            req.Send();
            MessageHandler.EnableSendingStatus(14552);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    int iDay = reMsg.GetByte();
                    if (aMonthLoginRewards != null)
                    {
                        for (int i = 0; i < aMonthLoginRewards.Length; i++)
                        {
                            // Only the first entry with a matching threshold is granted. If none
                            // matches, nothing is granted, but the animation and sound still run.
                            if (aMonthLoginRewards[i].iLoginDays == iDay)
                            {
                                aMonthLoginRewards[i].iFlag = 0;

                                aMonthLoginRewards[i].AddValueToPlayer(0, "月累计签到奖励");

                                string tipStr = aMonthLoginRewards[i].TipsForOneLine();
                                ChatSystemManager.HandleLoaclMessage(string.Format("获得{0}天签到奖励：{1}", aMonthLoginRewards[i].iLoginDays, tipStr), ChatMessageChannel.EMSGTYPE_SYSTEM);
                                break;
                            }
                        }
                    }

                    HelperMainGUI helperGUI = (HelperMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_HelperMainGUI);
                    if (helperGUI != null)
                    {
                        // Kind 0 marks the month list; GetDailyLoginReward passes 1 for the daily
                        // list.
                        helperGUI.helperDailySignGUI.FlyGetRewardString(0, iDay);
                    }
                    Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);

                    break;
                case -1:
                    errMsg = "领取奖励，操作失败！";
                    break;
                case -2:
                    errMsg = "领取奖励，服务器错误！";
                    break;
                case -3:
                    errMsg = "您还不可以领取该奖励！";
                    break;
                case -4:
                    errMsg = "该奖励已领取！";
                    break;
                case -5:
                    errMsg = "背包已满！";
                    break;

            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// Same flow as GetMonthLoginReward, applied to aDailyLoginRewards and the daily claim request.
    /// </summary>
    public void GetDailyLoginReward(bool isReq, byte bDays, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message(4553);
            req.PutByte(bDays);
            req.Send();
            MessageHandler.EnableSendingStatus(14553);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    int iDay = reMsg.GetByte();
                    if (aDailyLoginRewards != null)
                    {
                        for (int i = 0; i < aDailyLoginRewards.Length; i++)
                        {
                            if (aDailyLoginRewards[i].iLoginDays == iDay)
                            {
                                aDailyLoginRewards[i].iFlag = 0;

                                // The reason string names the consecutive-login day count, for
                                // example 3 for a three-day reward.
                                aDailyLoginRewards[i].AddValueToPlayer(0, String.Format("连续登录{0}天奖励", iDay));

                                string tipStr = aDailyLoginRewards[i].TipsForOneLine();
                                ChatSystemManager.HandleLoaclMessage(string.Format("获得连续登录{0}天奖励：{1}", aDailyLoginRewards[i].iLoginDays,tipStr), ChatMessageChannel.EMSGTYPE_SYSTEM);
                                break;
                            }
                        }
                    }

                    HelperMainGUI helperGUI = (HelperMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_HelperMainGUI);
                    if (helperGUI != null)
                    {
                        helperGUI.helperDailySignGUI.FlyGetRewardString(1, iDay);
                    }

                    Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);

                    break;
                case -1:
                    errMsg = "领取奖励，操作失败！";
                    break;
                case -2:
                    errMsg = "领取奖励，服务器错误！";
                    break;
                case -3:
                    errMsg = "您还不可以领取该奖励！";
                    break;
                case -4:
                    errMsg = "该奖励已领取！";
                    break;
                case -5:
                    errMsg = "背包已满！";
                    break;
            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

	/// <summary>
	/// Claims a seven-day entry by its creation-day number. The reply is matched against
	/// iCreatRoleDays, and the open SevenDayRewardGUI, if any, animates the claim.
	/// </summary>
	public void GetSevenDayReward(bool isReq, byte bDays, Message reMsg)
	{
		if (isReq)
		{
			Message req = new Message(4554);
			req.PutByte(bDays);
			req.Send();
			MessageHandler.EnableSendingStatus(14554);
		}
		else if (reMsg != null)
		{
			string errMsg = null;
			short re = reMsg.GetShort();

			switch (re)
			{
			case 0:
				int iDay = reMsg.GetByte();
				if (aSevenDayRewards != null)
				{
					for (int i = 0; i < aSevenDayRewards.Length; i++)
					{
						if (aSevenDayRewards[i].iCreatRoleDays == iDay)
						{
							// Flag 0 marks the entry as claimed before it is granted and
							// announced.
							aSevenDayRewards[i].iFlag = 0;
							
							aSevenDayRewards[i].AddValueToPlayer(0, String.Format("天界赐福，第{0}天奖励", iDay));
							
							string tipStr = aSevenDayRewards[i].TipsForOneLine();
							ChatSystemManager.HandleLoaclMessage(string.Format("获得天界赐福，第{0}天奖励：{1}", aSevenDayRewards[i].iCreatRoleDays,tipStr), ChatMessageChannel.EMSGTYPE_SYSTEM);
							break;
						}
					}
				}
				
				SevenDayRewardGUI goodGiftGUI = (SevenDayRewardGUI)Control.guiManager.FindGUI(GUIDef.GUI_SevenDayRewardGUI);
				if (goodGiftGUI != null)
				{
					goodGiftGUI.FlyGetRewardString(iDay);
				}
				
				Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
				
				break;
			case -1:
				errMsg = "领取奖励，操作失败！";
				break;
			case -2:
				errMsg = "领取奖励，服务器错误！";
				break;
			case -3:
				errMsg = "您还不可以领取该奖励！";
				break;
			case -4:
				errMsg = "该奖励已领取！";
				break;
			case -5:
				errMsg = "背包已满！";
				break;
			}
			if (errMsg != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
			}
		}
	}

    //登录时检查是否有奖励领取，如果有，则要闪
    public bool CheckIfNeedFlashing(int iToday)
    {
        // Seven-day rewards are not checked here. Example: with no claimable month or daily
        // reward, iToday 4 and day 4 unsigned, the result is true; an iToday of 0 or above the
        // month length skips the day test.
        bool isTwinkle = false;
        if (aMonthLoginRewards != null)
        {
            for (int i = 0; i < aMonthLoginRewards.Length; i++)
            {
                // Null entries are skipped, so a partly filled array does not throw here.
                if (aMonthLoginRewards[i] != null && aMonthLoginRewards[i].iFlag == 1)
                {
                    isTwinkle = true;
                    break;
                }
            }
        }
        // Daily rewards are checked the same way; one flag of 1 in either list is enough.
        if (aDailyLoginRewards != null)
        {
            for (int i = 0; i < aDailyLoginRewards.Length; i++)
            {
                if (aDailyLoginRewards[i] != null && aDailyLoginRewards[i].iFlag == 1)
                {
                    isTwinkle = true;
                    break;
                }
            }
        }

        if (aLoginDays != null &&
            iToday >= 1 && iToday <= aLoginDays.Length &&
            aLoginDays[iToday-1] != null && !aLoginDays[iToday - 1].isSign)
        {
            isTwinkle = true;
        }
        return isTwinkle;
    }
    /// <summary>
    /// 发送CD-KEY领取物品
    /// </summary>
    public void SendCDKeyGetRewards(bool isReq, string strCDKey, Message reMsg)
    {
          // Sends the CD key string. On success it reads the name, quality and type of each
          // granted item into three parallel arrays for the reward window's fly animation.
          if (isReq)
        {
            Message req = new Message(4107);
            req.PutString(strCDKey);
            req.Send();
            MessageHandler.EnableSendingStatus(14107);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    // A count of zero still plays the success sound, but it builds no arrays and
                    // skips the animation.
                    short iLen=reMsg.GetShort();
                    if (0 < iLen)
                    {
                        string[] rewardNames = new string[iLen];
                        byte[] rewardQualitys = new byte[iLen];
                        byte[] rewardTypes = new byte[iLen];
                        for (int i = 0; i < iLen; ++i)
                        {
                            rewardNames[i] = reMsg.GetString();
                            rewardQualitys[i] = reMsg.GetByte();
                            rewardTypes[i] = reMsg.GetByte();
                        }

                        RewardMainGUI reawardMainGUI = (RewardMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_RewardMainGUI);
                        if (reawardMainGUI != null)
                        {
                            reawardMainGUI.rewardActivityGUI.FlyGetRewardString(rewardNames, rewardQualitys, rewardTypes);
                        }
                        
                    }
                    
                    Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
                    break;
                case -1:
                    errMsg = "发送CD-KEY，操作失败！";
                    break;
                case -2:
                    errMsg = "发送CD-KEY，服务器错误！";
                    break;
                case -3:
                    errMsg = "无效的CD-KEY！";
                    break;
                case -4:
                    errMsg = "该CD-KEY已被使用！";
                    break;
                case -5:
                    errMsg = "今天已经使用过该类型的CD-KEY，请明天再试！";
                    break;
                case -6:
                    errMsg = "您的背包已满，请先清理背包！";
                    break;
                case -7:
                    errMsg = "该类型CD-KEY次数已用完！";
                    break;
                case -8:
                    errMsg = "该CD-KEY无法在本服务器使用！";
                    break;
                case -9:
                    errMsg = "该CD-KEY已过期！";
                    break;
                case -10:
                    errMsg = "该CD-KEY未到可使用时间！";
                    break;
            }
            // Of the handlers here, only this one pairs its error tip with a failure sound.
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));

                Control.audioManager.PlayUISound("ui/sg_yx_shibai", false);
            }
        }
    
    }

    /// <summary>
    /// Reads the notice number, the version text and a pipe-separated body; "a|b" becomes two
    /// entries. The list is replaced only when the body is non-empty, so an empty body keeps the
    /// earlier list.
    /// </summary>
    public void InitPostData(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message(605);
            req.Send();
            MessageHandler.EnableSendingStatus(10605);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    iPostXuHao = reMsg.GetInt();
                    strPostVersion = reMsg.GetString();
                    string postContent = reMsg.GetString();
                    if (postContent.Length > 0)
                    {
                        listPostContents = new List<string>();
                        string[] postContents = postContent.Split('|');
                        for (int i = 0; i < postContents.Length; i++)
                        {
                            listPostContents.Add(postContents[i]);
                        }
                    }
                    
                    break;
                case -1:
                    errMsg = "获取更新公告数据，操作失败！";
                    break;
                case -2:
                    errMsg = "获取更新公告数据，服务器错误！";
                    break;
            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// Decides which helper tab to open after login, and does nothing while the guide is active. A
    /// new notice number with non-empty contents opens tab 2 and saves the number, so each notice
    /// shows once per number. Otherwise a player above level 5 with something to claim or sign gets
    /// tab 1, unless the helper window is already open.
    /// </summary>
    public void ChcekVersionLog()
    {
        if(Control.guideManager.GetState() == true) {
            return;
        }

        if(Config.GetPostVersion() != iPostXuHao && listPostContents != null && listPostContents.Count > 0)
        {
            HelperMainGUI helperGUI = new HelperMainGUI(2);
            Control.guiManager.OpenGUI(helperGUI);

            Config.SavePostVersion(iPostXuHao);
        }
        else if(PlayerManager.player.iLevel > 5 && CheckIfNeedFlashing(iCurDay) && Control.guiManager.FindGUI(GUIDef.GUI_HelperMainGUI) == null)
        {
            HelperMainGUI helperGUI = new HelperMainGUI(1);
            Control.guiManager.OpenGUI(helperGUI);
        }
    }

    /// <summary>
    /// The default arguments send the request. A successful reply stores the trial and worship
    /// values and the worship flags, then opens a new GodAndDemonTrialsGUI every time.
    /// </summary>
    public void InitTrials(bool isReq = true, Message reMsg = null)
    {
        if (isReq)
        {
            Message req = new Message(3700);
            req.Send();
            MessageHandler.EnableSendingStatus(13700);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    iCurTrials = reMsg.GetByte();
                    iCurWorship = reMsg.GetByte();
                    // A count of zero keeps the earlier aWorshipFlags.
                    int iDay = reMsg.GetShort();
                    if (iDay > 0)
                    {
                        aWorshipFlags = new int[iDay];
                        for (int i = 0; i < iDay; i++)
                        {
                            aWorshipFlags[i] = reMsg.GetByte();
                        }
                    }

                    Control.guiManager.OpenGUI(new GodAndDemonTrialsGUI());
                    break;
                case -1:
                    errMsg = "初始化仙魔试炼数据，操作失败！";
                    break;
                case -2:
                    errMsg = "初始化仙魔试炼数据，服务器错误！";
                    break;
            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// Sends the chosen type as one byte. The reply's items and an optional warning are joined into
    /// one text, and the info window opens only when that text is non-empty.
    /// </summary>
    public void StartTrials(bool isReq, int iType, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message(3701);
            req.PutByte((byte)iType);
            req.Send();
            MessageHandler.EnableSendingStatus(13701);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    iCurTrials = reMsg.GetByte();

                    int iHasAvatar = reMsg.GetByte();
                    string strPosInfo = reMsg.GetString();

                    int getCount = reMsg.GetShort();
                    string getPropsInfo = string.Empty;
                    if (getCount > 0)
                    {
                        Props[] getProps = new Props[getCount];
                        for (int i = 0; i < getCount; i++)
                        {
                            getProps[i] = new Props();
                            getProps[i].iPropsId = reMsg.GetInt();
                            getProps[i].strName = reMsg.GetString();
                            getProps[i].iQuality = reMsg.GetByte();
                            getProps[i].iCurStack = reMsg.GetShort();

                            // The quality byte indexes CommonText.textColors directly, so it must
                            // be a valid index into that table.
                            string colorStr = Utils.ColorToHex(CommonText.textColors[getProps[i].iQuality]);
                            // Example: an item with quality 2, name A and stack 3 adds a line with
                            // A in the color at index 2, followed by X3.
                            getPropsInfo += string.Format("获得：<color={0}>{1}</color>X{2}\n", colorStr, getProps[i].strName, getProps[i].iCurStack);
                        }
                    }
                    // An iHasAvatar of 1 appends a warning that names the position text from the
                    // reply.
                    if (iHasAvatar == 1)
                    {
                        getPropsInfo += string.Format("<color=red>警告</color>\n你的魔化分身出现在【{0}】蚕食天地灵气！速速前往击杀！", strPosInfo);
                    }

                    if (getPropsInfo != string.Empty)
                    {
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, getPropsInfo, string.Empty));
                    }

                    break;
                case -1:
                    errMsg = "仙魔试炼，操作失败！";
                    break;
                case -2:
                    errMsg = "仙魔试炼，服务器错误！";
                    break;
                case -3:
                    errMsg = "今日你已经进行过试炼，请明日再来！";
                    break;
                case -4:
                    errMsg = "背包空间不足！";
                    break;
            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// Sends iMingCi as one byte. The reply's gold amount is passed to AddOrReducePlayerValue even
    /// when it is zero, and a tip is shown only when it is positive.
    /// </summary>
    public void WorshipTheSupperMan(bool isReq, int iMingCi, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message(3702);
            req.PutByte((byte)iMingCi);
            req.Send();
            MessageHandler.EnableSendingStatus(13702);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    iCurWorship = reMsg.GetByte();

                    int iHuangJin = reMsg.GetInt();

                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, iHuangJin, 1);
                    if (iHuangJin > 0)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("获得黄金：{0}", iHuangJin), CommonText.textColors[10], false));
                    }
                    break;
                case -1:
                    errMsg = "仙魔试炼，操作失败！";
                    break;
                case -2:
                    errMsg = "仙魔试炼，服务器错误！";
                    break;
                case -3:
                    errMsg = "该名次已不能膜拜（已激活分身）！";
                    break;
                case -4:
                    errMsg = "你今日已膜拜过大神，请明日再来！";
                    break;
            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// Loads invite state: whether a code can still be entered, the creation time, the player's own
    /// code, the friend count and the reward list. Any entry with flag 1 flashes the jiangli
    /// button.
    /// </summary>
    public void InitInviteReward(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message(6100);
            req.Send();
            MessageHandler.EnableSendingStatus(16100);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    byte bInput = reMsg.GetByte();
                    if (bInput == 0)
                    {
                        isEnableInputInvite = false;
                    }
                    else
                    {
                        isEnableInputInvite = true;
                    }
                    strCreatRoleTime = reMsg.GetString();
                    strMyInviteCode = reMsg.GetString();
                    iInviteFriendNum = reMsg.GetInt();

                    // The array is replaced only for a positive count, as with the other reward
                    // lists.
                    int iAwardCount = reMsg.GetShort();
                    if (iAwardCount > 0)
                    {
                        aInviteReward = new Reward[iAwardCount];
                        for (int i = 0; i < iAwardCount; i++)
                        {
                            aInviteReward[i] = new Reward();
                            aInviteReward[i].iRewardID = reMsg.GetInt();
                            aInviteReward[i].strRewardTitle = reMsg.GetString();
                            aInviteReward[i].iFlag = reMsg.GetByte();
                            aInviteReward[i].iCurComplete = reMsg.GetInt();
                            aInviteReward[i].iNeedComplete = reMsg.GetInt();

                            if (aInviteReward[i].iFlag == 1)
                            {
                                Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, true, 1);
                            }

                            // Items come before key and value pairs here, the reverse of the login
                            // reward layout.
                            int iAwardPropsCount = reMsg.GetShort();
                            if (iAwardPropsCount > 0)
                            {
                                aInviteReward[i].aAwardProps = new Reward.Prop[iAwardPropsCount];
                                for (int j = 0; j < iAwardPropsCount; j++)
                                {
                                    aInviteReward[i].aAwardProps[j] = new Reward.Prop();
                                    aInviteReward[i].aAwardProps[j].iPropsId = reMsg.GetInt();
                                    aInviteReward[i].aAwardProps[j].strName = reMsg.GetString();
                                    aInviteReward[i].aAwardProps[j].iQuality = reMsg.GetByte();
                                    aInviteReward[i].aAwardProps[j].strIcon = reMsg.GetString();
                                    aInviteReward[i].aAwardProps[j].iNum = reMsg.GetShort();
                                }
                            }

                            int iAwardValueCount = reMsg.GetShort();
                            if (iAwardValueCount > 0)
                            {
                                for (int j = 0; j < iAwardValueCount; j++)
                                {
                                    byte key = reMsg.GetByte();
                                    int val = reMsg.GetInt();
                                    aInviteReward[i].SetValue(key, val);
                                }
                            }
                        }
                    }
                    break;
                case -1:
                    errMsg = "初始化邀请好友奖励数据，操作失败！";
                    break;
                case -2:
                    errMsg = "初始化邀请好友奖励数据，服务器错误！";
                    break;
            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// Claims by reward id, sent as an int. The match gets flag 0 and is granted. The jiangli flash
    /// is then switched off without checking the other entries, and an open RewardMainGUI plays its
    /// claim animation.
    /// </summary>
    public void GetInviteReward(bool isReq, int iBianHao, Message reMsg)
    {
        if (isReq)
        {
            Message req = new Message(6101);
            req.PutInt(iBianHao);
            req.Send();
            MessageHandler.EnableSendingStatus(16101);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    int iID = reMsg.GetInt();

                    if (aInviteReward != null)
                    {
                        for (int i = 0; i < aInviteReward.Length; i++)
                        {
                            if (aInviteReward[i].iRewardID == iID)
                            {
                                aInviteReward[i].iFlag = 0;
                                aInviteReward[i].AddValueToPlayer(0, "邀请奖励");
                                break;
                            }
                        }
                    }

                    Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, false, 1);

                    RewardMainGUI rewardMainGUI = (RewardMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_RewardMainGUI);
                    if (rewardMainGUI != null)
                    {
                        rewardMainGUI.FlyGetReward();
                    }
                    break;
                case -1:
                    errMsg = "领取邀请奖励，操作失败！";
                    break;
                case -2:
                    errMsg = "领取邀请奖励，服务器错误！";
                    break;
                case -3:
                    errMsg = "未达到领取条件！";
                    break;
                case -4:
                    errMsg = "该奖励已领取！";
                    break;
                case -5:
                    errMsg = "背包空间不足！";
                    break;
            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// Sends the entered code. On success the reply's reward id is granted and announced, and a
    /// confirmation window opens.
    /// </summary>
    public void InputInviteCode(bool isReq, string strCode, Message reMsg = null)
    {
        if (isReq)
        {
            Message req = new Message(6102);
            req.PutString(strCode);
            req.Send();
            MessageHandler.EnableSendingStatus(16102);
        }
        else if (reMsg != null)
        {
            string errMsg = null;
            short re = reMsg.GetShort();

            switch (re)
            {
                case 0:
                    int iID = reMsg.GetInt();

                    if (aInviteReward != null)
                    {
                        for (int i = 0; i < aInviteReward.Length; i++)
                        {
                            if (aInviteReward[i].iRewardID == iID)
                            {
                                // Unlike GetInviteReward, this leaves the entry's flag as it is.
                                aInviteReward[i].AddValueToPlayer(0, "邀请奖励");

                                string tipStr = aInviteReward[i].TipsForOneLine();
                                ChatSystemManager.HandleLoaclMessage(string.Format("获得邀请奖励：{0}", tipStr), ChatMessageChannel.EMSGTYPE_SYSTEM);
                                break;
                            }
                        }
                    }
                    // This window opens on success even when no local entry matches the id.
                    Control.guiManager.OpenGUI(new ShowInfoGUI(true, "恭喜！\n\n邀请码使用成功，奖励已放入背包中！", string.Empty));
                    break;
                case -1:
                    errMsg = "输入邀请码，操作失败！";
                    break;
                case -2:
                    errMsg = "输入邀请码，服务器错误！";
                    break;
                case -3:
                    errMsg = "邀请码有误，请重新输出！";
                    break;
                case -4:
                    errMsg = "你已输入过一次邀请码！";
                    break;
                case -5:
                    errMsg = "背包空间不足！";
                    break;
                // Status -6 leaves errMsg null, so it shows an info window with the rule hint
                // instead of a tip.
                case -6:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(true, "非常遗憾，您无法使用该邀请码！\n\n" + "请点击?按钮，查看邀请码使用规则。", string.Empty));
                    break;
            }
            if (errMsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, errMsg, CommonText.textColors[9], false));
            }
        }
    }
    /// <summary>
    /// Clears the login, seven-day, trial and invite state back to defaults. isSevenDayRewardEnable
    /// and the notice fields listPostContents, iPostXuHao and strPostVersion are not touched, so
    /// they keep their values across a Reset.
    /// </summary>
    public void Reset()
    {
        aDailyLoginRewards = null;
        aMonthLoginRewards = null;
        aSevenDayRewards = null;
        isNeedDraw7DayReward = false;

        iCurMonth = 0;
        iMonthDayCount = 0;
        iCurDay = 0;
        iFirstDayWeek = 0;
        iTotalSignDays = 0;
        aLoginDays = null;

        iCurTrials = 0;
        aWorshipFlags = null;
        iCurWorship = 0;

        isEnableInputInvite = false;
        strCreatRoleTime = null;
        strMyInviteCode = null;
        iInviteFriendNum = 0;
        aInviteReward = null;
    }
}
