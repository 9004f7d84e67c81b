/*
 * Defines the numeric codes for a set of request and response messages as compile-time short
 * constants, grouped by feature into blocks that mostly start at a multiple of one hundred. Nearly
 * every C2S_ code has an S2C_ partner exactly 10000 higher, for example 1100 and 11100, so the
 * partner of a request code is found by adding 10000 and the partner of a response by subtracting
 * it. The class holds no state and no methods, and callers read the values directly by name.
 * Because the fields are const, C# copies each value into every place that uses it.
 */
using UnityEngine;

/// <summary>
/// Every member is a const short, so no instance is ever needed. A changed value reaches its users
/// only once they are recompiled, because const values are inlined at each use site. No two
/// constants here share a value, which keeps a switch over them free of duplicate case labels.
/// </summary>
public class MessageInfo1 {

    /// <summary>
    /// Rule for the whole class: a new C2S_ value must stay at or below 22767, because its S2C_
    /// partner (value + 10000) must still fit in a short, whose maximum is 32767. A request code of
    /// 22768 would need 32768 for its partner, and that const declaration would not compile.
    /// </summary>
    public const short C2S_BINDING_ACCOUNT = 510;
    public const short C2S_UNBINDING_ACCOUNT = 511;

	/// <summary>
	/// These responses are listed apart from their requests, a few lines down, but still follow the
	/// +10000 rule: 510 gives 10510 and 511 gives 10511.
	/// </summary>
	public const short S2C_BINDING_ACCOUNT = 10510;
	public const short S2C_UNBINDING_ACCOUNT = 10511;

	/// <summary>
	/// Codes 600 to 605 are all six requests of this group. Their responses at 10600 to 10605
	/// follow in the same order rather than being interleaved with them.
	/// </summary>
	public const short C2S_INIT_ROLE_LIST = 600;//初始人物列表
	public const short C2S_CREATE_ROLE = 601;//创建人物
	public const short C2S_DELETE_ROLE = 602;//删除人物
	public const short C2S_RANDOM_NICKNAME = 603;//随机昵称
	public const short C2S_INIT_SYN = 604;//初始化伙伴同步数据
	public const short C2S_INIT_UPDATE_LOG = 605;//初始化更新日志
	public const short S2C_INIT_ROLE_LIST = 10600;//初始人物列表
	public const short S2C_CREATE_ROLE = 10601;//创建人物
	public const short S2C_DELETE_ROLE = 10602;//删除人物
	public const short S2C_RANDOM_NICKNAME = 10603;//随机昵称
	public const short S2C_INIT_SYN = 10604;//初始化伙伴同步数据
	public const short S2C_INIT_UPDATE_LOG = 10605;//初始化更新日志
	/// <summary>
	/// The 1000s player codes are sparse: 1002–1004, 1006–1010, 1015–1016 and 1018–1022 have no
	/// constant. Code must not assume consecutive numbering anywhere in this range.
	/// </summary>
	public const short C2S_PLAYER_ATTR = 1000;
	public const short C2S_LEVEL_UP = 1001;
	public const short C2S_OTHER_PLAYER_DATA = 1005;
	public const short C2S_PICKUP_PROPS = 1011;//接收物品数据
	public const short C2S_GET_PICKUP_MSG = 1012;//获取物品飘窗字符串
	public const short C2S_GENERAL_LEVEL_UP = 1013;//伙伴界面升级
	public const short C2S_GENERAL_GET_EXP = 1014;//伙伴获得经验
	/// <summary>
	/// 1017 and its partner 11017 carry no description, unlike most of their neighbours.
	/// </summary>
	public const short C2S_LOADING_TIPS = 1017;
	public const short C2S_SYN_EXP_LEVEL = 1023;//请求一起打怪获取经验
	/// <summary>
	/// The responses 11000 to 11023 mirror the request list above one for one, with the same gaps.
	/// </summary>
	public const short S2C_PLAYER_ATTR = 11000;
	public const short S2C_LEVEL_UP = 11001;
	public const short S2C_OTHER_PLAYER_DATA = 11005;
	public const short S2C_PICKUP_PROPS = 11011;//接收物品数据
	public const short S2C_GET_PICKUP_MSG = 11012;//获取物品飘窗字符串
	public const short S2C_GENERAL_LEVEL_UP = 11013;//伙伴界面升级
	public const short S2C_GENERAL_GET_EXP = 11014;//伙伴获得经验
	public const short S2C_LOADING_TIPS = 11017;
	public const short S2C_SYN_EXP_LEVEL = 11023;//返回一起打怪获取经验
    /// <summary>
    /// This is the only S2C_ code in the class without a C2S_ partner. 11037 minus 10000 is 1037,
    /// and no request constant uses 1037, so nothing pairs with it under the +10000 rule.
    /// </summary>
    public const short S2C_FASHION_DRESS_SYN = 11037;//时装状态同步

