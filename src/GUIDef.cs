/*
 * Declares the integer id of each window. A GUI stores its id in GuiData.id and passes it to
 * GUI.Window as the window id, and code such as FullScreenGUI compares or closes windows by it.
 * Ids are grouped into numeric blocks, most starting at a multiple of 50 plus one, with related
 * windows numbered consecutively inside a block.
 */
using UnityEngine;

/// <summary>
/// Holds only const fields, so no instance is needed and each use compiles to the literal value.
/// </summary>
public class GUIDef
{
    /// <summary>
    /// 0 is a valid id, so code that needs a no-window value uses a negative number, as
    /// FullScreenGUI does with -1.
    /// </summary>
    public const int GUI_MainMenuGUI = 0; //游戏主菜单
    public const int GUI_GameMenuGUI = 1; //游戏菜单
    public const int GUI_QuestionGUI = 2; //提问框GUI
    public const int GUI_PopuInfoGUI = 3; //提示文本框
    public const int GUI_ShowInfoGUI = 4; //显示文本对话框
    public const int GUI_ConfirmGUI = 5; //确认框GUI
    public const int GUI_PromptWindowGUI = 6; //提示窗口GUI
    /// <summary>
    /// 999 lies far outside the 0 to 27 block around it; 7, 13 and 14 are not assigned in that
    /// block.
    /// </summary>
    public const int GUI_SystemInformationGUI = 999;//系统提示信息
    public const int GUI_SystemSetupGUI = 8; //系统设置
    public const int GUI_ActivityGUI = 9; //活动
    public const int GUI_HandleDragGUI = 10; //拖拽物品GUI
    public const int GUI_TipsInfoGUI = 11; //道具tips
    public const int GUI_NumberPadGUI = 12; // 九宫格数字
    /// <summary>
    /// FullScreenGUI uses this both as its GuiData id and as the id it closes in its own GUIEvent.
    /// </summary>
    public const int GUI_FullScreenGUI = 15; // 全屏装饰GUI
    public const int GUI_ProgressBarGUI = 16; // 全屏进度条GUI
    public const int GUI_DevelopersInfoGUI = 17; // 开发者信息GUI
    public const int GUI_ShowDesGUI = 18; // 通用详细信息框GUI
    public const int GUI_ShowImageGUI = 19; // 加载图片GUI
    public const int GUI_InputBoxGUI = 20; // 输入文字GUI
    public const int GUI_TipsGuildGUI = 21; // 引导提示GUI
    public const int GUI_PrintScreenGUI = 22; // 摄影GUI
    public const int GUI_OutSystemSetupGUI = 23;// 游戏中系统设置
    public const int GUI_SelectionBoxGUI = 24; // 选择框GUI
    public const int GUI_GuideSceneGUI = 25;	// 引导场景GUI
    public const int GUI_HealthyGamePostGUI = 26;	// 健康游戏公告GUI
    public const int GUI_RaiseZhanLiGUI = 27; //提升战力(战斗内)界面

    /// <summary>
    /// The login and account block runs from 51 to 67, with 60 not assigned.
    /// </summary>
    public const int GUI_UserLoginGUI = 51; //用户登录
    public const int GUI_UserRegisterGUI = 52; // 用户注册GUI
    public const int GUI_ServerSelectGUI = 53; //服务器选择GUI
    public const int GUI_SelectRoleGUI = 54; //选择角色GUI
    public const int GUI_CreateRoleGUI = 55; //创建角色GUI
    public const int GUI_FoundPwdGUI = 56; //找回密码GUI
    public const int GUI_ModifyPasswordGUI = 57; //修改密码GUI
    public const int GUI_FoundPwdWindowGUI = 58; //找回密码提示GUI
    public const int GUI_BindingAccountGUI = 59; //账号绑定GUI
    public const int GUI_GameStoryGUI = 61; //游戏故事GUI
    public const int GUI_ModifyNamePostGUI = 62; //改名图章GUI
    public const int GUI_ServerSelectPostGUI = 63; //服务器选择图章GUI
    public const int GUI_ServerFirstChoiceGUI = 64; //跳轉選服GUI
    public const int GUI_QuickRegisterGUI = 65; // 快速注册GUI
    public const int GUI_QuickEnterGameGUI = 66; // 快速进入游戏GUI
    public const int GUI_QuabeVelServiceGUI = 67; //EZPlay玩家协议GUI

