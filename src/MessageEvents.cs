/*
 * Receives callbacks from the network layer and turns them into game actions. OnMessage first
 * passes every incoming type to the guide manager, then picks one of the ProcessMessage switch
 * methods by numeric range, and each switch hands the Message to the manager that reads it. The
 * remaining On* methods react to connection, reconnection, registration, login, server selection,
 * logout and payment results by changing Control.gameStatus, toggling the event timer and input,
 * and opening dialogs. Payment runs in two halves: PayOrder sends an order, ProcessMessage4 later
 * calls it again with false to read the reply, and OnPay and CheckReceipt handle the recharge
 * result.
 */
using System;
using UnityEngine;

/// <summary>
/// Implements IMessageEvent. Almost every method reaches managers through static members of
/// Control, of PlayerManager or of static manager classes. The Control instance given to the
/// constructor is used only for the loadType writes in OnBorn and OnCreateActor. The static flags
/// isRegisterSuccess and isQuickRegister are shared by all instances, whereas yuanbao, ip, port and
/// the pf fields belong to one instance. The instance that sends a pay order or the first message
/// must therefore be the same one that later reads the reply or resends that message, or the stored
/// values are not there.
/// </summary>
public class MessageEvents : IMessageEvent
{
	//控制器
	private Control control;

	//服务器ID
	public string serverID;

	//注册成功标志
	public static bool isRegisterSuccess = false;

	/// <summary>
	/// OnRegister reads this flag to choose between two flows. The quick-register flow copies the
	/// stored account into the login form on success and reopens QuickRegisterGUI on failure. The
	/// normal flow shows a success dialog instead. Nothing in this class sets the flag, so the code
	/// that starts a quick registration has to set it before the reply arrives, and has to clear it
	/// again for a later normal registration. isRegisterSuccess above is set to true on every
	/// successful reply, in either flow, and no method of this class clears it.
	/// </summary>
	public static bool isQuickRegister = false;

	//是否收到充值消息
	public bool isReviceMsg = false;

	//待充值的元宝数
	private int yuanbao;

	//首个消息使用的地址和端口
	private string ip;

	/// <summary>
	/// ip and port are overwritten by every OnSendFirstMsg call, before its channel check and even
	/// when nothing is sent, so SendFirstMsg can repeat the same first message after a reconnect
	/// without being handed the address again. Until OnSendFirstMsg has run once on this instance
	/// they hold the field defaults, null and 0.
	/// </summary>
	private int port;

	//为qq平台传参数临时存储
	public string pf = string.Empty;

	/// <summary>
	/// pf, pfKey and payToken are read only by the CHANNEL_QQ branch of PayOrder, which appends
	/// them in that order after the channel field. They start as empty strings and no method here
	/// assigns them, so they must be filled from outside this class before an order is sent on that
	/// channel.
	/// </summary>
	public string pfKey = string.Empty;

	public string payToken = string.Empty;

	/// <summary>
	/// Stores the Control instance for the two instance-level writes to loadType. Every other
	/// method here goes through static members, so a null argument would only fail when OnBorn or
	/// OnCreateActor runs, with a NullReferenceException at that point.
	/// </summary>
	public MessageEvents(Control control)
	{
		this.control = control;
	}

	/**
	 * Description:消息处理
	 * Parameters:
	 * 		type  消息类型
	 * 		msg：数据流
	 */
	public void OnMessage(int type, Message msg)
	{
		// Runs for every incoming type before any range check, including types that no branch
		// below handles. The guide manager therefore sees each message even when the message is
		// otherwise dropped, and it sees it before the manager that consumes the data.
		Control.guideManager.HandlerGuiderMessage(type);

		// The ranges are tested in ascending order and each upper bound is exclusive. Type 11999
		// goes to ProcessMessage1, 12000 and 12999 both go to ProcessMessage2, and 13000 goes to
		// ProcessMessage3. Each lower bound repeats what the failed test before it already
		// ensures. Types from 18000 to 27999 and from 29000 upward match no branch and receive
		// only the guide call above.
		if (type < 12000){
			// ProcessMessage1 also takes every value below 12000, negatives included, so a message
			// with an unexpected small type reaches its switch and falls to its default label.
			ProcessMessage1(type, msg);
		}else if (type >= 12000 && type < 13000){
			ProcessMessage2(type, msg);
		}else if (type >= 13000 && type < 14000){
			ProcessMessage3(type, msg);
		}else if (type >= 14000 && type < 15000){
			ProcessMessage4(type, msg);
		}else if (type >= 15000 && type < 16000){
			ProcessMessage5(type, msg);
		}else if (type >= 16000 && type < 17000){
			ProcessMessage6(type, msg);
		}else if (type >= 17000 && type < 18000){
			ProcessMessage7(type, msg);
		}else if (type >= 28000 && type < 29000){
			// This is the only range routed above 17999. A case constant added to any
			// ProcessMessage method must lie inside the range that leads to that method here; a
			// constant outside it still compiles but OnMessage never delivers it.
			ProcessMessage28(type, msg);
		}
	}

