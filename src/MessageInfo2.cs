/// <summary>
/// Declares numeric message codes as public short constants, grouped by game feature, with a C2S
/// and an S2C name for most operations. For every pair whose names match after the prefix, the S2C
/// value is the C2S value plus 10000: DB_SYN is 203 and 10203, LOGIN_FUBEN is 2001 and 12001,
/// PET_GET_ALL is 4200 and 14200. Many S2C codes, often ending in SYN, have no C2S constant in this
/// class at their value minus 10000. The class has no state and no methods, and because every
/// member is const, any code that reads one gets the literal value compiled into itself, so a
/// changed value reaches callers only after they are rebuilt.
/// </summary>
public class MessageInfo2
{
	/// <summary>
	/// The offset also applies below 1000: 203 + 10000 = 10203 and 507 + 10000 = 10507, so the
	/// reply value of such a code has five digits beginning with 10.
	/// </summary>
	public const short C2S_DB_SYN = 203;
	public const short C2S_CHECK_NETWORK = 507;
	public const short S2C_CHECK_NETWORK = 10507;
	public const short S2C_DB_SYN = 10203;
	/// <summary>
	/// Skill requests sit in the 1000s and their replies in the 11000s, for example LEVELUP_SKILL
	/// 1002 maps to 11002; GET_PASSIVE_SKILL at 1040 is set apart from the other skill codes by the
	/// trial tower, elite fuben and tili codes between 1027 and 1031.
	/// </summary>
	public const short C2S_LEVELUP_SKILL = 1002;
	public const short C2S_EQUIP_SKILL = 1003;
	public const short C2S_LEARN_SKILL = 1004;
	public const short C2S_BUY_TRIAL_TOWER_TIME = 1027;
	public const short C2S_BUY_ELITE_FUBEN_TIME = 1028;
	public const short C2S_REFRESH_TRIAL_TOWER_TIME = 1029;
	public const short C2S_REFRESH_ELITE_FUBEN_TIME = 1030;
	public const short C2S_REFRESH_TILI = 1031;
	public const short C2S_GET_PASSIVE_SKILL = 1040;
	public const short S2C_LEVELUP_SKILL = 11002;
	public const short S2C_EQUIP_SKILL = 11003;
	public const short S2C_LEARN_SKILL = 11004;
	/// <summary>
	/// DROP_DATA 11009, MECHANIC_DROP 11016, TASK_DROP 11024 and the SYN codes at 11025, 11026 and
	/// 11032, along with 11033, 11038 and 11039, have no C2S constant at 1009, 1016, 1024, 1025,
	/// 1026, 1032, 1033, 1038 or 1039 in this class.
	/// </summary>
	public const short S2C_DROP_DATA = 11009;
	public const short S2C_MECHANIC_DROP = 11016;
	public const short S2C_TASK_DROP = 11024;
	public const short S2C_ENHANCED_LEVEL_SYN = 11025;
	public const short S2C_GOLDEN_GENERALCARD_COUNT_SYN = 11026;
	/// <summary>
	/// Declarations are not in numeric order: 11032 comes before 11027 to 11031 here, so finding a
	/// free value for a new code means searching the whole class rather than looking at the
	/// neighbouring lines.
	/// </summary>
	public const short S2C_SPIRIT_LEVEL_SYN = 11032;
	public const short S2C_BUY_TRIAL_TOWER_TIME = 11027;
	public const short S2C_BUY_ELITE_FUBEN_TIME = 11028;
	public const short S2C_REFRESH_TRIAL_TOWER_TIME = 11029;
	public const short S2C_REFRESH_ELITE_FUBEN_TIME = 11030;
	public const short S2C_REFRESH_TILI = 11031;
	public const short S2C_USE_TILI_YAOSHUI = 11033;
	public const short S2C_GUILD_SYN = 11038;
	public const short S2C_USE_LIHUA = 11039;
	public const short S2C_GET_PASSIVE_SKILL = 11040;
	/// <summary>
	/// Every request from here to C2S_DIVORCE_STUCK has an S2C constant at the same number plus
	/// 10000, such as CREATE_TEAM 2012 and 12012 or REQ_SCENE_ROLE_DATA 2300 and 12300.
	/// </summary>
	public const short C2S_LOGIN_FUBEN = 2001;
	public const short C2S_LOGOUT_FUBEN = 2004;
	public const short C2S_GET_ALL_PIANZHANF_INFO = 2006;
	public const short C2S_GET_TEAMS_INFO = 2011;
	public const short C2S_CREATE_TEAM = 2012;
	public const short C2S_EXIT_TEAM = 2013;
	public const short C2S_TEAM_INVITE = 2014;
	public const short C2S_REPLY_TEAM_INVITE = 2015;
	public const short C2S_JOIN_TEAM = 2016;
	public const short C2S_ENFORCE_EXIT_TEAM = 2017;
	public const short C2S_QUICK_JOIN_TEAM = 2018;
	public const short C2S_FIGHT_INVITE = 2033;
	public const short C2S_REPLY_FIGHT_INVITE = 2034;
	public const short C2S_LOGIN_FIELD = 2042;
	public const short C2S_MODIFY_PLAYER_NAME = 2043;
	public const short C2S_MODIFY_CLAN_NAME = 2044;
	public const short C2S_REQ_MODIFY_NAME_LIST = 2045;
	public const short C2S_LOGIN_GUIDE_SCENE = 2046;
	public const short C2S_GET_LIMIT_TOWER_INFO = 2047;
	public const short C2S_TEAM_INVITE_AI = 2048;
	public const short C2S_GET_AI_TEAM_INFO = 2049;
	/// <summary>
	/// SEVENSTAR and ARENACONTEST requests 2035 to 2041 fill the gap between FIGHT_INVITE and
	/// REPLY_FIGHT_INVITE at 2033 and 2034 and LOGIN_FIELD at 2042, while the later ARENACONTEST
	/// codes jump to 2531 to 2534 and 2250.
	/// </summary>
	public const short C2S_SEVENSTAR_GET_INFO = 2035;
	public const short C2S_SEVENSTAR_CHECK_START = 2036;
	public const short C2S_ARENACONTEST_GET_INFO = 2037;
	public const short C2S_ARENACONTEST_APPLY = 2038;
	public const short C2S_ARENACONTEST_CHALLENGE_CHAMPION = 2039;
	public const short C2S_ARENACONTEST_EXIT_QUEUE = 2040;
	public const short C2S_ARENACONTEST_EXIT_GUI = 2041;
	public const short C2S_ARENACONTEST_REFRESH_QUEUE = 2531;
	public const short C2S_ARENACONTEST_BATTLE_LOG_SYNC = 2532;
	public const short C2S_ARENACONTEST_TOP_SYNC = 2533;
	public const short C2S_ARENACONTEST_SYNC = 2534;
	public const short C2S_ARENACONTEST_RESULT = 2250;
	public const short C2S_REQ_SCENE_ROLE_DATA = 2300;
	public const short C2S_DIVORCE_STUCK = 2301;
	public const short S2C_LOGIN_FUBEN = 12001;
	public const short S2C_LOGOUT_FUBEN = 12004;
	public const short S2C_GET_ALL_PIANZHANF_INFO = 12006;
	public const short S2C_GET_TEAMS_INFO = 12011;
	public const short S2C_CREATE_TEAM = 12012;
	public const short S2C_EXIT_TEAM = 12013;
	public const short S2C_TEAM_INVITE = 12014;
	public const short S2C_REPLY_TEAM_INVITE = 12015;
	public const short S2C_JOIN_TEAM = 12016;
	public const short S2C_ENFORCE_EXIT_TEAM = 12017;
	public const short S2C_QUICK_JOIN_TEAM = 12018;
	public const short S2C_LOGIN_FIELD = 12042;
	public const short S2C_MODIFY_PLAYER_NAME = 12043;
	public const short S2C_MODIFY_CLAN_NAME = 12044;
	public const short S2C_REQ_MODIFY_NAME_LIST = 12045;
	public const short S2C_LOGIN_GUIDE_SCENE = 12046;
	public const short S2C_GET_LIMIT_TOWER_INFO = 12047;
	public const short S2C_TEAM_INVITE_AI = 12048;
	public const short S2C_GET_AI_TEAM_INFO = 12049;
	public const short S2C_FIGHT_INVITE = 12033;
	public const short S2C_REPLY_FIGHT_INVITE = 12034;
	/// <summary>
	/// FIGHT_BEGIN 12308 and FIGHT_END 12309 have no request constant at 2308 or 2309 in this
	/// class, unlike the paired replies around them.
	/// </summary>
	public const short S2C_FIGHT_BEGIN = 12308;
	public const short S2C_FIGHT_END = 12309;
	public const short S2C_SEVENSTAR_GET_INFO = 12035;
	public const short S2C_SEVENSTAR_CHECK_START = 12036;
	public const short S2C_ARENACONTEST_GET_INFO = 12037;
	public const short S2C_ARENACONTEST_APPLY = 12038;
	public const short S2C_ARENACONTEST_CHALLENGE_CHAMPION = 12039;
	public const short S2C_ARENACONTEST_EXIT_QUEUE = 12040;
	public const short S2C_ARENACONTEST_EXIT_GUI = 12041;
	public const short S2C_ARENACONTEST_REFRESH_QUEUE = 12531;
	public const short S2C_ARENACONTEST_BATTLE_LOG_SYNC = 12532;
	public const short S2C_ARENACONTEST_TOP_SYNC = 12533;
	public const short S2C_ARENACONTEST_SYNC = 12534;
	public const short S2C_ARENACONTEST_RESULT = 12250;
	/// <summary>
	/// INIT_TEAM_DATA 12505 and TEAM_SYN 12506 likewise have no C2S value at 2505 or 2506.
	/// </summary>
	public const short S2C_INIT_TEAM_DATA = 12505;
	public const short S2C_TEAM_SYN = 12506;
	public const short S2C_REQ_SCENE_ROLE_DATA = 12300;
	public const short S2C_DIVORCE_STUCK = 12301;
	/// <summary>
	/// Scene movement and combat requests run from 2103 to 2235; many SYN codes between 12104 and
	/// 12247 have no request, for example ROLE_DEATH_SYN 12208 has no 2208.
	/// </summary>
	public const short C2S_SCENE_MOVE = 2103;
	public const short C2S_GET_ROLE_SCENE_POS = 2106;
	public const short C2S_ATTACK = 2200;
	/// <summary>
	/// C2S_HIT and S2C_HIT_SYN share a stem but not the plain offset: 2202 + 10000 = 12202, whereas
	/// S2C_HIT_SYN is 12203, and no constant here holds 12202.
	/// </summary>
	public const short C2S_HIT = 2202;
	/// <summary>
	/// C2S_SKILL_MOVE 2205 and S2C_SKILL_MOVE_SYN 12206 also differ by 10001 rather than 10000.
	/// </summary>
	public const short C2S_SKILL_MOVE = 2205;
	public const short C2S_REQ_ROLE_DATA = 2207;
	public const short C2S_REVIVAL = 2209;
	public const short C2S_REQ_FUBEN_POS = 2211;
	public const short C2S_OPEN_STROE = 2216;
	public const short C2S_FUBEN_MOVE = 2217;
	public const short C2S_REQ_BASIC_ATTR = 2220;
	public const short C2S_REQ_REAL_ATTR = 2221;
	public const short C2S_REQ_FUBEN_ROLE_DATA = 2222;
	public const short C2S_GET_ENTITY_AROUND = 2224;
	public const short C2S_TRIGGER_EVENT = 2235;
	public const short S2C_SCENE_MOVE = 12103;
	public const short S2C_ROLE_FUBEN_MOVE_SYN = 12104;
	public const short S2C_ROLE_SCENE_MOVE_SYN = 12106;
	public const short S2C_SYN_ROLE_EXIT = 12108;
	public const short S2C_FUBEN_MOVE = 12217;
	public const short S2C_ATTACK = 12200;
	public const short S2C_ATTACK_SYN = 12201;
	public const short S2C_HIT_SYN = 12203;
	public const short S2C_INTERRUPT_SYN = 12204;
	public const short S2C_SKILL_MOVE_SYN = 12206;
	public const short S2C_ROLE_DATA_SYN = 12207;
	public const short S2C_ROLE_DEATH_SYN = 12208;
	public const short S2C_REVIVAL = 12209;
	public const short S2C_ROLE_REVIVAL_SYN = 12210;
	/// <summary>
	/// MONSTER_MOVE_SYN at 12211 is C2S_REQ_FUBEN_POS 2211 plus 10000 although the names differ, so
	/// a value reached by the offset does not always point to a name of the same stem.
	/// </summary>
	public const short S2C_MONSTER_MOVE_SYN = 12211;
	public const short S2C_MONSTER_BORN = 12214;
	public const short S2C_COMPLETE_FUBEN_SYN = 12215;
	public const short S2C_FLOP = 12216;
	public const short S2C_FUBEN_EFFECT_PLAY = 12218;
	public const short S2C_FUBEN_NPC_CHAT = 12219;
	public const short S2C_REQ_BASIC_ATTR = 12220;
	public const short S2C_REQ_REAL_ATTR = 12221;
	public const short S2C_ENTITY_SYN = 12222;
	public const short S2C_INIT_TOWEROFDEFE = 12223;
	public const short S2C_GET_ENTITY_AROUND = 12224;
	/// <summary>
	/// Codes 12227 through 12247 below have no C2S constant at their value minus 10000, for example
	/// GATE_INTERNAL_PORTAL 12236 has no 2236.
	/// </summary>
	public const short S2C_EVENT_STATE_SYNC = 12227;
	public const short S2C_GATE_INTERNAL_PORTAL = 12236;
	public const short S2C_GATE_EXTERNAL_PORTAL = 12237;
	public const short S2C_MONSTER_STATUS_SYN = 12240;
	public const short S2C_TOWER_STATUS_SYN = 12242;
	public const short S2C_TOWER_AWARD = 12243;
	public const short S2C_SET_CAMP = 12244;
	public const short S2C_WILD_ENTITY_SYN = 12247;
	/// <summary>
	/// Clan requests take 2023 to 2031 and map one to one onto replies 12023 to 12031; numerically
	/// this block lies between the team codes ending at 2018 and FIGHT_INVITE at 2033, with
	/// PET_GET_FUBEN_INFO using the remaining 2032.
	/// </summary>
	public const short C2S_CREATE_CLAN = 2023;
	public const short C2S_EXIT_CLAN = 2024;
	public const short C2S_CLAN_INVITE = 2025;
	public const short C2S_REPLY_CLAN_INVITE = 2026;
	public const short C2S_ENFORCE_EXIT_CLAN = 2027;
	public const short C2S_APPOINTED_CLAN_LEADER = 2028;
	public const short C2S_APPLY_ATHLETICS = 2029;
	public const short C2S_LOGIN_BATTLEFIELD = 2030;
	public const short C2S_GET_CLAN_INFO = 2031;
	public const short S2C_CREATE_CLAN = 12023;
	public const short S2C_EXIT_CLAN = 12024;
	public const short S2C_CLAN_INVITE = 12025;
	public const short S2C_REPLY_CLAN_INVITE = 12026;
	public const short S2C_ENFORCE_EXIT_CLAN = 12027;
	public const short S2C_APPOINTED_CLAN_LEADER = 12028;
	public const short S2C_APPLY_ATHLETICS = 12029;
	public const short S2C_LOGIN_BATTLEFIELD = 12030;
	public const short S2C_GET_CLAN_INFO = 12031;
	/// <summary>
	/// Clan and athletics sync codes 12517 to 12530 have no requests and share the 12500s with
	/// TEAM_SYN codes 12505 and 12506 and the arena codes 12531 to 12534, so a new value in that
	/// band must be checked against all three groups.
	/// </summary>
	public const short S2C_CLAN_SYN = 12517;
	public const short S2C_ATHLETICS_READY_SYN = 12518;
	public const short S2C_ATHLETICS_START_SYN = 12519;
	public const short S2C_ATHLETICS_RESULT_SYN = 12520;
	public const short S2C_ATHLETICS_RESET_SYN = 12521;
	public const short S2C_ATHLETICS_STATISTICS = 12524;
	public const short S2C_REFRESH_FUBEN_JINDU = 12527;
	public const short S2C_ATHLETICS_READY = 12530;
	/// <summary>
	/// GET_ALL_TRIALS 2007 and GET_ALL_TOWER 2008 follow GET_ALL_PIANZHANF_INFO at 2006
	/// numerically, although they are declared far from it.
	/// </summary>
	public const short C2S_GET_ALL_TRIALS = 2007;
	public const short C2S_GET_ALL_TOWER = 2008;
	public const short S2C_GET_ALL_TRIALS = 12007;
	public const short S2C_GET_ALL_TOWER = 12008;
	/// <summary>
	/// Pet requests are spread over four ranges: CATCH at 1036 beside the skill codes,
	/// GET_FUBEN_INFO at 2032, CHANGE_AI, CALL and DISBAND at 2293, 2302 and 2303, and the rest at
	/// 4200 to 4219; every one still pairs with an S2C value 10000 higher.
	/// </summary>
	public const short C2S_PET_CATCH = 1036;
	public const short C2S_PET_CALL = 2302;
	public const short C2S_PET_DISBAND = 2303;
	public const short C2S_PET_GET_FUBEN_INFO = 2032;
	public const short C2S_PET_CHANGE_AI = 2293;
	public const short C2S_PET_GET_ALL = 4200;
	public const short C2S_PET_CHANGE_NAME = 4201;
	public const short C2S_PET_BACK_ZERO = 4203;
	public const short C2S_PET_EXPE = 4204;
	public const short C2S_PET_IMPROVE_LOYALTY = 4205;
	public const short C2S_PET_SAVE_ATTRIBUTE = 4206;
	public const short C2S_PET_FEED = 4207;
	public const short C2S_PET_GROW_UP = 4208;
	public const short C2S_PET_RESET_APTITUDE = 4209;
	public const short C2S_PET_SET_STATE = 4210;
	public const short C2S_PET_RELEASE = 4211;
	public const short C2S_PET_CHECK = 4214;
	public const short C2S_PET_LOCK = 4217;
	public const short C2S_PET_RESET_SKILL = 4218;
	public const short C2S_PET_INHERIT = 4219;
	/// <summary>
	/// PET_CREATE 11035, PET_CALL_BOSS 12294, S2c_PET_LOYALTY_SYN 12307, PET_LEVEL_UP 14202,
	/// PET_USE_EGG 14212 and PET_USE_EX 14213 have no matching C2S value, so 4202, 4212 and 4213
	/// are not used as requests in this class.
	/// </summary>
	public const short S2C_PET_CREATE = 11035;
	public const short S2C_PET_CATCH = 11036;
	public const short S2C_PET_CALL = 12302;
	public const short S2C_PET_DISBAND = 12303;
	public const short S2c_PET_LOYALTY_SYN = 12307;
	public const short S2C_PET_GET_FUBEN_INFO = 12032;
	public const short S2C_PET_CHANGE_AI = 12293;
	public const short S2C_PET_CALL_BOSS = 12294;
	public const short S2C_PET_GET_ALL = 14200;
	public const short S2C_PET_CHANGE_NAME = 14201;
	public const short S2C_PET_LEVEL_UP = 14202;
	public const short S2C_PET_BACK_ZERO = 14203;
	public const short S2C_PET_EXPE = 14204;
	public const short S2C_PET_IMPROVE_LOYALTY = 14205;
	public const short S2C_PET_SAVE_ATTRIBUTE = 14206;
	public const short S2C_PET_FEED = 14207;
	public const short S2C_PET_GROW_UP = 14208;
	public const short S2C_PET_RESET_APTITUDE = 14209;
	public const short S2C_PET_SET_STATE = 14210;
	public const short S2C_PET_RELEASE = 14211;
	public const short S2C_PET_USE_EGG = 14212;
	public const short S2C_PET_USE_EX = 14213;
	public const short S2C_PET_CHECK = 14214;
	public const short S2C_PET_LOCK = 14217;
	public const short S2C_PET_RESET_SKILL = 14218;
	public const short S2C_PET_INHERIT = 14219;
	/// <summary>
	/// ONHOOK codes use the block starting at 4800 and pair directly, 4800 to 4803 with 14800 to
	/// 14803.
	/// </summary>
	public const short C2S_ONHOOK_INIT = 4800;
	public const short C2S_ONHOOK_START = 4801;
	public const short C2S_ONHOOK_AWARD = 4802;
	public const short C2S_ONHOOK_CANCEL = 4803;
	public const short S2C_ONHOOK_INIT = 14800;
	public const short S2C_ONHOOK_START = 14801;
	public const short S2C_ONHOOK_AWARD = 14802;
	public const short S2C_ONHOOK_CANCEL = 14803;
	/// <summary>
	/// MONEYTREE codes start a new block at 5000, giving replies 15000 and 15001.
	/// </summary>
	public const short C2S_MONEYTREE_INIT = 5000;
	public const short C2S_MONEYTREE_SHAKE = 5001;
	public const short S2C_MONEYTREE_INIT = 15000;
	public const short S2C_MONEYTREE_SHAKE = 15001;
	/// <summary>
	/// The fifteen MENTORSHIP requests 5300 to 5314 are contiguous and mirrored by fifteen replies
	/// 15300 to 15314, so the next free values in this block are 5315 and 15315.
	/// </summary>
	public const short C2S_MENTORSHIP_INIT_DATA = 5300;
	public const short C2S_MENTORSHIP_GET_SELF_DATA = 5301;
	public const short C2S_MENTORSHIP_INHERIT = 5302;
	public const short C2S_MENTORSHIP_EXERCISE = 5303;
	public const short C2S_MENTORSHIP_INITIATIVE_EXIT = 5304;
	public const short C2S_MENTORSHIP_ENFORCE_EXIT = 5305;
	public const short C2S_MENTORSHIP_GRADUATE = 5306;
	public const short C2S_MENTORSHIP_GET_ROUNDUP_DATA = 5307;
	public const short C2S_MENTORSHIP_REGISTER_MASTER = 5308;
	public const short C2S_MENTORSHIP_REGISTER_PRENTICE = 5309;
	public const short C2S_MENTORSHIP_CANCEL_REGISTER = 5310;
	public const short C2S_MENTORSHIP_APPRENTICE = 5311;
	public const short C2S_MENTORSHIP_REPLY_APPRENTICE = 5312;
	public const short C2S_MENTORSHIP_RECRUIT = 5313;
	public const short C2S_MENTORSHIP_REPLY_RECRUIT = 5314;
	public const short S2C_MENTORSHIP_INIT_DATA = 15300;
	public const short S2C_MENTORSHIP_GET_SELF_DATA = 15301;
	public const short S2C_MENTORSHIP_INHERIT = 15302;
	public const short S2C_MENTORSHIP_EXERCISE = 15303;
	public const short S2C_MENTORSHIP_INITIATIVE_EXIT = 15304;
	public const short S2C_MENTORSHIP_ENFORCE_EXIT = 15305;
	public const short S2C_MENTORSHIP_GRADUATE = 15306;
	public const short S2C_MENTORSHIP_GET_ROUNDUP_DATA = 15307;
	public const short S2C_MENTORSHIP_REGISTER_MASTER = 15308;
	public const short S2C_MENTORSHIP_REGISTER_PRENTICE = 15309;
	public const short S2C_MENTORSHIP_CANCEL_REGISTER = 15310;
	public const short S2C_MENTORSHIP_APPRENTICE = 15311;
	public const short S2C_MENTORSHIP_REPLY_APPRENTICE = 15312;
	public const short S2C_MENTORSHIP_RECRUIT = 15313;
	public const short S2C_MENTORSHIP_REPLY_RECRUIT = 15314;
	/// <summary>
	/// Mount requests use 5700 to 5711 with gaps at 5705, 5707, 5709 and 5710, while MOUNT_SUMMON
	/// sits at 2310 among the scene codes; its reply 12310 keeps the same offset.
	/// </summary>
	public const short C2S_MOUNT_INIT_DATA = 5700;
	public const short C2S_MOUNT_TRANING = 5701;
	public const short C2S_MOUNT_INCREASE_SPEED = 5702;
	public const short C2S_RIDING_TRAINING = 5703;
	public const short C2S_RIDING_ATTR_SYN = 5704;
	public const short C2S_MOUNT_SET_STATE = 5706;
	public const short C2S_MOUNT_ILLUSION = 5708;
	public const short C2S_MOUNT_DISCARD = 5711;
	public const short C2S_MOUNT_SUMMON = 2310;
	public const short S2C_MOUNT_INIT_DATA = 15700;
	public const short S2C_MOUNT_TRANING = 15701;
	public const short S2C_MOUNT_INCREASE_SPEED = 15702;
	public const short S2C_RIDING_TRAINING = 15703;
	public const short S2C_RIDING_ATTR_SYN = 15704;
	/// <summary>
	/// MOUNT_APPEARANCE_SYN 15705 and USE_MOUNT_CARD 15707 take the reply values of two of those
	/// gaps, so a new request at 5705 or 5707 would find its offset reply value already used.
	/// </summary>
	public const short S2C_MOUNT_APPEARANCE_SYN = 15705;
	public const short S2C_MOUNT_SET_STATE = 15706;
	public const short S2C_USE_MOUNT_CARD = 15707;
	public const short S2C_MOUNT_ILLUSION = 15708;
	public const short S2C_MOUNT_DISCARD = 15711;
	public const short S2C_MOUNT_SUMMON = 12310;
	/// <summary>
	/// HOMELAND uses twenty-five contiguous requests, 5800 to 5824, and twenty-five replies, 15800
	/// to 15824, declared in the same order, so each reply sits at the same position in the second
	/// list.
	/// </summary>
	public const short C2S_HOMELAND_INIT_INFO = 5800;
	public const short C2S_HOMELAND_CREATE = 5801;
	public const short C2S_HOMELAND_ENTER = 5802;
	public const short C2S_HOMELAND_ADD_CROPLAND = 5803;
	public const short C2S_HOMELAND_UP_CROPLAND = 5804;
	public const short C2S_HOMELAND_INIT_CROP_SHOP = 5805;
	public const short C2S_HOMELAND_PLANT_CROP = 5806;
	public const short C2S_HOMELAND_HARVEST_CROP = 5807;
	public const short C2S_HOMELAND_INIT_WAREHOUSE = 5808;
	public const short C2S_HOMELAND_INIT_SHOP = 5809;
	public const short C2S_HOMELAND_BUY_FACILITY = 5810;
	public const short C2S_HOMELAND_SAVE_FACILITY_POS = 5811;
	public const short C2S_HOMELAND_UP_FACILITY = 5812;
	public const short C2S_HOMELAND_MODIFY = 5813;
	public const short C2S_HOMELAND_STEAL_CROP_BEGIN = 5814;
	public const short C2S_HOMELAND_STEAL_CROP_FINISH = 5815;
	public const short C2S_HOMELAND_STEAL_CROP_BREAK = 5816;
	public const short C2S_HOMELAND_INIT_FISHPOND_INFO = 5817;
	public const short C2S_HOMELAND_UP_FISHPOND = 5818;
	public const short C2S_HOMELAND_FISH_CULTURE = 5819;
	public const short C2S_HOMELAND_HARVEST_FISH = 5820;
	public const short C2S_HOMELAND_FISHING_BEGIN = 5821;
	public const short C2S_HOMELAND_FISHING_FINISH = 5822;
	public const short C2S_HOMELAND_FISHING_BREAK = 5823;
	public const short C2S_HOMELAND_GET_BAIT = 5824;
	public const short S2C_HOMELAND_INIT_INFO = 15800;
	public const short S2C_HOMELAND_CREATE = 15801;
	public const short S2C_HOMELAND_ENTER = 15802;
	public const short S2C_HOMELAND_ADD_CROPLAND = 15803;
	public const short S2C_HOMELAND_UP_CROPLAND = 15804;
	public const short S2C_HOMELAND_INIT_CROP_SHOP = 15805;
	public const short S2C_HOMELAND_PLANT_CROP = 15806;
	public const short S2C_HOMELAND_HARVEST_CROP = 15807;
	public const short S2C_HOMELAND_INIT_WAREHOUSE = 15808;
	public const short S2C_HOMELAND_INIT_SHOP = 15809;
	public const short S2C_HOMELAND_BUY_FACILITY = 15810;
	public const short S2C_HOMELAND_SAVE_FACILITY_POS = 15811;
	public const short S2C_HOMELAND_UP_FACILITY = 15812;
	public const short S2C_HOMELAND_MODIFY = 15813;
	public const short S2C_HOMELAND_STEAL_CROP_BEGIN = 15814;
	public const short S2C_HOMELAND_STEAL_CROP_FINISH = 15815;
	public const short S2C_HOMELAND_STEAL_CROP_BREAK = 15816;
	public const short S2C_HOMELAND_INIT_FISHPOND_INFO = 15817;
	public const short S2C_HOMELAND_UP_FISHPOND = 15818;
	public const short S2C_HOMELAND_FISH_CULTURE = 15819;
	public const short S2C_HOMELAND_HARVEST_FISH = 15820;
	public const short S2C_HOMELAND_FISHING_BEGIN = 15821;
	public const short S2C_HOMELAND_FISHING_FINISH = 15822;
	public const short S2C_HOMELAND_FISHING_BREAK = 15823;
	public const short S2C_HOMELAND_GET_BAIT = 15824;
	/// <summary>
	/// Wing requests use 6000 to 6005, 6012 and 6013; EXTREME_TOWER_FLOP_CARD 2312 and WING_SUMMON
	/// 2311 are declared here but numbered next to MOUNT_SUMMON 2310.
	/// </summary>
	public const short C2S_WING_INIT_DATA = 6000;
	public const short C2S_WING_INLAY_CRYSTAL = 6001;
	public const short C2S_WING_WIELD_CRYSTAL = 6002;
	public const short C2S_WING_SYNTHESIS_CRYSTAL = 6003;
	public const short C2S_WING_ATTRS_SYN = 6004;
	public const short C2S_WING_CHANGE = 6005;
	public const short C2S_WING_DISCARD = 6012;
	public const short C2S_WING_VIEW_ATTRS = 6013;
	public const short C2S_EXTREME_TOWER_FLOP_CARD = 2312;
	public const short C2S_WING_SUMMON = 2311;
	public const short S2C_WING_INIT_DATA = 16000;
	public const short S2C_WING_INLAY_CRYSTAL = 16001;
	public const short S2C_WING_WIELD_CRYSTAL = 16002;
	public const short S2C_WING_SYNTHESIS_CRYSTAL = 16003;
	public const short S2C_WING_ATTRS_SYN = 16004;
	public const short S2C_WING_CHANGE = 16005;
	/// <summary>
	/// USE_WING_CARD 16006 and WING_OPEN_CRYSTAL_HOLE 16009 have no request, and the EXTREME_TOWER
	/// codes 16010 and 16011 sit among the wing replies, so the offset replies for 6010 and 6011
	/// already belong to another group.
	/// </summary>
	public const short S2C_USE_WING_CARD = 16006;
	public const short S2C_WING_OPEN_CRYSTAL_HOLE = 16009;
	public const short S2C_EXTREME_TOWER_ENTITY_SYN = 16010;
	public const short S2C_EXTREME_TOWER_CLEARENCE = 16011;
	public const short S2C_WING_DISCARD = 16012;
	public const short S2C_WING_VIEW_ATTRS = 16013;
	public const short S2C_EXTREME_TOWER_FLOP_CARD = 12312;
	public const short S2C_WING_SUMMON = 12311;
	/// <summary>
	/// DIGTREASURE requests 2700 to 2702 pair with 12700 to 12702, the only codes in this class in
	/// the 2700 and 12700 ranges.
	/// </summary>
	public const short C2S_DIGTREASURE_INIT = 2700;
	public const short C2S_DIGTREASURE_CLOSE_UI = 2701;
	public const short C2S_DIGTREASURE_DIG = 2702;
	public const short S2C_DIGTREASURE_INIT = 12700;
	public const short S2C_DIGTREASURE_CLOSE_UI = 12701;
	public const short S2C_DIGTREASURE_DIG = 12702;

	/// <summary>
	/// 28108 is the largest value here and fits short, whose maximum is 32767; a const short given
	/// a literal above that fails to compile, and since 28108 - 10000 = 18108 is not a code here,
	/// this value has no request partner.
	/// </summary>
	public const short S2C_ROLE_ATTRS_COST_SYN = 28108;
}
