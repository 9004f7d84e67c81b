/*
 * Keeps the client's social lists (friends, blacklist, recent chats, recent teammates) and
 * blessing-point state in static fields, and talks to the server through paired methods. When
 * isReq is true a method builds and sends a Message; when it is false it parses the server's reply
 * in the same field order and updates the shared lists and counters. socialsList, socialsCount and
 * onlineSocialsCount all share one index, the RELATION constants, so each reply adjusts a list and
 * its two counters together and then calls ModifySubtituteList to rebuild substituteList from
 * friendsList. Bless replies rely on openViewCost, openViewCostType and gotBlessPoint, which are
 * cached by the last GetBlessList reply. HandleGetAiTeamInfo supplies the invite data that
 * ModifySubtituteList passes to each Friend, and Reset returns the state to its starting values.
 */
using System.Collections.Generic;
using UnityEngine;

public static class FriendsManager
{
    /// <summary>
    /// These values index socialsList, socialsCount, onlineSocialsCount and isGettingSocials, and
    /// they are the socialityType bytes sent to and read back from the server; for example, 2
    /// selects blackList.
    /// </summary>
    public const int RELATION_ALL = 0;
    public const int RELATION_FRIEND = 1;
    public const int RELATION_BLACK = 2;
    public const int RELATION_CHAT = 3;
    public const int RELATION_TEAM = 4;
    public static List<Friend> allList = new List<Friend>();
    public static List<Friend> friendsList = new List<Friend>();
    public static List<Friend> blackList = new List<Friend>();
    public static List<Friend> chatsList = new List<Friend>();
    public static List<Friend> teamMatesList = new List<Friend>();
    /// <summary>
    /// Holds the same Friend objects as friendsList, not copies, because Friend is a reference
    /// type. Changes ComputeInviteNeed makes to an entry are therefore seen through both lists.
    /// </summary>
    public static List<Friend> substituteList = new List<Friend>();
    /// <summary>
    /// The array order must match the RELATION constants, because replies index it directly with
    /// the type byte from the server. substituteList is not in this array.
    /// </summary>
    public static List<Friend>[] socialsList = new List<Friend>[] { allList, friendsList, blackList, chatsList, teamMatesList };
    /// <summary>
    /// Recently contacted player IDs, oldest at index 0 and newest at the end, capped at 20 by
    /// AddSociality.
    /// </summary>
    public static List<int> chatsBuffer = new List<int>();
    public static List<int> teamMatesBuffer = new List<int>();
    /// <summary>
    /// These arrays have six slots although socialsList has five lists. Slot 5 is zeroed by
    /// GetSocialityCount and Reset but is never filled from a reply.
    /// </summary>
    public static bool[] isGettingSocials = new bool[6];
    public static int[] onlineSocialsCount = new int[6];
    public static int[] socialsCount = new int[6];
    public static int currGettingPage = 0;
    public static List<Friend> blessList = new List<Friend>();
    /// <summary>
    /// Points waiting to be claimed, set by the GetBlessList reply and credited to the player by a
    /// successful ReceiveBless.
    /// </summary>
    public static int gotBlessPoint = 0;
    public static bool isEnableViewBlessList = false;
    /// <summary>
    /// Remaining blessings the player may send. SendBless checks it before sending, and the
    /// GetSocialityCount and SendBless replies refresh it from the server.
    /// </summary>
    public static int leftBlessCount = 0;
    public static int MinSendBlessLevel = 5;
    /// <summary>
    /// A reward-type byte used in two ways: cast to PlayerManager.EnumPlayerValue and used as an
    /// index into PackageManager.strEnumReward. It must be valid for both.
    /// </summary>
    public static byte openViewCostType = 0;
    public static int openViewCost = 0;
    private static int iFreeInviteTime;
    /// <summary>
    /// Starts empty so ModifySubtituteList can run before any invite data has arrived.
    /// </summary>
    private static AiInviteNeed[] inviteNeed = new AiInviteNeed[0];
    /// <summary>
    /// Maps a player key to a time value from the server. HandleGetAiTeamInfo merges replies into
    /// it and never removes keys.
    /// </summary>
    private static Dictionary<int, int> hadInviteFriendTime = new Dictionary<int, int>();
    /// <summary>
    /// While true, HandleGetAiTeamInfo sends its request. A successful reply sets it to false, so
    /// later requests do nothing until Reset sets it back to true.
    /// </summary>
    public static bool needToGetInviteData = true;

