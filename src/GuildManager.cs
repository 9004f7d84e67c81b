/*
 * Keeps the client's guild state in static caches and handles the guild protocol: base parameters,
 * the player's guild and members, applicants, ranks, salary, investment, flags, impeachment,
 * activity battles, match bets and territories. Most public methods pair a request with its reply
 * through isReq. When it is true, the method checks local state and then builds and sends a coded
 * Message. When it is false, it reads the server's reply field by field in wire order and updates
 * the caches, tips or guild chat. A guildID of -1 means no guild, and memberCache is keyed by
 * guild id. GetGuildBaseParam must succeed first, because it builds the activity and territory
 * lists that later replies update by id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public static class GuildManager
{
    #region  初始基础数据(来自服务器，所描述基础参数不会经常改变))
	/// <summary>
	/// The -1 start value means not loaded. GetGuildBaseParam sends its request while this,
	/// createGuildGoldReq or joinGuildLvReq is still -1, and Reset writes -1 back into exactly
	/// those three. CreateGuild compares the player's iLevel with this value, so before loading any
	/// level would pass that test; that is why CreateGuild checks isGotBaseParams first.
	/// </summary>
	private static short createGuildLvReq 				= -1;		   	    // 创建军团需要的等级
	public static short CreateGuildLvReq { get { return createGuildLvReq; } }
	/// <summary>
	/// The client never checks this. CreateGuild leaves the office rule to the server, and
	/// ManageMember only puts this text into the tip for reply code -13.
	/// </summary>
	private static string createGuildOfficeReq 			= string.Empty;		   	// 创建军团需要的官职
	public static string CreateGuildOfficeReq { get { return createGuildOfficeReq; } }
	/// <summary>
	/// CreateGuild uses this twice: as the local gold check before sending, and as the amount
	/// deducted locally and logged to Statistics on a success reply, because that reply carries no
	/// cost field.
	/// </summary>
	private static int createGuildGoldReq 				= -1;					// 创建军团需要的黄金
	public static int CreateGuildGoldReq { get { return createGuildGoldReq; } }
	/// <summary>
	/// JoinGuild compares the player's iLevel with this before sending an application. -1 is the
	/// unloaded sentinel that Reset restores.
	/// </summary>
	private static short joinGuildLvReq 				= -1;					// 加入军团需要的等级条件
	public static short JoinGuildLvReq { get { return joinGuildLvReq; } }
	/// <summary>
	/// IsCanUsurp compares this with member login_days, and a leader or assistant counts as absent
	/// only when login_days is strictly greater. The start value of 255 stays until the base-params
	/// reply overwrites it, and Reset does not restore it.
	/// </summary>
	private static byte usurpLeaderDays 				= 255;					// 弹劾团长需要团长未登录的天数
	public static byte UsurpLeaderDays { get { return usurpLeaderDays; } }
	/// <summary>
	/// UsurpLeader refuses to send while this is -1 and compares it with the player's iIngot plus
	/// iYinPiao. A success reply for the player deducts this cached amount, because the reply has
	/// no cost field.
	/// </summary>
	private static short usurpLeaderYuanbao 			= -1;					// 弹劾团长需要的元宝数量
	public static short UsurpLeaderYuanbao { get { return usurpLeaderYuanbao; } }
	private static int unitContribution 				= -1;		            // 单位贡献度
	public static int UnitContribution { get { return unitContribution; } }
	private static int unitContributeGold 				= -1;					// 单位黄金贡献度
	public static int UnitContributeGold { get { return unitContributeGold; } }
	private static int unitContributeYinyuanbao			= -1;					// 单位银元宝贡献度
	public static int UnitContributeYinyuanbao { get { return unitContributeYinyuanbao; } }
	private static int unitContributeJinyuanbao			= -1;					// 单位金元宝贡献度
	public static int UnitContributeJinyuanbao { get { return unitContributeJinyuanbao; } }
	/// <summary>
	/// Each successful base-params reply rebuilds this list from scratch. Every other handler finds
	/// entries by their byte id and edits them in place, so state written by GetActivityStates,
	/// GetBattleFieldInfo and the fight handlers is lost when the list is rebuilt. GuildActivities
	/// hands out this same list object.
	/// </summary>
	private static List<GuildActivity> guildActivityList= new List<GuildActivity>();    // 军团活动
	public static List<GuildActivity> GuildActivities { get { return guildActivityList; } }
	/// <summary>
	/// The base-params reply fills this with one BetLevel per server entry, each priced in
	/// Huangjin, and then sorts it. Reset empties it through ClearBetGuildMatchParam.
	/// </summary>
	private static BetMatchParams guildMatchBetParams 	= new BetMatchParams();  // 军团比赛竞猜的基础参数
	public static BetMatchParams GuildMatchBetParams { get { return guildMatchBetParams; } }
	/// <summary>
	/// One MatchEvent object is reused for the whole session. GetGuildMatchInfo, BetGuildMatch and
	/// GetBetReward write into it, and Reset calls its Reset instead of replacing it, so
	/// CurrGuildMatch keeps returning the same reference.
	/// </summary>
	private static MatchEvent guildMatch                = new MatchEvent();      // 军团比赛信息数据
	public static MatchEvent CurrGuildMatch { get { return guildMatch; } }
	/// <summary>
	/// Maps a duty id to its server-defined name and alive_day. The base-params reply inserts or
	/// overwrites entries per id, and only Reset removes them. SetMemberDuty refuses ids that are
	/// missing here, and DutyName prefers these names over its built-in fallbacks.
	/// </summary>
	private static Dictionary<byte/*职位ID*/,GuildDuty> guildDutyDictionary = new Dictionary<byte,GuildDuty>();  // 职位信息组合
	public static Dictionary<byte,GuildDuty> GuildDutyDictionary { get { return guildDutyDictionary; } }
    #endregion
	
	#region 记录状态标识
	/// <summary>
	/// Becomes true only at the end of a fully parsed base-params reply. It becomes false when a
	/// new request goes out or Reset runs. CreateGuild, JoinGuild and RoutineGuild refuse to send
	/// while it is false.
	/// </summary>
	private static bool isGotBaseParams			= false;        // 是否获取过基础参数
	/// <summary>
	/// Becomes true after the first GetGuildInfo reply, whatever its return code. While it is
	/// false, a success triggers the one-time territory fetch and a -3 reply shows no tip.
	/// HandleSceneLoaded keeps requesting own-guild info until this is set.
	/// </summary>
	private static bool isInitedSelfGuild		= false;	    // 是否初始化过玩家自己的工会数据
	public static bool IsInitedGuildInfo { get { return isInitedSelfGuild; } }
    /// <summary>
    /// Set after every successful GetDemesneData reply. It limits the unread territory reward
    /// reminder to the first load after login or Reset.
    /// </summary>
    private static bool isInitedGuildDemesne    = false;        // 是否初始化过玩家所的军团数据
	public static bool IsInitedGuildDemesne { get { return isInitedGuildDemesne; } }
	#endregion
	
	#region 玩家的军团数据缓存
	/// <summary>
	/// A successful GetGuildInfo reply replaces this field with a fresh Guild instead of filling
	/// the old one, so a reference taken from PlayerGuild earlier points at a stale object
	/// afterwards. Most other handlers change it in place, and error replies meaning the player has
	/// no guild call its Reset.
	/// </summary>
	private static Guild playerGuild 						  = new Guild(true);	// 玩家自身所属工会详细信息
	public static Guild PlayerGuild { get { return playerGuild; } }
	/// <summary>
	/// Maps a guild id to its member list, sorted by CompareGuildMember on load. While a key is
	/// present, GetGuildMembers skips the request, so ClearMemberCache or Reset is the only way to
	/// force a reload. Handlers for joins, quits, duty changes and kicks patch the cached list of
	/// playerGuild.guildID in place.
	/// </summary>
	private static Dictionary<int, List<GuildMember>> memberCache = new Dictionary<int,List<GuildMember>>(); // 工会成员缓存
	public static Dictionary<int, List<GuildMember>> MemberCache { get { return memberCache; } }

	/// <summary>
	/// GetGuildApprovers replaces this list wholesale. ManageMember removes entries one at a time
	/// as applications are accepted, rejected or found stale.
	/// </summary>
	private static List<Approver> approverList 				  = new List<Approver>();   // 申请人列表信息
	public static List<Approver> ApproverList { get { return approverList; } }

	/// <summary>
	/// While this list is non-empty, GetGuildRank returns without sending, so call
	/// ClearGuildLevelRank before requesting a fresh ranking.
	/// </summary>
	private static List<GuildRankItem> guildLevelRank		  = new List<GuildRankItem>();  // 军团排行数据列表
	public static List<GuildRankItem> GuildLevelRank { get { return guildLevelRank; } }
	/// <summary>
	/// Calls Free on every member, then empties each list and finally the dictionary. Any list
	/// handed out earlier through MemberCache therefore ends up empty too.
	/// </summary>
	public static void ClearMemberCache()
	{
		foreach(List<GuildMember> list in memberCache.Values)
		{
			foreach(GuildMember member in list)
			{
				member.Free();
			}
			list.Clear();
		}
		memberCache.Clear();
	}
	
	/// <summary>
	/// Frees each approver before clearing. Unlike ManageMember's per-entry removal, this only
	/// empties the local list and sends nothing to the server.
	/// </summary>
	public static void ClearApprovers()
	{
		foreach(Approver item in approverList)
		{
			item.Free();
		}
		approverList.Clear();
	}
	
	public static void ClearGuildLevelRank()
	{
		guildLevelRank.Clear();
	}
	#endregion

    #region  军团活动数据缓存
    /// <summary>
    /// Stays null until an InitGuildSalary reply arrives. PickGuildSalary treats null as no salary
    /// and an iFlag other than 1 as already taken, and sets iFlag to 0 after a successful pick.
    /// Reset sets it back to null.
    /// </summary>
    private static Reward guildSalary = null;
	public static Reward GuildSalary { get { return guildSalary; } }
    /// <summary>
    /// GetGuildFlags fills this list. ChangeGuildFlag edits owners in place by flag id, and
    /// GrabGuildFlag reads the grab requirements from here before sending.
    /// </summary>
    private static List<GuildFlag> guildFlagList = new List<GuildFlag>();      // 军团战旗数据
    public static List<GuildFlag> GuildFlags { get { return guildFlagList; } }
	public static void ClearFlagList()
	{
		foreach(GuildFlag flag in guildFlagList)
		{
			flag.Reset();
		}
		guildFlagList.Clear();
	}
    /// <summary>
    /// True as soon as any activity has self_team_id above -1. That field is set when
    /// GetBattleFieldInfo finds the player's id in a team or HandleBattlaDispose reports the player
    /// joining. It goes back to -1 when the player leaves or is kicked.
    /// </summary>
    public static bool IsJoinedGuildActivity
    {
        get
        {
            foreach (GuildActivity activity in guildActivityList)
            {
                if (activity.self_team_id > -1)
                    return true;
            }
            return false;
        }
    }
	/// <summary>
	/// Calls Reset on each activity before dropping them. GetActivityStates and the battle handlers
	/// find nothing until GetGuildBaseParam fills the list again.
	/// </summary>
	public static void ClearActivities()
	{
		foreach(GuildActivity activity in guildActivityList)
		{
			activity.Reset();
		}
		guildActivityList.Clear();
	}
	public static void ClearBetGuildMatchParam()
	{
		guildMatchBetParams.Clear();
	}
	public static void ClearGuildMatch()
	{
		guildMatch.Reset();
	}

	/// <summary>
	/// Set by HandleFightReadySYN and OnStartFight. Cleared by GetBattleReport when the report flag
	/// byte is nonzero, and by HandleSceneLoaded.
	/// </summary>
	private static bool is_self_in_guild_fight 			= false;
	public static bool IsInGuildActivityFighting 	{ get { return is_self_in_guild_fight; } }
	/// <summary>
	/// Null outside a fight. OnStartFight allocates both lists and fills them with the Military
	/// data of team members whose actors are loaded. GetBattleReport and HandleSceneLoaded clear
	/// them and set them back to null.
	/// </summary>
	private static List<Military> our_fight_teammates   = null;
	public static List<Military> OurFightTeammates { get { return our_fight_teammates; } }
	private static List<Military> enemy_fight_teammates = null;
	public static List<Military> EnemyFightTeammates { get { return enemy_fight_teammates; } }

    /// <summary>
    /// As with the level ranking, a non-empty list stops GetGuildWeekContributionRank from sending
    /// a new request until the list is cleared.
    /// </summary>
    private static List<GuildRankItem> guildWeekContributionRank = new List<GuildRankItem>(); // 军团周贡排行数据
	public static List<GuildRankItem> GuildWeekContributionRank { get { return guildWeekContributionRank; } }
	public static void ClearGuildWeekContributionRank()
	{
		guildWeekContributionRank.Clear();
	}
	#endregion
	
	#region  领地数据
	/// <summary>
	/// The base-params reply builds this list and sorts it by id. GetDemesneData and the other
	/// territory handlers then fill ownership, bidding, attack and reward fields; they find entries
	/// by id and skip ids not in the list.
	/// </summary>
	private static List<GuildDemesne> all_guild_demesnes   = new List<GuildDemesne>();	   // 所有军团领地
    /// <summary>
    /// Ids of territories owned by the player's guild. GetDemesneData appends to it, and it is
    /// emptied only together with the full territory list.
    /// </summary>
    private static List<int> our_guild_demesnes            = new List<int>();              // 本工会所持有的军团领地id记录集合
    /// <summary>
    /// Maps a competitor guild id to the Time.time of this player's last successful launch of
    /// activity 1 against it. LaunchActivity uses it for the 300-second throttle. Reset does not
    /// clear it.
    /// </summary>
    private static Dictionary<int, float> launch_activity_rec = new Dictionary<int, float>();   // 发起军团活动时间记录
    public static List<GuildDemesne> AllGuildDemesnes { get { return all_guild_demesnes; } }
	/// <summary>
	/// Resets every territory and drops both the territory list and the owned-id list. Territory
	/// handlers then skip every id until the next base-params reply.
	/// </summary>
	public static void ClearGuildDemesnes()
	{
		foreach(GuildDemesne demesne in all_guild_demesnes)
		{
			demesne.Reset();
		}
		all_guild_demesnes.Clear();
        our_guild_demesnes.Clear();
	}
	#endregion
	
	#region 重置军团工具
	/// <summary>
	/// Returns the manager to its logged-out state. ClearActivityBattle runs first, so the activity
	/// parked for clearing is cleared and forgotten. The three requirement sentinels go back to -1,
	/// so the next GetGuildBaseParam request is actually sent. Both init flags go false, so
	/// HandleSceneLoaded and GetGuildInfo repeat their first-load steps.
	/// </summary>
	public static void Reset()
	{
		guildSalary  = null;
		ClearActivityBattle();
		ClearMemberCache();
		ClearApprovers();
		ClearGuildLevelRank();
		ClearGuildWeekContributionRank();
		ClearFlagList();
		ClearActivities();
		
		createGuildLvReq 			= -1;
		createGuildGoldReq 			= -1;
		joinGuildLvReq				= -1;
		
		ClearBetGuildMatchParam();
		ClearGuildDemesnes();
		ClearGuildMatch();
		
		isGotBaseParams 			= false;
		guildDutyDictionary.Clear();
		// Resets the existing Guild instance in place instead of replacing it, so references to
		// PlayerGuild taken earlier stay valid here.
		playerGuild.Reset();
		
		isInitedSelfGuild			= false;
		isInitedGuildDemesne        = false;
	}
	#endregion
	
	#region 获取军团基础参数
	/// <summary>
	/// The request side sends an empty code-3300 message only when needed (see the comment inside).
	/// The reply is one long record: requirements and contribution units, activities, bet levels
	/// and rates, the cost table, duties, the rob item, then territories with three nested profit
	/// lists each. Only return code 0 changes state; -1 and -2 show a tip, and any other code is
	/// ignored.
	/// </summary>
	public static void GetGuildBaseParam(bool isReq,Message msg)
	{
		if(isReq)
		{
			// The request goes out only while one of the three core requirements is still at its
			// -1 sentinel, so repeated calls after a successful load send nothing and keep the
			// loaded parameters; isGotBaseParams is cleared only when a request goes out and is set
			// again only by a successful reply.
			if(createGuildLvReq == -1 || createGuildGoldReq == -1 || joinGuildLvReq == -1)
			{
				msg = new Message(3300);
				msg.Send();
				isGotBaseParams = false;
			}
		}
		else
		{
			short returnCode = msg.GetShort();
			switch(returnCode)
			{
			case 0:
				// Each Get advances through the message, so these fields must be read in exactly
				// this order and with these sizes. Reordering or resizing one misreads everything
				// after it.
				createGuildLvReq 			= msg.GetShort();
				createGuildOfficeReq 		= msg.GetString();
				createGuildGoldReq 			= msg.GetInt();
				joinGuildLvReq				= msg.GetShort();
				usurpLeaderDays 			= msg.GetByte();
				usurpLeaderYuanbao			= msg.GetShort();
				unitContribution 			= msg.GetInt();
				unitContributeGold 			= msg.GetInt();
				unitContributeYinyuanbao	= msg.GetInt();
				unitContributeJinyuanbao	= msg.GetInt();
				
				// The activity list is rebuilt from this reply. Handlers that look up an id later
				// take the first match, so ids are unique only if the server sends them that way.
				guildActivityList.Clear();
				short actCount				= msg.GetShort();
				for(int i=0;i<actCount;i++)
				{
					GuildActivity item		= new GuildActivity();
					item.id					= msg.GetByte();
					item.title				= msg.GetString();
					item.icon_file			= msg.GetString();
					item.level_req			= msg.GetShort();
					item.open_time			= msg.GetString();
					item.desc               = msg.GetString(); 
					item.rule_desc			= msg.GetString();
 					item.min_player         = msg.GetByte();
 					item.max_player         = msg.GetByte();
					guildActivityList.Add(item);
				}
				
				// Each bet level pairs a base level with a Huangjin amount. After the loop the
				// list is sorted. The win and lose rates come after the last level on the wire, so
				// they must be read after every level.
				short betCount				= msg.GetShort();				
				for(int i=0;i<betCount;i++)
				{
					short		bet_base_level 	= 0;
					int			bet_value_count = 0;
					
 					bet_base_level				= msg.GetShort();
					bet_value_count				= msg.GetInt();
					
					BetMatchParams.BetLevel bet = new BetMatchParams.BetLevel { bet_base_level = bet_base_level, bet_value_type = (byte)PlayerManager.EnumPlayerValue.Huangjin, bet_value_count = bet_value_count };
					guildMatchBetParams.Add(bet);
				}
				guildMatchBetParams.Sort();
				guildMatchBetParams.bet_win_rate =	msg.GetFloat();
				guildMatchBetParams.bet_lose_rate = msg.GetFloat();

                // 军团活动的消耗参数
                Dictionary<byte, GuildActivityCost> costs = new Dictionary<byte, GuildActivityCost>();
                // The cost table attaches only to the activity with id 3. Its dictionary is
                // assigned before it is filled, and because it is the same object, the entries
                // added in the loop below appear on that activity. With no activity 3, the entries
                // are still read to keep the message position right, then discarded.
                GuildActivity stamina_cost_activity = guildActivityList.Find((GuildActivity _activity) =>
                {
                    return _activity.id == 3;
                });
                if (stamina_cost_activity != null)
                {
                    if (stamina_cost_activity.costs != null)
                        stamina_cost_activity.costs.Clear();
                    stamina_cost_activity.costs = costs;
                }
                // actCount is reused here as the cost entry count. Entries are keyed by level_req,
                // so two entries with the same level_req would make Dictionary.Add throw and abort
                // the rest of the parse.
                actCount = msg.GetShort();
                for (int i = 0; i < actCount; i++)
                {
                    GuildActivityCost cost = new GuildActivityCost();
                    cost.level_req = msg.GetByte();
                    cost.cost_ingot = msg.GetShort();
                    cost.cost_contribution = msg.GetInt();
                    costs.Add(cost.level_req, cost);
                }
				
				#region 职务数据
				short dutyCount				= msg.GetShort();
				for(int i=0;i<dutyCount;i++)
				{
					byte duty_id		= msg.GetByte();
					string duty_name	= msg.GetString();
					short alive_day		= msg.GetShort();
					
					// Duties are upserted by id, so a later entry with the same id wins. Ids the
					// server stops sending keep their old entry until Reset.
					if(!guildDutyDictionary.ContainsKey(duty_id))
					{
						guildDutyDictionary.Add(duty_id,new GuildDuty{
					                                                   duty_id 		= duty_id      ,
					                                                   duty_name 	= duty_name    ,
					                                                   alive_day 	= alive_day     }); 				
					}
					else
						guildDutyDictionary[duty_id]	= new GuildDuty{
					                                                   duty_id 		= duty_id      ,
					                                                   duty_name 	= duty_name    ,
					                                                   alive_day 	= alive_day     };
				}
				#endregion
				
				// The item needed to launch a territory raid is held in a static on GuildDemesne.
				// LaunchGuildDemesneWar checks the bag count of this id and quotes its name in
				// tips.
				GuildDemesne.rob_require_prop = new GuildDemesne.DemsesnePropProfit()
                { 
                    id          = msg.GetInt(),
                    name        = msg.GetString(),
                    quality     = msg.GetByte(),
                };
				// The territory list is rebuilt here, so ownership and battle state from
				// GetDemesneData must be fetched again after this reply.
				all_guild_demesnes.Clear(); 
				short demesneCount			= msg.GetShort();
				for(int i=0;i<demesneCount;i++)
				{
					GuildDemesne demesne    = new GuildDemesne();
					demesne.id              = msg.GetInt();
					demesne.name            = msg.GetString();
					demesne.icon_file       = msg.GetString();
					demesne.desc            = msg.GetString();
					demesne.level           = msg.GetShort();
					demesne.require_level   = msg.GetShort();
					demesne.rob_profit_rate = msg.GetFloat();
					demesne.fight_time_limit = msg.GetInt();
					demesne.fight_player_limit = msg.GetByte();
					demesne.biding_base_gold = msg.GetInt();
					demesne.biding_add_gold  = msg.GetInt();

					// count is reused for three length-prefixed lists in a fixed order: guild
					// value profits, member value profits, then member item profits.
					short count = msg.GetShort();
					demesne.guild_profit    = new List<GuildDemesne.DemsesneValueProfit>();
					for(int j=0;j<count;j++)
					{
                        GuildDemesne.DemsesneValueProfit profit = new GuildDemesne.DemsesneValueProfit();
                        profit.value_type = msg.GetByte();
                        profit.value_count = msg.GetInt();
                        demesne.guild_profit.Add(profit);
					}

					count = msg.GetShort();
                    demesne.member_value_profit = new List<GuildDemesne.DemsesneValueProfit>();
					for (int j = 0; j < count; j++)
					{
                        GuildDemesne.DemsesneValueProfit profit = new GuildDemesne.DemsesneValueProfit();
                        profit.value_type = msg.GetByte();
                        profit.value_count = msg.GetInt();
                        demesne.member_value_profit.Add(profit);
					}

					count = msg.GetShort();
                    demesne.member_props_profit = new List<GuildDemesne.DemsesnePropProfit>();
					for (int j = 0; j < count; j++)
					{
                        GuildDemesne.DemsesnePropProfit profit = new GuildDemesne.DemsesnePropProfit();
                        profit.id = msg.GetInt();
                        profit.name = msg.GetString();
                        profit.quality = msg.GetByte();
                        profit.count = msg.GetShort();
                        demesne.member_props_profit.Add(profit);
					}

					all_guild_demesnes.Add(demesne);
				}
                // Sorts in ascending id order, so ids 12, 3, 7 become 3, 7, 12. Lookups elsewhere
                // still use Find by id.
                all_guild_demesnes.Sort((GuildDemesne item1, GuildDemesne item2) =>
                {
                    return item1.id.CompareTo(item2.id);
                });
				// Set only after the whole record has parsed. If a read fails midway, the flag
				// stays false and create, join and invest stay blocked.
				isGotBaseParams = true;
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团参数失败", Color.red));
				break;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团参数失败,服务器错误", Color.red));
				break;
			}
		}
	}
	#endregion

	#region 创建军团
	/// <summary>
	/// The request checks run in this order, and the first failure shows a tip and returns: params
	/// loaded, not already in a guild, enough gold, enough level, and a name that passes
	/// Utils.CheckRoleName. The office requirement is left to the server (reply -8). Only the guild
	/// name goes on the wire.
	/// </summary>
	public static void CreateGuild(bool isReq, string name, Message msg = null)
	{
		if(isReq)
		{
			if (!isGotBaseParams)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "尚未获取军团创建条件,无法创建", Color.red));
				return;
			}
			
			if(playerGuild.guildID != -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前已有军团,无法创建", Color.red));
				return;
			}
			if (PlayerManager.player.iGold < createGuildGoldReq)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的金币不足,无法创建", Color.red));
				return;
			}
			if (PlayerManager.player.iLevel < createGuildLvReq)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, string.Format("您的等级不足{0}级,无法创建",createGuildLvReq), Color.red));
				return;
			}

			if(!Utils.CheckRoleName(name))
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "请输入正确的军团名称", Color.red));
				return;
			}
			msg = new Message(3301);
			msg.PutString(name);
			msg.Send();
		}
		else
		{
			short returnCode 	= msg.GetShort();
			
			switch(returnCode)
			{
			// On success the guild screens close, the cached gold cost is deducted locally, a
			// dialog opens, and own-guild info is requested with -1. playerGuild is filled only
			// when that second reply arrives, so guildID keeps its old value in between.
			case 0:
				CloseAllGuildGUI();		// 关闭一切军团相关界面
				Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -createGuildGoldReq, 1);
				Control.guiManager.OpenGUI(new ShowInfoGUI(true, "创建军团成功,开始您的领导之路吧!", "军团"));
                GetGuildInfo(true, -1, null);
				Statistics.UseCoins("军团-创建军团", 1, "黄金", createGuildGoldReq);
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "创建军团失败", Color.red));
				break;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "创建军团失败,服务器错误", Color.red));
				break;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "创建军团失败,名称不合法", Color.red));
				break;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "创建军团失败,等级不足", Color.red));
				break;
			case -5:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "创建军团失败,黄金不足", Color.red));
				break;
			case -6:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "创建军团失败,您当前已有军团", Color.red));
				break;
			case -7:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "创建军团失败,军团名重复", Color.red));
				break;
			case -8:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "创建军团失败,您的官职未达到要求", Color.red));
				break;	
			}
		}
	}
	#endregion
	
	#region 加入军团
	/// <summary>
	/// Sends an application by guild id after checking: params loaded, a non-negative id, no
	/// current guild, and enough level. A success reply only confirms the application and leaves
	/// playerGuild unchanged. Membership is picked up later by the handlers that request own-guild
	/// info: ApproveNotify, ManageMember's ApproveIn and AnswerInviteNotify.
	/// </summary>
	public static void JoinGuild(bool isReq, int guildID,Message msg = null)
	{
		if(isReq)
		{
			if(!isGotBaseParams)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "尚未获取军团加入条件,无法申请加入", Color.red));
				return;
			}
			if(guildID <= -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "错误的军团,无法申请加入", Color.red));
				return;
			}
			if(playerGuild.guildID != -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前已有军团,无法申请加入", Color.red));
				return;
			}
			if(PlayerManager.player.iLevel < joinGuildLvReq)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前等级不足,无法申请加入", Color.red));
				return;
			}
			
			msg = new Message(3302);
			msg.PutInt(guildID);
			msg.Send();
		}
		else
		{
			short returnCode 	= msg.GetShort();
			switch(returnCode)
			{
			case 0:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "加入申请已提交,请等待军团管理员审批结果"));
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "申请加入军团失败", Color.red));
				break;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "申请加入军团失败,服务器错误", Color.red));
				break;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "申请加入军团失败,目标军团已满", Color.red));
				break;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "申请加入军团失败,您已存在于军团中", Color.red));
				break;
			case -5:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "申请加入军团失败,没有找到该军团", Color.red));
				break;
			case -6:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "申请加入军团失败,对方军团申请名额列表已满", Color.red));
				break;
			case -7:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "申请加入军团失败,您当前等级不足", Color.red));
				break;
			}
		}
	}
	#endregion

	#region  退出军团
	/// <summary>
	/// A player with duty 1 (the value IsLeader tests) cannot quit. The reply names the player who
	/// quit, so the same handler covers both the local player and another member quitting.
	/// </summary>
	public static void QuitGuild(bool isReq, Message msg = null)
	{
		if(isReq)
		{
			if(playerGuild.guildID == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
				return;
			}
			if(playerGuild.playerDuty == 1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您是团长,无法退出军团", Color.red));
				return;
			}
			msg = new Message(3303);
			msg.Send();
		}
		else
		{
			short returnCode 	= msg.GetShort();
			switch(returnCode)
			{
			// Return codes other than -1 and -2 fall through just like 0 and go on to read the
			// player fields.
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "退出军团失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "退出军团失败,服务器错误", Color.red));
				return;
			}
			
			int	playerID		= msg.GetInt();
			string playerName	= msg.GetString();
			// Another member left. The handler announces it in guild chat and, if the member list
			// of the player's guild is loaded, drops that member from it.
			if(playerID != PlayerManager.player.id)
			{
				string messageContent = (ChatMessage.PlayerString(playerID,playerName,-1) + "退出了军团");
				ChatSystemManager.HandleLoaclMessage(messageContent, ChatMessageChannel.EMSGTYPE_GUILD, false);
				
				List<GuildMember> list				= null;
				GuildMember guildMember				= null;
				if(memberCache.ContainsKey(playerGuild.guildID))// 队员列表已存在
				{
					list			= memberCache[playerGuild.guildID];
					guildMember		= list.Find(delegate(GuildMember mem)
					{
						return mem.id == playerID;
					});
				}
				if(guildMember != null)
				{
					list.Remove(guildMember);
				}
			}
			else
			{
                // The local player left. Guild screens close and a dialog is shown, then
                // playerGuild is reset. memberCache and the other guild lists stay as they were.
                CloseAllGuildGUI();
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, ViewBlock.ColorText("您已成功退出军团", CommonText.textColors[3]), "军团通知"));
				playerGuild.Reset();
			}
		}
	}
	#endregion
	
	#region 获取军团详细信息 获取自己所在军团使用-1
	/// <summary>
	/// Pass -1 for the player's own guild. The reply is parsed into a new Guild by GetDataFromMsg.
	/// Only a result whose playerDuty is not 0 becomes playerGuild; a result with playerDuty 0 is
	/// parsed and discarded.
	/// </summary>
	public static void GetGuildInfo(bool isReq, int guildID, Message msg)
	{
		if(isReq)
		{
			msg = new Message(3304);
			msg.PutInt(guildID);
			msg.Send();
		}
		else
		{
			short returnCode 		= msg.GetShort();

			switch(returnCode)
			{
			case 0:
				Guild guild = new Guild(false);
				guild.GetDataFromMsg(msg);
				if(guild.playerDuty != 0)
				{
					playerGuild 			= guild;
					playerGuild.SetSelf(true);		// 玩家自身所属军团标识
					// 加载自己工会数据之后再初始化军团领地数据
					if(!isInitedSelfGuild)
					{
						// The territory fetch runs only on the first successful own-guild load.
						// GetDemesneData marks owned territories by comparing with
						// playerGuild.guildID, so that id must be loaded first.
						GetDemesneData(true,null);
					}
				}
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团信息失败", Color.red));
				break;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团信息失败,服务器错误", Color.red));
				break;
			case -3:
				// Code -3 resets playerGuild. The tip is suppressed on the very first reply, so a
				// guildless player is not told at login.
				if (isInitedSelfGuild)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团,可从军团排行榜中加入或创建军团"));
				}
				playerGuild.Reset();
				break;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团信息失败,不存在的军团", Color.red));
				break;
			}
			// Set for every return code, including errors, so the first-load steps above run at
			// most once until Reset.
			isInitedSelfGuild = true;
		}
	}
	#endregion
	
	#region 获取军团成员
	/// <summary>
	/// -1 resolves to the player's guild, and fails with a tip when there is none. If memberCache
	/// already holds the guild, the call returns without sending; clear the cache to reload.
	/// </summary>
	public static void GetGuildMembers(bool isReq, int guildID, Message msg)
	{
		if(isReq)
		{
			if(guildID == -1)
			{
				if(playerGuild.guildID != -1)
				{
					guildID = playerGuild.guildID;
				}
				else
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
					return;
				}
			}
			
			if(memberCache.ContainsKey(guildID))
			{
				return;
			}
			
			msg = new Message(3312);
			msg.PutInt(guildID);
			msg.Send();
		}
		else
		{
			short returnCode		 = msg.GetShort();

			switch(returnCode)
			{
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取成员失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取成员失败,服务器错误", Color.red));
				return;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取成员失败,您当前没有军团", Color.red));
				playerGuild.Reset();
				return;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取成员失败,没有找到该军团信息", Color.red));
				return;
			}
			// The guild id comes back in the reply, so the list is cached under the guild the
			// server answered for.
			guildID									= msg.GetInt();
			short count								= msg.GetShort();
			List<GuildMember> list					= new List<GuildMember>();
			for(int i=0;i<count;i++)
			{
				GuildMember guildMember 			= new GuildMember();
				guildMember.LoadFromMsg(msg);
				list.Add(guildMember);
			}
			
			// Sorted once here. Members appended later by ManageMember or ApproveNotify are not
			// re-sorted.
			list.Sort(CompareGuildMember);

			// 如果队员列表已存在
			if (memberCache.ContainsKey(guildID))
			{
				// An existing list for the guild is freed, cleared and removed before the new one
				// is added, so earlier references to the old list see it empty.
				foreach(GuildMember mem in memberCache[guildID])
				{
					mem.Free();
				}
				memberCache[guildID].Clear();
				memberCache.Remove(guildID);
			}
			memberCache.Add(guildID, list);
		}
	}
	
	/// <summary>
	/// Sorts by descending is_online first, then by ascending duty. Take an online duty-4 member,
	/// an offline duty-1 member and an online duty-2 member: the online ones come first, duty 2
	/// then duty 4, and the offline duty-1 member comes last. This holds provided online compares
	/// greater than offline.
	/// </summary>
	private static int CompareGuildMember(GuildMember member1, GuildMember member2)
	{
		int sortBase 	= member2.is_online.CompareTo(member1.is_online);

		if(sortBase != 0)
		{
			return sortBase;
		}
		return member1.duty.CompareTo(member2.duty);
	}
	#endregion
	
	#region 改变工会信息
	/// <summary>
	/// Managers only (IsManager: duty 1 or 2). On success, the notice kept locally is the string
	/// the server returns, read after the tip.
	/// </summary>
	public static void ChangeGuildInfo(bool isReq, string info, Message msg)
	{
		if(isReq)
		{
			if(playerGuild.guildID == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团,无法修改", Color.red));
				return;
			}
			if(!IsManager)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不够,无法修改", Color.red));
				return;
			}
			msg = new Message(3305);
			msg.PutString(info);
			msg.Send();
			MessageHandler.EnableSendingStatus(13305);
		}
		else
		{
			short returnCode		= msg.GetShort();
			
			switch(returnCode)
			{
			case 0:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "修改成功"));
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "修改军团公告失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "修改军团公告失败,服务器错误", Color.red));
				return;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "修改军团公告失败,您当前没有军团", Color.red));
				playerGuild.Reset();
				return;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "修改军团公告失败,您的权限不够", Color.red));
				return;
			}
			// The notice is taken from the reply rather than the info argument, because the reply
			// side has only the message.
			playerGuild.guildNotice = msg.GetString();
		}
	}
	#endregion
	
	#region 管理成员
	/// <summary>
	/// On the request side, ManagePermission decides whether the player's duty may perform op_type.
	/// For TransferLeader, the target must have duty 2 or lower in the cached member list. If the
	/// list or the target is not cached, the request goes out without that check and only the
	/// server can refuse it.
	/// </summary>
	public static void ManageMember(bool isReq,byte op_type,int op_player,Message msg = null)
	{
		if(isReq)
		{
			if(playerGuild.guildID == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
				return;
			}
			if(!ManagePermission(op_type,playerGuild.playerDuty))
			{
			   Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不够", Color.red));
				return;
			}
			
			if(op_type == (byte)GuildRelated.ManageOpType.TransferLeader)
			{
				// 传位目标必须是副团长
				List<GuildMember>	list			= null;
				GuildMember guildMember 			= null;
				if(memberCache.ContainsKey(playerGuild.guildID))
				{
					list = memberCache[playerGuild.guildID];
					guildMember	= list.Find(delegate(GuildMember mem){
						return mem.id == op_player;
					});
				}
				if(guildMember != null)
				{
					if(guildMember.duty > 2)
					{
						Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您只能将团长位置传给副团长级别的成员", Color.red));
						return;
					}
				}
				
			}
			
			msg = new Message(3306);
			msg.PutByte(op_type);
			msg.PutInt(op_player);
			msg.Send();
			MessageHandler.EnableSendingStatus(13306);
		}
		else
		{
			// Every reply carries op_type, dealer and target before any branch, so the header is
			// read for all codes. The cache lookups run before the switch so the stale-target
			// codes can prune entries.
			short returnCode		= msg.GetShort();
			op_type					= msg.GetByte();
			int dealerID			= msg.GetInt();
			string dealerName		= msg.GetString();
			int playerID			= msg.GetInt();
			string playerName		= msg.GetString();
			
			List<GuildMember>	list	= null;
			GuildMember guildMember	= null;
			Approver approver		= null;
			if(memberCache.ContainsKey(playerGuild.guildID))
			{
				list		= memberCache[playerGuild.guildID];
				guildMember	= list.Find(delegate(GuildMember mem){
					return mem.id == playerID;
				});
			}
			approver		= approverList.Find(delegate(Approver apr){
				return apr.id == playerID;
			});
			
			switch(returnCode)
			{
			case 0:
				// 成功
                if (dealerID == PlayerManager.player.id)
                {
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "操作成功"));
				}
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "成员操作失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "成员操作失败,服务器错误", Color.red));
				return;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足", Color.red));
				return;
			case -4:
				// Codes -4 and -10 mean the applicant is gone or already a member, so the local
				// approver entry is reset and removed. Code -7 drops the cached member in the same
				// way.
				if(approver != null)
				{
					approver.Reset();
					approverList.Remove(approver);
				}
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "审批目标不存在", Color.red));
				return;
			case -5:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团人数已满", Color.red));
				return;
			case -6:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "该职位已达人数上限", Color.red));
				return;
			case -7:
				if(guildMember != null)
				{
					guildMember.Reset();
					list.Remove(guildMember);
				}
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "没有找到目标成员", Color.red));
				return;
			case -8:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法免除职位", Color.red));
				return;
			case -9:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法开除副团长级别", Color.red));
				return;
			case -10:
				if(approver != null)
				{
					approver.Reset();
					approverList.Remove(approver);
				}
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "角色已存在与军团之中", Color.red));
				return;
			case -11:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "团长禅让只能传位给副团长级别", Color.red));
				return;
			case -13:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, string.Format("官职必须达到{0}及以上级别的角色方能担任团长", CreateGuildOfficeReq), Color.red));
				return;
			}

            // The chat line shows the player's own side as 您 instead of a player link.
            string clientPlayer = dealerID == PlayerManager.player.id ? "您" : ChatMessage.PlayerString(dealerID, dealerName);
            // The target's name comes from the cached approver first, then the cached member, then
            // the name in the reply.
            string dstPlayer    = playerID == PlayerManager.player.id ? "您" : ChatMessage.PlayerString(playerID, approver != null ? approver.name : guildMember != null ? guildMember.name : playerName);
			string msgTipsStr	= string.Empty;
			switch(op_type)
			{
			case (byte)GuildRelated.ManageOpType.Promotion:
				msgTipsStr	= string.Format("{0}提升了{1}的军团职位!",clientPlayer,dstPlayer);
				ChatSystemManager.HandleLoaclMessage(msgTipsStr, ChatMessageChannel.EMSGTYPE_GUILD, false);
				break;
			case (byte)GuildRelated.ManageOpType.Demotion:
				msgTipsStr	= string.Format("{0}免除了{1}的军团职位!",clientPlayer,dstPlayer);
				ChatSystemManager.HandleLoaclMessage(msgTipsStr, ChatMessageChannel.EMSGTYPE_GUILD, false);
				break;
			case (byte)GuildRelated.ManageOpType.Expulsion:
				msgTipsStr	= string.Format("{0}将{1}请出了军团!",clientPlayer,dstPlayer);
				ChatSystemManager.HandleLoaclMessage(msgTipsStr, ChatMessageChannel.EMSGTYPE_GUILD, false);
				break;
			case (byte)GuildRelated.ManageOpType.ApproveIn:
				msgTipsStr	= string.Format("{0}同意了{1}的加入请求,{1}加入了军团!",clientPlayer,dstPlayer);
				ChatSystemManager.HandleLoaclMessage(msgTipsStr, ChatMessageChannel.EMSGTYPE_GUILD, false);
				break;
			case (byte)GuildRelated.ManageOpType.Reject:
				msgTipsStr	= string.Format("{0}拒绝了{1}的加入请求!",clientPlayer,dstPlayer);
				ChatSystemManager.HandleLoaclMessage(msgTipsStr, ChatMessageChannel.EMSGTYPE_GUILD, false);
				break;
			case (byte)GuildRelated.ManageOpType.ClearApprovers:
				msgTipsStr	= string.Format("{0}清空了加入军团申请列表!",clientPlayer);
				ChatSystemManager.HandleLoaclMessage(msgTipsStr, ChatMessageChannel.EMSGTYPE_GUILD, false);
				break;
			case (byte)GuildRelated.ManageOpType.TransferLeader:
				msgTipsStr	= string.Format("{0}将团长职位传给了{1},{1}现在是团长了!",clientPlayer,dstPlayer);
				ChatSystemManager.HandleLoaclMessage(msgTipsStr, ChatMessageChannel.EMSGTYPE_GUILD, false);
				break;
			}
			
			// Cache updates write fixed duties, not values from the reply. Promotion writes 2 and
			// Demotion writes 4, to the cached member and, when the target is the player, to
			// playerGuild.playerDuty.
			switch(op_type)
			{
			case (byte)GuildRelated.ManageOpType.Promotion:
				if(guildMember != null)
				{
					guildMember.duty	= 2;
				}
				if(playerID == PlayerManager.player.id)
				{
					playerGuild.playerDuty = 2;
				}
				break;
			case (byte)GuildRelated.ManageOpType.Demotion:
				if(guildMember != null)
				{
					guildMember.duty	= 4;
				}
				if(playerID == PlayerManager.player.id)
				{
					playerGuild.playerDuty = 4;
				}
				break;
			case (byte)GuildRelated.ManageOpType.Expulsion:
				if(guildMember != null)
				{
					list.Remove(guildMember);
				}
				
				// An expelled local player gets the guild screens closed and a dialog naming the
				// dealer, then playerGuild is reset.
				if(playerID == PlayerManager.player.id)
				{
                    CloseAllGuildGUI();
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, ViewBlock.ColorText(dealerName, CommonText.textColors[0]) + ViewBlock.ColorText(string.Format("将{0}请出了军团!", dstPlayer), CommonText.textColors[3]), "军团通知"));
					playerGuild.Reset();
				}
				break;
			case (byte)GuildRelated.ManageOpType.ApproveIn:
				// ApproveIn builds the new member from the reply's id and name. When a cached
				// approver exists, it copies icon, vip and level from it. The member is appended
				// to the loaded list without re-sorting. If the new member is the player,
				// own-guild info is requested to fill playerGuild.
				guildMember 		= new GuildMember();
				guildMember.duty	= 5;			// 申请成功的成员职务类型为新成员
				guildMember.id		= playerID;
				guildMember.name	= playerName;
				if(approver != null)
				{
					guildMember.icon_file	= approver.icon_file;
					guildMember.vip_level	= approver.vip_level;
					guildMember.level		= approver.level;
					approver.Reset();
					approverList.Remove(approver);
				}
				if(list != null)
				{
					list.Add(guildMember);
				}
				if(playerID == PlayerManager.player.id)
				{
                    GetGuildInfo(true, -1, null);
				}
				break;
			case (byte)GuildRelated.ManageOpType.Reject:
				if(approver != null)
				{
					approverList.Remove(approver);
				}
				break;
			case (byte)GuildRelated.ManageOpType.ClearApprovers:
				approverList.Clear();
				break;
			// TransferLeader: the old leader, found by playerGuild.leaderID, becomes duty 2 and
			// the target becomes duty 1. The guild's leader id, icon, level, vip and name are
			// copied from the target's cached entry. The player's own duty then follows the roles:
			// 1 if the player is the target, 2 if the player is the dealer.
			case (byte)GuildRelated.ManageOpType.TransferLeader:
				if(guildMember != null)
				{
					// list cannot be null here, because guildMember was found in it.
					GuildMember leaderMember	= list.Find(delegate(GuildMember m) {
						return m.id == playerGuild.leaderID;
					});
					if(leaderMember != null)
					{
						leaderMember.duty		= 2;
					}
					guildMember.duty			= 1;
					playerGuild.leaderID		= guildMember.id;
					playerGuild.ChangeLeaderIcon(guildMember.icon_file);
					playerGuild.leaderLevel		= guildMember.level;
					playerGuild.leaderVip		= guildMember.vip_level;
					playerGuild.leaderName		= guildMember.name;
				}
				if(playerID == PlayerManager.player.id)
				{
					playerGuild.playerDuty = 1;
				}
				if(dealerID == PlayerManager.player.id)
				{
					playerGuild.playerDuty = 2;
				}
				break;
			}
		}
	}
	#endregion
	
	#region  设置成员职位
	/// <summary>
	/// Negative player ids return silently. The duty id must exist in guildDutyDictionary, and only
	/// managers may send. The success reply names dealer and target, so whoever receives it updates
	/// the cached member and, if targeted, their own duty.
	/// </summary>
	public static void SetMemberDuty(bool isReq, int player_id, byte duty_id, Message msg)
	{
		if(isReq)
		{
			if(player_id < 0)
			{
				return;
			}
			if(!guildDutyDictionary.ContainsKey(duty_id))
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您操作的职位不存在", Color.red));
				return;
			}
			if(playerGuild.guildID == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
				return;
			}
			if(!IsManager)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不够", Color.red));
				return;
			}
			
			msg = new Message(3349);
			msg.PutInt(player_id);
			msg.PutByte(duty_id);
			msg.Send();
		}
		else
		{
			short returnCode			= msg.GetShort();
			switch(returnCode)
			{
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "设置成员职位失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "设置成员职位失败,服务器错误", Color.red));
				return;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "设置成员职位失败,当前成员不存在", Color.red));
				return;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "设置成员职位失败,您的权限不足", Color.red));
				return;
			case -5:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "设置成员职位失败,当前职位人数已达上限", Color.red));
				return;
			case -6:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "设置成员职位失败,不存在的职位", Color.red));
				return;
			}

			// These fields come only with a success. The duty id read here is the server's and
			// overwrites the argument.
			int			dealer_id			= msg.GetInt();
			string		dealer_name			= msg.GetString();
			player_id			            = msg.GetInt();
			string		playerName			= msg.GetString();
			duty_id								= msg.GetByte();
			
			if(dealer_id == PlayerManager.player.id)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "设置成员职位成功"));
			}
			
			List<GuildMember> list      = null;
			GuildMember guildMember		= null;
			if(memberCache.ContainsKey(playerGuild.guildID))
			{
				list                    = memberCache[playerGuild.guildID];
				guildMember             = list.Find(delegate(GuildMember mem)
				{
					return mem.id == player_id;
				});
			}	
		
			if(guildMember != null)
			{
				guildMember.duty		= duty_id;
			}
			if(player_id == PlayerManager.player.id)
			{
				PlayerGuild.playerDuty	= duty_id;
			}
			
            string clientPlayer = dealer_id == PlayerManager.player.id ? "您" : ChatMessage.PlayerString(dealer_id, dealer_name);
            string dstPlayer    = player_id == PlayerManager.player.id ? "您" : ChatMessage.PlayerString(player_id, playerName);
			// The chat notice needs the server-defined duty name, so it is posted only when the
			// duty id is known.
			if(guildDutyDictionary.ContainsKey(duty_id))
			{
				string useSysValue 	= string.Format("{0}调整了{1}的职位,{1}现在是[{2}]",clientPlayer,dstPlayer,guildDutyDictionary[duty_id].duty_name);
				ChatSystemManager.HandleLoaclMessage(useSysValue, ChatMessageChannel.EMSGTYPE_GUILD, (byte)0);
			}
		}
	}
	#endregion

    /// <summary>
    /// Notification about a join application. Return code 0 posts an acceptance line and requests
    /// own-guild info to fill playerGuild; any other code posts a refusal line. Both lines link the
    /// player named by playerID and playerName.
    /// </summary>
    public static void ApproveNotify(Message msg)
    {
        short return_code = msg.GetShort();
        int guild_id = msg.GetInt();
        string guildName = msg.GetString();
        int playerID = msg.GetInt();
        string playerName = msg.GetString();
        string string_player_name = ChatMessage.PlayerString(playerID, playerName);
        if (return_code == 0)
        {
            ChatSystemManager.HandleLoaclMessage(String.Format("{0}同意您加入军团[{1}]", string_player_name, guildName), ChatMessageChannel.EMSGTYPE_GUILD, false);
            GetGuildInfo(true, -1, null);
        }
        else
        {
            ChatSystemManager.HandleLoaclMessage(String.Format("{0}拒绝您加入军团[{1}]", string_player_name, guildName), ChatMessageChannel.EMSGTYPE_GUILD, false);
        }
        GuildMember guildMember = new GuildMember();
        guildMember.duty = 5;
        guildMember.id = playerID;
        guildMember.name = playerName;
        List<GuildMember> member_list = null;
        if (memberCache.ContainsKey(guild_id))
        {
            member_list = memberCache[guild_id];
        }
        if (member_list != null)
            member_list.Add(guildMember);
    }

	#region 邀请玩家
	/// <summary>
	/// Remembers the answer last sent by AnswerInvite, because the reply does not echo it. The
	/// reply shows the joined tip only when this is 0.
	/// </summary>
	private static short inviteAnswer = -1;		// 最近一次回应邀请的答复
	/// <summary>
	/// Managers only. The player cannot invite themselves, matched by id or by name. The reply only
	/// shows tips; a success changes nothing locally.
	/// </summary>
	public static void InvitePlayer(bool isReq, int playerID, string playerName, Message msg)
	{
		if(isReq)
		{
			if(playerGuild.guildID == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有有军团", Color.red));
				return;
			}
			if(!IsManager)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不够", Color.red));
				return;
			}
			if(playerID == PlayerManager.player.id || playerName == PlayerManager.player.strName)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您不能邀请自己", Color.red));
				return;
			}
			
			msg = new Message(3308);
			msg.PutInt(playerID);
			msg.PutString(playerName);
			msg.Send();
		}
		else
		{
			short returnCode 	= msg.GetShort();
			playerID			= msg.GetInt();
			playerName			= msg.GetString();
			
			switch(returnCode)
			{
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "邀请失败", Color.red));
				break;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "邀请失败,服务器错误", Color.red));
				break;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团,邀请失败", Color.red));
				playerGuild.Reset();
				break;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不够,无法邀请加入", Color.red));
				break;
			case -5:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团人数已达上限,无法邀请加入", Color.red));
				break;
			case -6:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "对方已归属其他军团,无法邀请加入", Color.red));
				break;
			case -7:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "对方目前不在线,无法邀请加入", Color.red));
				break;
			case -8:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "错误的玩家,无法邀请加入", Color.red));
				break;
			case -9:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "对方等级不足,无法邀请加入", Color.red));
				break;
			}
		}
	}
	
	/// <summary>
	/// An incoming invitation opens a 30-second yes/no question. Its event object carries the guild
	/// and inviter ids needed for the answer.
	/// </summary>
	public static void InvitedNotify(Message msg)
	{
		int inviterID		= msg.GetInt();
		string inviterName	= msg.GetString();
		int guildID			= msg.GetInt();
		string guildName	= msg.GetString();
 
		InvitedAnswerEvent iae  = new InvitedAnswerEvent(guildID, inviterID);
        Control.guiManager.OpenGUI(new QuestionGUI(string.Format("{0} 邀请您加入军团{1},是否同意加入?", ViewBlock.ColorText(inviterName, CommonText.textColors[0]), ViewBlock.ColorText(guildName, CommonText.textColors[3]))
            , "邀请通知", "同意", "拒绝", iae, null, 30f));
	}
	
	/// <summary>
	/// Refused locally when the player already has a guild. The answer is stored in inviteAnswer
	/// right after sending, for the reply to read.
	/// </summary>
	public static void AnswerInvite(bool isReq, int guildID, int inviterID, short answer, Message msg = null)
	{
		if(isReq)
		{
			if(playerGuild.guildID != -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前已有军团", Color.red));
				return;
			}
			msg = new Message(3310);
			msg.PutInt(guildID);
			msg.PutInt(inviterID);
			msg.PutShort(answer);	// 0:同意  -1:拒绝
			msg.Send();
			inviteAnswer = answer;
		}
		else
		{
			short returnCode 	= msg.GetShort();
			guildID				= msg.GetInt();
			string guildName	= msg.GetString();

			switch(returnCode)
			{
			case 0:
                if(inviteAnswer == 0)
				    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您加入了"+guildName));
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "回应失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "回应失败,服务器错误", Color.red));
				return;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "回应失败,对方军团已满", Color.red));
				return;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "回应失败,超时操作", Color.red));
				return;
			case -5:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "回应失败,已存在于军团之中", Color.red));
				return;
			}
		}
	}

    // 回应邀请消息广播
    public static void AnswerInviteNotify(Message msg)
    {
        // Handles the notice sent when an invitee answers. It builds the answer line with 您 in
        // place of the local player and adds the join suffix only on code 0. When the local player
        // is the one who accepted, it also requests own-guild info to fill playerGuild.
        short return_code = msg.GetShort();
        int inviterID = msg.GetInt();
        string inviterName = msg.GetString();
        int answererID = msg.GetInt();
        string answererName = msg.GetString();
        string string_answer = return_code == 0 ? "同意了" : "拒绝了";
        string string_inviter = ChatMessage.PlayerString(inviterID, inviterName);
        string string_answerer = ChatMessage.PlayerString(answererID, answererName);
        string string_join = return_code == 0 ? ",加入了军团" : string.Empty;
        if (answererID == PlayerManager.player.id)
        {
            string_answerer = "您";
            if (return_code == 0)
                GetGuildInfo(true, -1, null);
        }
        if (inviterID == PlayerManager.player.id)
        {
            string_inviter = "您";
        }
        ChatSystemManager.HandleLoaclMessage(String.Format("{0}{1}{2}的邀请{3}!", string_answerer, string_answer, string_inviter, string_join), ChatMessageChannel.EMSGTYPE_GUILD, false);
    }
	#endregion	

	#region 申请者列表
	/// <summary>
	/// Managers only. A success reply replaces approverList with the server's entries.
	/// </summary>
	public static void GetGuildApprovers(bool isReq, Message msg = null)
	{
		if(isReq)
		{
			if(playerGuild.guildID == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
				return;
			}
			if(!IsManager)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足", Color.red));
				return;
			}
			msg = new Message(3313);
			msg.Send();
		}
		else
		{
			short returnCode 	= msg.GetShort();
			switch(returnCode)
			{
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取申请人失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取申请人失败,服务器错误", Color.red));
				return;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取申请人失败,您当前没有军团", Color.red));
				playerGuild.Reset();
				return;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取申请人失败,您的权限不足", Color.red));
				return;
			}
			short count				= msg.GetShort();
			// The list is cleared only on success and after the count is read, so a failed reply
			// keeps the old applicants.
			approverList.Clear();
			for(int i=0;i<count;i++)
			{
				Approver approver	= new Approver();
				approver.LoadFromMsg(msg);
				approverList.Add(approver);
			}
		}
	}
	#endregion
	
	#region 获取军团排行
	/// <summary>
	/// Returns without sending while guildLevelRank is non-empty, so the ranking loads once until
	/// ClearGuildLevelRank or Reset.
	/// </summary>
	public static void GetGuildRank(bool isReq,Message msg = null)
	{
		if(isReq)
		{
            if (guildLevelRank.Count > 0)
            {
                return;
            }
			msg = new Message(3314);
			msg.Send();
		}
		else
		{
			short returnCode		= msg.GetShort();
			switch(returnCode)
			{
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团排行失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团排行失败,服务器错误", Color.red));
				return;
			}
            // On success the ranking is replaced in full, in the server's order.
            guildLevelRank.Clear();
			short count				= msg.GetShort();
			for(int i=0;i<count;i++)
			{
                GuildRankItem item;
                item = new GuildRankItem();
				item.guild_id		= msg.GetInt();
				item.guild_name		= msg.GetString();
				item.guild_level	= msg.GetShort();
				item.leader_id		= msg.GetInt();
				item.leader_name	= msg.GetString();
				item.member_num		= msg.GetInt();
				item.member_limit	= msg.GetInt();
				// Rank is the 1-based position in the reply, so a guild at index 2 gets guildRank
				// 3. If the player's guild is not listed, guildRank keeps its earlier value.
				if(item.guild_id == PlayerGuild.guildID)
				    PlayerGuild.guildRank = i + 1;
                guildLevelRank.Add(item);
			}
		}
	}
	
	#endregion
	
	#region  军团俸禄查询
	/// <summary>
	/// No local checks on request. Any reply other than -1 creates a new Reward holding iFlag and
	/// the day's gold salary, and switches on the jiangli twinkle in FightGUI.
	/// </summary>
	public static void InitGuildSalary(bool isReq,Message msg)
	{
		if(isReq)
		{
			msg 		= new Message(3315);
			msg.Send();
		}
		else
		{
			short returnCode	= msg.GetShort();
			switch(returnCode)
			{
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团今日俸禄数据失败", Color.red));
				return;
			}
			// A new Reward replaces any earlier one, so the iFlag from the latest reply decides
			// what PickGuildSalary allows.
			guildSalary			= new Reward();
			guildSalary.iFlag	= msg.GetByte();
			int salary			= msg.GetInt();
			guildSalary.SetValue((byte)PlayerManager.EnumPlayerValue.Huangjin, salary);
            Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, true, 1);
		}
	}
	#endregion
		
	#region 领取军团俸禄
	/// <summary>
	/// Needs a guild, a loaded salary and iFlag 1. On success the cached Reward credits the player
	/// and the amount goes to system chat. The reward screen animates if it is open, iFlag drops to
	/// 0 so a second pick is refused locally, and the twinkle is switched off.
	/// </summary>
	public static void PickGuildSalary(bool isReq, Message msg)
	{
		if(isReq)
		{
			if(playerGuild.guildID == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
				return;
			}
			if(guildSalary == null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有俸禄", Color.red));
				return;
			}
			if(guildSalary.iFlag != 1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您今日军团俸禄已领取", Color.red));
				return;
			}
			msg						 = new Message(3316);
			msg.Send();
		}
		else
		{
			short returnCode		 = msg.GetShort();
			switch(returnCode)
			{
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取俸禄失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取俸禄失败,服务器错误", Color.red));
				return;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取俸禄失败,您今日已领取俸禄", Color.red));
				return;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取俸禄失败,您当前没有俸禄", Color.red));
				return;
			}
			// The cached Reward is what gets credited; the success reply holds only the code.
			guildSalary.AddValueToPlayer(0, "军团俸禄>黄金");
            string resultGuildSalary = guildSalary.TipsForOneLine();
            ChatSystemManager.HandleLoaclMessage("获得军团俸禄：" + resultGuildSalary, ChatMessageChannel.EMSGTYPE_SYSTEM, false);
            RewardMainGUI rewardGUI = (RewardMainGUI)Control.guiManager.FindGUI(751);
            if (rewardGUI != null)
                rewardGUI.FlyGetReward();
			guildSalary.iFlag	= 0;
            Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, false, 1);
            Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
		}
	}
	#endregion
	
	#region 战力 改变军团等级
	/// <summary>
	/// upgreade_type 1 sends material toward guild level and 2 toward guild soul, and prop_guid
	/// names the item. The reply echoes the type and carries the new level values and the player's
	/// contributions.
	/// </summary>
	public static void UpgradeGuild(bool isReq,byte upgreade_type,long prop_guid,Message msg)
	{
		if(isReq)
		{
			if(playerGuild.guildID == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
				return;
			}
			msg = new Message(3317);
			msg.PutByte(upgreade_type);
			msg.PutLong(prop_guid);
			msg.Send();
		}
		else
		{
			short returnCode	= msg.GetShort();
			switch(returnCode)
			{
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "升级失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "升级失败,服务器错误", Color.red));
				return;
			case -3:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "升级失败,材料无法使用", Color.red));
				return;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "升级失败,您当前没有军团", Color.red));
				playerGuild.Reset();
				return;
			case -5:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "升级失败,军团已达到顶级", Color.red));
				return;
			case -6:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "升级失败,没有找到材料", Color.red));
				return;
			}
			upgreade_type			= msg.GetByte();
			// The old contribution and level are saved before the fields are overwritten, so the
			// tip can show the gain. Example: if contribution goes from 120 to 150 and level from
			// 4 to 5, the tip reads +30 and adds the new level and member cap.
			int lastContribution	= 0;
			int lastLevel			= 0;
			switch(upgreade_type)
			{
			case 1:
				// 贡献军团经验
				lastContribution		= playerGuild.playerContribution;
				lastLevel				= playerGuild.guildLevel;
				
				playerGuild.guildLevel	= msg.GetShort();
				playerGuild.guildExp	= msg.GetInt();
				playerGuild.guildExpNext= msg.GetInt();
				
				playerGuild.playerContribution		= msg.GetInt();
				playerGuild.playerContribution_all	= msg.GetInt();

				playerGuild.memberLim	= msg.GetInt();

				string tips1			= String.Format("贡献材料成功,贡献度+{0}",playerGuild.playerContribution - lastContribution);
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, tips1 + (playerGuild.guildLevel - lastLevel > 0 ? string.Format(",军团等级升至{0}级,军团人数上限升至{1}",playerGuild.guildLevel,playerGuild.memberLim) : string.Empty)));
				break;
			case 2:
				// 贡献军团灵气
				lastContribution		= playerGuild.playerContribution;
				lastLevel				= playerGuild.soulLevel;
				
				playerGuild.soulLevel	= msg.GetShort();
				playerGuild.soulExp		= msg.GetInt();
				playerGuild.soulExpNext	= msg.GetInt();
				
				playerGuild.playerContribution = msg.GetInt();
				playerGuild.playerContribution_all	= msg.GetInt();
				
				string tips2			= String.Format("贡献材料成功,贡献度+{0}",playerGuild.playerContribution - lastContribution);
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, tips2 + (playerGuild.soulLevel - lastLevel > 0 ? string.Format(",军团灵气升至{0}级,开启更高级别的军团副本",playerGuild.soulLevel) : string.Empty)));
				break;
			}
		}
	}
	#endregion
	
	#region 投资军团
	/// <summary>
	/// Each currency with an amount above 0 must be covered by the player's balance and adds one
	/// entry. If all three amounts are 0 or less, nothing is sent. The reply lists what was
	/// actually taken, followed by the guild's three fund totals and the player's contributions.
	/// </summary>
	public static void RoutineGuild(bool isReq,int gold,int yingyuanbao,int jinyuanbao,Message msg)
	{
		if(isReq)
		{
            if (!isGotBaseParams)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "尚未获取投资条件,无法投资", Color.red));
                return;
            }
			if(playerGuild.guildID == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
				return;
			}
			short moneyType =0;
			if(gold > 0)
			{
				if(PlayerManager.player.iGold < gold)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的黄金不足", Color.red));
					return;
				}
				moneyType	++;
			}
			if(yingyuanbao > 0)
			{
				if(PlayerManager.player.iYinPiao < yingyuanbao)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的银元宝不足", Color.red));
					return;
				}
				moneyType	++;
			}
			if(jinyuanbao > 0)
			{
				if(PlayerManager.player.iIngot < jinyuanbao)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的金元宝不足", Color.red));
					return;
				}
				moneyType	++;
			}
			if(moneyType == 0)
				return;
			msg = new Message(3318);
			// Wire layout: the entry count, then for each entry a type byte and an int amount.
			// Example: gold 500, silver 0 and ingot 20 give count 2 and the entries (3, 500) and
			// (5, 20).
			msg.PutShort(moneyType);
			
			if(gold > 0)
			{
				msg.PutByte(3);			// 3 黄金 4 银元宝 5 金元宝
				msg.PutInt(gold);
			}
			if(yingyuanbao > 0)
			{
				msg.PutByte(4);
				msg.PutInt(yingyuanbao);
			}
			if(jinyuanbao > 0)
			{
				msg.PutByte(5);
				msg.PutInt(jinyuanbao);
			}
			
			msg.Send();
		}
		else
		{
			short returnCode = msg.GetShort();
			switch(returnCode)
			{
			case 0:
				break;
			case -1:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "投资失败", Color.red));
				return;
			case -2:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "投资失败,服务器错误", Color.red));
				return;
			case -4:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "投资失败,您当前没有军团", Color.red));
				playerGuild.Reset();
				return;
			case -5:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "投资失败,军团资金已达上限", Color.red));
				return;
			case -6:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "投资失败,黄金不足", Color.red));
				return;
			case -7:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "投资失败,银元宝不足", Color.red));
				return;
			case -8:
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "投资失败,金元宝不足", Color.red));
				return;
			}

			// Deductions follow the server's list. Each type byte is cast to EnumPlayerValue and
			// also used as the index into strEnumReward, so the type bytes must match both.
			short moneyType	= msg.GetShort();
			for(short i=0;i<moneyType;i++)
			{
				byte type 	= msg.GetByte();
				int value	= msg.GetInt();
				Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)type, -value, 1);
				Statistics.UseCoins("军团-投资军团", 1, PackageManager.strEnumReward[type], value);
			}
			int lastContribution = playerGuild.playerContribution;
			playerGuild.Gold			= msg.GetInt();
			playerGuild.YinYuanbao		= msg.GetInt();
			playerGuild.JinYuanBao		= msg.GetInt();
			playerGuild.playerContribution	= msg.GetInt();
			playerGuild.playerContribution_all	= msg.GetInt();
			
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "投资成功,贡献度+" + (playerGuild.playerContribution - lastContribution)));
			GuildGUI.ClearRoutineTempData();
		}
	}
	#endregion
	
	#region 军团战旗相关(获取，争夺等)
    // 获取所有战旗数据
    public static void GetGuildFlags(bool isReq, Message msg = null)
    {
        // Needs a guild. A success reply frees and replaces the whole flag list.
        if (isReq)
        {
            if (playerGuild.guildID == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }

            msg = new Message(3334);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取战旗数据失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取战旗数据失败,服务器错误", Color.red));
                    return;
            }
            foreach (GuildFlag gd in guildFlagList)
            {
                gd.Free();
            }
            guildFlagList.Clear();
            short flag_count = msg.GetShort();
            for (int i = 0; i < flag_count; i++)
            {
                GuildFlag flag = new GuildFlag();
                flag.LoadFromMsg(msg);
                guildFlagList.Add(flag);
            }
        }
    }

    /// <summary>
    /// Checks against the cached flag: it must exist, the player must be a manager, the guild's
    /// successful rob count and war win rate must reach the flag's thresholds, and the guild must
    /// not already own it. The reply only shows tips; ownership changes arrive through
    /// ChangeGuildFlag.
    /// </summary>
    public static void GrabGuildFlag(bool isReq, int flagID, Message msg = null)
    {
        if (isReq)
        {
            GuildFlag theFlag = guildFlagList.Find((GuildFlag flag) =>
            {
                return flag.id == flagID;
            });
            if (theFlag == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "没有该战旗数据", Color.red));
                return;
            }
            if (playerGuild.guildID == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            if (!IsManager)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足", Color.red));
                return;
            }
            if (playerGuild.guildrobsucceedCount < theFlag.guild_lueduo_count)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团的领地掠夺次数未达到要求", Color.red));
                return;
            }
            if (playerGuild.GuildWarWinRate < theFlag.guild_war_odds)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团的团战胜率未达到要求", Color.red));
                return;
            }
            if (theFlag.belong_guildID == playerGuild.guildID)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团已拥有该战旗", Color.red));
                return;
            }
            msg = new Message(3335);
            msg.PutInt(flagID);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "夺取战旗成功"));
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "夺取战旗失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "夺取战旗失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "夺取战旗失败,您的权限不足", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "夺取战旗失败,领地掠夺次数未达到要求", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "夺取战旗失败,团战胜率未达到要求", Color.red));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "夺取战旗失败,军团资金不足", Color.red));
                    return;
            }
        }
    }
    // 更换战旗
    public static void ChangeGuildFlag(Message msg)
    {
        // Notice sent after a flag changes hands. Every field is read before the code check, so
        // the record is consumed whatever the code. The chat line is worded for the winning side,
        // the losing side, or neither, and the local flag list is updated in two steps below.
        short return_code = msg.GetShort();
        GuildFlag new_flag = new GuildFlag();
        new_flag.id = msg.GetInt();
        new_flag.name = msg.GetString();
        new_flag.icon_file = msg.GetString();
        int winner_guild_id = msg.GetInt();
        string winnerName  = msg.GetString();
        int grabberID = msg.GetInt();
        string grabberName = msg.GetString();
        int lossGuildID = msg.GetInt();
        string looserName = msg.GetString();
        switch (return_code)
        {
            case 0:
                break;
            case -1:
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "更换战旗失败", Color.red));
                return;
            case -2:
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "更换战旗失败,服务器错误", Color.red));
                return;
        }
        string string_player = String.Empty;
        string string_guild  = String.Empty;
        if (winner_guild_id == playerGuild.guildID)
        {
            string_player = string.Format("贵军团的管理员{0}成功夺取了", ChatMessage.PlayerString(grabberID, grabberName));
            if (lossGuildID >= 0 && looserName.Length > 0)
            {
                string_guild = string.Format("军团[{0}]的", looserName);
            }
            playerGuild.ChangeFlag(new_flag.icon_file);
        }
        if (lossGuildID == playerGuild.guildID)
        {
            string_player = String.Format("军团[{0}]的管理员{1}成功夺取了", winnerName, ChatMessage.PlayerString(grabberID, grabberName));
            string_guild = "贵军团的";
            playerGuild.ChangeFlag(string.Empty);
        }
        ChatSystemManager.HandleLoaclMessage(string.Format("{0}{1}[{2}]战旗", string_player, string_guild, new_flag.name), ChatMessageChannel.EMSGTYPE_GUILD, false);
        // Runs before the new owner is written, so it finds the flag the winning guild held until
        // now and marks it as ownerless.
        GuildFlag last_own_flag = guildFlagList.Find((GuildFlag f) =>
        {
            return f.belong_guildID == winner_guild_id;
        });
        if (last_own_flag != null)
        {
            last_own_flag.belong_guildID = -1;
            last_own_flag.belong_guildName = string.Empty;
            last_own_flag.guild_war_odds = 0f;
        }
        GuildFlag flag = guildFlagList.Find((GuildFlag f) =>
        {
            return f.id == new_flag.id;
        });
        if (flag != null)
        {
            flag.belong_guildID = winner_guild_id;
            flag.belong_guildName = winnerName;
            if (winner_guild_id == playerGuild.guildID)
            {
                flag.guild_war_odds = playerGuild.GuildWarWinRate;
                playerGuild.ChangeFlag(new_flag.icon_file);
                // When the player's guild won, the flag's cost leaves the guild funds according to
                // money_type. For type 4 a shortfall spills into JinYuanBao. Example: YinYuanbao
                // 30 and cost 50 leave Yin at -20, so JinYuanBao drops by 20 and Yin is set to 0.
                switch (flag.money_type)
                {
                    case 3:
                        playerGuild.Gold -= flag.money_count;
                        break;
                    case 4:
                        playerGuild.YinYuanbao -= flag.money_count;
                        if (playerGuild.YinYuanbao < 0)
                        {
                            playerGuild.JinYuanBao += playerGuild.YinYuanbao;
                            playerGuild.YinYuanbao = 0;
                        }
                        break;
                    case 5:
                        playerGuild.JinYuanBao -= flag.money_count;
                        break;
                }
            }
        }
        if (lossGuildID == playerGuild.guildID)
        {
            playerGuild.ChangeFlag(string.Empty);
        }
        if (grabberID == PlayerManager.player.id)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "夺取战旗成功"));
        }
    }
	#endregion

    #region 弹劾团长及状态
    // 强制更换团长
    public static void UsurpLeader(bool isReq,Message msg = null)
    {
        // Request checks: the impeach cost is loaded, the player has a guild, is not already duty
        // 1, IsCanUsurp is true, and iIngot plus iYinPiao covers the cost. The reply names the old
        // leader and the usurper, so every receiver applies the same changes.
        if (isReq)
        {
            if (usurpLeaderYuanbao == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "尚未获取弹劾条件,无法弹劾", Color.red));
                return;
            }
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }


            if (playerGuild.playerDuty == 1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前已是团长", Color.red));
                return;
            }
            if (!IsCanUsurp)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "团长不满足被弹劾条件", Color.red));
                return;
            }
            // Both ingot kinds count toward the check, so 30 iIngot plus 40 iYinPiao covers a cost
            // of 70.
            if (PlayerManager.player.iIngot + PlayerManager.player.iYinPiao < usurpLeaderYuanbao)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "你的元宝不足", Color.red));
                return;
            }
            msg = new Message(3337);
            msg.Send();
        }
        else
        {
            short returnCode = msg.GetShort();
            switch (returnCode)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "弹劾失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "弹劾失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "弹劾失败,不能弹劾团长", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "弹劾失败,您当前元宝不足", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "弹劾失败,错误的角色", Color.red));
                    return;
            }

            int returnLeaderID = msg.GetInt();
            string leaderName = msg.GetString();
            int usurper_id = msg.GetInt();
            string usurper_name = msg.GetString();
            leaderName = ChatMessage.PlayerString(returnLeaderID, leaderName);
            usurper_name = ChatMessage.PlayerString(usurper_id, usurper_name);
            if(PlayerManager.player.id == returnLeaderID)
            {
                leaderName = "您";
            }

            // For the usurper, the cached cost is deducted locally from YinYuanBao and logged, and
            // playerDuty becomes 1.
            if(PlayerManager.player.id == usurper_id)
            {
                usurper_name = "您";
                playerGuild.playerDuty = 1;
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao,-usurpLeaderYuanbao, 1);
                Statistics.UseCoins("军团-弹劾", 1, PackageManager.strEnumReward[4], usurpLeaderYuanbao);
                Control.guiManager.OpenGUI(new ShowInfoGUI(true, "您弹劾成功,开始您的领导之路吧!", "军团"));
            }
            GuildMember leaderMember = null;
            if(memberCache.ContainsKey(playerGuild.guildID))
            {
                leaderMember = memberCache[playerGuild.guildID].Find( (GuildMember member) =>
                {
                    return member.id == returnLeaderID;
                });
            }
            // In the cached list the old leader drops to duty 3 and the usurper rises to 1, and
            // the guild's leader fields are copied from the usurper's cached entry. With no cached
            // list, only the chat line appears.
            if (leaderMember != null)
                leaderMember.duty = 3;
            GuildMember usurperMember = null;
            if (memberCache.ContainsKey(playerGuild.guildID))
            {
                usurperMember = memberCache[playerGuild.guildID].Find((GuildMember member) =>
                {
                    return member.id == usurper_id;
                });
            }
            if(usurperMember != null)
            {
                usurperMember.duty = 1;
                playerGuild.leaderID = usurperMember.id;
                playerGuild.ChangeLeaderIcon(usurperMember.icon_file);
                playerGuild.leaderLevel = usurperMember.level;
                playerGuild.leaderVip = usurperMember.vip_level;
                playerGuild.leaderName = usurperMember.name;
            }
            string string_tip = String.Format("{0}被{1}弹劾,{1}现在是团长", leaderName, usurper_name);
            ChatSystemManager.HandleLoaclMessage(string_tip, ChatMessageChannel.EMSGTYPE_GUILD, false);
        }
    }
    #endregion

    #region 军团活动挑战
    
    // 获取状态
    public static void GetActivityStates(bool isReq, Message msg)
    {
        // Needs a guild and a loaded activity list. The reply gives the state, remaining count and
        // buyable count per activity id. Unknown ids are read and skipped, and state 0 clears the
        // activity's battle data.
        if(isReq)
        {
            if(!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            if(guildActivityList.Count < 1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "当前没有可进行的活动"));                
                return;
            }
            msg = new Message(3319);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch(return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取活动数据失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取活动数据失败,服务器错误", Color.red));
                    return;
            }
            short active_count = msg.GetShort();
            for (int i = 0; i < active_count; i++)
            {
                byte activity_id = msg.GetByte();
                byte state = msg.GetByte();
                int remain_count = msg.GetByte();
                int buy_count = msg.GetByte();
                GuildActivity active = guildActivityList.Find((GuildActivity act) =>
                {
                    return act.id == activity_id;
                });
                if (active != null)
                {
                    active.state = state;
                    active.remain_count   = remain_count;
                    active.buy_count      = buy_count;
                    if(active.state == 0)
                        active.ClearBattle();
                }
            }
        }
    }
    // 购买活动次数
    public static void BuyActivityCount(bool isReq, byte activity_id, Message msg = null)
    {
        // Managers only. The activity must have buy_count above 0, and its buy_cost must not
        // exceed the guild's JinYuanBao. The request body is empty and the reply carries no
        // activity id, so the reply side applies its counts to the activity named by the
        // activity_id argument.
        if (isReq)
        {
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            if (!IsManager)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足"));
                return;
            }
            GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
            {
                return act.id == activity_id;
            });
            if (activity == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "没有相关活动数据"));
                return;
            }
            if (activity.buy_count <= 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "活动购买次数不足"));
                return;
            }
            if(activity.buy_cost > PlayerGuild.JinYuanBao)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前军团资金的金元宝不足"));
                return;
            }
            msg = new Message(3348);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch(return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "购买活动次数失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "购买活动次数失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "购买活动次数失败,当前活动买次数不足", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "购买活动次数失败,军团资金的金元宝不足", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "购买活动次数失败,您的权限不足", Color.red));
                    return;
            }
            GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
            {
                return act.id == activity_id;
            });
            if (activity == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "没有相关活动数据"));
                return;
            }
            int current_jinyuanbao  = msg.GetInt();
            byte remain_count       = msg.GetByte();
            byte buy_count          = msg.GetByte();
            PlayerGuild.JinYuanBao  = current_jinyuanbao;
            activity.remain_count   = remain_count;
            activity.buy_count      = buy_count;
            string tips_string = String.Format("购买活动次数成功!活动剩余次数:{0},活动剩余购买次数:{1},军团资金剩余金元宝:{2}",
                                                    remain_count, buy_count, current_jinyuanbao);
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, tips_string));
        }
    }
    // 发起活动
    public static void LaunchActivity(bool isReq, byte activity_id, int competitor_id, Message msg = null)
    {
        // Managers only. The guild must meet the activity's level_req, and the activity must not
        // be in state 1. On a success reply, the inviter records the throttle time and gets a tip.
        // Any other receiver gets a 30-second question to accept through AnswerHonourWar.
        if (isReq)
        {
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            if (!IsManager)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "发起军团活动需要副团长以上的职位权限"));
                return;
            }
            GuildActivity launch = guildActivityList.Find((GuildActivity act) =>
            {
                return act.id == activity_id;
            });
            if (launch == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法发起活动,没有活动数据", Color.red));
                return;
            }
            if (launch.level_req > playerGuild.guildLevel)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团未达到活动需求等级", Color.red));
                return;
            }
            if (launch.state == 1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "活动进行中,请不要重复发起", Color.red));
                return;
            }
            // For activity 1, repeat challenges against the same guild are throttled to one per
            // 300 seconds, using the time recorded on the success reply.
            if (activity_id == 1 && 
                launch_activity_rec.ContainsKey(competitor_id) && 
                Time.time - launch_activity_rec[competitor_id] < 300f)
            {
                // Example: with the last launch at Time.time 1000 and now 1120, 120 seconds have
                // passed and the tip shows 180 remaining.
                int remain_seconds = (int)(300f - (Time.time - launch_activity_rec[competitor_id]));
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, String.Format("请不要过于频繁地向同一军团发起活动,剩余{0}秒", remain_seconds), Color.red));
                return;
            }
            msg = new Message(3320);
            msg.PutByte(activity_id);
            msg.PutInt(competitor_id);
            msg.Send();
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "活动请求已发出,请等待回应"));
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "发起活动失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,服务器错误", "错误"));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,未到开放时间", "错误"));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,军团等级不足", "错误"));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,军团已在活动中", "错误"));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,您权限不足", "错误"));
                    return;
                case -7:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,对方军团未达到活动等级需求", "错误"));
                    return;
                case -8:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,对方军团已参加活动", "错误"));
                    return;
                case -9:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,对方军团无管理员在线", "错误"));
                    return;
                case -10:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,活动次数不足", "错误"));
                    return;
                case -11:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,您的军团在线人数未达到活动要求", "错误"));
                    return;
                case -12:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "发起活动失败,对方的军团在线人数未达到活动要求", "错误"));
                    return;
            }

            activity_id           = msg.GetByte();
            int     inviterID     = msg.GetInt();
            string inviterName    = msg.GetString();
            competitor_id         = msg.GetInt();
            string competitorName = "[" + msg.GetString() + "]";
            // The launching player is identified by the inviter id, gets only its tip, and
            // returns. Activity 0 shows nothing.
            if (inviterID == PlayerManager.player.id)
            {
                switch(activity_id)
                {
                    case 0:
                        break;
                    case 1:
                        // The time is recorded on the success reply, not when sending, so a
                        // refused launch does not start the 300-second wait.
                        if (launch_activity_rec.ContainsKey(competitor_id))
                            launch_activity_rec[competitor_id] = Time.time;
                        else
                            launch_activity_rec.Add(competitor_id,Time.time);
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "荣誉之战挑战请求已发出,请等待对方确认!"));
                        break;
                    case 2:
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团已成功报名龙争虎斗竞赛,请留意系统通知安排!")); 
                        break;
                }
                return;
            }
            AnswerHonourWar ahw     = new AnswerHonourWar(inviterID);
            string string_question  =
                ViewBlock.ColorText("军团", CommonText.textColors[0]) +
                ViewBlock.ColorText(competitorName, CommonText.textColors[3]) +
                ViewBlock.ColorText("的管理员", CommonText.textColors[0]) +
                ViewBlock.ColorText(inviterName, CommonText.textColors[0]) +
                ViewBlock.ColorText("向贵军团发起", CommonText.textColors[0]) +
                ViewBlock.ColorText("荣誉之战", CommonText.textColors[7]) +
                ViewBlock.ColorText(",是否同意参战?", CommonText.textColors[0]);
            Control.guiManager.OpenGUI(new QuestionGUI(string_question, "活动通知", "同意", "拒绝", ahw, null, 30f));     
        }
    }

    //回应活动
    public static void AnswerActivity(bool isReq, int inviter, byte answer, Message msg = null)
    {
        // The reply is a full record naming challenger, acceptor and answerer. It is ignored when
        // the activity id is unknown, and does nothing unless answer is 1.
        if (isReq)
        {
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            msg = new Message(3321);
            msg.PutInt(inviter);
            msg.PutByte(answer);
            msg.Send();
        }
        else
        {
            short   answerReturn    = msg.GetShort();
            int     activity_id     = msg.GetByte();
            answer					= msg.GetByte();
            int     challenger      = msg.GetInt();
            string  challenger_name = "[" + msg.GetString() + "]";
            int     acceptor        = msg.GetInt();
            string  acceptor_name   = "[" + msg.GetString() + "]";
            int     opponnent       = msg.GetInt();
            string  opponnent_name  = msg.GetString();
            int     answerer        = msg.GetInt();
            string  answerer_name   = msg.GetString();
            int     time_limit      = msg.GetInt();
            GuildActivity launch    = guildActivityList.Find((GuildActivity act)=>
            {
                return act.id == activity_id;
            });
            if(launch == null)
            {
                return;
            }
            if(answer == 1)
            {
                string string_guild  = string.Empty;
                // If either side is the player's guild, the activity goes to state 1.
                // LaunchActivity then refuses to launch it again, and the battle handlers require
                // that state.
                if (challenger == playerGuild.guildID)
                {
                    challenger_name = "贵军团";
                    launch.state = 1;
                }
                if (acceptor == playerGuild.guildID)
                {
                    acceptor_name = "贵军团";
                    launch.state = 1;
                }
                // In a scene, an open war screen on this activity reloads battlefield info.
                // Otherwise the player is asked whether to join, with 30 seconds to answer.
                if (PlayerManager.isInScene)
                {
                    GuildWarGUI guiWar = (GuildWarGUI)Control.guiManager.FindGUI(457);
                    if (guiWar != null && guiWar.Guild_Activity.id == (byte)activity_id)
                    {
                        // 刷新界面
                        GetBattleFieldInfo(true, (byte)activity_id, null);
                    }
                    else
                    {
                        string string_opponent = string.Empty;
                        // The opponent names are added only when both guild ids are positive;
                        // otherwise the text names just the activity.
                        if (challenger > 0 && acceptor > 0)
                            string_opponent = string.Format("之{0}对阵{1}", 
                                ViewBlock.ColorText(acceptor_name, CommonText.textColors[3]),
                                ViewBlock.ColorText(challenger_name, CommonText.textColors[3]));
                        string_guild = string.Format( ViewBlock.ColorText("军团活动:{0}{1}的战斗已打响!你是否愿意加入参战?", CommonText.textColors[0]), 
                            ViewBlock.ColorText(launch.title,CommonText.textColors[7]), string_opponent);
                        Control.guiManager.OpenGUI(new QuestionGUI(string_guild, "通知", "加入", "取消", new JoinGuildActivityEvent(launch), null, 30f));
                    }
                }
                if (challenger > 0 && acceptor > 0)
                {
                    string_guild = string.Format("军团活动:{0}之{1}对阵{2}的战斗已打响!请双方人员在{3}内完成军团活动战斗准备!",
                        launch.title, acceptor_name, challenger_name, Utils.TimeFormateToSMHch(time_limit));
                }
                else
                {
                    string_guild = string.Format("军团活动:{0}的战斗已打响!请在{1}内完成军团活动战斗准备!",
                        launch.title, Utils.TimeFormateToSMHch(time_limit));
                }
                ChatSystemManager.HandleLoaclMessage(string_guild, ChatMessageChannel.EMSGTYPE_GUILD, (byte)2);
                // Any open war screen is refreshed for this activity, whether or not battlefield
                // info was also requested above.
                GuildWarGUI guiWar2 = (GuildWarGUI)Control.guiManager.FindGUI(457);
                if (guiWar2 != null)
                    guiWar2.Refresh((byte)activity_id);
            }           
        }
    }

    //获取军团战场信息
    public static void GetBattleFieldInfo(bool isReq, byte activity_id, Message msg)
    {
        // The request needs a guild and an active activity (state not 0). Reply -3 means the
        // battlefield has expired, so activity states are fetched again.
        if (isReq)
        {
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
            {
                return act.id == activity_id;
            });
            if (activity == null || activity.state == 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "不存在战场活动,无法获取战场信息", Color.red));
                return;
            }
            msg = new Message(3322);
            msg.PutByte(activity_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取战场信息失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取战场信息失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取战场信息失败,已过期的战场信息", Color.red));
                    // 重新获取活动列表
                    GetActivityStates(true, null);
                    return;
            }
            activity_id = msg.GetByte();
            GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
            {
                return act.id == activity_id;
            });
            if(activity == null || activity.state == 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取战场信息出错,不存在战场活动", Color.red));
                return;
            }
            activity.battle_state = msg.GetByte();
            activity.battle_ready_time = msg.GetInt();
            // battle_ready_time is stored together with the local Time.time at which it was
            // received.
            activity.get_ready_time = Time.time;
            short group_count = msg.GetShort();
            for (int j = 0; j < group_count; j++)
            {
                int     teamID          = msg.GetInt();
                string  teamName        = msg.GetString();
                int     serverID        = msg.GetInt();
                byte    fighting        = msg.GetByte();
                Dictionary<int, List<GuildWarPlayer>> team_dict = null;
                // Each group belongs either to the player's guild or to the enemy. Its team
                // dictionary is emptied and rebuilt, keyed by team index 0, 1, 2 and so on, and
                // its team count restarts at 0.
                if (teamID == playerGuild.guildID)
                {
                    team_dict                           = activity.our_teams;
                    activity.our_team_count             = 0;
                    activity.our_fighting_team          = fighting;
                }
                else
                {
                    activity.enemy_serverID             = serverID;
                    if (serverID > 0)
                    {
                        // The server name is looked up only for a positive server id.
                        ServerInfo sri = MessageHandler.serverList.GetServerByID(serverID);
                        if (sri != null)
                        {
                            activity.enemy_serverName   = sri.name;
                        }
                    }
                    activity.enemy_guildID              = teamID;
                    activity.enemy_guildName            = teamName;
                    team_dict                           = activity.enemy_teams;
                    activity.enemy_team_count           = 0;
                    activity.enemy_fighting_team        = fighting;
                }
                foreach(List<GuildWarPlayer> poorTeam in team_dict.Values) 
                {
                    poorTeam.Clear();
                }
                team_dict.Clear();

                short teamatesCount = msg.GetShort();
                for (int i = 0; i < teamatesCount; i++)
                {
                    team_dict.Add(i, new List<GuildWarPlayer>());
                    // A team counts only if at least one slot holds an id other than -1. Slots
                    // [-1, -1, -1] are skipped, while [-1, 7, -1] counts.
                    bool is_exist = false;
                    short playerCount = msg.GetShort();
                    for (int k = 0; k < playerCount; k++)
                    {
                        GuildWarPlayer gwp  = new GuildWarPlayer();
                        gwp.id              = msg.GetInt();
                        gwp.name            = msg.GetString();
                        gwp.icon_file       = msg.GetString();
                        team_dict[i].Add(gwp);
                        if (gwp.id != -1)
                            is_exist = true;
                        // Finding the player's id sets self_team_id to that team index.
                        // EnterBattle and OnStartFight later rely on this value.
                        if (gwp.id == PlayerManager.player.id)
                            activity.self_team_id = i;
                    }                    
                    if (is_exist)
                    {
                        if (teamID == playerGuild.guildID)
                            activity.our_team_count += 1;
                        else
                            activity.enemy_team_count += 1;
                    }                    
                }
            }
            // battle_state 1 with the player in a team disables chat hyperlinks and shows a
            // 15-second tip.
            if (activity.battle_state == 1 && activity.self_team_id > -1)
            {
                ChatSystemGUI.EnableHyperlink = false;
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 15, "战场配置已确定,战斗即将打响...", true));
            }
        }
    }

    /// <summary>
    /// Sends a stop notice for the activity. Every reply code is accepted without local changes.
    /// </summary>
    public static void StopBattleInfo(bool isReq, byte activity_id, Message msg)
    {
        if (isReq)
        {
            msg = new Message(3323);
            msg.PutByte(activity_id);
            msg.Send();
        }
        else
        {
            short return_cde = msg.GetShort();
            switch (return_cde)
            {
                case 0:
                    break;
                case -1:
                    // 战场中没有自己,不做处理
                    break;
                case -2:
                    // 不存在战场信息,不做处理
                    break;
                case -3:
                    // 已经确定战场信息,不做处理
                    break;
            }
        }
    }
    // 处理战场进程消息
    public static void HandleBattlaDispose(Message msg)
    {
        // Team change notice: op 0 means join, 1 leave and 2 kicked, as the tips show. Only the
        // teams of the player's own guild are tracked. Events for an unknown team index or an
        // inactive activity are dropped. The return code is read but not acted on.
        short return_code = msg.GetShort();
        switch (return_code)
        {
            case 0:
                break;
            case -1:
                break;
            case -2:
                break;
        }
        byte activity_id        = msg.GetByte();
        byte op_type            = msg.GetByte();
        int opTeam              = msg.GetShort();
        GuildWarPlayer player   = new GuildWarPlayer();
        player.id               = msg.GetInt();
        player.name             = msg.GetString();
        player.icon_file        = msg.GetString();
        GuildActivity activity  = guildActivityList.Find((GuildActivity act) =>
        {
            return act.id == activity_id;
        });
        if (activity == null || activity.state == 0)
        {
            return;
        }
        List<GuildWarPlayer> teamate = null;
        if (activity.our_teams.ContainsKey(opTeam))
        {
            teamate = activity.our_teams[opTeam];
        }
        if (teamate == null)
        {
            return;
        }
        // Any existing entry with this player id is removed first. A repeated join therefore
        // leaves one entry, and leave or kick need no further list work.
        teamate.RemoveAll((p) =>
        {
            return p.id == player.id;
        });
        switch (op_type)
        {
            case 0:
                if (player.id == PlayerManager.player.id)
                {
                    activity.self_team_id = opTeam;
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您加入了队伍"));
                }
                teamate.Add(player);
                break;
            case 1:
                if (player.id == PlayerManager.player.id)
                {
                    activity.self_team_id = -1;
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您离开了队伍"));
                }
                break;
            case 2:
                if (player.id == PlayerManager.player.id)
                {
                    activity.self_team_id = -1;
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您被管理员请出了队伍"));
                }
                break;
        }
    }

    //加入军团活动队伍
    public static void JoinGuildTeam(bool isReq, byte activity_id, short team_id, Message msg)
    {
        // Needs a guild, an active activity in battle_state 0, and, when join_cost_contribution is
        // above -1, at least that much contribution. The success reply changes no local state;
        // team lists here change only through HandleBattlaDispose and GetBattleFieldInfo.
        if (isReq)
        {
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
            {
                return act.id == activity_id;
            });
            if (activity == null || activity.state == 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "不存在战场活动,无法加入战场队伍", Color.red));
                return;
            }
            if (activity.battle_state != 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "当前战场不在备战状态,无法加入战场队伍", Color.red));
                return;
            }
            if (activity.join_cost_contribution > -1 && 
                PlayerGuild.playerContribution < activity.join_cost_contribution)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3,
                    String.Format("此军团活动需要消耗{0}点军团贡献度,您的军团贡献度不足!",activity.join_cost_contribution), Color.red));
                return;
            }
            msg = new Message(3325);
            msg.PutByte(activity_id);
            msg.PutShort(team_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "加入队伍失败", Color.red));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "加入队伍失败,服务器错误", Color.red));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "加入队伍失败,错误的战场信息", Color.red));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "加入队伍失败,当前非备战状态", Color.red));
                    break;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "加入队伍失败,重复加入队伍", Color.red));
                    break;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "加入队伍失败,当前队伍已满", Color.red));
                    break;
                case -7:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "加入队伍失败,您的军团贡献度不足", Color.red));
                    break;
                case -8:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "加入队伍失败,您加入军团时间太短", Color.red));
                    break;
            }
        }
    }

    //离开军团活动队伍
    public static void LeaveGuildTeam(bool isReq, byte activity_id, Message msg = null)
    {
        // Same preconditions as joining, without the contribution test. The reply only shows tips.
        if (isReq)
        {
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
            {
                return act.id == activity_id;
            });
            if (activity == null || activity.state == 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "不存在战场活动,无法加入战场队伍", Color.red));
                return;
            }
            if (activity.battle_state != 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "当前战场不在备战状态,无法加入战场队伍", Color.red));
                return;
            }
            msg = new Message(3326);
            msg.PutByte(activity_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "离开队伍失败", Color.red));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "离开队伍失败,服务器错误", Color.red));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "离开队伍失败,当前非备战状态", Color.red));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "离开队伍失败,错误的战场信息", Color.red));
                    break;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "离开队伍失败,未加入队伍", Color.red));
                    break;
            }
        }
    }

    /// <summary>
    /// Managers only, and only in battle_state 0. The reply only shows tips.
    /// </summary>
    public static void KickGuildTeam(bool isReq, byte activity_id, int player_id, Message msg)
    {
        if (isReq)
        {
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            if (!IsManager)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足", Color.red));
                return;
            }
            GuildActivity activity = guildActivityList.Find(
                (GuildActivity act) =>
                {
                    return act.id == activity_id;
                }
            );
            if (activity == null || activity.state == 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "不存在战场活动,无法踢出玩家", Color.red));
                return;
            }
            if (activity.battle_state != 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "当前战场不在备战状态,无法踢出玩家", Color.red));
                return;
            }
            msg = new Message(3327);
            msg.PutByte(activity_id);
            msg.PutInt(player_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "踢出玩家失败", Color.red));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "踢出玩家失败,服务器错误", Color.red));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "踢出玩家失败,当前非备战状态", Color.red));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "踢出玩家失败,您的权限不足", Color.red));
                    break;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "踢出玩家失败,对方不在队伍中", Color.red));
                    break;
            }
        }
    }

    /// <summary>
    /// Needs battle_state 2 and a team for the player (self_team_id not -1). Error replies show a
    /// tip, and every reply then reads the trailing activity id byte.
    /// </summary>
    public static void EnterBattle(bool isReq, byte activity_id, Message msg)
    {
        if (isReq)
        {
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
            {
                return act.id == activity_id;
            });
            if (activity == null || activity.state == 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "不存在战场活动,无法进入战场", Color.red));
                return;
            }
            if (activity.battle_state != 2)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法进入战场,当前尚未进入战斗状态", Color.red));
                return;
            }
            if (activity.self_team_id == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您未加入此战场队伍中,无法进入战场", Color.red));
                return;
            }
            msg = new Message(3328);
            msg.PutByte(activity_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "进入战场失败", Color.red));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "进入战场失败,服务器错误", Color.red));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "进入战场失败,您未加入此战场队伍中", Color.red));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "进入战场失败,您已参加其他战场活动", Color.red));
                    break;
            }
            activity_id = msg.GetByte();
        }
    }
    #region 获得军团战场战报
    /// <summary>
    /// The request needs a fighting team above 0 on either side. The reply holds two team blocks,
    /// each with a guild id, a team index and per-player damage and life, which fill the matching
    /// GuildWarPlayer entries. An unknown team index stops the parse early, leaving the rest
    /// unapplied, including win_reward_gold.
    /// </summary>
    public static void GetBattleReport(bool isReq, byte activity_id, Message msg)
    {
        if (isReq)
        {
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
            {
                return act.id == activity_id;
            });
            if (activity == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "不存在战场活动数据", Color.red));
                return;
            }
            if (activity.our_fighting_team <= 0 && activity.enemy_fighting_team <= 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "当前没有战报"));
                return;
            }
            msg = new Message(2290);
            msg.PutByte(activity_id);
            msg.Send();
        }
        else
        {
            Control.guiManager.CloseGUI(458);
            activity_id = msg.GetByte();
            GuildActivity activity = guildActivityList.Find(
                (GuildActivity act) =>
                {
                    return act.id == activity_id;
                }
            );
            Dictionary<int, List<GuildWarPlayer>> team_dict = null;
            if (activity == null)
            {
                return;
            }
            // end_battle is true when this byte is 0, and the result screens below run only when
            // it is nonzero. show_report then picks either the final screen with a 30-second exit
            // timer, or the squad report with the timer cancelled.
            bool end_battle = msg.GetByte() == 0;
            bool show_report    = msg.GetByte() == 1;
            int teamID          = msg.GetInt();
            short fightingTeam  = msg.GetShort();
            short teammateNum   = msg.GetShort();
            if(teamID == playerGuild.guildID)
            {
                team_dict                   = activity.our_teams;
                activity.our_reported_team  = fightingTeam;
            }
            else
            {
                team_dict                   = activity.enemy_teams;
                activity.enemy_reported_team= fightingTeam;
            }
            if(!team_dict.ContainsKey(fightingTeam))
            {
                return;
            }
            for (int i = 0; i < teammateNum; i++)
            {
                int player_id   = msg.GetInt();
                string player_name = msg.GetString();
                int damage      = msg.GetInt();
                int life        = msg.GetInt();
                GuildWarPlayer teammate = team_dict[fightingTeam].Find((GuildWarPlayer teamate) =>
                {
                    return teamate.id == player_id;
                });
                if (teammate != null)
                {
                    teammate.damage  = damage;
                    teammate.life    = life;
                }
            }

            int otherTeamID = msg.GetInt();
            fightingTeam    = msg.GetShort();
            teammateNum     = msg.GetShort();
            if (otherTeamID == playerGuild.guildID)
            {
                team_dict                   = activity.our_teams;
                activity.our_reported_team  = fightingTeam;
            }
            else
            {
                team_dict                   = activity.enemy_teams;
                activity.enemy_reported_team= fightingTeam;
            }
            if(!team_dict.ContainsKey(fightingTeam))
            {
                return;
            }
            for (int i = 0; i < teammateNum; i++)
            {
                int player_id   = msg.GetInt();
                string player_name = msg.GetString();
                int damage      = msg.GetInt();
                int life        = msg.GetInt();
                GuildWarPlayer teammate = team_dict[fightingTeam].Find((GuildWarPlayer teamate) =>
                {
                    return teamate.id == player_id;
                });
                if (teammate != null)
                {
                    teammate.damage  = damage;
                    teammate.life    = life;
                }
            }
            activity.win_reward_gold = msg.GetInt();
            // The win flag is stored under our_reported_team and is true when the first block's
            // guild is the player's. If the first block is the enemy's and the second is our team
            // 2, teams_fight_win[2] becomes false.
            if (activity.teams_fight_win.ContainsKey(activity.our_reported_team))
            {
                activity.teams_fight_win[activity.our_reported_team] = playerGuild.guildID == teamID;
            }
            else
            {
                activity.teams_fight_win.Add(activity.our_reported_team, playerGuild.guildID == teamID);
            }
            if (!end_battle)
            {
                if (show_report)
                {
                    Control.guiManager.OpenGUI(new GuildWarReportGUI("战斗结束", activity, true));
                    // 打开退出按钮
                    Control.sceneManager.fLimitDelayTime = 0f;
                    Control.sceneManager.fLimitTime = 30f;
                    Control.sceneManager.isLimitTime = true;
                    Control.sceneManager.isShowLimitOnTop = true;
                    Control.sceneManager.timeLimitTitle = "退出战场";
                    if(our_fight_teammates != null)
                        our_fight_teammates.Clear();
                    if(enemy_fight_teammates != null)
                        enemy_fight_teammates.Clear();
                    our_fight_teammates = null;
                    enemy_fight_teammates = null;
                }
                else
                {
                    Control.guiManager.OpenGUI(new GuildWarReportGUI("小队战报", activity, false)); 
                    // 关掉退出按钮
                    OnCancelSceneTimer();
                }
                is_self_in_guild_fight = false;

            }
        }

    }
    #endregion
    #region 处理小队战-准备开始
    /// <summary>
    /// Remaining seconds from the latest ready and start notices, corrected for transit delay.
    /// serverTime is the server stamp of the latest notice.
    /// </summary>
    private static float ready_time = 0f;
    private static float fight_time = 0f;
    private static long serverTime = 0L;
    /// <summary>
    /// The delay correction subtracts (GetMatchTime - serverTime) * 0.001 from the countdown.
    /// Example: ready 30, serverTime 1,000,000 and GetMatchTime 1,002,500 remove 2.5, so the ready
    /// screen opens with 27.5.
    /// </summary>
    public static void HandleFightReadySYN(Message msg)
    {
        ready_time = msg.GetInt();
        serverTime = msg.GetLong();
        ready_time -= (Utils.GetMatchTime() - serverTime) * 0.001f;
        Control.guiManager.CloseGUI(458);
        FightReadyGUI.OpenOnFightGUI(ready_time, null, null);
        OnReadyFight();
    }
    private static void OnReadyFight()
    {
        is_self_in_guild_fight = true;
    }

    #endregion
    #region 处理小队战-战斗开始
    /// <summary>
    /// Starts the fight timer with a 60-second delay and fight_time as the limit, enables attacks
    /// and opens the walls. The first activity with self_team_id above -1 supplies the teams, and
    /// only members whose actors are loaded go into the teammate lists. With no such activity, the
    /// lists stay as they were.
    /// </summary>
    private static void OnStartFight()
    {
        is_self_in_guild_fight = true;
        // 打开退出按钮
        Control.sceneManager.timeLimitTitle         = "战斗时限";
        Control.sceneManager.fLimitDelayTime        = 60f;
        Control.sceneManager.fLimitTime             = fight_time;
        Control.sceneManager.isLimitTime            = true;
        Control.sceneManager.isShowLimitOnTop       = true;
        Control.fightGUI.SetAttackActive(true);
        Control.sceneManager.OpenAllWall();
        GuildActivity activity = null;
        // If several activities qualify, the first one in list order is used.
        for (int i = 0; i < guildActivityList.Count; i++)
        {
            if (guildActivityList[i].self_team_id > -1)
            {
                activity = guildActivityList[i];
                break;
            }
        }
        if (activity != null)
        {
            if (our_fight_teammates == null)
                our_fight_teammates = new List<Military>();
            if (enemy_fight_teammates == null)
                enemy_fight_teammates = new List<Military>();
            our_fight_teammates.Clear();
            enemy_fight_teammates.Clear();
            
            foreach(var temp in activity.our_teams.Values)
            {
                foreach(var p in temp)
                {
                    if (Control.actorManager.allActorScript.ContainsKey((long)p.id))
                    {
                        MilitaryState actor = (MilitaryState)Control.actorManager.allActorScript[(long)p.id];
                        if (actor)
                        {
                            our_fight_teammates.Add(actor.militaryData);
                        }
                    }
                }
            }
            foreach (var temp in activity.enemy_teams.Values)
            {
                foreach (var p in temp)
                {
                    if (Control.actorManager.allActorScript.ContainsKey((long)p.id))
                    {
                        MilitaryState actor = (MilitaryState)Control.actorManager.allActorScript[(long)p.id];
                        if (actor)
                        {
                            enemy_fight_teammates.Add(actor.militaryData);
                        }
                    }
                }
            }   
        }
    }

    /// <summary>
    /// Setting fLimitTime to -1 with isLimitTime false turns the scene timer off.
    /// </summary>
    private static void OnCancelSceneTimer()
    {
        Control.sceneManager.timeLimitTitle = "倒计时";
        Control.sceneManager.fLimitDelayTime = 0f;
        Control.sceneManager.fLimitTime = -1f;
        Control.sceneManager.isLimitTime = false;
        Control.sceneManager.isShowLimitOnTop = false;
    }
    /// <summary>
    /// Applies the same delay correction as the ready notice, then calls OnStartFight.
    /// </summary>
    public static void HandleFightStartSYN(Message msg)
    {
        fight_time		 = msg.GetInt();
        serverTime 		 = msg.GetLong();
        fight_time 		-= (Utils.GetMatchTime() - serverTime) * 0.001f;
        OnStartFight();
    }

    #endregion   
    #region        战斗中角色第几队有人进入战场
    /// <summary>
    /// 战斗中角色第几队有人进入战场
    /// </summary>
    /// <param name="msg"></param>
    public static void HandleBattleTeamNotify(Message msg)
    {
        // Returns early for an unknown activity id, before the rest of the record is read. The
        // fighting team indexes are assigned by side: whichever of source and target is the
        // player's guild sets our_fighting_team.
        byte activity_id = msg.GetByte();
        GuildActivity gh = guildActivityList.Find((GuildActivity act) =>
        {
            return act.id == activity_id;
        });
        if (gh == null)
        {
            return;
        }
        int sourceID    = msg.GetInt();
        byte sPro       = msg.GetByte();
        int sTarget     = msg.GetInt();
        byte tPro       = msg.GetByte();
        string source   = "[" + (sourceID == playerGuild.guildID ? playerGuild.guildName : gh.enemy_guildName) + "]";
        string target   = "[" + (sTarget == playerGuild.guildID ? playerGuild.guildName : gh.enemy_guildName) + "]";
        gh.our_fighting_team    = sourceID == playerGuild.guildID ? sPro : tPro;
        gh.enemy_fighting_team  = sourceID != playerGuild.guildID ? sPro : tPro;
        string tips_string      = string.Empty;
        // 是否是跨服组合
        if (gh.our_teams.Keys.Count > 1 || gh.enemy_teams.Keys.Count > 1)
        {
            // The match counts as cross-server when either side has more than one team. Team
            // indexes are shown 1-based, so sPro 0 and tPro 2 print as team 1 and team 3.
            tips_string = string.Format("军团活动:{0} {1}军团[第{2}队]对战{3}军团[第{4}队]正在进行中!", gh.title, source, sPro + 1, target, tPro + 1);
            tips_string += "请下一场双方队伍提前进入战场准备战斗!";
        }
        else
        {
            tips_string = string.Format("军团活动:{0} {1}军团对战{2}军团正在进行中!", gh.title, source, target);
        }
        ChatSystemManager.HandleLoaclMessage(tips_string, ChatMessageChannel.EMSGTYPE_GUILD, (byte)1);
    }
    #endregion
    #region 处理军团战最终得奖胜负
    /// <summary>
    /// Handles the final result. Code 0 adds a war count, and for the winner also the award gold
    /// and a win. The activity then drops to state 0 and battle_state 0. Inside a guild battle
    /// scene type, its battle data is only parked in needClearBattleInfoActivity and cleared on the
    /// next scene load or Reset. Otherwise it is cleared at once.
    /// </summary>
    public static void HandleFightResult(Message msg)
    {
        short return_code = msg.GetShort();
        byte activity_id  = msg.GetByte();
        GuildActivity active = guildActivityList.Find((GuildActivity act) =>
        {
            return act.id == activity_id;
        });
        if (active == null)
        {
            return;
        }
        int winGroupID  = msg.GetInt();
        int loseGroupID = msg.GetInt();
        int award_gold  = msg.GetInt();
        string string_win_guild  = winGroupID  == playerGuild.guildID ? "贵军团" : "对手军团";
        string string_lose_guild = loseGroupID == playerGuild.guildID ? "贵军团" : "对手军团";
        string string_tip = string.Empty;
        IGUI war_gui = Control.guiManager.FindGUI(457);
        switch (return_code)
        {
            case 0: 
                if (winGroupID == playerGuild.guildID)
                {
                    playerGuild.Gold        += award_gold;
                    playerGuild.guildwarWin += 1;
                    playerGuild.guildwarCount += 1;
                }
                else
                {
                    playerGuild.guildwarCount += 1;
                }
                if (PlayerManager.isInScene && war_gui != null)
                {
                    string_tip = string.Format("由于{0}军团参战人数为未到要求,军团活动:{1}战斗结束,{2}胜利了!", string_lose_guild, active.title, string_win_guild);
                    Control.guiManager.CloseGUI(war_gui);
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, ViewBlock.ColorText(string_tip, CommonText.textColors[0]), "通知"));
                }
                break;
            case -1:
                string_tip = string.Format("由于{0}军团参战人数为未到要求,军团活动:{1}战斗结束,{2}胜利了!", string_lose_guild, active.title, string_win_guild);
                if (war_gui != null)
                {
                    Control.guiManager.CloseGUI(war_gui);
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, ViewBlock.ColorText(string_tip, CommonText.textColors[0]), "通知"));
                }
                ChatSystemManager.HandleLoaclMessage(string_tip, ChatMessageChannel.EMSGTYPE_GUILD, (byte)2);
                break;
            case -2:
                string_tip = string.Format("由于参战人数未达到数量,军团活动:{0}战斗结束!",active.title);
                if (war_gui != null)
                {
                    Control.guiManager.CloseGUI(war_gui);
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, ViewBlock.ColorText(string_tip, CommonText.textColors[0]), "通知"));
                }
                ChatSystemManager.HandleLoaclMessage(string_tip, ChatMessageChannel.EMSGTYPE_GUILD, (byte)2);
                break;
        }
        active.state = 0;
        active.battle_state = 0;
        if (Control.sceneManager.bigType == (int)BigType.GUILD_BATTLE ||
            Control.sceneManager.bigType == (int)BigType.GUILD_DEMESNE_BATTLE ||
            Control.sceneManager.bigType == (int)BigType.TOWER_BATTLE ||
            Control.sceneManager.bigType == (int)BigType.GUILD_ACTIVITY_BATTLE)
        {
            needClearBattleInfoActivity = active;
        }
        else
        {
            active.ClearBattle();
        }
    }

    #endregion
    #region 处理切换战斗场景通知,面大家，单小队战斗内容不同，需要特殊处理
    /// <summary>
    /// Relabels a loaded MilitaryState actor with its position, two spaces and DutyName(duty), plus
    /// the guild name. Other actors and unknown ids are ignored.
    /// </summary>
    public static void HandleSceneSyn(Message msg)
    {
        long actorID    = msg.GetLong();
        string position = msg.GetString();
        byte duty       = msg.GetByte();
        string guidName = msg.GetString();
        if (Control.actorManager.allActorScript.ContainsKey(actorID))
        {
            IMonoBehaviour actor = Control.actorManager.allActorScript[actorID];
            if (actor is MilitaryState)
            {
                ((MilitaryState)actor).ModifyGuidName(position + "  " + DutyName(duty), guidName);
            }
        }
    }
    #endregion
    #endregion

    #region 重命名/修改军团名称
    /// <summary>
    /// Leader only, with a non-empty name. A success reply carries the new name and is applied by
    /// whoever receives it. The leader gets a dialog and everyone else gets a system chat line.
    /// </summary>
    public static void ModifyGuildName(bool isReq, string name,Message msg)
    {
        if (isReq)
        {
            if (name == null || name.Length <= 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "请输入正确的名称", Color.red));
                return;
            }
            if (!IsHasGuild)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您当前没有军团", Color.red));
                return;
            }
            if (!IsLeader)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足,只有团长才能更改军团名称", Color.red));
                return;
            }
            msg = new Message(3343);
            msg.PutString(name);
            msg.Send();
            MessageHandler.EnableSendingStatus(13343);
        }
        else
        {
            short returnCode = msg.GetShort();
            switch (returnCode)
            {
                case 0:
                    name = msg.GetString();
                    // 设置本地玩家所在军团名称
                    playerGuild.guildName = name;
                    if (IsLeader)
                    {
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, string.Format("恭喜！军团更名成功！"), string.Empty));
                    }
                    else
                    {
                        ChatSystemManager.HandleLoaclMessage(String.Format("贵军团被团长更名为[{0}]!", name), ChatMessageChannel.EMSGTYPE_SYSTEM, (byte)0);
                    }
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团名称修改失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团名称修改失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团名称修改失败,您当前没有对应的改名卡", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团名称修改失败,军团名称已存在", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团名称修改失败,军团名称不合法", Color.red));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团名称修改失败,您的权限不足", Color.red));
                    return;
            }
        }
    }
    #endregion

    #region 竞猜
    /// <summary>
    /// 获取军团竞猜信息(供军团竞猜界面使用)
    /// </summary>
    /// <param name="isReq"></param>
    /// <param name="msg"></param>
    public static void GetGuildMatchInfo(bool isReq, Message msg)
    {
        // The reply first gives the bracket depth. The node count that follows must equal 2^depth
        // - 1 (depth 3 needs 7); otherwise the rest is skipped. After that come the tree, the
        // participants, the player's bet and the state.
        if (isReq)
        {
            msg = new Message(3344);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取对战信息失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取对战信息失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "当前没有对战信息"));
                    return;
            }
            
            guildMatch.type             = MatchEventType.GuildMatch;
            guildMatch.match_tree_depth = msg.GetByte();
            // Mathf.Pow returns a float that is cast down to int; depth 0 gives a count of 0.
            int count                   = (int)Mathf.Pow(2, guildMatch.match_tree_depth) - 1;
            short check                 = msg.GetShort();
            if (check != count)
                return;
            // MatchNode.BuildTree reads the nodes into match_tree_root, starting from index 1.
            MatchNode.BuildTree(ref guildMatch.match_tree_root, guildMatch.match_tree_depth, 1, msg);
             
            // Participants are keyed by object_id, with a 1-based index in reply order. A repeated
            // object_id would make Dictionary.Add throw.
            guildMatch.all_match_object.Clear();
            check = msg.GetShort();
            for (int i = 0; i < check; i++)
            {
                MatchItem match_item;
                match_item.index        = i + 1;
                match_item.object_id    = msg.GetInt();
                match_item.object_name  = msg.GetString();
                match_item.extend_id    = msg.GetInt();
                match_item.extend_name  = msg.GetString();
                guildMatch.all_match_object.Add(match_item.object_id, match_item);
            }
            guildMatch.bet_object_id    = msg.GetInt();
            guildMatch.bet_value_num    = msg.GetInt();
            guildMatch.bet_value_type	= (byte)PlayerManager.EnumPlayerValue.Huangjin;
            guildMatch.is_got_reward    = msg.GetByte() == 1;
            guildMatch.state_flag       = msg.GetByte();
            // In the reward state, with a bet placed (id above -1) and not yet rewarded, the bet
            // is compared with the root node's object_id to choose the message.
            if (guildMatch.state_flag == (byte)MatchEventState.REWARD && guildMatch.bet_object_id > -1 && !guildMatch.is_got_reward)
            {
                if (guildMatch.bet_object_id == guildMatch.match_tree_root.object_id)
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(true, "恭喜您竞猜正确,快快领奖吧!", "通知"));
                }
                else
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "很遗憾,您竞猜错误,返回部分资金!", "通知"));
                }
            }
        }
    }

    /// <summary>
    /// 获取军团周贡献排行
    /// </summary>
    /// <param name="isReq"></param>
    public static void GetGuildWeekContributionRank(bool isReq, Message msg = null)
    {
        // Loads once: while the list is non-empty, this returns without sending until
        // ClearGuildWeekContributionRank or Reset.
        if (isReq)
        {
            if (guildWeekContributionRank.Count > 0)
            {
                return;
            }
            msg = new Message(3345);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团周贡排行失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取军团周贡排行失败,服务器错误", Color.red));
                    return;
            }
            guildWeekContributionRank.Clear();
            short result_count  = msg.GetShort();
            for (int i = 0; i < result_count; i++)
            {
                GuildRankItem item;
                item = new GuildRankItem();
                item.guild_id           = msg.GetInt();
                item.guild_name         = msg.GetString();
                item.week_contribution  = msg.GetInt();
                item.leader_id          = msg.GetInt();
                item.leader_name        = msg.GetString();
                guildWeekContributionRank.Add(item);
            }
        }
    }

    // 下注
    public static void BetGuildMatch(bool isReq, int guild_id, int bet_gold, Message msg = null)
    {
        // Guild id -1 shows a tip, and a bet of 0 or less returns silently. On success, the guild
        // and amount echoed by the server become the recorded bet, and that gold is deducted
        // locally.
        if (isReq)
        {
            if (guild_id == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "请选择正确的军团进行竞猜!"));
                return;
            }
            if (bet_gold <= 0)
            {
                return;
            }
            msg = new Message(3346);
            msg.PutInt(guild_id);
            msg.PutInt(bet_gold);
            msg.Send();
            MessageHandler.EnableSendingStatus(13346);
        }
        else
        {
            short return_code    = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜成功,祝您好运!"));
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,尚未进入竞猜阶段", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,您已参与了竞猜,只能竞猜一次", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,您竞猜的军团不存在", Color.red));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,您的资金不足", Color.red));
                    return;
                case -7:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "竞猜失败,您的等级不足", Color.red));
                    return;
            }
            guild_id             = msg.GetInt();
            bet_gold             = msg.GetInt();
            guildMatch.bet_object_id = guild_id;
            guildMatch.bet_value_num = bet_gold;
            Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -bet_gold, 3);
            Statistics.UseCoins("军团-军团竞猜", 1, PackageManager.strEnumReward[3], bet_gold);
        }
    }

    // 领取奖励
    public static void GetBetReward(bool isReq, Message msg)
    {
        // On success, the server's amount is credited as Huangjin and logged. is_got_reward is
        // set, which stops the reward prompt in GetGuildMatchInfo.
        if (isReq)
        {
            msg = new Message(3347);
            msg.Send();
        }
        else
        {
            short return_code   = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    int reward_count = msg.GetInt();
                    if (guildMatch != null)
                    {
                        guildMatch.is_got_reward = true;
                    }
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, reward_count, 1);
                    Statistics.OnReward(reward_count, "军团竞猜奖金>" + PackageManager.strEnumReward[3]);
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, String.Format("领取成功,{0}+{1}", PackageManager.strEnumReward[3], reward_count)));
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败,奖励尚未投放", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败,您未参与本轮竞猜", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取竞猜奖励失败,你已领取", Color.red));
                    return;
            }
        }
    }
    #endregion

    #region 军团领地相关
    /// <summary>
    /// For each territory the reply gives the owner, rob events (null when there are none), the
    /// last robber and time, and a reward flag. Unknown ids are read and skipped. Territories owned
    /// by the player's guild are added to our_guild_demesnes.
    /// </summary>
    public static void GetDemesneData(bool isReq, Message msg)
    {
        if(isReq)
        {
            msg                 = new Message(3350);
            msg.Send();
        }
        else
        {
            short return_code   = msg.GetShort();
            switch(return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团领地数据获取失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团领地数据获取失败,服务器错误", Color.red));
                    return;
            }

            int unreadDemesneBattleReportCount = 0;
            short count = msg.GetShort();
            for(short i=0;i<count;i++)
            {
                int demesne_id = msg.GetInt();
                int belong_guild_id = msg.GetInt();
                string belong_guild_name = msg.GetString();
                short event_count = msg.GetShort();
                List<GuildDemesne.RobEvent> rob_events = null;
                if(event_count > 0)
                {
                    rob_events = new List<GuildDemesne.RobEvent>();
                    for(short j=0;j<event_count;j++)
                    {
                        GuildDemesne.RobEvent rob_event = new GuildDemesne.RobEvent();
                        rob_event.guild_id              = msg.GetInt();
                        rob_event.guild_name            = msg.GetString();
                        rob_event.rob_count             = msg.GetInt();
                        rob_events.Add(rob_event);
                    }
                }
                int last_rob_guild_id    = msg.GetInt();
                string last_rob_time     = msg.GetString();
                byte reward_get_flat     = msg.GetByte();
                // A reward flag of 2 counts as unread. The reminder and twinkle fire only when at
                // least one exists and this is the first load.
                if (reward_get_flat == 2)
                    unreadDemesneBattleReportCount += 1;

                GuildDemesne demesne = all_guild_demesnes.Find((GuildDemesne d) =>
                {
                    return d.id == demesne_id;
                });
                if (demesne != null)
                {
                    demesne.belong_guild_id         = belong_guild_id;
                    demesne.belong_guild_name       = belong_guild_name;
                    demesne.rob_events              = rob_events;
                    demesne.last_rob_guild_id       = last_rob_guild_id;
                    demesne.last_rob_time           = last_rob_time;
                    demesne.reward_get_flat         = reward_get_flat;
                    if(demesne.belong_guild_id == playerGuild.guildID)
                        our_guild_demesnes.Add(demesne_id);
                }
            }
            // 领地未读奖励提醒
            if (!isInitedGuildDemesne && unreadDemesneBattleReportCount > 0)
            {
                ChatSystemManager.HandleLoaclMessage("您有未领取的军团领地奖励,快去军团领地界面中领奖吧!",ChatMessageChannel.EMSGTYPE_SYSTEM, (byte)0);
                Control.fightGUI.HandleSingleTwinkler(FightGUI.Func.juntuan);
            }
            isInitedGuildDemesne = true;
        }
    }

    /// <summary>
    /// Requires a known territory. The reply's bidder, current bid and remaining seconds are stored
    /// together with the local Time.time of receipt.
    /// </summary>
    public static void GetDemesneBidingData(bool isReq, int demesne_id, Message msg)
    {
        if (isReq)
        {
            GuildDemesne demesne = all_guild_demesnes.Find((GuildDemesne d) =>
            {
                return d.id == demesne_id;
            });
            if (demesne == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "错误的领地信息", Color.red));
                return;
            }
            msg = new Message(3351);
            msg.PutInt(demesne_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取领地竞价信息失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取领地竞价信息失败,服务器错误", Color.red));
                    return;
            }
            demesne_id = msg.GetInt();
            int bider_id       = msg.GetInt();
            string bider_name = msg.GetString();
            int current_gold = msg.GetInt();
            int remain_second = msg.GetInt();
            GuildDemesne demesne = all_guild_demesnes.Find((GuildDemesne d) =>
            {
                return d.id == demesne_id;
            });
            if(demesne == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "错误的领地竞价信息", Color.red));
                return; 
            }
            GuildDemesne dup = demesne;
            dup.biding_guild_id     = bider_id;
            dup.biding_guild_name   = bider_name;
            dup.biding_curr_gold    = current_gold;
            dup.biding_remain_time  = remain_second;
            demesne.get_biding_data_time = Time.time;
        }
    }

    /// <summary>
    /// Local checks: a known territory, a manager, bidding open (biding_remain_time above 0), not
    /// already owned, the bid within guild gold, the bid strictly above the current one, and the
    /// guild's level reaching require_level. With a current bid of 5000, 5000 is refused and 5001
    /// passes.
    /// </summary>
    public static void BidGuildDemesne(bool isReq, int demesne_id, int bid_gold, Message msg = null)
    {
        if (isReq)
        {
            GuildDemesne demesne = all_guild_demesnes.Find((GuildDemesne d) =>
            {
                return d.id == demesne_id;
            });
            if (demesne == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "错误的领地信息", Color.red));
                return;
            }
            if (!IsManager)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足,团长或副团长才能竞价领地", Color.red));
                return;
            }
            if (demesne.biding_remain_time <= 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "非竞价时间段", Color.red));
                return;
            }
            if (demesne.belong_guild_id == playerGuild.guildID)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法竞价已拥有的领地", Color.red));
                return;
            }
            if (bid_gold > playerGuild.Gold)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团黄金不足", Color.red));
                return;
            }
            if(demesne.biding_curr_gold >= bid_gold)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您竞价的黄金金额太低", Color.red));
                return;
            }
            if (demesne.require_level > playerGuild.guildLevel)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(false,
                    ViewBlock.ColorText(String.Format("贵军团等级不够,该领地须要{0}级军团方能竞价占领",demesne.require_level), CommonText.textColors[0])
                    , "提示"));
                return;
            }
            
            msg = new Message(3352);
            msg.PutInt(demesne_id);
            msg.PutInt(bid_gold);
            msg.Send();
        }
        else
        {
            // The bid state in the reply is applied before the code is checked, so even a refusal
            // refreshes the bidder and current gold. Only code 0 also sets the guild's remaining
            // gold.
            short return_code = msg.GetShort();
            demesne_id = msg.GetInt();
            int bider_id       = msg.GetInt();
            string bider_name = msg.GetString();
            int current_gold = msg.GetInt();
            int remain_gold  = msg.GetInt(); 
            GuildDemesne demesne = all_guild_demesnes.Find((GuildDemesne d) =>
            {
                return d.id == demesne_id;
            });
            if (demesne != null)
            {
                demesne.biding_guild_id    = bider_id;
                demesne.biding_guild_name  = bider_name;
                demesne.biding_curr_gold    = current_gold;
            }

            switch (return_code)
            {
                case 0:
                    playerGuild.Gold        = remain_gold;
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领地竞价成功,如果没有更高的出价,贵军团将获得占领该领地的机会!"));
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领地竞价失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领地竞价失败,服务器错误", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "非竞价时间段,请留意系统公告", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法竞价已拥有的领地", Color.red));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团当前已经是该领地的最高竞价,无法重复竞价", Color.red));
                    return;
                case -7:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团黄金不足", Color.red));
                    return;
                case -8:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您竞价的黄金金额太低", Color.red));
                    return;
                case -9:
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false,
                        ViewBlock.ColorText(String.Format("贵军团的领地数量已达到当前军团等级可拥有的领地数量上限({0})," + 
                        "可通过放弃当前已拥有的领地减少领地数量或升级军团等级来提升领地上限",playerGuild.demesneLim), CommonText.textColors[0])
                        , "提示"));
                    return;
                case -10:
                Control.guiManager.OpenGUI(new ShowInfoGUI(false,
                    ViewBlock.ColorText(String.Format("贵军团等级不够,该领地须要{0}级军团方能竞价占领", demesne.require_level), CommonText.textColors[0])
                    , "提示"));
                break;
            }
        }
    }

    /// <summary>
    /// Only a manager may give up a territory the guild owns, and only while biding_remain_time is
    /// above 0. The reply names who acted: only that player gets the tip, every receiver posts the
    /// chat line, and the owner is cleared only where the local data shows the player's guild as
    /// owner.
    /// </summary>
    public static void GiveUpDemesne(bool isReq, int demesne_id, Message msg = null)
    {
        if(isReq)
        {
            GuildDemesne demesne = all_guild_demesnes.Find( (GuildDemesne d) =>
            {
                return d.id == demesne_id;
            });
            if(demesne == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "错误的领地信息", Color.red));
                return; 
            }
            if (demesne.biding_remain_time <= 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "非竞价时间不能放弃领地", Color.red));
                return;
            }
            if(demesne.belong_guild_id != playerGuild.guildID)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "此领地非本军团占领", Color.red));
                return;
            }
            if(!IsManager)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足,团长或副团长才能放弃领地", Color.red));
                return;
            }

            msg = new Message(3353);
            msg.PutInt(demesne_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    demesne_id = msg.GetInt();
                    string demesne_name = msg.GetString();
                    int player_id = msg.GetInt();
                    string player_name = msg.GetString();
                    if (player_id == PlayerManager.player.id)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, String.Format("贵军团成功放弃军团领地[{0}]!", demesne_name)));
                    }
                    ChatSystemManager.HandleLoaclMessage(String.Format("军团管理员{0}放弃了军团领地[{1}]!", ChatMessage.PlayerString(player_id,player_name), demesne_name), ChatMessageChannel.EMSGTYPE_GUILD,(byte)0);
                    GuildDemesne demesne = all_guild_demesnes.Find( (GuildDemesne d) =>
                    {
                        return d.id == demesne_id;
                    });
                    if(demesne != null && demesne.belong_guild_id == playerGuild.guildID)
                    {
                        demesne.belong_guild_id = -1;
                        demesne.belong_guild_name = String.Empty;
                        demesne.reward_get_flat = 0;
                    }
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "放弃领地失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "放弃领地失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "非竞价时间不能放弃", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "此领地非本军团占领", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足,团长或副团长才能放弃领地", Color.red));
                    return;
            }
        }
    }

    /// <summary>
    /// Refreshes the owner and attack state of each listed territory, storing the remaining attack
    /// time with the local Time.time. Unknown ids are read and skipped.
    /// </summary>
    public static void GetDemesnesFightData(bool isReq, Message msg = null)
    {
       if (isReq)
        {
            msg = new Message(3354);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取领地战信息失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "获取领地战信息失败,服务器错误", Color.red));
                    return;
            }
            byte datatype       = msg.GetByte();
            short count         = msg.GetShort();
            for (short i = 0; i < count; i++)
            {
                int demesne_id          = msg.GetInt();
                int belong_guild_id     = msg.GetInt();
                string belong_guild_name= msg.GetString();
                int attack_guild_id     = msg.GetInt();
                string attack_guild_name= msg.GetString();
                byte attacking_flag     = msg.GetByte();
                int attacking_time      = msg.GetInt();
                float lastTime          = Time.time;
                GuildDemesne demesne = all_guild_demesnes.Find((GuildDemesne d) =>
                {
                    return d.id == demesne_id;
                });
                if (demesne == null)
                {
                    continue;
                }
                demesne.belong_guild_id         = belong_guild_id;
                demesne.belong_guild_name       = belong_guild_name;
                demesne.attacking_guild_id      = attack_guild_id;
                demesne.attacking_guild_name    = attack_guild_name;
                demesne.attacking_state         = attacking_flag;
                demesne.attacking_time_remain   = attacking_time;
                demesne.get_fight_data_time     = lastTime;
            }
        }
    }

    /// <summary>
    /// Local checks: a known territory, a manager, owned by some other guild, the level reached,
    /// and at least one rob item in the bag. A success reply marks the territory ATTACKING, posts a
    /// chat line for the attacker or defender, and in a scene asks the player to join within 30
    /// seconds.
    /// </summary>
    public static void LaunchGuildDemesneWar(bool isReq, int demesne_id, Message msg = null)
    {
        if(isReq)
        {
            GuildDemesne demesne = all_guild_demesnes.Find( (GuildDemesne d) =>
            {
                return d.id == demesne_id;
            });
            if(demesne == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "错误的领地信息", Color.red));
                return; 
            }
            if(!IsManager)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足,发起掠夺需要团长或副团长职位", Color.red));
                return;
            }
            if (demesne.belong_guild_id == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法对尚无归属的领地进行掠夺", Color.red));
                return;
            }
            if(demesne.belong_guild_id == playerGuild.guildID)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法掠夺属于本军团的领地", Color.red));
                return;
            }
            if(demesne.require_level > playerGuild.guildLevel)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, 
                    string.Format("贵军团等级不足,该领地需要{0}级的军团方能掠夺或竞价", demesne.require_level), Color.red));
                return;
            }
            if(Control.packageManager.GetPropsNumByID(GuildDemesne.rob_require_prop.id) < 1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3,
                    string.Format("您缺少发起领地掠夺所需的物品[{0}],无法发起掠夺", GuildDemesne.rob_require_prop.name), Color.red));
                return;
            }
            msg = new Message(3355);
            msg.PutInt(demesne_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    demesne_id = msg.GetInt();
                    byte activity_id = msg.GetByte();
                    int belong_guild_id = msg.GetInt();
                    string belong_guild_name = msg.GetString();
                    int attack_guild_id = msg.GetInt();
                    string attack_guild_name = msg.GetString();
                    GuildDemesne demesne = all_guild_demesnes.Find((GuildDemesne d) =>
                    {
                        return d.id == demesne_id;
                    });
                    if (demesne == null)
                    {
                        return;
                    }
                    demesne.belong_guild_id = belong_guild_id;
                    demesne.belong_guild_name = belong_guild_name;
                    demesne.attacking_guild_id = attack_guild_id;
                    demesne.attacking_guild_name = attack_guild_name;
                    demesne.attacking_state = (byte)GuildDemesne.DemesneState.ATTACKING;
                    // The attack timer restarts from the full fight_time_limit, stamped with the
                    // current Time.time. EnterGuildDemesne and HandleSceneLoaded age this same
                    // pair.
                    demesne.attacking_time_remain = demesne.fight_time_limit;
                    demesne.get_fight_data_time = Time.time;
                    // Activity DEMESNE_GET is worded as a capture; any other activity is worded as
                    // a raid.
                    string string_action = activity_id == (byte)GuildActivity.Type.DEMESNE_GET ? "攻占" : "掠夺";
                    if (attack_guild_id == playerGuild.guildID)
                    {
                        string belong_str = demesne.belong_guild_id != -1 ? String.Format("[{0}]军团的",demesne.belong_guild_name) : string.Empty;
                        ChatSystemManager.HandleLoaclMessage(String.Format("贵军团向{0}[{1}]发动了{2}的战斗!请有意参加进攻者速速查看军团活动界面并加入进攻战斗!", belong_str, demesne.name, string_action), ChatMessageChannel.EMSGTYPE_GUILD, (byte)0);
                    }
                    if(belong_guild_id == playerGuild.guildID)
                    {
                        ChatSystemManager.HandleLoaclMessage(String.Format("[{0}]军团向贵军团的[{1}]发动了{2}的战斗!请有意参加防守者速速查看军团活动界面并加入防守战斗!", demesne.attacking_guild_name, demesne.name, string_action), ChatMessageChannel.EMSGTYPE_GUILD, (byte)0);
                    }
                    if (PlayerManager.isInScene)
                    {
                        GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
                        {
                            return act.id == activity_id;
                        });
                        if (activity != null)
                        {
                            string strPrompt = String.Empty;
                            if (attack_guild_id == playerGuild.guildID){
                                strPrompt = string.Format(ViewBlock.ColorText ("我军已对{0}军团的{1}领地发起进攻！赶紧参战吧！",CommonText.textColors[0]), 
                                                  ViewBlock.ColorText ("["+belong_guild_name+"]",CommonText.textColors[9]),
                                                  ViewBlock.ColorText ("["+demesne.name+"]",CommonText.textColors[3]));
                            } else {
                                strPrompt = string.Format(ViewBlock.ColorText ("军团领地{1}正在被{0}进攻！请速速前往防守！",CommonText.textColors[0]),
                                                  ViewBlock.ColorText ("["+attack_guild_name+"]",CommonText.textColors[9]),
                                                  ViewBlock.ColorText ("["+demesne.name+"]",CommonText.textColors[3]));
                            }

                           Control.guiManager.OpenGUI(new QuestionGUI(strPrompt, "通知", "加入", "取消", new JoinGuildDemesneWarEvent(activity_id), null, 30f));
                        }
                    }
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "发起领地掠夺失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "发起领地掠夺失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, string.Format("您缺少发起领地掠夺所需的物品[{0}],无法发起掠夺", GuildDemesne.rob_require_prop.name), Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "您的权限不足,发起掠夺需要团长或副团长职位", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "该领地的掠夺战当前正在进行中,无法同时开启", Color.red));
                    return;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法掠夺属于本军团的领地", Color.red));
                    return;
                case -7:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "当前非领地掠夺时间段", Color.red));
                    return;
                case -8:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "该领地尚无所属军团,无法进行掠夺", Color.red));
                    return;
                case -9:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "该领地今日已被成功掠夺了,不可重复掠夺", Color.red));
                    return;
                case -10:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团等级不足,无法掠夺该领地", Color.red));
                    return;
                case -11:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "贵军团今日掠夺次数超过限制", Color.red));
                    return;
            }
        }
    }

    public static void EnterGuildDemesne(bool isReq, int demesne_id, Message msg = null)
    {
        // Only the owner or the attacking guild may try. A stale attack is first expired locally.
        // The attacker may then enter only in state 3, while the owner is not restricted by state.
        if(isReq)
        {
            GuildDemesne demesne = all_guild_demesnes.Find( (GuildDemesne d) =>
            {
                return d.id == demesne_id;
            });
            if(demesne == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "错误的领地信息", Color.red));
                return; 
            }
            if(demesne.belong_guild_id != playerGuild.guildID && demesne.attacking_guild_id != playerGuild.guildID)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "无法进入其他军团的领地", Color.red));
                return;
            }
            // Remaining time is attacking_time_remain minus the whole seconds since
            // get_fight_data_time. Example: 600 stored at Time.time 100 and checked at 705 gives
            // 600 - 605 = -5, so state 3 becomes 2.
            if (demesne.attacking_state == 3 && demesne.get_fight_data_time != -1 && demesne.attacking_time_remain - (int)(Time.time - demesne.get_fight_data_time) <= 0)
            {
                demesne.attacking_state = 2;
            }
            if (demesne.attacking_guild_id == playerGuild.guildID && demesne.attacking_state != 3)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "非战斗时段无法进入其他军团的领地", Color.red));
                return;
            }

            msg = new Message(3356);
            msg.PutInt(demesne_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "进入军团领地失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "进入军团领地失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "进入军团领地失败,非战斗时段", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "进入军团领地失败,进入人数已达上限", Color.red));
                    return;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "进入军团领地失败,您加入军团时间太短", Color.red));
                    break;

            }
        }
    }

    // 领取领地奖励
    public static void GetDemesneRewards(bool isReq, int demesne_id, Message msg)
    {
        // Requires reward_get_flat to be CAN_OBTAIN. The reply lists value rewards and then items;
        // both go into one Reward that is credited and shown. The territory's flag then becomes
        // NOT_OBTAIN.
        if(isReq)
        {
            GuildDemesne demesne = all_guild_demesnes.Find( (GuildDemesne d) =>
            {
                return d.id == demesne_id;
            });
            if(demesne == null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "错误的领地信息", Color.red));
                return; 
            }
            if (demesne.reward_get_flat != (byte)GuildDemesne.DemesneRewardState.CAN_OBTAIN)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "该领地没有可领取的奖励", Color.red));
                return;
            }
            msg = new Message(3357);
            msg.PutInt(demesne_id);
            msg.Send();
        }
        else
        {
            short return_code = msg.GetShort();
            switch (return_code)
            {
                case 0:
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取奖励失败", Color.red));
                    return;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取奖励失败,服务器错误", Color.red));
                    return;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取奖励失败,未达到领奖资格", Color.red));
                    return;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取奖励失败,您已领取过了", Color.red));
                    return;
            }
            demesne_id              = msg.GetInt();
            Reward reward           = new Reward();
            short type_count        = msg.GetShort();
            for (int i = 0; i < type_count; i++)
            {
                byte type   = msg.GetByte();
                int itype   = msg.GetInt();
                reward.SetValue(type, itype);
            }
            type_count              = msg.GetShort();
            if (type_count > 0)
            {
                reward.aAwardProps  = new Reward.Prop[type_count];
            }

            for (int i = 0; i < type_count; i++)
            {
                reward.aAwardProps[i]           = new Reward.Prop();
                reward.aAwardProps[i].iPropsId  = msg.GetInt();
                reward.aAwardProps[i].strName   = msg.GetString();
                reward.aAwardProps[i].iQuality  = msg.GetByte();
                reward.aAwardProps[i].iNum      = msg.GetInt();
            }
            reward.AddValueToPlayer(1, "军团领地奖励");
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "领取奖励成功" + reward.TipsForOneLine()));
            GuildDemesne demesne = all_guild_demesnes.Find( (GuildDemesne d) =>
            {
                return d.id == demesne_id;
            });
            if(demesne == null)
            {
                return;
            }
            demesne.reward_get_flat = (byte)GuildDemesne.DemesneRewardState.NOT_OBTAIN;
        }
    }

    // 领地战结果消息(反馈给参加了军团活动对抗的玩家消息)
    public static void HandleDemesneWarResult(Message msg)
    {
        short return_code = msg.GetShort();
        int demesne_id = msg.GetInt();
        byte atk_def_flg = msg.GetByte();
        int winner_guild_id = msg.GetInt();
        string winner_guild_name = msg.GetString();
        int loser_guild_id = msg.GetInt();
        string loser_guild_name = msg.GetString();
        byte battle_result = msg.GetByte();
        // winner_guild_id is treated as the attacking side. When it is the player's guild,
        // battle_result 1 is a win. Otherwise the player's guild defended, and it wins unless
        // battle_result is 1. Example: defending with battle_result 1 gives is_won false and the
        // defence-failed text.
        bool is_won = false;
        if (winner_guild_id == playerGuild.guildID)
            is_won = battle_result == 1;
        else
            is_won = !(battle_result == 1);
        string string_result = String.Empty;
        if (winner_guild_id == playerGuild.guildID)
        {
            if (is_won)
            {
                if (atk_def_flg == (byte)GuildActivity.Type.DEMESNE_GET)
                {
                    string_result = "攻占领地成功";
                }
                else
                {
                    string_result = "掠夺领地成功";
                }
            }
            else
            {
                if (atk_def_flg == (byte)GuildActivity.Type.DEMESNE_GET)
                {
                    string_result = "攻占领地失败";
                }
                else
                {
                    string_result = "掠夺领地失败";
                }
            }
        }
        else
        {
            if (is_won)
            {
                string_result = "防守领地成功";
            }
            else
            {
                string_result = "防守领地失败";
            }
        }

        GuildDemesne demesne = all_guild_demesnes.Find((GuildDemesne d) =>
        {
            return d.id == demesne_id;
        });

        // 场景通知
        if (Control.sceneManager.bigType == (int)BigType.TOWER_BATTLE && SceneManager.serverSceneID == demesne_id)
        {
            // Inside the matching tower battle scene, the result prompt opens or is reset. With a
            // known territory, a 25-second exit timer also starts.
            TowerPromptGUI tpGUI = (TowerPromptGUI)Control.guiManager.FindGUI(954);
            if (tpGUI == null)
            {
                Control.guiManager.OpenGUI(new TowerPromptGUI(is_won ? (int)TowerPromptGUI.Type.VICTORY : (int)TowerPromptGUI.Type.FAIL, string_result, 5f));
            }
            else
            {
                tpGUI.Reset(is_won ? (int)TowerPromptGUI.Type.VICTORY : (int)TowerPromptGUI.Type.FAIL, string_result, 3f);
            }

            // 打开退出按钮
            if (demesne != null)
            {
                Control.sceneManager.timeLimitTitle = "退出战场";
                Control.sceneManager.fLimitDelayTime = 0f;
                Control.sceneManager.fLimitTime = 25f;
                Control.sceneManager.isLimitTime = true;
                Control.sceneManager.isShowLimitOnTop = true;
            }
        }

        // 结果广播
        if (demesne != null)
        {
            // flag requires both member profit lists to be non-empty; only then does a won raid
            // mention profit the player can collect.
            bool flag = demesne.member_value_profit.Count > 0 && demesne.member_props_profit.Count > 0;
            // The suffix depends on the case: capture won, capture lost, raid won with profit,
            // raid won without profit (empty), or raid lost. It is appended only to attacker wins
            // and defender losses.
            string reward_string = atk_def_flg == (byte)GuildActivity.Type.DEMESNE_GET ? (is_won ? ",贵军团每日可获得该领地产出的收益!" : ",贵军团痛失该领地!") : (is_won ? (flag ? ",掠夺得到的领地收益可在领地界面中领取!" : string.Empty) : ",失去今日领地产出的部分收益!");
            string result_string;
            if (winner_guild_id == playerGuild.guildID)
            {
                if (is_won)
                {
                    if (atk_def_flg == (byte)GuildActivity.Type.DEMESNE_GET)
                    {
                        result_string = String.Format("经过一番奋勇作战,贵军团成功攻占[{0}]{1}", demesne.name, reward_string);
                    }
                    else
                    {
                        result_string = String.Format("经过一番奋勇作战,贵军团成功掠夺[{0}]{1}", demesne.name, reward_string);
                    }
                }
                else
                {
                    if (atk_def_flg == (byte)GuildActivity.Type.DEMESNE_GET)
                    {
                        result_string = String.Format("很遗憾,贵军团未能成功攻占[{0}]", demesne.name);
                    }
                    else
                    {
                        result_string = String.Format("很遗憾,贵军团未能成功掠夺[{0}]", demesne.name);
                    }
                }
            }
            else
            {
                if (is_won)
                {
                    if (atk_def_flg == (byte)GuildActivity.Type.DEMESNE_GET)
                    {
                        result_string = String.Format("经过一番奋勇作战,贵军团成功地阻止[{0}]被[{1}]军团攻占", demesne.name, winner_guild_name);
                    }
                    else
                    {
                        result_string = String.Format("经过一番奋勇作战,贵军团成功地阻止[{0}]被[{1}]军团掠夺", demesne.name, winner_guild_name);
                    }
                }
                else
                {
                    if (atk_def_flg == (byte)GuildActivity.Type.DEMESNE_GET)
                    {
                        result_string = String.Format("很遗憾,贵军团未能阻止[{0}]被[{1}]军团攻占{2}", demesne.name, winner_guild_name, reward_string);
                    }
                    else
                    {
                        result_string = String.Format("很遗憾,贵军团未能阻止[{0}]被[{1}]军团掠夺{2}", demesne.name, winner_guild_name, reward_string);
                    }
                }
            }
            ChatSystemManager.HandleLoaclMessage(result_string, ChatMessageChannel.EMSGTYPE_GUILD, (byte)1);
        }
    }

	#endregion

    // 需要在场景切换后清除战场数据的军团活动
    private static GuildActivity needClearBattleInfoActivity = null;
    /// <summary>
    /// Clears the parked activity's battle data once and forgets the activity. HandleSceneLoaded
    /// and Reset call this.
    /// </summary>
    public static void ClearActivityBattle()
    {
        if (needClearBattleInfoActivity != null)
        {
            needClearBattleInfoActivity.ClearBattle();
            needClearBattleInfoActivity = null;
        }
    }
    // 场景加载消息,处理与军团比赛，军团领地相关逻辑
    public static void HandleSceneLoaded()
    {
        // Called after a scene loads. It requests own-guild info until the first load, clears
        // parked battle data and the fight lists, and disables attacks in guild battle scenes. It
        // also sets up the tower battle prompt and timer, and for GUILD_ACTIVITY_3 charges the
        // join contribution locally and parks the activity for clearing.
        if (!isInitedSelfGuild)
        {
            GetGuildInfo(true,-1,null);
        }
        ClearActivityBattle();
        is_self_in_guild_fight = false;
        if (our_fight_teammates != null)
        {
            our_fight_teammates.Clear();
            our_fight_teammates = null;
        }
        
        if (enemy_fight_teammates != null)
        {
            enemy_fight_teammates.Clear();
            enemy_fight_teammates = null;
        }
        if (Control.sceneManager.bigType == (int)BigType.GUILD_BATTLE || 
            Control.sceneManager.bigType == (int)BigType.GUILD_DEMESNE_BATTLE)
        {
            Control.fightGUI.SetAttackActive(false);
        }
        // 如果是战场
        if (Control.sceneManager.bigType == (int)BigType.TOWER_BATTLE)
        {
            string message = String.Empty;
            GuildDemesne demesne = all_guild_demesnes.Find((GuildDemesne d) =>
            {
                return d.id == SceneManager.serverSceneID;
            });
            if (demesne != null)
            {
                if (demesne.attacking_guild_id == playerGuild.guildID)
                {
                    message = "消灭敌方所有防御塔后摧毁敌人主基地获胜";
                }
                else
                {
                    message = "防御敌人摧毁主基地并坚持到时间结束获胜";
                }
                // 设置时间限制
                Control.sceneManager.timeLimitTitle = "战斗时限";
                Control.sceneManager.fLimitDelayTime = 60f;
                // Remaining fight time is aged by the time since the last fight-data fetch and
                // clamped at 0. Example: 900 stored at Time.time 200 and loaded at 260 gives 840.
                Control.sceneManager.fLimitTime = Mathf.Max(0f, demesne.attacking_time_remain - (Time.time - demesne.get_fight_data_time));
                Control.sceneManager.isLimitTime = true;
                Control.sceneManager.isShowLimitOnTop = true;

            }
            TowerPromptGUI tpGUI = (TowerPromptGUI)Control.guiManager.FindGUI(954);
            if (tpGUI == null)
            {
               Control.guiManager.OpenGUI(new TowerPromptGUI((int)TowerPromptGUI.Type.GUID, message, 5f));
            }
            else
            {
                tpGUI.Reset((int)TowerPromptGUI.Type.GUID, message, 3f);
            }
        }
        if (Control.sceneManager.bigType == (int)BigType.GUILD_ACTIVITY_3)
        {
            GuildActivity activity_3 = GuildManager.GuildActivities.Find(
                (GuildActivity _activity) =>
                {
                    return _activity.id == (byte)GuildActivity.Type.HGZT_BATTLE;
                });
            // The contribution cost is taken locally on each load of this scene type when
            // join_cost_contribution is above -1. The activity is parked so its battle data clears
            // on the next scene load.
            if(activity_3.join_cost_contribution > -1)
            {
                playerGuild.playerContribution -= activity_3.join_cost_contribution;
                string string_contribution = String.Format("参加军团活动,军团贡献度-{0}", activity_3.join_cost_contribution);
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, string_contribution));
                ChatSystemManager.HandleLoaclMessage(string_contribution, ChatMessageChannel.EMSGTYPE_SYSTEM, (byte)0);
            }
            needClearBattleInfoActivity = activity_3;
        }
    }

    // 是否在加入了活动战斗
    public static bool IsInActivityTeam(byte activity_id)
    {
        // True only when the activity exists, is not in state 0, and the player's id is in one of
        // its own-guild teams. Enemy teams are not checked.
        bool in_it = false;
        GuildActivity activity = guildActivityList.Find((GuildActivity act) =>
        {
            return act.id == activity_id;
        });
        if (activity == null || activity.state == 0)
        {
            return false;
        }
        foreach (List<GuildWarPlayer> list in activity.our_teams.Values)
        {
            GuildWarPlayer self_p = list.Find((GuildWarPlayer p) =>
            {
                return p.id == PlayerManager.player.id;
            });
            if (self_p != null)
            {
                in_it = true;
                break;
            }
        }
        return in_it;
    }

    /// <summary>
    /// Closes a fixed set of GUI ids, including the activity screens. CreateGuild, QuitGuild and
    /// ManageMember call it when the player creates, leaves or is expelled from a guild.
    /// </summary>
    public static void CloseAllGuildGUI()
    {
        Control.guiManager.CloseGUI(451);
        Control.guiManager.CloseGUI(452);
        Control.guiManager.CloseGUI(453);
        Control.guiManager.CloseGUI(454);
        Control.guiManager.CloseGUI(455);
        Control.guiManager.CloseGUI(456);
        // 关闭军团活动界面
        Control.guiManager.CloseGUI(457);
        Control.guiManager.CloseGUI(458);
    }
    #region 工具方法
    // 成员管理操作的权限判断
    public static bool ManagePermission(byte op_type, byte duty)
    {
        // Duty 1 may perform every listed operation. Duty 2 may promote, demote, expel, approve
        // and reject, but may not clear applicants or transfer leadership. Other duties and
        // unknown operations get false.
        switch (op_type)
        {
            case (byte)GuildRelated.ManageOpType.Promotion:
            case (byte)GuildRelated.ManageOpType.Demotion:
                return duty == 1 || duty == 2;
            case (byte)GuildRelated.ManageOpType.ClearApprovers:
            case (byte)GuildRelated.ManageOpType.TransferLeader:
                return duty == 1;
            case (byte)GuildRelated.ManageOpType.Expulsion:
            case (byte)GuildRelated.ManageOpType.ApproveIn:
            case (byte)GuildRelated.ManageOpType.Reject:
                return duty == 1 || duty == 2;
            default:
                return false;
        }
    }

    public static bool IsLeader
    {
        get
        {
            // Leader means duty 1 while in a guild (guildID not -1).
            return playerGuild.guildID != -1 && playerGuild.playerDuty == 1;
        }
    }

    public static bool IsManager
    {
        get
        {
            // Manager means duty 1 or 2 while in a guild. The manager-only requests here check
            // this.
            return playerGuild.guildID != -1 && (playerGuild.playerDuty == 1 || playerGuild.playerDuty == 2);
        }
    }

    public static bool IsHasGuild
    {
        get
        {
            // Having a guild requires both a guild id and a non-zero duty. This matches
            // GetGuildInfo, which keeps only guilds with a non-zero playerDuty.
            return playerGuild.guildID != -1 && playerGuild.playerDuty != 0;
        }
    }

    // 团长(及副团长)长时间未登录时可被弹劾
    public static bool IsCanUsurp
    {
        get
        {
            // Uses only the cached member list of the player's guild; without it the result is
            // false. The player must not be leader, and the cached duty-1 member must have
            // login_days above UsurpLeaderDays. A player above duty 2 also needs every cached
            // duty-2 member past the same limit. Example with limit 7: leader at 9 and one
            // assistant at 3 give true for a duty-2 player and false for duty 4.
            List<GuildMember> list = null;
            if (MemberCache.ContainsKey(PlayerGuild.guildID))
            {
                list = MemberCache[PlayerGuild.guildID];
            }
            bool can_usurp = false;
            if (!IsLeader)
            {
                GuildMember leader = null;
                if (list != null)
                {
                    leader = list.Find((GuildMember m) =>
                    {
                        return m.duty == 1;
                    });
                }
                can_usurp = leader != null && leader.login_days > UsurpLeaderDays;
                if (PlayerGuild.playerDuty > 2)
                {
                    List<GuildMember> assistants = null;
                    if (list != null)
                    {
                        assistants = list.FindAll((GuildMember m) =>
                        {
                            return m.duty == 2;
                        });
                    }
                    if (assistants != null)
                    {
                        foreach (GuildMember assistant in assistants)
                        {
                            if (assistant.login_days <= UsurpLeaderDays)
                            {
                                can_usurp = false;
                                break;
                            }
                        }
                    }
                }
            }
            return can_usurp;
        }
    }

    // 数据转换
    public static string DutyName(byte duty)
    {
        // Server-defined names come first. Otherwise the built-in labels for the five DutyType
        // values are used, and anything else gives an empty string.
        if (guildDutyDictionary.ContainsKey(duty))
        {
            return guildDutyDictionary[duty].duty_name;
        }
        switch(duty)
        {
            case (byte)GuildRelated.DutyType.GUILD_LEADER:
                return "团长";
            case (byte)GuildRelated.DutyType.GUILD_ASSISTANT:
                return "副团长";
            case (byte)GuildRelated.DutyType.GUILD_CORE:
                return "骨干";
            case (byte)GuildRelated.DutyType.GUILD_MEMBER:
                return "成员";
            case (byte)GuildRelated.DutyType.GUILD_TRAINEE:
                return "新成员";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps days since last login to a label.
    /// </summary>
    public static string DayName(byte days)
    {
        // Days 0 to 6 each get their own label; every value from 7 up to 255 reads 超过6天.
        switch(days)
        {
            case 0:
                return "今天";
            case 1:
                return "昨天";
            case 2:
                return "前天";
            case 3:
                return "3天前";
            case 4:
                return "4天前";
            case 5:
                return "5天前";
            case 6:
                return "6天前";
            default:
            return "超过6天";
        }
    }
    #endregion
}
