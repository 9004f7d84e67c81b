/*
 * Sends equipment, fashion, strengthen, stone, upgrade, reset, break-down and gold-plating
 * requests to the server and applies each reply to the worn-equipment array, the fashion array,
 * PackageManager.packageProps and the player's currency values. Most handlers take isReq: with
 * true they build and send a numbered Message and mark it as sending; with false they read the
 * server's reply in exactly the order it was written and then refresh any open sub-GUI of the
 * full-screen GUI. Some replies rely on state kept from an earlier call: upgrade replies on
 * curShowFormula, break-down replies on the static break fields. Scores, total strengthen and
 * reset-stone data come from local .dat tables or from the worn array.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentManager
{
	/// <summary>
	/// Owner of the other managers (package, gui, player, audio, actor, timer) that every handler
	/// reaches through the Control property; it stays null if the parameterless constructor is
	/// used.
	/// </summary>
	private Control control;
	
	/// <summary>
	/// Worn equipment indexed by slot position minus one, so position 3 lives at index 2; empty
	/// slots hold a Props whose id is checked against -1 or tested with id &gt; 0. It is null until
	/// InitDressEquipment runs and again after Reset.
	/// </summary>
	private Props[] dressEquip;
	/// <summary>
	/// Worn fashion items indexed by fashion type minus one; InitFashionDress fills every slot with
	/// an empty Props first, so entries are never null after it runs.
	/// </summary>
	private Props[] fashionDress;
	
	//存储强化信息
	public static int iStrengthenCostType = 2;
	/// <summary>
	/// Strengthen cost and chance rows from both local tables, type 1 and type 2 mixed in one list;
	/// null until InitStrengthenRate(true) and again after InitStrengthenRate(false).
	/// </summary>
	private List<StrengthenRate> strengthenRate;
	
	//装备属性与 评分系数 的对应
	public static Dictionary<int,float> dicEquipScoreFactor;
	
	//装备洗炼石需求数据 index:0~3
	public static Props[] equipResetNeed;
	
	/******装备升级显示数据的对象，用于升级装备界面切换显示，减少请求次数************/
	private Formula curShowFormula;
	
	/******装备分解数据******/
	public static string strBreakGetName;
	/// <summary>
	/// These static break-down fields are filled by InitBreakEquipmentData and read by
	/// BreakEquipment when it builds the reward tip, so the data request must finish before the
	/// break request's reply arrives; FreeBreakEquipData resets them all.
	/// </summary>
	public static string strBreakGetIcon;
	public static Texture2D texBreakGetIcon;
	public static int iBreakGetQuality;
	public static int iBreakCostGold;
	public static int iBreakGetNum_Gold;
	public static int iBreakCostIngot;
	public static int iBreakGetNum_Ingot;
	
	public EquipmentManager()
	{			
	}
	
	/// <summary>
	/// Every reply handler goes through Control, so this is the constructor to use for a working
	/// instance.
	/// </summary>
	public EquipmentManager(Control control)
	{
		this.control = control;
	}
	
	public Control Control
	{
		get
		{
			return this.control;
		}
		set
		{
			this.control = value;	
		}
	}
	
	#region 装备相关
	/// <summary>
	/// 装备换装相关消息处理
	/// </summary>
	/// <param name='isReq'>
	/// 是否请求?
	/// </param>
	/// <param name='iPosition'>
	/// 要转换装备的位置
	/// </param>
	/// <param name='iWeiZhi'>
	/// 包裹中退下装备的位置
	/// </param>
	/// <param name='reMsg'>
	/// 具体操作中 msg 中的具体数据信息
	/// </param>
	public void ChangeEquipment(bool isReq, int iPosition, int iWeiZhi, Message reMsg)
	{
		// Request side: writes the worn slot position and the package slot as shorts; the reply
		// comes back later through the same method with isReq false.
		if(isReq)
		{
			Message msg = new Message( (short)1100 );
			msg.PutShort((short)iPosition);
			msg.PutShort((short)iWeiZhi);
			msg.Send();
			// Marks the request as in flight with the code paired to message 1100; every request
			// method in this class follows the same send-then-mark order.
			MessageHandler.EnableSendingStatus(11100);
		}
		else
		{
			// A reply call without a message does nothing, so no state is touched.
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			// The first short is the result code; 0 is success and negative codes only choose a
			// tip text. A code not listed leaves tipsStr null, so nothing is shown.
			short opState = reMsg.GetShort();
			switch(opState)
			{
			//换装成功
			case 0:
				int position = reMsg.GetShort();		//要转换装备的位置信息
				int pre_iWeiZhi = reMsg.GetShort();			//之前工作台位置已被占装备要转换到的背包位置
				int cur_iWeiZhi = reMsg.GetShort();			//工作台位置将要转成装备的原本所在的背包位置
				
				int iOldStrengthen = CalCulateEquipTotalStreng(false);
				
				// pre_iWeiZhi of -1 means taking the item off: the worn item is cloned into
				// package slot cur_iWeiZhi and the worn slot is reset to an empty Props that keeps
				// its position. Both package indexes are one-based, hence the minus one.
				if(pre_iWeiZhi == -1)
				{
					PackageManager.packageProps[cur_iWeiZhi-1] = Control.packageManager.CloneProps(dressEquip[position-1]);
					PackageManager.packageProps[cur_iWeiZhi-1].iWeiZhi = cur_iWeiZhi;
					PackageManager.packageProps[cur_iWeiZhi-1].iFromWhere = EnumFromWhere.Package;
					dressEquip[position-1] = new Props();
					dressEquip[position-1].iPosition = position;
				}
				else
				{
					// Putting an item on from package slot pre_iWeiZhi: that slot is always
					// emptied, and if something was already worn it is cloned into slot
					// cur_iWeiZhi. Example: slot position 3 worn, pre 5, cur 8 gives slot 5 empty,
					// old item in slot 8, new item at dressEquip[2].
					if(dressEquip[position-1].id == -1)
					{
						PackageManager.packageProps[pre_iWeiZhi-1] = new Props();
						PackageManager.packageProps[pre_iWeiZhi-1].iWeiZhi = pre_iWeiZhi;
						PackageManager.packageProps[pre_iWeiZhi-1].iFromWhere = EnumFromWhere.Package;
					}
					else
					{
						PackageManager.packageProps[pre_iWeiZhi-1] = new Props();
						PackageManager.packageProps[pre_iWeiZhi-1].iWeiZhi = pre_iWeiZhi;
						PackageManager.packageProps[pre_iWeiZhi-1].iFromWhere = EnumFromWhere.Package;
						PackageManager.packageProps[cur_iWeiZhi-1] = Control.packageManager.CloneProps(dressEquip[position-1]);
						PackageManager.packageProps[cur_iWeiZhi-1].iWeiZhi = cur_iWeiZhi;
						PackageManager.packageProps[cur_iWeiZhi-1].iFromWhere = EnumFromWhere.Package;
					}
					// The new worn item comes from the rest of the reply, so the three shorts
					// above must already have been read; the score and total strengthen are then
					// recomputed from the updated array.
					dressEquip[position-1] = ReadEquipmentFromMsg(reMsg);
					dressEquip[position-1].iFromWhere = EnumFromWhere.Dressing;
				}
				
				//重新计算装备总分
				CalCulateEquipTotalScore();
				
				//计算装备总强化
				CalCulateEquipTotalStreng(true);
				
				break;
			case -1:
				tipsStr = "换装，操作失败！";
				break;
			case -2:
				tipsStr = "换装，服务器错误！";
				break;
			case -3:
				tipsStr = "等级不足，无法佩戴！";
				break;
			case -4:
				tipsStr = "武将不符，无法佩戴！";
				break;
			case -5:
				tipsStr = "包裹已满，无法换下！";
				break;
			}
			
			// Only failure codes set a tip; success shows nothing here.
			if(tipsStr != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipsStr, CommonText.textColors[9], false));
			}
		}
	}
	
	/// <summary>
	/// 换上坐骑时装
	/// </summary>
	/// <param name='isReq'>
	/// Is req.
	/// </param>
	/// <param name='bType'>
	/// B type.
	/// </param>
	/// <param name='iWeiZhi'>
	/// I wei zhi.
	/// </param>
	/// <param name='reMsg'>
	/// Re message.
	/// </param>
	public void ChangeFashionDress(bool isReq, byte bType, int iWeiZhi, Message reMsg = null)
	{
		// Request side: the fashion type goes as a byte and the package slot as a short.
		if(isReq)
		{
			Message msg = new Message((short)1109);
			msg.PutByte(bType);
			msg.PutShort((short)iWeiZhi);
			msg.Send();
			MessageHandler.EnableSendingStatus(11109);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			switch(opState)
			{
			//换装成功
			case 0:
				int iType = reMsg.GetByte();			//时装位置信息
				int cur_iWeiZhi = reMsg.GetShort();			//工作台位置将要转成装备的原本所在的背包位置
				int pre_iWeiZhi = reMsg.GetShort();			//之前工作台位置已被占装备要转换到的背包位置
				string strModel = reMsg.GetString();
				
				// carryType is 0 when the fashion is taken off and 1 when it is put on from the
				// package; it is passed to ModifyExtraVisual together with the model string.
				byte carryType = 0;
				// For the type equal to PackageManager.iEnumFashionDress[1], taking it off
				// replaces the server model with the player's own model plus the "_tietu" suffix.
				if(iType == PackageManager.iEnumFashionDress[1])	//如果是铁兔，从背包佩戴始终为普通类型
				{
					if(cur_iWeiZhi == -1)
					{
						strModel = PlayerManager.player.strModel + "_tietu";
					}
				}
				
				// cur_iWeiZhi of -1 means taking off: the worn fashion is cloned into package slot
				// pre_iWeiZhi and the type slot is reset to an empty Props that keeps its type and
				// stays marked as Dressing.
				if(cur_iWeiZhi == -1)
				{
					carryType = 0;
					PackageManager.packageProps[pre_iWeiZhi-1] = Control.packageManager.CloneProps(fashionDress[iType-1]);
					PackageManager.packageProps[pre_iWeiZhi-1].iWeiZhi = pre_iWeiZhi;
					PackageManager.packageProps[pre_iWeiZhi-1].iFromWhere = EnumFromWhere.Package;
					fashionDress[iType-1] = new Props();
					//时装类型
					fashionDress[iType-1].iSecondType = iType;
					fashionDress[iType-1].iFromWhere = EnumFromWhere.Dressing;
				}
				else
				{
					carryType = 1;
					
					// Nothing worn of this type: the package item is cloned into the slot with the
					// server model and iWeiZhi -1, and its package slot is emptied.
					if(fashionDress[iType-1].id == -1)
					{
						fashionDress[iType-1] = Control.packageManager.CloneProps(PackageManager.packageProps[cur_iWeiZhi-1]);
						fashionDress[iType-1].strModel = strModel;
						fashionDress[iType-1].iWeiZhi = -1;
						fashionDress[iType-1].iFromWhere = EnumFromWhere.Dressing;
						// A bind value of 1 becomes 4 once the item is worn; the same rule is
						// applied in the swap branch below.
						if(fashionDress[iType-1].iBinDing == 1)
						{
							fashionDress[iType-1].iBinDing = 4;
						}
						
						PackageManager.packageProps[cur_iWeiZhi-1] = new Props();
						PackageManager.packageProps[cur_iWeiZhi-1].iWeiZhi = cur_iWeiZhi;
						PackageManager.packageProps[cur_iWeiZhi-1].iFromWhere = EnumFromWhere.Package;
					}
					else
					{
						// Swap: the old worn fashion is cloned before the slot is overwritten,
						// then placed into package slot pre_iWeiZhi after the new one is taken
						// from slot cur_iWeiZhi.
						Props retDressing = Control.packageManager.CloneProps(fashionDress[iType-1]);
						fashionDress[iType-1] = new Props();
						fashionDress[iType-1] = Control.packageManager.CloneProps(PackageManager.packageProps[cur_iWeiZhi-1]);
						fashionDress[iType-1].strModel = strModel;
						fashionDress[iType-1].iWeiZhi = -1;
						fashionDress[iType-1].iFromWhere = EnumFromWhere.Dressing;
						if(fashionDress[iType-1].iBinDing == 1)
						{
							fashionDress[iType-1].iBinDing = 4;
						}
						
						PackageManager.packageProps[cur_iWeiZhi-1] = new Props();
						PackageManager.packageProps[cur_iWeiZhi-1].iWeiZhi = cur_iWeiZhi;
						PackageManager.packageProps[cur_iWeiZhi-1].iFromWhere = EnumFromWhere.Package;
						
						PackageManager.packageProps[pre_iWeiZhi-1] = retDressing;
						PackageManager.packageProps[pre_iWeiZhi-1].iWeiZhi = pre_iWeiZhi;
						PackageManager.packageProps[pre_iWeiZhi-1].iFromWhere = EnumFromWhere.Package;
					}
				}
				
				// The type byte is cast straight to ExtraVisual, so fashion type numbers and
				// ExtraVisual values must line up.
				PlayerManager.playerState.ModifyExtraVisual((ExtraVisual)iType,carryType,strModel);
				
				break;
			case -1:
				tipsStr = "更换时装，操作失败！";
				break;
			case -2:
				tipsStr = "更换时装，服务器错误！";
				break;
			case -3:
				tipsStr = "等级不足，无法佩戴！";
				break;
			case -4:
				tipsStr = "武将不符，无法佩戴！";
				break;
			case -5:
				tipsStr = "包裹已满，无法换下！";
				break;
			case -6:
				tipsStr = "该时装已过期，无法换上！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	/// <summary>
	/// 场景：坐骑时装同步
	/// </summary>
	public void SceneFashionDressSYN( Message reMsg )
	{
		if(reMsg == null)
			return;
		
		//玩家ID
		long riderID = reMsg.GetLong();
		//类型
		byte type 	 = reMsg.GetByte(); 
		//状态 0 装备上佩戴 1 从包裹穿上佩戴
		byte syn 	 = reMsg.GetByte(); 
		//模型
		string model = reMsg.GetString();
		
		// Applies another actor's fashion change in the scene; the four fields are read in a fixed
		// order, and if no actor script is found for the id the change is dropped. The cast
		// expects that script to be a MilitaryState.
		MilitaryState target = (MilitaryState)Control.actorManager.FindActorScript( riderID );
		if( target != null )
		{
			target.ModifyExtraVisual((ExtraVisual)type, syn, model);
		}
	}
	
	/// <summary>
	/// 装备强化相关消息处理
	/// </summary>
	/// <param name='isReq'>
	/// 是否请求?
	/// </param>
	/// <param name='guid'>
	/// 主装备的ID
	/// </param>
	public void StrengthenEquipment(bool isReq, long guid, int type, int costlevel, Message reMsg)
	{
		// Request side: the equipment guid, then type and costlevel, each cut to a byte, so values
		// above 255 lose their high bits.
		if(isReq)
		{
			Message msg = new Message( (short)1102 );
			msg.PutLong(guid);
			msg.PutByte((byte)type);
			msg.PutByte((byte)costlevel);
			msg.Send();
			MessageHandler.EnableSendingStatus(11102);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			switch(opState)
			{
			// Code -3 (no success) falls through into the success code and reads the same payload,
			// so attributes and costs are applied either way; only the sound and the fly tip kind
			// (1 for success, 2 for failure) differ.
			case -3:		//没成功
			case 0:
				FullScreenGUI packFullGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
				EquipStrengthenGUI gui = null;
				if(packFullGui != null)
					gui = (EquipStrengthenGUI)packFullGui.GetGUIByID(GUIDef.GUI_EquipStrengthenGUI);
				//强化成功，更新强化装备的基础属性
				//装备的guid
				long req_guid = reMsg.GetLong();
				int iCostHuangjin = reMsg.GetInt();
				int iCostYuanbao = reMsg.GetInt();
				int iCostYinyuanbao = reMsg.GetInt();
				int iCostNingjin = reMsg.GetInt();
				//升级的数值（可能为负数）
				int iNumber = reMsg.GetInt();
				int iStrengLevel = reMsg.GetShort();
				// Reads the level short, then the attribute block through ModifyEquipAttr, so the
				// cost and iNumber fields must be read first to keep the reply aligned.
				ModifyEquipAttr(req_guid, reMsg, iStrengLevel);
				if(opState == 0)
				{
					Control.audioManager.PlayUISound("ui/sg_yx_chenggong",false);
					//添加特效，显示成功
					if(gui != null)
						gui.FlyTips(1, iNumber);
				}
				else
				{
					Control.audioManager.PlayUISound("ui/sg_yx_shibai",false);
					//添加特效，显示失败
					if(gui != null)
						gui.FlyTips(2, iNumber);
				}
				//重新进行强化消耗计算
				if(gui != null)
					gui.CalculateCostAndProbability();
								
				// Each nonzero currency cost is taken from the player's value and logged; the last
				// cost is applied only when positive.
				if(iCostHuangjin != 0)
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -iCostHuangjin);
					Statistics.UseCoins("强化装备", 1, "黄金",iCostHuangjin);
				}
				if(iCostYuanbao != 0)
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iCostYuanbao);
					Statistics.UseCoins("强化装备", 1, "金元宝",iCostYuanbao);
				}
				if(iCostYinyuanbao != 0)
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -iCostYinyuanbao);
					Statistics.UseCoins("强化装备", 1, "银元宝",iCostYinyuanbao);
				}
				if(iCostNingjin > 0)
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.iNingJing, -iCostNingjin);
					Statistics.UseCoins("强化装备", 1, "凝晶", iCostNingjin);
				}
				//添加强化收益统计
				if(iNumber > 0)
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.iNingJing, iNumber);
					Statistics.OnReward(iNumber, "装备强化>凝晶");
				}
				break;
			case -1:
				tipsStr = "强化装备，操作失败！";
				break;
			case -2:
				tipsStr = "强化装备，服务器出错！";
				break;
			case -4:
				// This code shows no tip text and hands off to the player manager's not-enough
				// handler instead.
				Control.playerManager.HandleIngotNotEnough();
				break;
			case -5:
				tipsStr = "黄金不足！";
				break;
			case -6:
				tipsStr = "装备已达强化上限！";
				break;
			case -7:
				tipsStr = "凝晶不足！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	/// <summary>
	/// 装备转换相关消息处理
	/// </summary>
	/// <param name='isReq'>
	/// 是否请求?
	/// </param>
	/// <param name='iFirstEquipWeiZhi'>
	/// 主装备位置
	/// </param>
	/// <param name='iSecondEquipWeiZhi'>
	/// 副装备位置
	/// </param>
	public void ConvertEquipmentAttr(bool isReq, int iFirstEquipWeiZhi, int iSecondEquipWeiZhi, Message reMsg = null)
	{
		// Request side: main and secondary package slots as shorts.
		if(isReq)
		{
			Message msg = new Message( (short)1104 );
			msg.PutShort((short)iFirstEquipWeiZhi);
			msg.PutShort((short)iSecondEquipWeiZhi);
			msg.Send();
			MessageHandler.EnableSendingStatus(11104);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			switch(opState)
			{
			case 0:
				//装备位置
				//主装备位置
				int iFirstWz = reMsg.GetShort();
				//副装备位置
				int iSecondWz = reMsg.GetShort();
				int iStrengthenLevel = reMsg.GetByte();
				//消耗黄金
				int iCostYb = reMsg.GetInt();
				// The cost is deducted only when positive.
				if(iCostYb > 0)
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -iCostYb);
					Statistics.UseCoins("强化转移", 1, "黄金",iCostYb);
				}
				// The main item loses all strengthen and the secondary takes the returned level;
				// both are flagged isNeedUpdate so their display can refresh. Slots are one-based
				// package positions.
				PackageManager.packageProps[iFirstWz-1].iCurStrengthen = 0;
				PackageManager.packageProps[iFirstWz-1].isNeedUpdate = true;
				PackageManager.packageProps[iSecondWz-1].iCurStrengthen = iStrengthenLevel;
				// Bind values iEnumBinDing[1] or [2] become iEnumBinDing[4] on the item that
				// receives the strengthen.
				if(PackageManager.packageProps[iSecondWz-1].iBinDing == PackageManager.iEnumBinDing[1] ||
					PackageManager.packageProps[iSecondWz-1].iBinDing == PackageManager.iEnumBinDing[2])
				{
					PackageManager.packageProps[iSecondWz-1].iBinDing = PackageManager.iEnumBinDing[4];
				}
				PackageManager.packageProps[iSecondWz-1].isNeedUpdate = true;
				FullScreenGUI packFullGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
				EquipAttrConvertGUI gui = null;
				if(packFullGui != null)
				{
					gui = (EquipAttrConvertGUI)packFullGui.GetGUIByID(GUIDef.GUI_EquipAttrConvertGUI);
					if(gui != null)
					{
						gui.SetNewAttr(0, iStrengthenLevel);
						gui.FlyTips();
					}
				}
				break;
			case -1:
				tipsStr = "强化转移，操作失败！";
				break;
			case -2:
				tipsStr = "强化转移，服务器出错！";
				break;
			case -3:
				tipsStr = "黄金不足！";
				break;
			case -4:
				tipsStr = "主装备未强化，无法转移！";
				break;
			case -5:
				tipsStr = "副装备必须为未强化过的装备！";
				break;
			case -6:
				tipsStr = "请放入装备！";
				break;
			case -7:
				tipsStr = "副装备不可接受强化！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	/// <summary>
	/// 装备镶嵌宝石相关消息处理
	/// </summary>
	/// <param name='isReq'>
	/// 是否请求?
	/// </param>
	/// <param name='guid'>
	/// 主装备的ID
	/// </param>
	/// <param name='aHoles'>
	/// 主装备的孔位数据
	/// </param>
	/// <param name='aStones'>
	/// 主装备的宝石包裹位置数据
	/// </param>
	public void InsertStones(bool isReq, long guid, List<int> aHoles, List<int> aStones, Message reMsg = null)
	{
		// Request side: the equipment guid and a count, then one byte hole index and one short
		// package slot per pair; aStones is read by the same index, so it must hold at least as
		// many entries as aHoles.
		if(isReq)
		{
			Message msg = new Message( (short)1105 );
			msg.PutLong(guid);
			msg.PutShort((short)aHoles.Count);
			for(int i=0; i<aHoles.Count; i++)
			{
				msg.PutByte((byte)aHoles[i]);
				msg.PutShort((short)aStones[i]);
			}
			msg.Send();
			MessageHandler.EnableSendingStatus(11105);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			// The expired-item list is read before the switch for every result code, so the -5
			// branch can pass the ids to the GUI; the array stays null when the count is zero or
			// less.
			short timeOutNum = reMsg.GetShort();
			long[] aTimeOutIDs = null;
			if(timeOutNum > 0)
			{
				aTimeOutIDs = new long[timeOutNum];
				for(int i=0; i<timeOutNum; i++)
				{
					aTimeOutIDs[i] = reMsg.GetLong();
				}
			}
			FullScreenGUI packFullGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			EquipInsertStonesGUI gui = null;
			if(packFullGui != null)
				gui = (EquipInsertStonesGUI)packFullGui.GetGUIByID(GUIDef.GUI_EquipInsertStonesGUI);
			switch(opState)
			{
			case 0:
				//装备的ID
				long req_guid = reMsg.GetLong();
				
				Control.audioManager.PlayUISound("ui/sg_yx_chenggong",false);
				
				// For each inserted stone the hole and package slot are read, and one item is
				// removed from the package by the id in that slot.
				int num = reMsg.GetShort();
				if(num > 0)
				{
					int[] aHoleIds = new int[num];
					int[] aStonesIds = new int[num];
					for(int i=0; i<num; i++)
					{
						aHoleIds[i] = reMsg.GetByte();
						aStonesIds[i] = reMsg.GetShort();
						
						//在包裹中删除宝石，并更新界面显示
						Control.packageManager.DeleteOnePropsByGuid(PackageManager.packageProps[aStonesIds[i]-1].id, 1, 1);
					}
				}
				
				// The updated attributes follow the stone list, so the loop above must have read
				// every pair first.
				ModifyEquipAttr(req_guid, reMsg);
				
				if(gui != null)
				{
					gui.UpdateMainEquip();
					gui.FlyTips();
				}
				break;
			case -1:
				tipsStr = "镶嵌宝石，操作失败！";
				break;
			case -2:
				tipsStr = "镶嵌宝石，服务器出错！";
				break;
			case -3:
				tipsStr = "您还不可以使用该等级的宝石！";
				break;
			case -4:
				tipsStr = "宝石孔不足！";
				break;
			case -5:
				tipsStr = "有物品过期，无法进行镶嵌！";
				// Expired items are both reported in a tip and passed to the GUI for marking.
				if(gui != null)
				{
					gui.PropsTimeOut(aTimeOutIDs);
				}
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	public void StonesRemoved(bool isReq, long guid, int iStonesWeiZhi, Message reMsg)
	{
		if(isReq)
		{
			Message msg = new Message( (short)1106 );
			msg.PutLong(guid);
			msg.PutShort((short)iStonesWeiZhi);
			msg.Send();
			MessageHandler.EnableSendingStatus(11106);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			switch(opState)
			{
			case 0:
				Control.audioManager.PlayUISound("ui/sg_yx_chenggong",false);
				
				long req_guid = reMsg.GetLong();
				int index = reMsg.GetShort();
				int iCostHuangjin = reMsg.GetInt();
				// The gold cost is always applied on success, even if it is zero.
				Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -iCostHuangjin);
				
				ModifyEquipAttr(req_guid, reMsg);
				FullScreenGUI packFullGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
				if(packFullGui != null)
				{
					EquipRemoveStonesGUI gui = (EquipRemoveStonesGUI)packFullGui.GetGUIByID(GUIDef.GUI_EquipRemoveStonesGUI);
					if(gui != null)
					{
						gui.UpdateMainEquip(index);
						gui.FlyTips();
					}
				}
				break;
			case -1:
				tipsStr = "拆除宝石，操作失败！";
				break;
			case -2:
				tipsStr = "拆除宝石，服务器出错！";
				break;
			case -3:
				tipsStr = "包裹栏已满！";
				break;
			case -4:
				tipsStr = "黄金不足！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	public void LevelUpEquipment(bool isReq, long guid, Message reMsg = null)
	{
		if(isReq)
		{
			Message msg = new Message( (short)1107 );
			msg.PutLong(guid);
			msg.Send();
			MessageHandler.EnableSendingStatus(11107);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			switch(opState)
			{
			case 0:
				// The server returns the old and new guids; the item is searched for among worn
				// slots first, then in the package, and only the first match is replaced.
				long guid_old = reMsg.GetLong();
				long guid_new = reMsg.GetLong();
				bool isFind = false;
				for(int i=0; i<DressEquipment.Length; i++)
				{
					if(DressEquipment[i].id == guid_old)
					{
						isFind = true;
						DressEquipment[i] = new Props();
						DressEquipment[i].id = guid_new;
						DressEquipment[i].iFromWhere = EnumFromWhere.Dressing;
						DressEquipment[i].iWeiZhi = -1;
						// The icon comes from curShowFormula, so InitEquipmentLevelUpData must
						// have run for this item before the upgrade reply arrives.
						DressEquipment[i].strPictureName = curShowFormula.strProductIcon;
						DressEquipment[i].texPicture = Resource.GetIcon(curShowFormula.strProductIcon,1,1);
						// The replaced entry becomes the selected item and is re-initialised under
						// its new guid; the replacement keeps only id, location and icon until
						// that call fills the rest.
						Control.packageManager.SelectProps = DressEquipment[i];
						Control.packageManager.InitSelectProps(true, guid_new, -1, -1, null);
						break;
					}
				}
				
				if(!isFind)
				{
					for(int i=0; i<PackageManager.packageProps.Length; i++)
					{
						if(PackageManager.packageProps[i].id == guid_old)
						{
							PackageManager.packageProps[i] = new Props();
							PackageManager.packageProps[i].id = guid_new;
							PackageManager.packageProps[i].iFromWhere = EnumFromWhere.Package;
							PackageManager.packageProps[i].iWeiZhi = i+1;
							PackageManager.packageProps[i].strPictureName = curShowFormula.strProductIcon;
							PackageManager.packageProps[i].texPicture = Resource.GetIcon(curShowFormula.strProductIcon,1,1);
							Control.packageManager.SelectProps = PackageManager.packageProps[i];
							Control.packageManager.InitSelectProps(true, guid_new, -1, -1, null);
							break;
						}
					}
				}
				
				// Logs each material of the shown formula as used; null entries are skipped.
				if(curShowFormula != null && curShowFormula.aMaterials != null)
				{
					for(int i=0; i<curShowFormula.aMaterials.Length; i++)
					{
						if(curShowFormula.aMaterials[i] != null)
						{
							Statistics.UseItem("[装备升级]"+curShowFormula.aMaterials[i].strName, curShowFormula.aMaterials[i].iNeedNum);
						}
					}
				}
				
				// The upgrade window is closed before the success tip opens.
				Control.guiManager.CloseGUI(GUIDef.GUI_EquipLevelUpGUI);
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"装备升级成功！",false));
				
				break;
			case -1:
				tipsStr = "升级装备，操作失败！";
				break;
			case -2:
				tipsStr = "升级装备，服务器出错！";
				break;
			case -3:
				tipsStr = "升级装备，材料不足！";
				break;
			case -4:
				tipsStr = "角色等级不足，无法进行升级！";
				break;
			case -5:
				tipsStr = "该装备不能进行升级！";
				break;
			case -6:
				tipsStr = "升级装备不存在！";
				break;
			case -7:
				tipsStr = "包裹已满！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	/// <summary>
	/// 初始化装备升级数据
	/// </summary>
	/// <param name='iEquipID'>
	/// 升级装备Tid
	/// </param>
	public void InitEquipmentLevelUpData(bool isReq, int iEquipID, Message reMsg = null)
	{
		if(isReq)
		{
			// When the cached formula already matches this id the window opens at once with no
			// request; otherwise the reply branch fills the cache and opens the same window.
			if(curShowFormula != null && curShowFormula.iFormulaID == iEquipID)
			{
				//表明可以直接打开升级界面
				Control.guiManager.OpenGUI(new EquipLevelUpGUI(curShowFormula, Control.packageManager.SelectProps.id));
			}
			else
			{
				Message msg = new Message( (short)1108 );
				msg.PutInt(iEquipID);
				msg.Send();
				MessageHandler.EnableSendingStatus(11108);
			}
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			switch(opState)
			{
			case 0:
				// A fresh Formula replaces the cache, so an earlier one is dropped even if the
				// window is already open.
				curShowFormula = new Formula();
				
				curShowFormula.iFormulaID = reMsg.GetInt();
				curShowFormula.iPlayerLevel = reMsg.GetShort();
				curShowFormula.iProductId = reMsg.GetInt();
				curShowFormula.strProductName = reMsg.GetString();
				curShowFormula.iProductQuality = reMsg.GetByte();
				curShowFormula.strProductIcon = reMsg.GetString();
				//物品个数
				int iNum = reMsg.GetShort();
				
				// With zero materials aMaterials is left as it was on the new Formula and the loop
				// below does not run.
				if(iNum > 0)
					curShowFormula.aMaterials = new Formula.Material[iNum];
				for(int i=0; i<iNum; i++)
				{
					curShowFormula.aMaterials[i] = new Formula.Material();
					
					curShowFormula.aMaterials[i].iPropsId = reMsg.GetInt();
					curShowFormula.aMaterials[i].strName = reMsg.GetString();
					curShowFormula.aMaterials[i].iFubenId = reMsg.GetInt();
					curShowFormula.aMaterials[i].iQuality = reMsg.GetByte();
					// The icon string is read only to keep the reply aligned and is not stored.
					string icon = reMsg.GetString();
					curShowFormula.aMaterials[i].iNeedNum = reMsg.GetShort();			
					
					// Current owned count is taken from the package at reply time, not sent by the
					// server.
					curShowFormula.aMaterials[i].iCurNum = Control.packageManager.GetPropsNumByID(curShowFormula.aMaterials[i].iPropsId, 1);
				}
				Control.guiManager.OpenGUI(new EquipLevelUpGUI(curShowFormula, Control.packageManager.SelectProps.id));
				break;
			case -1:
				tipsStr = "获取装备升级数据，操作失败！";
				break;
			case -2:
				tipsStr = "获取装备升级数据，服务器出错！";
				break;
			case -3:
				tipsStr = "该装备不能进行升级！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
		
	/// <summary>
	/// 初始化角色身上的装备数据
	/// </summary>
	/// <param name='msg'>
	/// 初始化角色信息中传递的具体包
	/// </param>
	public void InitDressEquipment( Message msg )
	{
		//装备总数
		int iEquipNum = msg.GetShort();
		//有穿戴装备的个数
		int iNum = msg.GetShort();
		// The first short sizes the array and the second counts worn items; every slot starts as
		// an empty Props with a one-based position. Example: 10 and 3 give ten slots, three
		// replaced by read items.
		dressEquip = new Props[iEquipNum];
		for(int i=0; i<iEquipNum; i++)
		{
			dressEquip[i] = new Props();
			dressEquip[i].iPosition = i+1;
		}
		for(int i=0; i<iNum; i++)
		{
			Props p = ReadEquipmentFromMsg(msg);
			// Each read item is placed by its own position, so read order does not matter; a
			// position outside 1 to the slot count would land outside the array.
			dressEquip[p.iPosition-1] = p;
			dressEquip[p.iPosition-1].iFromWhere = EnumFromWhere.Dressing;
			Statistics.OnReward(1, "角色上线时身着装备强化等级:"+p.strName+"+"+p.iCurStrengthen);
		}
	}
	
	/// <summary>
	/// 初始化角色身上的时装
	/// </summary>
	/// <param name='msg'>
	/// Current message.
	/// </param>
	public void InitFashionDress( Message msg )
	{
		//时装类型总数（位置总数）
		int iType = msg.GetByte();
		// One slot per fashion type, each an empty Props with its one-based type and marked as
		// Dressing.
		fashionDress = new Props[iType];
		for(int i=0; i<iType; i++)
		{
			fashionDress[i] = new Props();
			fashionDress[i].iSecondType = i+1;
			fashionDress[i].iFromWhere = EnumFromWhere.Dressing;
		}
		
		//具体佩戴的时装
		int iNum = msg.GetShort();
		// Each worn fashion record is read field by field in this fixed order.
		for(int i=0; i<iNum; i++)
		{
			Props fashion = new Props();
			fashion.iCurStack = 1; //装备最大叠加数为1
			fashion.iMaxStack = 1; //装备最大叠加数为1
			fashion.id = msg.GetLong();
			fashion.iPropsId = msg.GetInt();
			fashion.iBigType = msg.GetShort();
			fashion.iSecondType = msg.GetShort();
			fashion.iThirdype = msg.GetShort();
			fashion.strName = msg.GetString();
			fashion.strPictureName = msg.GetString();
			fashion.iQuality = msg.GetByte();
			fashion.strModel = msg.GetString();
			fashion.iLimitTime = msg.GetInt();
			fashion.iFromWhere = EnumFromWhere.Dressing;
			// A positive limit time registers a timer event with the event timer manager, tied to
			// this item's guid.
			if(fashion.iLimitTime>0)
			{
				fashion.limitTimeEvent = new PropsLimitTimeEvent(fashion.iLimitTime,true);
				fashion.limitTimeEvent.SetPropsGuid(fashion.id);
				Control.eventTimerManager.Add(fashion.limitTimeEvent);
			}
			// Type 0 records are read but not stored, so they stay in sync with the message
			// without appearing in any slot.
			if(fashion.iSecondType>=1)
			{
				fashionDress[fashion.iSecondType-1] = fashion;
			}
			else
			{
				//iSecondType==0衣服为临时时装类型，更换后服务器端自动删除
				//不做显示处理
			}
		}
		
		// The finished array is handed to the player manager after every record is read.
		Control.playerManager.AddFasionData(fashionDress);
	}
	
	/// <summary>
	/// 读取 服务器初始化数据与装备协议中，关于装备的数据
	/// </summary>
	/// <returns>
	/// The equipment from message.
	/// </returns>
	/// <param name='msg'>
	/// Message.
	/// </param>
	private Props ReadEquipmentFromMsg( Message msg )
	{
		// Reads one equipment record in fixed wire order; every count-prefixed list is read only
		// when its count is positive and otherwise left null on the Props.
		Props equipment = new Props();
		equipment.iCurStack = 1; //装备最大叠加数为1
		equipment.iMaxStack = 1; //装备最大叠加数为1
		
		// Position is the first field, which the callers use to pick the worn slot.
		equipment.iPosition = msg.GetShort();
		equipment.id = msg.GetLong();
		equipment.iPropsId = msg.GetInt();
		equipment.iSet = msg.GetInt();
		equipment.strSetName = msg.GetString();//套装为（XXX_1、XXX_12）全套未完成为null
		int iCount = msg.GetShort();//有套装属性的个数
		equipment.iSetCount = iCount;
		// Set names and active set attributes are two separate count-prefixed string lists.
		if(iCount > 0)//套装的所有套装名称
		{
			equipment.strSetNames = new string[iCount];
			for(int i=0; i<iCount; i++)
			{
				equipment.strSetNames[i] = msg.GetString();
			}
		}
		int iAttrNum = msg.GetShort();//已激活的套装属性个数
		if(iAttrNum > 0)
		{
			equipment.strSetAttr = new string[iAttrNum];
			for(int i=0; i<iAttrNum; i++)
			{
				equipment.strSetAttr[i] = msg.GetString();
			}
		}
		equipment.iBigType = msg.GetShort();
		equipment.iSecondType = msg.GetShort();
		equipment.iThirdype = msg.GetShort();
		equipment.strName = msg.GetString();
		equipment.iPropsLevel = msg.GetShort();
		equipment.iLevel = msg.GetShort();
		short searchNum = msg.GetShort();
		if(searchNum > 0)
		{
			equipment.aFitGeneralIDs = new int[searchNum];
			equipment.aFitGeneralNames = new string[searchNum];
			for(int i=0; i<searchNum; i++)
			{
				equipment.aFitGeneralIDs[i] = msg.GetInt();
				equipment.aFitGeneralNames[i] = msg.GetString();
			}
		}
		int types = msg.GetShort();
		if(types > 0)
		{
			equipment.aGeneralTypes = new int[types];
			for(int i=0; i<types; i++)
			{
				equipment.aGeneralTypes[i] = msg.GetShort();
			}
		}
		equipment.iBinDing = msg.GetByte();
		equipment.strPictureName = msg.GetString();
		equipment.strModel = msg.GetString();
		equipment.iGold = msg.GetInt();
		equipment.iQuality = msg.GetByte();
		equipment.iMaxStrengthen = msg.GetShort();
		equipment.iCurStrengthen = msg.GetShort();
		equipment.iAttrQuality = msg.GetByte();
		equipment.iHp = msg.GetInt();
		equipment.iHpAdd = msg.GetInt();
		equipment.iMp = msg.GetInt();
		equipment.iMpAdd = msg.GetInt();
		equipment.iAttack = msg.GetInt();
		equipment.iDefense = msg.GetInt();
		equipment.fAttackInterval = msg.GetFloat();
		equipment.fMoveSpeed = msg.GetFloat();
		equipment.iPoFang = msg.GetInt();
		equipment.iHit = msg.GetInt();
		equipment.iDodge = msg.GetInt();
		equipment.iCrit = msg.GetInt();
		int stoneCount = msg.GetShort();
		if(stoneCount > 0)
		{			
			equipment.aStones = new Props.Stones[stoneCount];
			for(int i=0; i<stoneCount; i++)
			{
				equipment.aStones[i] = new Props.Stones();

				equipment.aStones[i].iPropsId = msg.GetInt();
				equipment.aStones[i].strIcon = msg.GetString();
				// The stone icon is loaded only for a positive stone id; otherwise texIcon is
				// null.
				if(equipment.aStones[i].iPropsId > 0)
				{
					equipment.aStones[i].texIcon = Resource.GetIcon(equipment.aStones[i].strIcon, 1, 1);
				}
				else
				{
					equipment.aStones[i].texIcon = null;
				}
			}
		}
		
		int skillNum = msg.GetShort();
		if(skillNum > 0)
		{			
			equipment.aSkills = new PlayerSkills[skillNum];
			for(int i=0; i<skillNum; i++)
			{
				int iSkillId = msg.GetInt();
				// A positive skill id gets a full entry; -2 gets an entry holding only the id; any
				// other value leaves the array element null.
				if(iSkillId > 0)
				{
					equipment.aSkills[i] = new PlayerSkills();
					equipment.aSkills[i].iSkillId = iSkillId;
					equipment.aSkills[i].strPictureName = msg.GetString();
					equipment.aSkills[i].iSecondType = msg.GetByte();
					equipment.aSkills[i].strName = msg.GetString();
					equipment.aSkills[i].strDes = msg.GetString();
				}
				else
				{
					if(iSkillId == -2)
					{
						equipment.aSkills[i] = new PlayerSkills();
						equipment.aSkills[i].iSkillId = iSkillId;
					}
					// The four skill fields are still read and dropped for non-positive ids so the
					// following fields stay aligned.
					msg.GetString();
					msg.GetByte();
					msg.GetString();
					msg.GetString();
				}
					
			}
		}
		
		//"不可升级"
		int tmp = msg.GetByte();
		// A byte of exactly 1 sets isEnableUpLevel; any other value clears it.
		if(tmp == 1)
		{
			equipment.isEnableUpLevel = true;
		}
		else
		{
			equipment.isEnableUpLevel = false;
		}
		
		// A freshly read record starts with isNeedUpdate false.
		equipment.isNeedUpdate = false;
		
		return equipment;
	}

	
	/// <summary>
	/// 判断是否是单手武器
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	public bool isSingleHandWeapon(string name)
	{
        try
		{
			// Splits on '_' and checks whether the first part is "s": "s_blade" gives true,
			// "blade" gives false. A null name throws inside the try and ends up false.
			string[] split = name.Split('_');
			if (split != null && split[0] == "s")
			{
				return true;
			}

		}catch
		{
		}
		return false;
	}
	
	/// <summary>
	/// 获取武器模型
	/// </summary>
	public string GetWeaponModel()
	{
		// Reads the worn slot at index 2, position 3; returns null when that slot is empty with id
		// -1.
		if(DressEquipment[2].id != -1)
		{
			return DressEquipment[2].strModel;
		}
		return null;
	}
	#endregion
	
	/// <summary>
	/// 初始化强化参数
	/// </summary>
	/// <param name='isInit'>
	/// Is init.
	/// </param>
	public void InitStrengthenRate( bool isInit )
	{
		// With true, rebuilds the list from both local tables; with false, clears and drops it.
		if(isInit)
		{
			strengthenRate = new List<StrengthenRate>();
			// Each table is a short count followed by records of byte level, byte cost level, int
			// cost and float chance; rows from this file are tagged type 1 and from the next file
			// type 2.
			FileIO rate1 = new FileIO("d","ti_qianghua_yuanbao.dat", true);
			if( rate1.CheckFile() )
			{
				short l1 = rate1.GetShort();
				for(int i=0; i<l1; i++)
				{
					StrengthenRate sr = new StrengthenRate();
					
					sr.iType = 1;
					sr.iStrengthenLevel = rate1.GetByte();
					sr.iCostLevel = rate1.GetByte();
					sr.iCost = rate1.GetInt();
					sr.fProbability = rate1.GetFloat();
					
					strengthenRate.Add(sr);
				}
			}
			// Close is called whether or not CheckFile succeeded.
			rate1.Close();
			
			FileIO rate2 = new FileIO("d","ti_qianghua_ningjing.dat", true);
			if(rate2.CheckFile())
			{
				short l2 = rate2.GetShort();
				for(int i=0; i<l2; i++)
				{
					StrengthenRate sr = new StrengthenRate();
					
					sr.iType = 2;
					sr.iStrengthenLevel = rate2.GetByte();
					sr.iCostLevel = rate2.GetByte();
					sr.iCost = rate2.GetInt();
					sr.fProbability = rate2.GetFloat();
					
					strengthenRate.Add(sr);
				}
			}
			rate2.Close();
		}
		else
		{
			if(strengthenRate != null)
			{
				strengthenRate.Clear();
				strengthenRate = null;
			}
		}
	}
	
	/// <summary>
	/// Gets or sets the strengthen rate.
	/// </summary>
	/// <value>
	/// The strengthen rate.
	/// </value>
	public List<StrengthenRate> StrengthenRate
	{
		get
		{
			return this.strengthenRate;
		}
		set
		{
			this.strengthenRate = value;
		}
	}
	
	#region 装备评分相关处理
	/// <summary>
	/// Rebuilds the factor map from the local table; each record is a byte index, a float factor
	/// and a string that is read and dropped.
	/// </summary>
	public void InitEquipScoreFactor()
	{
		dicEquipScoreFactor = new Dictionary<int, float>();
		FileIO rate = new FileIO("d","ti_shuxing_xishu.dat", true);
		if( rate.CheckFile() )
		{
			short len = rate.GetShort();
			for(int i=0; i<len; i++)
			{
				byte index = rate.GetByte();
				float scoreFactor = rate.GetFloat();
				rate.GetString();
				// The byte is mapped through PackageManager.iEnumAttr to get the key;
				// Dictionary.Add throws if two records map to the same key.
				dicEquipScoreFactor.Add(PackageManager.iEnumAttr[index],scoreFactor);
			}
		}
		rate.Close();
	}
	
	/// <summary>
	/// 计算单个装备的分数
	/// </summary>
	/// <param name='p'>
	/// P.
	/// </param>
	public int CalCulateEquipScore(Props p)
	{
		// Loads the factors the first time they are needed, or again if the map is empty.
		if(dicEquipScoreFactor == null || dicEquipScoreFactor.Count <= 0)
		{
			InitEquipScoreFactor();
		}
		if(p == null)
			return 0;
		int iSum = 0;
		int iAttrSocre = 0;
		// Each stat is multiplied by its factor and floored on its own before adding. Example: iHp
		// 200 with factor 0.5 gives 100 and iAttack 35 with factor 1.5 gives 52, total 152.
		iSum += (int)Mathf.Floor(p.iHp*dicEquipScoreFactor[PackageManager.iEnumAttr[3]]);
		iSum += (int)Mathf.Floor(p.iHpAdd*dicEquipScoreFactor[PackageManager.iEnumAttr[5]]);
		iSum += (int)Mathf.Floor(p.iMp*dicEquipScoreFactor[PackageManager.iEnumAttr[4]]);
		iSum += (int)Mathf.Floor(p.iMpAdd*dicEquipScoreFactor[PackageManager.iEnumAttr[6]]);
		iSum += (int)Mathf.Floor(p.iAttack*dicEquipScoreFactor[PackageManager.iEnumAttr[7]]);
		iSum += (int)Mathf.Floor(p.iDefense*dicEquipScoreFactor[PackageManager.iEnumAttr[8]]);
		iSum += (int)Mathf.Floor(p.iCrit*dicEquipScoreFactor[PackageManager.iEnumAttr[14]]);
		iSum += (int)Mathf.Floor(p.iDodge*dicEquipScoreFactor[PackageManager.iEnumAttr[13]]);
		iSum += (int)Mathf.Floor(p.iPoFang*dicEquipScoreFactor[PackageManager.iEnumAttr[11]]);
		iSum += (int)Mathf.Floor(p.iHit*dicEquipScoreFactor[PackageManager.iEnumAttr[12]]);
		
		// This part is zero and adds nothing to the sum.
		iAttrSocre = 0;
		
		return iSum + iAttrSocre;
	}
	
	/// <summary>
	/// 计算装备总分数
	/// </summary>
	public void CalCulateEquipTotalScore()
	{
		int iEquipScore = 0;
		// Adds every worn slot's score, including empty slots, and stores the total on the player.
		for(int i=0; i<DressEquipment.Length; i++)
		{
			iEquipScore += CalCulateEquipScore(DressEquipment[i]);
		}
		PlayerManager.player.iEuqipTotalScore = iEquipScore;
	}
	
	/// <summary>
	/// Uses the same factor map on the player's stats; null gives 0 and every key is checked first,
	/// so missing factors are skipped.
	/// </summary>
	public int CalCulatePlayerZhanLi(Player player)
	{
		if(player == null)
			return 0;
		
		if(dicEquipScoreFactor == null || dicEquipScoreFactor.Count <= 0)
		{
			InitEquipScoreFactor();
		}
		if(dicEquipScoreFactor == null)
			return 0;
		
		int iSum = 0;
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[3]))
			iSum += (int)Mathf.Floor(player.iMaxHP*dicEquipScoreFactor[PackageManager.iEnumAttr[3]]);
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[5]))
			iSum += (int)Mathf.Floor(player.iRecoveryHP*dicEquipScoreFactor[PackageManager.iEnumAttr[5]]);
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[4]))
			iSum += (int)Mathf.Floor(player.iMaxMP*dicEquipScoreFactor[PackageManager.iEnumAttr[4]]);
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[6]))
			iSum += (int)Mathf.Floor(player.iRecoveryMP*dicEquipScoreFactor[PackageManager.iEnumAttr[6]]);
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[7]))
			iSum += (int)Mathf.Floor(player.iAttack*dicEquipScoreFactor[PackageManager.iEnumAttr[7]]);
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[8]))
			iSum += (int)Mathf.Floor(player.iDefense*dicEquipScoreFactor[PackageManager.iEnumAttr[8]]);
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[14]))
			iSum += (int)Mathf.Floor(player.iCrit*dicEquipScoreFactor[PackageManager.iEnumAttr[14]]);
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[13]))
			iSum += (int)Mathf.Floor(player.iDodge*dicEquipScoreFactor[PackageManager.iEnumAttr[13]]);
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[11]))
			iSum += (int)Mathf.Floor(player.iPoFang*dicEquipScoreFactor[PackageManager.iEnumAttr[11]]);
		if(dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[12]))
			iSum += (int)Mathf.Floor(player.iHit*dicEquipScoreFactor[PackageManager.iEnumAttr[12]]);
		
		return iSum;
	}

	/// <summary>
	/// 计算装备总强化
	/// </summary>
	public int CalCulateEquipTotalStreng(bool isNeedUpdageEffect)
	{
		int iSum = 0;
		// Only worn slots with a positive id count. Example: levels 5, 3 and 0 give 8.
		for(int i=0; i<DressEquipment.Length; i++)
		{
			if(DressEquipment[i] != null && DressEquipment[i].id > 0)
			{
				iSum += DressEquipment[i].iCurStrengthen;
			}
		}
		if(isNeedUpdageEffect)
		{
			// The sum is cast to a byte for the visual, so values over 255 wrap around.
			PlayerManager.playerState.ModifyExtraVisual(ExtraVisual.EStrengthen,(byte)iSum);
		}
		return iSum;
	}
	#endregion
	
	#region 与角色关系的判断
	public bool IsFitGeneralType(int[] Types)
	{
		// A null list means no restriction; an empty list matches nothing and returns false. The
		// match is against the main general card's iSecondType.
		if(Types == null)	//没有类型限制的物品
			return true;
		else
		{
			for(int i=0;i<Types.Length;i++)
			{
				if(Types[i] == Control.generalManager.MainGeneralCard.iSecondType)
					return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same rule as IsFitGeneralType but compared with the main general card's iPropsId.
	/// </summary>
	public bool IsFitGeneralID(int[] IDs)
	{
		if(IDs == null)
			return true;
		else
		{
			for(int i=0;i<IDs.Length;i++)
			{
				if(IDs[i] == Control.generalManager.MainGeneralCard.iPropsId)
					return true;
			}
		}
		return false;
	}
	#endregion
	
	/// <summary>
	/// 装备操作请求处理
	/// </summary>
	public void HandleChangeEquip()
	{
		// Checks general fit, then level, before anything is sent; each failure shows its tip and
		// stops.
		bool isFitID = IsFitGeneralID(Control.packageManager.SelectProps.aFitGeneralIDs);
		bool isFitType = IsFitGeneralType(Control.packageManager.SelectProps.aGeneralTypes);
		if(!isFitID || !isFitType)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"武将类型不符，无法装备！",false));
			return;
		}
		if(Control.packageManager.SelectProps.iLevel > PlayerManager.player.iLevel)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"等级不足，无法装备！",false));
			return;
		}
        // Items with bind value iEnumBinDing[1] first open a question dialog; otherwise the
        // request is sent at once with the item's position and package slot.
        if (Control.packageManager.SelectProps.iBinDing == PackageManager.iEnumBinDing[1])
        {
           BindingQuestion bindquestion = new BindingQuestion();//对话题目操作类
           QuestionGUI qg = new QuestionGUI("装备后将绑定该装备？", bindquestion);//直接创建对话辅助类
           Control.guiManager.OpenGUI(qg);
        }       
		else
        {
            Control.equipmentManager.ChangeEquipment(true, Control.packageManager.SelectProps.iPosition, Control.packageManager.SelectProps.iWeiZhi, null);
		}
	}
	
	/// <summary>
	/// 坐骑时装操作请求处理
	/// </summary>
	public void HandleChangeFashionDress()
	{
		// Same checks as HandleChangeEquip, for fashion items.
		bool isFitID = IsFitGeneralID(Control.packageManager.SelectProps.aFitGeneralIDs);
		bool isFitType = IsFitGeneralType(Control.packageManager.SelectProps.aGeneralTypes);
		if(!isFitID || !isFitType)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"武将类型不符，无法装备！",false));
			return;
		}
		if(Control.packageManager.SelectProps.iLevel > PlayerManager.player.iLevel)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"等级不足，无法装备！",false));
			return;
		}
		
        if (Control.packageManager.SelectProps.iBinDing == PackageManager.iEnumBinDing[1])
        {
            FashionDressBindingQuestion bindquestion = new FashionDressBindingQuestion();//对话题目操作类
            QuestionGUI qg = new QuestionGUI("装备后将绑定该时装？", bindquestion);//直接创建对话辅助类
            Control.guiManager.OpenGUI(qg);
        }
		else
        {
            // The item's iSecondType is sent as the fashion type byte.
            Control.equipmentManager.ChangeFashionDress(true, (byte)Control.packageManager.SelectProps.iSecondType, Control.packageManager.SelectProps.iWeiZhi, null);
		}
	}
	
	/// <summary>
	/// 时装合成
	/// </summary>
	/// <param name='isReq'>
	/// Is req.
	/// </param>
	/// <param name='guid1'>
	/// Guid1.
	/// </param>
	/// <param name='guid2'>
	/// Guid2.
	/// </param>
	/// <param name='guid3'>
	/// Guid3.
	/// </param>
	/// <param name='reMsg'>
	/// Re message.
	/// </param>
	public void LevelUpFashionDress(bool isReq, long guid1, long guid2, long guid3, Message reMsg = null)
	{
		// Request side: the three guids in order.
		if(isReq)
		{
			Message msg = new Message( (short)1114 );
			msg.PutLong(guid1);
			msg.PutLong(guid2);
			msg.PutLong(guid3);
			msg.Send();
			MessageHandler.EnableSendingStatus(11114);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			
			// The compose GUI is looked up once for all result codes, but only the success branch
			// uses it.
			FullScreenGUI fullScreengui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			FashionComposeGUI equipGUI = null;
			if(fullScreengui != null)
				equipGUI = (FashionComposeGUI)fullScreengui.GetGUIByID(GUIDef.GUI_FashionComposeGUI);
			
			switch(opState)
			{				
			case 0:
				
				//已经使用过的物品
				long useguid = reMsg.GetLong();
				long useguid2 = reMsg.GetLong();
				long useguid3 = reMsg.GetLong();
				// The three used guids are read before the new fashion's fields to keep the reply
				// aligned.
				Props newFashion = new Props();
				newFashion.id = reMsg.GetLong();
				newFashion.iPropsId = reMsg.GetInt();
				newFashion.strName = reMsg.GetString();
				newFashion.strPictureName = reMsg.GetString();
				newFashion.iQuality = reMsg.GetByte();
				if(equipGUI != null)
				{
					equipGUI.UpdateToShow(newFashion);
					equipGUI.FlyTips(newFashion);
				}
				//装备和锻造背包发生变化
				if(fullScreengui != null && fullScreengui.GetPackageGUI() != null)
				{
					// The package view is rebuilt for iEnumPackage[1] after a successful compose.
					fullScreengui.GetPackageGUI().InitToShow(PackageManager.iEnumPackage[1], true);
				}
				
				break;
			
			case -1:
				tipsStr = "合成时装，操作失败！";
				break;
			case -2:
				tipsStr = "合成时装，服务器出错！";
				break;
			case -3:
				tipsStr = "该时装无法合成！";
				break;
			case -4:
				tipsStr = "背包已满，无法进行合成！";
				break;
			
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	/// <summary>
	/// 初始化装备洗炼所需数据
	/// </summary>
	/// <param name='isReq'>
	/// Is req.
	/// </param>
	/// <param name='reMsg'>
	/// Re message.
	/// </param>
	public void InitEquipResetData(bool isReq, Message reMsg)
	{
		if(isReq)
		{
			Message msg = new Message( (short)1110 );
			msg.Send();
			MessageHandler.EnableSendingStatus(11110);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			
			switch(opState)
			{
			case 0:
				short iNum = reMsg.GetShort();
				if(iNum > 0)
				{
					// The array gets one more slot than the count and every slot starts as an
					// empty Props. Example: count 4 gives length 5, so indexes 0 to 4 are
					// accepted.
					equipResetNeed = new Props[iNum+1];
					for(int i=0; i<equipResetNeed.Length; i++)
					{
						equipResetNeed[i] = new Props();
					}
					for(int i=0; i<iNum; i++)
					{
						byte index = reMsg.GetByte();
						int iPropsId = reMsg.GetInt();
						string name = reMsg.GetString();
						string icon = reMsg.GetString();
						byte quality = reMsg.GetByte();
						
						// Records with an index beyond the array are still fully read but not
						// stored; the owned count comes from the package at reply time.
						if(index < equipResetNeed.Length)
						{
							equipResetNeed[index].iPropsId = iPropsId;
							equipResetNeed[index].strName = name;
							equipResetNeed[index].strPictureName = icon;
							equipResetNeed[index].iQuality = quality;
							equipResetNeed[index].texPicture = Resource.GetIcon(icon,1,1);
							equipResetNeed[index].iCurStack = Control.packageManager.GetPropsNumByID(iPropsId, PackageManager.iEnumPackage[1]);
						}
					}
				}
				
				break;
			case -1:
				tipsStr = "获取装备洗炼数据，操作失败！";
				break;
			case -2:
				tipsStr = "获取装备洗炼数据，服务器出错！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	/// <summary>
	/// 装备洗炼
	/// </summary>
	/// <param name='isReq'>
	/// Is req.
	/// </param>
	/// <param name='guid'>
	/// Guid.
	/// </param>
	/// <param name='reMsg'>
	/// Re message.
	/// </param>
	public void ResetEquipmentAttr(bool isReq, long guid, Message reMsg = null)
	{
		if(isReq)
		{
			Message msg = new Message( (short)1111 );
			msg.PutLong(guid);
			msg.Send();
			MessageHandler.EnableSendingStatus(11111);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			
			switch(opState)
			{
			case 0:
				//洗炼石guid
				long req_stones = reMsg.GetLong();
				//装备guid
				long req_guid = reMsg.GetLong();
				//品质
				int iQuality = reMsg.GetByte();
				// Passing -1 for the level leaves strengthen unchanged; passing a quality sets
				// iAttrQuality and turns the bind value into iEnumBinDing[4]. The used stone is
				// then removed from iEnumPackage[1].
				ModifyEquipAttr(req_guid, reMsg, -1, iQuality);
				
				//移出洗炼石
				Control.packageManager.DeleteOnePropsByGuid(req_stones, 1, PackageManager.iEnumPackage[1]);
				
				FullScreenGUI fullGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
				if(fullGui != null)
				{
					EquipAttrResetGUI gui = (EquipAttrResetGUI)fullGui.GetGUIByID( GUIDef.GUI_EquipAttrResetGUI );
					if(gui != null)
					{
						gui.ModifyStonesNum(false);
					}
				}
				
				break;
			case -1:
				tipsStr = "装备洗炼，操作失败！";
				break;
			case -2:
				tipsStr = "装备洗炼，服务器出错！";
				break;
			case -3:
				tipsStr = "该物品无法洗炼！";
				break;
			case -4:
				tipsStr = "洗炼石不足！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	/// <summary>
	/// 请求装备分解数据
	/// </summary>
	/// <param name='isReq'>
	/// Is req.
	/// </param>
	/// <param name='guid'>
	/// Guid.
	/// </param>
	/// <param name='reMsg'>
	/// Re message.
	/// </param>
	public void InitBreakEquipmentData(bool isReq, long guid, Message reMsg)
	{
		if(isReq)
		{
			Message msg = new Message( (short)1112 );
			msg.PutLong(guid);
			msg.Send();
			MessageHandler.EnableSendingStatus(11112);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			
			switch(opState)
			{
			case 0:
				// Old data, including its icon, is freed before the new values are read.
				FreeBreakEquipData();
				
				strBreakGetName = reMsg.GetString();
				strBreakGetIcon = reMsg.GetString();
				texBreakGetIcon = Resource.GetIcon(strBreakGetIcon, 1, 1);
				iBreakGetQuality = reMsg.GetByte();
				iBreakCostGold = reMsg.GetInt();
				iBreakGetNum_Gold = reMsg.GetShort();
				iBreakCostIngot = reMsg.GetInt();
				iBreakGetNum_Ingot = reMsg.GetShort();
				break;
			case -1:
				tipsStr = "请求装备分解数据，操作失败！";
				break;
			case -2:
				tipsStr = "请求装备分解数据，服务器出错！";
				break;
			// A refusal clears the stored data and refreshes the break GUI, besides the tip.
			case -3:
				tipsStr = "该装备不可分解！";
				
				FullScreenGUI fullGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
				EquipBreakGUI gui = null;
				if(fullGui != null)
				{
					gui = (EquipBreakGUI)fullGui.GetGUIByID(GUIDef.GUI_EquipBreakGUI);
				}
				FreeBreakEquipData();
				if(gui != null)
				{
					gui.UpdateToShow();
				}
				
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	/// <summary>
	/// 装备分解
	/// </summary>
	/// <param name='isReq'>
	/// Is req.
	/// </param>
	/// <param name='guid'>
	/// Guid.
	/// </param>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='reMsg'>
	/// Re message.
	/// </param>
	public void BreakEquipment(bool isReq, long guid, int type, Message reMsg)
	{
		if(isReq)
		{
			Message msg = new Message( (short)1113 );
			msg.PutLong(guid);
			msg.PutByte((byte)type);
			msg.Send();
			MessageHandler.EnableSendingStatus(11113);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			
			FullScreenGUI fullGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			EquipBreakGUI gui = null;
			if(fullGui != null)
			{
				gui = (EquipBreakGUI)fullGui.GetGUIByID(GUIDef.GUI_EquipBreakGUI);
			}
			switch(opState)
			{
			case 0:
				long guidGet = reMsg.GetLong();
				int req_type = reMsg.GetByte();
				int req_costGold = reMsg.GetInt();
				int req_costIngot = reMsg.GetInt();
				
				// The item name is wrapped in a color tag picked by the stored quality, so this
				// relies on InitBreakEquipmentData having filled the static fields.
				string GetName = "<color="+ Utils.ColorToHex(CommonText.textColors[iBreakGetQuality]) +">"+"【"+strBreakGetName+"】"+ "</color>";
				// Type 0 reports the gold-path amount and type 1 the ingot-path amount; any other
				// type shows no reward tip.
				if(req_type == 0)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,string.Format("获得{0}X{1}",GetName, iBreakGetNum_Gold),CommonText.textColors[2],false));
				}
				else if(req_type == 1)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,string.Format("获得{0}X{1}",GetName, iBreakGetNum_Ingot),CommonText.textColors[2],false));
				}
				if(req_costGold > 0)
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -req_costGold);
					Statistics.UseCoins("[装备分解]", 1, "黄金", req_costGold);
				}
				if(req_costIngot > 0)
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -req_costIngot);
					Statistics.UseCoins("[装备分解]", 1, "金元宝", req_costIngot);
				}
				
				// The stored data is cleared only after the reward tip has used it.
				FreeBreakEquipData();
				if(gui != null)
				{
					gui.UpdateToShow();
				}
				
				//有拖出列表的请求，要释放锁定物品的请求标志
				Control.packageManager.ReleaseDragOutList();
				break;
			case -1:
				tipsStr = "装备分解，操作失败！";
				break;
			case -2:
				tipsStr = "装备分解，服务器出错！";
				break;
			case -3:
				tipsStr = "该装备不可分解！";
				FreeBreakEquipData();
				if(gui != null)
				{
					gui.UpdateToShow();
				}
				break;
			case -4:
				tipsStr = "金钱不足无法分解！";
				break;
			case -5:
				tipsStr = "包裹空间不足！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	public void FreeBreakEquipData()
	{
		strBreakGetName = null;
		// The icon is freed only when a name is stored; all numbers go back to zero.
		if(strBreakGetIcon != null)
		{
			Resource.FreeIcon(strBreakGetIcon);
			strBreakGetIcon = null;
			texBreakGetIcon = null;
		}
		
		iBreakCostGold = 0;
		iBreakCostIngot = 0;
		iBreakGetNum_Gold = 0;
		iBreakGetNum_Ingot = 0;
		iBreakGetQuality = 0;
	}
	
	/// <summary>
	/// 请求装备镀金数据
	/// </summary>
	/// <param name='isReq'>
	/// Is req.
	/// </param>
	/// <param name='iEquip'>
	/// 装备ID
	/// </param>
	/// <param name='reMsg'>
	/// Re message.
	/// </param>
	public void InitEquipGoldPlatedData(bool isReq, int iEquip, Message reMsg)
	{
		if(isReq)
		{
			Message msg = new Message( (short)1115 );
			msg.PutInt(iEquip);
			msg.Send();
			MessageHandler.EnableSendingStatus(11115);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();
			
			FullScreenGUI fullGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			EquipGoldPlatedGUI gui = null;
			if(fullGui != null)
			{
				gui = (EquipGoldPlatedGUI)fullGui.GetGUIByID(GUIDef.GUI_EquipGoldPlatedGUI);
			}
			
			switch(opState)
			{
			case 0:
				int consumeGold = reMsg.GetInt();
				int consumeIngot = reMsg.GetInt();
				Props p1 = new Props();
				
				p1.iPropsId = reMsg.GetInt();
				p1.strName = reMsg.GetString();
				p1.iCurStack = reMsg.GetInt();
				p1.strPictureName = reMsg.GetString();
				
				Props p2 = new Props();
				
				p2.iPropsId = reMsg.GetInt();
				p2.strName = reMsg.GetString();
				p2.strPictureName = reMsg.GetString();
				p2.iQuality = reMsg.GetByte();
				
				if(gui != null)
				{
					gui.SetPlatedData(consumeGold, consumeIngot, p1, p2);
				}
				break;
			case -1:
				tipsStr = "获取装备镀金数据，操作失败！";
				break;
			case -2:
				tipsStr = "获取装备镀金数据，服务器出错！";
				break;
			case -3:
				tipsStr = "该装备不可镀金！";
				break;
			case -4:
				tipsStr = "镀金系统暂未开放！";
				break;
			}
			
			// Any error tip also tells the GUI to drop its plated data; an unknown code does
			// neither.
			if(tipsStr != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
				if(gui != null)
				{
					gui.FreeData();
				}
			}
		}
	}
	
	/// <summary>
	/// 装备镀金
	/// </summary>
	/// <param name='isReq'>
	/// Is req.
	/// </param>
	/// <param name='guid'>
	/// Guid.
	/// </param>
	/// <param name='reMsg'>
	/// Re message.
	/// </param>
	public void EquipmentGoldPlated(bool isReq, long guid, Message reMsg)
	{
		if(isReq)
		{
			Message msg = new Message( (short)1116 );
			msg.PutLong(guid);
			msg.Send();
			MessageHandler.EnableSendingStatus(11116);
		}
		else
		{
			if(reMsg == null)
				return;
			
			string tipsStr = null;
			short opState = reMsg.GetShort();

			switch(opState)
			{
			case 0:
				long req_guid = reMsg.GetLong();
				int consumeGold = reMsg.GetInt();
				int consumeIngot = reMsg.GetInt();
				long guidNew = reMsg.GetLong();
				
				// Both costs are applied and logged unconditionally on success, even when zero.
				Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -consumeGold);
				Statistics.UseCoins("装备镀金", 1, "黄金", consumeGold);
				Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -consumeIngot);
				Statistics.UseCoins("装备镀金", 1, "金元宝", consumeIngot);
				
				FullScreenGUI fullGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
				if(fullGui != null)
				{
					EquipGoldPlatedGUI gui = (EquipGoldPlatedGUI)fullGui.GetGUIByID(GUIDef.GUI_EquipGoldPlatedGUI);
					if(gui != null)
					{
						gui.GoldPlatedDone(req_guid, guidNew);
					}
				}
				break;
			case -1:
				tipsStr = "装备镀金，操作失败！";
				break;
			case -2:
				tipsStr = "装备镀金，服务器出错！";
				break;
			case -3:
				tipsStr = "该装备无法镀金！";
				break;
			case -4:
				tipsStr = "需求道具不足！";
				break;
			case -5:
				tipsStr = "需求金钱不足！";
				break;
			}
			
			if(tipsStr != null)
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,tipsStr,CommonText.textColors[9],false));
		}
	}
	
	/// <summary>
	/// Looks up the guid among worn items first and then in the package; the first match takes the
	/// optional new level and quality and then reads the twelve attribute fields. If nothing
	/// matches, no attributes are read from reMsg.
	/// </summary>
	private void ModifyEquipAttr( long req_guid, Message reMsg, int iStrengthenLevel = -1, int iAttrQuality = -1)
	{
		bool isFindD = false;
		//身上装备更改属性值
		if(dressEquip != null && req_guid != -1)
		{
			//洗炼的装备guid，在身上装备处，更新显示
			for(int i=0; i<dressEquip.Length; i++)
			{
				// Worn slots are dereferenced directly, so every entry must be a Props, as
				// InitDressEquipment ensures.
				if(dressEquip[i].id == req_guid)
				{
					if(iStrengthenLevel != -1)
						dressEquip[i].iCurStrengthen = iStrengthenLevel;
					//获取洗炼后的品质
					if(iAttrQuality != -1)
					{
						dressEquip[i].iAttrQuality = iAttrQuality;
						dressEquip[i].iBinDing = PackageManager.iEnumBinDing[4];
					}
					
					//读取重置装备的属性
					dressEquip[i].iHp = reMsg.GetInt();
					dressEquip[i].iHpAdd = reMsg.GetInt();
					dressEquip[i].iMp = reMsg.GetInt();
					dressEquip[i].iMpAdd = reMsg.GetInt();
					dressEquip[i].iAttack = reMsg.GetInt();
					dressEquip[i].iDefense = reMsg.GetInt();
					dressEquip[i].fAttackInterval = reMsg.GetFloat();
					dressEquip[i].fMoveSpeed = reMsg.GetFloat();
					dressEquip[i].iPoFang = reMsg.GetInt();
					dressEquip[i].iHit = reMsg.GetInt();
					dressEquip[i].iDodge = reMsg.GetInt();
					dressEquip[i].iCrit = reMsg.GetInt();
					isFindD = true;
					break;
				}
			}
		}
		//包裹栏装备更改属性值
		if(!isFindD && PackageManager.packageProps != null && req_guid != -1)
		{
			//洗炼的装备guid，在包裹栏处，更新显示
			for(int i=0; i<PackageManager.packageProps.Length; i++)
			{
				// Same update for a package item; a quality value also sets the bind value to
				// iEnumBinDing[4].
				if(PackageManager.packageProps[i].id == req_guid)
				{
					if(iStrengthenLevel != -1)
						PackageManager.packageProps[i].iCurStrengthen = iStrengthenLevel;
					//获取洗炼后的品质
					if(iAttrQuality != -1)
					{
						PackageManager.packageProps[i].iAttrQuality = iAttrQuality;
						PackageManager.packageProps[i].iBinDing = PackageManager.iEnumBinDing[4];
					}
					//读取重置装备的属性
					PackageManager.packageProps[i].iHp = reMsg.GetInt();
					PackageManager.packageProps[i].iHpAdd = reMsg.GetInt();
					PackageManager.packageProps[i].iMp = reMsg.GetInt();
					PackageManager.packageProps[i].iMpAdd = reMsg.GetInt();
					PackageManager.packageProps[i].iAttack = reMsg.GetInt();
					PackageManager.packageProps[i].iDefense = reMsg.GetInt();
					PackageManager.packageProps[i].fAttackInterval = reMsg.GetFloat();
					PackageManager.packageProps[i].fMoveSpeed = reMsg.GetFloat();
					PackageManager.packageProps[i].iPoFang = reMsg.GetInt();
					PackageManager.packageProps[i].iHit = reMsg.GetInt();
					PackageManager.packageProps[i].iDodge = reMsg.GetInt();
					PackageManager.packageProps[i].iCrit = reMsg.GetInt();
					break;
				}
			}
		}
	}
	
    /// <summary>
    /// Returns the live array, so callers such as LevelUpEquipment change worn items through it.
    /// </summary>
    public Props[ ] DressEquipment 
	{
		get
		{
			return dressEquip;
		}
	}
	
	public Props[] FashionDress
	{
		get
		{
			return fashionDress;
		}
	}
	
	/// <summary>
	/// Clears only the worn array; the fashion array and all static data stay as they were.
	/// </summary>
	public void Reset()
	{
		if(dressEquip != null)
		{
		    dressEquip = null;
		}
	}
}