    /// <summary>
    /// In this block, which starts at 101, the numbers 105, 107, 108 and 112 are not assigned.
    /// </summary>
    public const int GUI_MainCityGUI = 101; //玩家主界面
    public const int GUI_PlayerAttributeGUI = 102; //玩家属性界面
    public const int GUI_FightGUI = 103; // 副本战斗GUI
    public const int GUI_SkillGUI = 104; // 技能GUI
    public const int GUI_ReliveGUI = 106; //复活GUI
    public const int GUI_ChooseFubenModeGUI = 109; //副本类型选择GUI
    public const int GUI_CompleteFubenGUI = 110; //副本通过GUI
    public const int GUI_QuickUseGUI = 111; //快速使用界面
    public const int GUI_ChooseFubenGUI = 113; //副本选择GUI
    public const int GUI_TeamGUI = 114; //组队界面
    public const int GUI_FubenMapGUI = 128; //副本地图GUI
    public const int GUI_PlayerSkillDataGUI = 129; // 技能资料


    /// <summary>
    /// 115 to 127 and 130 to 132 belong to the block started at 101 even though they are declared
    /// after 128 and 129; declaration order has no effect on the values.
    /// </summary>
    public const int GUI_PlayerEquipGUI = 115; // 玩家装备 锻造(包括自己的装备和对方的装备)
    public const int GUI_PlayerGeneralGUI = 116; // 玩家武将
    public const int GUI_OtherPlayerEquipGUI = 117; // 查看其他玩家装备
    public const int GUI_OtherPlayerAttributeGUI = 118; // 查看其他玩家属性
    public const int GUI_OtherPlayerHolyBeastGUI = 119; // 查看其他玩家神兽
    public const int GUI_OtherPlayerSpiritGUI = 120; // 查看其他玩家元灵
    public const int GUI_OtherPlayerWeaponGUI = 121; // 查看其他玩家神兵
    public const int GUI_RoleListGUI = 122; // 角色装备列表
    public const int GUI_PlayerMenuGUI = 123; // 玩家菜单
    public const int GUI_ChooseTrialsGUI = 124; // 试炼选择
    public const int GUI_GeneralTotalAttrGUI = 125; //武将总属性界面
    public const int GUI_GeneralSystemGUI = 126;// 战将系统
    public const int GUI_GeneralRecruitGUI = 127;	// 战将招募
    public const int GUI_InvitationGUI = 131; // 征贤选择界面

    public const int GUI_GeneralLevelUpGUI = 132;// 战将等级

    public const int GUI_PlayerOfficerGUI = 130; // 玩家武将官衔界面

    /// <summary>
    /// FullScreenGUI compares its children's ids with this value to find the package panel and link
    /// it to the panel on the other side.
    /// </summary>
    public const int GUI_PackageGUI = 151; //玩家背包
    public const int GUI_WareHouseGUI = 152; //商城仓库
    public const int GUI_PropsInfoGUI = 153; // 道具信息
    public const int GUI_PropsOperateGUI = 154; // 道具操作界面
    public const int GUI_PropsSplitGUI = 155; // 道具拆分界面
    /// <summary>
    /// 156 to 158 are not assigned between the split and compose windows.
    /// </summary>
    public const int GUI_PropsComposeGUI = 159; // 道具合成
    public const int GUI_EquipAttrConvertGUI = 160; // 装备属性转换
    public const int GUI_EquipDrillingGUI = 161; // 装备打孔界面
    public const int GUI_EquipInsertStonesGUI = 162; // 装备镶嵌宝石
    public const int GUI_EquipRemoveStonesGUI = 163; // 装备拆除宝石
    public const int GUI_EquipStrengthenGUI = 164; // 装备强化
    public const int GUI_EquipLevelUpGUI = 165; // 装备升级
    public const int GUI_EquipRepairGUI = 166; // 装备修理
    public const int GUI_GeneralSkillGUI = 167; // 武将技能界面
    public const int GUI_EquipAttrResetGUI = 168; //装备属性重置
    public const int GUI_EquipBreakGUI = 169; //装备进阶
    public const int GUI_CrystalComposeGUI = 170; //qq装扮点转换水晶
    public const int GUI_FashionComposeGUI = 171; //qq时装合成
    public const int GUI_EquipGoldPlatedGUI = 172; //装备镀金

    /// <summary>
    /// 204 to 206 are not assigned in this trade block.
    /// </summary>
    public const int GUI_NPCBusinessGUI = 201; // NPC商店
    public const int GUI_PlayerBusinessGUI = 202; // 交易
    public const int GUI_AuctionMainGUI = 203; // 拍卖行
    public const int GUI_DropDownListGUI = 207;
    public const int GUI_StoreBusinessGUI = 208; // 商店窗口
    public const int GUI_SellBuyOneKeyGUI = 209; // 一键买卖窗口
    public const int GUI_TryDressFashionGUI = 210; // 试穿时装窗口

