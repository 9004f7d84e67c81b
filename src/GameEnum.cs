/// <summary>
/// Members count up from 1, so DESTROY is 3 and MOVEDAMAGE is 5. A zero value names no member.
/// </summary>
public  enum EMechanismType : byte
{
	EMECHANISM_TYPE_CLICK = 1, //点击机关
	EMECHANISM_TYPE_AOI ,  //进入机关
	EMECHANISM_TYPE_DESTROY ,//摧毁
	EMECHANISM_TYPE_AOIDAMAGE, //进入机关给与伤害
	EMECHANISM_TYPE_MOVEDAMAGE, //移动机关
}

public enum EPvpState : byte{
	None,
	Readying,
	Starting,
	Fighting,
	Ending,
}

/// <summary>
/// Values are explicit and sparse. A byte other than 0, 3, 10 or 12 casts to an unnamed value
/// rather than failing.
/// </summary>
public enum EPvpType : byte{
	None, 
	Athletics=3,
	Duel=10,
	Arenacontest=12,
}
	
/// <summary>
/// Zero is GuildMatch, not None, so an unset field or default(MatchEventType) reads as a guild
/// match. None has to be assigned explicitly as -1.
/// </summary>
public enum MatchEventType:short{
	None=-1,
	GuildMatch=0,
	CS_PersonalMatch=1,
	CS_GuildMatch=2,
}

public enum EAUDIO_TYPE {
	EAUDIO_SOUND,
	EAUDIO_MUSIC,
	EAUDIO_UI,
};

public enum EMUSIC_TYPE{
	EMUSIC_STOP,
	EMUSIC_SCENE,
	EMUSIC_BOSS,
	EMUSIC_FINISH,
	EMUSIC_LOGIN,
	EMUSIC_ROLE,
}

/// <summary>
/// PLAY_RANDOM is 1 and PLAY_ODER follows as 2. Zero is not a mode.
/// </summary>
public enum EMUSIC_PLAY_MODE : byte{
	EMUSIC_PLAY_RANDOM=1,//随机
	EMUSIC_PLAY_ODER,//顺序
}	

public enum EnumFromWhere
{
    UnKnown = 0,
    Package, // 角色背包
    WareHouse, // 仓库
    StorePackage, // 商店背包
    GeneralPackage, // 通用道具背包
    RecommendFrame, // 推荐界面
    NPCSellList, // NPC商店出卖。
    StoreSellList,  // 商城
    OtherPlayer, // 其他玩家角色
    Dressing, //替换界面
    EquipSpirit,
    UnPickSpirit
}

/// <summary>
/// Only Normal is non-negative. The other members are fixed negative values, with OpenGUI at -101,
/// well apart from the rest.
/// </summary>
public enum EPortalType
{
    Normal = 0,
    ShowFirst = -1,
    NotOpen = -2,
	OpenGUI = -101,
}

public enum ECONTACT_TYPE
{
	CONTACT_ALL,
	CONTACT_FRIEND,
	CONTACT_BLACK,
	CONTACT_RECENT,
	CONTACT_TEAM,
	CONTACT_NEARBY,
	CONTACT_MENTORSHIP,
	CONTACT_SUBSTITUTE,
}

/// <summary>
/// Follow and Stay jump to 13 and 14, so these values cannot serve as a dense index.
/// </summary>
public enum EPetAiType:int
{
    Brave = 0,
    Timid = 1,
    Flyness = 2,
    Follow = 13,
    Stay = 14,
}

/// <summary>
/// TYPE1 to TYPE10 map to 11 through 20. The values 6 to 10 have no member.
/// </summary>
public enum AccountType
{
	ANONYMOUS = 0,
	REGISTERED = 1,
	SINA_WEIBO = 2,
	QQ = 3,
	QQ_WEIBO = 4,
	ND91 = 5,
	TYPE1 = 11,
	TYPE2 = 12,
	TYPE3 = 13,
	TYPE4 = 14,
	TYPE5 = 15,
	TYPE6 = 16,
	TYPE7 = 17,
	TYPE8 = 18,
	TYPE9 = 19,
	TYPE10 = 20,
}
	
/// <summary>
/// ALL is 0x0a (10), one past the last real channel.
/// </summary>
public enum ChatMessageChannel : short
{	
	EMSGTYPE_PRIVATE=0x00,	// 私聊
	EMSGTYPE_NATIVE=0x01,		// 附近
	EMSGTYPE_TEAM=0x02,		// 队伍
	EMSGTYPE_GUILD=0x03,	// 帮会
	EMSGTYPE_WORLD=0x04,	// 世界
	EMSGTYPE_SYSTEM=0x05,	// 系统（系统频道不允许发言）
	EMSGTYPE_PERSONAL=0x06,	// 个人系统频道
	EMSGTYPE_NOTICE=0x07,		// 广告消息 
	EMSGTYPE_ACTIVITY=0x08,	// 活动系统
	EMSGTYPE_CS=0x09,	//帮会跨服战系统
	EMSGTYPE_ALL=0x0a,	// 所有消息（仅仅做查询用）
	EMSGTYPE_GLOBAL=0x0b,	// 全局
}
public enum CameraAnimationType      
{
	CAT_ROAM = 0,
	CAT_CLOSE,
	CAT_BASE,
}