    /// <summary>
    /// Request side: keeps the recent-chat and recent-teammate ID buffers up to date, then asks the
    /// server to add the relation. Reply side: inserts the returned player into the list for its
    /// type and shows a result tip. A reply must come as reMsg with isReq false, because reMsg is
    /// read without a null check.
    /// </summary>
    public static void AddSociality(bool isReq, string targetName, int targetID, byte socialityType, Message reMsg = null)
    {
        if (isReq)
        {
            if (socialityType == 3)
            {
                if (targetID > -1)
                {
                    // A player already in the buffer is moved to the end as the newest entry. The
                    // method then returns without sending anything, since the server already holds
                    // that relation.
                    if (chatsBuffer.Contains(targetID))
                    {
                        chatsBuffer.Remove(targetID);
                        chatsBuffer.Add(targetID);
                        return;
                    }
                    chatsBuffer.Add(targetID);
                    // Adding a 21st ID evicts the oldest. For example, with 20 IDs buffered,
                    // adding a new one asks the server to delete the ID at index 0 and then drops
                    // it locally, leaving 20 again.
                    if (chatsBuffer.Count > 20)
                    {
                        DeleteSociality(true, chatsBuffer[0], 3, null);
                        chatsBuffer.RemoveAt(0);
                    }
                }
            }
            else if ((socialityType == 4) && (targetID > -1))
            {
                if (teamMatesBuffer.Contains(targetID))
                {
                    teamMatesBuffer.Remove(targetID);
                    teamMatesBuffer.Add(targetID);
                    return;
                }
                teamMatesBuffer.Add(targetID);
                if (teamMatesBuffer.Count > 20)
                {
                    DeleteSociality(true, teamMatesBuffer[0], 4, null);
                    teamMatesBuffer.RemoveAt(0);
                }
            }
            // A non-empty name is sent even when targetID is -1, so the server can resolve a
            // player by name alone.
            if ((targetName != null) && (targetName.Length > 0))
            {
                Message msg = new Message(0xc80);
                msg.PutString(targetName);
                msg.PutInt(targetID);
                msg.PutByte(socialityType);
                msg.Send();
            }
            else if (targetID > 0)
            {
                // With no name, a positive ID is enough; the name is written just as it was
                // passed.
                Message msg = new Message(0xc80);
                msg.PutString(targetName);
                msg.PutInt(targetID);
                msg.PutByte(socialityType);
                msg.Send();
            }
            else
            {
                // Reached when neither a name nor a positive ID was given. The player is prompted
                // for a name and no request is sent.
                Control.guiManager.OpenGUI(new ShowInfoGUI(null, "请输入要添加好友的玩家名字", null, null));
                return;
            }
            // Only friend (1) and blacklist (2) requests call EnableSendingStatus; chat and
            // teammate records do not.
            if ((socialityType == 1) || (socialityType == 2))
            {
                MessageHandler.EnableSendingStatus(0x3390);
            }
        }
        else
        {
            // Reply layout: result short, type byte, then the player fields on success only. The
            // tip prefix is set only for types 1 and 2.
            short result = reMsg.GetShort();
            byte type = reMsg.GetByte();
            string tip = string.Empty;
            switch (type)
            {
                case 1:
                    tip = "添加好友失败";
                    break;

                case 2:
                    tip = "添加黑名单失败";
                    break;
            }
            // A failed chat or teammate record (type 3 or 4) is dropped silently. Every other
            // failure reaches the tip branches below, and any success is applied locally.
            if ((result == 0) || ((type != 3) && (type != 4)))
            {
                if (result == 0)
                {
                    Friend target = new Friend();
                    target.isOnline = reMsg.GetByte() == 1;
                    target.playerID = reMsg.GetInt();
                    target.playerName = reMsg.GetString();
                    target.playerLevel = reMsg.GetInt();
                    target.ScenceName = reMsg.GetString();
                    target.playerIcon = reMsg.GetString();
                    target.occupation = reMsg.GetByte();
                    if (type == 1)
                    {
                        // Friends and blacklist exclude each other. Adding a friend removes the
                        // matching blacklist entry and its counts, and adding to the blacklist
                        // below does the reverse for the friend list.
                        Friend existing = SearchSocialList(socialsList[2], target.playerID);
                        if (existing != null)
                        {
                            socialsCount[2]--;
                            if (target.isOnline)
                            {
                                onlineSocialsCount[2]--;
                            }
                            blackList.Remove(existing);
                        }
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "添加好友成功", false));
                    }
                    else if (type == 2)
                    {
                        Friend existing = SearchSocialList(socialsList[1], target.playerID);
                        if (existing != null)
                        {
                            socialsCount[1]--;
                            if (target.isOnline)
                            {
                                onlineSocialsCount[1]--;
                            }
                            friendsList.Remove(existing);
                        }
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("{0} 已列入您的黑名单", target.playerName), Color.red, false));
                    }
                    // The counters are updated alongside the list, so the totals follow local
                    // changes without another GetSocialityCount round trip.
                    if (target.isOnline)
                    {
                        onlineSocialsCount[type]++;
                    }
                    socialsCount[type]++;
                    AddToSocialList(socialsList[type], target);
                    // Rebuilding substituteList after each add keeps it matching friendsList.
                    ModifySubtituteList(false);
                }
                else if (result == -1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip, Color.red, false));
                }
                else if (result == -2)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip + ",服务器错误", Color.red, false));
                }
                else if (result == -3)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip + ",目标角色不存在", Color.red, false));
                }
                else if (result == -4)
                {
                    if (type == 1)
                    {
                        tip = tip + ",目标已经存在您的好友列表中";
                    }
                    else
                    {
                        tip = tip + ",目标已经存在您的黑名单中";
                    }
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip, Color.red, false));
                }
                else if (result == -5)
                {
                    tip = tip + ",您不能添加自己";
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip, Color.red, false));
                }
                else if (result == -6)
                {
                    if (type == 1)
                    {
                        tip = tip + ",您的好友列表已达上限";
                    }
                    else
                    {
                        tip = tip + ",您的黑名单列表已达上限";
                    }
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip, Color.red, false));
                }
            }
        }
    }

    /// <summary>
    /// Online players are inserted at the front and offline ones appended at the end, so online
    /// entries come first without a sort. The most recently added online player ends up first.
    /// </summary>
    public static void AddToSocialList(List<Friend> list, Friend target)
    {
        if (target.isOnline)
        {
            list.Insert(0, target);
        }
        else
        {
            list.Add(target);
        }
    }

    /// <summary>
    /// The request sends the ID and type. The reply removes the matching local entry and its
    /// counts. A null reMsg is only valid when isReq is true.
    /// </summary>
    public static void DeleteSociality(bool isReq, int targetID, byte socialityType, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(0xc81);
            msg.PutInt(targetID);
            msg.PutByte(socialityType);
            msg.Send();
        }
        else
        {
            short result = reMsg.GetShort();
            int id = reMsg.GetInt();
            string name = reMsg.GetString();
            byte type = reMsg.GetByte();
            // As in AddSociality, a failed chat or teammate removal is ignored without showing a
            // tip.
            if ((result == 0) || ((type != 3) && (type != 4)))
            {
                string tip = "移除好友失败";
                if (type == 2)
                {
                    tip = "移除黑名单失败";
                }
                // Results -1 to -3 show a tip and return. Result 0, and any result not listed
                // here, go on to the local removal below.
                switch (result)
                {
                    case 0:
                        if (type == 2)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, name + "移除黑名单成功", false));
                        }
                        else if (type == 1)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, name + "移除好友成功", false));
                        }
                        break;

                    case -1:
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip, Color.red, false));
                        return;

                    case -2:
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip + ",服务器错误", Color.red, false));
                        return;

                    case -3:
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip + ",没有该玩家", Color.red, false));
                        return;
                }
                // Removal looks the entry up by the ID the server echoed, so a reply for a player
                // not held locally leaves the counters unchanged.
                List<Friend> list = socialsList[type];
                Friend friend = SearchSocialList(list, id);
                if (friend != null)
                {
                    socialsList[type].Remove(friend);
                    if (friend.isOnline)
                    {
                        onlineSocialsCount[type]--;
                    }
                    socialsCount[type]--;
                    ModifySubtituteList(false);
                }
            }
        }
    }

    /// <summary>
    /// Asks the server to unlock viewing of the bless list. On success the player is charged
    /// locally using the price cached by the last GetBlessList reply, so GetBlessList must have run
    /// first.
    /// </summary>
    public static void EnableBlessView(bool isReq, Message msg = null)
    {
        if (isReq)
        {
            msg = new Message(0x125f);
            msg.Send();
            MessageHandler.EnableSendingStatus(0x396f);
        }
        else
        {
            short result = msg.GetShort();
            switch (result)
            {
                case 0:
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "开通查看好友祝福成功!", false));
                    isEnableViewBlessList = true;
                    // The cost is deducted on the client with the same type byte used for the
                    // statistics label. For example, openViewCost 50 subtracts 50 from the
                    // EnumPlayerValue whose number is openViewCostType.
                    Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue) openViewCostType, -openViewCost, 1);
                    Statistics.UseCoins("好友-开启祝福查看", 1, PackageManager.strEnumReward[openViewCostType], openViewCost);
                    break;
                }
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "开通查看失败!", Color.red, false));
                    return;

                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "开通查看失败,服务器错误!", Color.red, false));
                    return;

                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("开通查看失败,您的{0}不足!", PackageManager.strEnumReward[openViewCostType]), Color.red, false));
                    return;
            }
        }
    }

    /// <summary>
    /// Returns blessing points to the player with the given ID. On success the matching blessList
    /// entry is flagged so it will not be offered for feedback again.
    /// </summary>
    public static void FeedbackBless(bool isReq, int targetID, Message msg = null)
    {
        if (isReq)
        {
            msg = new Message(0xc8c);
            msg.PutInt(targetID);
            msg.Send();
        }
        else
        {
            short result = msg.GetShort();
            int id = msg.GetInt();
            switch (result)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "回馈祝福点成功!", false));
                    break;

                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "回馈祝福点失败!", Color.red, false));
                    return;

                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "回馈祝福点失败,服务器错误!", Color.red, false));
                    return;

                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前玩家已回馈!", Color.red, false));
                    return;
            }
            // Reached on result 0 and on any result not listed above. The ID echoed by the server
            // selects the entry in blessList.
            Friend friend = SearchSocialList(blessList, id);
            friend.isFeedBack = true;
        }
    }

    /// <summary>
    /// A server push with zero or more feedback records. Each record posts a chat line on channel 6
    /// and credits its points to the player's ZhuFu value. A non-zero result ignores the rest of
    /// the message.
    /// </summary>
    public static void FeedBackNotify(Message msg)
    {
        short result = msg.GetShort();
        if (result == 0)
        {
            short count = msg.GetShort();
            for (int i = 0; i < count; i++)
            {
                // The ID is read as an int and widened to long for ChatMessage.PlayerString.
                long id = msg.GetInt();
                string playerName = msg.GetString();
                byte type = msg.GetByte();
                int point = msg.GetInt();
                string text = string.Format("{0}回馈了您的祝福,{1}+{2}", ChatMessage.PlayerString(id, playerName, -1), PackageManager.strEnumReward[type], point);
                ChatSystemManager.HandleLoaclMessage(text, (ChatMessageChannel) 6, false);
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.ZhuFu, point, 1);
                Statistics.OnReward(point, "好友>回馈祝福");
            }
        }
    }

    /// <summary>
    /// The request clears the view flag and pending points before sending, so they read as locked
    /// and zero until the reply arrives. The reply refills both, along with the view price and
    /// blessList.
    /// </summary>
    public static void GetBlessList(bool isReq, Message msg = null)
    {
        if (isReq)
        {
            isEnableViewBlessList = false;
            gotBlessPoint = 0;
            msg = new Message(0xc8a);
            msg.Send();
            MessageHandler.EnableSendingStatus(0x339a);
        }
        else
        {
            short result = msg.GetShort();
            switch (result)
            {
                case 0:
                    break;

                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取祝福数据失败!", Color.red, false));
                    return;

                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取祝福数据失败,服务器错误!", Color.red, false));
                    return;
            }
            // These reads must keep this order: view flag byte, cost type byte, cost int, pending
            // points int, then a short count of entries.
            isEnableViewBlessList = msg.GetByte() == 1;
            openViewCostType = msg.GetByte();
            openViewCost = msg.GetInt();
            gotBlessPoint = msg.GetInt();
            short count = msg.GetShort();
            // The list is cleared only after a successful header has been read, so a failed reply
            // keeps the previous entries.
            blessList.Clear();
            for (short i = 0; i < count; i++)
            {
                Friend item = new Friend();
                item.playerID = msg.GetInt();
                item.playerName = msg.GetString();
                item.isFeedBack = msg.GetByte() == 1;
                item.blessPoint = msg.GetInt();
                blessList.Add(item);
            }
        }
    }

    /// <summary>
    /// Returns how many pages of countPerPage entries are needed for relation types 1 to 4, and 0
    /// for any other value of show. countPerPage must be nonzero, or the integer division throws.
    /// </summary>
    public static int GetMaxPage(byte show, byte countPerPage)
    {
        int maxPage = 0;
        switch (show)
        {
            case 1:
                // Ceiling division: 23 entries at 10 per page gives 2 + 1 = 3 pages, and exactly
                // 20 gives 2 + 0 = 2.
                maxPage = (socialsCount[1] / countPerPage) + ((socialsCount[1] % countPerPage) <= 0 ? 0 : 1);
                break;

            case 2:
                maxPage = (socialsCount[2] / countPerPage) + ((socialsCount[2] % countPerPage) <= 0 ? 0 : 1);
                break;

            case 3:
                maxPage = (socialsCount[3] / countPerPage) + ((socialsCount[3] % countPerPage) <= 0 ? 0 : 1);
                break;

            case 4:
                maxPage = (socialsCount[4] / countPerPage) + ((socialsCount[4] % countPerPage) <= 0 ? 0 : 1);
                break;
        }
        return maxPage;
    }

    /// <summary>
    /// Pages through one relation list from the server. The reply's page and type bytes, not the
    /// request's arguments, decide which list is filled, so pages can be handled independently of
    /// the order they were requested in.
    /// </summary>
    public static void GetSociality(bool isReq, byte page, byte countPerpage, byte socialityType, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(0xc83);
            msg.PutByte(page);
            msg.PutByte(countPerpage);
            msg.PutByte(socialityType);
            msg.Send();
            // Marks the list as loading; only a successful reply clears the flag again.
            isGettingSocials[socialityType] = true;
        }
        else
        {
            short result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                {
                    // The method's parameters are overwritten with the values the server echoes.
                    page = reMsg.GetByte();
                    socialityType = reMsg.GetByte();
                    short count = reMsg.GetShort();
                    isGettingSocials[socialityType] = false;
                    List<Friend> list = socialsList[socialityType];
                    // Page 0 starts a fresh load, and later pages append to what earlier pages
                    // left.
                    if (page == 0)
                    {
                        list.Clear();
                    }
                    for (short i = 0; i < count; i++)
                    {
                        Friend friend = new Friend();
                        friend.isOnline = reMsg.GetByte() == 1;
                        friend.playerID = reMsg.GetInt();
                        friend.playerName = reMsg.GetString();
                        friend.playerLevel = reMsg.GetInt();
                        friend.ScenceName = reMsg.GetString();
                        friend.playerIcon = reMsg.GetString();
                        friend.occupation = reMsg.GetByte();
                        // Any older entry with the same ID is removed first, so a player repeated
                        // across pages appears once, at their newest position.
                        list.RemoveAll(f => f.playerID == friend.playerID);
                        list.Add(friend);
                    }
                    // An empty page marks the end of the list. The count is then reset to the
                    // number of entries actually held, replacing the figure from
                    // GetSocialityCount.
                    if (count == 0)
                    {
                        socialsCount[socialityType] = list.Count;
                    }
                    if (socialityType == 1)
                    {
                        ModifySubtituteList(false);
                    }
                    return;
                }
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取社交列表失败!", Color.red, false));
                    break;

                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取社交列表失败!\n服务器错误!", Color.red, false));
                    break;
            }
        }
    }

    /// <summary>
    /// Fetches the size of every relation list and the remaining bless count. The request zeroes
    /// every counter first, so counts read zero until the reply arrives and stay zero if it fails.
    /// </summary>
    public static void GetSocialityCount(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            socialsCount[0] = 0;
            socialsCount[1] = 0;
            socialsCount[2] = 0;
            socialsCount[3] = 0;
            socialsCount[4] = 0;
            socialsCount[5] = 0;
            onlineSocialsCount[0] = 0;
            onlineSocialsCount[1] = 0;
            onlineSocialsCount[2] = 0;
            onlineSocialsCount[3] = 0;
            onlineSocialsCount[4] = 0;
            onlineSocialsCount[5] = 0;
            leftBlessCount = 0;
            Message msg = new Message(0xc86);
            msg.Send();
        }
        else if (reMsg.GetShort() == 0)
        {
            // Each count arrives as one byte, so the largest value is 255. The order is friend,
            // black, chat, team, and then the online counts in the same order.
            socialsCount[1] = reMsg.GetByte();
            socialsCount[2] = reMsg.GetByte();
            socialsCount[3] = reMsg.GetByte();
            socialsCount[4] = reMsg.GetByte();
            // Slot 0, RELATION_ALL, is derived here rather than read. For example, 10 friends, 2
            // blocked, 5 chats and 3 teammates give 20.
            socialsCount[0] = ((socialsCount[1] + socialsCount[2]) + socialsCount[3]) + socialsCount[4];
            onlineSocialsCount[1] = reMsg.GetByte();
            onlineSocialsCount[2] = reMsg.GetByte();
            onlineSocialsCount[3] = reMsg.GetByte();
            onlineSocialsCount[4] = reMsg.GetByte();
            onlineSocialsCount[0] = ((onlineSocialsCount[1] + onlineSocialsCount[2]) + onlineSocialsCount[3]) + onlineSocialsCount[4];
            leftBlessCount = reMsg.GetByte();
        }
    }

    /// <summary>
    /// Only posts a chat-line notice; the friend lists and online counters are left as they are. A
    /// state byte of 1 means the player came online, and any other value means offline.
    /// </summary>
    public static void HandleLoginNotify(Message msg)
    {
        int id = msg.GetInt();
        string playerName = msg.GetString();
        byte state = msg.GetByte();
        string playerText = ChatMessage.PlayerString(id, playerName, -1);
        if (state == 1)
        {
            ChatSystemManager.HandleLoaclMessage(string.Format("{0}上线了", playerText), null, (ChatMessageChannel) 6, false);
        }
        else
        {
            ChatSystemManager.HandleLoaclMessage(string.Format("{0}下线了", playerText), null, (ChatMessageChannel) 6, false);
        }
    }

    /// <summary>
    /// Only informs the player through a chat line; friendsList is not updated until a later
    /// GetSociality or AddSociality reply.
    /// </summary>
    public static void HandleAddByOthers(Message msg)
    {
        long id = msg.GetInt();
        string playerName = msg.GetString();
        string playerText = ChatMessage.PlayerString(id, playerName, -1);
        ChatSystemManager.HandleLoaclMessage(string.Format("{0}加您为好友", playerText), null, (ChatMessageChannel) 6, false);
    }

    /// <summary>
    /// Loads the free invite count, the per-use invite costs and the per-player invite times that
    /// ComputeInviteNeed uses. The request is sent only while needToGetInviteData is true, and a
    /// failed reply leaves it true so the next call asks again.
    /// </summary>
    public static void HandleGetAiTeamInfo(bool isReq, Message msg = null)
    {
        if (isReq)
        {
            if (needToGetInviteData)
            {
                msg = new Message(0x801);
                msg.Send();
            }
        }
        else
        {
            short result = msg.GetShort();
            if (result == 0)
            {
                iFreeInviteTime = msg.GetByte();
                int needCount = msg.GetShort();
                inviteNeed = new AiInviteNeed[needCount];
                for (int i = 0; i < needCount; i++)
                {
                    inviteNeed[i] = new AiInviteNeed {
                        iTime = msg.GetShort(),
                        iType = msg.GetByte(),
                        iNeed = msg.GetInt()
                    };
                    // The clamp keeps iType a valid index into strEnumReward. If that array has 10
                    // entries, a sent type of 12 becomes 9 and -1 becomes 0.
                    inviteNeed[i].iType = UnityEngine.Mathf.Clamp(inviteNeed[i].iType, 0, PackageManager.strEnumReward.Length - 1);
                }
                int timeCount = msg.GetShort();
                for (int j = 0; j < timeCount; j++)
                {
                    int key = msg.GetInt();
                    int time = msg.GetShort();
                    // Entries are merged: keys in the reply overwrite their old time, and keys
                    // missing from the reply keep their previous value.
                    if (!hadInviteFriendTime.ContainsKey(key))
                    {
                        hadInviteFriendTime.Add(key, 0);
                    }
                    hadInviteFriendTime[key] = time;
                }
                // Invite data affects only costs, not list membership, so only the existing
                // substitute entries are recomputed.
                ModifySubtituteList(true);
                needToGetInviteData = false;
            }
        }
    }

    /// <summary>
    /// Keeps substituteList in line with friendsList, recomputing each entry's invite need from the
    /// cached invite data. An empty friendsList always clears it, whatever the argument.
    /// </summary>
    public static void ModifySubtituteList(bool justModifyInviteTime = false)
    {
        if (friendsList.Count <= 0)
        {
            substituteList.Clear();
        }
        else if (justModifyInviteTime)
        {
            // Recomputes invite costs in place and does not pick up friends added since the last
            // full rebuild.
            foreach (Friend friend in substituteList)
            {
                friend.ComputeInviteNeed(hadInviteFriendTime, inviteNeed, iFreeInviteTime);
            }
        }
        else
        {
            // A full rebuild copies friendsList in its current order, with online friends first
            // whenever AddToSocialList placed them.
            substituteList.Clear();
            foreach (Friend friend in friendsList)
            {
                friend.ComputeInviteNeed(hadInviteFriendTime, inviteNeed, iFreeInviteTime);
                substituteList.Add(friend);
            }
        }
    }

    /// <summary>
    /// Claims the pending blessing points. On success the amount cached by GetBlessList is credited
    /// locally and then zeroed, so a second success adds nothing until GetBlessList runs again.
    /// </summary>
    public static void ReceiveBless(bool isReq, Message msg = null)
    {
        if (isReq)
        {
            msg = new Message(0xc8b);
            msg.Send();
        }
        else
        {
            short result = msg.GetShort();
            switch (result)
            {
                case 0:
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.ZhuFu, gotBlessPoint, 1);
                    Statistics.OnReward(gotBlessPoint, "好友>祝福");
                    gotBlessPoint = 0;
                    break;

                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "接收祝福点失败!", Color.red, false));
                    return;

                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "接收祝福点失败,服务器错误!", Color.red, false));
                    return;
            }
        }
    }

    /// <summary>
    /// Returns the friend and bless state to its starting values and sets needToGetInviteData to
    /// true, so the next HandleGetAiTeamInfo request is sent again.
    /// </summary>
    public static void Reset()
    {
        friendsList.Clear();
        blackList.Clear();
        chatsList.Clear();
        teamMatesList.Clear();
        substituteList.Clear();
        isGettingSocials[0] = false;
        isGettingSocials[1] = false;
        isGettingSocials[2] = false;
        isGettingSocials[3] = false;
        isGettingSocials[4] = false;
        isGettingSocials[5] = false;
        socialsCount[0] = 0;
        socialsCount[1] = 0;
        socialsCount[2] = 0;
        socialsCount[3] = 0;
        socialsCount[4] = 0;
        socialsCount[5] = 0;
        onlineSocialsCount[0] = 0;
        onlineSocialsCount[1] = 0;
        onlineSocialsCount[2] = 0;
        onlineSocialsCount[3] = 0;
        onlineSocialsCount[4] = 0;
        onlineSocialsCount[5] = 0;
        currGettingPage = 0;
        blessList.Clear();
        isEnableViewBlessList = false;
        openViewCostType = 0;
        openViewCost = 0;
        gotBlessPoint = 0;
        leftBlessCount = 0;
        needToGetInviteData = true;
    }

    /// <summary>
    /// Linear scan returning the first entry with that ID, or null when there is none. An empty
    /// list returns null.
    /// </summary>
    public static Friend SearchSocialList(List<Friend> list, int playerID)
    {
        foreach (Friend friend in list)
        {
            if (friend.playerID == playerID)
            {
                return friend;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches names by exact, case-sensitive string equality and returns the first match, or null.
    /// </summary>
    public static Friend SearchSocialList(List<Friend> list, string playerName)
    {
        foreach (Friend friend in list)
        {
            if (friend.playerName == playerName)
            {
                return friend;
            }
        }
        return null;
    }

    /// <summary>
    /// Sends one blessing to a player. The locally cached leftBlessCount blocks the request once it
    /// reaches zero, and the reply refreshes the count from the server.
    /// </summary>
    public static void SendBless(bool isReq, int targetID, Message msg = null)
    {
        if (isReq)
        {
            // A count of zero or below shows a tip and sends nothing, which avoids a round trip
            // the server would reject with -4.
            if (leftBlessCount <= 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "祝福次数已用完!", Color.red, false));
            }
            else
            {
                msg = new Message(0xc89);
                msg.PutInt(targetID);
                msg.Send();
                MessageHandler.EnableSendingStatus(0x3399);
            }
        }
        else
        {
            short result = msg.GetShort();
            switch (result)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "发送祝福成功!", false));
                    break;

                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "发送祝福失败!", Color.red, false));
                    return;

                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "发送祝福失败,服务器错误!", Color.red, false));
                    return;

                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "一键祝福未开启!", Color.red, false));
                    return;

                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "祝福次数已用完!", Color.red, false));
                    return;

                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "无法给非好友玩家发送祝福!", Color.red, false));
                    return;

                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "无法给自己发送祝福!", Color.red, false));
                    return;
            }
            // Read on result 0 and on any result not listed above. The count comes from the server
            // rather than being decremented locally.
            leftBlessCount = msg.GetByte();
        }
    }
}