	/// <summary>
	/// 2512 sits far outside the 1000s player codes around it. Grouping in this class follows
	/// topic, not numeric order, so scan the whole class before choosing a free value.
	/// </summary>
	public const short C2S_ROLE_EXIT_GAME = 2512;	//角色退出游戏, 主要是补偿
	public const short S2C_ROLE_EXIT_GAME = 12512;	//角色退出游戏, 主要是补偿
	
	/// <summary>
	/// The equipment block runs from 1100 to 1116 with 1101 and 1103 unused. All the C2S_ codes
	/// come first, then their S2C_ partners from 11100 to 11116 with the same two holes.
	/// </summary>
	public const short C2S_CHANGE_EQUIPMENT = 1100;
	public const short C2S_STRONG_EQUIPMENT = 1102;
	public const short C2S_STRONG_DISTRACT = 1104;
	public const short C2S_INSERT_STONES = 1105;
	public const short C2S_STONES_REMOVED = 1106;
	public const short C2S_LEVELUP_EQUIPMENT = 1107;//升级装备
	public const short C2S_LEVELUP_EQUIP_DATA = 1108;//升级装备缓冲数据
	public const short C2S_CHANGE_FASHION_DRESS = 1109;//时装穿戴
	public const short C2S_INIT_RESET_DATA = 1110;//初始化重铸数据
	public const short C2S_RESET_EQUIP_ATTR = 1111;//装备重铸属性
	public const short C2S_INIT_BREAK_DATA = 1112;//初始化突破数据
	public const short C2S_BREAK_EQUIP = 1113;//装备突破
	public const short C2S_LEVELUP_FASHION = 1114;//时装进阶
	/// <summary>
	/// 1115 and 1116 have no description. Their partners are 11115 and 11116.
	/// </summary>
	public const short C2S_INIT_GOLDPLATED = 1115;
	public const short C2S_EQUIP_GOLDPLATED = 1116;
	public const short S2C_CHANGE_EQUIPMENT = 11100;
	public const short S2C_STRONG_EQUIPMENT = 11102;
	public const short S2C_STRONG_DISTRACT = 11104;
	public const short S2C_INSERT_STONES = 11105;
	public const short S2C_STONES_REMOVED = 11106;
	public const short S2C_LEVELUP_EQUIPMENT = 11107;//升级装备
	public const short S2C_LEVELUP_EQUIP_DATA = 11108;//升级装备缓冲数据
	public const short S2C_CHANGE_FASHION_DRESS = 11109;//时装穿戴
	public const short S2C_INIT_RESET_DATA = 11110;//初始化重铸数据
	public const short S2C_RESET_EQUIP_ATTR = 11111;//装备重铸属性
	public const short S2C_INIT_BREAK_DATA = 11112;//初始化突破数据
	public const short S2C_BREAK_EQUIP = 11113;//装备突破
	public const short S2C_LEVELUP_FASHION = 11114;//时装进阶
	public const short S2C_INIT_GOLDPLATED = 11115;
	public const short S2C_EQUIP_GOLDPLATED = 11116;
	/// <summary>
	/// The props block 1200–1209 is contiguous, ten codes, and each has a partner from 11200 to
	/// 11209 in the same order.
	/// </summary>
	public const short C2S_GET_PROPS = 1200;	//获取物品
	public const short C2S_GET_PROPS_DES = 1201;//获取物品描述
	public const short C2S_THROW_PROPS = 1202;	//丢弃物品
	public const short C2S_USE_PROPS = 1203;	//使用物品
	public const short C2S_OPEN_TREASURE_BOX = 1204;	//解开藏宝箱
	public const short C2S_DOUBLE_EXP = 1205;		    //双倍经验
	public const short C2S_COMPOSE_PROPS = 1206;	//物品合成
	public const short C2S_DAZUO_EXP = 1207;		//玩家打坐获得经验
	public const short C2S_PROPS_TIME_OUT = 1208;	//物品已到期
	public const short C2S_INIT_DAZUO = 1209;	//初始化打坐数据
	public const short S2C_GET_PROPS = 11200;	//获取物品
	public const short S2C_GET_PROPS_DES = 11201;//获取物品描述
	public const short S2C_THROW_PROPS = 11202;	//丢弃物品
	public const short S2C_USE_PROPS = 11203;	//使用物品
	public const short S2C_OPEN_TREASURE_BOX = 11204;	//解开藏宝箱
	public const short S2C_DOUBLE_EXP = 11205;		    //双倍经验
	public const short S2C_COMPOSE_PROPS = 11206;	//物品合成
	public const short S2C_DAZUO_EXP = 11207;		//玩家打坐获得经验
	public const short S2C_PROPS_TIME_OUT = 11208;	//物品已到期
	public const short S2C_INIT_DAZUO = 11209;	//初始化打坐数据