// 活动id号。
public enum ActEnum
{
	shouchong = 1, // 首冲
	danchong = 2, // 单冲
	leichong = 3, // 累充
	meirishouchong = 4, // 每日首冲
	meirileichong = 5, // 每日累充
	duorilianchong = 6, // 多日连充
	xiaofeiyouli = 7, // 消费有礼
	xiaofeipaixing = 8, // 消费排行
	xianshiwabao = 9, // 限时挖宝
	chongzhipaixing = 10, // 充值排行
	shenmishangdian = 11, // 神秘商店。

}

public enum ESafeZoneShape
{
	SafeZone_Circular,  // 圆形
	SafeZone_Square,  // 长方形
}

//帮会跨服战
public enum CSBattleMode : sbyte
{
	None = -1,   //默认状态，表示不在帮会跨服战期间
	Personal = 0, //个人战报名时期
	Team = 1, //团队战报名时期
}

public enum AthleticsState{
	ENone=0,//竞技场活动未开始
	EReady=1,//竞技场活动已开始
	EOngoing=2,//竞技场比赛进行中
	EMidfielder=3,//竞技场中场
	EEnd=4,//竞技场比赛已结束
}

//战场人员战报状态
public enum ArenacontestStatus:int
{
	ENull,//空场
	EWaitChallenger,//等待挑战者
	EFighting,//挑战中
}

/// <summary>
/// Numbering starts at 1, so zero names no position. ELeftFeet is 10 and EHeadNub, appended after
/// it, is 11.
/// </summary>
public enum EPosition:byte{
    EHead = 1,              //头顶城
    ECenter = 2,            //身体中心点
    ERightHand = 3,         //右手
    ELeftHand = 4,          //左手
    EFeet = 5,              //脚底
    EChest = 6,             //胸口
    ENameCube = 7,          //名字CUBE    
    ENeck = 8,              //脖子
    ERightFeet = 9,         //右脚
    ELeftFeet = 10          //左脚
    ,EHeadNub=11,
}

/// <summary>
/// ENull, EHurt and ECure are explicit and the rest follow on, so EHurtBuff is 3 and ESummon is 8.
/// </summary>
public enum EEffectType {
    ENull = 0,
    EHurt = 1,          //伤害型
    ECure = 2,          //治疗型
    EHurtBuff,         //掉血buff
    ECureBuff,          //回血buff
    EDeBuff,            //降低
    EGainBuff,          //增益型    
    EMove,              //移 动
    ESummon            //召 唤
}

public enum ECropType:int
{
    ENull,
    EExp,       // 经验
    EMoney,   // 银两
    ESpirit,    // 灵气
	ETherion,	//精华
}

public enum EBlindType
{
    EBlindFollowParent = 0,
    EBlindFollowPos = 1,
    EBlindNotFollow = 2,
}

public enum EnumStoryType
{
    Words = 0,
    Picture = 1,
    Dialog = 2
}

/// <summary>
/// 消息的显示颜色
/// </summary>
public enum ECombatColor
{
    // 白色
    EWHITE = 1,
    // 黄色
    EYELLOW,
    // 绿色
    EGREEN,
    // 红色
    ERED,
    // 蓝色
    EBLUE,
    // 天然
    ENATURALS
}

public  enum ETrajectory
{
    ENull = 0,
    ELine = 1, // 直线障碍
    ERadiation  =2, // 辐射伤害
    ESpecialRain = 3, // 雨滴
    ETrap = 4, // 陷阱
    EShield = 5, // 护盾
    ESprint = 6, // 冲刺
    ERain = 7, // 雨刺
    EDot  = 8, // 点状区域
    ELineDot = 9 // 线上位移
}

public enum EDieType
{
	Normal = 1,
	Critical = 2,
	Chain = 3,
	Purged = 4,
    Escaped = 5,
}

public enum LearnType
{
	ELevel = 1,
	EBook = 2,
}

public enum EMsgType
{
    ENormal = 1, // 正常
    ECombat = 2, // 战斗
};

public enum EInvitationType
{
    Team = 0,
    Clan = 1,
    Apprentice = 2,
    Recruit = 3,
}

// 坐骑升阶的几种方式
public enum ERidingTrain
{
    ENormal = 1,        // 普通升阶
    EStrengthen = 2,    // 进阶丹强化
    EDevil = 3          // 恶魔果实
}

