/*
 * Client-side state and message handling for a ranked challenge mode. Every field is static, so
 * the whole client shares one copy. Most handlers run twice: with isReq true they send a request,
 * and with isReq false they parse the server's reply, reading fields in the order the server
 * writes them. GetChallengeData fills the rank, remaining attempts, purchase terms, defenders and
 * reports. StartChallenge queues a ready GUI, ChallengeReadySyn sets its countdown, ReadyFight and
 * StartFight switch player input and the time limit, and ChallengeResultReport applies rewards and
 * opens a result GUI whose close runs StopChallenge. InitChallengeAwards caches the rank reward,
 * and GetChallengeAwards later pays it out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeManager
{
    /// <summary>
    /// Filled from the ChallengeDataRes payload in GetChallengeData. challengeNum is also
    /// overwritten by a successful purchase response in BuyChallengeNum.
    /// </summary>
    private static int challengeRank = 0;
    /// <summary>
    /// Taken in ChallengeReadySyn from the actor keyed by challengeID, and set back to null when a
    /// result for the current scene is handled.
    /// </summary>
    public static MilitaryState ops;
    private static int challengeSoul = 0;
    private static int challengeNum = 0;
    /// <summary>
    /// Stored after the shift in GetChallengeData, so BuyChallengeNum can cast it straight to
    /// PlayerManager.EnumPlayerValue and use it as the strEnumReward index.
    /// </summary>
    private static byte buyBundleType = 0;
    private static int buyBundleNum = 0;
    private static int buyBundlePrice = 0;
    /// <summary>
    /// Purchases left today. Each successful buy decrements it locally, and it is only re-read when
    /// GetChallengeData parses a new payload.
    /// </summary>
    private static int buyBundleChance = 0;

    /// <summary>
    /// Rebuilt on every data response; each old entry's icon is released with FreeIcon before the
    /// list is cleared.
    /// </summary>
    private static List<ChallengeDefender> challengeDefenders = new List<ChallengeDefender>();
    /// <summary>
    /// Holds at most the 4 newest reports. Both GetChallengeData and ChallengeResultReport trim the
    /// oldest entries from the front.
    /// </summary>
    private static List<ChallengeReport> challengeReports = new List<ChallengeReport>();
    private static bool isAutoFight = false;
    /// <summary>
    /// Fight time limit, received as an int and stored as float. StartFight copies it into the
    /// scene's limit timer.
    /// </summary>
    private static float challengeTime = 0;
    /// <summary>
    /// Ready countdown, shortened in ChallengeReadySyn by the time the message spent in transit.
    /// </summary>
    private static float readyTime = 0;
    /// <summary>
    /// Server timestamp from the ready message. Its difference from Utils.GetMatchTime is scaled by
    /// 0.001 before it is subtracted from readyTime.
    /// </summary>
    private static long serverTime = 0;
    private static int challengeRewardTime = 0;
    /// <summary>
    /// Result byte of the last fight finished in this scene. The value 2 is passed to FightOverGUI
    /// as -1.
    /// </summary>
    private static byte challengeResult = 0;
    /// <summary>
    /// Reset to null on every result. It stays null when the result belongs to another scene or
    /// carries no reward entries.
    /// </summary>
    private static RewardValue[] rewardValues = null;
    /// <summary>
    /// Rank reward built by InitChallengeAwards. It stays null until a response with at least one
    /// currency or item entry arrives.
    /// </summary>
    private static Reward challengeRewards = null;

    /// <summary>
    /// Key into actorManager.allActor for ChallengeReadySyn. Zero skips the lookup and is restored
    /// after a result is handled.
    /// </summary>
    public static long challengeID = 0;
    /// <summary>
    /// Reset to 0 together with challengeID when a result for the current scene is handled.
    /// </summary>
    public static int challengeIndex = 0;

    public static int ChallengeRank
    {
        get
        {
            return challengeRank;
        }
    }

    public static int ChallengeSoul
    {
        get
        {
            return challengeSoul;
        }
    }

    public static int ChallengeNum
    {
        get
        {
            return challengeNum;
        }
    }

    public static byte BuyBundleType
    {
        get
        {
            return buyBundleType;
        }
    }

    public static int BuyBundleNum
    {
        get
        {
            return buyBundleNum;
        }
    }

    public static int BuyBundlePrice
    {
        get
        {
            return buyBundlePrice;
        }
    }

    public static int BuyBundleChance
    {
        get
        {
            return buyBundleChance;
        }
    }

    public static List<ChallengeDefender> ChallengeDefenders
    {
        get
        {
            return challengeDefenders;
        }
    }

    public static List<ChallengeReport> ChallengeReports
    {
        get
        {
            return challengeReports;
        }
    }

    public static bool AutoFight
    {
        get
        {
            return isAutoFight;
        }
    }

    public static float ChallengeTime
    {
        get
        {
            return challengeTime;
        }
    }

    public static int ChallengeRewardTime
    {
        get
        {
            return challengeRewardTime;
        }
    }

    public static float ReadyTime
    {
        get
        {
            return readyTime;
        }
    }

    public static long ServerTime
    {
        get
        {
            return serverTime;
        }
    }

    public static byte ChallengeResult
    {
        get
        {
            return challengeResult;
        }
    }

    public static RewardValue[] RewardValues
    {
        get
        {
            return rewardValues;
        }
    }

    public static Reward ChallengeRewards
    {
        get
        {
            return challengeRewards;
        }
    }

    /// <summary>
    /// With isReq true, sends ChallengeDataReq and marks ChallengeDataRes as awaited through
    /// EnableSendingStatus. With isReq false, msg must be that response. Every Get call below must
    /// keep the server's field order, because reordering one misaligns all later fields.
    /// </summary>
    public static void GetChallengeData(bool isReq, Message msg = null)
    {
        if (isReq)
        {
            msg = new Message(MessageID.ChallengeDataReq);
            msg.Send();
            MessageHandler.EnableSendingStatus((int)MessageID.ChallengeDataRes);
        }
        else
        {

            // A status not listed in the switch falls through, and the payload is parsed as if the
            // request had succeeded.
            short status = msg.GetShort();
            //0:成功	-1:获取挑战数据失败	-2:获取挑战数据失败，服务器错误
            switch (status)
            {
                case (int)MessageStatue.STATUE_SUCCESS:
                    break;
                case (int)MessageStatue.STATUE_CHALLENGE_DATA_DEFAULT:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取挑战数据失败!", false));
                    return;
                case (int)MessageStatue.STATUE_CHALLENGE_DATA_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取挑战数据失败,服务器错误!", false));
                    return;
            }

            challengeRank = msg.GetInt();
            challengeSoul = msg.GetInt();
            challengeNum = msg.GetInt();
            //挑战剩余次数
            Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.tiaozhan);
            // The HUD indicator is reset first, then given challengeNum, so a stale count is not
            // left showing.
            Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.tiaozhan, true, challengeNum);

            // Count and price are read as single bytes, so each arrives in the range 0 to 255.
            buyBundleNum = msg.GetByte();
            buyBundlePrice = msg.GetByte();
            buyBundleType = msg.GetByte();
            // Values below Huangjin (3) are moved up into the player-value range by adding 3 (0 黄金,
            // 1 银元宝, 2 金元宝), so the cast to EnumPlayerValue and the lookup in strEnumReward
            // later in BuyChallengeNum both use the shifted value.
            if (buyBundleType < (int)PlayerManager.EnumPlayerValue.Huangjin)//3
                buyBundleType += (int)PlayerManager.EnumPlayerValue.Huangjin;
            buyBundleChance = msg.GetInt();
            // Both times arrive as ints; challengeTime is widened to float for the scene timer.
            challengeRewardTime = msg.GetInt();
            challengeTime = msg.GetInt();

            // Icons of the previous entries are freed before Clear, because once the list is
            // cleared no other reference here can reach them.
            foreach (ChallengeDefender challengeDefender in challengeDefenders)
            {
                challengeDefender.FreeIcon();
            }
            challengeDefenders.Clear();
            // The count prefix controls the loop. Zero or a negative value leaves the defender
            // list empty.
            short defendersCount = msg.GetShort();
            for (int i = 0; i < defendersCount; i++)
            {
                ChallengeDefender challengeDefender = new ChallengeDefender();
                challengeDefender.PlayerID = msg.GetInt();
                challengeDefender.PlayerName = msg.GetString();
                challengeDefender.PlayerLevel = msg.GetShort();
                challengeDefender.PlayerRank = msg.GetInt();
                challengeDefender.PlayerType = msg.GetByte();
                challengeDefender.PlayerIconFile = msg.GetString();
                challengeDefenders.Add(challengeDefender);
            }

            //战报
            challengeReports.Clear();
            // The report list was just cleared, so the server's list replaces any reports that
            // ChallengeResultReport added earlier.
            short reportsCount = msg.GetShort();
            for (int i = 0; i < reportsCount; i++)
            {
                ChallengeReport report = new ChallengeReport();
                report.ChallengerID = msg.GetInt();
                report.ChallengerName = msg.GetString();
                report.DefenderID = msg.GetInt();
                report.DefenderName = msg.GetString();
                report.ChallengeResult = msg.GetByte();
                report.RankChange = msg.GetInt();
                challengeReports.Add(report);
            }
            // Keeps only the last 4 reports. For example, 6 received reports give RemoveRange(0,
            // 2), which leaves the original entries 2 to 5.
            if (challengeReports.Count > 4)
            {
                challengeReports.RemoveRange(0, challengeReports.Count - 4);
            }
        }
    }

    /// <summary>
    /// defenderID is cast to int when written, so only its low 32 bits reach the server.
    /// </summary>
    public static void StartChallenge(bool isReq, long defenderID, Message msg = null)
    {
        if (isReq)
        {
            msg = new Message(MessageID.ChallengeStartReq);
            msg.PutInt((int)defenderID);
            msg.Send();
            MessageHandler.EnableSendingStatus((int)MessageID.ChallengeStartRes);
        }
        else
        {

            short status = msg.GetShort();
            //0:成功	-1:发起挑战失败	-2:发起挑战失败，服务器错误 -3:剩余挑战次数不足
            switch (status)
            {
                case (int)MessageStatue.STATUE_SUCCESS:
                    // On success nothing opens right away. A FightReadyGUI with a NaN ready time
                    // is queued for the next scene, and ChallengeReadySyn later sets its real
                    // countdown through SetReadyTime.
                    SceneManager.NextSceneAutoGUIBigTypeLimit = 7;
                    SceneManager.NextSceneAutoOpenGUI = new FightReadyGUI(float.NaN,
                        new FightReadyGUI.OnReadyBegin(ReadyFight), new FightReadyGUI.OnReadyEnd(StartFight));
                    break;
                case (int)MessageStatue.STATUE_START_CHALLENGE_DEFAULT:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "发起挑战失败!", false));
                    return;
                case (int)MessageStatue.STATUE_START_CHALLENGE_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "发起挑战失败,服务器错误!", false));
                    return;
                case (int)MessageStatue.STATUE_CHALLENGE_COUNT_NOT_ENOUGH:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "剩余挑战次数不足,请购买后重试!", false));
                    return;
                // A stale rank shows a tip and immediately requests fresh data with
                // GetChallengeData(true), which refills the defender list.
                case (int)MessageStatue.STATUE_CHALLENGE_RANK_INVALID:
                    //对方排名已过期，请刷新列表
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "玩家排名过期,请等待刷新!", false));
                    //请求重新刷新一下数据
                    GetChallengeData(true, null);
                    break;
            }
        }
    }

    /// <summary>
    /// Handles the server's ready push. Example: readyTime 10 with local match time 2500 ahead of
    /// serverTime gives 10 - 2.5 = 7.5. If the local time is behind, Max clamps the delay to 0, so
    /// the countdown is never lengthened.
    /// </summary>
    public static void ChallengeReadySyn(Message msg)
    {
        readyTime = msg.GetInt();
        challengeTime = msg.GetInt();
        serverTime = msg.GetLong();
        readyTime -= Mathf.Max(((Utils.GetMatchTime() - serverTime) * 0.001f), 0);
        // ContainsKey keeps the indexer from throwing when the actor is not present. In that case
        // ops keeps its previous value.
        if (challengeID != 0 && Control.actorManager.allActor.ContainsKey(challengeID))
            ops = Control.actorManager.allActor[challengeID].GetComponent<MilitaryState>();

        // Reuses an open ready GUI, such as the one queued by StartChallenge, or opens a new one
        // already set to the adjusted time.
        FightReadyGUI fightReadyGUI = (FightReadyGUI)Control.guiManager.FindGUI(GUIDef.GUI_FightReadyGUI);
        if (fightReadyGUI != null)
        {
            fightReadyGUI.SetReadyTime(readyTime);
        }
        else
        {
            fightReadyGUI = new FightReadyGUI(readyTime,
                        new FightReadyGUI.OnReadyBegin(ReadyFight), new FightReadyGUI.OnReadyEnd(StartFight));
            Control.guiManager.OpenGUI(fightReadyGUI);
        }
    }

    /// <summary>
    /// Called when the ready phase begins. It hides the move joystick and disables attacking until
    /// StartFight turns both back on.
    /// </summary>
    static void ReadyFight()
    {
        InputManager.moveJoystick.SetActive(false);
        Control.fightGUI.SetAttackActive(false);
    }

    /// <summary>
    /// Called when the countdown ends. It arms the scene time limit with challengeTime from the
    /// latest data or ready message, and re-enables the controls that ReadyFight turned off.
    /// </summary>
    public static void StartFight()
    {
        Control.sceneManager.timeLimitTitle = "挑战时限";
        Control.sceneManager.fLimitDelayTime = 30;
        //挑战剩余时间计时，与服务器请求确认
        Control.sceneManager.fLimitTime = challengeTime;
        Control.sceneManager.isLimitTime = true;
        Control.sceneManager.isShowLimitOnTop = true;

        InputManager.moveJoystick.SetActive(true);

        Control.fightGUI.SetAttackActive(true);
    }

    /// <summary>
    /// Every result is appended to the report list. Rewards, music, the exit timer and the result
    /// GUI are only handled when the message's target scene id equals SceneManager.sceneID;
    /// otherwise the rest of the message is left unread.
    /// </summary>
    public static void ChallengeResultReport(Message msg)
    {
        ChallengeReport Report = new ChallengeReport();
        long toSceneName = msg.GetLong();
        Report.ChallengerID = msg.GetInt();
        Report.ChallengerName = msg.GetString();
        Report.DefenderID = msg.GetInt();
        Report.DefenderName = msg.GetString();
        Report.ChallengeResult = msg.GetByte();
        Report.RankChange = msg.GetInt();
        challengeReports.Add(Report);
        if (challengeReports.Count > 4)
        {
            challengeReports.RemoveRange(0, challengeReports.Count - 4);
        }
        // Cleared before the scene check, so a result for another scene leaves no stale rewards in
        // RewardValues.
        rewardValues = null;
        if (toSceneName == SceneManager.sceneID)
        {
            short type = msg.GetShort();
            if (type > 0)
            {
                rewardValues = new RewardValue[type];
                // Each type byte is used both as an index into PackageManager.strEnumReward and as
                // an EnumPlayerValue, so the two must line up. Entries with a count of 0 or less
                // are kept for display but are not added to the player.
                for (short i = 0; i < type; i++)
                {
                    rewardValues[i] = new RewardValue();
                    rewardValues[i].type = msg.GetByte();
                    rewardValues[i].count = msg.GetInt();
                    if (rewardValues[i].count > 0)
                    {
                        Statistics.OnReward(rewardValues[i].count, "挑战>" + PackageManager.strEnumReward[rewardValues[i].type]);
                        Control.playerManager.AddOrReducePlayerValue(
                             (PlayerManager.EnumPlayerValue)rewardValues[i].type,
                                    rewardValues[i].count);
                    }
                }
            }
            Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_FINISH);
            challengeResult = Report.ChallengeResult;
            // The scene limit timer is reused as a 30-second countdown, with no delay, for leaving
            // the instance.
            Control.sceneManager.fLimitDelayTime = 0;
            Control.sceneManager.fLimitTime = 30;
            Control.sceneManager.isLimitTime = true;
            Control.sceneManager.isShowLimitOnTop = true;
            Control.sceneManager.timeLimitTitle = "退出副本";
            // ChallengeGUI is queued to open automatically in the scene the player returns to.
            SceneManager.NextSceneAutoOpenGUI = new ChallengeGUI(1.5f);
            ops = null;
            challengeID = 0;
            challengeIndex = 0;
            //副本是否失败
            Control.guiManager.OpenGUI(new FightOverGUI((challengeResult == 2) ? -1 : challengeResult
                , rewardValues, new FightOverGUI.OnGUIClosed(StopChallenge)));
        }
    }

    /// <summary>
    /// The request checks ChallengeGUI.CheckCost with the cached currency type and price, and sends
    /// nothing if that check fails. On success the response only carries the new challengeNum. The
    /// client itself deducts buyBundlePrice of buyBundleType, so these cached terms must match what
    /// the server charged.
    /// </summary>
    public static void BuyChallengeNum(bool isReq, int boudleNum, Message msg = null)
    {
        if (isReq)
        {
            if (!ChallengeGUI.CheckCost(BuyBundleType, BuyBundlePrice, "无法购买!"))
                return;
            msg = new Message(MessageID.ChallengeBuyNumReq);
            msg.PutInt(boudleNum);
            msg.Send();
            MessageHandler.EnableSendingStatus((int)MessageID.ChallengeBuyNumRes);
        }
        else
        {
            short status = msg.GetShort();
            //0:成功	-1:买挑战次数失败	-2:买挑战次数失败，服务器错误 -3:购买挑战次数失败，元宝不足 -4:购买次数已用完
            switch (status)
            {
                case (int)MessageStatue.STATUE_SUCCESS:
                    break;
                case (int)MessageStatue.STATUE_BUY_CHALLENGE_DEFAULT:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买挑战次数失败!", Color.red, false));
                    return;
                case (int)MessageStatue.STATUE_BUY_CHALLENGE_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买挑战次数失败,服务器错误!", Color.red, false));
                    return;
                case (int)MessageStatue.STATUE_BUY_CHALKENGE_GOLD_LACK:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买挑战次数失败,元宝不足!", Color.red, false));
                    return;
                case (int)MessageStatue.STATUE_BUY_CHALKENGE_NUM_LACK:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买次数已用完!", Color.red, false));
                    return;
            }

            challengeNum = msg.GetInt();
            // Example: with buyBundleChance at 3, a successful buy leaves it at 2, and the tip
            // shows 2.
            buyBundleChance--;
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您今日的挑战剩余购买次数为" + buyBundleChance, Color.green, false));
            Statistics.UseCoins("挑战-购买次数", buyBundleNum, PackageManager.strEnumReward[buyBundleType], buyBundlePrice);
            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)buyBundleType, -buyBundlePrice);
        }
    }

    /// <summary>
    /// Unlike the other request paths, this one builds no Message. The caller must pass one already
    /// created with its id, and a null msg throws NullReferenceException. No awaited-response
    /// status is set here.
    /// </summary>
    public static void SwitchAutoFight(bool isReq, bool autoFight, Message msg)
    {
        if (isReq)
        {
            msg.PutByte(autoFight ? (byte)1 : (byte)0);
            msg.Send();
        }
        else
        {
            short status = msg.GetShort();
            //0:成功	-1:自动战斗切换失败 -2:无法切换，服务器错误
            switch (status)
            {
                case (int)MessageStatue.STATUE_SUCCESS:
                    break;
                case (int)MessageStatue.STATUE_AUTO_FIGHT_SWITCH_DEFAULT:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "自动战斗切换失败!", false));
                    return;
                case (int)MessageStatue.STATUE_AUTO_FIGHT_SWITCH_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "自动战斗切换失败,服务器错误!", false));
                    return;
            }
            // isAutoFight changes only on success or an unlisted status. The two failure statuses
            // return earlier and keep the old value.
            isAutoFight = msg.GetByte() != 0 ? true : false;
        }
    }

    /// <summary>
    /// Logs out of the instance only while the scene's big type is the challenge type, so a call
    /// after the scene has changed does nothing.
    /// </summary>
    public static void StopChallenge()
    {
        if (Control.sceneManager.bigType == (int)SceneManager.ENUM_BIGTYPE_ID.E_ENUM_BIG_CHALLENGE)
            Control.playerManager.HandleLogoutFuben(true, null);
    }

    /// <summary>
    /// The response carries a flag byte, a rank, currency entries and item entries, in that order.
    /// The request path sends without calling EnableSendingStatus.
    /// </summary>
    public static void InitChallengeAwards(bool isReq, Message msg)
    {

        if (isReq)
        {
            msg = new Message(MessageID.ChallengeInitAwardReq);
            msg.Send();
        }
        else
        {
            short status = msg.GetShort();
            //0:成功 -1:初始化挑战奖励失败 -2:初始化挑战奖励失败 
            switch (status)
            {
                case (int)MessageStatue.STATUE_SUCCESS:
                    break;
                case (int)MessageStatue.STATUE_CHALKENGE_AWARAD_INIT_DEFAULT:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "初始化挑战奖励失败!", false));
                    return;
                case (int)MessageStatue.STATUE_CHALKENGE_AWARAD_INIT_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "初始化挑战奖励失败,服务器错误!", false));
                    return;
            }

            byte awardFlag = msg.GetByte();
            // This local hides the static challengeRank. It is only stored into
            // challengeRewards.iChallengeRank, so ChallengeRank itself does not change.
            int challengeRank = msg.GetInt();
            short Count = msg.GetShort();
            if (Count > 0)
            {
                // A new Reward is built when currency or item entries are present. When both counts
                // are 0, the previous challengeRewards stays unchanged.
                challengeRewards = new Reward();
                for (int i = 0; i < Count; i++)
                {
                    byte type = msg.GetByte();
                    int count = msg.GetInt();
                    challengeRewards.SetValue(type, count);
                }
            }
            short CountProp = msg.GetShort();
            if (CountProp > 0)
            {
                // A new Reward is made for items when no currency entries were read in this
                // response. When currency entries exist, their Reward is reused, so both kinds end
                // up in one object.
                if (challengeRewards == null || Count <= 0)
                    challengeRewards = new Reward();
                challengeRewards.aAwardProps = new Reward.Prop[CountProp];
                for (int i = 0; i < CountProp; i++)
                {
                    challengeRewards.aAwardProps[i] = new Reward.Prop();
                    challengeRewards.aAwardProps[i].iPropsId = msg.GetInt();
                    challengeRewards.aAwardProps[i].strName = msg.GetString();
                    challengeRewards.aAwardProps[i].iQuality = msg.GetByte();
                    challengeRewards.aAwardProps[i].strIcon = msg.GetString();
                    challengeRewards.aAwardProps[i].iNum = msg.GetShort();
                }
            }
            if (challengeRewards != null)
            {
                // awardFlag maps as 0 to 1, 1 to 0 and 2 to 2; any other byte leaves iFlag
                // unchanged. Only an iFlag of 1 lights the HUD reward indicator and posts the
                // world chat notice.
                switch (awardFlag)
                {
                    case 0:
                        challengeRewards.iFlag = 1;
                        break;
                    case 1:
                        challengeRewards.iFlag = 0;
                        break;
                    case 2:
                        challengeRewards.iFlag = 2;
                        break;
                }

                if (challengeRewards.iFlag == 1)
                {
                    Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, true);
                    ChatSystemManager.HandleLoaclMessage("您在挑战活动中获得奖励,赶快去奖励界面中领奖吧!", ChatMessageChannel.EMSGTYPE_WORLD);
                }
                challengeRewards.iChallengeRank = challengeRank;
            }
        }
    }

    /// <summary>
    /// The success response is not read beyond its status. The payout uses the challengeRewards
    /// cached by InitChallengeAwards, clears its flag, applies it to the player, reports it in chat
    /// and turns off the HUD indicator.
    /// </summary>
    public static void GetChallengeAwards(bool isReq, Message msg)
    {
        if (isReq)
        {
            msg = new Message(MessageID.ChallengeGetAwardReq);
            msg.Send();
            MessageHandler.EnableSendingStatus((int)MessageID.ChallengeGetAwardRes);
        }
        else
        {

            short status = msg.GetShort();
            //0:成功 -1:领取挑战奖励失败 -2:领取挑战奖励失败，服务器错误 -3:背包已满,无法获取奖励 -4:该奖励已领取 -5:没有获取到奖励
            switch (status)
            {
                case (int)MessageStatue.STATUE_SUCCESS:
                    break;
                case (int)MessageStatue.STATUE_CHALLENGE_GET_AWARD_DEFAULT:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "领取挑战奖励失败!", false));
                    return;
                case (int)MessageStatue.STATUE_CHALLENGE_GET_AWARD_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "领取挑战奖励失败,服务器错误!", false));
                    return;
                case (int)MessageStatue.STATUE_CHALLENGE_AWARD_PACKAGE_OVERLOAD:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "背包已满,无法获取奖励!", false));
                    return;
                case (int)MessageStatue.STATUE_CHALLENGE_AWARD_HAD_GOT:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "该奖励已领取!", false));
                    return;
                case (int)MessageStatue.STATUE_CHALLENGE_AWARD_NOT_EXIST:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前没有可领取的挑战奖励!", false));
                    return;
            }

            if (challengeRewards != null)
            {
                challengeRewards.iFlag = 0;
                challengeRewards.AddValueToPlayer(0, "挑战排名奖励");
                string str = challengeRewards.TipsForOneLine();
                ChatSystemManager.HandleLoaclMessage("获得挑战奖励：" + str, ChatMessageChannel.EMSGTYPE_SYSTEM);
                RewardMainGUI rewardGUI = (RewardMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_RewardMainGUI);
                if (rewardGUI != null)
                    rewardGUI.FlyGetReward();
                Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, false);
            }

            // The success sound plays even when challengeRewards is null and nothing was applied.
            Control.audioManager.PlayUISound("ui/sg_yx_chenggong");
        }
    }

}