	/// <summary>
	/// The package block 1300–1309 skips 1305, and likewise neither 11305 nor any other 1305-based
	/// code is defined.
	/// </summary>
	public const short C2S_UPDATE_PACKAGE = 1300;		//更新背包
	public const short C2S_EXPAND_PACKAGE = 1301;		//扩充背包
	public const short C2S_SPLIT_PROPS = 1302;			//物品拆分
	public const short C2S_STACK_PROPS = 1303;			//物品叠加
	public const short C2S_AUTO_PACKAGE = 1304;			//自动整理背包
	public const short C2S_MOVE_TO_PACKAGE = 1306;		//移动仓库到背包
	public const short C2S_PACKAGE_CHANGE = 1307;		//背包位置改变
	public const short C2S_MOVE_TO_PACKAGE_ONEKEY = 1308;		//一键移动仓库到背包
	public const short C2S_OPEN_WAREHOUSE = 1309;		//打开仓库

	public const short S2C_UPDATE_PACKAGE = 11300;		//更新背包
	public const short S2C_EXPAND_PACKAGE = 11301;		//扩充背包
	public const short S2C_SPLIT_PROPS = 11302;			//物品拆分
	public const short S2C_STACK_PROPS = 11303;			//物品叠加
	public const short S2C_AUTO_PACKAGE = 11304;			//自动整理背包
	public const short S2C_MOVE_TO_PACKAGE = 11306;		//移动仓库到背包
	public const short S2C_PACKAGE_CHANGE = 11307;			//背包位置改变
	public const short S2C_MOVE_TO_PACKAGE_ONEKEY = 11308;		//一键移动仓库到背包
	public const short S2C_OPEN_WAREHOUSE = 11309;		//打开仓库

    /// <summary>
    /// The block from 1500 to 1515 has sixteen contiguous request codes, matched one for one by
    /// 11500 to 11515 below.
    /// </summary>
    public const short C2S_INIT_GENERAL_DATA = 1500;    // 初始化玩家伙伴数据
    public const short C2S_CHANGE_GENERALCARD = 1501;   // 玩家切换出战伙伴
    public const short C2S_GENERAL_SWALLOW = 1502;   // 玩家伙伴或者时装进行吞噬
    public const short C2S_GET_ALL_GENERAL_LIST = 1503;   // 获取所有可招募伙伴数据
    public const short C2S_RECRUIT_GENERAL = 1504;   // 玩家招募伙伴
    public const short C2S_INIT_GENERAL_COLLECT = 1505;   // 初始化玩家伙伴收藏数据
    public const short C2S_CHANGE_COLLECT_GENERAL = 1506;   // 玩家切换收藏伙伴
    public const short C2S_OPEN_COLLECT_SET = 1507;   // 玩家请求收藏数据
    public const short C2S_GENERAL_LEARN_SKILL = 1508;   // 玩家伙伴或者时装进行技能学习
    public const short C2S_REMOVE_SKILL_COST = 1509;     // 玩家请求移除技能所需金额
    public const short C2S_GENERAL_REMOVE_SKILL = 1510;     // 玩家伙伴或者时装进行技能移除
    public const short C2S_GENERAL_SWALLOW_ONEKEY = 1511;   // 玩家伙伴或者时装进行一键吞噬
    public const short C2S_FEED_THE_GENERAL = 1512;   // 玩家请求喂食当前伙伴
    public const short C2S_GENERAL_STAR_UP_DATA = 1513;   // 玩家请求当前伙伴升星面板数据
    public const short C2S_GENERAL_QUALITY_UP = 1514;   // 玩家伙伴进行进阶（原来是觉醒）
    public const short C2S_GENERAL_START_UP = 1515;   // 玩家伙伴进行升星

