/*
 * Keeps the client-side cache of leaderboard data and exchanges it with the server. Each public
 * method both sends and receives: with isReq true it builds and sends a request message, and with
 * isReq false it parses the matching reply, reading fields in strict wire order. Board lists for
 * three board groups are fetched first. GetRankList then looks a board up by type across those
 * groups before it requests entries or stores them in RankLists. Reward details fill RankRewards,
 * which GetRankRewards updates when a claim succeeds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Description: 用来管理 排行榜相关 操作
/// </summary>
public static class RankManager
{
    /// <summary>
    /// Request message ids. The two response ids passed to EnableSendingStatus are the matching
    /// request id plus 10000 (2601 gives 12601, 2603 gives 12603).
    /// </summary>
    private const short ReqGetRankBoards = 2600;
    private const short ReqGetRankInfo = 2601;
    private const short ReqGetRankAwardsInfo = 2602;
    private const short ReqAcceptRankAwards = 2603;
    private const int RespGetRankInfo = 12601;
    private const int RespAcceptRankAwards = 12603;

    /// <summary>
    /// 排名表
    /// </summary>
    public static Dictionary<byte, RankInfo[]> RankLists = new Dictionary<byte, RankInfo[]>();
    /// <summary>
    /// Board list for group 0; groups 1 and 2 live in SevenStarRankBoards and limitTowerRankBoards.
    /// Each array is replaced wholesale by a GetRankBoard reply and is null until its first one.
    /// </summary>
    public static RankBoard[] RankBoards = null;
    /// <summary>
    /// Filled by InitRankRewards. GetRankRewards returns early while it is still null.
    /// </summary>
    public static Reward[] RankRewards = null;
    public static RankBoard[] SevenStarRankBoards = null;
    public static RankBoard[] limitTowerRankBoards = null;//无限塔

    // 清理数据缓存
    public static void Clear() {
        // Drops the cached entry lists, the group-0 boards and the reward details. A later
        // GetRankList finds no group-0 board until GetRankBoard runs again.
        RankLists.Clear();
        RankBoards = null;
        RankRewards = null;
    }

    //请求\接收 排行榜 板块 信息
    public static void GetRankBoard(bool isReq, byte type = 0, Message msg = null) {
        // On request, type selects the board group (0, 1 or 2) and is sent as a single byte.
        if (isReq) {
            msg = new Message(ReqGetRankBoards);
            msg.PutByte(type);
            msg.Send();
        } else {
            // Every reply starts with a short status. NO and SERVER_ERROR show a red tip and stop,
            // while any other code falls through and is parsed as success.
            short errno = msg.GetShort();
            switch (errno) {
                case (short)ResultType.OK:
                    break;
                case (short)ResultType.NO:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取排行榜失败", Color.red));
                    return;
                case (short)ResultType.SERVER_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取排行榜失败,服务器错误", Color.red));
                    return;
            }
            // The group byte picks which cached array the parsed boards replace. An unknown group
            // leaves every array untouched and the rest of the message unread.
            int rankType = msg.GetByte();
            switch (rankType) {
                case 0:
                    {
                        RankBoards = InitRankBoard(msg);
                        break;
                    }

                case 1:
                    {
                        SevenStarRankBoards = InitRankBoard(msg);
                        break;
                    }
                case 2:
                    {
                        limitTowerRankBoards = InitRankBoard(msg);
                    }
                    break;
                default:
                    break;
            }

        }
    }

    private static RankBoard[] InitRankBoard(Message msg)
    {
        // Layout is a short count, then for each board a byte type and three strings. A count of 0
        // yields an empty array rather than null.
        short num = msg.GetShort();
        RankBoard[] rbs = new RankBoard[num];
        for (short i = 0; i < num; i++)
        {
            rbs[i] = new RankBoard();
            rbs[i].Type = msg.GetByte();
            rbs[i].Title = msg.GetString();
            rbs[i].Desc = msg.GetString();
            rbs[i].ValueDesc = msg.GetString();
            // Starting at false lets GetRankList send the first request for this board.
            rbs[i].IsGettingData = false;
        }

        return rbs;
    }


    //请求\接收 排行榜 列表 信息
    public static void GetRankList(bool isReq, byte bigType, byte type, Message msg = null) {
        if (isReq) {
            // Board type 0 is never requested.
            if (type == 0) return;
            RankBoard rb = null;
            // bigType chooses the group to search. If that group's array is still null, rb stays
            // null and nothing is sent.
            if (bigType == 0 && RankBoards != null) {
                rb = Array.Find<RankBoard>(RankBoards, (r) => r.Type == type);
            }
            else if (bigType == 1 && SevenStarRankBoards != null) {
                rb = Array.Find<RankBoard>(SevenStarRankBoards, (r) => r.Type == type);
            }
            else if (bigType == 2 && limitTowerRankBoards != null) {
                rb = Array.Find<RankBoard>(limitTowerRankBoards, (r) => r.Type == type);
            }

            if (rb != null) {
                // IsGettingData suppresses a duplicate request while one is outstanding. A
                // successful reply clears it.
                if (!rb.IsGettingData) {
                    msg = new Message(ReqGetRankInfo);
                    msg.PutByte(type);
                    msg.Send();
                }
                rb.IsGettingData = true;
            }

            MessageHandler.EnableSendingStatus(RespGetRankInfo);
        }
        else {
            short errno = msg.GetShort();
            // The reply carries only the board type, not the group. The board is therefore
            // searched in group 0, then 1, then 2, stopping at the first group that holds that
            // type.
            type = msg.GetByte();
            RankBoard rb = null;
            bool isLimitTower = false;
            if (RankBoards != null) {
                rb = Array.Find<RankBoard>(RankBoards, (r) => r.Type == type);
            }
            if (rb == null && SevenStarRankBoards != null) {
                rb = Array.Find<RankBoard>(SevenStarRankBoards, (r) => r.Type == type);
            }
            if (rb == null && limitTowerRankBoards != null) {
                rb = Array.Find<RankBoard>(limitTowerRankBoards, (r) => 
                    {
                        isLimitTower = true;
                        return r.Type == type; });
            }
            switch (errno) {
                case (short)ResultType.OK:
                    break;
                case (short)ResultType.NO:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取排行数据失败", Color.red));
                    return;
                case (short)ResultType.SERVER_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取排行数据失败,服务器错误", Color.red));
                    return;
            }
            if (rb != null) {
                rb.IsGettingData = false;
            }
            short count = msg.GetShort();
            // The entry list for this type is replaced by a fresh array of count elements. Earlier
            // entries for the same type are discarded even when count is 0.
            if (!RankLists.ContainsKey(type))
                RankLists.Add(type, null);
            else
                RankLists[type] = null;
            RankLists[type] = new RankInfo[count];

            // Tower-board entries also get strTime, built from Value, then "层-", then attach
            // formatted by Utils.IntTimeFormate. For example, Value 12 gives "12层-" followed by
            // the formatted time.
            if(isLimitTower){
                for (short i = 0; i < count; i++) {
                    RankInfo[] rs = RankLists[type];
                    // Each entry is read as int RoleID, string RoleName, int Value, int attach, in
                    // this order.
                    rs[i].RoleID = msg.GetInt();
                    rs[i].RoleName = msg.GetString();
                    rs[i].Value = msg.GetInt();
                    rs[i].attach = msg.GetInt();
                    rs[i].strTime = rs[i].Value + "层-" + Utils.IntTimeFormate(rs[i].attach);
                }
            }
            else{
                for (short i = 0; i < count; i++) {
                    RankInfo[] rs = RankLists[type];
                    rs[i].RoleID = msg.GetInt();
                    rs[i].RoleName = msg.GetString();
                    rs[i].Value = msg.GetInt();
                    rs[i].attach = msg.GetInt();
                }
            }
        }
    }

    //请求\接收 显示英雄榜 奖励列表详细消息
    public static void InitRankRewards(bool isReq, byte type, Message msg = null) {
        if (isReq) {
            // The request message has no payload.
            msg = new Message(ReqGetRankAwardsInfo);
            msg.Send();
        }
        else {
            short errno = msg.GetShort();
            switch (errno) {
                case (short)ResultType.OK:
                    break;
                case (short)ResultType.NO:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取英雄榜奖励数据失败", Color.red));
                    return;
                case (short)ResultType.SERVER_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取英雄榜奖励数据失败,服务器错误", Color.red));
                    return;
            }
            // Layout is a short reward count. Each reward is a byte rank type, a string title, a
            // byte claim flag and an int rank, followed by two nested lists.
            short arrayCount = msg.GetShort();
            RankRewards = new Reward[arrayCount];
            for (short i = 0; i < arrayCount; i++) {
                RankRewards[i] = new Reward();
                RankRewards[i].bRankType = msg.GetByte();
                RankRewards[i].strRewardTitle = msg.GetString();
                byte flag = msg.GetByte();
                // Flag byte 0 sets iFlag to 1 and lights the reward twinkler, and flag 1 sets
                // iFlag to 0. Other values leave iFlag as the Reward constructor set it.
                switch (flag){
                    case 0:
                        RankRewards[i].iFlag = 1;
                        Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, true, 1);
                        break;
                    case 1:
                        RankRewards[i].iFlag = 0;
                        break;
                }
                RankRewards[i].iRank = msg.GetInt();

                // Next come a short count of (byte type, int value) pairs handed to SetValue. Then
                // comes a short count of props, each read as int id, string name, byte quality,
                // string icon, short count.
                short num = msg.GetShort();
                for (short j = 0; j < num; j++) {
                    byte type1 = msg.GetByte();
                    int value = msg.GetInt();
                    RankRewards[i].SetValue(type1, value);
                }

                short propCount = msg.GetShort();
                RankRewards[i].aAwardProps = new Reward.Prop[propCount];
                for (short j = 0; j < propCount; j++) {
                    RankRewards[i].aAwardProps[j] = new Reward.Prop();
                    RankRewards[i].aAwardProps[j].iPropsId = msg.GetInt();
                    RankRewards[i].aAwardProps[j].strName = msg.GetString();
                    RankRewards[i].aAwardProps[j].iQuality = msg.GetByte();
                    RankRewards[i].aAwardProps[j].strIcon = msg.GetString();
                    RankRewards[i].aAwardProps[j].iNum = msg.GetShort();
                }
            }
        }
    }

    //请求领取英雄榜 奖励
    public static void GetRankRewards(bool isReq, byte type, Message msg = null) {
        if (isReq) {
            msg = new Message(ReqAcceptRankAwards);
            msg.PutByte(type);
            msg.Send();
            MessageHandler.EnableSendingStatus(RespAcceptRankAwards);
        }else{
            short errno = msg.GetShort();
            // Besides NO and SERVER_ERROR, codes -3, -4 and -5 report a full bag, an already
            // claimed reward and an empty reward. Any other code is treated as success.
            switch (errno) {
                case (short)ResultType.OK:
                    break;
                case (short)ResultType.NO:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "领取英雄榜奖励失败", Color.red));
                    return;
                case (short)ResultType.SERVER_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "领取英雄榜奖励失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "领取英雄榜奖励失败,背包已满", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "领取英雄榜奖励失败,该奖励已领取", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "领取英雄榜奖励失败,奖励为空", Color.red));
                    return;
            }
            // The reply echoes the rank type, and only the first reward with a matching bRankType
            // is updated.
            type = msg.GetByte();
            if (RankRewards == null) return;
            foreach (Reward reward in RankRewards)
            {
                if (type == reward.bRankType) {
                    // Setting iFlag to 0 matches the unclaimed-to-claimed change InitRankRewards
                    // encodes. The reward is then applied locally, announced in the system chat
                    // channel, and flown in the reward screen if that screen is open. The twinkler
                    // count is reduced by 1.
                    reward.iFlag = 0;
                    reward.AddValueToPlayer(0, "英雄榜奖励");
                    string rewardTips = reward.TipsForOneLine();
                    ChatSystemManager.HandleLoaclMessage("获得英雄榜奖励：" + rewardTips, ChatMessageChannel.EMSGTYPE_SYSTEM);

                    RewardMainGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_RewardMainGUI) as RewardMainGUI;
                    if (gui != null) {
                        gui.FlyGetReward();
                    }
                    Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, false, 1);
                    break;
                }
            }

            // The success sound plays after the loop whether or not a reward matched.
            Control.audioManager.PlayUISound("ui/sg_yx_chenggong");
        }
    }
}
