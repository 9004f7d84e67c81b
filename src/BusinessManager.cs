/*
 * Client-side trading for NPC shops, the item store, the auction house, the lucky store and direct
 * player-to-player trades. Each network method has two modes: with isReq true it writes a request
 * message and sends it, and otherwise it reads the server reply in a fixed field order. After
 * reading a reply it updates the static lists, the player's currencies and any open GUI, and it
 * shows a tip for known error codes. The Handle* methods check prices, currencies and levels
 * locally and open confirmation or number-pad dialogs that lead to those requests. A player trade
 * keeps its state in the private fields: the lock methods record the gold and items on each side,
 * and ReceiveBusinessResult applies and clears them. Reset and FreeNPCandStoreSellList release the
 * cached lists and their icons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 交易管理类
/// </summary>
public class BusinessManager
{
	//---------------------------------------------------------------------
	Control control;
	
	/// <summary>
	/// '|'-separated numbers for one-key refining. The first part is a quality value and the rest
	/// are type values. SellEquipBuyOnekey creates and saves a default when this is null.
	/// </summary>
	public static string SellBuyOnekeyConfig;                                                            // 一键提炼配置
	/// <summary>
	/// Built by the success reply of RequestNPCSellList. Released by Reset, or by
	/// FreeNPCandStoreSellList when the NPC shop GUI is closed.
	/// </summary>
	public static List<Props> NPCSellList;                                                            // NPC出卖列表
	/// <summary>
	/// Filled from the NPC list reply and also locally by SoldToNPC, newest entry first and capped
	/// at iNPCGetBackCount entries.
	/// </summary>
	public static List<Props> NPCGetBackList;                                                         // NPC回购列表
	/// <summary>
	/// Within this class it is only released, in Reset.
	/// </summary>
	public static List<Props> PlayerSellList;                                                         // 拍卖出卖列表
	
	//---------------------------------------------------------------------
	private int receiveGold;                                                                            // 交易收到的黄金
	/// <summary>
	/// Gold and item guids offered by this player, recorded when the lock is sent.
	/// ReceiveBusinessResult reads them on success to delete the items and deduct the gold.
	/// </summary>
	private int selfSendGold;                                                                           // 交易发送的黄金
	/// <summary>
	/// Items offered by the other player, set by ReceiveBusinessLocking. On success only their
	/// presence matters: it flags the package for a refresh.
	/// </summary>
	private Props[] receiveProps;                                                                       // 交易收到的物品
	private long[] selfSendPropsGuid;                                                                   // 交易发送的物品
	/// <summary>
	/// The price from the last shelf request. The success reply does not carry the price, so the
	/// reply handler reads it from here.
	/// </summary>
	private int iPutOnTheShelfPrice;                                                                    // 寄售价格
	/// <summary>
	/// Upper bound on the buy-back list length that SoldToNPC enforces when it inserts locally.
	/// </summary>
	private int iNPCGetBackCount = 3;                                                                   // NPC回购数量

	public BusinessManager(Control control)
	{
		this.control = control;
	}
		
	/// <summary>
	/// With this constructor, Control must be assigned through the property before any method runs,
	/// because every reply handler reaches managers and GUIs through it.
	/// </summary>
	public BusinessManager()
	{
	}

	public Control Control
	{
		get
		{
			return control;
		}
		set
		{
			control = value;
		}
	}
	
	//---------------------------------------------------
	/// <summary>
	///	获取NPC出卖列表
	/// </summary>
	public void RequestNPCSellList(bool isReq, int npcID, Message reMsg)
	{
		// Request mode sends only the NPC id. Reply mode parses both the sell list and the
		// buy-back list from the same message.
		if (isReq)
		{
			Message sendMsg = new Message(3400);
			sendMsg.PutInt(npcID);
			sendMsg.Send();
				
			MessageHandler.EnableSendingStatus(13400);
		}
		else if (reMsg != null)
		{
			string strTips = null;
			
			// The result code always comes first. Only code 0 carries list data, so the other
			// cases read nothing more.
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			case 0:
				// Stored in the static CurSellNPCID, which stays -1 until the first successful
				// reply.
				CurSellNPCID = reMsg.GetInt();
				short iNPCSellNum = reMsg.GetShort();
				// A new list replaces the old one only when the count is positive. With a count of
				// zero a tip is shown and NPCSellList keeps its previous contents.
				if (iNPCSellNum > 0)
				{
					NPCSellList = new List<Props>();
					for (int i = 0; i < iNPCSellNum; i++)
					{
						Props propsNPCSell = new Props();
						propsNPCSell.iFromWhere = EnumFromWhere.NPCSellList;
						
						// Every field must be read in exactly this order and width (int, int,
						// string, string, byte, short…), or every later item and the buy-back
						// section will be read out of step.
						propsNPCSell.BizAttr.iBianHao = reMsg.GetInt();
						propsNPCSell.iPropsId = reMsg.GetInt();
						propsNPCSell.strPictureName = reMsg.GetString();
						propsNPCSell.strName = reMsg.GetString();
						propsNPCSell.iQuality = reMsg.GetByte();
						propsNPCSell.iLevel = reMsg.GetShort();
						propsNPCSell.BizAttr.iPerNum = reMsg.GetShort();
						propsNPCSell.iMaxStack = reMsg.GetShort();
						
						propsNPCSell.BizAttr.iNeedVipLevel = reMsg.GetByte();
						propsNPCSell.BizAttr.iMinPlayerLevel = reMsg.GetShort();
						propsNPCSell.BizAttr.iMaxPlayerLevel = reMsg.GetShort();
						propsNPCSell.BizAttr.iNeedOfficerLevel = reMsg.GetShort();

						propsNPCSell.BizAttr.iMoneyType = reMsg.GetByte();
						propsNPCSell.BizAttr.iBuyPrice = reMsg.GetInt();
						
						propsNPCSell.BizAttr.iTicketID = reMsg.GetInt();
						propsNPCSell.BizAttr.iTicketPrice = reMsg.GetInt();
						propsNPCSell.BizAttr.strTicketName = reMsg.GetString();
						propsNPCSell.BizAttr.strTicketIcon = reMsg.GetString();						
						
						// Each fitting general is sent as an id followed by a name, so the two
						// arrays are filled side by side at the same index.
						short iFitGeneralNum = reMsg.GetShort();
						if (iFitGeneralNum > 0)
						{
							propsNPCSell.aFitGeneralIDs = new int[iFitGeneralNum];
							propsNPCSell.aFitGeneralNames = new string[iFitGeneralNum];
							for (int j = 0; j < iFitGeneralNum; j++)
							{
								propsNPCSell.aFitGeneralIDs[j] = reMsg.GetInt();
								propsNPCSell.aFitGeneralNames[j] = reMsg.GetString();								
							}
						}
						
						// The count is read as a short and stored in an int. A count of zero
						// leaves aGeneralTypes null instead of an empty array.
						int iGeneralTypesNum = reMsg.GetShort();
						if (iGeneralTypesNum > 0)
						{
							propsNPCSell.aGeneralTypes = new int[iGeneralTypesNum];
							for (int j = 0; j < iGeneralTypesNum; j++)
							{
								propsNPCSell.aGeneralTypes[j] = reMsg.GetShort();
							}
						}
						else
						{
							propsNPCSell.aGeneralTypes = null;
						}
						
						// Runs after all fields are filled, so CheckPropsCanBeUse sees the
						// complete item.
						propsNPCSell.isCanBeUse = Control.packageManager.CheckPropsCanBeUse(propsNPCSell);
						NPCSellList.Add(propsNPCSell);
					}

				}
				else
				{
					TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 1, "NPC出售列表为空！", false);
					Control.guiManager.OpenGUI(tipsGUI);
				}
				
				// The buy-back section follows the sell section even when the sell count was zero.
				// NPCGetBackList is cleared first, so a zero count leaves it null.
				int iNPCGetBackNum = 0;
				NPCGetBackList = null;
				iNPCGetBackNum = reMsg.GetShort();
				if (iNPCGetBackNum > 0)
				{
					NPCGetBackList = new List<Props>();
					for (int i = 0; i < iNPCGetBackNum; i++)
					{
						Props propsNPCGetBack = new Props();

						propsNPCGetBack.id = (long)reMsg.GetLong();
						propsNPCGetBack.iPropsId = reMsg.GetInt();
						propsNPCGetBack.strPictureName = reMsg.GetString();
						propsNPCGetBack.strName = reMsg.GetString();
						propsNPCGetBack.iQuality = reMsg.GetByte();
						propsNPCGetBack.iCurStrengthen = reMsg.GetByte();
						propsNPCGetBack.iLevel = reMsg.GetShort();
						propsNPCGetBack.BizAttr.iPerNum = reMsg.GetShort();

						// The message carries no money-type byte for buy-back entries, so the type
						// is fixed here to the iEnumMoney[1] entry, the same one SoldToNPC uses
						// for local buy-back items.
						propsNPCGetBack.BizAttr.iMoneyType = PackageManager.iEnumMoney[1];// 回购 只能卖 黄金
						propsNPCGetBack.BizAttr.iBuyPrice = reMsg.GetInt();

						short iFitGeneralNum = reMsg.GetShort();
						if (iFitGeneralNum > 0)
						{
							propsNPCGetBack.aFitGeneralIDs = new int[iFitGeneralNum];
							propsNPCGetBack.aFitGeneralNames = new string[iFitGeneralNum];
							for (int j = 0; j < iFitGeneralNum; j++)
							{
								propsNPCGetBack.aFitGeneralIDs[j] = reMsg.GetInt();
								propsNPCGetBack.aFitGeneralNames[j] = reMsg.GetString();
							}
						}
						
						int iGeneralTypesNum = reMsg.GetShort();
						if (iGeneralTypesNum > 0)
						{
							propsNPCGetBack.aGeneralTypes = new int[iGeneralTypesNum];
							for (int j = 0; j < iGeneralTypesNum; j++)
							{
								propsNPCGetBack.aGeneralTypes[j] = reMsg.GetShort();
							}
						}
						else
						{
							propsNPCGetBack.aGeneralTypes = null;
						}
							
						propsNPCGetBack.isCanBeUse = Control.packageManager.CheckPropsCanBeUse(propsNPCGetBack);
						NPCGetBackList.Add(propsNPCGetBack);
					}

				}

				// The shop GUI is refreshed only if it is open. Otherwise the lists wait until the
				// GUI reads them.
				if ( Control.guiManager.FindGUI(GUIDef.GUI_NPCBusinessGUI) != null )
					((NPCBusinessGUI)Control.guiManager.FindGUI(GUIDef.GUI_NPCBusinessGUI)).SetNPCSellList();
				break;
			case -1:
				strTips = "获取NPC出售列表，操作失败！";
				break;
			case -2:
				strTips = "获取NPC出售列表，服务器出错！";
				break;
			case -3:
				strTips = "NPC出售列表为空！";
				// Code -3 clears only the sell list. NPCGetBackList is left untouched, and the
				// open GUI is still refreshed.
				NPCSellList = null;
				
				if (Control.guiManager.FindGUI(GUIDef.GUI_NPCBusinessGUI) != null)
					((NPCBusinessGUI)Control.guiManager.FindGUI(GUIDef.GUI_NPCBusinessGUI)).SetNPCSellList();
				break;
			}
			
			// Only codes that set strTips produce a popup. Codes not listed in the switch are
			// ignored silently.
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
		
	/// <summary>
	/// 向NPC购买物品
	/// </summary>
	/// <param name="guid"> 和需要发送到服务器的物品的（唯一）身份有关 </param>
	/// <param name="reMsg"> 用于向控制器返回数据</param>
	public void BuyFromNPC(bool isReq, int iBianHao, int iFenShu, long guid, Message reMsg = null)
	{
		// The request carries the catalogue number, the bundle count narrowed to short, and an
		// item guid. HandleBuyFromNPCAndStore prepares these values through its confirmation
		// dialog.
		if (isReq)
		{
			Message sendMsg = new Message(3401);
			sendMsg.PutInt(iBianHao);
			sendMsg.PutShort((short)iFenShu);
			sendMsg.PutLong(guid);
			sendMsg.Send();
				
			MessageHandler.EnableSendingStatus(13401);
		}
		else if (reMsg != null)
		{
			string strTips = null;
			
			// All reply fields are read before the switch, so the server must send the full layout
			// even for error codes.
			short iCode = reMsg.GetShort();
			int iErrorCode = reMsg.GetInt();
			short iOldStack = reMsg.GetShort();
			long gotGuid = reMsg.GetLong();
			int gotPropsId = reMsg.GetInt();
			int iPerNum = reMsg.GetShort();
			
			int iMoneyType = reMsg.GetByte();
			int iCost = reMsg.GetInt();

			int iJinYuanBao = reMsg.GetInt();
	
			// 代币使用
			int npcTicketCount = reMsg.GetInt();
			int npcTicketLeftValue = reMsg.GetInt();

			NPCBusinessGUI npcBusinessGUI = (NPCBusinessGUI)Control.guiManager.FindGUI(GUIDef.GUI_NPCBusinessGUI);
			
			switch (iCode)
			{
			case 0:
				// The currency is deducted by comparing the reply's money type with the iEnumMoney
				// slots 1 to 6. Slots 1–3 go through AddOrReducePlayerValue, while points, guild
				// contribution and iShengWang are decremented directly on their objects.
				if (iMoneyType == PackageManager.iEnumMoney[1])
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -iCost);
				}
				else if (iMoneyType == PackageManager.iEnumMoney[2])
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iCost);
				}
				else if (iMoneyType == PackageManager.iEnumMoney[3])
				{
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -iCost);
				}
				else if (iMoneyType == PackageManager.iEnumMoney[4])
				{
					PlayerManager.player.iAthleticsPoints -= iCost;
				}
				else if (iMoneyType == PackageManager.iEnumMoney[5])
				{
					GuildManager.PlayerGuild.playerContribution -= iCost;
				}
                else if (iMoneyType == PackageManager.iEnumMoney[6])
                {
                    PlayerManager.player.iShengWang -= iCost;
                }
				// A separate JinYuanBao amount from the reply is deducted on top of the main cost.
				if (iJinYuanBao > 0)
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iJinYuanBao);

				//金钱统计
                if (iJinYuanBao > 0)
                    Statistics.UseCoins("[NPC商店]" + Control.packageManager.SelectProps.strName,iPerNum,"金元宝",iCost);

				// The range check keeps iMoneyType a valid index into strEnumMoney before the
				// statistics call. Both statistics calls take the item name from SelectProps, so
				// that selection must still be the purchased item when the reply arrives.
				if (iCost > 0 && iMoneyType >= 0 && iMoneyType < PackageManager.strEnumMoney.Length)
				Statistics.UseCoins("[NPC商店]" + Control.packageManager.SelectProps.strName, iPerNum, PackageManager.strEnumMoney[iMoneyType], iCost);

				// 代币使用统计
				if (npcTicketCount > 0 && Control.packageManager.SelectProps != null && Control.packageManager.SelectProps.BizAttr != null)
				{
					Statistics.UseItem("[NPC商店代币购买]" + Control.packageManager.SelectProps.BizAttr.strTicketName, npcTicketLeftValue);
				}
					
				// iErrorCode -1 selects flying-text variant 3. Any other value uses variant 1 with
				// the stack count from before the purchase.
				if (npcBusinessGUI != null )
				{
					if (iErrorCode == -1)
					{
						npcBusinessGUI.RemoveAndFlyString(3, 1);
					}
					else
					{
						npcBusinessGUI.RemoveAndFlyString(1, iOldStack);
					}
				}
				break;
			case -1:
				strTips = "购买物品，操作失败！";
				break;
			case -2:
				strTips = "购买物品，服务器出错！";
				break;
			case -3:
				strTips = "购买物品不存在！";
				if (npcBusinessGUI != null )
				{
					npcBusinessGUI.RemoveAndFlyString(4, 1);
				}
				break;
			case -4:
				strTips = "回购物品不存在！";
				if (npcBusinessGUI != null )
				{
					npcBusinessGUI.RemoveAndFlyString(4, 1);
				}
				break;
			case -5:
				// The currency-shortage message is chosen from the selected item's money type, not
				// from the reply. For iEnumMoney[2] and [3], HandleIngotNotEnough runs instead of
				// a tip.
				if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[1])
				{
					strTips = "黄金数量不足，无法购买！";
				}
				else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[2])
				{
					Control.playerManager.HandleIngotNotEnough();
				}
				else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[3])
				{
					Control.playerManager.HandleIngotNotEnough();
				}
				else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[4])
				{
					strTips = "您的竞技积分不足，无法购买！";
				}
				else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[5])
				{
					strTips = "您的剩余军团贡献值不足，无法购买！";
				}
                else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[6])
                {
                    strTips = "您的声望值不足，无法购买！";
                }
				break;
			case -6:
				strTips = "包裹已满！";
				break;
			case -7:
				strTips = "您的代币数量不足，无法购买！";
				break;
			case -8:
				strTips = "您的VIP等级未达到需求，无法购买！";
				break;
			case -9:
				strTips = "角色等级不满足要求，无法购买！";
				break;
			case -10:
				strTips = "角色官职等级不满足要求，无法购买！";
				break;
			}
			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
		
	/// <summary>
	/// 向NPC出卖物品
	/// </summary>
	/// <param name="propsGuid"> 和需要发送到服务器的物品的（唯一）身份有关 </param>
	/// <param name="reMsg"> 用于向控制器返回数据</param>
	public void SoldToNPC(bool isReq, long propsGuid, EnumFromWhere iFromWhere, Message reMsg)
	{
		if (isReq)
		{
			// The request carries the item guid and its source location as a byte, so the server
			// can find the item in the right container.
			Message sendMsg = new Message(3402);
			sendMsg.PutLong(propsGuid);
			sendMsg.PutByte((byte)iFromWhere);
			sendMsg.Send();
				
			MessageHandler.EnableSendingStatus(13402);
		}
		else if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			int iFromWhereReceive = reMsg.GetByte();
			long guidReceive = reMsg.GetLong();
			// This value is added to Huangjin below and shown as the amount of gold gained.
			int iMoneyType = reMsg.GetInt();
			
			NPCBusinessGUI npcBusinessGUI = (NPCBusinessGUI)Control.guiManager.FindGUI(GUIDef.GUI_NPCBusinessGUI);
			FullScreenGUI fullScreenGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
			
			switch (iCode)
			{
			case 0:
				Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, iMoneyType);
				// 当玩家装备&武将碎&道具&材料&消耗品 -> 放入回购列表中
				if (iFromWhereReceive <= 2)
				{
					if (NPCGetBackList == null) // 先当前回购列表未初始化！ 需先临时保存
					{
						NPCGetBackList = new List<Props>();
					}
					else
					{
						// 先删除已加入的临时物品显示
						List<Props> tmpRemoveProp = new List<Props>();
						// Entries whose id is -1 are only temporary placeholders, so they are
						// dropped before a real entry goes in. They are collected first and
						// removed afterwards, because removing from a List inside its own foreach
						// throws.
						foreach (Props p in NPCGetBackList)
						{
							if (p.id == -1) // Id 为-1 时，表示临时显示出 回购物品
							{
								tmpRemoveProp.Add(p);
							}
						}
						if (tmpRemoveProp.Count > 0)
						{
							foreach (Props p in tmpRemoveProp)
							{
								NPCGetBackList.Remove(p);
							}
							tmpRemoveProp = null;
						}
					}
					
					// The sold item must be looked up here, before DeleteOnePropsByGuid at the end
					// of case 0 removes it from the package.
					Props propOldSell = Control.packageManager.FoundPropsByGuid(guidReceive, iFromWhereReceive);
					if (propOldSell != null)
					{
						Props propNPCGetBack = new Props();
						propNPCGetBack.id = propOldSell.id;
						propNPCGetBack.iPropsId = propOldSell.iPropsId;
						propNPCGetBack.strPictureName = propOldSell.strPictureName;
						propNPCGetBack.texPicture = propOldSell.texPicture;
						propNPCGetBack.strName = propOldSell.strName;
						propNPCGetBack.iQuality = propOldSell.iQuality;
						propNPCGetBack.iCurStrengthen = propOldSell.iCurStrengthen;
						propNPCGetBack.iLevel = propOldSell.iLevel;
						propNPCGetBack.BizAttr.iPerNum = propOldSell.iCurStack;

						propNPCGetBack.BizAttr.iMoneyType = PackageManager.iEnumMoney[1]; // 回购 只能卖 黄金
						// The buy-back price is the unit gold value times the sold stack. For
						// example, 15 gold per item with a stack of 4 gives 60.
						propNPCGetBack.BizAttr.iBuyPrice = propOldSell.iGold * propOldSell.iCurStack;

						// 武将碎片-有适用武将项-需要拷贝
						propNPCGetBack.aFitGeneralIDs = propOldSell.aFitGeneralIDs;
						propNPCGetBack.aFitGeneralNames = propOldSell.aFitGeneralNames;
						
						// 武将可使用武将类型-需要拷贝
						propNPCGetBack.aGeneralTypes = propOldSell.aGeneralTypes;

						propNPCGetBack.isCanBeUse = propOldSell.isCanBeUse;
						
						// 插入回购列表中
						int iCount = NPCGetBackList.Count;
						// The list is kept at iNPCGetBackCount entries: the oldest (last) entry
						// goes before the new one is put at the front. Example: with [A,B,C],
						// selling D gives [D,A,B].
						if (iCount >= iNPCGetBackCount)
						{
							//删除#iCount位置的物品
							NPCGetBackList.RemoveAt(iCount - 1);
						}
						NPCGetBackList.Insert(0, propNPCGetBack);
					}
				}
				
				// If the NPC shop GUI is open it shows the result. Otherwise, if the full-screen
				// GUI is open, a floating gold text is shown instead.
				if (npcBusinessGUI != null)
				{
					npcBusinessGUI.RemoveAndFlyString(2, 1);
				}
				else if (fullScreenGUI != null)
				{
					Graphics.AddStringReadyToFly(string.Format("获得黄金 x{0}",iMoneyType), null, new Rect(), 2, 0, CommonText.str18middleStyles[7]); 
				}

				Control.packageManager.DeleteOnePropsByGuid(guidReceive, 0, iFromWhereReceive);

				// 提取推荐物品中被玩家操作的
				Control.recommendManager.RemovePropsBuyGuid(guidReceive, 0);

				break;
			case -1:
				strTips = "出售物品，操作失败！";
				break;
			case -2:
				strTips = "出售物品，服务器出错！";
				break;
			case -3:
				strTips = "物品无法出售！";
				break;
			case -4:
				strTips = "物品不存在！";
				if (npcBusinessGUI != null)
				{
					npcBusinessGUI.RemoveAndFlyString(5, 1);
				}
				// When the server reports that the item is missing, the local copy is deleted too,
				// so the package matches the server.
				Control.packageManager.DeleteOnePropsByGuid(guidReceive, 0, iFromWhereReceive);
				break;
			case -5:
				strTips = "限时物品不可出售！";
				break;
			case -6:
				strTips = "钱袋已满！";
				break;
			}
			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}

	/// <summary>
	/// 一键提炼装备
	/// </summary>
	public void SellEquipBuyOnekey(bool isReq, Message reMsg)
	{
		if (isReq)
		{
			// On first use a default config is built and saved through Config, so the split below
			// always has input.
			if (SellBuyOnekeyConfig == null)
			{
				SellBuyOnekeyConfig = "0" + "|" + "1" + "|" + "2" + "|" + "3" + "|" + "4";
				Config.SetSellBuyOneKeyConfig(SellBuyOnekeyConfig);
			}
			
			// 出售选择物品
			string[] sArray = SellBuyOnekeyConfig.Split('|');
			// A config with fewer than two parts has no type entries, so no request is sent.
			if (sArray == null || sArray.Length <= 1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "配置信息出错，请重新设置！", false));
				return;
			}
			
			Message sendMsg = new Message(3420);
			
			byte iQuality = 0;
			// A part that does not parse leaves the value 0, both here and for each type entry
			// below.
			byte.TryParse(sArray[0], out iQuality);	
			
			// With the default "0|1|2|3|4" the quality is 0 and the count is 4, and the types 1,
			// 2, 3 and 4 follow as bytes after the count.
			short iQualityCount = (short)(sArray.Length - 1);
			byte[] iType = new byte[iQualityCount];
			
			for (int i = 0; i < iQualityCount; i++)
			{ 
				byte.TryParse(sArray[i + 1], out iType[i]);
			}
			
			sendMsg.PutByte(iQuality);
			sendMsg.PutShort(iQualityCount);

			for (int i = 0; i < iQualityCount; i++ )			
			{
				sendMsg.PutByte(iType[i]);				
			}
				
			sendMsg.Send();
			MessageHandler.EnableSendingStatus(13420);
		}
		else if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			case 0:
				// A success reply carries the gold and the iNingJing amounts, in that order. Both
				// are credited locally and reported in an ordinary-color tip.
				int tmpGold = reMsg.GetInt();
				int tmpCoal = reMsg.GetInt();

                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, tmpGold);
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.iNingJing, tmpCoal);

				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("提炼成功,获得：{0}黄金，{1}凝晶。" , tmpGold, tmpCoal), false));
				break;
			case -1:
				strTips = "一键提炼，操作执行失败！";
				break;
			case -2:
				strTips = "一键提炼，服务器出错！";
				break;
			case -3:
				strTips = "未提炼任何装备！";
				break;
			case -5:
				strTips = "凝晶已达上限！";
				break;
			case -6:
				strTips = "钱袋已满！";
				break;
			}			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
	
	// --------------------------------
	/// <summary>
	///	请求交易 - 请求与某个玩家交易物品
	/// </summary>
	public void RequestBusinessToOther(bool isReq, long otherPlayerGuid, Message reMsg)
	{
		if (isReq)
		{
			Message sendMsg = new Message(3403);
			sendMsg.PutLong(otherPlayerGuid);
			sendMsg.Send();
		}
		else if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			// A success needs no local change here. Only failures show a tip.
			case 0:
				break;
			case -1:
				strTips = "请求交易发送操作执行失败！";
				break;
			case -2:
				strTips = "请求交易发送，服务器错误！";
				break;
			case -3:
				strTips = "对方正忙！";
				break;
			}
			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
	
	/// <summary>
	///	收到交易请求 - 收到来自其他玩家的物品交易请求
	/// </summary>
	public void ReceiveBusinessFromOther(Message reMsg)
	{
		// This message is pushed by the server, so this method has no request mode.
		if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			case 0:			
				// The string from the message becomes parameter1 of a notification with id 13404,
				// which fightGUI shows to the player.
				Notification notify = new Notification(13404);

				string tmpStrFightInfo = reMsg.GetString();				
				notify.parameter1 = tmpStrFightInfo;
				
				// 添加（通知）
				Control.fightGUI.AddNotification(notify);		
				break;
			case -1:
				strTips = "收到玩家交易请求，失败！";
				break;
			case -2:
				strTips = "收到玩家交易请求，服务器错误!";
				break;
			}
			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
	
	public void AcceptOrRefuseBusiness(bool isReq, int operateType, Message reMsg)
	{
		if (isReq)
		{
			// operateType is sent as a single byte. Its values are not interpreted in this class.
			Message sendMsg = new Message(3405);
			sendMsg.PutByte((byte)operateType);
			sendMsg.Send();
		}
		else if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			case 0:
				break;
			case -1:
				strTips = "接受或决绝交易，操作失败！";
				break;
			case -2:
				strTips = "接受或决绝交易，服务器出错！";
				break;
			case -3:
				strTips = "对方正忙！";
				break;
			}
			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
	
	/// <summary>
	///	建立交易 - 或交易取消
	/// </summary>
	public void BuildBusinessSuccessOrFailed(Message reMsg)
	{
		if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			case 0:					
				// A success reply carries the partner's name and a short career value. No texture
				// is read, so the avatar is passed as null.
				string tmpRoleName = reMsg.GetString();	// ..目标角色名
				int tmpCareer = reMsg.GetShort();		// ..职业
				
				Texture2D tmpTexture = null;				// ..职业头像

				// The trade panel and a package view are opened together inside one full-screen
				// GUI.
				PlayerBusinessGUI interchangeGUI = new PlayerBusinessGUI(0, 0);
				PackageGUI packageGUI = new PackageGUI(true);
				FullScreenGUI fsGUI = new FullScreenGUI(interchangeGUI, packageGUI);

				Control.guiManager.OpenGUI(fsGUI);

				// The trade panel is reached again through the package GUI's related GUI after
				// opening, and cast back to PlayerBusinessGUI to receive the partner data.
				IGUI relationGUI = packageGUI.GetRelationGUI;
				((PlayerBusinessGUI)relationGUI).SetTargetPlayerData(tmpRoleName, tmpTexture, tmpCareer);		// .设置..目标角色信息				
				break;
			case -1:
				strTips = "建立交易，操作失败！";
				break;
			case -2:
				strTips = "建立交易，服务器出错！";
				break;
			case -3:
				strTips = "目标玩家未对您的交易请求做出响应！";
				break;
			case -4:
				strTips = "您未达到10级，不能进行交易！";
				break;
			case -5:
				strTips = "对方未达到10级，不能进行交易！";
				break;
			case -6:
				strTips = "对方拒绝与你交易！";
				break;
			}
			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
	
	/// <summary>
	/// 交易 - 交易锁定
	/// </summary>
	public void SendBusinessLocking(bool isReq, int iGold, long[] sendGuids, Message reMsg)
	{
		if (isReq)
		{
			// The offer is recorded before sending, so ReceiveBusinessResult knows what to delete
			// and deduct. A second lock overwrites the earlier offer.
			selfSendPropsGuid = sendGuids;
			selfSendGold = iGold;
			
			Message sendMsg = new Message(3407);
			
			sendMsg.PutInt(iGold);
			
			int iCountNum = 0;
			// A null guid array is sent as a count of 0. The count is narrowed to short.
			if (sendGuids == null)
			{
				sendMsg.PutShort(0);
			}
			else
			{
				iCountNum = sendGuids.Length;
				sendMsg.PutShort((short)iCountNum);
			}
			
			for (int i = 0; i < iCountNum; i++)
			{
				sendMsg.PutLong(sendGuids[i]);
			}
			sendMsg.Send();
		}
		else if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			case 0:
				// The trade panel is updated only when the package GUI is open and its related GUI
				// is the player trade GUI. SetLocking(0) marks this side, and
				// ReceiveBusinessLocking uses 1 for the other side.
				if (Control.guiManager.FindGUI(GUIDef.GUI_PackageGUI) != null)
				{	
					IGUI relationGUI = ((PackageGUI)Control.guiManager.FindGUI(GUIDef.GUI_PackageGUI)).GetRelationGUI;
					if (relationGUI != null && relationGUI.GetGUIData().id == GUIDef.GUI_PlayerBusinessGUI)
					{
						((PlayerBusinessGUI)relationGUI).SetLocking(0);					// 设置..己方交易锁定状态
					}
				}
				break;
			case -1:
				strTips = "发送交易锁定，操作失败！";
				break;
			case -2:
				strTips = "发送交易锁定，服务器出错！";
				break;
			case -3:
				strTips = "存在不可交易物品，操作失败！";
				break;
			}

			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}

	/// <summary>
	/// 交易 - 收到交易锁定
	/// </summary>
	public void ReceiveBusinessLocking(Message reMsg)
	{
		if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			case 0:
				// Replaces any earlier offer from the other side. receiveProps is cleared first,
				// so an offer with no items leaves it null.
				receiveGold = reMsg.GetInt();
				int iReceiveNum = reMsg.GetShort();
				
				receiveProps = null;
				if (iReceiveNum > 0)
				{
					receiveProps = new Props[iReceiveNum];
					for (int i = 0; i < iReceiveNum; i++)
					{
						// Only id, item id and stack are known for received items. The icon is
						// left null.
						receiveProps[i] = new Props();
						
						receiveProps[i].id = reMsg.GetLong();
						receiveProps[i].iPropsId = reMsg.GetInt();
						receiveProps[i].texPicture = null;
						receiveProps[i].iCurStack = reMsg.GetShort();
					}
				}
				
				if (Control.guiManager.FindGUI(GUIDef.GUI_PackageGUI) != null)
				{	
					IGUI relationGUI = ((PackageGUI)Control.guiManager.FindGUI(GUIDef.GUI_PackageGUI)).GetRelationGUI;
					if (relationGUI != null && relationGUI.GetGUIData().id == GUIDef.GUI_PlayerBusinessGUI)
					{
						((PlayerBusinessGUI)relationGUI).SetLocking(1);						// 设置..他方交易锁定状态
						((PlayerBusinessGUI)relationGUI).SetReciveProps(receiveProps, receiveGold);		// .设置..接收的交易物品
					}
				}
				break;
			case -1:
				strTips = "收到对方交易锁定，失败！";
				break;
			case -2:
				strTips = "收到对方交易锁定，服务器出错！";
				break;
			}

			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
		
	/// <summary>
	/// 交易 - 确定交易
	/// </summary>
	public void SendBusinessConfirm(bool isReq, Message reMsg)
	{
		if (isReq) // 确定交易
		{
			// The confirm request has no body. The server answers with -3 or -4 if one of the two
			// sides has not locked.
			Message sendMsg = new Message(3409);
			sendMsg.Send();
		}
		else if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			case 0:
				if (Control.guiManager.FindGUI(GUIDef.GUI_PackageGUI) != null)
				{	
					IGUI relationGUI = ((PackageGUI)Control.guiManager.FindGUI(GUIDef.GUI_PackageGUI)).GetRelationGUI;
					if (relationGUI != null && relationGUI.GetGUIData().id == GUIDef.GUI_PlayerBusinessGUI)
					{
						((PlayerBusinessGUI)relationGUI).SetConfirm(0);
					}
				}
				break;
			case -1:
				strTips = "确定交易操作执行失败！";
				break;
			case -2:
				strTips = "确定交易，服务器错误！";
				break;
			case -3:
				strTips = "对方未锁定！";
				break;
			case -4:
				strTips = "请先点击锁定！";
				break;
			}
			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
		
	/// <summary>
	/// 交易 - 交易结果
	/// </summary>
	public void ReceiveBusinessResult(Message reMsg)
	{
		if (reMsg != null)
		{
			string strTips = null;

			// 成功
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			// The order of steps on success: delete the items this player sent, close the trade
			// GUI, add the received gold, subtract the sent gold. Received items are not inserted
			// directly; the package is flagged for a refresh. For example, receiving 500 and
			// sending 200 nets +300 over the two calls.
			case 0:
				strTips = "交易成功！";
				// 交易操作成功，先删除，锁定发送的物品
				if (selfSendPropsGuid != null)
				{
					Control.packageManager.DeleteSomePropsByGuid(selfSendPropsGuid, null);
				}
				
				// 清除场景中打开的相关界面
				Control.guiManager.CloseGUI();
				
				// 玩家铜币相应增减
				Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, receiveGold, 1);
				Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -selfSendGold, 1);
				
				// 收到物品操作
				if (receiveProps != null)
				{
					// 设置需要更新玩家背包物品标志
					PackageManager.isNeedUpdatePackage = true;
				}
				// 清空记录
				receiveProps = null;
				// All four trade fields are reset so the next trade starts empty. Every listed
				// failure code resets them as well.
				receiveGold = 0; 
				selfSendPropsGuid = null;
				selfSendGold = 0;
				break;
			case -1:
				strTips = "交易操作失败！";
				// 清空记录
				receiveProps = null; 
				receiveGold = 0;
				selfSendPropsGuid = null;
				selfSendGold = 0;
				break;
			case -2:
				strTips = "交易,服务器出错！";
				// 清空记录
				receiveProps = null;
				receiveGold = 0;
				selfSendPropsGuid = null;
				selfSendGold = 0;
				break;
			case -3:
				strTips = "背包已满，交易失败！";
				// Codes -3, -4 and -5 close every GUI. Codes -1 and -2 leave the trade GUI open.
				Control.guiManager.CloseAllGUI();
				// 清空记录
				receiveProps = null;
				receiveGold = 0;
				selfSendPropsGuid = null;
				selfSendGold = 0;
				break;
			case -4:
				strTips = "对方包裹已满，交易失败！";
				
				// 清除场景中打开的相关界面
				Control.guiManager.CloseAllGUI();
				
				// 清空记录
				receiveProps = null;
				receiveGold = 0;
				selfSendPropsGuid = null;
				selfSendGold = 0;
				break;
			case -5:
				strTips = "对方取消交易！";
				// 清除场景中打开的相关界面
				Control.guiManager.CloseAllGUI();
				
				// 清空记录
				receiveProps = null;
				receiveGold = 0;
				selfSendPropsGuid = null;
				selfSendGold = 0;
				break;
			}
			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}
	
	/// <summary>
	/// 交易 - 放弃交易
	/// </summary>
	public void GiveUpBusiness(bool isReq, Message reMsg)
	{
		if (isReq) // 放弃交易
		{
			Message sendMsg = new Message(3411);
			sendMsg.Send();
		}
		else if (reMsg != null)
		{
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			switch (iCode)
			{
			// Only the received side is cleared here. The sent side is overwritten by the next
			// lock or cleared by ReceiveBusinessResult.
			case 0:
				receiveProps = null;
				receiveGold = 0;
				break;
			case -1:
				strTips = "放弃交易，操作失败！";
				break;
			case -2:
				strTips = "放弃交易，服务器出错！";
				break;
			case -3:
				strTips = "对方取消交易！";
				Control.guiManager.CloseAllGUI();
				receiveProps = null;
				receiveGold = 0;
				break;
			}
			
			if (strTips != null)
			{
				TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, false);
				Control.guiManager.OpenGUI(tipsGUI);
			}
		}
	}	
	// --------------------------------

	#region 拍卖行
	public static Dictionary<int, List<Props>> AuctionDicList = new Dictionary<int, List<Props>>();	// 拍卖行物品列表
	public static List<Props> MyAuctionList = new List<Props>();										// 我的寄售列表

	/// <summary>
	/// 获取拍卖行物品列表
	/// </summary>
	public void RequestAuctionList(bool isReq, byte bigType, byte smallType, byte pinzhi, short minLevel, short maxLevel,
		string name, byte pageCount, int ipage, Message reMsg)
	{
		if (isReq)
		{
			// Field order of the request: big type, small type, quality, level range, name filter,
			// page size and page index.
			Message sendMsg = new Message(5100);
			sendMsg.PutByte(bigType);
			sendMsg.PutByte(smallType);
			sendMsg.PutByte(pinzhi);
			sendMsg.PutShort(minLevel);
			sendMsg.PutShort(maxLevel);
			sendMsg.PutString(name);
			sendMsg.PutByte(pageCount);
			sendMsg.PutInt(ipage);
			sendMsg.Send();
			MessageHandler.EnableSendingStatus(15100);
		}
		else if (reMsg != null)
		{
			string strTips = null;

			short iCode = reMsg.GetShort();
			AuctionMainGUI mainGUI = (AuctionMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_AuctionMainGUI);
			switch (iCode)
			{
				case 0:
					int iDataType = reMsg.GetInt();
					int iPageNum = reMsg.GetInt();
					int iPropsNum = reMsg.GetShort();

					// The dictionary is recreated if it is null, so the lookups below are always
					// valid.
					if (AuctionDicList == null)
					{
						AuctionDicList = new Dictionary<int, List<Props>>();
					}
					// The entry for a key is replaced only when items arrive. With zero items the
					// previous list for that key, if any, is still passed to the GUI.
					if (iPropsNum > 0)
					{
						List<Props> tmpAuctionList = new List<Props>();
						for (int i = 0; i < iPropsNum; i++)
						{
							Props propsTmp = new Props();
							propsTmp.id = reMsg.GetLong();
							propsTmp.iPropsId = reMsg.GetInt();
							propsTmp.strPictureName = reMsg.GetString();
							propsTmp.strName = reMsg.GetString();
							propsTmp.iLevel = reMsg.GetShort();
							propsTmp.iCurStack = reMsg.GetShort();
							propsTmp.iQuality = reMsg.GetByte();
							propsTmp.iCurStrengthen = reMsg.GetByte();
							propsTmp.BizAttr.iBuyPrice = reMsg.GetInt();
							propsTmp.BizAttr.iLeftTime = reMsg.GetInt();
							propsTmp.BizAttr.strSeller = reMsg.GetString();
							propsTmp.BizAttr.strBuyer = reMsg.GetString();
							propsTmp.BizAttr.iBuyer = reMsg.GetInt();

							// Each item gets its own left-time event, tagged with its guid and
							// registered with the shared timer manager.
							propsTmp.BizAttr.auctionLeftTimeEvent = new AuctionLeftTimeEvent(propsTmp.BizAttr.iLeftTime, true);
							propsTmp.BizAttr.auctionLeftTimeEvent.SetGuid(propsTmp.id);
							Control.eventTimerManager.Add(propsTmp.BizAttr.auctionLeftTimeEvent);

							tmpAuctionList.Add(propsTmp);
						}

						// Remove comes before Add because Dictionary.Add throws on an existing
						// key.
						AuctionDicList.Remove(iDataType);
						AuctionDicList.Add(iDataType, tmpAuctionList);
					}

					// 设置界面
					if (mainGUI != null)
					{
						if (AuctionDicList.ContainsKey(iDataType))
						{
							mainGUI.SetPropsList(false, iDataType, iPageNum, AuctionDicList[iDataType]);
						}
						else
						{
							mainGUI.SetPropsList(false, iDataType, iPageNum, null);
						}
					}
					break;
				case -1:
					strTips = "请求寄售列表，操作失败！";
					break;
				case -2:
					strTips = "请求寄售列表，服务器出错！";
					break;
			}

			if (strTips != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
			}
		}
	}

	/// <summary>
	/// 物品上架
	/// </summary>
	public void PutOnTheShelf(bool isReq, long guid, int iPrice, string strPlayerName, int iPlayerID, Message reMsg)
	{
		if (isReq)
		{
			// The price is stored here because the success reply echoes only guids and the buyer.
			iPutOnTheShelfPrice = iPrice;
			Message sendMsg = new Message(5101);
			sendMsg.PutLong(guid);
			sendMsg.PutInt(iPrice);
			sendMsg.PutString(strPlayerName);
			sendMsg.PutInt(iPlayerID);
			sendMsg.Send();
			MessageHandler.EnableSendingStatus(15101);
		}
		else if (reMsg != null)
		{
			string strTips = null;

			short iCode = reMsg.GetShort();
			// Old guid, new auction guid, buyer name and buyer id are read before the switch, so
			// the server sends them for every code.
			long lOldGuID = reMsg.GetLong();
			long lGuID = reMsg.GetLong();
			string strReceiveUseName = reMsg.GetString();
			int iReceiveUseId = reMsg.GetInt();
			switch (iCode)
			{
				case 0:
					// The listed item is cloned from SelectProps, so that selection must still be
					// the shelved item when the reply arrives. It receives the server's new guid
					// and a fresh countdown.
					Props tmpProp = Control.packageManager.CloneProps(Control.packageManager.SelectProps);

					if (tmpProp != null)
					{
						tmpProp.id = lGuID;
						tmpProp.BizAttr.iBuyPrice = iPutOnTheShelfPrice;
						// Every new listing starts with a left time of 86400, as set here on the
						// client.
						tmpProp.BizAttr.iLeftTime = 86400;
						tmpProp.BizAttr.strSeller = PlayerManager.player.strName;
						tmpProp.BizAttr.strBuyer = strReceiveUseName;
						tmpProp.BizAttr.iBuyer = iReceiveUseId;
						tmpProp.BizAttr.auctionLeftTimeEvent = new AuctionLeftTimeEvent(tmpProp.BizAttr.iLeftTime, true);
						tmpProp.BizAttr.auctionLeftTimeEvent.SetGuid(tmpProp.id);
						Control.eventTimerManager.Add(tmpProp.BizAttr.auctionLeftTimeEvent);

						if (MyAuctionList != null)
						{
							MyAuctionList.Insert(0, tmpProp);
						}
					}
					// Removes the original from the package (source 1) and releases the drag-out
					// list, because the item now lives in the auction house.
					Control.packageManager.DeleteOnePropsByGuid(lOldGuID, 0, 1);
					Control.packageManager.ReleaseDragOutList();
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "寄售成功，寄售列表稍后将进行刷新！", false));

					AuctionMainGUI mainGUI = (AuctionMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_AuctionMainGUI);
					if (mainGUI != null)
					{
						mainGUI.SuccessPutOnShelf();
					}
					break;

				case -1:
					strTips = "请求寄售，操作失败！";
					break;
				case -2:
					strTips = "请求寄售，服务器出错！";
					break;
				case -3:
					strTips = "寄售失败，您输入的价格不符！";
					break;
				case -4:
					strTips = "该物品不可寄售！";
					break;
				case -5:
					strTips = "寄售物品不存在！";
					break;
				case -6:
					strTips = "您目前的寄售物品数量已达最大值，无法继续寄售！";
					break;
				case -7:
					strTips = "指定买家功能暂不可用，请留意系统公告!";
					break;
			}

			if (strTips != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
			}
		}
	}

	/// <summary>
	/// 下架
	/// </summary>
	public void RemovedFromTheShelf(bool isReq, long guid, Message reMsg)
	{
		if (isReq)
		{
			Message sendMsg = new Message(5102);
			sendMsg.PutLong(guid);
			sendMsg.Send();
			MessageHandler.EnableSendingStatus(15102);
		}
		else if (reMsg != null)
		{
			string strTips = null;

			short iCode = reMsg.GetShort();
			long lGuID = reMsg.GetLong();

			AuctionMainGUI AuctionMainGUI = (AuctionMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_AuctionMainGUI);
			switch (iCode)
			{
				case 0:
					// Only the first entry with a matching guid is removed. The loop stops right
					// after RemoveAt, so the shifted indexes are never visited.
					if (MyAuctionList != null)
					{
						for (int i = 0; i < MyAuctionList.Count; i++)
						{
							if (lGuID == MyAuctionList[i].id)
							{
								MyAuctionList.RemoveAt(i);
								break;
							}
						}
					}
					if (AuctionMainGUI != null)
					{
						AuctionMainGUI.RemoveFromList(lGuID);
						AuctionMainGUI.FlashTheBtnName(0);
					}
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "下架成功！", false));
					break;
				case -1:
					strTips = "请求下架商品，操作失败！";
					break;
				case -2:
					strTips = "请求下架商品，服务器错误！";
					break;
				case -3:
					strTips = "物品不存在！";
					if (AuctionMainGUI != null)
					{
						// When the item is already gone on the server, it is also dropped from the
						// open list.
						AuctionMainGUI.RemoveFromList(lGuID);
					}
					break;
				case -4:
					strTips = "背包已满！";
					break;
			}

			if (strTips != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
			}
		}
	}

	/// <summary>
	/// 购买
	/// </summary>
	public void BuyFromAuction(bool isReq, long guid, Message reMsg = null)
	{
		if (isReq)
		{
			Message sendMsg = new Message(5103);
			sendMsg.PutLong(guid);
			sendMsg.Send();
			MessageHandler.EnableSendingStatus(15103);
		}
		else if (reMsg != null)
		{
			string strTips = null;

			short iCode = reMsg.GetShort();
			long lGuID = reMsg.GetLong();
			int iMoneyCast = reMsg.GetInt();

			AuctionMainGUI mainGUI = (AuctionMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_AuctionMainGUI);
			switch (iCode)
			{
				case 0:
					// On success the cost returned by the server is deducted from JinYuanBao.
					// Auction purchases use only this currency.
					Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iMoneyCast);

					if (mainGUI != null)
					{
						mainGUI.FlyBuyPropsInfo();
					}
					break;

				case -1:
					strTips = "购买寄售商品，执行失败！";
					break;
				case -2:
					strTips = "购买寄售商品，服务器出错！";
					break;
				case -3:
					strTips = "物品不存在！";
					if (mainGUI != null)
					{
						mainGUI.RemoveFromList(lGuID);
					}
					break;
				case -4:
					strTips = "金元宝不足！";
					break;
				case -5:
					strTips = "背包已满！";
					break;
				case -6:
					strTips = "不可以购买自己寄售的物品！";
					break;
				case -7:
					strTips = "您不是指定的购买者，不可购买该物品!";
					break;
			}

			if (strTips != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
			}
		}
	}

	/// <summary>
	/// 获取我的拍卖列表
	/// </summary>
	public void RequestMyAuctionList(bool isReq, Message reMsg = null)
	{
		if (isReq)
		{
			Message sendMsg = new Message(5104);
			sendMsg.Send();
			MessageHandler.EnableSendingStatus(15104);
		}
		else if (reMsg != null)
		{
			string strTips = null;

			short iCode = reMsg.GetShort();
			AuctionMainGUI mainGUI = (AuctionMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_AuctionMainGUI);
			switch (iCode)
			{
				case 0:
					int iPropsNum = reMsg.GetShort();
					// A positive count builds a new list. Zero sets MyAuctionList to null, and the
					// null is passed to the GUI.
					if (iPropsNum > 0)
					{
						MyAuctionList = new List<Props>();

						for (int i = 0; i < iPropsNum; i++)
						{
							Props propsTmp = new Props();

							propsTmp.id = reMsg.GetLong();
							propsTmp.iPropsId = reMsg.GetInt();
							propsTmp.strPictureName = reMsg.GetString();
							propsTmp.strName = reMsg.GetString();
							propsTmp.iLevel = reMsg.GetShort();
							propsTmp.iCurStack = reMsg.GetShort();
							propsTmp.iQuality = reMsg.GetByte();
							propsTmp.iCurStrengthen = reMsg.GetByte();
							propsTmp.BizAttr.iBuyPrice = reMsg.GetInt();
							propsTmp.BizAttr.iLeftTime = reMsg.GetInt();
							propsTmp.BizAttr.strBuyer = reMsg.GetString();
							propsTmp.BizAttr.iBuyer = reMsg.GetInt();
							// The reply has no seller field, so every entry is marked as sold by
							// the current player.
							propsTmp.BizAttr.strSeller = PlayerManager.player.strName;

							propsTmp.BizAttr.auctionLeftTimeEvent = new AuctionLeftTimeEvent(propsTmp.BizAttr.iLeftTime, true);
							propsTmp.BizAttr.auctionLeftTimeEvent.SetGuid(propsTmp.id);
							Control.eventTimerManager.Add(propsTmp.BizAttr.auctionLeftTimeEvent);

							MyAuctionList.Add(propsTmp);
						}
					}
					else
					{
						MyAuctionList = null;
					}
					if (mainGUI != null)
					{
						// true selects the player's own list. The data type and page index are
						// both passed as 1.
						mainGUI.SetPropsList(true, 1, 1, MyAuctionList);
					}
					break;

				case -1:
					strTips = "获取我的寄售列表，操作失败！";
					break;
				case -2:
					strTips = "获取我的寄售列表，服务器出错！";
					break;
			}

			if (strTips != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
			}
		}
	}


	// 释放拍卖行数据
	public void FreeAllAuctionList()
	{
		// Runs only when the dictionary has entries. Each countdown is removed from the timer
		// manager before the lists are dropped, then an empty dictionary takes the place of the
		// old one.
		if (AuctionDicList != null && AuctionDicList.Count > 0)
		{
			foreach (List<Props> aucList in AuctionDicList.Values)
			{
				if (aucList != null && aucList.Count > 0)
				{
					for (int i = 0; i < aucList.Count; i++)
					{
						if (aucList[i].BizAttr.auctionLeftTimeEvent != null)
						{
							Control.eventTimerManager.Del(aucList[i].BizAttr.auctionLeftTimeEvent);
							aucList[i].BizAttr.auctionLeftTimeEvent = null;
						}
					}
				}
			}
			AuctionDicList.Clear();
			AuctionDicList = null;
			AuctionDicList = new Dictionary<int, List<Props>>();
		}
	}

	#endregion

	//------------------ 商城出售  -----------------------

	// 商店物品类型
	public enum EnumStorePropsType
	{
		All		= 0,	// 全部
		BaoShi	= 1,	// 宝石
		DaoJu	= 2,	// 道具
		CaiLiao = 3,	// 材料
		XiaoHao = 4,	// 消耗品
        ShiZhuang = 5,	// 时装
	}

	// 商店出售区域
	public enum EnumStoreSellArea
	{
		Normal = 0,		// 商城区
		Limit  = 1,		// 折扣区

        LuckyStore = 10,// 幸运商城
	}

	// 商店当前显示列表
	public enum EnumStoreSellList
	{
		NormalList = 0,		// 商城区物品列表
		LimitList  = 1,		// 折扣区物品列表

        LuckyStore = 10,	// 幸运商城物品列表
	}
	
	// 商店物品状态
	public enum EnumStoreSellState
	{
		NewState = 0,			// NEW标志
		HotState = 1,			// HOT标志
	}

	/// <summary>
	/// Five list slots indexed by the sell area that the store reply returns. Each slot mixes
	/// several sell types, marked by BizAttr.iSellType.
	/// </summary>
	public static List<Props>[] StoreSellList = new List<Props>[5];
	public static bool[] isStoreAreaNeedUpdate = new bool[5];


	public static FreeNPCSellListTimeEvent freeNPCSellListTimeEvent = new FreeNPCSellListTimeEvent(3600, true);
	public static FreeStoreSellListTimeEvent freeStoreSellListTimeEvent = new FreeStoreSellListTimeEvent(3600, true);

	/// <summary>
	/// Set by the NPC sell list reply. Stays -1 until one arrives.
	/// </summary>
	public static int CurSellNPCID = -1;

	/// <summary>
	/// 获取商城出售列表
	/// </summary>
	public void RequestStoreSellList(bool isReq, int iSellArea, int iSellType, Message reMsg)
	{
		if (isReq)
		{
			Message sendMsg = new Message(3418);
			sendMsg.PutShort((short)iSellArea);
			sendMsg.PutShort((short)iSellType);
			sendMsg.Send();
			MessageHandler.EnableSendingStatus(13418);
		}
		else if (reMsg != null)
		{
			string strTips = null;

			short iCode = reMsg.GetShort();
			// The area and type are read before the switch, because both the success and the -3
			// branch use them to index StoreSellList.
			int iReceiveSellArea = reMsg.GetShort();
			int iReceiveSellType = reMsg.GetShort();

			// 每次成功的操作都会把该类型的所有列表都进行发送
			switch (iCode)
			{
				case 0:
					// A reply replaces only the entries of its own sell type. Example: area 0
					// holds types 1 and 2, and a reply for type 2 removes the type-2 entries and
					// appends the new ones, keeping type 1.
					if (StoreSellList[iReceiveSellArea] != null)
					{
						List<Props> tmpPropsList = new List<Props>();
						
						foreach (Props tmpProps in StoreSellList[iReceiveSellArea])
						{
							if (tmpProps.BizAttr.iSellType == iReceiveSellType)
							{
								tmpPropsList.Add(tmpProps);
							}
						}
						
						if (tmpPropsList.Count > 0)
						{
							foreach (Props props in tmpPropsList)
							{
								StoreSellList[iReceiveSellArea].Remove(props);
							}
						}
						tmpPropsList = null;
					}
					else
					{
						StoreSellList[iReceiveSellArea] = new List<Props>();
					}
					
					short iSellPropsCount = reMsg.GetShort();
					
					// With zero items the method returns at once. The store GUI is not refreshed,
					// even though the old entries of that type were just removed.
					if (iSellPropsCount <= 0)
					{
						return;
					}
					
					for (int i = 0; i < iSellPropsCount; i++)
					{
						Props propsSell = new Props();
						
						propsSell.iFromWhere = EnumFromWhere.StoreSellList;
						propsSell.BizAttr.iSellType = iReceiveSellType;
						propsSell.BizAttr.iSellArea = iReceiveSellArea;
						
						propsSell.BizAttr.iSellState = reMsg.GetShort();
						propsSell.BizAttr.iBianHao = reMsg.GetInt();
						propsSell.iPropsId = reMsg.GetInt();
						propsSell.strPictureName = reMsg.GetString();
						propsSell.strName = reMsg.GetString();
						propsSell.iQuality = reMsg.GetByte();
						propsSell.iMaxStack = reMsg.GetShort();
						propsSell.iLevel = reMsg.GetShort();
						propsSell.BizAttr.iPerNum = reMsg.GetShort();

						propsSell.BizAttr.iNeedVipLevel = reMsg.GetByte();
						propsSell.BizAttr.iMinPlayerLevel = reMsg.GetShort();
						propsSell.BizAttr.iMaxPlayerLevel = reMsg.GetShort();
					
						propsSell.BizAttr.iMoneyType = reMsg.GetByte();
						propsSell.BizAttr.iOldPrice = reMsg.GetInt();
						propsSell.BizAttr.iBuyPrice = reMsg.GetInt();
						
						propsSell.BizAttr.iTicketID = reMsg.GetInt();
						propsSell.BizAttr.iTicketPrice = reMsg.GetInt();
						propsSell.BizAttr.strTicketName = reMsg.GetString();
						propsSell.BizAttr.strTicketIcon = reMsg.GetString();
					
						propsSell.BizAttr.iLimitNum = reMsg.GetShort();
						propsSell.BizAttr.iLeftNum = reMsg.GetShort();

						propsSell.BizAttr.iLeftTime = reMsg.GetInt();

						int iDiscount = reMsg.GetInt();
						// Any positive discount value marks the item as limited. Only zero or less
						// counts as not limited.
						if (iDiscount <= 0)
							propsSell.BizAttr.isLimitBuy = false;
						else
							propsSell.BizAttr.isLimitBuy = true;

						int iCanBuy = reMsg.GetByte();
						if (iCanBuy == 0)
							propsSell.BizAttr.isCanBuy = false;
						else
							propsSell.BizAttr.isCanBuy = true;

						// 保存商店的物品
						StoreSellList[iReceiveSellArea].Add(propsSell);
					}

					if (Control.guiManager.FindGUI(GUIDef.GUI_StoreBusinessGUI) != null)
					{
						((StoreBusinessGUI)Control.guiManager.FindGUI(GUIDef.GUI_StoreBusinessGUI)).SetSellList(iReceiveSellArea, iReceiveSellType);
					}
					break;
				case -1:
					strTips = "请求商城出售列表，操作失败！";
					break;
				case -2:
					strTips = "请求商城出售列表，服务器出错！";
					break;
				case -3:
					// Code -3 clears the entries of that type in the same way but shows no tip.
					if (StoreSellList[iReceiveSellArea] != null)
					{
						List<Props> tmpPropsList = new List<Props>();
						
						foreach (Props tmpProps in StoreSellList[iReceiveSellArea])
						{
							if (tmpProps.BizAttr.iSellType == iReceiveSellType)
							{
								tmpPropsList.Add(tmpProps);
							}
						}
						
						if (tmpPropsList.Count > 0)
						{
							foreach (Props props in tmpPropsList)
							{
								StoreSellList[iReceiveSellArea].Remove(props);
							}
						}
						tmpPropsList = null;
					}
					else
					{
						StoreSellList[iReceiveSellArea] = new List<Props>();
					}
					break;
			}
			if (strTips != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
			}
		}
	}

	/// <summary>
	/// 向商城购买物品
	/// </summary>
	public void BuyFromStore(bool isReq, int iBianHao, int iFenShu, Message reMsg = null)
	{
		if (isReq)
		{
			Message sendMsg = new Message(3419);
			sendMsg.PutInt(iBianHao);
			sendMsg.PutShort((short)iFenShu);
			sendMsg.Send();
			
			MessageHandler.EnableSendingStatus(13419);
		}
		else if (reMsg != null)
		{
			StoreBusinessGUI storeBusinessGUI = (StoreBusinessGUI)Control.guiManager.FindGUI(GUIDef.GUI_StoreBusinessGUI);
			
			string strTips = null;
			
			short iCode = reMsg.GetShort();
			// All fields are read before the switch, including the fly flag and a guid, so every
			// reply has the same layout.
			int iErrorCode = reMsg.GetInt();
			int iBuyNum = reMsg.GetShort();
			int iMoneyType = reMsg.GetByte();
			int iMoneyNum = reMsg.GetInt();
			int iJinYuanBao = reMsg.GetInt();
			int npcTicketCount = reMsg.GetInt();
			int npcTicketLeftValue = reMsg.GetInt();	// 代币的剩余数量
			int iErrorData = reMsg.GetShort();		// 操作失败（下架(物品已下架), 已售完(物品已售完), -7(背包已满，物品将进入临时背包)），指定ID为无效值时 
			int iFlyFlag = reMsg.GetByte();
			bool isFlyFlag = false;
			if (iFlyFlag == 1)
				isFlyFlag = true;

            long guid = reMsg.GetLong();
			
			switch (iCode)
			{
				case 0:
					// 购买成功
					if (iMoneyType == PackageManager.iEnumMoney[1])
					{
						Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin,-iMoneyNum);
					}
					else if (iMoneyType == PackageManager.iEnumMoney[2])
					{
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iMoneyNum);
					}
					else if (iMoneyType == PackageManager.iEnumMoney[3])
					{
						Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao,-iMoneyNum);
					}
					else if (iMoneyType == PackageManager.iEnumMoney[4])
					{
						PlayerManager.player.iAthleticsPoints -= iMoneyNum;
					}
					else if ( iMoneyType == PackageManager.iEnumMoney[5])
					{
						GuildManager.PlayerGuild.playerContribution -= iMoneyNum;
					}
                    else if (iMoneyType == PackageManager.iEnumMoney[6])
                    {
                        PlayerManager.player.iShengWang -= iMoneyNum;
                    }
						
					if (iJinYuanBao > 0)
					{
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iJinYuanBao);
					}
				
					// A temporary item carrying the new guid and the selected item's name and
					// quality, used only for the chat line.
					Props props = new Props();
					props.id = guid;
					props.strName = Control.packageManager.SelectProps.strName;
					props.iQuality = Control.packageManager.SelectProps.iQuality;
                    // Quantity is the bundle size times the number of bundles. For example, 5 per
                    // bundle bought 3 times is 15.
                    int iOperateNumnumber = Control.packageManager.SelectProps.BizAttr.iPerNum * iBuyNum;

					ChatSystemManager.HandleLoaclMessage("您在商城购买了 x " + iOperateNumnumber + "（若背包已满，物品将放入临时的购物篮中）", props, 7, ChatMessageChannel.EMSGTYPE_SYSTEM);
					if (storeBusinessGUI != null)
					{
						storeBusinessGUI.UpdatePropsOfFlyInfo(false, iErrorCode, iErrorData, isFlyFlag, iBuyNum, true);
					}
				
					//金钱统计
					if (iJinYuanBao > 0 && iMoneyNum > 0)
                        Statistics.UseCoins("[商城购买]" + props.strName, iOperateNumnumber, "金+银元宝", (iJinYuanBao + iMoneyNum) / iOperateNumnumber);
					
					if (iJinYuanBao > 0 && iMoneyNum <= 0)
                        Statistics.UseCoins("[商城购买]" + props.strName, iOperateNumnumber, "金元宝", (iJinYuanBao) / iOperateNumnumber);
					
					if (iJinYuanBao <= 0 && iMoneyNum > 0)
                        Statistics.UseCoins("[商城购买]" + props.strName, iOperateNumnumber, PackageManager.strEnumMoney[iMoneyType], iMoneyNum / iOperateNumnumber);
					
					// 代币使用统计
                    if (npcTicketCount > 0 && Control.packageManager.SelectProps != null && Control.packageManager.SelectProps.BizAttr != null)
                    {
                        Statistics.UseItem("[商城代币购买]" + Control.packageManager.SelectProps.BizAttr.strTicketName, npcTicketLeftValue);
                    }
					
					props = null;
					break;
				case -1:
					strTips = "购买商城物品，操作失败！";
					break;
				case -2:
					strTips = "购买商城物品，服务器出错！";
					break;
				case -3:
					strTips = "物品不存在！";
					if (storeBusinessGUI != null)
					{
						// Each error code passes its own flag combination to the store GUI so the
						// listing can be updated.
						storeBusinessGUI.UpdatePropsOfFlyInfo(true, iErrorCode, 0, true, iBuyNum, false);
					}
					break;
				case -4:
					strTips = "抱歉，该物品已售完！";
					if (storeBusinessGUI != null)
					{
						storeBusinessGUI.UpdatePropsOfFlyInfo(false, iErrorCode, 0, true, iBuyNum, false);
					}
					break;
				case -5:
					strTips = "抱歉，该物品已下架！";
					if (storeBusinessGUI != null)
					{
						storeBusinessGUI.UpdatePropsOfFlyInfo(true, iErrorCode, 0, true, iBuyNum, false);
					}
					break;
				case -6:
					strTips = "抱歉，已超过购买限制，不可以再次购买该物品！";
					if (storeBusinessGUI != null)
					{
						storeBusinessGUI.UpdatePropsOfFlyInfo(false, iErrorCode, -1, false, iBuyNum, false);
					}
					break;
				case -7:
					strTips = "背包已满！";
					break;
				case -8:
					if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[1])
					{
						strTips = "黄金数量不足，无法购买！";
					}
					else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[2])
					{
						Control.playerManager.HandleIngotNotEnough();
					}
					else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[3])
					{
						Control.playerManager.HandleIngotNotEnough();
					}
					else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[4])
					{
						strTips = "您的竞技积分不足，无法购买！";
					}
					else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[5])
					{
						strTips = "您的剩余军团贡献值不足，无法购买！";
					}
					break;
				case -9:
					strTips = "您的代币数量不足，无法购买！";
					break;
				case -10:
					strTips = "您的VIP等级未达到需求，无法购买！";
					break;
				case -11:
					strTips = "角色等级不满足要求，无法购买！";
					break;
				case -12:
					strTips = "购买总数量超过该物品堆叠上限，无法购买！";
					break;
				case -13:
					strTips = "限时折扣类商品无法批量购买！";
					break;
			}
			if (strTips != null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
			}
		}
	}

	// 幸运商店活动开始标识
    public static byte bLuckyStoreOpenFlag = 0;

    // 设置幸运商店开启标识
    public void SetLuckyStoreOpenFlag(byte flag)
    {
        // The flag is stored for any value, but only 1 starts the blinking effect on the store
        // button. Other values do not stop it.
        bLuckyStoreOpenFlag = flag;
        if (flag == 1)
        {// 幸运商店开始执行主界面提示按钮闪光特效
            Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.shangcheng, true, 1);
        }
    }

    /// <summary>
    /// 幸运商店 - 初始化抽奖数据
    /// </summary>
    public void InitLuckyLotteryData(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message sendMsg = new Message(5400);
            sendMsg.Send();

            MessageHandler.EnableSendingStatus(15400);
        }
        else if (reMsg != null)
        {
            StoreBusinessGUI storeBusinessGUI = (StoreBusinessGUI)Control.guiManager.FindGUI(GUIDef.GUI_StoreBusinessGUI);

            string strTips = null;

            short iCode = reMsg.GetShort();

            switch (iCode)
            {
                case 0:
                    int current_level_points = reMsg.GetInt();  // 棋盘积分
                    int level_points = reMsg.GetInt();          // 所有积分
                    int diceNum = reMsg.GetByte();              // 骰子数量
                    int diceCost = reMsg.GetInt();              // 骰子单价

                    Props diceProps = new Props();
                    diceProps.iPropsId = reMsg.GetInt();
                    diceProps.strName = reMsg.GetString();
                    diceProps.strPictureName = reMsg.GetString();
                    diceProps.iCurStack = reMsg.GetShort();
                    // iMaxStack is filled with the number of the dice item currently held in the
                    // package, not with a stack limit from the server.
                    diceProps.iMaxStack = Control.packageManager.GetPropsNumByID(diceProps.iPropsId, 1);

                    int propRewardsNum = reMsg.GetShort();
                    // The GUI receives the lottery data only when at least one reward is listed.
                    if (propRewardsNum > 0)
                    {
                        Props[] propRewards = new Props[propRewardsNum];

                        for (int n = 0; n < propRewardsNum; n++)
                        {
                            propRewards[n] = new Props();
                            propRewards[n].iPropsId = reMsg.GetInt();
                            propRewards[n].strName = reMsg.GetString();
                            propRewards[n].strPictureName = reMsg.GetString();
                            propRewards[n].iQuality = reMsg.GetByte();
                            propRewards[n].iCurStack = reMsg.GetShort();
                        }

                        if (storeBusinessGUI != null)
                        {
                            storeBusinessGUI.SetLuckyLotteryData(current_level_points, diceNum, level_points, diceCost, diceProps, propRewards);
                        }
                    }
                    break;

                case -1:
                    strTips = "初始化幸运商城数据，操作失败！";
                    break;
                case -2:
                    strTips = "初始化幸运商城数据，服务器出错！";
                    break;
                case -3:
                    strTips = "当前非活动时间段！";
                    break;
            }

            if (strTips != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 幸运商店 - 抛出骰子
    /// </summary>
    public void StartLuckyLottery(bool isReq, int iPiCi, byte bType, Message reMsg)
    {
        if (isReq)
        {
            Message sendMsg = new Message(5401);
            sendMsg.PutInt(iPiCi);
            sendMsg.PutByte(bType);
            sendMsg.Send();
        }
        else if (reMsg != null)
        {
            StoreBusinessGUI storeBusinessGUI = (StoreBusinessGUI)Control.guiManager.FindGUI(GUIDef.GUI_StoreBusinessGUI);

            string strTips = null;

            short iCode = reMsg.GetShort();

            switch (iCode)
            {
                case 0:
                    int iPoints = reMsg.GetByte();
                    int iCost = reMsg.GetInt();
                    int reward_index = reMsg.GetByte();

                    //玩家金钱数量变化
                    if (iCost > 0)
                    {
                        // A roll with a positive cost deducts JinYuanBao and records it in the
                        // statistics.
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iCost);
                        Statistics.UseCoins("[幸运商城-元宝投掷点数]", 1, "金元宝",iCost);
                    }
                    
                    // 投掷骰子得点数
                    if (storeBusinessGUI != null)
                    {
                        storeBusinessGUI.UpdateLuckyLottery(true, iPoints, reward_index);
                    }
                    break;
                case -1:
                    strTips = "投掷骰子，操作失败！";
                    break;
                case -2:
                    strTips = "投掷骰子，服务器出错！";
                    break;
                case -3:
                    strTips = "背包已满！";
                    break;
                case -4:
                    strTips = "金元宝不足！";
                    break;
                case -5:
                    strTips = "需求物品数量不足！";
                    break;
                case -6:
                    strTips = "本轮活动已结束！";
                    break;
            }

            // Every failure tip first resets the lottery GUI with a failure update, so it does not
            // wait for a roll result.
            if (strTips != null)
            {
                if (storeBusinessGUI != null)
                {
                    storeBusinessGUI.UpdateLuckyLottery(false, 1, 1);
                }
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
            }
        }
    }

	#region 购买与出售处理
	// 从NPC或商城购买
	public void HandleBuyFromNPCAndStore(int iFrome, int iNum,  bool isBuyBack = false)
	{		
		// 失败提示信息
		string strTips = null;
		// 用于确认框弹出提示的询问字符
		string strCreateText = null;

		// 物品质量颜色字符串
		int iColor = Control.packageManager.SelectProps.iQuality;
		// 购买所需的金钱
		int iMoneyNum = Control.packageManager.SelectProps.BizAttr.iBuyPrice * iNum;
		
		// iMoneyNum above is the unit price times iNum. The prompt shows the name in the item's
		// quality color and the quantity as bundle size times iNum.
		string strPropsName = "<color=" + Utils.ColorToHex(CommonText.textColors[iColor]) + "> 【" + Control.packageManager.SelectProps.strName + "】</color>" + " x " +
		Control.packageManager.SelectProps.BizAttr.iPerNum * iNum + " ?";
		
		// 代币消耗提示
		string strTickInfo = string.Empty;
		// A ticket id above 0 means the item also costs tickets, and the ticket price is
		// multiplied by iNum.
		int iTicketID = Control.packageManager.SelectProps.BizAttr.iTicketID;
		int iTicketNum = Control.packageManager.SelectProps.BizAttr.iTicketPrice * iNum;
		string strTicketName = Control.packageManager.SelectProps.BizAttr.strTicketName;
		
		// -- 判断代币是否足够
		if (iTicketID > 0)
		{
			// A ticket shortage only sets strTips. The currency and level checks still run, and a
			// later failure can replace the message, but any message stops the purchase below.
			int iTicketCount = Control.packageManager.GetPropsNumByID(iTicketID, 1);
			
			if (iTicketCount >= iTicketNum)
			{
				strTickInfo = string.Format("\n\n（消耗代币【{0}】x {1}）", Control.packageManager.SelectProps.BizAttr.strTicketName, iTicketNum);
			}
            else
            {
                strTips = string.Format("您的代币【{0}】数量不足，无法购买！", strTicketName);
            }
		}
		
		// -- 判断背包容量 - 是否会放入购物篮中
		string strEmptyTips = string.Empty;
		// The package-full note is appended only for store purchases (iFrome 1).
		if (Control.packageManager.PackageEmptyCount(1) <= 0)
		{
			strEmptyTips = "\n\n（<color=red>您的背包已满，购买的物品将放入购物篮中</color>）";
		}
		
		// 判断钱币类型是否足够
		if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[1])
		{
			if (iMoneyNum > PlayerManager.player.iGold)
			{
				strTips = "黄金数量不足，无法购买！";
			}
			else
			{
				strCreateText = string.Format("是否花费 <color=green>{0}</color> 黄金，购买{1}{2}", iMoneyNum, strPropsName, strTickInfo);
			}
			
		}
		else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[2])
		{
			if (iMoneyNum > PlayerManager.player.iIngot)
			{
				Control.playerManager.HandleIngotNotEnough();
				return;
			}
			else
			{
				strCreateText = string.Format("是否花费 <color=green>{0}</color> 金元宝，购买{1}{2}", iMoneyNum, strPropsName, strTickInfo);
			}
		}
		else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[3])
		{
			// Slot 3 accepts iIngot and iYinPiao combined. For example, a cost of 120 with
			// iYinPiao 80 and iIngot 100 passes, since 120 ≤ 180, and because 120 > 80 the prompt
			// adds the note about the shortfall.
			if (iMoneyNum > PlayerManager.player.iIngot + PlayerManager.player.iYinPiao)
			{
				Control.playerManager.HandleIngotNotEnough();
				return;
			}
			else
			{
				if (iMoneyNum > PlayerManager.player.iYinPiao)
				{
					strCreateText = string.Format("是否花费 <color=green>{0}</color> 银元宝，购买{1}{2}\n\n（<color=red>银元宝不足的部分，将用金元宝代替</color>）", iMoneyNum, 
					    strPropsName, strTickInfo);
				}
				else
				{
					strCreateText = string.Format("是否花费 <color=green>{0}</color> 银元宝，购买{1}{2}", iMoneyNum, strPropsName, strTickInfo);
				}
			}
		}
		else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[4])
		{
			if (iMoneyNum > PlayerManager.player.iAthleticsPoints)
			{
				strTips = "竞技积分不足，无法购买！";
			}
			else
			{
				strCreateText = string.Format("是否花费 <color=green>{0}</color> 竞技积分，购买{1}{2}", iMoneyNum, strPropsName, strTickInfo);
			}
		}
		else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[5])
		{
			if (iMoneyNum > GuildManager.PlayerGuild.playerContribution)
			{
				strTips = "您的剩余军团贡献值不足，无法购买！";
			}
			else
			{
				strCreateText = string.Format("是否花费 <color=green>{0}</color> 军团贡献值，购买{1}{2}", iMoneyNum, strPropsName, strTickInfo);
			}
		}
        else if (Control.packageManager.SelectProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[6])
        {
            if (iMoneyNum > PlayerManager.player.iShengWang)
            {
                strTips = "您的声望值不足，无法购买！";
            }
            else
            {
                strCreateText = string.Format("是否花费 <color=green>{0}</color> 声望，购买{1}{2}", iMoneyNum, strPropsName, strTickInfo);
            }
        }
		else
		{
			strTips = "数据出错！";
		}
		
		// -------------------------------------
		if(!isBuyBack)
		{
		// -- 基础信息
		if (Control.packageManager.SelectProps.BizAttr.iMinPlayerLevel > 0 && Control.packageManager.SelectProps.BizAttr.iMaxPlayerLevel > 0)
		{
			// The level range is enforced only when both bounds are positive. Buy-back purchases
			// skip both the level and the VIP checks.
			if (PlayerManager.player.iLevel < Control.packageManager.SelectProps.BizAttr.iMinPlayerLevel ||
			    PlayerManager.player.iLevel > Control.packageManager.SelectProps.BizAttr.iMaxPlayerLevel)
			{
				strTips = "角色等级不满足需求，无法购买！";
			}
		}
		
		if (VIPManager.iPlayerVIPLevel < (int)Control.packageManager.SelectProps.BizAttr.iNeedVipLevel)
		{
			strTips = "您的VIP等级不满足需求，无法购买！";
		}
			}
		
		// -------------------------------------
		if (strTips != null)
		{
			// Any failure message shows a tip and stops. No dialog opens.
			TipsInfoGUI tipsGUI = new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false);
			Control.guiManager.OpenGUI(tipsGUI);
			
			return;
		}
		
		// -------------------------------------
		if (iFrome == 0)  // NPC
		{
			// 打开购买界面
			BuyFromNPCQuestion tmpEvent = new BuyFromNPCQuestion();
			if (isBuyBack)
			{
				// Buy-back passes -1 as the catalogue number together with the item's guid, and a
				// normal purchase passes the catalogue number with -1. The question event carries
				// these into the request.
				tmpEvent.SetData(-1, Control.packageManager.SelectProps.id);
			}
			else
			{
				tmpEvent.SetData(Control.packageManager.SelectProps.BizAttr.iBianHao, -1);
			}
			
			tmpEvent.SetBuyNum(iNum);
			QuestionGUI questionGUI = new QuestionGUI(strCreateText, tmpEvent, CommonText.str18middleStyles[2]);
			// iFrome 0 opens the NPC dialog and 1 the store dialog. Any other value builds no
			// dialog.
			Control.guiManager.OpenGUI(questionGUI);		
		}
		else if (iFrome == 1) // 商城
		{
			// 追加背包已满提示
			strCreateText += strEmptyTips;
			
			// 打开购买界面
			BuyFromStoreQuestion tmpEvent = new BuyFromStoreQuestion();
			tmpEvent.SetBuyNum(iNum);
			QuestionGUI questionGUI = new QuestionGUI(strCreateText, tmpEvent, CommonText.str18middleStyles[2]);
			Control.guiManager.OpenGUI(questionGUI);
		}
		
	}
	
	// 购买 - 数量输入控制
	public void HandleBuyMultiple(int iFrom, Props curProps)
	{
		// Without item or business data there is nothing to limit, so no number pad opens.
		if (curProps == null || curProps.BizAttr == null)
		{
			return;
		}
		
		int iFinalNum = 0;
		string strErrorDesc = string.Empty;
		
		// -------------------------
		// 每次购买数量的最大值，使用：(curProps.iMaxStack / curProps.BizAttr.iPerNum)	
		int iMaxNum = (int)(curProps.iMaxStack / curProps.BizAttr.iPerNum);
		// The starting limit is the stack size divided by the bundle size, using integer division.
		// For example, 99 / 5 = 19 purchases.
		iFinalNum = iMaxNum;
		
		// 判断现有钱币类型是否足够的数 (购买一次需要钱币数为：curProps.BizAttr.iBuyPrice)
		if (curProps.BizAttr.iBuyPrice > 0)	// 价格类型非免费才进行购买数限制
		{
			int iTkNum = 0;
			if (curProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[1])
			{
				// Each currency caps the count at balance divided by unit price. For example, 1000
				// gold at 30 each allows 33, and the smaller of this and the stack limit is kept.
				// Free items (price 0) skip this cap.
				iTkNum = (int)(PlayerManager.player.iGold / curProps.BizAttr.iBuyPrice);
				if (iTkNum == 0)
				{
					strErrorDesc = "黄金数量不足，无法购买！";
				}
			}
			else if (curProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[2])
			{
				iTkNum = (int)((PlayerManager.player.iIngot) / curProps.BizAttr.iBuyPrice);
				if (iTkNum == 0)
				{
					Control.playerManager.HandleIngotNotEnough();
					return;
				}
			}
			else if (curProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[3])
			{
				iTkNum = (int)((PlayerManager.player.iIngot + PlayerManager.player.iYinPiao) / curProps.BizAttr.iBuyPrice);
				if (iTkNum == 0)
				{
					Control.playerManager.HandleIngotNotEnough();
					return;
				}
			}
			else if (curProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[4])
			{
				iTkNum = (int)((PlayerManager.player.iAthleticsPoints) / curProps.BizAttr.iBuyPrice);
				if (iTkNum == 0)
				{
					strErrorDesc = "竞技积分不足，无法购买！";
				}
			}
			else if (curProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[5])
			{
				iTkNum = (int)((GuildManager.PlayerGuild.playerContribution) / curProps.BizAttr.iBuyPrice);
				if (iTkNum == 0)
				{
					strErrorDesc = "您的剩余军团贡献值不足，无法购买！";
				}
			}
            else if (curProps.BizAttr.iMoneyType == PackageManager.iEnumMoney[6])
            {
                iTkNum = (int)((PlayerManager.player.iShengWang) / curProps.BizAttr.iBuyPrice);
                if (iTkNum == 0)
                {
                    strErrorDesc = "您的声望值不足，无法购买！";
                }
            }
			
			if (iTkNum < iFinalNum)
			{
				iFinalNum = iTkNum;
			}
		}	
		
		// 判断代币是否足够的数 (购买一次需要代币数为：curProps.BizAttr.iTicketPrice)
		if (curProps.BizAttr.iTicketID != -1 && curProps.BizAttr.iTicketPrice > 0)
		{
			int iTktCount = Control.packageManager.GetPropsNumByID(curProps.BizAttr.iTicketID, 1);
			int iTkNum = (int)(iTktCount / curProps.BizAttr.iTicketPrice);
			if (iTkNum == 0)
			{
				strErrorDesc = string.Format("您的代币【{0}】数量不足，无法购买！", curProps.BizAttr.strTicketName);
			}
			
			if (iTkNum < iFinalNum)
			{
				iFinalNum = iTkNum;
			}
		}
		
		// The pad is blocked only when the limit is 0 and a reason was recorded. A limit of 0 with
		// no reason, such as a stack smaller than one bundle, still opens the pad with a maximum
		// of 0.
		if (iFinalNum == 0 && strErrorDesc != string.Empty)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorDesc, CommonText.textColors[9], false));
			return;
		}
			
		// -------------------------
		// 显示弹出窗口
		InputBuyNumFromStore tmpInput = new InputBuyNumFromStore();
		tmpInput.SetBuyWhere(iFrom);
		tmpInput.SetMaxInput(iFinalNum);
		
		NumberPadGUI numberPadGUI = new NumberPadGUI(tmpInput, "请输入购买数量");
		Control.guiManager.OpenGUI(numberPadGUI);	
	}
	
	public void HandleSoldToNPC()
	{
		// Items at or above the iEnumQuality[5] quality first ask for confirmation. Lower items
		// are sold at once with a direct SoldToNPC request.
		if (Control.packageManager.SelectProps.iQuality >= PackageManager.iEnumQuality[5])
		{
			SoldToNPCQuestion tmpEvent = new SoldToNPCQuestion();
			
			// 物品质量颜色字符串
			int iColor = Control.packageManager.SelectProps.iQuality;
			
			string strText = "<color=" + 
				Utils.ColorToHex(CommonText.textColors[iColor]) + "> 【" + 
				Control.packageManager.SelectProps.strName + "】</color>" + " x " +
				Control.packageManager.SelectProps.iCurStack;
			
			QuestionGUI questionGUI = new QuestionGUI(string.Format("确定售出{0}?", strText), tmpEvent);
			Control.guiManager.OpenGUI(questionGUI);
		}
		else
		{
			Control.businessManager.SoldToNPC(true, Control.packageManager.SelectProps.id, Control.packageManager.SelectProps.iFromWhere, null);
		}
	}
	
	/// <summary>
	/// 从拍卖行处购买物品
	/// </summary>
	public void HandleBuyFromAuction()
	{
		// These local checks match the server codes -6, -7 and -4 of BuyFromAuction and stop the
		// request early. A buyer id of 0 or less means anyone may buy.
		if (Control.packageManager.SelectProps.BizAttr.strSeller == PlayerManager.player.strName)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "不可购买自己寄售的物品！", CommonText.textColors[9], false));
			return;
		}
		if (Control.packageManager.SelectProps.BizAttr.iBuyer > 0 &&
			Control.packageManager.SelectProps.BizAttr.iBuyer != PlayerManager.player.id)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您不是指定的买家，无法购买该商品！", CommonText.textColors[9], false));
			return;
		}
		if (Control.packageManager.SelectProps.BizAttr.iBuyPrice > PlayerManager.player.iIngot)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您的金元宝不足！", CommonText.textColors[9], false));
			return;
		}

		// 物品质量颜色字符串
		int iColor = Control.packageManager.SelectProps.iQuality;
		string strBlue = Utils.ColorToHex(CommonText.textColors[10]);
		string strOrange = Utils.ColorToHex(CommonText.textColors[9]);
		string strText = string.Format
			("确定以<color={0}>{1}</color>金元宝的价格，购买【<color={2}>{3}</color>】X{4}？", strBlue,
			Control.packageManager.SelectProps.BizAttr.iBuyPrice, Utils.ColorToHex(CommonText.textColors[iColor]), Control.packageManager.SelectProps.strName,
			Control.packageManager.SelectProps.iCurStack
			);

		string TipChangeGift = string.Format
			("<color={0}>温馨提示：</color>\n\n<color={1}>您即将购买价格高于1000金元宝的高价物品，是否继续操作？</color>", strBlue, strOrange);

		// Prices of 1000 or more first show a warning. Its event holds the guid and the normal
		// confirmation text, which are presumably shown next.
		if (Control.packageManager.SelectProps.BizAttr.iBuyPrice >= 1000)
		{
			BuyAuctionHighPriceQuestion tmpEvent = new BuyAuctionHighPriceQuestion();
			tmpEvent.SetData(Control.packageManager.SelectProps.id, strText);
			ShowInfoGUI badgesGUI = new ShowInfoGUI(true, TipChangeGift, "温馨提示");
			badgesGUI.SetGUIEvent(tmpEvent);
			Control.guiManager.OpenGUI(badgesGUI);
		}
		else
		{
			BuyFromAuctionQuestion tmpEvent = new BuyFromAuctionQuestion();
			tmpEvent.SetData(Control.packageManager.SelectProps.id);
			QuestionGUI questionGUI = new QuestionGUI(strText, tmpEvent);
			Control.guiManager.OpenGUI(questionGUI);
		}
	}
	
	/// <summary>
	/// 处理与其他玩家的交易请求
	/// </summary>
	public void HandleBusinessWithOther(long targetID)
	{
		// Both players must reach Config.REQUEST_BUSINESS_LEVEL, and the target must be within
		// Config.REQUEST_BUSINESS_DISTANCE of the player, before a trade request is sent.
		if (PlayerManager.player.iLevel < Config.REQUEST_BUSINESS_LEVEL)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您未达到10级，不能进行交易！", false));
			return;
		}
		
		// The target's data is cast to Military, so the target id must belong to an actor whose
		// data has that type.
		Military tmpData = (Military)Control.actorManager.FindActorScript(targetID).GetData();
		
		// 获取Actor的位置
		bool isClientPos;
		Vector3 tPos = Control.actorManager.FindActorPos(targetID, out isClientPos);
		
		if (tmpData.iLevel < Config.REQUEST_BUSINESS_LEVEL)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "对方未达到10级，不能进行交易！", false));
			return;
		}
		
		if (Vector3.Distance(PlayerManager.playerPos.position, tPos) > Config.REQUEST_BUSINESS_DISTANCE)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "目标距离过远！", false));
			return;
		}
		
		Control.businessManager.RequestBusinessToOther(true, targetID, null);
	}

	#endregion	
	
	// 释放所有交易列表数据
	public void Reset()
	{
		// A cached icon is freed by its picture name only when a texture was loaded, and then the
		// texture reference is cleared.
		if (NPCSellList != null)
		{
			for (int i = 0; i < NPCSellList.Count; i++)
			{
				if (NPCSellList[i].texPicture != null)
				{
					Resource.FreeIcon(NPCSellList[i].strPictureName);
					NPCSellList[i].texPicture = null;
				}
			}
			NPCSellList.Clear();
			NPCSellList = null;
		}
		
		if (PlayerSellList != null)
		{
			for (int i = 0; i < PlayerSellList.Count; i++)
			{
				if (PlayerSellList[i].texPicture != null)
				{
					Resource.FreeIcon(PlayerSellList[i].strPictureName);
					PlayerSellList[i].texPicture = null;
				}
			}
			PlayerSellList = null;
		}
		
		if (NPCGetBackList != null)
		{
			for (int i = 0; i < NPCGetBackList.Count; i++)
			{
				if (NPCGetBackList[i].texPicture != null)
				{
					Resource.FreeIcon(NPCGetBackList[i].strPictureName);
					NPCGetBackList[i].texPicture = null;
				}
			}
			NPCGetBackList = null;
		}
		
		// The StoreSellList array itself is kept, but every slot is cleared and set to null, so
		// the next store reply recreates its list.
		if (StoreSellList != null)
		{
			for (int j = 0; j < StoreSellList.Length; j++)
			{
				if (StoreSellList[j] != null)
				{
					for (int i = 0; i < StoreSellList[j].Count; i++)
					{
						if (StoreSellList[j][i].texPicture != null)
						{
							Resource.FreeIcon(StoreSellList[j][i].strPictureName);
							StoreSellList[j][i].texPicture = null;
						}
					}
					StoreSellList[j].Clear();
					StoreSellList[j] = null;
				}
			}
		}
		
		// Auction lists go through FreeAllAuctionList, so their countdown events are removed from
		// the timer manager as well.
		FreeAllAuctionList();
		
		if (MyAuctionList != null)
		{
			MyAuctionList.Clear();
			MyAuctionList = null;
		}
	}
	
	// 释放掉NPC和商城列表占据的内存（对应界面未打开时）
	public void FreeNPCandStoreSellList()
	{
		// Each list is freed only while its own GUI is closed, so an open shop keeps its data.
		// NPCGetBackList and the auction lists are not touched here.
		if (Control.guiManager.FindGUI(GUIDef.GUI_NPCBusinessGUI) == null)
		{
			if (NPCSellList != null)
			{
				for (int i = 0; i < NPCSellList.Count; i++)
				{
					if (NPCSellList[i].texPicture != null)
					{
						Resource.FreeIcon(NPCSellList[i].strPictureName);
						NPCSellList[i].texPicture = null;
					}
				}
				NPCSellList.Clear();
				NPCSellList = null;
			}
		}
		
		if (Control.guiManager.FindGUI(GUIDef.GUI_StoreBusinessGUI) == null)
		{
			if (StoreSellList != null)
			{
				for (int j = 0; j < StoreSellList.Length; j++)
				{
					if (StoreSellList[j] != null)
					{
						for (int i = 0; i < StoreSellList[j].Count; i++)
						{
							if (StoreSellList[j][i].texPicture != null)
							{
								Resource.FreeIcon(StoreSellList[j][i].strPictureName);
								StoreSellList[j][i].texPicture = null;
							}
						}
						StoreSellList[j].Clear();
						StoreSellList[j] = null;
					}
				}
			}
		}
	}
	
}