    /// <summary>
    /// The response list repeats the request order exactly, so each line pairs by position with the
    /// line sixteen declarations above.
    /// </summary>
    public const short S2C_INIT_GENERAL_DATA = 11500;    // 返回玩家伙伴数据
    public const short S2C_CHANGE_GENERALCARD = 11501;   // 玩家切换出战伙伴
    public const short S2C_GENERAL_SWALLOW = 11502;   // 玩家伙伴或者时装进行吞噬
    public const short S2C_GET_ALL_GENERAL_LIST = 11503;   // 返回所有可招募伙伴数据
    public const short S2C_RECRUIT_GENERAL = 11504;   // 玩家招募伙伴
    public const short S2C_INIT_GENERAL_COLLECT = 11505;   // 返回玩家伙伴收藏数据
    public const short S2C_CHANGE_COLLECT_GENERAL = 11506;   // 玩家切换收藏伙伴
    public const short S2C_OPEN_COLLECT_SET = 11507;   // 玩家请求收藏数据
    public const short S2C_GENERAL_LEARN_SKILL = 11508;   // 玩家伙伴或者时装进行技能学习
    public const short S2C_REMOVE_SKILL_COST = 11509;     // 玩家请求移除技能所需金额
    public const short S2C_GENERAL_REMOVE_SKILL = 11510;     // 玩家伙伴或者时装进行技能移除
    public const short S2C_GENERAL_SWALLOW_ONEKEY = 11511;   // 玩家伙伴或者时装进行一键吞噬
    public const short S2C_FEED_THE_GENERAL = 11512;   // 玩家请求喂食当前伙伴
    public const short S2C_GENERAL_STAR_UP_DATA = 11513;   // 玩家请求当前伙伴升星面板数据
    public const short S2C_GENERAL_QUALITY_UP = 11514;   // 玩家伙伴进行进阶（原来是觉醒）
    public const short S2C_GENERAL_START_UP = 11515;   // 玩家伙伴进行升星

    /// <summary>
    /// The NPC trade codes start at 3400 and run without a hole to 3411. After that 3412–3417 are
    /// unused, so the numbering below jumps to 3418.
    /// </summary>
    public const short C2S_NPC_SELL_LIST = 3400;			// npc出售物品列表
    public const short C2S_BUY_FROM_NPC = 3401;			// 向npc购买物品
    public const short C2S_SELL_TO_NPC = 3402;			// 向npc卖出物品
    public const short C2S_REQUEST_BUSINESS = 3403;			// 请求交易
    public const short C2S_RECEIVE_BUSINESS_REQUEST = 3404;			// 接收交易请求
    public const short C2S_ACCEPT_OR_REFUSE = 3405;			// 归方是否同意交易
    public const short C2S_BUILD_BUSINESS = 3406; // 建立交易
    public const short C2S_SEND_BUSINESS_LOCK = 3407; // 玩家在这边进行交易锁定
    public const short C2S_RECEIVE_BUSINESS_LOCK = 3408; // 玩家在另一边进行交易锁定
    public const short C2S_BUSINESS_CONFIRM = 3409; // 玩家在这边进行交易确认
    public const short C2S_RECEIVE_BUSINESS_RESULT = 3410; // 玩家请求交易结果
    public const short C2S_GIVEUP_BUSINESS = 3411; // 玩家放弃交易
    /// <summary>
    /// The store codes resume at 3418, leaving 3412–3417 free on both the request and the response
    /// side.
    /// </summary>
    public const short C2S_STORE_SELL_LIST = 3418;//商店商品列表
    public const short C2S_BUY_FROM_STORE = 3419;//从商店购买物品
    public const short C2S_SELL_BUY_ONEKEY = 3420;//一键购买补充数量