    public const int GUI_TaskListGUI = 251; // 任务列表
    public const int GUI_NPCTaskGUI = 252; // NPC任务
    public const int GUI_NPCMaidanGUI = 253; // NPC交付物品
    /// <summary>
    /// Assigned to GuiData.id in FubenTaskTrackListGUI.Init.
    /// </summary>
    public const int GUI_FubenTaskTrackListGUI = 254; // 副本任务界面

    public const int GUI_MinimapGUI = 301; //玩家小地图
    public const int GUI_WorldmapGUI = 302; //玩家世界

    public const int GUI_ChatMainGUI = 351; // 聊天主界面
    public const int GUI_ChatChnGUI = 352; // 聊天频道
    public const int GUI_ChatMiniGUI = 353; // 聊天缩小界面
    public const int GUI_BillBoardGUI = 354; // 快捷语聊天排行公告板界面
    public const int GUI_FaceGUI = 355; // 表情选择界面
    public const int GUI_PhrasesGUI = 356; // 快捷语选择界面
    public const int GUI_ChannelGUI = 357; // 扩展界面
    public const int GUI_ChatMsgBanGUI = 358;  //封禁聊天功能信息

    public const int GUI_FriendsGUI = 401;
    public const int GUI_FriendsMiniGUI = 402;
    public const int GUI_SocialGUI = 403;
    public const int GUI_ReceiveBlessGUI = 404; // 接受祝福GUI

    /// <summary>
    /// The guild ids run 451 to 462, then continue at 470 to 474 after an unassigned gap from 463
    /// to 469.
    /// </summary>
    public const int GUI_GuildGUI = 451; // 工会列表GUI
    public const int GUI_CreateGuild = 452; // 创建工会GUI
    public const int GUI_GuildRankGUI = 453; // 工会排行榜GUI
    public const int GUI_GuildApproverGUI = 454; // 工会人员管理GUI
    public const int GUI_GuildInfoGUI = 455; // 工会信息GUI
    public const int GUI_GuildFlagGUI = 456; // 工会旗帜GUI
    public const int GUI_GuildWarGUI = 457; // 工会战场GUI
    public const int GUI_GuildWarReportGUI = 458; // 工会战场战报GUI
    public const int GUI_GuildWarInfoMiniGUI = 459; // 工会战场信息GUI
    public const int GUI_GuildDemesneGUI = 460; // 工会领土GUI
    public const int GUI_GuildDemesneBiddingGUI = 461; // 工会领土竞价GUI
    public const int GUI_GuildDemesneWarGUI = 462; // 工会领土战GUI
    public const int GUI_GuildLandGUI = 470; // 工会领地
    public const int GUI_GuildLandAuctionGUI = 471; // 工会领地旗帜竞价
    public const int GUI_GuildLandWarGUI = 472; // 工会领地战
    public const int GUI_GuildMatchGUI = 473; // 工会会战
    public const int GUI_GuildBetGUI = 474; // 工会押注

    public const int GUI_MailBoxGUI = 501; // 邮箱GUI
    public const int GUI_MailContent = 502; // 预留
    public const int GUI_MailContact = 503; // 预留
    public const int GUI_MailWriteGUI = 504; // 写信GUI
    public const int GUI_FeedbackGUI = 505; // 通知GUI

    public const int GUI_RANKBOARDGUI = 551; // 排行榜Board
    public const int GUI_SEVENSTARGUI = 552; // 七星Board

    public const int GUI_RecommendGUI = 601; // 推荐界面GUI

    public const int GUI_GodAndDemonTrialsGUI = 651; // 神魔试炼

    public const int GUI_ManufactureSkillGUI = 701; // 生活技能GUI
    public const int GUI_ManufactureGUI = 702; // 生活技能内部GUI

    public const int GUI_RewardMainGUI = 751; // 福利总界面
    public const int GUI_RewardOnLineGUI = 752; // 福利在线界面
    public const int GUI_RewardRankGUI = 753; // 福利排行界面
    public const int GUI_RewardDailyGUI = 754; // 福利每日任务界面
    public const int GUI_RewardSignInGUI = 755; // 福利签到界面
    public const int GUI_RewardVIPGUI = 756; // VIP界面
    public const int GUI_RewardInfoGUI = 757; // 福利信息界面
    public const int GUI_RewardActivityGUI = 758; // 福利活动界面
    public const int GUI_SevenDayRewardGUI = 759;	// 七日领奖界面
    public const int GUI_RewardInviteGUI = 760; //邀请有礼界面
    public const int GUI_RewardInviteDesGUI = 761; //邀请有礼描述界面

