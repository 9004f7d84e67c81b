/*
 * Keeps the client's VIP state: permission rules, daily and per-level rewards, and level
 * descriptions and costs. InitVipPermission, InitVipRewardData and GetVipReward are each called
 * twice. The first call, with isReq true, sends request 1800, 1801 or 1802 and marks sending
 * status with 11800, 11801 or 11802. The second call gets the reply: result 0 is parsed into the
 * fields, and -1, -2 and the other listed negative codes open an error tip. CheckPermisssion
 * answers from the list InitVipPermission fills, so it reports missing data until that reply is
 * parsed. Reset clears the cached data and raises both update flags so the data is fetched again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VIPManager
{
	public Control Control {
		get{return control;}
		set{control = value;}
	}

	Control control;
	
	/// <summary>
	/// Filled from the 1800 reply; CheckPermisssion's level checks and the reward flags in
	/// InitVipRewardData compare against it.
	/// </summary>
	public static int iPlayerVIPLevel;
	public static int iRechargedIngot;
	public static int iUpdateIngot;//充值金额到下一级需要更新的金额

	/// <summary>
	/// Null until a 1800 reply is parsed, and replaced wholesale by each reply; Reset sets it back
	/// to null.
	/// </summary>
	List<VIPPermission> lVipPermission;
	/// <summary>
	/// Cleared after a successful 1800 parse; set again by Reset, or by CheckPermisssion when the
	/// list is empty.
	/// </summary>
	public static bool isNeedUpdateVipPermission = true;
	
	/// <summary>
	/// Local iFlag values: 1 means the reward can be claimed, 0 means it is claimed, and 2 (level
	/// rewards only) means the player's VIP level is too low.
	/// </summary>
	public static Reward vipDailyReward;
	/// <summary>
	/// Indexed directly by VIP level, so slot 0 stays null.
	/// </summary>
	public static Reward[] aVipLevelRewards;
	public static bool isNeedUpdateVipReward = true;
	
	/// <summary>
	/// Both arrays are indexed by the VIP level read from ti_vip.dat, so slot 0 is unused.
	/// </summary>
	public static string[] aVipDes;
	public static int[] aVipCost;
	
	public VIPManager()
	{
	}
	
	public VIPManager(Control control)
	{
		this.control = control;
	}

	//1800
	public void InitVipPermission(bool isReq, Message reMsg)
	{
		// With isReq true, only the request is sent; reMsg is ignored and the reply is handled by
		// a later call with isReq false.
		if(isReq)
		{
			Message msg = new Message(1800);
			msg.Send();
			MessageHandler.EnableSendingStatus(11800);
			return;
		}

		if(reMsg == null)
		{
			return;
		}
		
		string strErr = null;
		// The Get calls must follow the server's field order exactly, because reading a field out
		// of order shifts every later value. On success the order is: byte level, int recharged,
		// int update amount, short count, then one fixed record per permission.
		short res = reMsg.GetShort();
		switch(res)
		{
		case 0:
		iPlayerVIPLevel = reMsg.GetByte();
		iRechargedIngot = reMsg.GetInt();
		iUpdateIngot = reMsg.GetInt();
		// When the amount needed for the next level is zero or negative, the recharged total is
		// used instead.
		if(iUpdateIngot <= 0)
		{
			iUpdateIngot = iRechargedIngot;
		}
		
		// A count of 0 leaves an empty list, which CheckPermisssion still treats as missing data.
		int iLength = reMsg.GetShort();
		lVipPermission = new List<VIPPermission>();
		for(int iIndex=0;iIndex<iLength;iIndex++)
		{
			VIPPermission pe = new VIPPermission();
			pe.iEnum = reMsg.GetShort();
			// Only the byte value 1 means allowed; any other value counts as not allowed.
			int iAllow = reMsg.GetByte();
			bool isAllow = false;
			if(iAllow == 1)
			{
				isAllow = true;
			}
			pe.isAllow = isAllow;
			pe.iTotalCount = reMsg.GetShort();
			pe.iLeftCount = reMsg.GetShort();
			pe.iVipLevel = reMsg.GetByte();
			pe.iPlayerLevel = reMsg.GetShort();
			pe.iMoneyType = reMsg.GetByte();
			pe.iCostMoney = reMsg.GetInt();
			
			lVipPermission.Add(pe);
		}
		
		Control.playerManager.ChangeVipShow();
		
		isNeedUpdateVipPermission = false;

		// An open VIP description window is moved to the newly received level.
		VIPDesGUI vipGUI = (VIPDesGUI)Control.guiManager.FindGUI(GUIDef.GUI_VIPDesGUI);
		if(vipGUI != null)
		{
			vipGUI.SetCurShowLevel((int)iPlayerVIPLevel);
		}
		break;
		
		case -1:
		strErr = "初始化VIP特权数据，失败！";
		break;
		
		case -2:
		strErr = "初始化VIP特权数据，服务器错误！";
		break;
		}
		
		// strErr is set only by the listed error codes, so any other result code ends silently.
		if(strErr != null)
		{
			Control.guiManager.OpenGUI(
			new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,strErr,CommonText.textColors[9],false));
		}
	}
	
	//1801
	public void InitVipRewardData(bool isReq, Message reMsg)
	{
		// Same two-phase pattern as InitVipPermission, but for reward data.
		if(isReq)
		{
			Message msg = new Message(1801);
			msg.Send();
			MessageHandler.EnableSendingStatus(11801);
			return;
		}
		if(reMsg == null)
		{
			return;
		}
		
		string strErr = null;
		short res = reMsg.GetShort();
		switch(res)
		{
		case 0:
			// The daily-reward block follows only when this count is positive; at 0,
			// vipDailyReward keeps whatever it held before.
			int iLength = reMsg.GetShort();
			if(iLength > 0)
			{
				vipDailyReward = new Reward();
				
				// The server flag is inverted: server 0 becomes local 1 and turns on the jiangli
				// twinkler, and any other value becomes local 0.
				int iFlag = reMsg.GetByte();
				if(iFlag == 0)
				{
					vipDailyReward.iFlag = 1;
					Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli,true,1);
				}
				else
				{
					vipDailyReward.iFlag = 0;
				}
				
				// Each money entry is a (type byte, int value) pair applied with SetValue.
				int iMoneyLength = reMsg.GetShort();
				for(int iIndex=0;iIndex<iMoneyLength;iIndex++)
				{
					byte type = reMsg.GetByte();
					int iValue = reMsg.GetInt();
					
					vipDailyReward.SetValue(type,iValue);
				}
				
				int iPropLength = reMsg.GetShort();
				if(iPropLength > 0)
				{
					// The props array is allocated only when the count is positive; otherwise
					// aAwardProps keeps the Reward default.
					vipDailyReward.aAwardProps = new Reward.Prop[iPropLength];
					for(int iIndex=0;iIndex<iPropLength;iIndex++)
					{
						vipDailyReward.aAwardProps[iIndex] = new Reward.Prop();
						vipDailyReward.aAwardProps[iIndex].iPropsId = reMsg.GetInt();
						vipDailyReward.aAwardProps[iIndex].strName = reMsg.GetString();
						vipDailyReward.aAwardProps[iIndex].iQuality = reMsg.GetByte();
						vipDailyReward.aAwardProps[iIndex].strIcon = reMsg.GetString();
						// The icon texture is loaded right away from the icon name just read.
						vipDailyReward.aAwardProps[iIndex].texIcon = Resource.GetIcon(vipDailyReward.aAwardProps[iIndex].strIcon,1,1);
						vipDailyReward.aAwardProps[iIndex].iNum = reMsg.GetShort();
					}
				}
			}
			
			int iOtherLength = reMsg.GetShort();
			// With no level rewards the method returns here, so isNeedUpdateVipReward stays true.
			if(iOtherLength <= 0)
			{
				return;
			}
			// The array is sized count+1 so it can be indexed by level. For example, 10 rewards
			// for levels 1 to 10 give length 11. Each level sent must be at most iOtherLength.
			aVipLevelRewards = new Reward[iOtherLength+1];//VIP等级是从1开始的，不从0开始
			for(int iIndex=0;iIndex<iOtherLength;iIndex++)
			{
				Reward aReward = new Reward();
				aReward.iVipLevel = reMsg.GetByte();
				int iFlag = reMsg.GetByte();
				if(iFlag == 0)
				{
					// A reward above the player's current VIP level gets flag 2. A reward at or
					// below it gets 1 and lights the twinkler.
					if(iPlayerVIPLevel < aReward.iVipLevel)
					{
						aReward.iFlag = 2;
					}
					else
					{
						aReward.iFlag =1;
						Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli,true,1);
					}
				}
				else
				{
					aReward.iFlag = 0;
				}
				
				int iMoneyLength = reMsg.GetShort();
				for(int iIndex2=0;iIndex2<iMoneyLength;iIndex2++)
				{
					byte type = reMsg.GetByte();
					int iValue = reMsg.GetInt();
					
					aReward.SetValue(type,iValue);
				}
				int iPropLength = reMsg.GetShort();
				if(iPropLength > 0)
				{
					aReward.aAwardProps = new Reward.Prop[iPropLength];
					for(int iIndex2=0;iIndex2<iPropLength;iIndex2++)
					{
						aReward.aAwardProps[iIndex2] = new Reward.Prop();
						aReward.aAwardProps[iIndex2].iPropsId = reMsg.GetInt();
						aReward.aAwardProps[iIndex2].strName = reMsg.GetString();
						aReward.aAwardProps[iIndex2].iQuality = reMsg.GetByte();
						aReward.aAwardProps[iIndex2].strIcon = reMsg.GetString();
						aReward.aAwardProps[iIndex2].texIcon = Resource.GetIcon(aReward.aAwardProps[iIndex2].strIcon,1,1);
						aReward.aAwardProps[iIndex2].iNum = reMsg.GetShort();
					}
				}
				
				// A level sent twice overwrites the earlier entry.
				aVipLevelRewards[aReward.iVipLevel] = aReward;
			}
			
			isNeedUpdateVipReward = false;
			break;
			
			case -1:
			strErr = "初始VIP奖励数据，失败！";
			break;
			
			case -2:
			strErr = "初始VIP奖励数据，服务器出错！";
			break;
		}
		
		if(strErr != null)
		{
			Control.guiManager.OpenGUI(
			new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,strErr,CommonText.textColors[9],false));
		}
	}
	
	//1802 查看领取的是哪种vip奖励 0为每日，其他为等级奖励
	public void GetVipReward(bool isReq, int type, Message reMsg)
	{
		// type 0 requests the daily reward; any other value is the VIP level whose reward is
		// claimed, sent as one byte.
		if(isReq)
		{
			Message msg = new Message(1802);
			msg.PutByte((byte)type);
			msg.Send();
			MessageHandler.EnableSendingStatus(11802);
			return;
		}
		
		if(reMsg == null)
		{
			return;
		}

		string strErr = null;
		short res = reMsg.GetShort();
		// The reply echoes the type right after the result and before the switch, so the -4 branch
		// can use it too.
		int type_ = reMsg.GetByte();
		switch(res)
		{
		case 0:
			if(type_ == 0)
			{
				if(vipDailyReward != null)
				{
					vipDailyReward.iFlag = 0;
					vipDailyReward.AddValueToPlayer(MoneyLogAction.Vip, "VIP每日奖励");
					string strDes = vipDailyReward.TipsForOneLine();
					ChatSystemManager.HandleLoaclMessage("获得VIP每日奖励："+strDes,ChatMessageChannel.EMSGTYPE_SYSTEM,false);
					Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli,false,1);
				}
			}
			else
			{
				if(aVipLevelRewards != null)
				{
					// The reward is found by its stored iVipLevel rather than by index, and the
					// search stops at the first match.
					for(int iIndex=0;iIndex<aVipLevelRewards.Length;iIndex++)
					{
						if(aVipLevelRewards[iIndex] != null && aVipLevelRewards[iIndex].iVipLevel == (int)type_)
						{
							aVipLevelRewards[iIndex].iFlag = 0;
							aVipLevelRewards[iIndex].AddValueToPlayer(MoneyLogAction.Vip, type_ + "级VIP奖励");
							string strDes = aVipLevelRewards[iIndex].TipsForOneLine();
							ChatSystemManager.HandleLoaclMessage(string.Format("获得{0}级VIP奖励：{1}",type_,strDes),ChatMessageChannel.EMSGTYPE_SYSTEM,false);
							Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli,false,1);
							break;
						}
					}
				}
			}
			
			// The reward main window's fly animation takes precedence; the VIP description
			// window's animation is used only when the main window is not open.
			RewardMainGUI vipGUI = (RewardMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_RewardMainGUI);
			if(vipGUI != null)
			{
				vipGUI.FlyGetReward();
			}
			else
			{
				VIPDesGUI vipGUI1 = (VIPDesGUI)Control.guiManager.FindGUI(GUIDef.GUI_VIPDesGUI);
				if(vipGUI1 != null)
				{
					vipGUI1.FlyGetRewardString();
				}
			}
			
			Control.audioManager.PlayUISound("ui/sg_yx_chenggong",false);
		break;
		case -1:
		strErr = "领取VIP奖励，失败！";
		break;
		case -2:
		strErr = "领取VIP奖励，服务器错误！";
		break;
		case -3:
		strErr = "包裹空间不足！";
		break;
		case -4:
		strErr = "该奖励已领取！";
		// "Already claimed" also clears the local flag, so the UI stops offering a reward the
		// server considers taken.
		if(type_ == 0)
		{
			if(vipDailyReward != null)
			{
				vipDailyReward.iFlag = 0;
			}
		}
		else
		{
			if(aVipLevelRewards != null)
			{
				for(int iIndex=0;iIndex<aVipLevelRewards.Length;iIndex++)
				{
					if(aVipLevelRewards[iIndex] != null && aVipLevelRewards[iIndex].iVipLevel == (int)type_)
					{
						aVipLevelRewards[iIndex].iFlag = 0;
						break;
					}
				}
			}
		}
		break;
		case -5:
		strErr = "您还不能领取该VIP等级的奖励！";
		break;
		}
		if(strErr != null)
		{
			Control.guiManager.OpenGUI(
			new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,strErr,CommonText.textColors[9],false));
		}
	}
	
	public void InitVipDes(bool isInit)
	{
		if(isInit)
		{
			// File layout: short total, then per entry byte level, int amount, int gold amount,
			// int old price and string description.
			FileIO vipIO = new FileIO("d","ti_vip.dat",true);
			if(vipIO.CheckFile())
			{
				int iTotal = vipIO.GetShort();
				aVipDes = new string[iTotal+1];//这样取的时候不用-1
				aVipCost = new int[iTotal+1];
				for(int i = 0; i < iTotal; i ++)
				{
					short iIndex = vipIO.GetByte();
					int iAmount = vipIO.GetInt();
					// The gold amount and old price are read only to keep the reader aligned.
					int iGoldAmount = vipIO.GetInt();
					int iOldPrice = vipIO.GetInt();
					string strDes = vipIO.GetString();
					
					aVipDes[(int)iIndex] = strDes;
					aVipCost[(int)iIndex] = iAmount;
				}
			}
			// Close is reached even when CheckFile fails and the arrays keep their previous
			// values.
			vipIO.Close();
		}
		else
		{
			// isInit false releases both tables.
			aVipDes = null;
			aVipCost = null;
		}
	}
	
	/// <summary>
	/// Linear search returning the first entry with this enum, or null. The list must already be
	/// filled by InitVipPermission.
	/// </summary>
	public VIPPermission GetPermissonBuyEnum(EnumPermission pm)
	{
		int iEnum = (int)pm;
		for(int iIndex=0;iIndex<lVipPermission.Count;iIndex++)
		{
			if(lVipPermission[iIndex].iEnum == iEnum)
			{
				return lVipPermission[iIndex];
			}
		}
		return null;
	}
	
	//判断某项VIP特权是否允许
	public bool CheckPermisssion(EnumPermission pm)
	{
		// Returns true only for an allowed permission. Otherwise it shows a tip or a purchase
		// question and returns false.
		int iEnum = (int)pm;
		if(lVipPermission == null || lVipPermission.Count <= 0)
		{
			Control.guiManager.OpenGUI(
			new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,
			"获取玩家VIP数据出错，请打开vip系统界面进行更新！",CommonText.textColors[9],false));
			// Raising the flag asks for the permission data to be fetched again.
			isNeedUpdateVipPermission = true;
			return false;
		}
		
		for(int iIndex=0;iIndex<lVipPermission.Count;iIndex++)
		{
			if(lVipPermission[iIndex].iEnum == iEnum)
			{
				if(lVipPermission[iIndex].isAllow)
				{
					return true;
				}
				else
				{
					// A permission that costs money opens a confirmation instead of a tip, and the
					// check still returns false.
					if(lVipPermission[iIndex].iCostMoney > 0)
					{
						//询问
						OpenQuestionGUI(lVipPermission[iIndex]);
					}
					else
					{
						string strErr = null;
						string strDes = "方可使用该功能！";
						// Permission 10006 uses a different sentence ending in the tip text.
						switch(lVipPermission[iIndex].iEnum)
						{
						case 10006:
							strDes = "可直接进行传送！";
						break;
						}
						
						// The player-level alternative is checked locally. For example, with
						// iPlayerLevel 30 and a player at level 35, the entry is flipped to
						// allowed and cached, so later checks return true at once.
						if(lVipPermission[iIndex].iPlayerLevel > 0)
						{
							if(PlayerManager.player.iLevel >= lVipPermission[iIndex].iPlayerLevel)
							{
								lVipPermission[iIndex].isAllow = true;
								return true;
							}
							else
							{
								if(lVipPermission[iIndex].iVipLevel > 0)
								{
									strErr = string.Format("角色等级达到{0}级，或者VIP等级达到{1}级，{2}",lVipPermission[iIndex].iPlayerLevel,
												lVipPermission[iIndex].iVipLevel,strDes);
								}
								else
								{
									strErr = string.Format("角色等级达到{0}级，{1}",lVipPermission[iIndex].iPlayerLevel,strDes);
								}
							}
						}
						else
						{
							if(lVipPermission[iIndex].iVipLevel > 0)
							{
								strErr = string.Format("VIP等级达到{0}级，{1}",lVipPermission[iIndex].iVipLevel,strDes);
							}
							else
							{
								// Neither threshold is positive, so the table entry cannot be
								// explained to the player.
								strErr = "读取VIP特权数据出错，填表有误！";
							}
						}
						
						Control.guiManager.OpenGUI(
						new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,strErr,CommonText.textColors[9],false));
					}
					return false;
				}
			}
		}
		
		// Reached when no entry matches the enum; the tip shows the enum number.
		Control.guiManager.OpenGUI(
		new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,string.Format("查询该功能VIP特权数据出错！({0})",iEnum),
		CommonText.textColors[9],false));
		return false;
	}
	
	/// <summary>
	/// Only permission 10020 has a question flow here; any other enum opens nothing.
	/// </summary>
	void OpenQuestionGUI(VIPPermission pm)
	{
		//如果是特殊项，使用特殊的询问处理
		switch(pm.iEnum)
		{
		case 10020:
			//开启随身仓库
			string strDes = string.Empty;
			// With money type 1, silver plus gold must cover the cost. For example, cost 100 with
			// 60 silver and 50 gold gives 110, so the prompt opens and notes that gold covers the
			// shortfall. Other money types check gold alone.
			if(pm.iMoneyType == 1)
			{
				if(PlayerManager.player.iYinPiao + PlayerManager.player.iIngot < pm.iCostMoney)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,
					string.Format("打开随身仓库需要花费{0}银元宝，当前银元宝不足！",pm.iCostMoney),
					CommonText.textColors[9],false));
					return;
				}
				if(PlayerManager.player.iYinPiao >= pm.iCostMoney)
				{
					strDes = string.Format("是否花费<color=green>{0}</color>银元宝打开随身仓库？",pm.iCostMoney);
				}
				else
				{
					strDes = string.Format("是否花费<color=green>{0}</color>银元宝打开随身仓库？\n\n（<color=red>银元宝不足的部分将用金元宝代替</color>）",pm.iCostMoney);
				}
			}
			else
			{
				if(PlayerManager.player.iIngot < pm.iCostMoney)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.Style.Click,TipsInfoGUI.ErrLevel.Fine,
					string.Format("打开随身仓库需要花费{0}金元宝，当前金元宝不足！",pm.iCostMoney),
					CommonText.textColors[9],false));
					return;
				}
				strDes = string.Format("是否花费<color=green>{0}</color>金元宝打开随身仓库？",pm.iCostMoney);
			}
		
			// OpenWareHouseQuestion is passed as the confirm action; null is passed in the next
			// argument.
			OpenWareHouseQuestion aSure = new OpenWareHouseQuestion();
			QuestionGUI aGUI = new QuestionGUI(strDes,aSure,null);
			Control.guiManager.OpenGUI(aGUI);
		break;
		
		default:
		
		break;
		}
	}

	public void ResetHpMpUseTime()
	{
		// Sets the HP and MP use permissions from the current scene type: 5 uses in the listed
		// scenes, null in the unlimited group, and 0 elsewhere.
		int curSceneType = Control.sceneManager.bigType;
		switch(curSceneType)
		{
			//普通场景
			case (int)SceneManager.sceneType.Normal:
			case (int)SceneManager.sceneType.KuaFuGo:
			case (int)SceneManager.sceneType.CopyHero:
			case (int)SceneManager.sceneType.CopyTarrise:
			case (int)SceneManager.sceneType.ZhenFa:
			case (int)SceneManager.sceneType.Tower:
			case (int)SceneManager.sceneType.CopyBusiness:
			case (int)SceneManager.sceneType.CopyBoss:
			{
				// New objects are created on each call, so earlier counts never carry over.
				int iLeftCount = 5;
				PackageManager.HP_Permission = new VIPPermission();
				PackageManager.HP_Permission.iLeftCount = iLeftCount;
				
				PackageManager.MP_Permission = new VIPPermission();
				PackageManager.MP_Permission.iLeftCount = iLeftCount;
			}
			break;
			
			//无限制场景
			case (int)SceneManager.sceneType.FactionStation:
			case (int)SceneManager.sceneType.CopyVIP:
			case (int)SceneManager.sceneType.Exp:
			case (int)SceneManager.sceneType.DrawExp:
			{
				PackageManager.HP_Permission = null;
				
				PackageManager.MP_Permission = null;
			}
			break;
			
			//不能吃药的场景
			default:
			{
				int iLeftCount = 0;
				PackageManager.HP_Permission = new VIPPermission();
				PackageManager.HP_Permission.iLeftCount = iLeftCount;
				
				PackageManager.MP_Permission = new VIPPermission();
				PackageManager.MP_Permission.iLeftCount = iLeftCount;
			}
			break;
		}
	}
	
	public void Reset()
	{
		// VIP level and ingot statics and the control reference are kept; only cached tables and
		// flags are reset.
		lVipPermission = null;
		vipDailyReward = null;
		aVipLevelRewards = null;
		isNeedUpdateVipPermission = true;
		isNeedUpdateVipReward = true;
		aVipDes = null;
		aVipCost = null;
	}
}