    public const short S2C_NPC_SELL_LIST = 13400;		// npc出售物品列表
    public const short S2C_BUY_FROM_NPC = 13401;		// 向npc购买物品
    public const short S2C_SELL_TO_NPC = 13402;		// 向npc卖出物品
    public const short S2C_REQUEST_BUSINESS = 13403;		// 请求交易
    public const short S2C_RECEIVE_BUSINESS_REQUEST = 13404;		// 接收交易请求
    public const short S2C_ACCEPT_OR_REFUSE = 13405;		// 归方是否同意交易
    public const short S2C_BUILD_BUSINESS = 13406; // 建立交易
    public const short S2C_SEND_BUSINESS_LOCK = 13407; // 玩家在这边进行交易锁定
    public const short S2C_RECEIVE_BUSINESS_LOCK = 13408; // 玩家在另一边进行交易锁定
    public const short S2C_BUSINESS_CONFIRM = 13409; // 玩家在这边进行交易确认
    public const short S2C_RECEIVE_BUSINESS_RESULT = 13410; // 玩家请求交易结果
    public const short S2C_GIVEUP_BUSINESS = 13411; // 玩家放弃交易
    public const short S2C_STORE_SELL_LIST = 13418;//商店商品列表
    public const short S2C_BUY_FROM_STORE = 13419;//从商店购买物品
    public const short S2C_SELL_BUY_ONEKEY = 13420;//一键购买补充数量

    /// <summary>
    /// The auction codes 5100–5104 are declared between the 3400 and 3500 blocks. As with 2512,
    /// their position in the class says nothing about their numeric order.
    /// </summary>
    public const short C2S_REQUEST_AUCTION_LIST = 5100;		// 请求拍卖列表
    public const short C2S_PUT_ON_SHELF = 5101;		// 上架拍卖品
    public const short C2S_REMOVED_FROM_SHELF = 5102;		// 下架
    public const short C2S_BUY_FROM_AUCTION = 5103;		// 购买
    public const short C2S_MY_AUCTION_LIST = 5104;		// 自己拍卖品列表

    public const short S2C_REQUEST_AUCTION_LIST = 15100;		// 请求拍卖列表
    public const short S2C_PUT_ON_SHELF = 15101;		// 上架拍卖品
    public const short S2C_REMOVED_FROM_SHELF = 15102;		// 下架
    public const short S2C_BUY_FROM_AUCTION = 15103;		// 购买
    public const short S2C_MY_AUCTION_LIST = 15104;		// 自己拍卖品列表

    /// <summary>
    /// The block from 3500 to 3507 has no 3504 and no 13504, so it holds seven pairs rather than
    /// eight.
    /// </summary>
    public const short C2S_INIT_RECOMMEND_DATA = 3500;//初始化寄售物品数据
    public const short C2S_REQUEST_RECOMMEND = 3501;//玩家请求寄售物品
    public const short C2S_CALL_RECOMMEND_NPC = 3502;//玩家召唤寄售寄售员
    public const short C2S_GET_RECOMMEND_PROPS = 3503;//玩家获取寄售物品
    public const short C2S_EXTEND_RECOMMEND_FENCE = 3505;//玩家扩展寄售物品栏
    public const short C2S_SELL_RECOMMEND_ONEKEY = 3506;//一键卖出物品
    public const short C2S_GET_RECOMMEND_ONEKEY = 3507;//一键获得物品

    public const short S2C_INIT_RECOMMEND_DATA = 13500;//初始化寄售物品数据
    public const short S2C_REQUEST_RECOMMEND = 13501;//玩家请求寄售物品
    public const short S2C_CALL_RECOMMEND_NPC = 13502;//玩家召唤寄售寄售员
    public const short S2C_GET_RECOMMEND_PROPS = 13503;//玩家获取寄售物品
    public const short S2C_EXTEND_RECOMMEND_FENCE = 13505;//玩家扩展寄售物品栏
    public const short S2C_SELL_RECOMMEND_ONEKEY = 13506;//一键卖出物品
    public const short S2C_GET_RECOMMEND_ONEKEY = 13507;//一键获得物品