    public const int GUI_AthleticsResultsGUI = 801; // 竞技场胜利GUI
    public const int GUI_CreateClanGUI = 802;
    public const int GUI_AthleticsMainGUI = 803; // 竞技场主界面
    public const int GUI_ArenacontestGUI = 804;
    public const int GUI_ArenacontestResultGUI = 805;

    public const int GUI_GMMainGUI = 851; //GM主界面
    public const int GUI_GMWupinGUI = 852; //GM物品

    public const int GUI_PetGUI = 901; //宠物GUI
    public const int GUI_PickUpSettingGUI = 902; // 自动拾取和采集设置
    public const int GUI_PetFubenGUI = 903; // 宠物副本界面
    public const int GUI_PetViwerGUI = 904; //查看其他玩家宠物GUI
    public const int GUI_PetSkillDataGUI = 905; //宠物技能资料
    public const int GUI_PetInheritGUI = 906; //宠物传承


    public const int GUI_ChooseTowerGUI = 951; // 浮图塔选择层GUI
    public const int GUI_TowerReliveGUI = 952; // 浮图塔复活GUI
    public const int GUI_TowerAwardGUI = 953; // 浮图塔领取宝箱GUI
    public const int GUI_TowerPromptGUI = 954; // 浮图塔提示GUI

    public const int GUI_SpiritGUI = 1001;//元灵界面

    /// <summary>
    /// The cross-server ids start at 1951, while GUI_LotteryGUI declared among them sits in the
    /// 1051 block.
    /// </summary>
    public const int GUI_CSBattleActivitiesGUI = 1951;//跨服战活动界面
    public const int GUI_CSBattleConfigGUI = 1952;	// 跨服战配置
    public const int GUI_CSMatchGUI = 1953;	// 跨服活动4 选手
    public const int GUI_LotteryGUI = 1051;

    /// <summary>
    /// Challenge ids run 1101 to 1103, and the shared fight result and ready windows resume at
    /// 1110.
    /// </summary>
    public const int GUI_ChallengeGUI = 1101; // 挑战界面
    public const int GUI_ChallengeReadyGUI = 1102; // 挑战准备界面
    public const int GUI_ChallengeOverGUI = 1103; // BOSS副本挑战完成界面(通用)
    public const int GUI_FightOverGUI = 1110; // 战斗结果界面(通用)
    public const int GUI_FightReadyGUI = 1111; // 战斗准备界面(通用)

    public const int GUI_BlessGUI = 1151; // 祝福界面

    public const int GUI_DailyAnswerGUI = 1201; // 每日答题界面
    public const int GUI_DailyAnswerResultGUI = 1202; // 每日答题结果界面

    public const int GUI_SignInGUI = 1251; // 每日签到界面

    public const int GUI_VIPDesGUI = 1301; // VIP充值说明界面
    /// <summary>
    /// The payment activity ids run without gaps from 1301 to 1315.
    /// </summary>
    public const int GUI_RechargeSelectGUI = 1302; // 充值选择界面
    public const int GUI_PayAwardGUI = 1303; // 充值奖励领取界面
    public const int GUI_PayActivityMainGUI = 1304; // 充值活动界面
    public const int GUI_FirstPayGUI = 1305; // 首冲活动界面
    public const int GUI_SinglePayGUI = 1306; // 单笔充值活动界面
    public const int GUI_DailyFirstPayGUI = 1307; // 每日首冲
    public const int GUI_MultiDayPayGUI = 1308; // 连充活动
    public const int GUI_AccumulatedPayGUI = 1309; // 累计充值
    public const int GUI_DailyAccumulatedPayGUI = 1310; // 每日累计充值
    public const int GUI_ConsumedGiftGUI = 1311; // 限时消费有礼
    public const int GUI_ConsumedRankingGUI = 1312; // 消费排行
    public const int GUI_RelicDiggerGUI = 1313; // 遗迹挖宝
    public const int GUI_RechargeRankingGUI = 1314; // 充值排行
    public const int GUI_MysteryShopGUI = 1315; // 神秘商店

    public const int GUI_OnHookGUI = 1351; // 挂机界面
    public const int GUI_AutoFightSetGUI = 1352; // 自动战斗设置界面