// 骑乘操作
public enum ERidingAction
{
    ECulture = 1,
    EIncreaseSpeed = 2
}

// 宠物的五种操作
public enum PetAction
{
	EBackZero = 1,					//重置潜力
	EResetAttribute = 2,		//洗练
	EImprLoyaltyGoods = 3,//忠诚度
	ERelease = 4,				//放生
    EGotoNpc = 5,       // 驯养
    EGotoShop = 6       // 前往商店
}

// 角色属性对应的枚举（这里是传递消息的时候用的，不是统计的时候用的）
public enum EMiliAttr
{
    // 当前生命
    ECurHP = 1,
    // 当前魔法
    ECurMP = 2,
    // 生命上限
    EMaxHP = 3,
    // 魔法上限
    EMaxMP = 4,
    //  生命回复
    ERecHP = 5,
    // 魔法回复
    ERecMP = 6,
    //  攻击力
    EAttack = 7,
    // 防御力
    EDefense = 8,
    //  攻击间隔
    EAttInter = 9,
    //  移动速度
    EVelocity = 10,
    // 破防率
    EPofang = 11,
    // 命中率
    EHit = 12,
    // 躲避率
    EDodge = 13,
    // 暴击率
    ECrit = 14,
	//速度附加
	EVelAddition = 15,
	//速度减少
	EVelReduction = 16
}

/// <summary>
/// Values are implicit by position, so EMove is 15 and EWaypoint 18. Inserting or reordering a
/// member renumbers every member after it.
/// </summary>
public  enum EStatus
{
	EBase,			  // 虚的状态。
	EIdle,			  // 发呆
	EPatrol,			  // 巡视
	EPursue,		   // 追赶。
	EAttack,		   // 攻击。
	EFollow,		   // 跟随。
	EWander,
	EEscape,		   // 逃跑。
	EForhelp,		   // 求助。
	EForProtest,
	EDodge,			  // 躲技能
	EDie,			  // 死亡。
	EGlobal,			  // 全局。
	ESkillMove,
	EStride,
	EMove,			  // 移动。
	EKnock,
	EAction,
	EWaypoint,
	EJump,
	ECanNotMove,
	EHurt,
}

/// <summary>
/// Numbering is implicit: Sequence is 4, Parallel 6 and Action 10. Adding new members at the end
/// keeps the existing values unchanged.
/// </summary>
public enum EBehaviorNodeType
{
	Root = 0, // eg.RootNode
	Select,	// 任意一条子通路成功则成功.eg.SelectNode、RandomSelectNode、WeightRandomNode
	SelectRandom,
	SelectWeight,
	Sequence,  // 全部子通路成功才成功,eg.SequenceNode、RandomSequenceNode
	SequenceRandom,
	Parallel,	// eg.ParallelNode、AllTrueParallelNode、WeightParallelWode
	ParallelAllTrue,
	ParallelWeight,
	Decorate,	// 装饰节点,eg.AlwaysTrueNode
	Action,		// eg.ActionNode
}  

public enum ETriggerAreaType : byte
{
    EAREA_TYPE_SPHERE = 0,
    EAREA_TYPE_BOX = 1,
}

/// <summary>
/// The values are implicit: 0, 1 and 2 in declaration order.
/// </summary>
public  enum SkillType
{
	EInitiative = 0,	//主动技能
	ENormalPassive,		//被动技能
	ESpecialPassive,	//专有技能
	// Skill.targetType values: 10 friends, 100 the caster itself.
	ST_Friend = 10,
	ST_SelfPos = 100,
};

public	enum EReleaseType
{
    EDriving = 1,
    EPassive = 2,
    EBatter  = 3,
    ESubSkill = 4,
}
/// <summary>
/// 时装替换模型的服装类型，该项数据与Extra表关联
/// </summary>
public enum ExtraVisual
{
    EChothes = 1,
    EShoes = 2,
    EGoldenGeneral = 11,
    ESpirit = 12,
    EStrengthen = 13,
}
/// <summary>
/// 称号的说明
/// </summary>
public enum TitleType
{
    /// <summary>
    /// 等级称号
    /// </summary>
    ELevel = 1,
    /// <summary>
    /// 声望
    /// </summary>
    EPrestige = 2,
    /// <summary>
    /// 装备
    /// </summary>
    EEquip = 3,
    /// <summary>
    /// 精灵
    /// </summary>
    EDaemon = 4,
    /// <summary>
    /// 竞技场
    /// </summary>
    EAthletics = 5
}
/// <summary>
/// 玩家累积元宝数量
/// </summary>
public enum EIngotConsInHomeland
{
    /// <summary>
    /// 扩张土地
    /// </summary>
    EAddCropland = 0,
    /// <summary>
    /// 升级土地
    /// </summary>
    EUpCropland = 1,
    /// <summary>
    /// 种植作物
    /// </summary>
    EPlantCrop = 2,
    /// <summary>
    /// 购买设施
    /// </summary>
    EBuyFacility = 3,
    /// <summary>
    /// 升级设施
    /// </summary>
    EUpFacility = 4,
    /// <summary>
    /// 升级鱼塘
    /// </summary>
    EUpFishpond = 5,
    /// <summary>
    /// 鱼类养殖
    /// </summary>
    EFishCulture = 6
}