    /// <summary>
    /// 2228–2234 are the only codes here in the 2200s apart from 2241 further down. The two runs
    /// are split by other blocks, so check both before adding a 22xx value.
    /// </summary>
    public const short C2S_INIT_SCENE_COLLECTION = 2228;            // 玩家进入地图后初始化采集物数据
    public const short C2S_UPDATE_SCENE_COLLECTION = 2229;          // 玩家请求刷新地图采集物
    public const short C2S_GET_COLLECTION_DYNAMIC = 2230;           // 玩家采集物点开后的动态数据
    public const short C2S_START_COLLECTION = 2231;                 // 玩家开始采集
    public const short C2S_STOP_COLLECTION = 2232;                  // 玩家取消采集
    public const short C2S_COMPLETE_COLLECTION = 2233;              // 玩家采集完成
    public const short C2S_COLLECTION_SKILL_UPLEVEL = 2234;         // 玩家升级采集技能
    public const short S2C_INIT_SCENE_COLLECTION = 12228;            // 玩家进入地图后初始化采集物数据
    public const short S2C_UPDATE_SCENE_COLLECTION = 12229;          // 玩家请求刷新地图采集物
    public const short S2C_GET_COLLECTION_DYNAMIC = 12230;           // 玩家采集物点开后的动态数据
    public const short S2C_START_COLLECTION = 12231;                 // 玩家开始采集
    public const short S2C_STOP_COLLECTION = 12232;                  // 玩家取消采集
    public const short S2C_COMPLETE_COLLECTION = 12233;              // 玩家采集完成
    public const short S2C_COLLECTION_SKILL_UPLEVEL = 12234;         // 玩家升级采集技能

    /// <summary>
    /// Three trial pairs, 3700–3702 and 13700–13702. Nothing else in the class uses the 3700s.
    /// </summary>
    public const short C2S_INIT_TRIALS = 3700;//初始试炼数据
    public const short C2S_START_TRIALS = 3701;//玩家开始试炼
    public const short C2S_WORSHIP = 3702;//玩家点击膜拜
    public const short S2C_INIT_TRIALS = 13700;//返回初始试炼数据
    public const short S2C_START_TRIALS = 13701;//返回玩家开始试炼
    public const short S2C_WORSHIP = 13702;//返回玩家点击膜拜

    /// <summary>
    /// The production block holds five pairs, 3800–3804 and 13800–13804, contiguous on both sides.
    /// </summary>
    public const short C2S_INIT_MANUFACTURE_SKILL = 3800;//初始化生产skill数据
    public const short C2S_GET_FORMULA_LIST = 3801;//初始化升级formula列表
    public const short C2S_GET_MATERIAL_LIST = 3802;//初始化或刷新材料列表
    public const short C2S_START_MANUFACTURE = 3803;//开始生产
    public const short C2S_MANUFACTURE_SKILL_UPLEVEL = 3804;//升级某个生产skill
    public const short S2C_INIT_MANUFACTURE_SKILL = 13800;//初始化生产skill数据
    public const short S2C_GET_FORMULA_LIST = 13801;//初始化升级formula列表
    public const short S2C_GET_MATERIAL_LIST = 13802;//初始化或刷新材料列表
    public const short S2C_START_MANUFACTURE = 13803;//开始生产
    public const short S2C_MANUFACTURE_SKILL_UPLEVEL = 13804;//升级某个生产skill

    /// <summary>
    /// A two-pair block, 3900/13900 and 3901/13901. 3902 and above within the 3900s are free.
    /// </summary>
    public const short C2S_INIT_AWARD = 3900; // 玩家初始化福利数据
    public const short C2S_GET_ONLINE_AWARD = 3901; // 玩家领取在线奖励
    public const short S2C_INIT_AWARD = 13900; // 玩家初始化福利数据
    public const short S2C_GET_ONLINE_AWARD = 13901; // 玩家领取在线奖励

    /// <summary>
    /// 2241 belongs numerically beside the 2228–2234 run above, seven numbers past its end, but it
    /// is declared on its own. Its partner is 12241.
    /// </summary>
    public const short C2S_HPMP_MEDICINE_USED = 2241;   //请求使用能量药水
    public const short S2C_HPMP_MEDICINE_USED = 12241;  //使用能量药水成功

    /// <summary>
    /// The 1600, 1700 and 1800 blocks fill the numeric space between the 1500 codes and 2228, even
    /// though they are declared after the 3000s.
    /// </summary>
    public const short C2S_INIT_DAILY_ANSWER = 1600;        // 玩家请求活动答题信息
    public const short C2S_GET_QUESTION = 1601;             // 玩家拿取题目
    public const short C2S_ANSWER_QUESTION = 1602;          // 玩家选择题目
    public const short S2C_INIT_DAILY_ANSWER = 11600;        // 返回玩家活动答题信息
    public const short S2C_GET_QUESTION = 11601;             // 返回玩家拿取题目
    public const short S2C_ANSWER_QUESTION = 11602;          // 返回玩家选择题目