    public const int GUI_HelperMainGUI = 1401; // 新手帮助界面
    public const int GUI_HelperGrowGUI = 1402; // 成长roadGUI
    public const int GUI_HelperDailySignGUI = 1403; // 每日签到GUI
    public const int GUI_HelperPostGUI = 1404; // 新手任务图章GUI
    public const int GUI_HelperFubenGUI = 1405; // 进入困难副本条件GUI
    public const int GUI_HelperAwardGUI = 1406; // 获取海量道具最好装备GUI
    public const int GUI_HelperAwardInfoGUI = 1407; // 领取成长奖励GUI
    public const int GUI_HelperScheduleGUI = 1408; // 玩家必做计划GUI


    /// <summary>
    /// 1451, 1501 and 1601 each open a separate block even though they are declared together.
    /// </summary>
    public const int GUI_DuelPromptGUI = 1451; //决斗场GUI
    public const int GUI_FightCountDownGUI = 1452; //战斗开始倒计数GUI
    public const int GUI_MoneyTreeGUI = 1501; //摇钱树GUI
    public const int GUI_PayGUI = 1601; // 充值GUI
    public const int GUI_CancelPayQuestionGUI = 1602; // 取消充值GUI
    public const int GUI_ShowPayInfoGUI = 1603; // 显示充值提示GUI
    public const int GUI_FirstChargeGUI = 1604; // 首冲GUI

    public const int GUI_EnterFieldGUI = 1651; //进入战场GUI
    public const int GUI_FieldDesGUI = 1652; //战场说明GUI

    public const int GUI_FeteReceiveGUI = 1701; // 新春活动 领取物品GUI
    public const int GUI_FeteSubmitGUI = 1702; // 新春活动 提交物品GUI
    public const int GUI_FeteSubmitDetailGUI = 1703; // 新春活动 提交物品详情GUI
    public const int GUI_FeteSubmitGrabPackGUI = 1704; // 新春活动 抢红包结果GUI

    public const int GUI_MentorshipRegisterGUI = 1751; //师徒GUI

    public const int GUI_AlphardSystemGUI = 1801; //玩家天赋系统GUI
    public const int GUI_AlphardSystemDesGUI = 1802; //天赋系统说明界面
    public const int GUI_AlphardSpiritLevelUpGUI = 1803; //天赋血脉升级界面

    public const int GUI_MountGUI = 1851; // 坐骑GUI
    public const int GUI_MountIllustratedGUI = 1852; // 坐骑图鉴

    public const int GUI_PlantCropGUI = 1901; // 家园种田
    public const int GUI_FacilityLevelUpGUI = 1902; // 家园设施升级GUI
    public const int GUI_FacilityShopGUI = 1903; // 家园设施商店GUI
    public const int GUI_FacilityWarehouseGUI = 1904; // 家园设施仓库GUI
    public const int GUI_FacilityMoveGUI = 1905; // 家园设施建筑拖动GUI
    public const int GUI_ChooseHomelandGUI = 1906; // 家园传送门GUI
    public const int GUI_CropLandGUI = 1907; // 种菜地GUI
    public const int GUI_FishpondGUI = 1908; // 鱼塘GUI
    public const int GUI_ChooseBaitGUI = 1908; // 选择鱼饵GUI

    public const int GUI_WingGUI = 2001;//羽翼GUI
    public const int GUI_WingIllustratedGUI = 2002;//羽翼图鉴GUI
    public const int GUI_ChooseLimitTowerGUI = 2003;//限时无双塔选择层GUI
    public const int GUI_CompleteLimitTowerGUI = 2004;//限时无双塔副本通过Gui
    public const int GUI_BlindWingToPlayer = 2005; //装备羽翼的界面

    public const int GUI_FestivalActivityGUI = 2051; //节日活动界面

    public const int GUI_YunYingZhengCeGUI = 2101;//运营政策界面

    public const int GUI_WeaponFrogeGUI = 2151; //神兵炼铸(包含神兵升级)
    public const int GUI_WeaponForgeIntensifyGUI = 2152; //神兵炼铸强化界面
    public const int GUI_WeaponStarGUI = 2153;	// 神兵升阶界面
    public const int GUI_ViewWeaponGUI = 2154;	// 神兵查看
    public const int GUI_WeaponEvent = 2155;	// 神兵详细属性
    public const int GUI_WeaponAttributesGUI = 2156; //神兵属性界面
    /// <summary>
    /// 2170 sits apart from the 2151 to 2156 run declared with it.
    /// </summary>
    public const int GUI_GrabBagGUI = 2170;		// 抢红包

}