	/// <summary>
	/// Handles types below 12000. Each case forwards msg. Most pass false as the first argument,
	/// with fixed values such as -1, 0, 1, null or string.Empty in the other slots. PayOrder in
	/// this class shows what false selects in a signature of that shape: it skips the request
	/// branch, ignores its other value arguments and reads the reply from msg. Some handlers take
	/// only the message. Unlisted types reach the default label and are ignored.
	/// </summary>
	void ProcessMessage1(int type, Message msg)
	{
		// C# requires every case label in one switch to be a distinct compile-time constant. If
		// two MessageStruct members ever shared a value, the class would stop compiling instead of
		// one case silently hiding the other. The (int) casts turn the enum members into constants
		// of the switch type.
		switch (type)
		{
		case (int)MessageStruct.ID_MESSAGE_INITDATA:			Control.playerManager.InitGame(false, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_BINDINGACCOUNT:		Control.playerManager.BindingAccount(false, string.Empty, string.Empty, msg);	break;
		case (int)MessageStruct.ID_MESSAGE_UNBINDINGACCOUNT:	Control.playerManager.UnBindingAccount(false, string.Empty, msg);		break;
        case (int)MessageStruct.ID_MESSAGE_INITROLELIST:		Control.playerManager.InitRoleList(false, msg);							break;
		case (int)MessageStruct.ID_MESSAGE_CREATEROLE:			Control.playerManager.CreateRole(false, string.Empty, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_DELETEROLE:			Control.playerManager.DeleteRole(false, -1, msg);						break;
		case (int)MessageStruct.ID_MESSAGE_RANDOMNICKNAME:		Control.playerManager.RandomNickname(false, -1, msg);					break;
		// Control.dailyLoginManager handlers are spread over ProcessMessage1, ProcessMessage3,
		// ProcessMessage4 and ProcessMessage6, so that manager's message types fall into four
		// different ranges.
		case (int)MessageStruct.ID_MESSAGE_INITDAILYLOGIN:		Control.dailyLoginManager.InitPostData(false, msg);						break;
		case (int)MessageStruct.ID_MESSAGE_PLAYERVAICON:		Control.playerManager.UpdatePlayerAttribute(false, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_PLAYERLEVELUP:		Control.playerManager.PlayerLevelUp(msg);								break;
		case (int)MessageStruct.ID_MESSAGE_REQPLAYERDATA:		Control.playerManager.RequestOtherPlayerData(false, -1,msg);			break;
		case (int)MessageStruct.ID_MESSAGE_PICKUPPROPS:			Control.packageManager.RequestPickupProps(false, -1, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_LEADERUPLEVEL:		Control.generalManager.MainGeneralUpLevel(msg);							break;
		case (int)MessageStruct.ID_MESSAGE_LEADERGETEXP:		Control.generalManager.MainGeneralGetExp(msg);							break;
		case (int)MessageStruct.ID_MESSAGE_LOADINGTIPS:			Control.playerManager.GetLoadingTips(msg);								break;
		case (int)MessageStruct.ID_MESSAGE_SYNCLEVELEXP:		Control.playerManager.UpdatePlayerLevelExp(false, msg);					break;
		case (int)MessageStruct.ID_MESSAGE_SYNFASHIONDRESS:		Control.equipmentManager.SceneFashionDressSYN(msg);						break;
		case (int)MessageStruct.ID_MESSAGE_UPDATEEQUIPMENT:		Control.equipmentManager.ChangeEquipment(false, -1, -1, msg);			break;
		// -1l is a long literal, unlike the int -1 used in the neighbouring calls, so the
		// parameter in that position accepts a long.
		case (int)MessageStruct.ID_MESSAGE_STRENGTHEN:			Control.equipmentManager.StrengthenEquipment(false, -1l, -1, -1, msg);	break;
		case (int)MessageStruct.ID_MESSAGE_EQUIP_CONVERT:		Control.equipmentManager.ConvertEquipmentAttr(false, -1, -1, msg);		break;
		case (int)MessageStruct.ID_MESSAGE_INSERTSTONE:			Control.equipmentManager.InsertStones(false, -1, null, null, msg);		break;
		case (int)MessageStruct.ID_MESSAGE_REMOVESTONE:			Control.equipmentManager.StonesRemoved(false, -1, -1, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_EQUIPLEVELUP:		Control.equipmentManager.LevelUpEquipment(false, -1, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_INITEQUIPUPLEVEL:	Control.equipmentManager.InitEquipmentLevelUpData(false, -1, msg);		break;
		case (int)MessageStruct.ID_MESSAGE_CHANGEFASHIONDRESS:  Control.equipmentManager.ChangeFashionDress(false, 0, -1, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_INITEQUIPRESET:		Control.equipmentManager.InitEquipResetData(false, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_RESETEQUIP:			Control.equipmentManager.ResetEquipmentAttr(false, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_INITBREAK:			Control.equipmentManager.InitBreakEquipmentData(false, -1, msg);		break;
		case (int)MessageStruct.ID_MESSAGE_BREAK:				Control.equipmentManager.BreakEquipment(false, -1, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_FASHIONLEVELUP:		Control.equipmentManager.LevelUpFashionDress(false, -1, -1, -1, msg);	break;
		case (int)MessageStruct.ID_MESSAGE_INITGOLDPLATED:		Control.equipmentManager.InitEquipGoldPlatedData(false, -1, msg);		break;
		case (int)MessageStruct.ID_MESSAGE_GOLDPLATED:			Control.equipmentManager.EquipmentGoldPlated(false, -1, msg);			break;
		// Here msg sits in the middle and is followed by true, so this call breaks the flag-first,
		// message-last order of most neighbours; check the parameter order of InitSecondaryGeneral
		// before editing the arguments.
		case (int)MessageStruct.ID_MESSAGE_QUERYALLGENERAL:		Control.generalManager.InitSecondaryGeneral(false, msg, true);			break;
		case (int)MessageStruct.ID_MESSAGE_GENERALEQUIP:		Control.generalManager.ChangeGeneralCard(false, -1, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_SECONDARYSWALLOW:	Control.generalManager.SecondGnenralSwallow(false, -1, -1, -1, msg);	break;
		case (int)MessageStruct.ID_MESSAGE_SECONDARYRECRUIT:	Control.generalManager.RecruitGeneral(false, -1, msg);					break;
		case (int)MessageStruct.ID_MESSAGE_GENERALLEARN:		Control.generalManager.GeneralLearnSkill(false, -1, -1, -1, msg);		break;
		case (int)MessageStruct.ID_MESSAGE_GENERALREMOVESKILLCOST:Control.generalManager.GeneralRemoveSkillCost(false, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_GENERALREMOVESKILL:	Control.generalManager.GeneralRemoveSkill(false, -1, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_ONEKEYSWALLOW:		Control.generalManager.SecondGeneralSwallowOneKey(false, -1, -1, msg);	break;
		case (int)MessageStruct.ID_MESSAGE_FEEDGENERAL:			Control.generalManager.FeedGeneral(false, -1, -1, msg);					break;
		case (int)MessageStruct.ID_MESSAGE_INITSTARUPGENERAL:	Control.generalManager.InitGeneralStarUpData(false, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_GENERALQUALITYUP:	Control.generalManager.GeneralQualityUp(false, -1, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_GENERALSTARUP:		Control.generalManager.GeneralStarUp(false, -1, msg);					break;
		case (int)MessageStruct.ID_MESSAGE_LEVELUPSKILL:		Control.playerManager.HandleLevelUpSkill(false, 1, 1, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_EQUIPSKILL:			Control.playerManager.HandleEquipSkill(false, 1, 1, 1, 1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_LEARNSKILL:			Control.playerManager.HandleLearnSkill(false, 1, 1, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_GETPASSIVESKILL:		Control.playerManager.HandleGetPassiveSkill(false, msg);				break;

		case (int)MessageStruct.ID_MESSAGE_THROWPROPS:			Control.packageManager.ThrowProps(false, -1, -1, msg);					break;
		case (int)MessageStruct.ID_MESSAGE_USEPROPS:			Control.packageManager.UseProps(false, -1, -1, msg);					break;
		case (int)MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS:	Control.packageManager.InitSelectProps(false, -1, -1, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_COEMPOSEPROPS:		Control.packageManager.ComposeProps(false, -1, -1, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_GETPROPSDES:			Control.packageManager.GetPropsDes(false, -1, msg);						break;
		// UseTreasureBox, UseDoubleExp, InitDaZuoExp and PackageChange in this group take only the
		// message, without the leading bool that most handlers in this switch receive.
		case (int)MessageStruct.ID_MESSAGE_USETREASUREBOX:		Control.packageManager.UseTreasureBox(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_USEDOUBLEEXP:		Control.packageManager.UseDoubleExp(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_DAZUOJINYAN:			Control.packageManager.UseDaZuoExp(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_PROPSTIMEOUT:		Control.packageManager.PropsTimeOut(false, -1, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_INITDAZUO:			Control.packageManager.InitDaZuoExp(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_UPDATEPACKAGE:		Control.packageManager.UpdatePackageData(false, -1, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_EXPANDPACKAGE:		Control.packageManager.ExpandPackage(false, -1, -1, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_SPLITPROPS:			Control.packageManager.SplitProps(false, -1, -1, -1, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_STACKPROPS:			Control.packageManager.StackProps(false, -1, -1, -1, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_ARRANGEPACKAGE:		Control.packageManager.AutoArrangePackage(false, -1, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_REMOVEPROPS:			Control.packageManager.MoveStorePropsToPackage(false, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_PACKAGECHANGE:		Control.packageManager.PackageChange(msg);																break;
		case (int)MessageStruct.ID_MESSAGE_REMOVEPROPSONEKEY:	Control.packageManager.MoveStorePropsToPackageOneKey(false, msg);						break;
		case (int)MessageStruct.ID_MESSAGE_WAREHOUSEDIR:	    	Control.packageManager.OpenWareHouseDir(false, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_INITANSWER:			Control.dailyAnswerManager.InitPlayerAnswer(false, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_GETQUESTION:			Control.dailyAnswerManager.GetQuestion(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_ANSWERQUESTION:		Control.dailyAnswerManager.AnswerQuestion(false, -1, -1, msg);							break;
		case (int)MessageStruct.ID_MESSAGE_GETOFFICERDATA:		Control.officerManager.InitOfficerData(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_GETOFFICERREWARAD:	Control.officerManager.GetOfficerReward(false, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_UPGRADEOFFICAL:		Control.officerManager.UpgradeOfficial(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_INITVIP:				Control.vipManager.InitVipPermission(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_VIPDATA:				Control.vipManager.InitVipRewardData(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_GETVIPREWARD:		Control.vipManager.GetVipReward(false, -1, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_INITROLETASK:		Control.taskManager.InitTask(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_REGISTERTASK:		Control.taskManager.RegisterTask(false, -1, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_SUBMITTASK:			Control.taskManager.SubmitTask(false, -1, 0, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_CANCELTASK:			Control.taskManager.CancelTask(false, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_TASKPROCESSVALUE:	Control.taskManager.UpdateSubTask(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_TANSUOZONE:			Control.taskManager.TansuoZone(false, -1, -1, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_FIXEDCOMPLETE:		Control.taskManager.CompleteFixedProp(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_MONSTERDROP:			Control.playerManager.HandleMonsterDrop(msg);											break;
		case (int)MessageStruct.ID_MESSAGE_MECHANICDROP:		Control.playerManager.HandleMechanicDrop(msg);											break;
		case (int)MessageStruct.ID_MESSAGE_TASKDROP:			Control.playerManager.HandleTaskDrop(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_SYNLIANGUILEVEL:		Control.actorManager.HandleEnhancedLevelSync(msg);										break;
		case (int)MessageStruct.ID_MESSAGE_SYNFINAGENERAL:		Control.actorManager.HandleGoldenGeneralCountSync(msg);									break;
		case (int)MessageStruct.ID_MESSAGE_RUNESPIRITLEVEL:		Control.actorManager.HandleSpiritLevelSync(msg);										break;
		case (int)MessageStruct.ID_MESSAGE_USETILIYAOSHUI:		Control.playerManager.HandleUseTiliYaoshui(msg);										break;
		case (int)MessageStruct.ID_MESSAGE_SYGUILD:				Control.actorManager.HandleGuildSync(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_ROLETIPSINFO:		Control.actorManager.HandleUseLihua(msg);												break;
		// Pet handlers are reached through the static PlayerManager.petManager rather than through
		// a member of Control, the same route the pet cases take in ProcessMessage2 and
		// ProcessMessage4.
		case (int)MessageStruct.ID_MESSAGE_PETINFO:				PlayerManager.petManager.HandleBornPet(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_PETCATCH:			PlayerManager.petManager.HandleCatchPet(false, 1, 1, msg);									break;
		// This type is handled inside this class by OnPay. CheckReceipt passes the same
		// ID_MESSAGE_PAY value to MessageHandler.EnableSendingStatus after it sends a receipt
		// check.
		case (int)MessageStruct.ID_MESSAGE_PAY:					OnPay(msg);																				break;
		case (int)MessageStruct.ID_MESSAGE_BUYELITENUM:			Control.playerManager.HandleBuyEliteFubenCount(false, 1, msg);							break;
		case (int)MessageStruct.ID_MESSAGE_BUYTOWERNUM:			Control.playerManager.HandleBuyTrialsTowerCount(false, 1, msg);							break;
		case (int)MessageStruct.ID_MESSAGE_REFRESHELITENUM:		Control.playerManager.HandleRefreshEliteFubenCount(false,1,msg);						break;
		case (int)MessageStruct.ID_MESSAGE_REFRESHTOWERNUM:		Control.playerManager.HandleRefreshTrialsTowerCount(false,1,msg);						break;
		case (int)MessageStruct.ID_MESSAGE_REFRESHTILI:			Control.playerManager.HandleRefreshTili(false, msg);													break;
		default:																												break;
		}
	}

	/// <summary>
	/// Handles types 12000 to 12999. It follows the conventions of ProcessMessage1, mixes Control
	/// members with static classes such as GuildManager, RankManager, FieldBossRank and
	/// FriendsManager, and drops unlisted types through its default label.
	/// </summary>
	void ProcessMessage2(int type, Message msg)
	{
		switch (type)
		{
		// SCENEDATA and TELEPORTINFO further down both call SetSceneData and differ only in the
		// bool, which is false here and true there. Any change to SetSceneData therefore affects
		// both the normal scene-data path and the teleport path.
		case (int)MessageStruct.ID_MESSAGE_SCENEDATA:			Control.sceneManager.SetSceneData(msg, false);							break;
		case (int)MessageStruct.ID_MESSAGE_ENTERSCENEBACK:		Control.actorManager.HandleEnterSceneBack(msg);							break;
		case (int)MessageStruct.ID_MESSAGE_PLAYERATTACK:		Control.playerManager.HandleAttack(false, -1, 1, Vector2.zero, msg);	break;
		// This label has no statements and falls through to the next one, so REMOVEWILDSYNC and
		// ENTITYMOVE both run HandleMove. C# permits that fall-through only while this label stays
		// empty; adding a statement here would require its own break.
		case (int)MessageStruct.ID_MESSAGE_REMOVEWILDSYNC:
		case (int)MessageStruct.ID_MESSAGE_ENTITYMOVE:			Control.playerManager.HandleMove(false, msg);							break;
		// ROLEMOVENOTIFY calls the HandleRoleFubenMoveSync overload that takes only msg, whereas
		// OTHERFUBENMOVE below calls the (false, 1, msg) overload. The two types run different
		// code despite the shared method name.
		case (int)MessageStruct.ID_MESSAGE_ROLEMOVENOTIFY:		Control.actorManager.HandleRoleFubenMoveSync(msg);						break;
		case (int)MessageStruct.ID_MESSAGE_OTHERMOVENOTIFY:		Control.actorManager.HandleRoleSceneMoveSync(false, -1, 1, msg);		break;
		case (int)MessageStruct.ID_MESSAGE_LEAVESCENE:			Control.actorManager.HandleRoleExitSceneSync(msg);						break;
		case (int)MessageStruct.ID_MESSAGE_RESTORE:				Control.playerManager.HandleRevival(false, -1, 1, msg);					break;
		case (int)MessageStruct.ID_MESSAGE_BEGINATTACK:			Control.actorManager.HandleAttackSync(msg);								break;
		case (int)MessageStruct.ID_MESSAGE_BEGINHITED:			Control.actorManager.HandleHitSync(msg);								break;
		case (int)MessageStruct.ID_MESSAGE_STOP:				Control.actorManager.HandleSkillInterruptSync(msg);						break;
		case (int)MessageStruct.ID_MESSAGE_BEGINSKILLMOVE:		Control.actorManager.HandleSkillMoveSync(msg);							break;
		case (int)MessageStruct.ID_MESSAGE_MASTERINFO:			Control.actorManager.HandleRoleDataSync(false, -1, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_UPDATESTATUS:		Control.actorManager.HandleRoleDeathSync(msg);							break;
		case (int)MessageStruct.ID_MESSAGE_OTHERFUBENMOVE:		Control.actorManager.HandleRoleFubenMoveSync(false, 1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_RESTORERESULT:		Control.actorManager.HandleRoleRevivalSync(msg);						break;
		case (int)MessageStruct.ID_MESSAGE_MONSTERBORN:			Control.actorManager.HandleMonsterBorn(msg);							break;
		case (int)MessageStruct.ID_MESSAGE_MASTERSCENEINFO:		Control.actorManager.HandleReqSceneRoleData(false, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_MONEYNOTIFY:			Control.actorManager.HandleFubenEffectPlay(msg);						break;
		case (int)MessageStruct.ID_MESSAGE_INFO:				Control.actorManager.HandleFubenChat(msg);								break;
		case (int)MessageStruct.ID_MESSAGE_ATTRSYNC1:			Control.actorManager.HandleBasicAttrSync(false, -1, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_ATTRSYNC2:			Control.actorManager.HandleRealAttrSync(false, -1, -1, msg);			break;
		case (int)MessageStruct.ID_MESSAGE_ARRAY_MASTERSCENEINFO:Control.actorManager.HandleEntitySync(false, -1, msg);					break;
		case (int)MessageStruct.ID_MESSAGE_CHANGESTATE:			Control.actorManager.HandleGetEntityAround(false, msg);					break;
		case (int)MessageStruct.ID_MESSAGE_INITTOWER:			Control.actorManager.HandleInitTower(msg);								break;
		case (int)MessageStruct.ID_MESSAGE_SYNTOWERSTATUS:		Control.sceneManager.HandleSceneEventStateSync(msg);					break;
		case (int)MessageStruct.ID_MESSAGE_PORTALSYNC:			Control.actorManager.HandleGateInternalProtal(msg);						break;
		case (int)MessageStruct.ID_MESSAGE_TELEPORTINFO:		Control.sceneManager.SetSceneData(msg, true);							break;
		case (int)MessageStruct.ID_MESSAGE_SYNCSTATUS:			Control.actorManager.HandleMonsterStatusSync(msg);						break;
		case (int)MessageStruct.ID_MESSAGE_TOWERSYNC:			Control.actorManager.HandleSyncTowerStatus(msg);						break;
		case (int)MessageStruct.ID_MESSAGE_TOWERAWARDS:			Control.actorManager.HandleTowerAward(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_SYCAMP:				Control.actorManager.HandleSyncCamp(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_REMOVEWILD:			Control.actorManager.HandleWildEntitySync(msg);											break;
		case (int)MessageStruct.ID_MESSAGE_FUBENCOMPLETESYNC:	Control.playerManager.HandleCompleteFuben(msg);											break;
		case (int)MessageStruct.ID_MESSAGE_OPENSHOP:			Control.playerManager.HandleOpenStroe(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_SCENEREADY:			Control.sceneManager.HandleLoginFuben(false, 1, msg);									break;
		// This label uses MessageInfo2.S2C_LOGOUT_FUBEN directly instead of a cast MessageStruct
		// member. It still has to be a constant usable as an int, it has to lie between 12000 and
		// 12999 to be routed here, and it has to differ from every other label in this switch.
		case MessageInfo2.S2C_LOGOUT_FUBEN:					Control.playerManager.HandleLogoutFuben(false, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_DIVORCESTCUKOUT:		Control.playerManager.HandleDivorceStuck(false, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_GETALLFUBENINFO:		Control.playerManager.HandleGetAllFubenInfo(false, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_MONEYTREE:																											break;
		case (int)MessageStruct.ID_MESSAGE_CREATETEAM:			Control.playerManager.HandleCreateTeam(false, -1, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_EXITTEAM:			Control.playerManager.HandleExitTeam(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_TEAMAIINVITE:		Control.playerManager.HandleTeamAIInvite(false, 1, 1, 1, msg);							break;
		// FriendsManager is reached statically here, while its other handlers sit in
		// ProcessMessage3 and ProcessMessage4.
		case (int)MessageStruct.ID_MESSAGE_REQUESTAIINFO:		FriendsManager.HandleGetAiTeamInfo(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INVITE:				Control.playerManager.HandleTeamInvite(false, -1, 1, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_REPLYINVITE:			Control.playerManager.HandleReplyTeamInvite(false, 1, 1, 1, msg);						break;
		case (int)MessageStruct.ID_MESSAGE_APPLYJOINTEAM:		Control.playerManager.HandleJoinTeam(false, -1, 1, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_FORCEEXITTEAM:		Control.playerManager.HandleEnforceExitTeam(false, -1, msg);							break;
		case (int)MessageStruct.ID_MESSAGE_QUICKAPPLYJOIN:		Control.playerManager.HandleQucikJoinTeam(false, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_SYNCTEAM:			Control.playerManager.HandleSyncTeam(msg);																break;
		case (int)MessageStruct.ID_MESSAGE_TEAMPLYERINFO:		Control.playerManager.HandleInitTeamData(msg);															break;
		case (int)MessageStruct.ID_MESSAGE_REQUESTDUEL:			Control.playerManager.HandleFightInvite(false, 1, string.Empty, 1, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_DUELRESPONST:		Control.playerManager.HandleReplyFightInvite(false, 1, 1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_SYNBATTLEBEGIN:		Control.playerManager.HandleSyncFightBegin(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_SYNBATTLEEND:		Control.playerManager.HandleSyncFightEnd(msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INITSTAR:			Control.sevenStarManager.HandleInitSevenStar(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_CHECKSTART:			Control.sevenStarManager.HandleCheckStart(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_CREATECLAN:			Control.playerManager.HandleCreateClan(false, string.Empty, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_LOGINFEILD:			Control.sceneManager.HandleLoginField(false, 1, 1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_MODIFYROLENAME:		Control.playerManager.ModifyRoleName(false, string.Empty, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_MODIFYCLANNAME:		Control.playerManager.HandleModifyClanName(false, string.Empty, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_MODIFYNAMELIST:		Control.playerManager.RequestModifyNameList(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_INITGUIDEPLAYER:		Control.playerManager.InitGuideScenePlayerData(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_EXITCLAN:			Control.playerManager.HandleExitClan(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_CLANINVITE:			Control.playerManager.HandleClanInvite(false, -1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_CLANINVITEREPLY:		Control.playerManager.HandleReplyClanInvite(false, 1, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_FORCEEXIT:			Control.playerManager.HandleEnforceExitClan(false, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_CLANPERMISSIONSYN:	Control.playerManager.HandleSyncClan(msg);																break;
		case (int)MessageStruct.ID_MESSAGE_CLANBASEINFO:		Control.playerManager.HandleGetClanInfo(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_APPLYPVPSCENE:		Control.playerManager.HandleApplyAthletics(false, 1,msg);												break;
		// HandleLoginBattlefield takes the message before a trailing false, another call whose
		// argument order differs from flag first and message last.
		case (int)MessageStruct.ID_MESSAGE_LOGINPVPSCENE:		Control.playerManager.HandleLoginBattlefield(false, msg, false);										break;
		case (int)MessageStruct.ID_MESSAGE_SYNPVPBEGIN:			Control.playerManager.HandleSyncStartAthletics(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_SYNPVPRESULT:		Control.playerManager.HandleSyncAthleticsResult(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_SYNWAITREADY:		Control.playerManager.HandleSyncReadyAthletics(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_SYNRESETREADY:		Control.playerManager.HandleSyncResetAthletics(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_SYNPVPRANK:			Control.playerManager.HandleSyncAthleticsStatistics(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_SYNACTIVITYSTATE:		Control.playerManager.HandleRefreshFubenState(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_REMINDPVPREADY:		Control.playerManager.HandleInformAthleticsReady(msg);													break;
		// These three GuildManager types are handled in the 12000 range, while the rest of
		// GuildManager's cases sit in ProcessMessage3.
		case (int)MessageStruct.ID_MESSAGE_GETFIGHTINFO:		GuildManager.GetBattleReport(false, 0, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_GUILDREADY:			GuildManager.HandleFightReadySYN(msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_GUILDFIGHTBEGIN:		GuildManager.HandleFightStartSYN(msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_DISBAND:				PlayerManager.petManager.HandleDisband(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_CALL:				PlayerManager.petManager.HandleCallPet(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_LOYALTYSYN:			PlayerManager.petManager.HandleLoyaltySync(msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GETSELFINFO:			PlayerManager.petManager.HandleGetPetFubenInfo(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_CHANGEAI:			PlayerManager.petManager.HandleChangeAI(false, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_CALLBOSS:			PlayerManager.petManager.HandleCallBoss(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_GETARENADATA:		Control.arenacontestManager.HandleGetArenacontestInfo(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_ARENA_APPLY:			Control.arenacontestManager.HandleApplyArenacontest(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_QUITARENAGUI:		Control.arenacontestManager.HandleExitArenacontestGUI(false, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_ARENA_QUITQUEUE:		Control.arenacontestManager.HandleExitWaitQueue(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_ARENA_QUEUENOTIFY:	Control.arenacontestManager.HandleRefreshQueue(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_ARENA_SYNCTOP:		Control.arenacontestManager.HandleTopSync(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_ARENA_CHALLENGE:		Control.arenacontestManager.HandleChallengeChampion(false, 1, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_ARENA_BATTLELOG:		Control.arenacontestManager.HandleBattleLogSync(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_ARENA_BSYC:			Control.arenacontestManager.HandleArenatestSync(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_RESULTNOTIFY:		Control.arenacontestManager.HandleResultSync(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_INITMECHANISM:		Control.mechanismManager.HandleInitMessage(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_USEMECHANISM:		Control.mechanismManager.UseMechanism(false, -1, 1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_FINISHMISSION:		Control.mechanismManager.CheckFinishMission(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_INITGATHERPROP:		Control.collectionManager.InitSceneCollectionData(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_REMOVEGATHERPROP:																									break;
		case (int)MessageStruct.ID_MESSAGE_SYNSTATE:																											break;
		case (int)MessageStruct.ID_MESSAGE_BEGINGATHERING:		Control.collectionManager.StartCollection(false, -1, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_ENDGATHERING:			Control.collectionManager.StopCollection(false, -1, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_COMPLETEGATHERING:	Control.collectionManager.CompleteCollection(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_SPAWNGATHERPROP:																									break;
		// UseHpMpMedicine takes one more -1 after msg, so the message is not the last argument in
		// this call.
		case (int)MessageStruct.ID_MESSAGE_AUTOUSEMEDICINE:		Control.packageManager.UseHpMpMedicine(false, -1, -1, msg, -1);											break;
		case (int)MessageStruct.ID_MESSAGE_EXITSCENE:			Control.playerManager.RoleExitGame(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_NPCTALK:				Control.npcManager.AcceptNPCTalk(msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_TELEPORT:			Control.sceneManager.HandlerMigrate(false, null, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_INITSAFEZONE:		Control.sceneManager.HandleInitSafeZone(msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INITFIELDBOSSRANK:	FieldBossRank.HandleFieldBossRank(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_GETALLTRIALSINFO:	Control.playerManager.HandleGetAllTrialsInfo(false, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GETALLTOWERINFO:		Control.playerManager.HandleGetAllTowerInfo(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_INITLIMITTOWERINFO:	Control.playerManager.HandleGetLimitTowerInfo(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GETRANKBOARD:		RankManager.GetRankBoard(false, 1, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GETRANKLIST:			RankManager.GetRankList(false, 0, 1, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_INITREWARAD:			RankManager.InitRankRewards(false, 0, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GETRANKWARAD:		RankManager.GetRankRewards(false, 0, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_SYNWORLDBOSSRES:																										break;
		// Mount, wing and dig handlers are reached through static members of PlayerManager, just
		// like the pet handlers.
		case (int)MessageStruct.ID_MESSAGE_RIDING:				PlayerManager.mountManager.HandleSummon(false, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_WINGUSECARD:			PlayerManager.wingManager.HandleSummon(false, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_WINGCARDAWARD:		PlayerManager.wingManager.HandleFlopCard(false, 1, 1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_ARCHDIG:				PlayerManager.relicDiggerManager.HandleGetSelfData(false, false, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_LEAVEARCHDIG:		PlayerManager.relicDiggerManager.HandleExitDigUI(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_ARCHDIGITEM:			PlayerManager.relicDiggerManager.HandleDig(false, 1, 1, msg);															break;
		default:																												break;
		}
	}

	/// <summary>
	/// Handles types 13000 to 13999. Unlisted types fall to an empty default. Handlers here include
	/// static ChatSystemManager, FriendsManager and GuildManager calls as well as Control members
	/// for mail, trade, rebates, trials and online awards.
	/// </summary>
	void ProcessMessage3(int type, Message msg)
	{
		switch (type)
		{
		// ChatSystemManager handlers come in two shapes within one group: some take only msg,
		// others take false plus values followed by msg.
		case (int)MessageStruct.ID_MESSAGE_CHATMESSAGE:			ChatSystemManager.HandleChatMessage(msg);								break;
		case (int)MessageStruct.ID_MESSAGE_SYSTEMMESSAGE:		ChatSystemManager.HandleSystemMessage(msg);								break;
		// The BASEMESSAGE reply goes through SendChatMessage with false, the ALL channel, -1,
		// null, msg and a trailing true. The message is neither the last argument here nor
		// directly after the bool.
		case (int)MessageStruct.ID_MESSAGE_BASEMESSAGE:			ChatSystemManager.SendChatMessage(false, null, ChatMessageChannel.EMSGTYPE_ALL, -1, null, msg, true); break;
		case (int)MessageStruct.ID_MESSAGE_CS_MSG:				ChatSystemManager.SendCSMessage(false, null, msg);						break;
		case (int)MessageStruct.ID_MESSAGE_CS_VOICEMSG:			ChatSystemManager.HandleCSMessage(msg);						    		break;
		case (int)MessageStruct.ID_MESSAGE_CS_GETPHRASE:		ChatSystemManager.GetPhrases(false, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_CS_EDITPHRASE:		ChatSystemManager.EditPhrases(false, 0, null, msg);						break;
		case (int)MessageStruct.ID_MESSAGE_CS_GETVOICEMSG:																										break;
		case (int)MessageStruct.ID_MESSAGE_CS_INITBASEDATA:		ChatSystemManager.GetChatBaseParam(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_CS_ACTIVITYNOTIFY:	ChatSystemManager.HandleActivityNotify(msg);											break;
		case (int)MessageStruct.ID_MESSAGE_CS_ACTIVITYMSG:		ChatSystemManager.SendActivityMsg(false, -1, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_CS_ACTIVITYCOMM:		ChatSystemManager.HandleActivityMessage(msg);											break;
		case (int)MessageStruct.ID_MESSAGE_FRIEND_ADD:			FriendsManager.AddSociality(false, string.Empty, 0, 0, msg);							break;
		case (int)MessageStruct.ID_MESSAGE_FRIEND_DELETE:		FriendsManager.DeleteSociality(false, 0, 0, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_FRIEND_QUERY:		FriendsManager.GetSociality(false, 0, 0, 0, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_FRIEND_ADDBYOTHERS:																											break;
		case (int)MessageStruct.ID_MESSAGE_FRIEND_NOTIFYDELETE:																											break;
		case (int)MessageStruct.ID_MESSAGE_FRIEND_QUERYCOUNT:	FriendsManager.GetSocialityCount(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_FRIEND_LOGINNOTIFY:	FriendsManager.HandleLoginNotify(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_SYNCADDFRIEND:		FriendsManager.HandleAddByOthers(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_SENDBLESS:			FriendsManager.SendBless(false, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GETBLESSINFO:		FriendsManager.GetBlessList(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_RECEIVEBLESS:		FriendsManager.ReceiveBless(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_BLESSFEEDBACK:		FriendsManager.FeedbackBless(false, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_BLESSEFFECT:			FriendsManager.FeedBackNotify(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_SENDMAIL:			Control.mailManager.PostMail(false, null, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_SYSTEMMAIL:																											break;
		case (int)MessageStruct.ID_MESSAGE_GETMAILCOUNT:		Control.mailManager.GetMailCount(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GETMAILLIST:			Control.mailManager.GetMailList(false, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GETMAILCONTENT:		Control.mailManager.GetMailContent(false, 0, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_NEWMAIL:																												break;
		case (int)MessageStruct.ID_MESSAGE_GETMAILATTACH:		Control.mailManager.PickAttachMent(false, 0, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_DELETEMAIL:			Control.mailManager.DelMail(false, null, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_CHARGEVIP:																											break;
		case (int)MessageStruct.ID_MESSAGE_FRIENDREQUEST:																										break;
		case (int)MessageStruct.ID_MESSAGE_ENEMYREQUEST:																											break;
		// From here through the last WN case, every type goes to the static GuildManager.
		case (int)MessageStruct.ID_MESSAGE_GUILD_BASEINFO:		GuildManager.GetGuildBaseParam(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_CREATEGUILD:	GuildManager.CreateGuild(false, null, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_GETGUILDINFO:	GuildManager.GetGuildInfo(false, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_JOINGUILD:		GuildManager.JoinGuild(false, -1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_QUITGUILD:		GuildManager.QuitGuild(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_CHANGEINFO:	GuildManager.ChangeGuildInfo(false, null, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_CHANGEMEMBER:	GuildManager.ManageMember(false, 0, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_APPROVENOTIFY:	GuildManager.ApproveNotify(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_INVITEPLAYER:	GuildManager.InvitePlayer(false, -1, null, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_INVITED:		GuildManager.InvitedNotify(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_ANSWERINVITE:	GuildManager.AnswerInvite(false, -1, -1, -1, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_ANSWERINVITED:	GuildManager.AnswerInviteNotify(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_MEMBERINFO:	    GuildManager.GetGuildMembers(false, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_APPROVELIST:	GuildManager.GetGuildApprovers(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_RANKINFO:	    GuildManager.GetGuildRank(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_PAYINFO:	    GuildManager.InitGuildSalary(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_GETPAY:	        GuildManager.PickGuildSalary(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_UPGRADELEVEL:	GuildManager.UpgradeGuild(false, 0, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_ROUTINEGUILD:	GuildManager.RoutineGuild(false, 0, 0, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_GETFLAG:	    GuildManager.GetGuildFlags(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_GRABFLAG:	    GuildManager.GrabGuildFlag(false, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_CHANGEFLAG:	GuildManager.ChangeGuildFlag(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_GUANZHANGFORCE:GuildManager.UsurpLeader(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_GETSTATUS:	    GuildManager.GetActivityStates(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_EVENTPLAY:	    GuildManager.LaunchActivity(false, 0, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_ANSWER:	    GuildManager.AnswerActivity(false, -1, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_BATTLEINFO:	GuildManager.GetBattleFieldInfo(false, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_BATTLESTOP:	GuildManager.StopBattleInfo(false, 0, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_BATTLESTATE:	GuildManager.HandleBattlaDispose(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_CHANGEGROUP:	GuildManager.JoinGuildTeam(false, 0, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_LEAVEGROUP:	    GuildManager.LeaveGuildTeam(false, 0, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_KICKGROUP:	    GuildManager.KickGuildTeam(false, 0, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_BATTLEIN:	    GuildManager.EnterBattle(false, 0, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_GROUPCHANGE:	GuildManager.HandleBattleTeamNotify(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_BATTLERESULT:	GuildManager.HandleFightResult(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_SCENESYN:	    GuildManager.HandleSceneSyn(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_MODIFYNAME:	GuildManager.ModifyGuildName(false, string.Empty, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_MATCHINFO:		GuildManager.GetGuildMatchInfo(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_GETWEEKRANK:	GuildManager.GetGuildWeekContributionRank(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_BET:	    	GuildManager.BetGuildMatch(false, -1, 0, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_BETRESULT:	    GuildManager.GetBetReward(false, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_ACTIVITYBUY:	GuildManager.BuyActivityCount(false, 3, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_GUILD_CHANGEDUTY:	GuildManager.SetMemberDuty(false, -1, 0, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_WN_INFO:				GuildManager.GetDemesneData(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_WN_DETAIL:			GuildManager.GetDemesneBidingData(false, -1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_WN_OPTION:			GuildManager.BidGuildDemesne(false, -1, -1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_WN_GIVEUP:			GuildManager.GiveUpDemesne(false, -1, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_WN_WAR:				GuildManager.GetDemesnesFightData(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_WN_CHALLENGE:		GuildManager.LaunchGuildDemesneWar(false, -1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_WN_ENTER:				GuildManager.EnterGuildDemesne(false, -1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_WN_REWARD:			GuildManager.GetDemesneRewards(false, -1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_WN_FIGHTRESULT:		GuildManager.HandleDemesneWarResult(msg);																break;
		// Store, trade and store-buy cases use Control.businessManager. The same manager also
		// receives booth and lucky lottery types in ProcessMessage5.
		case (int)MessageStruct.ID_MESSAGE_STORE:				Control.businessManager.RequestNPCSellList(false, 0, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_BUYFROMSTORE:		Control.businessManager.BuyFromNPC(false, 0, 0, 0, msg);												break;
		// SoldToNPC receives EnumFromWhere.UnKnown in its third slot, an enum value instead of a
		// number, next to false and 0.
		case (int)MessageStruct.ID_MESSAGE_SELLTOSTORE:			Control.businessManager.SoldToNPC(false, 0, EnumFromWhere.UnKnown, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_BUSINESS:			Control.businessManager.RequestBusinessToOther(false, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_BUSINESSNOTIFY:		Control.businessManager.ReceiveBusinessFromOther(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_BUSINESSREPLY:		Control.businessManager.AcceptOrRefuseBusiness(false, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_TRANSPROPS:			Control.businessManager.BuildBusinessSuccessOrFailed(msg);												break;
		case (int)MessageStruct.ID_MESSAGE_BUSINESSPRELOCK:		Control.businessManager.SendBusinessLocking(false, 0, null, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_BUSINESSLOCK:		Control.businessManager.ReceiveBusinessLocking(msg);													break;
		case (int)MessageStruct.ID_MESSAGE_BUSINESSCONFIRM:		Control.businessManager.SendBusinessConfirm(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_BUSINESSCHECKOUT:		Control.businessManager.ReceiveBusinessResult(msg);														break;
		case (int)MessageStruct.ID_MESSAGE_GIVEUPBUSINESS:		Control.businessManager.GiveUpBusiness(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_REQUESTSTORESELL:	Control.businessManager.RequestStoreSellList(false, 0, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_STORESELLBUY:		Control.businessManager.BuyFromStore(false, -1, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_SELLEQUIPBUYALL:		Control.businessManager.SellEquipBuyOnekey(false, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_INITREBATE:			Control.recommendManager.InitRecommendData(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_REBATECONFRIM:		Control.recommendManager.RequestRecommend(false, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_CALLREBATENPC:		Control.recommendManager.CallRecommendNPC(false, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GETREBATEPROPS:		Control.recommendManager.GetRecommendProps(false, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_REBATEENLARGE:		Control.recommendManager.ExtendRecommendFence(false, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_SELLREBATEALL:		Control.recommendManager.SellRecommendPropsOnekey(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_GETREBATEALL:		Control.recommendManager.GetRecommendPropsOnekey(false, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_INITTRIALDATA:		Control.dailyLoginManager.InitTrials(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_STARTPLAY:			Control.dailyLoginManager.StartTrials(false, -1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_WORSHIP:				Control.dailyLoginManager.WorshipTheSupperMan(false, -1, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_INITONLINEAWARD:		Control.onLineAwardManager.InitAward(msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GETONLINEAWARD:		Control.onLineAwardManager.GetOnLineAward(false, -1, msg);												break;
		default:																												break;
		}
	}

	/// <summary>
	/// Handles types 14000 to 14999. Unlike the other switches, its default forwards every unlisted
	/// type to the GM system manager with the raw type and message. Adding a case here therefore
	/// takes that type away from the GM manager.
	/// </summary>
	void ProcessMessage4(int type, Message msg)
	{
		switch (type)
		{
		case (int)MessageStruct.ID_MESSAGE_INITLHW:				Control.spiritManager.Init(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_LHWGETSPIRIT:		Control.spiritManager.Training(false, 0, 0, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_UPGRADE:				Control.spiritManager.LevelUp(false, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_LHWADDPROGRESS:		Control.spiritManager.Strengthen(false, 0, 0, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_CLEARLHWCD:			Control.spiritManager.CoolDown(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GETOTHERLHWPROOERTY:	Control.spiritManager.GetOtherSpirits(false, 0, msg);									break;
		// Recharge replies come back into PayOrder with false, which makes it skip the request
		// branch and ignore the three zeros. It then reads the result code and the order data from
		// msg.
		case (int)MessageStruct.ID_MESSAGE_YBRECHARGE:			PayOrder(false, 0, 0, 0, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_FEEDBACK:			Control.mailManager.SendFeedback(false, 0, string.Empty, msg);							break;
		case (int)MessageStruct.ID_MESSAGE_INITALLPET:			PlayerManager.petManager.HandleGetAllPet(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_PETRENAME:			PlayerManager.petManager.HandleChangeName(false, 1, string.Empty, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_PETLEVELUP:			PlayerManager.petManager.HandleLevelUp(msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_PETUPGRADE:			PlayerManager.petManager.HandleBackZero(false, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_PETSPEED:			PlayerManager.petManager.HandleGetExpe(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_PETFAITH:			PlayerManager.petManager.HandleImproveLoyalty(false, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_PETSPADD:			PlayerManager.petManager.HandleSaveAttribute(false, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, msg);						break;
		case (int)MessageStruct.ID_MESSAGE_PETFEED:				PlayerManager.petManager.HandleFeed(false, 1, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_PETCONTINUE:			PlayerManager.petManager.HandleGrowUp(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_PETRESETSP:			PlayerManager.petManager.HandleResetAptitude(false, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_PETINIT:				PlayerManager.petManager.HandleSetState(false, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_PETRELEASE:			PlayerManager.petManager.HandleRealesePet(false, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_PETEGG:				PlayerManager.petManager.HandleUseEgg(msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_PETEX:				PlayerManager.petManager.HandleUseEx(msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_PETCHECK:			PlayerManager.petManager.HandleCheckPet(false, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_PETLOCK:				PlayerManager.petManager.HandleLockPet(false, 1, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_PETSKILL:			PlayerManager.petManager.HandleResetSkill(false, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_PETINHERIT:			PlayerManager.petManager.HandleInherit(false, 1, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_INITLOTTERY:			Control.lotteryManager.GetLotteriesData(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_STARTLOTTERY:		Control.lotteryManager.OperateLottery(false, 0, 0, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_SPEEDUPFINISH:		Control.lotteryManager.SpeedUPLottery(false, 0, msg);													break;
		// ChallengeManager and BlessManager are called statically. OPTBLESSSTATE is the one
		// bless-related type in this switch handled by FriendsManager.EnableBlessView instead of
		// BlessManager.
		case (int)MessageStruct.ID_MESSAGE_GETCHALLENGEDATA:	ChallengeManager.GetChallengeData(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_STARTCHALLENGE:		ChallengeManager.StartChallenge(false, 0, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_CHALLENGEREADY:		ChallengeManager.ChallengeReadySyn(msg);																break;
		case (int)MessageStruct.ID_MESSAGE_SUBMITCHALLENGE:		ChallengeManager.ChallengeResultReport(msg);															break;
		case (int)MessageStruct.ID_MESSAGE_CHALLENGEADDTIMES:	ChallengeManager.BuyChallengeNum(false, 0, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_INITCHALLENGEAWARDS:	ChallengeManager.InitChallengeAwards(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_GETCHALLENGEAWARDS:	ChallengeManager.GetChallengeAwards(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_INITBLESS:			BlessManager.InitBless(false, msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_BLESSBUYLHWEX:		BlessManager.Pray(false, 0, msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_STOPWATCH:			BlessManager.GetBlessing(false, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_OPTBLESSSTATE:		FriendsManager.EnableBlessView(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_ADDBLESSTIMES:		BlessManager.BuyPrayCount(false, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_BLESSONEKEY:			BlessManager.OneKeyPray(false, 0, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_INITRQ:				Control.signInManager.InitSignIn(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_RQUPDATE:			Control.signInManager.SignIn(false, 0, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_RQFETCH:				Control.signInManager.GetAward(false, 0, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_RQONEKEY:			Control.signInManager.AllSignIn(false, string.Empty, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_INITONHOOK:			Control.playerManager.HandleOnHookInit(false, -1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_STARTONHOOK:			Control.playerManager.HandleOnHookStart(false, -1, 1, 1, 1, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_FETCHONHOOK:			Control.playerManager.HandleOnHookAward(false, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_SENDCDKEY:			Control.dailyLoginManager.SendCDKeyGetRewards(false, null, msg);										break;
		case (int)MessageStruct.ID_MESSAGE_INITDAILYLG:			Control.dailyLoginManager.InitDailyLoginData(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_GETDILG:				Control.dailyLoginManager.HandleSign(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_REQUESTAWARD:		Control.dailyLoginManager.GetMonthLoginReward(false, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_ACCEPTAWARD:			Control.dailyLoginManager.GetDailyLoginReward(false, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_REWARDAWARD:			Control.dailyLoginManager.GetSevenDayReward(false, 0, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_INITYBAWARD:			Control.rechargeAwardsManager.Init(false, 0, 0, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_GETYBAWARD:			Control.rechargeAwardsManager.GetAwards(false, 0, 0, 0, msg);											break;
		// YBAWARDSYN calls Notify with (false, msg), while OnPay calls the same method with (true,
		// null) after a recharge with status 1.
		case (int)MessageStruct.ID_MESSAGE_YBAWARDSYN:			Control.rechargeAwardsManager.Notify(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_YBRANK:				Control.rechargeAwardsManager.Ranking(false, 0, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_CONSUMEYB:			Control.rechargeAwardsManager.Consume(false, msg);														break;
		// Because this default is not empty, the GM manager is the fallback for the whole 14000 to
		// 14999 range, including any type added to the protocol without a case here.
		default: Control.gmSystemManager.ProcessMessage(type, msg); break;
		}
	}

	/// <summary>
	/// Handles types 15000 to 15999. Unlisted types reach an empty default. It routes to
	/// businessManager, feteManager, scheduleHelperManager, alphardSystemManager and
	/// homelandManager on Control, to mentorship and mount managers on PlayerManager, and to the
	/// static CSBattleManager.
	/// </summary>
	void ProcessMessage5(int type, Message msg)
	{
		switch (type)
		{
		case (int)MessageStruct.ID_MESSAGE_MONEYTREERESULT:		Control.playerManager.HandleInitMoneyTree(false, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_SHAKEMONEYTREE:		Control.playerManager.HandleShakeMoneyTree(false, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_QUERYBOOTHGOODS:		Control.businessManager.RequestAuctionList(false, 0, 0, 0, 0, 0, string.Empty, 0, 0, msg); break;
		case (int)MessageStruct.ID_MESSAGE_SHELFGOODS:			Control.businessManager.PutOnTheShelf(false, 0, 0, string.Empty, 0, msg);				break;
		case (int)MessageStruct.ID_MESSAGE_UNPUTONSHELF:		Control.businessManager.RemovedFromTheShelf(false, 0, msg);								break;
		case (int)MessageStruct.ID_MESSAGE_BUYBOOTHGOODS:		Control.businessManager.BuyFromAuction(false, 0, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_QUERYMYBOOTHGOODS:	Control.businessManager.RequestMyAuctionList(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_INITFESTPAGE:		Control.feteManager.Init(false, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_PLAYFESTIVITY:		Control.feteManager.GetActiviteInfo(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_RECEIVETASK:			Control.feteManager.JieTask(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_SUBMITFESTTASK:		Control.feteManager.JiaoTask(false, 0, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INITFESTTASK:		Control.feteManager.CheckShengtanInfo(false, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_INITREDPACKAGE:		Control.feteManager.GetLibaoInfo(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_GETREDPACKAGE:		Control.feteManager.GrabLibao(false, 0, 0, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_INITLUCKLOTTERY:		Control.businessManager.InitLuckyLotteryData(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_STARTLUCKLOTTERY:	Control.businessManager.StartLuckyLottery(false, -1, 0, msg);											break;
		// Mentorship handlers are reached through the static PlayerManager.mentorshipManager, the
		// same route as pets and mounts.
		case (int)MessageStruct.ID_MESSAGE_INITTUTOR:			PlayerManager.mentorshipManager.HandleInitData(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GETTUTORINFO:			PlayerManager.mentorshipManager.HandleGetSelfData(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INHERIT:				PlayerManager.mentorshipManager.HandleInherit(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_QINMIXUNLIAN:		PlayerManager.mentorshipManager.HandleExercise(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_ACTIVEEXIT:			PlayerManager.mentorshipManager.HandleInitiativeExit(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_RELIVE:				PlayerManager.mentorshipManager.HandleEnforceExit(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_GRADUATION:			PlayerManager.mentorshipManager.HandleGraduate(false, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_GETYQINMIXINFO:		PlayerManager.mentorshipManager.HandleGetRoundupData(false, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_PAIBAI:				PlayerManager.mentorshipManager.HandleRegisterMaster(false, string.Empty, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_JOINDISCIPLE:		PlayerManager.mentorshipManager.HandleRegisterPrentice(false, string.Empty, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_CANCELJOINDISCIPLE:	PlayerManager.mentorshipManager.HandleCancelRegisterPrentice(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_SENDINVITE:			PlayerManager.mentorshipManager.HandleApprentice(false, 1, msg);														break;
		// This label is computed at compile time as MessageID.MentorshipReplyApprenticeReq plus
		// 10000. For OnMessage to route it here the sum, not the enum value, must fall between
		// 15000 and 15999: an enum value of 5000 gives 15000, the lowest that still arrives. The
		// sum must also differ from every MessageStruct label in this switch.
		case (int)MessageID.MentorshipReplyApprenticeReq + 10000:	PlayerManager.mentorshipManager.HandleReplyApprentice(false, 1, 1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_APPLYQINMI:			PlayerManager.mentorshipManager.HandleRecruit(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_ANSWERAPPLY:			PlayerManager.mentorshipManager.HandleReplyRecruit(false, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_INITSCHEDUAL:		Control.scheduleHelperManager.Init(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_ACTIVITYNOTIFY:		Control.scheduleHelperManager.ActivityNotify(false, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_INITFQ:				Control.alphardSystemManager.InitAlphardData(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_UPDATEFQ:			Control.alphardSystemManager.UpdateHolyBeastAttr(false, -1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_FULLLHW:				Control.alphardSystemManager.UpdateAllSpiritData(false, -1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_NOTFULLLHW:			Control.alphardSystemManager.UpdateUnPickSpiritData(false, -1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_CALLLHW:				Control.alphardSystemManager.CallSpirit(false, -1, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_CLEARFQCD:			Control.alphardSystemManager.ClearCallCooling(false, -1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_FQSWALLOWONE:		Control.alphardSystemManager.SwallowSpiritOneByOne(false, -1, -1, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_FQSWALLOWALL:		Control.alphardSystemManager.SwallowSpiritOnkey(false, -1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_FQMOUNTLHW:			Control.alphardSystemManager.ChangeEquipSpirit(false, -1, -1, -1, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_FQMOVELHW:			Control.alphardSystemManager.MoveEquipSpirit(false, -1, -1, -1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_FQGETEXP:			Control.alphardSystemManager.FeedSpirit(false, -1, -1, -1, -1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_FQPICKLHW:			Control.alphardSystemManager.PickSpirit(false, -1, -1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_FEEDFQ:				Control.alphardSystemManager.FeedHolyBeast(false, -1, -1, -1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_FQGROW:				Control.alphardSystemManager.WuXingGrow(false, -1, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_FQSAVEGROW:			Control.alphardSystemManager.SaveGrow(false, msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_FQLEVELUP:			Control.alphardSystemManager.SpiritLevelUp(false, -1, -1, -1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_GETFQDATA:			Control.alphardSystemManager.RequestOtherPlayerAlphardData(false, -1, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_INITMOUNT:			PlayerManager.mountManager.HandleInitMountInfo(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GROWTRAINING:		PlayerManager.mountManager.HandleMountTraining(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INCREASESPEED:		PlayerManager.mountManager.HandleIncreaseSpeed(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_MOUNTINIT:			PlayerManager.mountManager.HandleSetState(false, 1, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_MASTERRIDING:		PlayerManager.mountManager.HandleRidingAttrSync(msg);																break;
		case (int)MessageStruct.ID_MESSAGE_TRAININGRIDING:		PlayerManager.mountManager.HandleTrainingRiding(false, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_CHANGERIDING:		PlayerManager.mountManager.HandleAppearanceSync(msg);																break;
		case (int)MessageStruct.ID_MESSAGE_RIDINGCARD:			PlayerManager.mountManager.HandleUseCard(msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_WEAR:				PlayerManager.mountManager.HandleMountIllusion(false, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_DELETERIDING:		PlayerManager.mountManager.HandleDiscardMount(false, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_INITHOMELAND:		Control.homelandManager.HandleGetHomelandInfo(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_CREATEHOMELAND:		Control.homelandManager.HandleCreateHomeland(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_ENTERHOMELAND:		Control.homelandManager.HandleEnterHomeland(false, 1, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_ADDCORP:				Control.homelandManager.HandleAddCropland(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_UPCORP:				Control.homelandManager.HandleUpCropland(false, 1, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INITCORP:			Control.homelandManager.HandleGetCropInfo(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_PLANTCROP:			Control.homelandManager.HandlePlantCrop(false, 1, 1, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_HARVESTCROP:			Control.homelandManager.HandleHarvestCrop(false, 1, 1, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_INITDEPOT:			Control.homelandManager.HandleInitWarehouse(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INITSHOP:			Control.homelandManager.HandleInitShop(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_ADDFIXED:			Control.homelandManager.HandleBuyFacility(false, 1, msg);															break;
		// HandleSetFacilityPos receives two Vector3.zero values. Together with the Vector2.zero
		// passed to HandleAttack in ProcessMessage2, these are the only vector arguments in the
		// dispatch switches.
		case (int)MessageStruct.ID_MESSAGE_MOVEFIXED:			Control.homelandManager.HandleSetFacilityPos(false, 1, 1, Vector3.zero, Vector3.zero, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_UPFIXED:				Control.homelandManager.HandleLevelUpFacility(false, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_SENDASSEND:			Control.homelandManager.HandleModify(msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_TOSTEALCROP:			Control.homelandManager.HandleBeginStealCrop(false, 1, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_ENDSTEALCROP:		Control.homelandManager.HandleFinishStealCrop(false, 1, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_INITFLOSS:			Control.homelandManager.HandleGetFishpondInfo(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_FLOSSUP:				Control.homelandManager.HandleUpFishpond(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_FISHPONDPLANT:		Control.homelandManager.HandleFishCulture(false, 1, 1, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_PICKFISH:			Control.homelandManager.HandleHarvestFish(false, 1, 1, 1, 1, msg);													break;
		case (int)MessageStruct.ID_MESSAGE_BEGINFISH:			Control.homelandManager.HandleBeginFishing(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_ENDFISH:				Control.homelandManager.HandleFinishFishing(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INITFEED:			Control.homelandManager.HandleGetBaitInfo(false, msg);																break;
		// From here to the end of the switch every type goes to the static CSBattleManager.
		case (int)MessageStruct.ID_MESSAGE_INITFACTION:			CSBattleManager.InitActivitiesList(false, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_FACTIONREPLY:		CSBattleManager.GetBattleReports(false, 0, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_REQUESTAPPLY:		CSBattleManager.GetBattleInvitations(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GETAPPLYPANEL:		CSBattleManager.GetBattleRanks(false, 1, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_CREATEROOM:			CSBattleManager.CreateInvivationRoom(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_ENTERROOM:			CSBattleManager.JoinInvitationRoom(false, -1, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_LEAVEROOM:			CSBattleManager.LeaveInvitationRoom(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GETFACTIONINFO:		CSBattleManager.CreateTeam(false, 0, msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_GETFROMLIST:			CSBattleManager.InviteTeam(false, -1, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_GETTEAMBARINFO:		CSBattleManager.JoinTeam(false, -1, msg);																			break;
		case (int)MessageStruct.ID_MESSAGE_GETTEAMEND:			CSBattleManager.LeaveTeam(false, msg);																			break;
		case (int)MessageStruct.ID_MESSAGE_GETCANCEL:			CSBattleManager.KickPlayer(false, -1, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_FACTIONLIST:			CSBattleManager.StartMatch(false, msg);																			break;
		case (int)MessageStruct.ID_MESSAGE_MATCHCANCEL:			CSBattleManager.LeaveMatchingList(false, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_CHALLEFACTIONINFO:	CSBattleManager.HandleBattleConfirm(msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_CHALLEFACTIONLIST:	CSBattleManager.HandleBattleReady(msg);																			break;
		case (int)MessageStruct.ID_MESSAGE_CHALLEN:				CSBattleManager.HandleBattleStart(msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_PAG:					CSBattleManager.HandleBattleResult(msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_LQ:					CSBattleManager.GetActivityRewards(false, 0, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_HUODONGXIANGQING:	CSBattleManager.GetActivityRule(false, 0, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_MATCHBETLIST:		CSBattleManager.GetMatchBetData(false, 0, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_MATCHINFO:			CSBattleManager.GetMatchState(false, 0, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_PAN:					CSBattleManager.GetCSMatchTree(false, 0, msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_XIANG:				CSBattleManager.BetMatch(false, 0, 0, 0, 0, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_FACTIONGE:			CSBattleManager.GetBetAwards(false, 0, msg);																		break;
		default: break;
		}
	}

	/// <summary>
	/// Handles types 16000 to 16999. This switch has no default label, which in C# has the same
	/// effect as an empty one: unlisted types pass through untouched.
	/// </summary>
	void ProcessMessage6(int type, Message msg)
	{
		switch (type)
		{
		case (int)MessageStruct.ID_MESSAGE_INITBEAST:			PlayerManager.wingManager.HandleInitWingInfo(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_BEASTDEFINE:			PlayerManager.wingManager.HandleInlayCrystal(false, 1, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_BEASTSTUDY:			PlayerManager.wingManager.HandleUnwieldCrystal(false, 1, msg);														break;
		// BEASTMERGER sits among the wingManager cases but is handled by
		// Control.packageManager.ComposeCrystal.
		case (int)MessageStruct.ID_MESSAGE_BEASTMERGER:			Control.packageManager.ComposeCrystal(false, -1, -1, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_BEASTATTRSYN:		PlayerManager.wingManager.HandleAttrSync(msg);																			break;
		case (int)MessageStruct.ID_MESSAGE_BEASTBUYLHW:			PlayerManager.wingManager.HandleUseCard(msg);																			break;
		case (int)MessageStruct.ID_MESSAGE_BEASTCHANGE:			PlayerManager.wingManager.HandleChangeCurrWing(false, 1, 1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_OPENBEASTHOLE:		PlayerManager.wingManager.HandleOpenCrystalHole(msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_BEASTENTITYSYN:		PlayerManager.wingManager.HandleEntitySyn(msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_BEASTFUBENCOMPLETE:	PlayerManager.wingManager.HandleCompleteFuben(msg);																	break;
		case (int)MessageStruct.ID_MESSAGE_BEASTDISCARD:		PlayerManager.wingManager.HandleDiscardWing(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_BEASTATTRINFO:		PlayerManager.wingManager.HandleViewWingAttrs(false, 1, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INVITEODDS:			Control.dailyLoginManager.InitInviteReward(false, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_GETINVITEODDS:		Control.dailyLoginManager.GetInviteReward(false, -1, msg);																break;
		case (int)MessageStruct.ID_MESSAGE_INPUTCODE:			Control.dailyLoginManager.InputInviteCode(false, string.Empty, msg);									break;
		case (int)MessageStruct.ID_MESSAGE_INITJDACTIVITY:		Control.festEventsManger.Init(false, msg);																break;
		// WeaponForgeManager is static; on a successful server selection, OnSelectServer loads its
		// static data with LoadStaticData.
		case (int)MessageStruct.ID_MESSAGE_INITSG:				WeaponForgeManager.GetWeaponsData(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_OPENSG:				WeaponForgeManager.UnlockWeapon(false, -1, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_UPSG:				WeaponForgeManager.ForgeIntensifyWeapon(false, -1, msg);												break;
		case (int)MessageStruct.ID_MESSAGE_JSSG:				WeaponForgeManager.UpgradeWeaponStar(false, -1, -1, 0, msg);											break;
		case (int)MessageStruct.ID_MESSAGE_USESG:				WeaponForgeManager.EquipWeapon(false, -1, msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_SGSYNC:				WeaponForgeManager.HandlePlayerWeaponSyn(msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_GETPLAYERSG:			WeaponForgeManager.ViewPlayerWeapons(false, -1, msg);																break;
		// GrabBag takes a second bool, false, just before msg, in addition to the leading false.
		case (int)MessageStruct.ID_MESSAGE_INITRPDW:			GrabBagManager.InitGrabBags(false, msg);																		break;
		case (int)MessageStruct.ID_MESSAGE_OPENRPDW:			GrabBagManager.GrabBag(false, -1, 0, false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_INITMYSTERYSHOP:		Control.mysteryShopManager.Init(false, msg);															break;
		case (int)MessageStruct.ID_MESSAGE_FLUSHMYSTERYSHOP:	Control.mysteryShopManager.Refresh(false, 0, msg);														break;
		case (int)MessageStruct.ID_MESSAGE_EXCHANGE:			Control.mysteryShopManager.BuyItem(false, 0, msg);														break;
		}
	}

	void ProcessMessage7(int type, Message msg)
	{
	}

	/// <summary>
	/// Handles types 28000 to 28999 with a single case; every other type in that range leaves the
	/// switch without effect.
	/// </summary>
	void ProcessMessage28(int type, Message msg)
	{
		switch (type)
		{
		case (int)MessageStruct.ID_MESSAGE_SYNATTRSCOST:	Control.playerManager.HandleSynAttrsCost(msg);	break;
		}
	}

	/**
	 * Description：网络层回调连接结果
	 * Parameters:
	 * 		ok：网络层连接结果 true 成功 false 失败
	 */
	public void OnConnected(bool ok)
	{
		// On success this selects the server just connected to: SaveCurLoginServer finds it in the
		// server list by the connected address.
		if (ok){
			//连接成功
			MessageHandler.serverList.SaveCurLoginServer();
			// Runs only after SaveCurLoginServer. It asks the message handler to select the server
			// whose ID serverList.LastServerID reports. The failure branch below shows an info
			// dialog without any GUI event, unlike the QuitGame event attached in OnSocketError.
			Control.messageHandler.SelectServer(MessageHandler.serverList.LastServerID());
		}else{
			//提示错误信息
			Control.guiManager.OpenGUI(new ShowInfoGUI(false, "连接服务器失败！"));
		}
	}

	/**
	 * Description：网络层回调断线
	 */
	public void OnDisconnected()
	{
		// No GUI event is set on this dialog, and no timer, input or NetworkReqGUI state changes
		// here. OnNetworkError and OnReconnect are the methods in this class that change that
		// state.
		Control.guiManager.OpenGUI(new ShowInfoGUI(false, "断开连接！"));
	}

	/**
	 * Description：网络层回调游戏服务器或帐号服务器异常
	 */
	public void OnSocketError(int type)
	{
		// Type 1 selects the game-server-closed text. Every other value, not one particular code,
		// selects the login-server-closed text. Both branches attach a QuitGame event to the
		// dialog before opening it.
		ShowInfoGUI sig = null;
		switch (type)
		{
		case 1: 
			sig = new ShowInfoGUI(false, "游戏服务器处于关闭状态！");
			sig.SetGUIEvent(new QuitGame());
			Control.guiManager.OpenGUI(sig);
			break;
		default:
			sig = new ShowInfoGUI(false, "登录服务器处于关闭状态！");
			sig.SetGUIEvent(new QuitGame());
			Control.guiManager.OpenGUI(sig);
			break;
		}

		// Cleared after either branch, so the network request indicator that OnNetworkError may
		// have raised does not stay set under the quit dialog.
		NetworkReqGUI.isShow = false;
	}

	/**
	 * Description:网络层回调发送消息检测
	 */
	public bool OnNetworkError()
	{
		//部分GUI界面不做处理
		IGUI curGUI = Control.guiManager.GetCurrentGUI();
		// Returns true without changing any state when the top GUI is the login form or an info
		// dialog, or while gameStatus is STATUS_LOGO or STATUS_LOGIN. Only otherwise does it stop
		// the event timer, raise NetworkReqGUI.isShow, disable input and the guide manager, and
		// return false. With no current GUI, only the status test decides.
		if (curGUI != null)
		{
			// A ShowInfoGUI on top, such as the dialogs opened by OnSocketError, OnDisconnected or
			// a failed OnReconnect, is exempt. A network error while such a dialog is showing
			// therefore does not start the freeze below.
			if (curGUI.GetGUIData().id == GUIDef.GUI_UserLoginGUI || curGUI.GetGUIData().id == GUIDef.GUI_ShowInfoGUI)
			{
				return true;
			}
		}

		//处于登录界面直接退出
		if (Control.gameStatus == Control.STATUS_LOGO || Control.gameStatus == Control.STATUS_LOGIN)
		{
			return true;
		}

		//关闭定时器
		Control.eventTimerManager.EnableTimer(false);
		// OnReconnect undoes these steps in part: it clears NetworkReqGUI.isShow and re-enables
		// input whatever the result, and restarts the event timer only when the reconnect
		// succeeds.
		NetworkReqGUI.isShow = true;
		Control.inputManager.SetEnable(false);
		Control.guideManager.Disable();

		// false is returned only after the freeze above has been applied; every true return leaves
		// the timer, input and guide state as they were.
		return false;
	}

	/**
	 * Description:网络层回调重连结果
	 * Parameters:
	 * 		ok:重连结果 true 成功 false 失败
	 */
	public void OnReconnect(bool ok)
	{
		//关闭请求界面
		NetworkReqGUI.isShow = false;
		// Input is re-enabled before the result is checked, so the player can use the failure
		// dialog as well as the restored game.
		Control.inputManager.SetEnable(true);
		if (ok)
		{
			//连接成功
			Control.eventTimerManager.EnableTimer(true);
			// Runs after the timer restarts and before HeardPacket. It resends the first message
			// with the ip and port last stored by OnSendFirstMsg; on channels other than
			// CHANNEL_QQ the call stores the values again but sends nothing.
			SendFirstMsg();
			Control.messageHandler.HeardPacket();
			// isTimeScale is set to true only on success; the failure branch leaves it unchanged.
			Control.sceneManager.isTimeScale = true;

			//重登陆成功
			Control.guiManager.CloseGUI2((int)IGUI.EnumGUIType.GUINetworkReq);
			//提示信息
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "网络重连成功！", false));
		}
		else
		{
			//提示错误信息
			if (Control.gameStatus != Control.STATUS_UPDATEVER && Control.gameStatus != Control.STATUS_CHECKVER)
			{
				// The failure dialog is skipped while gameStatus is STATUS_UPDATEVER or
				// STATUS_CHECKVER; in any other state it opens with a JumpToUserLogin event.
				ShowInfoGUI sig = new ShowInfoGUI(false, "网络重连失败！");
				JumpToUserLogin jtl = new JumpToUserLogin();
				sig.SetGUIEvent(jtl);
				Control.guiManager.OpenGUI(sig);
			}
		}
	}

	/**
	 * Description：注册消息
	 * Parameters:
	 * 		msg：数据流
	 */
	public void OnRegister(Message msg)
	{
		// A null message ends the call before anything is read or shown, so no result dialog
		// appears and isRegisterSuccess keeps its value.
		if (msg == null)
			return;

		string strMsg = null;
		// The first short of the message is the result code: 0 means success, -1 to -5 select the
		// failure texts below, and any other value shows nothing.
		short values = msg.GetShort();

		// The explicit cast lets a null lookup pass through as null; the quick-register branch
		// checks for null, so a closed login form is skipped there.
		UserLoginGUI userLoginGui = (UserLoginGUI)Control.guiManager.FindGUI(GUIDef.GUI_UserLoginGUI);
 
		switch (values)
		{
		// Success sets gameStatus to STATUS_LOGIN before either branch runs, and then marks
		// isRegisterSuccess in both the quick and the normal flow.
		case 0:
			//暂时将游戏状态改为登录，以便于前端显示欢迎消息
			Control.gameStatus = Control.STATUS_LOGIN;

			// Quick registration skips the success dialog and instead copies
			// PlayerManager.strLoginAccount and strLoginPwd into the login form, but only while
			// that form is open.
			if (isQuickRegister)
			{
				if (userLoginGui != null)
				{
					userLoginGui.SetUserName(PlayerManager.strLoginAccount);
					userLoginGui.SetPassWord(PlayerManager.strLoginPwd);
				}
			}
			else
			{
				//注册成功 弹出成功消息提示对话框
				ShowInfoGUI sig = new ShowInfoGUI(true,"恭喜您！注册成功！");
				RegisterSuccessInfo rs = new RegisterSuccessInfo();
				sig.SetGUIEvent(rs);
				Control.guiManager.OpenGUI(sig);
			}
			isRegisterSuccess = true;

			break;
		// Failure codes only choose the text. strMsg stays null for 0 and for unknown codes, and
		// that null is what suppresses the tip below.
		case -1:
			strMsg = "很遗憾，注册失败了！";
			break;
		case -2:
			strMsg = "服务器连接错误,请稍后再试！";
			break;
		case -3:
			strMsg = "账号已存在，请重新输入！";
			break;
		case -4:
			strMsg = "账号不合法，请重新输入！";
			break;
		case -5:
			strMsg = "密码不合法，请重新输入！";
			break;
		default: break;
		}

		if (strMsg != null)
		{
			//提示错误信息
			if (isQuickRegister)
			{
				// For quick registration, QuickRegisterGUI is opened again before the red tip, so
				// the tip is opened after it; the normal flow shows only the tip.
				Control.guiManager.OpenGUI(new QuickRegisterGUI());
			}
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strMsg, CommonText.textColors[(int)COLORTYPE.RED]));
		}
	}

	/**
	 * Description：登入消息
	 * Parameters:
	 * 		state：数据流
	 */
	public void OnLogin(int state)
	{
		// Clears Control.isLoginReturn first, for every state including success. State 0 then
		// changes nothing else and shows no tip.
		Control.isLoginReturn = false; //登录返回
		string strMsg = null;

		//帐号登入GUI
		UserLoginGUI userLoginGui = (UserLoginGUI)Control.guiManager.FindGUI(GUIDef.GUI_UserLoginGUI);

		// -1, -2 and -8 each return gameStatus to STATUS_LOGO, and -3 does so only when the login
		// form is not open. Unknown states fall through with no message and no status change.
		switch (state)
		{
		case 0:
			break;
		case -1:
			strMsg = "登录失败！";
			Control.gameStatus = Control.STATUS_LOGO;
			break;
		case -2:
			strMsg = "服务器连接错误，请稍后再试！";
			Control.gameStatus = Control.STATUS_LOGO;
			break;
		case -3:
			strMsg = "账号或密码错误，请重新输入！";
			// With the login form open, a wrong account or password only clears the password field
			// and keeps the current status, so the player can type it again. Without the form, the
			// status goes back to STATUS_LOGO.
			if (userLoginGui != null)
			{
				userLoginGui.SetPassWord(string.Empty);
			}
			else
			{
				Control.gameStatus = Control.STATUS_LOGO;
			}
			break;
		case -8:
			// MessageHandler.iLimitLoginTime of -1 selects the permanent-ban text. Any other value
			// is formatted by Utils.TimeFormateToSMHch into the remaining time. The value is read
			// from MessageHandler, not from the state argument, so it must already be set when
			// OnLogin receives -8.
			if (MessageHandler.iLimitLoginTime == -1)
				strMsg = "您的账号已被永久封停！";
			else
				strMsg = string.Format("您的账号已被封停，解封时间剩余：{0}！", Utils.TimeFormateToSMHch(MessageHandler.iLimitLoginTime));
			Control.gameStatus = Control.STATUS_LOGO;
			break;
		default: break;
		}

		// All failure texts share this one red tip; state 0 and unknown states leave strMsg null
		// and open nothing.
		if (strMsg != null)
		{
			//提示错误信息
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 4, strMsg, CommonText.textColors[(int)COLORTYPE.RED]));
		}
	}

	/// <summary>
	/// Handles the find-password reply. A null message is ignored. Otherwise the first short is the
	/// result: 0 resets the find-password form if it is open and shows a confirmation dialog, -1 to
	/// -5 show a red tip, and any other code shows nothing.
	/// </summary>
	public void OnFindPassword(Message msg)
	{
		if (msg != null)
		{
			string strMsg = null;
			short values = msg.GetShort();

			switch (values)
			{
			case 0:
				// The form is looked up only to clear its input; if it is closed, the confirmation
				// dialog still opens.
				FoundPwdWindowGUI user = (FoundPwdWindowGUI)Control.guiManager.FindGUI(GUIDef.GUI_FoundPwdWindowGUI);
				if (user != null)
				{
					user.ResetInput();
				}

				Control.guiManager.OpenGUI(new ShowInfoGUI(true, "新密码已发至您的绑定邮箱，请注意查收！"));
				break;

			case -1:
				strMsg = "操作失败！";
				break;
			case -2:
				strMsg = "服务器错误！";
				break;
			case -3:
				strMsg = "账号不存在！";
				break;
			case -4:
				strMsg = "绑定邮箱不正确或邮箱格式错误！";
				break;
			case -5:
				strMsg = "今日找回次数已用完，请明日再试！";
				break;
			}

			if (strMsg != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strMsg, CommonText.textColors[(int)COLORTYPE.RED]));
			}
		}
	}

	/**
	 * Description：服务器列表消息
	 * Parameters:
	 * 		serverInfo：服务器列表信息列表
	 * 		lastServer：上次登录服务器ID
	 * 		bindingphone：绑定手机号
	 * 		bindingemail: 绑定邮箱
	 */
	public void OnServerList(ServerInfo[] serverInfo, int lastServer, string bindingphone, string bindingemail)
	{
		// The bound phone and email are stored on PlayerManager before any GUI work, so they are
		// set even when the server list is empty.
		PlayerManager.strBindingPhone = bindingphone;
		PlayerManager.strBindingEmail = bindingemail;

		Control.guiManager.CloseGUI2();

		//首次选服界面
		Control.guiManager.OpenGUI(new ServerFirstChoiceGUI(true));

		// ServerFirstChoiceGUI has already been opened above, so a null or empty list still shows
		// that screen with the red no-server tip opened after it; only a non-empty list
		// initialises the story info.
		if (serverInfo == null || serverInfo.Length == 0)
		{
			//提示错误信息
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "...当前无可用服务器，请留意系统公告...", CommonText.textColors[(int)COLORTYPE.RED]));
		}
		else
		{
			Control.gameStoryManager.InitStoryInfo(true);
		}
	}

	/* Description：修改密码消息
	 * Parameters:
	 * 		msg：数据流
	 */
	public void OnModifyPassword(Message msg)
	{
		// Handles the change-password reply. A null message is ignored. Result 0 shows a success
		// dialog carrying a SaveAccountAndPwd event, -1 to -5 show a red tip, and other codes show
		// nothing.
		if (msg != null)
		{
			string strMsg = null;
			short values = msg.GetShort();

			switch (values)
			{
			case 0:
				// Defaults to two empty strings, so user[0] and user[1] exist even when the modify
				// form is closed. If the form is open, the array from GetUserAndPwd replaces it
				// and must have at least two elements, or the indexing below throws
				// IndexOutOfRangeException.
				string[] user = {string.Empty, string.Empty};

				//修改密码界面
				ModifyPasswordGUI modifyPasGui = (ModifyPasswordGUI)Control.guiManager.FindGUI(GUIDef.GUI_ModifyPasswordGUI);
				if (modifyPasGui != null)
				{
					user = modifyPasGui.GetUserAndPwd();
				}

				ShowInfoGUI sig = new ShowInfoGUI(true, "恭喜您，密码更改成功！");
				// The account and password come from the form's values at the time the reply
				// arrives. They are paired with EnumSaveAccountType.ModifySave, and the resulting
				// object is attached to the dialog through SetGUIEvent.
				SaveAccountAndPwd satAccout = new SaveAccountAndPwd(SaveAccountAndPwd.EnumSaveAccountType.ModifySave, user[0], user[1]);
				sig.SetGUIEvent(satAccout);
				Control.guiManager.OpenGUI(sig);
				break;
			case -1:
				strMsg = "原始账号或密码不正确！";
				break;
			case -2:
				strMsg = "修改密码，服务器错误！";
				break;
			case -3:
				strMsg = "新密码格式不正确！";
				break;
			case -4:
				strMsg = "新密码与旧密码不能相同！";
				break;
			case -5:
				strMsg = "未绑定邮箱，不能更改密码！";
				break;
			}

			if (strMsg != null)
			{
				//提示错误信息
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strMsg, CommonText.textColors[(int)COLORTYPE.RED]));
			}
		}
	}

	/**
	 * Description:选择服务器消息
	 * Parameters:
	 * 		msg:消息数据
	 */
	public void OnSelectServer(Message msg)
	{
		// Handles the server-selection reply. A null message is ignored. The selection GUI is
		// closed before the result is examined, so it goes away on success and on every failure
		// code, including unknown ones.
		if (msg != null)
		{
			string strMsg = null;
			short values = msg.GetShort();
			//总是能正常退出
			Control.guiManager.CloseGUI(GUIDef.GUI_ServerSelectGUI);

			switch (values)
			{
			// Success first stores the login server and restarts the event timer, then reads the
			// entry data. The reads must follow the server's order exactly: a string scene name,
			// three position floats, three direction floats, then one more float. Swapping any two
			// reads shifts every later value.
			case 0:
				//保存登录过的服务器
				MessageHandler.serverList.SaveCurLoginServer();

				//打开消息处理器
				Control.eventTimerManager.EnableTimer(true);

				//场景名
				string sceneName = msg.GetString();
				Control.sceneManager.selectRoleSceneName = sceneName;

				//初始位置
				float fPosX = msg.GetFloat();
				float fPosY = msg.GetFloat();
				float fPosZ = msg.GetFloat();
				// The floats are used in read order, so position floats 1, 0 and 2 give vectPos
				// (1, 0, 2); direction fills vectDir the same way.
				PlayerManager.vectPos = new Vector3(fPosX, fPosY, fPosZ);

				//初始方向
				float fDirX = msg.GetFloat();
				float fDirY = msg.GetFloat();
				float fDirZ = msg.GetFloat();
				PlayerManager.vectDir = new Vector3(fDirX, fDirY, fDirZ);

				//角色模式ID（暂无用）
				float playerMode = msg.GetFloat();

				//获取相机
				Control.sceneManager.GetCamera();

				//暂时先关闭所有界面
				Control.guiManager.CloseAllGUI();

				// The camera is fetched and every GUI is closed before HandleCreateRole runs with
				// EnumLoginNewRoleType.Type_Create.
				Control.sceneManager.HandleCreateRole((int)UserLoginNewRole.EnumLoginNewRoleType.Type_Create);

				//载入武器锻造静态表
				WeaponForgeManager.LoadStaticData();

				// Requests the channel server after the weapon forge table has been loaded;
				// OnChannelServer in this class is the method that stores a channel server ID.
				Control.messageHandler.GetChannelServer();

				// Statistics receives the user ID as text, the name of the server returned by
				// GetCurLoginSever, and the login account; SaveCurLoginServer ran at the start of
				// this case.
				Statistics.SetAccount(NetManager.userid.ToString(), MessageHandler.serverList.GetCurLoginSever().name, PlayerManager.strLoginAccount);
				break;
			case -1:
				strMsg = "登录服务器失败！";
				break;
			case -2:
				strMsg = "登录服务器，服务器错误！";
				break;
			case -3:
				strMsg = "服务器爆满，暂时无法进入！";
				break;
			case -4:
				strMsg = "服务器维护中，请稍后再试！";
				break;
			case -5:
				// -5 is the only failure that opens a dialog instead of a tip, and that dialog
				// carries a JumpToUserLogin event. strMsg stays null for it, so no tip follows.
				ShowInfoGUI sig = new ShowInfoGUI(false, "连接超时！");
				JumpToUserLogin user = new JumpToUserLogin();
				sig.SetGUIEvent(user);
				Control.guiManager.OpenGUI(sig);
				break;
			}

			// Failure tips here use Color.red directly, whereas the other result handlers take the
			// red entry of CommonText.textColors.
			if (strMsg != null)
			{
				//提示错误信息
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strMsg, Color.red));
			}
		}
	}

	/**
	 * Description:渠道服务器回调
	 * Parameters:
	 * 		id    渠道服务器ID
	 */
	public void OnChannelServer(string id)
	{
		// The ID is stored even when it is null, so a null callback clears serverID. Only a
		// non-null ID is passed on to DeviceInterface.SetServer, with string.Empty as the second
		// argument.
		serverID = id;
		if (id != null)
		{
			DeviceInterface.SetServer(id, string.Empty);
		}
	}

	/**
	 * Description:创建角色消息
	 * 从头创建新角色界面消息
	 */
	public void OnBorn()
	{
		// Uses the instance Control kept by the constructor to set loadType to LOADTYPE_PLAYER,
		// then moves the static gameStatus to STATUS_START_LOAD. OnCreateActor does the same with
		// LOADTYPE_ACTOR, so the two differ only in loadType.
		control.loadType = Control.LOADTYPE_PLAYER;
		Control.gameStatus = Control.STATUS_START_LOAD;
	}

	/**
	 * Description:创建其他角色消息
	 * Parameters:
	 * 		syncState：同步状态
	 */
	public void OnCreateActor(SyncState syncState)
	{
		control.loadType = Control.LOADTYPE_ACTOR;
		Control.gameStatus = Control.STATUS_START_LOAD;
	}

	/**
	 * Description:退出登录消息
	 * Parameters:
	 * 		result：退出结果
	 */
	public void OnLoginOut(int result)
	{
		// Handles logout results. Codes 1 and 3 stop the event timer and show a message, code 2
		// closes every GUI and frees account data without a dialog, -1 and -2 show a message only,
		// and 0 or any other code does nothing.
		string strMsg = null;

		switch (result)
		{
		case 0:
			break;
		case 1:
			strMsg = "您的账号已在别处登录！";
			Control.eventTimerManager.EnableTimer(false);
			break;
		// Code 2 leaves strMsg null, so the QuitAccount dialog below is not opened for it.
		case 2:
			Control.guiManager.CloseAllGUI();
			Control.actorManager.QuitAccountFreeData();
			break;
		case 3:
			strMsg = "您已被踢下线！";
			Control.eventTimerManager.EnableTimer(false);
			break;
		case -1:
			strMsg = "退出游戏失败！";
			break;
		case -2:
			strMsg = "退出游戏，服务器错误！";
			break;
		}

		// Every path that sets a message ends in the same dialog with a QuitAccount event, whether
		// the cause was a second login, a kick or a failed logout.
		if (strMsg != null)
		{
			ShowInfoGUI sig = new ShowInfoGUI(false, strMsg);
			QuitAccount quit = new QuitAccount();
			sig.SetGUIEvent(quit);
			Control.guiManager.OpenGUI(sig);
		}
	}

	/**
	 * Description:激活码登录消息
	 * Parameters:
	 * 		state：激活结果
	 */
	public bool OnLoginActive(int state)
	{
		// Handles activation-code states -4 to -7: -4 opens RewardActivityGUI, -5, -6 and -7 show
		// red tips, and only -7 also resets gameStatus to STATUS_LOGO.
		if (state == -4)
		{
			Control.guiManager.OpenGUI(new RewardActivityGUI(true));
		}
		else if (state == -5)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "激活码错误", CommonText.textColors[(int)COLORTYPE.RED]));
		}
		else if (state == -6)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "激活码已被使用", CommonText.textColors[(int)COLORTYPE.RED]));
		}
		else if (state == -7)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "激活码已激活", CommonText.textColors[(int)COLORTYPE.RED]));
			Control.gameStatus = Control.STATUS_LOGO;
		}

		// Returns true exactly for the four states handled above. For example, -5 gives true,
		// while -3 or 0 gives false with nothing shown, so the caller can tell whether this method
		// dealt with the state.
		return state <= -4 && state >= -7;
	}

    /**
    * 支付订单
    */
    public void PayOrder(bool isreq, int channel, int count, float amount, Message msg)
    {
        // Cleared on every call, request or reply, so isReviceMsg reports a success only if OnPay
        // set it after the latest PayOrder call.
        isReviceMsg = false;
        // isreq true builds and sends an order from channel, count and amount and ignores msg.
        // false ignores those three and reads the server's reply from msg, which is how
        // ProcessMessage4 calls it.
        if (isreq)
        {
            // The message type and the field list depend on the channel: CHANNEL_QQ uses type 4110
            // with three extra strings, and every other channel uses type 4106.
            if (Config.CHANNEL_PAY != Config.CHANNEL_QQ)
            {
                // Fields are written in a fixed order: short 1, Config.cpID, the float amount, the
                // numeric value of Application.platform as a string, and the channel as a short.
                // The short cast keeps only the low 16 bits, so a channel value must fit in a
                // short to arrive unchanged.
                Message payorder = new Message((short)4106);
                payorder.PutShort(1);                                   //发送充值请求
                payorder.PutString(Config.cpID);                        //CPID
                payorder.PutFloat(amount);                              //充值金额
                payorder.PutString(((int)Application.platform).ToString()); //手机类型
                payorder.PutShort((short)channel);                      //充值通道类型
                payorder.Send();
                payorder = null;
                // Marks YBRECHARGE as sending once the order has gone out; ProcessMessage4 feeds
                // replies of that same type back into this method.
                MessageHandler.EnableSendingStatus((int)MessageStruct.ID_MESSAGE_YBRECHARGE);
            }
            else
            {
                Message payorder = new Message((short)4110);
                payorder.PutShort(1);                                   //发送充值请求
                payorder.PutString(Config.cpID);                        //CPID
                payorder.PutFloat(amount);                              //充值金额
                payorder.PutString(((int)Application.platform).ToString()); //手机类型
                payorder.PutShort((short)channel);                      //充值通道类型

                // pf, pfKey and payToken follow the channel field in this order; the five fields
                // before them match the 4106 layout exactly.
                payorder.PutString(pf);                                 //平台ID（用来区分平台）
                payorder.PutString(pfKey);                              //PF验证请求中，应用传过来的pfkey
                payorder.PutString(payToken);                           //支付令牌
                payorder.Send();
                payorder = null;
                MessageHandler.EnableSendingStatus((int)MessageStruct.ID_MESSAGE_YBRECHARGE);
            }

            // count is kept in yuanbao only on requests. The reply branch reads it for
            // CHANNEL_IOS_91, so that reply uses the count of the most recent request made on this
            // instance.
            yuanbao = count;
        }
        else
        {
            // The reply starts with a short result: 0 carries order data, -3 carries one string,
            // and any other value is treated as a failure without further reads.
            int values = msg.GetShort();
            if (values == 0)        //返回的结果是存在的可以使用的支付通道
            {
                // The order data must be read in this sequence: goods count string, float amount,
                // notify string, trans data string, then sign string.
                string strGoodCount = msg.GetString();
                float fAmount = msg.GetFloat();
                string strNotify = msg.GetString();
                string strTransdata = msg.GetString();
                string SIGN = msg.GetString();
                // Exactly one of three paths runs: CHANNEL_ANZHUOYI goes to the pay manager, the
                // five channels listed next go to DeviceInterface.AppStorePay, and every other
                // channel builds a transData string for ShowPayActivity.
                if (Config.CHANNEL_PAY == Config.CHANNEL_ANZHUOYI)
                {
                    Control.payManager.HandlerPay(strGoodCount, strTransdata);
                }
                else if (Config.CHANNEL_PAY == Config.CHANNEL_APPSTORE || 
                        Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN || 
                        Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_FT || 
                        Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA ||
                        Config.CHANNEL_PAY == Config.CHANNEL_QUWAN)
                {
                    // AppStorePay takes the trans data first and the goods count second, the
                    // reverse of the order used for HandlerPay above.
                    DeviceInterface.AppStorePay(strTransdata, strGoodCount);
                }
                else
                {
                    string transData = null;
                    if (Config.CHANNEL_PAY == Config.CHANNEL_IOS_91)        //IOS-91平台充值需增加数量字段
                    {
                        // Joins the goods count with the stored yuanbao; a goods count of "60" and
                        // a requested count of 600 give "60:600".
                        transData = strGoodCount + ":" + yuanbao.ToString();
                    }
                    else if (Config.CHANNEL_PAY == Config.CHANNEL_QQ)       //QQ充值是透传参数
                    {
                        // Joins all four reply strings with colons in read order, goods count,
                        // notify, trans data and sign, so "a", "b", "c" and "d" give "a:b:c:d".
                        transData = strGoodCount + ":" + strNotify + ":" + strTransdata + ":" + SIGN;
                    }
                    else
                    {
                        // When the trans data string equals "0", only the goods count is passed.
                        // Otherwise goods count, notify and trans data are joined, so "60", "n"
                        // and "t" give "60:n:t".
                        transData = strTransdata.Equals("0") ? strGoodCount : strGoodCount + ":" + strNotify + ":" + strTransdata;
                    }

                    // The user ID fills both of the first two slots, followed by the player's
                    // level, transData and the amount from the reply. PlayerManager.player must be
                    // set, since its iLevel is read here.
                    DeviceInterface.ShowPayActivity(
                        NetManager.userid.ToString(),
                        NetManager.userid.ToString(),
                        PlayerManager.player.iLevel.ToString(),
                        transData,
                        fAmount.ToString());
                }
            }
            else if (values == -3)    //返回的结果是不能使用的渠道，需弹出GUI提示
            {
                string strConnectType = msg.GetString();
                // Any string other than "200" is shown as it is in ShowPayInfoGUI. "200" instead
                // closes the recharge selection GUI and shows a sent-successfully text.
                if (!strConnectType.Equals("200"))
                {
                    //打开充值金额提示
                    Control.guiManager.OpenGUI(new ShowPayInfoGUI(strConnectType));
                }
                else
                {
                    Control.guiManager.CloseGUI(GUIDef.GUI_RechargeSelectGUI);
                    Control.guiManager.OpenGUI(new ShowPayInfoGUI("充值信息发送成功！"));
                }
            }
            else
            {
                // Other result codes show a failure text, in ShowPayInfoGUI for CHANNEL_ANZHUOYI
                // and in ShowInfoGUI for every other channel.
                if (Config.CHANNEL_PAY == Config.CHANNEL_ANZHUOYI)
                {
                    Control.guiManager.OpenGUI(new ShowPayInfoGUI("支付失败！请重试一次！"));
                }
                else
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "充值失败！请重试一次！"));
                }
            }
        }
    }

    /**
    * 充值返回
    */
    public void OnPay(Message msg)
    {
        // Reads the recharge result. A non-zero first short shows a failure dialog and reads
        // nothing more. 0 is followed by a short charge type, an int gold amount and a short
        // status, read in that order.
        int values = msg.GetShort();
        if (values == 0)
        {
            int iChargeType = msg.GetShort();
            int iGoldNBar = msg.GetInt();
            short status = msg.GetShort();

            // Status 1 is the only path that sets isReviceMsg and goes through
            // AddOrReducePlayerValue with JinYuanBao and 1; the dialog, award notification and
            // statistics below run only for this status.
            if (status == 1)       //充值成功
            {
                isReviceMsg = true;
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, iGoldNBar, 1);
            }
            else
            {
                // Any other status adds the amount directly to PlayerManager.player.iIngot and
                // returns, so no dialog, award notification or statistics follow and isReviceMsg
                // is not touched.
                PlayerManager.player.iIngot += iGoldNBar;
                return;
            }

            // For CHANNEL_ANZHUOYI, the pay GUI and the recharge selection GUI are closed before
            // the success dialog opens.
            if (Config.CHANNEL_PAY == Config.CHANNEL_ANZHUOYI)
            {
                Control.guiManager.CloseGUI(GUIDef.GUI_PayGUI);
                Control.guiManager.CloseGUI(GUIDef.GUI_RechargeSelectGUI);
            }

            // The dialog text ends with the credited amount, so 300 gives a text ending in X 300.
            Control.guiManager.OpenGUI(new ShowInfoGUI(
                false, "充值成功！获得金元宝 X " + iGoldNBar));

            // The awards manager is notified only after a status-1 recharge, after the dialog has
            // been opened.
            Control.rechargeAwardsManager.Notify(true, null);

            // The amount is recorded with UseCoins, then the order ID held in PayManager.orderid
            // is reported through Statistics.OnPay with true.
            Statistics.UseCoins("充值", 1, "金元宝", iGoldNBar);
            Statistics.OnPay(true, PayManager.orderid);
        }
        else
        {
            Control.guiManager.OpenGUI(new ShowInfoGUI(
                false, "充值失败！请重试一次！"));
        }
    }

    /// <summary>
    /// Sends the receipt and the order ID, in that order, as message type 4109, then marks
    /// ID_MESSAGE_PAY as sending; ProcessMessage1 routes that type to OnPay.
    /// </summary>
    public void CheckReceipt(string receipt, string orderid)
    {
        Message checkorder = new Message((short)4109);
        checkorder.PutString(receipt);
        checkorder.PutString(orderid);
        checkorder.Send();
        checkorder = null;
        MessageHandler.EnableSendingStatus((int)MessageStruct.ID_MESSAGE_PAY);
    }

    //向腾讯服务器发送第一个消息
    public void OnSendFirstMsg(string ip, int port)
    {
        // Stores ip and port on every call, before the channel check, so SendFirstMsg can repeat
        // them later; only CHANNEL_QQ actually sends anything.
        this.ip = ip;
        this.port = port;

        if (Config.CHANNEL_PAY == Config.CHANNEL_QQ)
        {
            // The message is created without a type argument and carries one string: a fixed
            // header line, a Host line made of ip, a colon and port, and an empty line, each line
            // ended by \r\n. For host h and port 8000 the Host line reads Host:h:8000.
            Message message = new Message();
            string host = ip + ":" + port.ToString();
            string resource = "tgw_l7_forward\r\nHost:" + host + "\r\n\r\n";

            message.PutString(resource);
            message.Send();
            message = null;
            host = null;
            resource = null;
        }
    }

    //向腾讯服务器重发第一个消息
    private void SendFirstMsg()
    {
        // Repeats OnSendFirstMsg with the stored ip and port; OnReconnect calls this on success,
        // and the stored values are written back unchanged.
        OnSendFirstMsg(ip, port);
    }
}