    /// <summary>
    /// Three pairs from 1700 to 1702, contiguous, with partners from 11700 to 11702.
    /// </summary>
    public const short C2S_INIT_OFFICER_DATA = 1700;        // 玩家初始化官职数据
    public const short C2S_GET_OFFICER_AWARD = 1701;        // 玩家领取官职奖励
    public const short C2S_UPGRADE_OFFICER = 1702;          // 玩家晋升官职
    public const short S2C_INIT_OFFICER_DATA = 11700;        // 玩家初始化官职数据
    public const short S2C_GET_OFFICER_AWARD = 11701;        // 玩家领取官职奖励
    public const short S2C_UPGRADE_OFFICER = 11702;          // 玩家晋升官职

    /// <summary>
    /// Three pairs from 1800 to 1802, the last block in the 1000s.
    /// </summary>
    public const short C2S_INIT_VIP_DATA = 1800;            // 玩家初始化VIP数据
    public const short C2S_INIT_VIP_AWARD = 1801;           // 玩家领取VIP初始化奖励
    public const short C2S_GET_VIP_AWARD = 1802;            // 玩家领取VIP每日奖励
    public const short S2C_INIT_VIP_DATA = 11800;            // 玩家初始化VIP数据
    public const short S2C_INIT_VIP_AWARD = 11801;           // 玩家领取VIP初始化奖励
    public const short S2C_GET_VIP_AWARD = 11802;           // 玩家领取VIP每日奖励

    /// <summary>
    /// A single pair, 4107 and 14107. No other code in the 4100s exists here.
    /// </summary>
    public const short C2S_LINGQU_LIBAO = 4107;  //玩家领取礼包
    public const short S2C_LINGQU_LIBAO = 14107; //返回玩家领取礼包
    
    /// <summary>
    /// The daily login codes start mid-hundred at 4550 rather than at a multiple of 100. They run
    /// contiguously to 4554, with partners from 14550 to 14554.
    /// </summary>
    public const short C2S_INIT_DAILY_LOGIN = 4550;             // 玩家初始化每日登陆数据
    public const short C2S_DAILY_LOGIN = 4551;                  // 玩家每日登陆
    public const short C2S_GET_MONTH_REWARD = 4552;                  // 玩家领取当月登录奖励
    public const short C2S_GET_DAILY_REWARD = 4553;                  // 玩家领取每日登录奖励
    public const short C2S_GET_SEVENDAY_REWARD = 4554;                  // 玩家领取七天登录奖励
    public const short S2C_INIT_DAILY_LOGIN = 14550;             // 玩家初始化每日登陆数据
    public const short S2C_DAILY_LOGIN = 14551;                  // 玩家每日登陆
    public const short S2C_GET_MONTH_REWARD = 14552;                  // 玩家领取当月登录奖励
    public const short S2C_GET_DAILY_REWARD = 14553;                  // 玩家领取每日登录奖励
    public const short S2C_GET_SEVENDAY_REWARD = 14554;                  // 玩家领取七天登录奖励
    
    /// <summary>
    /// Two pairs, 5400/15400 and 5401/15401, the only codes in the 5400s.
    /// </summary>
    public const short C2S_INIT_LUCKY_LOTTERY = 5400;           // 玩家初始化幸运抽奖数据
    public const short C2S_START_LUCKY_LOTTERY = 5401;          // 玩家开始幸运抽奖
    public const short S2C_INIT_LUCKY_LOTTERY = 15400;           // 玩家初始化幸运抽奖数据
    public const short S2C_START_LUCKY_LOTTERY = 15401;          // 玩家开始幸运抽奖