public enum EFacilityType
{
    EHouse = 1,
    ECropland = 2,
    ECrop = 3,
    EOther = 4,
    EShop = 5,
    EWarehouse = 6,
    ELevelUp = 7,
    EAddCropland = 8,
    EModifyUpModel = 9,
    EFishRod = 10,
    EFishDrift = 11
}
public enum MonsterType
{
	ENormal = 1,//普通怪
	EElite = 2,//精英怪
	EBoss = 3,//boss
	EWorldBoss = 4,//世界boss
}
/// <summary>
/// 幸运转盘道具类型
/// </summary>
public enum LotteryItemType : byte
{
	/// <summary>
	/// The byte type limits values to 0 through 255. Numbering starts at 1, so 0 names no reward
	/// type.
	/// </summary>
	JingYan = 1, // 经验
	ShengWang = 2, //声望
	JinBi = 3, //金币
	YinPiao = 4, //银票
	YuanBao = 5, //元宝
	YueLi = 6, //耀力
	JiangHun = 7,//绛魂
	ZhuFu = 8,//祝福值
	LingLi = 9,//灵力
	TiLi = 10,//体力
	JiangLing = 11,//奖灵
}
/// <summary>
///权限编号
/// </summary>
public enum EnumPermission
{
	//固定的权限编号
	AutoRecommend = 10001,//自动推荐
	SignByOneKey = 10002,//一键签到
	CleanSpiritSTCD = 10003,//清除灵气地图的倒计时
	CleanFuBenOnHookCD = 10004,//清除副本挂机倒计时
	NPCSend = 10005,//NPC传送
	CitySend = 10006,//都城传送
	CityPetsAllowed = 10007,//都城坐骑
	KeepMailForever = 10008,//邮箱永久保存
	AutoChallenge = 10009,//自动挑战
	JingYingFuBenOnHook = 10010,//精英副本挂机
	SpiritBaiJinST = 10011,//白金灵气地图锁
	SpiritZhuanShiST = 10012,//钻石灵气地图锁
	SpiritZhiZunST = 10013,//至尊灵气地图锁
	BuyStonesLevel6 = 10014,//6级宝玉位
	BuyStonesLevel7 = 10015,//7级宝玉位
	BuyStonesLevel8 = 10016,//8级宝玉位
	BuyStonesLevel9 = 10017,//9级宝玉位
	BuyStonesLevel10 = 10018,//10级宝玉位
	BuyStonesLevel11 = 10019,//11级宝玉位
	OpenWarehouse = 10020,//将仓库背包全部开通
	BuyChallengeTimes = 10021,//购买竞技场挑战次数限制
	QuickRecommend = 10022,//一键推荐
	PlantingOnKey = 10023,//农场一键种植
	CultivationOnKey = 10024,//一键养殖

    /// <summary>
    /// These two codes sit in a separate 20000 range, apart from the 10001 to 10024 block above.
    /// </summary>
    UseHPMedicineTimes = 20012,//使用HP万能药次数限制
	UseMPMedicineTimes = 20013,//使用MP万能药次数限制
}

public enum Gender
{
	UNKNOW = 0,
	MALE = 1,
	FEMALE = 2,
}
	
/// <summary>
/// This is a value type, so a default instance has rank 0, damage 0 and a null name.
/// </summary>
public struct FieldBossPlayer
{
    public short rank;
    public string name;
    public float damage;
}

public struct GuildRankItem
{
	public int guild_id;
	public string guild_name;
	public int leader_id;
	public string leader_name;
	public short guild_level;
	public int member_num;
	public int member_limit;
    public int week_contribution;
}

public struct OneKeyBless
{
    public byte level;
    public short price;
    public float ratio;
}

public delegate void OnSelectPlayerCallBack(string strPlayerName, int iPlayerID, int iInviteNeedType, int iInviteNeedValue);
public delegate void OnSelectFriendsCallBack(string strPlayerName, int iPlayerID);
public enum ViewMode
{
	ViewPortMode = 0,
	RenderBufferMode = 1,
}

public struct MatchItem
{
	public int index;  //比赛阶段，决定比赛进度，比如4强赛
	public int object_id;  //队伍1
	public string object_name;
	public int extend_id;  //打败某些人进入下一轮 队伍2
	public string extend_name; 
}

public enum SlideType
{
	LeftRight,
	UpDown,
}
