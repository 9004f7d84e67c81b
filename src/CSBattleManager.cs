/*
 * Keeps the client-side state for cross-server battles in static fields that UI code reads through
 * getters. That state covers the activity list, reward and bet tables, rankings, reports,
 * invitation rooms, the player's own team and its opponent, and tournament brackets. Nearly every
 * public method handles both directions: called with isReq true it checks local state and sends a
 * request Message, and called with false it decodes the server reply from the same Message,
 * showing a tip and returning on a negative result code. Replies must be read field by field in
 * the exact order the server writes them. Reset, ClearTeam and ClearEnemy restore the sentinel
 * values (-1, null, empty lists) that the other methods test.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class CSBattleManager {

    static List<CSBattleActivity> cs_activities = new List<CSBattleActivity>();
    /// <summary>
    /// The getter returns the live list, not a copy, so callers see every later update and share
    /// the same object. Entries are matched by their type byte. InitActivitiesList updates them in
    /// place and sorts them, while GetActivityRule may append one without sorting.
    /// </summary>
    public static List<CSBattleActivity> CSBattleActivities {
        get {
            return cs_activities;
        }
    }

    /// <summary>
    /// Caches are per activity type: 0 maps to free_match_rewards, 1 to personal and 2 to guild, as
    /// GetActivityRewards assigns them. A non-null cache makes the request side of
    /// GetActivityRewards return without contacting the server, so only Reset forces a refetch.
    /// </summary>
    static CSActivityRewards free_match_rewards = null;
    public static CSActivityRewards FreeMatchRewards {
        get {
            return free_match_rewards;
        }
    }

    static CSActivityRewards personal_match_rewards = null;
    public static CSActivityRewards PersonalMatchRewards {
        get {
            return personal_match_rewards;
        }
    }

    static CSActivityRewards guild_match_rewards = null;
    public static CSActivityRewards GuildMatchRewards {
        get {
            return guild_match_rewards;
        }
    }

    /// <summary>
    /// Same caching rule as the reward fields: GetMatchBetData skips its request for match type 1
    /// or 2 while the matching field is set.
    /// </summary>
    static BetMatchParams personal_match_bet_data = null;
    public static BetMatchParams PersonalMatchBetData {
        get {
            return personal_match_bet_data;
        }
    }

    static BetMatchParams guild_match_bet_data = null;
    public static BetMatchParams GuildMatchBetData {
        get {
            return guild_match_bet_data;
        }
    }

    /// <summary>
    /// Bracket state for match types 1 and 2. Each GetCSMatchTree reply replaces it wholesale, and
    /// BetMatch and GetBetAwards replies then update it in place.
    /// </summary>
    static MatchEvent personal_match = null;
    public static MatchEvent PersonalMatch {
        get {
            return personal_match;
        }
    }

    static MatchEvent guild_match = null;
    public static MatchEvent GuildMatch {
        get {
            return guild_match;
        }
    }

    /// <summary>
    /// Cost of opening an invitation room, read from the tail of the activity list reply. The type
    /// byte is used both as a PlayerManager.EnumPlayerValue and as an index into
    /// PackageManager.strEnumReward, so both must follow the same numbering.
    /// </summary>
    static byte cs_battle_invitation_cost_type = 0;
    public static byte CSBattleInvitationCostType {
        get {
            return cs_battle_invitation_cost_type;
        }
    }

    static int cs_battle_invitation_cost_count = 0;
    public static int CSBattleInvitaionCostCount { 
        get { 
            return cs_battle_invitation_cost_count;
        }
    }


    /// <summary>
    /// Each successful reply to its request replaces the list wholesale. A failed reply returns
    /// before the clear, so the previous contents stay.
    /// </summary>
    static List<CSBattleReport> cs_battle_reports = new List<CSBattleReport>();
    public static List<CSBattleReport> CSBattleReports {
        get {
            return cs_battle_reports;
        }
    }

    static List<CSBattleInvitationRoom> cs_battle_invitation_rooms = new List<CSBattleInvitationRoom>();
    public static List<CSBattleInvitationRoom> CSBattleInvitationRooms {
        get {
            return cs_battle_invitation_rooms;
        }
    }

    /// <summary>
    /// Only a rank reply of type 1 refills this list. Type 2 replies go to ChooseLimitTowerGUI
    /// instead and leave it untouched.
    /// </summary>
    static List<CSBattleRankPlayer> cs_battle_rank_players = new List<CSBattleRankPlayer>();
    public static List<CSBattleRankPlayer> CSBattleRankPlayers {
        get { 
            return cs_battle_rank_players;
        }
    }

    /// <summary>
    /// The player's own cross-server score. It is set from a rank reply of type 1 and increased by
    /// HandleBattleResult. player_battle_rank stays -1 until such a reply arrives, and Reset puts
    /// it back to -1.
    /// </summary>
    static int player_battle_score = 0;
    public static int PlayerScore {
        get {
            return player_battle_score;
        }
    }


    static int player_battle_rank = -1;
    public static int PlayerRank { 
        get {
            return player_battle_rank;
        }
    }

    /// <summary>
    /// These fields describe the local player's team. player_battle_team_id of -1 means no team and
    /// is the guard tested by CreateTeam, JoinTeam, KickPlayer and StartMatch. ClearTeam restores
    /// all of them together.
    /// </summary>
    static CSBattleMode player_battle_team_mode = CSBattleMode.Personal;
    public static CSBattleMode PlayerTeamMode {
        get {
            return player_battle_team_mode;
        }
    }

    static bool player_is_team_captain = false;
    public static bool PlayerIsTeamCaptain { 
        get {
            return player_is_team_captain;
        }
    }

    static int player_battle_team_id = -1;
    public static int PlayerTeamID {
        get {
            return player_battle_team_id;
        }
    }

    static List<CSBattlePlayer> player_battle_team = new List<CSBattlePlayer>();
    public static List<CSBattlePlayer> PlayerTeam {
        get {
            return player_battle_team;
        }
    }

    /// <summary>
    /// Opponent data is filled by JoinInvitationRoom or HandleBattleConfirm and emptied by
    /// ClearEnemy. Ids of -1 mean there is no opponent.
    /// </summary>
    static int enemy_battle_server_id = -1;
    public static int EnemyServerID {
        get {
            return enemy_battle_server_id;
        }
    }

    static int enemy_battle_team_id = -1;
    public static int EnemyTeamID {
        get {
            return enemy_battle_team_id;
        }
    }

    static List<CSBattlePlayer> enemy_battle_team = new List<CSBattlePlayer>();
    public static List<CSBattlePlayer> EnemyTeam {
        get {
            return enemy_battle_team;
        }
    }

    /// <summary>
    /// A value of -1 means the player is not in an invitation room. is_room_master is set true only
    /// by a successful CreateInvivationRoom reply, so a team that joins another team's room keeps
    /// it false.
    /// </summary>
    static int curr_invitation_room_id = -1;
    public static int CurrentInvitationRoomID { 
        get {
            return curr_invitation_room_id;
        }
    }

    static bool is_room_master = false;
    public static bool PlayerIsRoomMaster { 
        get { 
            return is_room_master;
        }
    }

    /// <summary>
    /// Holds the Time.time at which a successful StartMatch reply arrived, or -1 when not matching.
    /// IsInMatching is derived from it, so every path that ends matching puts it back to -1.
    /// </summary>
    static float start_match_time = -1f;
    public static float StartMatchTime { 
        get { 
            return start_match_time;
        }
    }

    public static bool IsInMatching { 
        get { 
            return start_match_time > 0f;
        }
    }
    /// <summary>
    /// Set once a battle is locked in, either by starting inside a room or by HandleBattleConfirm.
    /// LeaveMatchingList refuses to cancel while it is true.
    /// </summary>
    static bool is_confirmed_battle = false;
    public static bool IsBattleConfirmed { 
        get { 
            return is_confirmed_battle;
        }
    }

    /// <summary>
    /// is_init is true until the first activity list reply is processed, and becomes true again
    /// after Reset. is_req_init marks that the client itself asked for the list. InitActivitiesList
    /// combines the two to decide whether the activity icon flashes.
    /// </summary>
    static bool is_init = true;
    static bool is_req_init = false;
    /// <summary>
    /// Each cached table is cleared and then its reference set to null. The null is what lets
    /// GetActivityRewards and GetMatchBetData request fresh data again. The final ClearTeam also
    /// clears the enemy and all room and matching state.
    /// </summary>
    public static void Reset() { 
        is_req_init = false;
        is_init = true;
        if (free_match_rewards != null)
            free_match_rewards.Clear();
        if (personal_match_rewards != null)
            personal_match_rewards.Clear();
        if (guild_match_rewards != null)
            guild_match_rewards.Clear();
        free_match_rewards = null;
        personal_match_rewards = null;
        guild_match_rewards = null;
        if (personal_match_bet_data != null)
            personal_match_bet_data.Clear();
        if (guild_match_bet_data != null)
            guild_match_bet_data.Clear();
        personal_match_bet_data = null;
        guild_match_bet_data = null;

        if (personal_match != null)
            personal_match.Reset();
        if (guild_match != null)
            guild_match.Reset();
        personal_match = null;
        guild_match = null;
        cs_activities.Clear();
        cs_battle_invitation_cost_type = 0;
        cs_battle_invitation_cost_count = 0;
        cs_battle_reports.Clear();
        cs_battle_invitation_rooms.Clear();
        cs_battle_rank_players.Clear();
        player_battle_score = 0;
        player_battle_rank = -1;
        ClearTeam();
    }

    /// <summary>
    /// Drops only the opponent. The player's own team and invitation room stay, so it is used
    /// whenever the opponent is replaced or leaves.
    /// </summary>
    public static void ClearEnemy() { 
        enemy_battle_server_id = -1;
        enemy_battle_team_id = -1;
        enemy_battle_team.Clear();
    }

    /// <summary>
    /// Ends all team, room and matching state in one step. It sends nothing to the server. Every
    /// caller in this class runs it either after a reply or push that already reports the change,
    /// or from Reset.
    /// </summary>
    public static void ClearTeam() { 
        ClearEnemy();
        player_battle_team_mode = CSBattleMode.Personal;
        player_is_team_captain = false;
        player_battle_team_id = -1;
        player_battle_team.Clear();
        curr_invitation_room_id = -1;
        is_room_master = false;
        start_match_time = -1f;
        is_confirmed_battle = false;
        start_match_time = -1f;
    }

    public static void InitActivitiesList(bool isReq, Message msg) {
        if (isReq) {
            // is_req_init is set before the reply arrives so that the reply can tell a requested
            // refresh from a list the server pushes on its own.
            msg = new Message(MessageType.PLAYERCROSSSERVERACTIVITYSTATEREQ);
            msg.Send();
            is_req_init = true;
        } else {
            // Result 0 continues to decoding, while -1 and -2 show a tip and stop. The same
            // pattern opens every reply branch below, with extra negative codes specific to each
            // request.
            short result = msg.GetShort();
            switch (result) {
                case 0: 
                    break;//success
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取跨服活动数据失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取跨服活动数据失败,服务器错误", Color.red, false));
                    return;
            }
            short count = msg.GetShort();
            for (int i = 0; i < count; i++) {
                byte type = msg.GetByte();
                // An existing entry of the same type is updated in place rather than duplicated,
                // so holders of the entry keep seeing current data.
                CSBattleActivity activity = cs_activities.Find(delegate(CSBattleActivity item) {
                    return item.type == type;
                });
                if (activity == null) {
                    activity = new CSBattleActivity();
                    cs_activities.Add(activity);
                }
                activity.type = type;
                activity.name = msg.GetString();
                activity.icon_file = msg.GetString();
                activity.state = msg.GetByte();
                activity.desc = msg.GetString();
                // The hint for an activity in state 1 or 2 fires only on the first list after
                // startup or Reset, or when the list arrives without a pending request. For
                // example, after Reset is_init is true, so a state 1 activity flashes. A later
                // requested refresh has is_init false and is_req_init true, so nothing flashes.
                if (is_init || !is_req_init) {
                    if (activity.state == 1 || activity.state == 2) { 
                        Control.fightGUI.HandleSingleTwinkler(FightGUI.Func.kuafu);
                    }
                }
            }
            // Sorting by type ascending makes CSBattleActivities[0], which CreateTeam uses, the
            // lowest type received.
            cs_activities.Sort(delegate(CSBattleActivity item1, CSBattleActivity item2) {
                return item1.type.CompareTo(item2.type);
            });

            // These two values follow the activity entries in the reply, so they can only be read
            // after the loop has consumed every entry.
            cs_battle_invitation_cost_type = msg.GetByte();
            cs_battle_invitation_cost_count = msg.GetInt();
            // Both flags drop here, so after this only a list the server pushes without a request
            // (is_req_init false) can flash the icon again.
            is_init = false;
            is_req_init = false;
        }
    }

    public static void GetBattleReports(bool isReq, byte activity_type, Message msg = null) {
        if (isReq) {
            msg = new Message(MessageType.PLAYERCROSSSERVERBATTLEREPORTREQ);
            msg.PutByte(activity_type);
            msg.Send();
            // Passes the ack type of the reply this request expects, as every EnableSendingStatus
            // call in this class does.
            MessageHandler.EnableSendingStatus(MessageType.PLAYERCROSSSERVERBATTLEREPORTACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取战报数据失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取战报数据失败,服务器错误", Color.red, false));
                    return;
            }
            // The list is cleared only after a success code, so a failed request keeps the earlier
            // reports.
            cs_battle_reports.Clear();
            short count = msg.GetShort();
            for (int i = 0; i < count; i++) {
                CSBattleReport report = new CSBattleReport();
                report.team_mode = (CSBattleMode)msg.GetByte();
                report.winners_server_id = msg.GetInt();
                report.losers_server_id = msg.GetInt();
                // Each report carries two player blocks read back to back, winners first. Each
                // player is an id, a name and a captain byte where 1 means captain.
                // CalcReportContent runs only after both lists are filled.
                short winner_num = msg.GetShort();
                for (int j = 0; j < winner_num; j++) { 
                    CSBattlePlayer player = new CSBattlePlayer();
                    player.id = msg.GetInt();
                    player.name = msg.GetString();
                    player.is_captain = msg.GetByte() == 1;
                    report.winners.Add(player);
                }
                short loser_num = msg.GetShort();
                for (int j = 0; j < loser_num; j++) {
                    CSBattlePlayer player = new CSBattlePlayer();
                    player.id = msg.GetInt();
                    player.name = msg.GetString();
                    player.is_captain = msg.GetByte() == 1;
                    report.losers.Add(player);
                }
                report.CalcReportContent();
                cs_battle_reports.Add(report);
            }
        }
    }

    public static void GetBattleInvitations(bool isReq, Message msg) { 
        if (isReq) {
            msg = new Message(MessageType.PLAYERCROSSSERVERINVITATIONREQ);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.PLAYERCROSSSERVERINVITATIONACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取邀战数据失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取邀战数据失败,服务器错误", Color.red, false));
                    return;
            }
            // Each room lists one team's players and that team's server id. CalcInvitationContent
            // is called only after all of its players are added.
            cs_battle_invitation_rooms.Clear();
            short count = msg.GetShort();
            for (int i = 0; i < count; i++) { 
                CSBattleInvitationRoom room = new CSBattleInvitationRoom();
                room.room_id = msg.GetInt();
                room.team_mode = (CSBattleMode)msg.GetByte();
                room.players_server_id = msg.GetInt();
                short player_num = msg.GetShort();
                for (int j = 0; j < player_num; j++) {
                    CSBattlePlayer player = new CSBattlePlayer();
                    player.id = msg.GetInt();
                    player.name = msg.GetString();
                    player.is_captain = msg.GetByte() == 1;
                    room.players.Add(player);
                }
                room.CalcInvitationContent();
                cs_battle_invitation_rooms.Add(room);
            }
        }
    }

    public static void GetBattleRanks(bool isReq, short type, Message msg = null) { 
        if (isReq) {
            msg = new Message(MessageType.PLAYERCROSSSERVERRANKREQ);
            msg.PutShort(type);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.PLAYERCROSSSERVERRANKACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取跨服战排行榜数据失败", Color.red, false));
                    return; 
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取跨服战排行榜数据失败,服务器错误", Color.red, false));
                    return;
            }
            // The rank type echoed by the server, not the requested one, decides how the rest is
            // decoded. Type 1 fills the rank list and then reads the player's own score and rank.
            // Type 2 hands the remaining message to ChooseLimitTowerGUI.InitCSRank. Any other type
            // reads nothing more.
            type = msg.GetShort();
            switch (type) { 
                case 1:
                    cs_battle_rank_players.Clear();
                    short count = msg.GetShort();
                    for (int i = 0; i < count; i++) {
                        CSBattleRankPlayer player = new CSBattleRankPlayer();
                        player.server_id = msg.GetInt();
                        player.id = msg.GetInt();
                        player.name = msg.GetString();
                        player.score = msg.GetInt();
                        player.attach = msg.GetInt();
                        player.CheckServerName();
                        cs_battle_rank_players.Add(player);
                    }
                    player_battle_score = msg.GetInt();
                    player_battle_rank = msg.GetInt();
                    break;
                case 2:
                    ChooseLimitTowerGUI.InitCSRank(msg);
                    break;
            }
        }
    }

    public static void GetActivityRewards(bool isReq, byte type, Message msg = null) {
        if (isReq) { 
            // A cached table for type 0, 1 or 2 satisfies the request without a round trip. Any
            // other type always sends.
            if (type == 0 && free_match_rewards != null) {
                return;
            } else if (type == 1 && personal_match_rewards != null) { 
                return;
            } else if (type == 2 && guild_match_rewards != null) {
                return;
            }
            msg = new Message(MessageType.GETACTIVITYREWARDSREQ);
            msg.PutByte(type);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.GETACTIVITYREWARDSACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取奖励数据失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取奖励数据失败,服务器错误", Color.red, false));
                    return;
            }
            // A fresh object replaces the cache for the echoed type, so rewards from an earlier
            // reply are never merged with new ones.
            type = msg.GetByte();
            CSActivityRewards rewards = null;
            switch (type) {
                case 0: 
                    rewards = free_match_rewards = new CSActivityRewards();
                    break;
                case 1:
                    rewards = personal_match_rewards = new CSActivityRewards();
                    break;
                case 2:
                    rewards = guild_match_rewards = new CSActivityRewards();
                    break;
                default: 
                    break;
            }
            short reward_num = msg.GetShort();
            for (int i = 0; i < reward_num; i++) {
                CSActivityRewards.RewardData reward = new CSActivityRewards.RewardData();
                // Each reward entry covers ranks min_rank to max_rank. It lists items_num props,
                // each read as id, name, quality, picture and stack count, and ends with an honor
                // string.
                reward.min_rank = msg.GetShort();
                reward.max_rank = msg.GetShort();
                short items_num = msg.GetShort();
                reward.props = new Props[items_num];
                for (short j = 0; j < items_num; j++){
                    Props props = new Props();

                    props.iPropsId = msg.GetInt();   //道具ID
                    props.strName = msg.GetString(); //name
                    props.iQuality = msg.GetByte();  //Quality
                    props.strPictureName = msg.GetString(); //resource
                    props.iCurStack = msg.GetShort(); //number
                    reward.props[j] = props;
                }
                reward.honor = msg.GetString();
                rewards.Add(reward);
            }
            // The overall description comes after all reward entries in the reply.
            rewards.reward_desc = msg.GetString();
        }
    }

    public static void GetActivityRule(bool isReq, byte activity_type, Message msg = null) {
        if (isReq) {
            msg = new Message(MessageType.GETACTIVITYRULEREQ);
            msg.PutByte(activity_type);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.GETACTIVITYRULEACK);
        } else { 
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取规则信息失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取规则信息失败,服务器错误", Color.red, false));
                    return;
            }
            // The rule is stored on the activity of the echoed type. If the list has not arrived
            // yet, a bare entry holding only type and rule is appended unsorted; a later
            // InitActivitiesList reply fills in its other fields and sorts the list.
            activity_type = msg.GetByte(); 
            CSBattleActivity activity = CSBattleActivities.Find(delegate(CSBattleActivity item) {
                return item.type == activity_type;
            });
            if (activity == null) {
                activity = new CSBattleActivity();
                activity.type = activity_type;
                cs_activities.Add(activity);
            }
            activity.rule = msg.GetString();
        }
    }

    public static void CreateTeam(bool isReq, byte mode, Message msg = null) {
        if (isReq) {
            //check!
            if (!PlayerManager.isInScene
                || GuildManager.IsJoinedGuildActivity) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前状态无法进行该操作", Color.red, false));
                return;
            }
            // -1 is the no-team sentinel, so a player already in a team must leave before creating
            // another.
            if (player_battle_team_id != -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前已在队伍中", Color.red, false));
                return;
            }
            msg = new Message(MessageType.CSTEAMCREATEREQ);
            msg.PutByte(mode);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSTEAMCREATEACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "创建队伍失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "创建队伍失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "创建队伍失败,当前已在队伍中", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "创建队伍失败,等级不足", Color.red, false));
                    return;
            }
            // On success the local team is rebuilt from scratch with the player as its only member
            // and captain. The team id and mode come from the reply, while the member details come
            // from PlayerManager.
            player_battle_team_id = msg.GetInt();
            player_battle_team_mode = (CSBattleMode)msg.GetByte();
            player_battle_team.Clear();
            player_is_team_captain = true;
            player_battle_team.Add(new CSBattlePlayer((int)PlayerManager.player.id, 
                                                        PlayerManager.player.strName, 
                                                        (short)PlayerManager.player.iLevel,
                                                        PlayerManager.player.strIcon, 
                                                        true));
            // The config window opens only if it is not already showing; all other windows are
            // closed first. It always opens on CSBattleActivities[0], so the activity list must
            // have been loaded.
            if (Control.guiManager.FindGUI(GUIDef.GUI_CSBattleConfigGUI) == null) { 
                Control.guiManager.CloseAllGUI();
                Control.guiManager.OpenGUI(new CSBattleConfigGUI(CSBattleActivities[0], CSBattleMode.None));
            }
        }
    }

    public static void InviteTeam(bool isReq, int invitee, Message msg) {
        if (isReq) {
            // This is a client-side cap of three members; the server can still refuse with -5.
            if (player_battle_team.Count == 3) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您的队伍已满", Color.red, false));
                return ;
            }
            msg = new Message(MessageType.CSTEAMINVITEREQ);
            msg.PutInt(invitee);
            msg.Send();
        } else {
            short result = msg.GetShort();
            switch (result) { 
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "邀请玩家失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "邀请玩家失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "邀请玩家失败,对方不在线", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "邀请玩家失败,对方已在队伍中", Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "邀请玩家失败,队伍已满", Color.red, false));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "邀请玩家失败,对方不在可参加的场景中", Color.red, false));
                    return;
                case -7:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "邀请玩家失败,对方等级不足", Color.red, false));
                    return;
                case -8:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "邀请玩家失败,当前队伍已锁定", Color.red, false));
                    return;
            }
            // The same reply reaches both sides of an invitation. The inviter, whose id matches
            // invitor, only gets a sent notice. Anyone else gets a yes/no question carrying
            // team_id, but only while in a scene. activity_type is read only to keep the read
            // position.
            int team_id = msg.GetInt();
            int invitor = msg.GetInt();
            string invitor_name = msg.GetString();
            byte activity_type = msg.GetByte();
            string activity_name = msg.GetString();
            if (invitor == PlayerManager.player.id) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "邀请消息已发出,等待玩家响应", Color.green, false));
            } else {
                if (PlayerManager.isInScene) { 
                    string question = string.Format("玩家{0}向您发出队伍邀请,参加{1},是否同意?", ViewBlock.ColorText("[" + invitor_name + "]", ChatSystemGUI.PlayerNameColor), ViewBlock.ColorText("[" + activity_name + "]", CommonText.textColors[7]));
                    AnswerCSTeamInvivationEvent answer = new AnswerCSTeamInvivationEvent(team_id);
                    Control.guiManager.OpenGUI(new QuestionGUI(question, answer, null, -1));
                }
            }
        }
    }


    public static void JoinTeam(bool isReq, int team_id, Message msg) {
        if (isReq) {
            if (!PlayerManager.isInScene
                || GuildManager.IsJoinedGuildActivity) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前状态无法进行该操作", Color.red, false));
                return;
            }
            if (player_battle_team_id != -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前已在队伍中", Color.red, false));
                return;
            }
            msg = new Message(MessageType.CSTEAMJOINREQ);
            msg.PutInt(team_id);
            msg.Send();
        } else {
            short result = msg.GetShort();
            switch (result) { 
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加入队伍失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加入队伍失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加入队伍失败,队伍已不存在", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加入队伍失败,已存在于队伍中", Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加入队伍失败,队伍已满", Color.red, false));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加入队伍失败,未达到战斗要求", Color.red, false));
                    return;
                case -7:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "加入队伍失败,队伍已锁定", Color.red, false));
                    return;
            }
            // This reply is handled both for the player's own join and for later team updates.
            // first_in is computed before player_battle_team_id is overwritten, so it is true only
            // when the player had no team until now.
            byte activity_type = msg.GetByte();
            CSBattleMode mode = (CSBattleMode)msg.GetByte();
            bool first_in = player_battle_team_id == -1;
            player_battle_team_id = msg.GetInt();
            short count = msg.GetShort();
            for (int i = 0; i < count; i++) {
                CSBattlePlayer player = new CSBattlePlayer();
                player.id = msg.GetInt();
                player.name = msg.GetString();
                player.level = msg.GetShort();
                player.icon_file = msg.GetString();
                player.is_captain = msg.GetByte() == 1;
                // Members already in the list by id are left as they are, not refreshed, and new
                // ones are appended. A join notice appears only when the player was already in the
                // team. Members missing from the reply are not removed here.
                CSBattlePlayer old_player = player_battle_team.Find(delegate(CSBattlePlayer p) {
                    return p.id == player.id;
                });
                if (old_player == null) {
                    if (!first_in) {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("[{0}]加入了队伍", player.name), Color.green, false));
                    }
                    player_battle_team.Add(player);
                }
            }
            CSBattleActivity activity = cs_activities.Find(delegate(CSBattleActivity item) {
                return item.type == activity_type;
            });
            // Only activity type 1 sets the team mode and opens the config window. It does so only
            // on the player's own first join, and only when that activity is in the list.
            if (activity_type == 1) {
                if (first_in && activity != null) {
                    player_battle_team_mode = mode;
                    if (Control.guiManager.FindGUI(GUIDef.GUI_CSBattleConfigGUI) == null) { 
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new CSBattleConfigGUI(activity, CSBattleMode.None));
                    }
                }
            }
        }
    }

    public static void LeaveTeam(bool isReq = true, Message msg = null) {
        if (isReq) {
            // A captain who owns an invitation room first sends a leave-room request. The team
            // leave request then follows at once, without waiting for the room reply.
            if (player_is_team_captain
               && is_room_master) { 
                LeaveInvitationRoom(true, null);
            }
            msg = new Message(MessageType.CSTEAMLEAVEREQ);
            msg.PutInt(player_battle_team_id);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSTEAMLEAVEACK);
        } else {
            short result = msg.GetShort();
            switch (result) { 
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "离开队伍失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "离开队伍失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "离开队伍失败,当前没有队伍", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "离开队伍失败,队伍已锁定", Color.red, false));
                    return;
            }
            // team_id is read only to keep the read position. A departure by someone not in the
            // local list is ignored.
            int team_id = msg.GetInt();
            int player_id = msg.GetInt();
            CSBattlePlayer player = player_battle_team.Find(delegate(CSBattlePlayer item) {
                return item.id == player_id;
            });
            if (player == null) {
                return;
            }
            // If the player left or the captain left, the whole local team is dropped, since a
            // captain leaving dissolves the team; otherwise only that member is removed. Chat
            // hyperlinks are re-enabled only when the team is dropped.
            if (player_id == PlayerManager.player.id
                || player.is_captain) {
                if (player_id != PlayerManager.player.id) {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "队长离开,队伍已解散", false));
                }
                ChatSystemGUI.EnableHyperlink = true;
                ClearTeam();
            } else {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("[{0}]离开队伍", player.name), false));
                player_battle_team.Remove(player);
            }
        }
    }

    public static void KickPlayer(bool isReq, int player_id, Message msg) {
        if (isReq) {
            // The request needs a team, a target other than the player, and the player's own team
            // entry marked as captain.
            if (player_battle_team_id == -1
                || player_battle_team.Count < 1) { 
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前没有队伍", Color.red, false));
                return;
            }
            if (player_id == PlayerManager.player.id) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "错误的操作目标", Color.red, false));
                return;
            }
            CSBattlePlayer operation_player = player_battle_team.Find(delegate(CSBattlePlayer item) {
                return item.id == PlayerManager.player.id;
            });
            if (!operation_player.is_captain) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "权限不足无法操作", Color.red, false));
                return;
            }
            msg = new Message(MessageType.CSTEAMKICKREQ);
            msg.PutInt(player_id);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSTEAMKICKACK);
        } else {
            short result = msg.GetShort();
            switch (result) { 
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "踢出玩家失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "踢出玩家失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "踢出玩家失败,权限不足", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "踢出玩家失败,错误的操作目标", Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "踢出玩家失败,队伍已锁定", Color.red, false));
                    return;
            }
            int team_id = msg.GetInt();
            player_id = msg.GetInt();
            // player_id -1 means the opposing team was removed from the invitation room, not a
            // member of this team. A non-master is the side that was removed, so it also drops its
            // room id, while the master keeps its room. The enemy data is cleared in either case.
            if (player_id == -1) {
                //enemy
                if (!is_room_master) { 
                    curr_invitation_room_id = -1;
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "你的队伍已被房主请出房间", false));
                } else {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "对手已被房主请出房间", false));
                }
                ClearEnemy();
            } else if (player_id == PlayerManager.player.id) {
                //oneself
                curr_invitation_room_id = -1;
                // Being kicked ends all team, room and matching state for the player.
                ClearTeam();
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您已被请出队伍", false));
            } else {
                //teammate
                CSBattlePlayer player = player_battle_team.Find(delegate(CSBattlePlayer item) {
                    return item.id == player_id;
                });
                if (player == null) {
                    return;
                }
                player_battle_team.Remove(player);
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("[{0}]被请出队伍", player.name), Color.green, false));
            }

        }
    }

    public static void CreateInvivationRoom(bool isReq = true, Message msg = null) { 
        if (isReq) {
            CSBattlePlayer me = player_battle_team.Find(delegate(CSBattlePlayer p) {
                return p.id == PlayerManager.player.id;
            });
            if (me == null || !me.is_captain) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "只有队长才能创建邀战", Color.red, false));
                return;
            }
            if (curr_invitation_room_id != -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前已在邀战房间", Color.red, false));
                return;
            }
            // Affordability is checked before sending. When the cost type is YinYuanBao,
            // YinYuanBao and JinYuanBao count together: a cost of 100 with 40 and 70 held gives
            // 110 and passes. Any other cost type uses only its own value.
            long hold = PlayerManager.player.GetValue((byte)cs_battle_invitation_cost_type);
            if (cs_battle_invitation_cost_type == (byte)PlayerManager.EnumPlayerValue.YinYuanBao) {
                hold = PlayerManager.player.GetValue((byte)PlayerManager.EnumPlayerValue.YinYuanBao) + PlayerManager.player.GetValue((byte)PlayerManager.EnumPlayerValue.JinYuanBao);
            }
            if (hold < cs_battle_invitation_cost_count) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("您的{0}不足{1},无法创建邀战", PackageManager.strEnumReward[cs_battle_invitation_cost_type], cs_battle_invitation_cost_count), Color.red, false));
                return;
            }
            msg = new Message(MessageType.CSBATTLECREATEINVITATIONROOMREQ);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSBATTLECREATEINVITATIONROOMACK);
        } else {
            short result = msg.GetShort();
            switch (result) { 
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "创建邀战失败", Color.red, false));
                    return; 
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "创建邀战失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "创建邀战失败,当前已在邀战房间中", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("创建邀战失败,您的{0}不足{1}", PackageManager.strEnumReward[cs_battle_invitation_cost_type], cs_battle_invitation_cost_count), Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "创建邀战失败,只有队长才能创建邀战", Color.red, false));
                    return;
            }
            // The room id comes from the reply, and the player becomes room master. The cost is
            // deducted from the local player values here, only when the player is team captain.
            curr_invitation_room_id = msg.GetInt();
            is_room_master = true;
            if (player_is_team_captain) {
                Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)cs_battle_invitation_cost_type, -cs_battle_invitation_cost_count, PlayerManager.ValueOfTheWay.other);
                ChatSystemGUI.ShowMainWindow = true;
            }
        }
    }

    public static void JoinInvitationRoom(bool isReq, int room_id, Message msg = null) {
        if (isReq) {
            if (!PlayerManager.isInScene
                || GuildManager.IsJoinedGuildActivity) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前状态无法进入邀战", Color.red, false));
                return;
            }
            if (curr_invitation_room_id != -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前已在邀战房间", Color.red, false));
                return;
            }
            msg = new Message(MessageType.CSBATTLEJOINREQ);
            msg.PutInt(room_id);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSBATTLEJOINACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "进入邀战失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "进入邀战失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "进入邀战失败,当前已在邀战房间中", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "进入邀战失败,房间已满", Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "进入邀战失败,邀战房间已过期", Color.red, false));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "进入邀战失败,只有队长才能操作", Color.red, false));
                    return;
            }
            // The enemy is replaced, not merged. The reply carries the room id and the team
            // already in that room, which is stored as the enemy. is_room_master stays false for a
            // team that joins.
            ClearEnemy();
            curr_invitation_room_id = msg.GetInt();
            enemy_battle_server_id = msg.GetInt();
            enemy_battle_team_id = msg.GetInt();
            short count = msg.GetShort();
            for (int i = 0; i < count; i++) {
                CSBattlePlayer player = new CSBattlePlayer();
                player.id = msg.GetInt();
                player.name = msg.GetString();
                player.level = msg.GetShort();
                player.icon_file = msg.GetString();
                player.is_captain = msg.GetByte() == 1;
                enemy_battle_team.Add(player);
            }
        }
    }

    public static void LeaveInvitationRoom(bool isReq = true, Message msg = null) { 
        if (isReq) { 
            if (curr_invitation_room_id == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前未在邀战房间中", Color.red, false));
                return;
            }
            CSBattlePlayer me = player_battle_team.Find(delegate(CSBattlePlayer p) {
                return p.id == PlayerManager.player.id;
            });
            // Only the team captain may leave a room; this mirrors the server's -4 code.
            if (me == null || !me.is_captain) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "只有队长才能操作", Color.red, false));
                return;
            }
            msg = new Message(MessageType.CSBATTLELEAVEINVITATIONROOMREQ);
            msg.PutInt(curr_invitation_room_id);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSBATTLELEAVEINVITATIONROOMACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "离开邀战失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "离开邀战失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "离开邀战失败,当前未在邀战房间中", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "离开邀战失败,只有队长才能操作", Color.red, false));
                    return;
            }
            // Replies for another room are ignored. If this team left, the player drops the room
            // and master status. If the other team left, a non-master's room is closed because the
            // master is gone, while a master keeps the room and loses only the opponent. The enemy
            // is cleared in every case that gets this far.
            int room_id = msg.GetInt();
            int team_id = msg.GetInt();
            if (curr_invitation_room_id != room_id) {
                return;
            }
            if (team_id == player_battle_team_id) {
                curr_invitation_room_id = -1;
                is_room_master = false;
            } else {
                if (!is_room_master) { 
                    curr_invitation_room_id = -1;
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "房主已离开,房间关闭", false));
                } else {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "对手离开房间", false));
                }
            }
            ClearEnemy();
        }
    }

    public static void StartMatch(bool isReq, Message msg = null) {
        if (isReq) {
            // A -1 team id blocks the request. Inside a room only the master may start, and only
            // with an opponent present. Outside a room the request is a matchmaking request.
            if (player_battle_team_id == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "数据缺失,无法加入战斗", Color.green, false));
                return;
            }
            if (curr_invitation_room_id != -1) {
                if (!is_room_master) {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "只有房主才能开始战斗", Color.green, false));
                    return;
                }
                if (enemy_battle_team_id == -1
                    || enemy_battle_team.Count < 1) {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前不存在对手", Color.green, false));
                    return;
                }
            }
            CSBattlePlayer me = player_battle_team.Find(delegate(CSBattlePlayer item) {
                return item.id == PlayerManager.player.id;
            });
            if (me == null) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "数据错误,无法加入战斗", Color.green, false));
                return;
            }
            if (!me.is_captain) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "权限不足,无法操作", Color.green, false));
                return;
            }
            // The same request is sent in both cases, but the reply awaited differs:
            // CSBATTLESTARTACK inside a room and CSBATTLEMATCHACK otherwise.
            msg = new Message(MessageType.CSBATTLEMATCHREQ);
            msg.PutInt(player_battle_team_id);
            msg.Send();
            if (curr_invitation_room_id != -1) {
                MessageHandler.EnableSendingStatus(MessageType.CSBATTLESTARTACK);
            } else {
                MessageHandler.EnableSendingStatus(MessageType.CSBATTLEMATCHACK);
            }
        } else {
            short result = msg.GetShort();
            switch (result) { 
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "操作失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "操作失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "操作失败,当前不存在对手", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "操作失败,权限不足", Color.red, false));
                    return;
            }
            // Recording the start time turns IsInMatching on. A room battle has a fixed opponent,
            // so it counts as confirmed at once, which blocks LeaveMatchingList. Chat hyperlinks
            // stay disabled until matching is cancelled or the team is left.
            start_match_time = Time.time;
            if (curr_invitation_room_id != -1) {
                is_confirmed_battle = true;
            }
            ChatSystemGUI.EnableHyperlink = false;
        }
    }

    public static void LeaveMatchingList(bool isReq, Message msg = null) {
        if (isReq) {
            // Cancelling does nothing inside a room and is refused once the battle is confirmed.
            if (curr_invitation_room_id != -1) {
                return;
            }
            if (is_confirmed_battle) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "配置已确认,无法停止", Color.green, false));
                return;
            }
            msg = new Message(MessageType.CSBATTLECANCELMATCHREQ);
            msg.PutInt(player_battle_team_id);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSBATTLECANCELMATCHACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                // Codes -1 to -3 show a tip but break instead of returning, so the local matching
                // state below is still cleared. Only -4, a confirmed battle, keeps it.
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "操作失败", Color.red, false));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "操作失败,服务器错误", Color.red, false));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "操作失败,当前未在匹配中", Color.red, false));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "操作失败,战斗配置已确认", Color.red, false));
                    return;
            }
            start_match_time = -1f;
            ChatSystemGUI.EnableHyperlink = true;
        }
    }

    /// <summary>
    /// This handles a server push when matchmaking has found an opponent. activity_type is read
    /// only to advance the message. Enemy data is replaced, matching ends and the battle is
    /// confirmed. A FightReadyGUI with NaN time is set to open after the next scene load, and
    /// HandleBattleReady can later give it a real countdown.
    /// </summary>
    public static void HandleBattleConfirm(Message msg) {
        ClearEnemy();
        byte activity_type = msg.GetByte();
        enemy_battle_server_id = msg.GetInt();
        enemy_battle_team_id = msg.GetInt();
        short count = msg.GetShort();
        for (int i = 0; i < count; i++) {
            CSBattlePlayer player = new CSBattlePlayer();
            player.id = msg.GetInt();
            player.name = msg.GetString();
            player.level = msg.GetShort();
            player.icon_file = msg.GetString();
            player.is_captain = msg.GetByte() == 1;
            enemy_battle_team.Add(player);
        }
        is_confirmed_battle = true;
        start_match_time = -1f;
        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 10, "匹配成功,即将进入战斗...", true));
        SceneManager.NextSceneAutoOpenGUI = new FightReadyGUI(float.NaN, null, null);
        ChatSystemGUI.EnableHyperlink = false;
    }

    public static void HandleBattleReady(Message msg) {
        // The countdown in seconds is shortened by how far the local Utils.GetMatchTime is ahead
        // of the server timestamp, with the gap scaled by 0.001. For example, time 30 with the
        // local clock 2500 ahead gives 30 - 2.5 = 27.5. A local clock that is behind gives a
        // negative gap, which is clamped to 0, so the countdown never grows.
        float time = msg.GetInt();
        long current_time = msg.GetLong();
        time = time - Mathf.Max((Utils.GetMatchTime() - current_time) * 0.001f, 0f);
        // An already open ready window, such as the one queued by HandleBattleConfirm, just gets
        // the new time; otherwise a new one is opened.
        FightReadyGUI gui = (FightReadyGUI)Control.guiManager.FindGUI(GUIDef.GUI_FightReadyGUI);
        if (gui != null) {
            gui.SetReadyTime(time);
        } else {
            gui = new FightReadyGUI(time, null, null);
            Control.guiManager.OpenGUI(gui);
        }
    }

    public static void HandleBattleStart(Message msg) {
        // current_time is read but not used here. The handler enables PvP input and starts the
        // scene time limit with the length from the message, a 20 delay and display on top. It
        // then closes the ready countdown window if it is open.
        int time_length = msg.GetInt();
        long current_time = msg.GetLong();
        Control.actorManager.PvpInput(true);
        Control.sceneManager.isLimitTime = true;
        Control.sceneManager.fLimitDelayTime = 20;
        Control.sceneManager.fLimitTime = time_length;
        Control.sceneManager.isShowLimitOnTop = true;
        Control.sceneManager.timeLimitTitle = "战斗时限";
        FightReadyGUI gui = (FightReadyGUI)Control.guiManager.FindGUI(GUIDef.GUI_FightReadyGUI);
        if (gui != null) {
            Control.guiManager.CloseGUI(gui);
        }
    }

    public static void HandleBattleResult(Message msg) {
        // The message holds both teams' scores, then the winning team id, then bonus entries.
        int winner_score = msg.GetInt();
        int loser_score = msg.GetInt();
        int winner_id = msg.GetInt();
        short bonus_num = msg.GetShort();
        // Bonus entries are read and discarded only to get past them; nothing is granted from them
        // here.
        for (int i = 0; i < bonus_num; i++) { 
            int player_id = msg.GetInt();
            int bonus_type = msg.GetInt();
            int bonus_count = msg.GetInt();
        }
        // The score is computed before ClearTeam below, because ClearTeam resets
        // player_battle_team_id to -1. For example, winner 30, loser 10 and winner_id 7 with the
        // player's team 7 gives +30; any other winner gives +10.
        int get_score = winner_id == player_battle_team_id ? winner_score : loser_score;
        player_battle_score += get_score;
        // The scene time limit is reused as a 25 leave countdown with no delay. FightOverGUI gets
        // 1 for a win and -1 otherwise, with QuitScene as its callback.
        Control.sceneManager.isLimitTime = true;
        Control.sceneManager.fLimitDelayTime = 0;
        Control.sceneManager.fLimitTime = 25;
        Control.sceneManager.isShowLimitOnTop = true;
        Control.sceneManager.timeLimitTitle = "离开战场";
        Control.guiManager.OpenGUI(new FightOverGUI(winner_id == player_battle_team_id ? 1 : -1, new RewardValue[] { new RewardValue { name = "积分", count = get_score} }, QuitScene));
        ClearTeam();
    }

    public static void GetMatchBetData(bool isReq, byte match_type, Message msg = null) {
        if (isReq) {
            // Uses the same caching as GetActivityRewards, for match types 1 and 2 only.
            if (match_type == 1 && personal_match_bet_data != null) {
                return;
            } else if (match_type == 2 && guild_match_bet_data != null) {
                return;
            }
            msg = new Message(MessageType.CSMATCHBETPARAMREQ);
            msg.PutByte(match_type);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSMATCHBETPARAMACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取竞猜数据失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取竞猜数据失败,服务器错误", Color.red, false));
                    return;
            }
            match_type = msg.GetByte();
            BetMatchParams param = null;
            switch (match_type) {
                case 1:
                    param = personal_match_bet_data = new BetMatchParams();
                    break;
                case 2:
                    param = guild_match_bet_data = new BetMatchParams();
                    break;
                default:
                    break;
            }
            // The levels are collected and sorted before the two rates that follow them in the
            // reply are read.
            short level_num = msg.GetShort();
            for (int i = 0; i < level_num; i++) {
                BetMatchParams.BetLevel level;
                level.bet_base_level = msg.GetShort();
                level.bet_value_type = msg.GetByte();
                level.bet_value_count = msg.GetInt();
                param.Add(level);
            }
            param.Sort();
            param.bet_win_rate = msg.GetFloat();
            param.bet_lose_rate = msg.GetFloat();
        }
    }

    public static void GetMatchState(bool isReq, int guild_id, Message msg) {
        if (isReq) {
            msg = new Message(MessageType.CSGETMATCHSTATEREQ);
            msg.PutInt(guild_id);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSGETMATCHSTATEACK);
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取赛事状态失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取赛事状态失败,服务器错误", Color.red, false));
                    return;
            }
            // The state applies to the activity of type 2, which must already be in cs_activities.
            // It is mirrored into the guild activity with id 6 when that one exists.
            byte extend_id = msg.GetByte();
            byte state = msg.GetByte();
            CSBattleActivity activity = cs_activities.Find(delegate(CSBattleActivity item) {
                return item.type == 2;
            });
            activity.extend = extend_id;
            activity.state = state;
            GuildActivity ga = GuildManager.GuildActivities.Find(delegate(GuildActivity _activity) {
                return _activity.id == 6;
            });
            if (ga != null) {
                ga.state = state;
            }
        }
    }

    public static void GetCSMatchTree(bool isReq, byte match_type, Message msg) {
        if (isReq) {
            msg = new Message(MessageType.CSGETMATCHTREEREQ);
            msg.PutByte(match_type);
            msg.Send();
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取赛事对阵表失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取赛事对阵表失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "获取赛事对阵表失败,没有对战信息", Color.red, false));
                    return;
            }
            // The echoed type chooses the cache. A new MatchEvent is stored there before any
            // validation, so an early return below leaves that cache holding an empty event.
            match_type = msg.GetByte();
            MatchEvent eve = null;
            switch (match_type) { 
                case 1:
                    eve = personal_match = new MatchEvent();
                    break;
                case 2:
                    eve = guild_match = new MatchEvent();
                    break;
            }
            eve.type = (MatchEventType)match_type;
            eve.match_tree_depth = msg.GetByte();
            //check!
            int total_node_num = (int)Mathf.Pow(2, eve.match_tree_depth) - 1;
            // A full bracket of depth d has 2^d - 1 nodes; for depth 3 that is 7. A different node
            // count stops decoding and leaves the rest of the message unread.
            short node_num = msg.GetShort();
            if (node_num != total_node_num) {
                return;
            }
            // BuildTree reads the node records from the message into match_tree_root, starting at
            // node index 1.
            MatchNode.BuildTree(ref eve.match_tree_root, eve.match_tree_depth, 1, msg);
            eve.all_match_object.Clear();
            node_num = msg.GetShort();
            // Participants get 1-based indexes in reply order and are keyed by object_id.
            // extend_id is looked up as a server id to get a display name, which is null when no
            // server matches.
            for (int i = 0; i < node_num; i++) {
                MatchItem item;
                item.index = i + 1;
                item.object_id = msg.GetInt();
                item.extend_id = msg.GetInt();
                ServerInfo si = MessageHandler.serverList.GetServerByID(item.extend_id);
                if (si != null) {
                    item.extend_name = si.name;
                } else {
                    item.extend_name = null;
                }
                item.object_name = msg.GetString();
                eve.all_match_object.Add(item.object_id, item);
            }
            // After the participants come the player's own bet on this event, a reward byte where
            // 1 means already claimed, and the event's state flag.
            eve.bet_object_id = msg.GetInt();
            eve.bet_value_type = msg.GetByte();
            eve.bet_value_num = msg.GetInt();
            eve.is_got_reward = msg.GetByte() == 1;
            eve.state_flag = msg.GetByte();
            // State 3 with a bet placed and not yet claimed shows a notice. The bet counts as
            // correct when its object id equals the root node's object id.
            if (eve.state_flag == 3
                && eve.bet_object_id > -1
                && !eve.is_got_reward) {
                if (eve.bet_object_id == eve.match_tree_root.object_id) {//Got Reward!
                    Control.guiManager.OpenGUI(new ShowInfoGUI(true, "恭喜您竞猜正确,快快领奖吧!", "通知", null));
                } else {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "很遗憾,您竞猜错误,返回部分资金!", "通知", null));
                }
            }
        }
    }

    public static void BetMatch(bool isReq, byte match_type, int object_id, byte bet_type, int bet_num, Message msg = null) {
        if (isReq) {
            // -1 means no target was chosen and gets a tip, while a non-positive amount is dropped
            // silently.
            if (object_id == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "请正确选择竞猜目标!", false));
                return;
            }
            if (bet_num <= 0)
                return;
            msg = new Message(MessageType.CSMATCHBETREQ);
            msg.PutByte(match_type);
            msg.PutInt(object_id);
            msg.PutByte(bet_type);
            msg.PutInt(bet_num);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.CSMATCHBETACK);
        } else {
            short result = msg.GetShort();
            switch (result) { 
                // On success the tip is shown first, and then the code falls through to decoding
                // the echoed bet.
                case 0: //success
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜成功,祝您好运!", false));
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,尚未进入竞猜阶段", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,您已参与了竞猜,只能竞猜一次", Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,您竞猜的军团不存在", Color.red, false));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,您的资金不足", Color.red, false));
                    return;
                case -7:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,您的等级不足", Color.red, false));
                    return;
                case -8:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,竞猜已结束", Color.red, false));
                    return;
            }
            match_type = msg.GetByte();
            object_id = msg.GetInt();
            bet_type = msg.GetByte();
            bet_num = msg.GetInt();
            MatchEvent eve = null;
            switch (match_type) {
                case 1:
                    eve = personal_match;
                    break;
                case 2:
                    eve = guild_match;
                    break;
            }
            // The bet is recorded and the stake deducted locally only if that event's bracket is
            // cached; otherwise the decoded reply is dropped.
            if (eve == null)
                return;
            eve.bet_object_id = object_id;
            eve.bet_value_type = bet_type;
            eve.bet_value_num = bet_num;
            // The local currency change and the statistics use the echoed bet type and amount, not
            // the requested ones.
            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)bet_type, -bet_num, PlayerManager.ValueOfTheWay.other);
            Statistics.UseCoins("跨服赛事-竞猜", 1, PackageManager.strEnumReward[bet_type], bet_num);
        }
    }

    public static void GetBetAwards(bool isReq, byte match_type, Message msg) {
        if (isReq) {
            msg = new Message(MessageType.CSGETMATCHAWARDSREQ);
            msg.PutByte(match_type);
            msg.Send();
        } else {
            short result = msg.GetShort();
            switch (result) {
                case 0: //success
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败", Color.red, false));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败,服务器错误", Color.red, false));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败,奖励尚未投放", Color.red, false));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败,您未参与本轮竞猜", Color.red, false));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败,你已领取", Color.red, false));
                    return;

            }
            match_type = msg.GetByte();
            byte award_type = msg.GetByte();
            int award_value = msg.GetInt();
            MatchEvent eve = null;
            switch (match_type) {
                case 1:
                    eve = personal_match;
                    break;
                case 2:
                    eve = guild_match;
                    break;
            }
            // The reward is marked as claimed and the award added locally only when the event's
            // bracket is cached.
            if (eve != null) {
                eve.is_got_reward = true;
                Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)award_type, award_value, PlayerManager.ValueOfTheWay.reward);
                Statistics.OnReward(award_value, "跨服竞猜奖金>" + PackageManager.strEnumReward[award_type]);
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, string.Format("领取成功,{0}+{1}", PackageManager.strEnumReward[award_type], award_value), false));
            }
        }
    }

    /// <summary>
    /// Called back by FightOverGUI after a battle result. It leaves the instance only when the
    /// current scene's bigType is 22.
    /// </summary>
    public static void QuitScene() {
        if (Control.sceneManager.bigType == 22) { 
            Control.playerManager.HandleLogoutFuben(true, null);
        }
    }
}