    // 神宠开始：number = 56
    public const short C2S_INIT_ALPHARD_DATA = 5600;            // 初始化神兽数据
    /// <summary>
    /// This block is the longest contiguous run in the class, seventeen request codes from 5600 to
    /// 5616. All seventeen have partners from 15600 to 15616 in the same order.
    /// </summary>
    public const short C2S_MODIFY_SHENG_SHOU = 5601;            // 更改神兽
    public const short C2S_MODIFY_ALL_SPIRIT = 5602;            // 更改合体状态
    public const short C2S_MODIFY_UNPICK_SPIRIT = 5603;            // 更改被点拨状态
    public const short C2S_CALL_SPIRIT = 5604;            // 召唤已关闭神兽
    public const short C2S_CLEAR_COOLING = 5605;                //清除指定神兽CD
    public const short C2S_SPIRIT_SWALLOW_ONE_BY_ONE = 5606;    // 神兽吞噬单个物品
    public const short C2S_SPIRIT_SWALLOW_ONEKEY = 5607;        // 神兽吞噬一键物品
    public const short C2S_CHANGE_EQUIP_SPIRIT = 5608;			//更改装备神兽
    public const short C2S_MOVE_EQUIP_SPIRIT = 5609;			//更改瑞兽顺序
    public const short C2S_FEED_SPIRIT = 5610;			        //喂养瑞兽
    public const short C2S_PICK_SPIRIT = 5611;			        //点拨瑞兽
    public const short C2S_FEED_SHENG_SHOU = 5612;			    //吞噬精华
    public const short C2S_WU_XING_GROW = 5613;			        //瑞兽成长
    public const short C2S_SAVE_GROW = 5614;			        //瑞兽保存成长结果
    public const short C2S_SPIRIT_LEVELUP = 5615;			    //瑞兽升级
    /// <summary>
    /// 5616 is the last request code in this block, and its partner 15616 closes the response run
    /// below.
    /// </summary>
    public const short C2S_OTHER_PLAYER_HOLYBEAST = 5616;     //查看玩家瑞兽数据

    /// <summary>
    /// Responses repeat the request order line for line, so 15600 pairs with 5600, declared just
    /// above the first numbered request of the block.
    /// </summary>
    public const short S2C_INIT_ALPHARD_DATA = 15600;            // 初始化神兽数据
    public const short S2C_MODIFY_SHENG_SHOU = 15601;            // 更改神兽
    public const short S2C_MODIFY_ALL_SPIRIT = 15602;            // 更改合体状态
    public const short S2C_MODIFY_UNPICK_SPIRIT = 15603;            // 更改被点拨状态
    public const short S2C_CALL_SPIRIT = 15604;            // 召唤已关闭神兽
    public const short S2C_CLEAR_COOLING = 15605;                //清除指定神兽CD
    public const short S2C_SPIRIT_SWALLOW_ONE_BY_ONE = 15606;    // 神兽吞噬单个物品
    public const short S2C_SPIRIT_SWALLOW_ONEKEY = 15607;        // 神兽吞噬一键物品
    public const short S2C_CHANGE_EQUIP_SPIRIT = 15608;			//更改装备神兽
    public const short S2C_MOVE_EQUIP_SPIRIT = 15609;			//更改瑞兽顺序
    public const short S2C_FEED_SPIRIT = 15610;			        //喂养瑞兽
    public const short S2C_PICK_SPIRIT = 15611;			        //点拨瑞兽
    public const short S2C_FEED_SHENG_SHOU = 15612;			    //吞噬精华
    public const short S2C_WU_XING_GROW = 15613;			    //瑞兽成长
    public const short S2C_SAVE_GROW = 15614;			        //瑞兽保存成长结果
    public const short S2C_SPIRIT_LEVELUP = 15615;			    //瑞兽升级
    public const short S2C_OTHER_PLAYER_HOLYBEAST = 15616;     //查看玩家瑞兽数据
    
    /// <summary>
    /// Three invite pairs from 6100 to 6102, contiguous, with partners from 16100 to 16102.
    /// </summary>
    public const short C2S_INIT_INVITE_REWARD = 6100;        // 玩家初始化邀请码数据
    public const short C2S_GET_INVITE_REWARD = 6101;         // 玩家领取邀请码奖励
    public const short C2S_INPUT_INVITE_CODE = 6102;         // 玩家输入邀请码
    public const short S2C_INIT_INVITE_REWARD = 16100;        // 玩家初始化邀请码数据
    public const short S2C_GET_INVITE_REWARD = 16101;         // 玩家领取邀请码奖励
    public const short S2C_INPUT_INVITE_CODE = 16102;         // 玩家输入邀请码

    /// <summary>
    /// 6200 is the highest request code in the class, and its partner 16200, declared below, is the
    /// highest value overall. That is still well under the short limit of 32767 that bounds every
    /// response code.
    /// </summary>
    public const short C2S_INIT_FEST_EVENTS = 6200;        // 玩家初始化活动数据
    
    //S2C
    public const short S2C_INIT_FEST_EVENTS = 16200;     // 玩家初始化活动数据

}
