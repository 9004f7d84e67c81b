/*
 * Client-side data holders for the guild system, plus the confirm-dialog handlers that act on
 * them. Guild, GuildFlag, GuildActivity, GuildWarPlayer and GuildDemesne are filled from server
 * Message readers in a fixed field order and cleared by Reset. Icon textures are loaded lazily
 * through Resource.GetIcon and later released through Resource.FreeIcon. Guild pushes a title and
 * flag to the player's scene state when it is marked as the player's own and its name, duty or
 * flag changes. MatchEvent and MatchNode hold a match bracket as a full binary tree read from a
 * message. The IGUIEvent classes carry ids into a dialog and, on OK, mostly call a GuildManager
 * request and close GUI 2.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

#region 军团
/// <summary>
/// One guild's record together with the local player's standing in it, such as duty and
/// contributions. Only an instance flagged through the constructor or SetSelf mirrors its name,
/// duty and flag to the player's scene title.
/// </summary>
public class Guild
{
    // 玩家是否属于这个军团
    private bool isSelfGuild = false;

    /// <summary>
    /// A value of -1 is what Reset restores, and UpdateToScene treats it as no guild, sending a
    /// null title and a null flag.
    /// </summary>
    public int guildID = -1;
    private string _guildName = string.Empty;
    public int guildLevel;
    public int guildExp;
    /// <summary>
    /// Divisor of GuildExpScale; zero or negative makes that property return 1 rather than divide.
    /// </summary>
    public int guildExpNext;

    public int soulLevel;
    public int soulExp;
    public int soulExpNext;

    /// <summary>
    /// Defaults and resets to -1; GetDataFromMsg fills it from a short.
    /// </summary>
    public int guildRank = -1;
    public string guildNotice = string.Empty;
    private string _guildFlag_file = string.Empty;
    
    public int memberNum;
    public int memberLim;
    public int demesneLim;
    public int demesneNum;

    public int guildrobsucceedCount;
    public int guildwarCount;
    public int guildwarWin;
    public int guildWeekContribution;

    public int Gold;
    public int YinYuanbao;
    public int JinYuanBao;

    // 军团长信息;
    public int leaderID = -1;
    public string leaderName = string.Empty;
    public short leaderLevel;
    public string leaderIcon_file = string.Empty;
    public short leaderVip;

    // 玩家在军团;
    private byte _playerDuty;
    public int playerContribution;
    public int playerContribution_all;
    
    /// <summary>
    /// The default false keeps every setter silent until SetSelf(true) is called.
    /// </summary>
    public Guild(bool isSelfGuild = false)
    {
        this.isSelfGuild = isSelfGuild;
    }

    /// <summary>
    /// The setter stores the name first, so UpdateToScene builds the title from the new value.
    /// </summary>
    public string guildName 
    {
        get 
        { 
            return _guildName; 
        }
        set 
        { 
            _guildName = value;
            if (isSelfGuild)
            {
                UpdateToScene();
            }
        }
    }

    public byte playerDuty
    {
        get
        {
            return _playerDuty;
        }
        set
        {
            _playerDuty = value;
            if (isSelfGuild)
            {
                UpdateToScene();
            }
        }
    }

    public string guildFlag_file
    {
        get
        {
            return _guildFlag_file;
        }
        set
        {
            _guildFlag_file = value;
            if (isSelfGuild)
            {
                UpdateToScene();
            }
        }
    }

    /// <summary>
    /// Only switches the flag; current values are not pushed to the scene until a setter or Reset
    /// calls UpdateToScene.
    /// </summary>
    public void SetSelf(bool isSelfGuild)
    {
        this.isSelfGuild = isSelfGuild;
    }

    /// <summary>
    /// Set once GetIcon has been called for the current flag file, even if it returned null, so
    /// FreeFlag releases only a file that was requested.
    /// </summary>
    private bool is_loaded_flag = false;
    private Texture2D flag_icon;
    /// <summary>
    /// FreeIcon is given the current file name, so this has to run before guildFlag_file changes;
    /// ChangeFlag and Reset keep that order.
    /// </summary>
    public void FreeFlag()
    {
        if (is_loaded_flag)
        {
            Resource.FreeIcon(guildFlag_file);
        }
        flag_icon = null;
        is_loaded_flag = false;
    }

    /// <summary>
    /// Returns null without loading when the file name is null or empty. Otherwise it loads on
    /// first access and returns the cached texture afterwards, until FreeFlag clears the cache.
    /// </summary>
    public Texture2D Flage
    {
        get
        {
            if (guildFlag_file == null || guildFlag_file.Length <= 0)
            {
                return null;
            }

            if (!is_loaded_flag)
            {
                flag_icon = Resource.GetIcon(guildFlag_file, 1, 1);
                is_loaded_flag = true;
            }
            return flag_icon;
        }
    }
    
    /// <summary>
    /// Same load-once tracking as the flag icon, keyed on leaderIcon_file.
    /// </summary>
    private bool is_loaded_leadericon = false;
    private Texture2D leader_icon;
    public void FreeLeaderIcon()
    {
        if (is_loaded_leadericon)
        {
            Resource.FreeIcon(leaderIcon_file);
        }
        leader_icon = null;
        is_loaded_leadericon = false;
    }

    /// <summary>
    /// Null for an empty or null file name; otherwise loaded once and then cached until
    /// FreeLeaderIcon runs.
    /// </summary>
    public Texture2D LeaderIcon
    {
        get
        {
            if (leaderIcon_file == null || leaderIcon_file.Length <= 0)
            {
                return null;
            }

            if (!is_loaded_leadericon)
            {
                leader_icon = Resource.GetIcon(leaderIcon_file, 1, 1);
                is_loaded_leadericon = true;
            }
            return leader_icon;
        }
    }

    /// <summary>
    /// Frees both icons while the old file names are still set, then clears the fields. The final
    /// UpdateToScene sees guildID -1 and so sends null title and flag to the player state.
    /// </summary>
    public void Reset()
    {
        FreeFlag();
        FreeLeaderIcon();
        guildID = -1;
        _guildName = string.Empty;
        guildLevel = 0;
        guildExp = 0;
        guildExpNext = 0;
        soulLevel = 0;
        soulExp = 0;
        soulExpNext = 0;
        guildRank = -1;
        guildNotice = string.Empty;
        _guildFlag_file = string.Empty;
        memberNum = 0;
        memberLim = 0;
        demesneLim = 0;
        demesneNum = 0;
        guildwarCount = 0;
        guildwarWin = 0;
        guildWeekContribution = 0;
        Gold = 0;
        YinYuanbao = 0;
        JinYuanBao = 0;
        leaderID = -1;
        leaderName = string.Empty;
        leaderLevel = 0;
        leaderIcon_file = string.Empty;
        leaderVip = 0;
        _playerDuty = 0;
        playerContribution = 0;
        playerContribution_all = 0;
        UpdateToScene();
    }

    /// <summary>
    /// Reads every field in one fixed order that has to match the message layout exactly; short
    /// values widen into int fields. It neither frees cached icons nor calls UpdateToScene.
    /// </summary>
    public void GetDataFromMsg(Message msg)
    {
        guildID = msg.GetInt();
        _guildName = msg.GetString();

        guildLevel = msg.GetShort();
        guildExp = msg.GetInt();
        guildExpNext = msg.GetInt();
        soulLevel = msg.GetShort();
        soulExp = msg.GetInt();
        soulExpNext = msg.GetInt();

        guildRank = msg.GetShort();
        guildNotice = msg.GetString();
        _guildFlag_file = msg.GetString();

        memberNum = msg.GetInt();
        memberLim = msg.GetInt();
        demesneLim = msg.GetInt();
        demesneNum = msg.GetInt();

        guildrobsucceedCount = msg.GetInt();
        guildwarCount = msg.GetInt();
        guildwarWin = msg.GetInt();

        Gold = msg.GetInt();
        YinYuanbao = msg.GetInt();
        JinYuanBao = msg.GetInt();

        leaderID = msg.GetInt();
        leaderName = msg.GetString();
        leaderLevel = msg.GetShort();
        leaderIcon_file = msg.GetString();
        leaderVip = msg.GetShort();

        _playerDuty = msg.GetByte();
        playerContribution = msg.GetInt();
        playerContribution_all = msg.GetInt();
    }

    private void UpdateToScene()
    {
        // Example: guildID 7, name "Alpha" and duty 2 give "Alpha" plus two spaces plus
        // DutyName(2); with guildID -1 the title is null.
        string title_guild_name = guildID == -1 ? null : _guildName + "  " + GuildManager.DutyName(_playerDuty);
        string flag_file = guildID == -1 ? null : _guildFlag_file;

        // Nothing is sent while PlayerManager.playerState is null.
        if (PlayerManager.playerState != null)
        {
            PlayerManager.playerState.ModifyGuidName(title_guild_name, flag_file);
        }
    }

    /// <summary>
    /// Frees the old texture before the property assignment, and that assignment refreshes the
    /// scene for the player's own guild.
    /// </summary>
    public void ChangeFlag(string file)
    {
        FreeFlag();
        guildFlag_file = file;
    }

    /// <summary>
    /// Assigns the plain field, so unlike ChangeFlag no scene update follows.
    /// </summary>
    public void ChangeLeaderIcon(string file)
    {
        FreeLeaderIcon();
        leaderIcon_file = file;
    }

    /// <summary>
    /// Fill ratio of the guild experience bar; for example 300 of 1200 gives 0.25. A non-positive
    /// divisor returns 1, and the value is not clamped, so experience above the target gives more
    /// than 1.
    /// </summary>
    public float GuildExpScale
    {
        get
        {
            if (guildExpNext <= 0)
            {
                return 1f;
            }
            return (float)guildExp / (float)guildExpNext;
        }
    }

    /// <summary>
    /// Same ratio rule for the soul experience, with soulExpNext as divisor.
    /// </summary>
    public float SoulExpScale
    {
        get
        {
            if (soulExpNext <= 0)
            {
                return 1f;
            }
            return (float)soulExp / (float)soulExpNext;
        }
    }

    /// <summary>
    /// Won wars over fought wars; for example 3 of 4 gives 0.75, and 0 is returned when no wars are
    /// counted.
    /// </summary>
    public float GuildWarWinRate
    {
        get
        {
            if (guildwarCount <= 0)
            {
                return 0f;
            }
            return (float)guildwarWin / (float)guildwarCount;
        }
    }    
}

/// <summary>
/// A guild flag record read by LoadFromMsg; id defaults to 1 and money_type to 3, and Reset
/// restores both.
/// </summary>
public class GuildFlag
{
    public int id = 1;
    public string name = string.Empty;
    public string icon_file = string.Empty;
    public int belong_guildID = -1;
    public string belong_guildName = string.Empty;

    public int guild_lueduo_count;
    public float guild_war_odds;

    public byte money_type = 3; //货币类型;
    public int money_count;

    /// <summary>
    /// Marks that GetIcon has been called for icon_file, so Free releases only what was requested.
    /// </summary>
    private bool is_loaded_icon = false;
    private Texture2D icon;
    public void Free()
    {
        if (is_loaded_icon)
        {
            Resource.FreeIcon(icon_file);
        }
        icon = null;
        is_loaded_icon = false;
    }

    /// <summary>
    /// Returns null for an empty or null icon_file; otherwise loads once and caches.
    /// </summary>
    public Texture2D Icon
    {
        get
        {
            if (icon_file == null || icon_file.Length <= 0)
            {
                return null;
            }

            if (!is_loaded_icon)
            {
                icon = Resource.GetIcon(icon_file, 1, 1);
                is_loaded_icon = true;
            }
            return icon;
        }
    }

    /// <summary>
    /// Free runs before icon_file is cleared so the loaded file name is the one released.
    /// </summary>
    public void Reset()
    {
        Free();
        id = 1;
        name = string.Empty;
        icon_file = string.Empty;
        belong_guildID = -1;
        belong_guildName = string.Empty;

        guild_lueduo_count = 0;
        guild_war_odds = 0;

        money_type = 3;
        money_count = 0;
    }

    /// <summary>
    /// Field order has to match the message layout; guild_war_odds is read as a float and
    /// money_type as a byte.
    /// </summary>
    public void LoadFromMsg(Message msg)
    {
        id = msg.GetInt();
        name = msg.GetString();
        icon_file = msg.GetString();
        belong_guildID = msg.GetInt();
        belong_guildName = msg.GetString();

        guild_lueduo_count = msg.GetInt();
        guild_war_odds = msg.GetFloat();

        money_type = msg.GetByte();
        money_count = msg.GetInt();
    }

}

/// <summary>
/// Describes one guild activity and also holds the live team battle state for it. Reset clears both
/// parts, while ClearBattle clears only the battle part.
/// </summary>
public class GuildActivity
{
    // Activity ids, as in LaunchActivityString.
    public enum Type : byte
    {
        HGZT_BATTLE = 3,
        DEMESNE_GET = 4,
    }

    public byte id;
    public string title = string.Empty;
    public short level_req = -1;
    public string desc = string.Empty;
    public string rule_desc = string.Empty;
    public string open_time = string.Empty;
    public int remain_count = -1;
    public int buy_count = -1;
    public Dictionary<byte, GuildActivityCost> costs = null;
    public string icon_file = string.Empty;
    public byte state;

    public byte min_player = 1;
    public byte max_player = 15;

    /// <summary>
    /// Maps an activity type byte to its button label: 0 and 1 share one label, 2 and 6 share
    /// another, 4 and 5 share a third, 3 has its own, and any other value falls to the default
    /// label.
    /// </summary>
    public static string LaunchActivityString(byte type)
    {
        switch (type)
        {            
            case 0: return "选择对手"; // 军团战;
            case 1: return "选择对手"; // 荣誉战;
            case 2: return "查看对战"; //预赛对决;
            case 3: return "购买次数"; //决赛商店;
            case 4: return "军团领地"; // 领地争夺战;
            case 5: return "军团领地"; // 烽火台;
            case 6: return "查看对战"; //总决赛;
            default: return "报名参赛";
        }
    }
    

    /// <summary>
    /// Cost is looked up by the player's guild soulLevel cast to byte, so a level of 256 would read
    /// entry 0. Returns -1 when costs is null or has no entry for that level;
    /// GuildManager.PlayerGuild is read only when costs is non-null.
    /// </summary>
    public int buy_cost
    {
        get
        {
            if (costs != null && costs.ContainsKey((byte)GuildManager.PlayerGuild.soulLevel))
            {
                return costs[(byte)GuildManager.PlayerGuild.soulLevel].cost_ingot;
            }
            return -1;
        }
    }

    /// <summary>
    /// Same lookup as buy_cost, returning the contribution cost, or -1 when no entry matches.
    /// </summary>
    public int join_cost_contribution
    {
        get
        {
            if(costs != null && costs.ContainsKey((byte)GuildManager.PlayerGuild.soulLevel))
            {
                return costs[(byte)GuildManager.PlayerGuild.soulLevel].cost_contribution;
            }
            return -1;
        }
    }

    public int enemy_serverID = -1;
    public string enemy_serverName = string.Empty;
    public int enemy_guildID = -1;
    public string enemy_guildName = string.Empty;
    /// <summary>
    /// Both start and reset to -1 through ClearBattle.
    /// </summary>
    public float get_ready_time = -1f;
    public float battle_ready_time = -1f;

    public byte battle_state = 0;

    /// <summary>
    /// Player lists keyed by an int team index. ClearBattle resets each player, which frees its
    /// icon, before the lists and dictionaries are cleared.
    /// </summary>
    public Dictionary<int, List<GuildWarPlayer>> our_teams = new Dictionary<int, List<GuildWarPlayer>>();
    public Dictionary<int, List<GuildWarPlayer>> enemy_teams = new Dictionary<int, List<GuildWarPlayer>>();
    /// <summary>
    /// Win flag per team index; both remaining-count properties look it up under our_reported_team.
    /// </summary>
    public Dictionary<int, bool> teams_fight_win = new Dictionary<int, bool>();

    public int self_team_id = -1;

    public int our_fighting_team = -1;
    public int enemy_fighting_team = -1;

    public int our_reported_team= -1;
    public int enemy_reported_team = -1;

    public int our_team_count;
    public int enemy_team_count;

    /// <summary>
    /// When a flag exists for our_reported_team, subtracts that index plus one more if the fight
    /// was lost. Example: 5 teams with reported index 2 give 2 after a loss and 3 after a win; with
    /// no flag the full count is returned.
    /// </summary>
    public int OurRemainTeamCount
    {
        get
        {
            if (teams_fight_win.ContainsKey(our_reported_team))
            {
                return our_team_count - (our_reported_team + (teams_fight_win[our_reported_team] ? 0 : 1));
            }
            return our_team_count;
        }
    }

    /// <summary>
    /// Uses the flag stored under our_reported_team and subtracts enemy_reported_team plus one if
    /// that flag is true. Example: 5 enemy teams with enemy_reported_team 2 give 2 after a win and
    /// 3 otherwise.
    /// </summary>
    public int EnemyRemainTeamCount
    {
        get
        {
            if (teams_fight_win.ContainsKey(our_reported_team))
            {
                return enemy_team_count - (enemy_reported_team + (teams_fight_win[our_reported_team] ? 1 : 0));
            }
            return enemy_team_count;
        }
    }

    public int OurTeamCount
    {
        get
        {
            return our_team_count;
        }
    }

    public int EnemyTeamCount
    {
        get
        {
            return enemy_team_count;
        }
    }

    public int win_reward_gold;

    /// <summary>
    /// Same load-once tracking as the other icon holders, for the activity icon.
    /// </summary>
    private bool is_loaded_icon = false;
    private Texture2D icon;

    public void FreeIcon()
    {
        if (is_loaded_icon)
        {
            Resource.FreeIcon(icon_file);
        }
        icon = null;
        is_loaded_icon = false;
    }

    /// <summary>
    /// Null for an empty or null icon_file; otherwise loaded on first access and then cached.
    /// </summary>
    public Texture2D Icon
    {
        get
        {
            if (icon_file == null || icon_file.Length <= 0)
            {
                return null;
            }

            if (!is_loaded_icon)
            {
                icon = Resource.GetIcon(icon_file, 1, 1);
                is_loaded_icon = true;
            }
            return icon;
        }
    }

    /// <summary>
    /// Frees the icon before icon_file is cleared, then clears and drops the cost table, and ends
    /// with ClearBattle for the battle fields.
    /// </summary>
    public void Reset()
    {
        FreeIcon();

        min_player  = 1;
        max_player = 15;

        id = 0;
        title = string.Empty;
        level_req = -1;
        desc = string.Empty;
        rule_desc = string.Empty;
        open_time = string.Empty;
        remain_count = -1;
        buy_count = -1;
        if (costs != null)
        {
            costs.Clear();
        }
        costs = null;
        state = 0;

        icon_file = string.Empty;

        ClearBattle();
    }

    /// <summary>
    /// Sets enemy, timing and team markers back to their -1 or empty defaults and empties the team
    /// and win tables; teams are emptied in place, so the dictionary instances are kept.
    /// </summary>
    public void ClearBattle()
    {
        enemy_serverID = -1;
        enemy_serverName = string.Empty;
        enemy_guildID = -1;
        enemy_guildName = string.Empty;

        get_ready_time = -1f;
        battle_ready_time = -1f;

        battle_state = 0;
        self_team_id = -1;

        foreach (List<GuildWarPlayer> list in our_teams.Values)
        {
            foreach (GuildWarPlayer player in list)
            {
                player.Reset();
            }
            list.Clear();
        }
        our_teams.Clear();

        foreach (List<GuildWarPlayer> list in enemy_teams.Values)
        {
            foreach (GuildWarPlayer player in list)
            {
                player.Reset();
            }
            list.Clear();
        }
        enemy_teams.Clear();

        teams_fight_win.Clear();

        our_fighting_team = -1;
        enemy_fighting_team = -1;
        our_reported_team = -1;
        enemy_reported_team = -1;

        win_reward_gold = 0;
    }

    /// <summary>
    /// Releases textures only: players and data stay, and each icon reloads on its next access.
    /// </summary>
    public void FreeIcons()
    {
        FreeIcon();

        foreach (List<GuildWarPlayer> list in our_teams.Values)
        {
            foreach (GuildWarPlayer player in list)
            {
                player.Free();
            }
        }

        foreach (List<GuildWarPlayer> list in enemy_teams.Values)
        {
            foreach (GuildWarPlayer player in list)
            {
                player.Free();
            }
        }
    }
}

/// <summary>
/// One cost row in GuildActivity.costs; the cost properties read cost_ingot and cost_contribution
/// from it.
/// </summary>
public class GuildActivityCost
{
    public byte level_req;
    public short cost_ingot;
    public int cost_contribution;
}

/// <summary>
/// One fighter in a team list, with an icon loaded on demand.
/// </summary>
public class GuildWarPlayer
{
    public int id = -1;
    public string name = string.Empty;
    public string icon_file = string.Empty;
    public int damage;
    public int life;

    private bool is_loaded_icon = false;
    private Texture2D icon;
    /// <summary>
    /// Releases only when a load was requested, then clears the cache so the next Icon access loads
    /// again.
    /// </summary>
    public void Free()
    {
        if (is_loaded_icon)
        {
            Resource.FreeIcon(icon_file);
        }
        icon = null;
        is_loaded_icon = false;
    }

    public Texture2D Icon
    {
        get
        {
            if (icon_file == null || icon_file.Length <= 0)
            {
                return null;
            }

            if (!is_loaded_icon)
            {
                icon = Resource.GetIcon(icon_file, 1, 1);
                is_loaded_icon = true;
            }
            return icon;
        }
    }

    /// <summary>
    /// Free runs first so the icon is released under its old file name.
    /// </summary>
    public void Reset()
    {
        Free();
        id = 0;
        name = string.Empty;
        icon_file = string.Empty;
        damage = 0;
        life = 0;
    }
}

public class MatchEvent
{
    /// <summary>
    /// Four fixed status labels.
    /// </summary>
    public static string[] state_string = { "无对战信息", "正在竞猜", "战斗已打响", "战斗已结束", };
    public byte state_flag;

    public Dictionary<int, MatchItem> all_match_object = new Dictionary<int, MatchItem>();
    public MatchNode match_tree_root;
    /// <summary>
    /// Defaults to 4, and Reset restores it.
    /// </summary>
    public int match_tree_depth = 4;

    /// <summary>
    /// A value of -1 is the default restored by Reset, as for bet_value_num; bet_value_type resets
    /// to 3.
    /// </summary>
    public int bet_object_id = -1;
    public byte bet_value_type = 3;
    public int bet_value_num = -1;
    public bool is_got_reward;
    public MatchEventType type = MatchEventType.None;
    

    /// <summary>
    /// DestoryTree handles a null root, so Reset is safe to call before any tree is built. The root
    /// is dropped after its subtree has been cleared.
    /// </summary>
    public void Reset()
    {
        all_match_object.Clear();

        match_tree_depth = 4;
        MatchNode.DestoryTree(match_tree_root);
        match_tree_root = null;

        bet_object_id = -1;
        bet_value_type = 3;
        bet_value_num = -1;
        is_got_reward = false;
        type = MatchEventType.None;
    }
}

public class MatchNode
{
    /// <summary>
    /// Defaults to -1, and DestoryTree restores that value.
    /// </summary>
    public int object_id = -1;
    public byte match_flag = 0;
    public int curr_depth = 0;

    public MatchNode l_node = null;
    public MatchNode r_node = null;

    /// <summary>
    /// Creates the root if it is null and records its depth, then builds fresh left and right
    /// children until max_depth. After both subtrees it reads this node's int and byte, so the
    /// message lists a node's left subtree, then its right subtree, then the node itself. Example:
    /// max_depth 1 reads left leaf, right leaf, root; max_depth 4 builds and reads 31 nodes. With
    /// msg null only the shape is built.
    /// </summary>
    public static void BuildTree(ref MatchNode root, int max_depth, int curr_depth = 0, Message msg = null)
    {
        if(root == null) root = new MatchNode();
        root.curr_depth = curr_depth;
        if (curr_depth < max_depth)
        {
            curr_depth++;
            // Children are always replaced with new nodes, so any subtree already under root is
            // discarded rather than reused.
            root.l_node = new MatchNode();
            MatchNode.BuildTree(ref root.l_node, max_depth, curr_depth, msg);
            root.r_node = new MatchNode();
            MatchNode.BuildTree(ref root.r_node, max_depth, curr_depth, msg);
        }

        if(msg != null)
        {
            root.object_id = msg.GetInt();
            root.match_flag = msg.GetByte();
        }
    }

    /// <summary>
    /// Post-order walk that clears each node's fields and child links before returning to its
    /// parent.
    /// </summary>
    public static void DestoryTree(MatchNode root)
    {
        if (root == null) return;

        MatchNode.DestoryTree(root.l_node);
        MatchNode.DestoryTree(root.r_node);        

        root.curr_depth = 0;
        root.object_id = -1;
        root.match_flag = 0;

        root.l_node = null;
        root.r_node = null;
    }
}

/// <summary>
/// A list of bet tiers plus win and lose rates. Add appends, so the indexer reflects ascending
/// bet_base_level only after Sort has been called.
/// </summary>
public class BetMatchParams
{
    public struct BetLevel
    {
        public short bet_base_level;
        public byte bet_value_type;
        public int bet_value_count;
    }
    public List<BetLevel> BetLevels = new List<BetLevel>();
    public float bet_win_rate;
    public float bet_lose_rate;

    public void Add(BetLevel betlevel)
    {
        BetLevels.Add(betlevel);
    }

    public void Sort()
    {
        // List.Sort is not stable, so tiers with equal bet_base_level may come out in either
        // order.
        BetLevels.Sort(delegate(BetLevel item1, BetLevel item2)
        {
            return item1.bet_base_level.CompareTo(item2.bet_base_level);
        });
    }

    public void Clear()
    {
        BetLevels.Clear();
    }

    public int Count
    {
        get
        {
            return BetLevels.Count;
        }
    }

    public BetLevel this[int index]
    {
        get
        {
            return BetLevels[index];
        }
    }
}

/// <summary>
/// A guild territory: its profit lists, rob history, bidding state and attack state.
/// rob_require_prop and demesne_battle_info are static and shared by every instance, and Reset
/// touches neither.
/// </summary>
public class GuildDemesne
{
    // attacking_state 3 is the fight period (see GuildManager's enter check).
    public enum DemesneState : byte
    {
        ATTACKING = 3,
    }

    // reward_get_flat: 0 no reward row, 2 claimable, other values a greyed row.
    public enum DemesneRewardState : byte
    {
        NOT_OBTAIN = 1,
        CAN_OBTAIN = 2,
    }

    public int id = -1;
    public string name = string.Empty;
    private Texture2D icon_texture;
    public string icon_file = string.Empty;
    public string desc = string.Empty;
    public short level = 0;
    public short require_level = 0;
    public float rob_profit_rate = 0;
    public int fight_time_limit = 0;
    public int fight_player_limit = 0;
    public int biding_base_gold = 0;
    /// <summary>
    /// Defaults to 1, and Reset restores 1 rather than 0.
    /// </summary>
    public int biding_add_gold = 1;

    public List<DemsesneValueProfit> guild_profit;
    public List<DemsesneValueProfit> member_value_profit;
    public List<DemsesnePropProfit> member_props_profit;

    public class DemsesneValueProfit
    {
        public byte value_type;
        public int value_count;
    }

    public class DemsesnePropProfit
    {
        public int id = -1;
        public string name = string.Empty;
        public int quality;
        public int count;
    }

    public int belong_guild_id = -1;
    public string belong_guild_name = string.Empty;

    /// <summary>
    /// Static and shared across all demesnes; Reset does not clear it.
    /// </summary>
    public static DemsesnePropProfit rob_require_prop = null;

    public List<RobEvent> rob_events;
    public int last_rob_guild_id = -1;
    /// <summary>
    /// The default shown before any rob time is known; Reset restores it.
    /// </summary>
    public string last_rob_time = "--";

    public class RobEvent
    {
        public int guild_id = -1;
        public string guild_name = string.Empty;
        public int rob_count;
    }

    public int biding_guild_id = -1;
    public string biding_guild_name = string.Empty;
    public int biding_curr_gold = 0;
    public int biding_remain_time = 0;
    public float get_biding_data_time = -1f;

    public int attacking_guild_id = -1;
    public string attacking_guild_name = string.Empty;    
    public int attacking_time_remain;
    /// <summary>
    /// Defaults to 1 and resets to 1; 3 is the ATTACKING value.
    /// </summary>
    public byte attacking_state = 1;
    public float get_fight_data_time = -1f;

    public byte reward_get_flat;

    /// <summary>
    /// One shared instance; CollectInfo overwrites all of its counts each time it runs.
    /// </summary>
    public static DemesneBattleInfo demesne_battle_info = new DemesneBattleInfo();

    public class DemesneBattleInfo
    {
        public int tower_count;
        public int enemy_count;
        public int enemy_alive_count;
        public int member_count;
        public int member_alive_count;

        
        /// <summary>
        /// Zeroes every count, then walks all actors: towers are counted, and other players are
        /// split by iBornCamp against the local player, alive meaning iCurHP above 0. The local
        /// player is added last as a member. Example: two allies with one dead, three live enemies
        /// and a live self give members 3 with 2 alive, and enemies 3 with 3 alive.
        /// </summary>
        public void CollectInfo()
        {
            tower_count = 0;
            enemy_count = 0;
            enemy_alive_count = 0;
            member_count = 0;
            member_alive_count = 0;
            foreach (IMonoBehaviour actor in Control.actorManager.allActorScript.Values)
            {
                if (actor is TowerState)
                {
                    tower_count += 1;
                } 
                else if (actor is OtherPlayerState)
                {
                    OtherPlayerState player = (OtherPlayerState)actor;

                    if (player.militaryData.iBornCamp == PlayerManager.player.iBornCamp)
                    {
                        if (player.militaryData.iCurHP > 0)
                        {
                            member_alive_count += 1;
                        }
                        member_count += 1;
                    }
                    else
                    {
                        if (player.militaryData.iCurHP > 0)
                        {
                            enemy_alive_count += 1;
                        }
                        enemy_count += 1;
                    }
                }
            }

            if (PlayerManager.player.iCurHP > 0)
            {
                member_alive_count += 1;
            }
            member_count += 1;
        }
    }

    /// <summary>
    /// Loads whenever the cached texture is null, with no separate loaded flag, so a null result
    /// from GetIcon is requested again on the next access.
    /// </summary>
    public Texture2D icon
    {
        get
        {
            if (icon_texture == null)
            {
                icon_texture = Resource.GetIcon(icon_file, 1, 1);
            }
            return icon_texture;
        }
    }

    /// <summary>
    /// Releases only when a texture is cached; Reset calls this before clearing icon_file so the
    /// right name is released.
    /// </summary>
    public void FreeIcon()
    {
        if (icon_texture != null)
        {
            Resource.FreeIcon(icon_file);
            icon_texture = null;
        }
    }

    /// <summary>
    /// Profit and rob lists are cleared and then set to null.
    /// </summary>
    public void Reset()
    {
        id = -1;
        name = string.Empty;
        FreeIcon();
        icon_file = string.Empty;
        desc = string.Empty;
        level = 0;
        require_level = 0;
        rob_profit_rate = 0;
        fight_time_limit = 0;
        fight_player_limit = 0;
        biding_base_gold = 0;
        biding_add_gold = 1;
        if (guild_profit != null)
        {
            guild_profit.Clear();
            guild_profit = null;
        }
        if (member_value_profit != null)
        {
            member_value_profit.Clear();
            member_value_profit = null;
        }
        if (member_props_profit != null)
        {
            member_props_profit.Clear();
            member_props_profit = null;
        }

        belong_guild_id = -1;
        belong_guild_name = string.Empty;

        if (rob_events != null)
        {
            rob_events.Clear();
            rob_events = null;
        }
        last_rob_guild_id = -1;
        last_rob_time = "--";

        biding_guild_id = -1;
        biding_guild_name = string.Empty;
        biding_curr_gold = 0;
        biding_remain_time = 0;
        get_biding_data_time = -1;

        attacking_guild_id = -1;
        attacking_guild_name = string.Empty;
        attacking_state = 1;
        attacking_time_remain = 0;
        get_fight_data_time = -1;

        reward_get_flat = 0;
    }
}

/// <summary>
/// OK sends answer code 0 and Cancel sends 1, both with the stored guild and inviter ids; either
/// way GUI 2 is closed.
/// </summary>
public class InvitedAnswerEvent : IGUIEvent
{
    private int guildID = -1;
    private int inviterID = -1;

    public InvitedAnswerEvent(int guildID, int inviterID)
    {
        this.guildID = guildID;
        this.inviterID = inviterID;
    }

    #region IGUIEvent 成员

    public void ProcessOK()
    {
        GuildManager.AnswerInvite(true, guildID, inviterID, 0);
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        GuildManager.AnswerInvite(true, guildID, inviterID, 1);
        Control.guiManager.CloseGUI(2);
    }

    #endregion
}

/// <summary>
/// Only OK sends the quit request; both buttons close GUI 2.
/// </summary>
public class QuitGuildEvent : IGUIEvent
{
    #region IGUIEvent 成员

    public void ProcessOK()
    {
        GuildManager.QuitGuild(true);
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }

    #endregion
}

/// <summary>
/// OK answers with 1 and Cancel with 0, the reverse of the codes InvitedAnswerEvent sends.
/// </summary>
public class AnswerHonourWar : IGUIEvent
{
    private int inviterID = -1;

    public AnswerHonourWar(int inviterID)
    {
        this.inviterID = inviterID;
    }

    public void ProcessOK()
    {
        GuildManager.AnswerActivity(true, inviterID, 1);
        Control.guiManager.CloseGUI(2);
    }
    public void ProcessCancel()
    {
        GuildManager.AnswerActivity(true, inviterID, 0);
        Control.guiManager.CloseGUI(2);
    }
}

/// <summary>
/// OK sends an Expulsion manage request for the stored player id.
/// </summary>
public class FireMemberEvent : IGUIEvent
{
    private int player = -1;

    public FireMemberEvent(int player)
    {
        this.player = player;
    }

    #region IGUIEvent 成员

    public void ProcessOK()
    {
        GuildManager.ManageMember(true, (byte)GuildRelated.ManageOpType.Expulsion, player);
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }

    #endregion
}

/// <summary>
/// Only OK sends the request; both buttons close GUI 2.
/// </summary>
public class UsurpLeaderEvent : IGUIEvent
{
    #region IGUIEvent 成员

    public void ProcessOK()
    {
        GuildManager.UsurpLeader(true);
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }

    #endregion
}

/// <summary>
/// OK sends a TransferLeader manage request for the stored player id.
/// </summary>
public class AbdicateEvent : IGUIEvent
{
    private int player = -1;

    public AbdicateEvent(int player)
    {
        this.player = player;
    }

    #region IGUIEvent 成员

    public void ProcessOK()
    {
        GuildManager.ManageMember(true, (byte)GuildRelated.ManageOpType.TransferLeader, player);
        Control.guiManager.CloseGUI(2);
        
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }

    #endregion
}

/// <summary>
/// OK launches activity type 1 against the stored guild id and closes GUI 2 and GUI 453.
/// </summary>
public class HonourWarEvent : IGUIEvent
{
    private int guildID = -1;

    public HonourWarEvent(int guildID)
    {
        this.guildID = guildID;
    }

    #region IGUIEvent 成员

    public void ProcessOK()
    {
        GuildManager.LaunchActivity(true, 1, guildID);
        Control.guiManager.CloseGUI(2);
        Control.guiManager.CloseGUI(453);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }

    #endregion
}

/// <summary>
/// OK leaves the team for the stored activity id and closes GUI 2 and GUI 457.
/// </summary>
public class LeaveTeamEvent : IGUIEvent
{
    private byte activity_id;
    
    public LeaveTeamEvent(byte activity_id)
    {
        this.activity_id = activity_id;
    }

    #region IGUIEvent 成员

    public void ProcessOK()
    {
        GuildManager.LeaveGuildTeam(true, activity_id);
        Control.guiManager.CloseGUI(2);
        Control.guiManager.CloseGUI(457);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }

    #endregion
    
}

/// <summary>
/// OK sends a grab request for the stored flag id, then closes GUI 2.
/// </summary>
public class GrabGuildFlagEvent : IGUIEvent
{
    public int guildFlagID = -1;

    public GrabGuildFlagEvent(int guildFlagID)
    {
        this.guildFlagID = guildFlagID;
    }

    public void ProcessOK()
    {
        GuildManager.GrabGuildFlag(true, guildFlagID);
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }
}

/// <summary>
/// Sends no request: when the player has already joined an activity it shows a red tip and closes
/// GUI 2; otherwise it closes all GUIs and opens the war GUI for the activity.
/// </summary>
public class JoinGuildActivityEvent : IGUIEvent
{
    public GuildActivity activity;

    public JoinGuildActivityEvent(GuildActivity activity)
    {
        this.activity = activity;
    }

    public void ProcessOK()
    {
        if (GuildManager.IsJoinedGuildActivity)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前已加入军团的活动,不能同时参加其他活动!", Color.red));
            Control.guiManager.CloseGUI(2);
            return;
        }

        Control.guiManager.CloseAllGUI();
        Control.guiManager.OpenGUI(new GuildWarGUI(activity));
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }
}

/// <summary>
/// OK requests a count purchase for the activity's id.
/// </summary>
public class BuyGuildActivtyEvent : IGUIEvent
{
    public GuildActivity activity;

    public BuyGuildActivtyEvent(GuildActivity activity)
    {
        this.activity = activity;
    }

    public void ProcessOK()
    {
        GuildManager.BuyActivityCount(true, activity.id);
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }
}

/// <summary>
/// OK launches the activity's id against competitor_id.
/// </summary>
public class LaunchGuildActivityEvent : IGUIEvent
{
    public GuildActivity activity;
    public int competitor_id = -1;

    public LaunchGuildActivityEvent(GuildActivity activity, int competitor_id)
    {
        this.activity = activity;
        this.competitor_id = competitor_id;
    }

    public void ProcessOK()
    {
        GuildManager.LaunchActivity(true, activity.id, competitor_id);
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }
}

public class JoinGuildDemesneWarEvent : IGUIEvent
{
    public byte activity_id;

    public JoinGuildDemesneWarEvent(byte activity_id)
    {
        this.activity_id = activity_id;
    }

    /// <summary>
    /// Acts only for activity ids 4 and 5, and opens the war GUI only when none is found already,
    /// closing all GUIs first.
    /// </summary>
    public void ProcessOK()
    {
        if (activity_id == 4 || activity_id == 5)
        {
            if (Control.guiManager.FindGUI(GUIDef.GUI_GuildDemesneWarGUI) == null)
            {
                Control.guiManager.CloseAllGUI();
                Control.guiManager.OpenGUI(new GuildDemesneWarGUI(activity_id));
            }
        }
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }
}

public class RobGuildDemesneEvent : IGUIEvent
{
    public int demesne_id = -1;

    public RobGuildDemesneEvent(int demesne_id)
    {
        this.demesne_id = demesne_id;
    }

    /// <summary>
    /// An id of -1 skips the request, but GUI 2 is still closed.
    /// </summary>
    public void ProcessOK()
    {
        if (demesne_id != -1)
        {
            GuildManager.LaunchGuildDemesneWar(true, demesne_id);
        }
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }
}

public class BidGuildDemesneEvent : IGUIEvent
{
    public int demesne_id = -1;
    public int biding_gold;

    public BidGuildDemesneEvent(int demesne_id, int biding_gold)
    {
        this.demesne_id = demesne_id;
        this.biding_gold = biding_gold;
    }

    /// <summary>
    /// The request is sent only with a real demesne id and a non-zero bid.
    /// </summary>
    public void ProcessOK()
    {
        if (demesne_id != -1 && biding_gold != 0)
        {
            GuildManager.BidGuildDemesne(true, demesne_id, biding_gold);
        }
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }
}

public class GiveUpDemesneEvent : IGUIEvent
{
    public int demesne_id = -1;

    public GiveUpDemesneEvent(int demesne_id)
    {
        this.demesne_id = demesne_id;
    }

    /// <summary>
    /// An id of -1 skips the request, but GUI 2 is still closed.
    /// </summary>
    public void ProcessOK()
    {
        if (demesne_id != -1)
        {
            GuildManager.GiveUpDemesne(true, demesne_id);
        }
        Control.guiManager.CloseGUI(2);
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(2);
    }
}
#endregion

#region 圣兽
/// <summary>
/// A plain stat record with no behaviour. HolyBeastType has no member for 0, so a
/// default-initialised iType holds an unnamed value.
/// </summary>
public class HolyBeast
{
    public enum HolyBeastType
    {
        QingLong = 1,
        BaiHu=2,
        ZhuQue=3,
        XuanWu=4
    }
    public HolyBeastType iType;
    public string strName;
    public string strSpiritNames;
    public int iContinueCallCount;
    public int iCoolingTime;
    public int iLeftCallTime;
    public int iLevel;
    public int iCurExp;
    public int iUpdateExp;
    public int iPlayerLevel;
    public int iCurHP;
    public int iCurMP;
    public int iMaxHP;
    public int iMaxMP;
    public float fMoveSpeed;
    public int iRecoveryHP;
    public int iRecoveryMP;
    public int iAttack;
    public int iDefense;
    public float fAttackRange;
    public float fAttackInterval;
    public int iPoFang;
    public int iHit;
    public int iDodge;
    public int iCrit;
    public int iZhanLi;
    public Props[] EquipSpirits;
    public Props[] UnPickSpirits;
    public CallSpiritCoolTimeEvent callSpiritCoolTimeEvent;

}
#endregion

#region IResultSync数据同步
/// <summary>
/// Base for synced results: SetData stores five float slots together, and subclasses define how
/// DoData, RecoverData and CorrectData use them. The parameterless constructor leaves type at 0 and
/// obj null.
/// </summary>
public abstract class IResultSync
{
    public IMonoBehaviour obj;
    public int type;
    public int syncID;
    public float time;
    public float d1, d2, d3, d4, d5;
    public IResultSync()
    { 
        
    }

    public IResultSync(int type, IMonoBehaviour obj)
    {
        this.type = type;
        this.obj = obj;
    }

    public void SetData(float d1, float d2, float d3, float d4, float d5)
    {
        this.d1 = d1;
        this.d2 = d2;
        this.d3 = d3;
        this.d4 = d4;
        this.d5 = d5;
    }

    public abstract void DoData(ref List<long> roleList);
    public abstract void DoData();
    public abstract void RecoverData();
    public abstract void CorrectData(IResultSync result);
}
#endregion

#region 信息池
/// <summary>
/// A plain data record with no behaviour; whatever reads it interprets the fields.
/// </summary>
public class InfoReed
{
    public float x, y, w, h, startTime, showTime;
    public string info;
}
#endregion
