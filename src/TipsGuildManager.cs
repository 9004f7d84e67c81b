/*
 * Decides when to show guidance pop-ups and sets the status flags that drive them. New items,
 * system unlocks and level changes are the triggers. CheckPropTips and CheckUseLevelBox build item
 * tips through the private Handle methods, each called with isCheck true. CheckOpenSystemTips
 * copies records loaded from the data file into the same queue. Draw shows at most one queued tip
 * per call, and only while needDraw is set and no other GUI is open. When the player presses the
 * tip's button, HandleUseProps calls the same Handle method with isCheck false to carry out the
 * action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TipsGuildManager
{
	/// <summary>
	/// Draw handles the two kinds differently: huodewupin tips become a TipsGuildGUI, and
	/// kaiqixitong tips go to CheckOpenNewSystem.
	/// </summary>
	public enum TipsType
	{
		/// <summary>
		/// Set to 1, so kaiqixitong is 2. LoadData casts a raw byte to this type, and Draw discards
		/// any tip whose byte is neither value.
		/// </summary>
		huodewupin = 1,
		kaiqixitong
	}

	/// <summary>
	/// Says which Handle method a tip belongs to. Null means no tip type has been handled recently,
	/// so nothing is suppressed as a repeat.
	/// </summary>
	public enum PropsType
	{
		Null,
		Equipment,
		Stones,
		FashionDress,
		BronzeBox,
		Pet,
		CatchPetProps,
		FeedPedProps,
		WuXingProps,
		SkillBook,
		QingYu,
		BaiYu,
		YangZhiYu,
		ZiZhuangTuPu,
		BeiDongJiNengBox,
		ChiBang,
		LevelBox,
		PetSkillStone,
		ShenBingSuiPian
	}

	/// <summary>
	/// System-unlock tip records keyed by eventId, filled by LoadData and looked up by
	/// CheckOpenSystemTips.
	/// </summary>
	private Dictionary<int, TipGuild> tipGuilds = new Dictionary<int, TipGuild>();

	/// <summary>
	/// Pending tips in first-in, first-out order. The Handle methods and CheckOpenSystemTips add to
	/// it, and only Draw removes from it.
	/// </summary>
	private Queue<TipGuild> disTipGuilds = new Queue<TipGuild>();

	/// <summary>
	/// Gate for Draw. It is cleared when a tip GUI is opened and set again by CheckNeedDraw or by
	/// the next enqueue.
	/// </summary>
	public bool needDraw;

	/// <summary>
	/// Maximum number of times CreatTeamTips will show its message between calls to Reset.
	/// </summary>
	private int iCreatTeamTipsCount = 3;

	/// <summary>
	/// These static flags are recomputed by CheckRaiseZhanLiSystem. isExistSystemToRaiseZhanLi is
	/// true when any of the others was set.
	/// </summary>
	public static bool isEquipStreng;
	public static bool isInsertStone;
	public static bool isHighLevelStone;
	public static bool isLevelUpEquip;
	public static bool isLevelUpSkill;
	public static bool isSpiritStreng;
	public static bool isGeneralGrow;
	public static bool isHolyBeastGrow;
	public static bool isRidingGrow;
	public static bool isExistSystemToRaiseZhanLi;

	/// <summary>
	/// Type of the most recent item tip from CheckPropTips. Later items of the same type are
	/// skipped until it changes or HandleUseProps sets it back to Null.
	/// </summary>
	private TipsGuildManager.PropsType lastPropsType;
	public static bool isShowRaiseZhanLiIcon = true;
	public static int iMissionGuildLevel = 10;

	/// <summary>
	/// Result of the last CheckAutoFightGuide call, read through IsShowAutoFightGuide.
	/// </summary>
	private bool isShowAutoFightGuilde;
	/// <summary>
	/// Number of times CreatTeamTips has shown its message. Reset sets it back to zero.
	/// </summary>
	private int iCreatTeamAreadyTipsCount;

	/// <summary>
	/// Loads the unlock-tip table right away, so CheckOpenSystemTips can match event ids as soon as
	/// the instance exists.
	/// </summary>
	public TipsGuildManager()
	{
		this.LoadData();
	}

	/// <summary>
	/// Sets needDraw again after Draw cleared it for an opened tip, so the next queued tip can be
	/// shown once the screen is free.
	/// </summary>
	public void CheckNeedDraw()
	{
		if (this.disTipGuilds.Count > 0)
		{
			this.needDraw = true;
		}
	}

	/// <summary>
	/// Shows at most one queued tip per call. While any GUI or the fight GUI's open-system tip is
	/// showing, the queue is left untouched so the tip waits.
	/// </summary>
	public void Draw()
	{
		if (this.needDraw && this.disTipGuilds.Count > 0)
		{
			if (Control.guiManager.IsHaveOpenGUI() || Control.fightGUI.openSystemTipGuild != null)
			{
				return;
			}
			// The tip is dequeued before the checks below. Any early return after this point drops
			// the tip for good.
			TipGuild tipGuild = this.disTipGuilds.Dequeue();
			if (tipGuild != null && (tipGuild.tipsType == TipsGuildManager.TipsType.huodewupin || tipGuild.tipsType == TipsGuildManager.TipsType.kaiqixitong))
			{
				// While the guide is active, an item tip is discarded rather than deferred.
				if (tipGuild.tipsType == TipsGuildManager.TipsType.huodewupin && Control.guideManager.GetState())
				{
					return;
				}
				if (tipGuild.tipsType == TipsGuildManager.TipsType.huodewupin)
				{
					if (tipGuild.props != null)
					{
						// The item may have been used, sold or moved since the tip was queued. If
						// it is gone, the tip is dropped and needDraw stays set, so the next call
						// moves on to the next tip.
						Props props = Control.packageManager.FoundPropsByGuid(tipGuild.props.id, 1);
						if (props != null)
						{
							// Clearing needDraw keeps later tips from stacking on this one until
							// something calls CheckNeedDraw or enqueues again.
							this.needDraw = false;
							TipsGuildGUI iGUI = new TipsGuildGUI(tipGuild.tipsType, tipGuild.strTips, tipGuild.strBtn, tipGuild.props, tipGuild.propsType, tipGuild.isCanClose);
							Control.guiManager.OpenGUI(iGUI);
						}
					}
				}
				else if (tipGuild.tipsType == TipsGuildManager.TipsType.kaiqixitong)
				{
					// Unlock tips are shown without any item check.
					this.needDraw = false;
					this.CheckOpenNewSystem(tipGuild);
				}
			}
		}
	}

	/// <summary>
	/// Queues the loaded tip for eventId, but only if a record exists and a tip with the same
	/// eventId is not already waiting. Repeated events therefore add only one entry.
	/// </summary>
	public void CheckOpenSystemTips(int eventId)
	{
		TipGuild item;
		if (this.tipGuilds.TryGetValue(eventId, out item) && this.CheckDispQueue(item.eventId))
		{
			this.disTipGuilds.Enqueue(item);
			this.needDraw = true;
		}
	}

	/// <summary>
	/// Returns true when no tip in the queue has eventId i. This is a linear scan of the whole
	/// queue.
	/// </summary>
	private bool CheckDispQueue(int i)
	{
		bool result = true;
		foreach (TipGuild tipGuild in this.disTipGuilds)
		{
			if (tipGuild.eventId == i)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Builds the event-id lookup from the data file. The table is keyed by eventId, so a duplicate
	/// event id makes Add throw; the empty catch then keeps only the records read before it. The
	/// constructor runs before the install puts the table in place, so a role's login reads it again.
	/// </summary>
	public void LoadData()
	{
		// If the file is missing, the table keeps whatever it already held. Close is still called.
		FileIO fileIO = new FileIO("d", "ti_yindao_tishi.dat", true);
		if (fileIO.CheckFile())
		{
			try
			{
				// Clearing first makes a repeated load replace the table instead of adding to it.
				this.tipGuilds.Clear();
				// A record count comes first, followed by each record's fields in the order read
				// below. This order must match the file layout exactly.
				short num = fileIO.GetShort();
				for (int i = 0; i < (int)num; i++)
				{
					TipGuild tipGuild = new TipGuild();
					tipGuild.id = fileIO.GetInt();
					tipGuild.tipsType = (TipsGuildManager.TipsType)fileIO.GetByte();
					tipGuild.eventId = fileIO.GetInt();
					tipGuild.strTips = fileIO.GetString();
					tipGuild.sysId = fileIO.GetInt();
					this.tipGuilds.Add(tipGuild.eventId, tipGuild);
				}
			}
			catch (Exception)
			{
			}
		}
		fileIO.Close();
	}

	/// <summary>
	/// Looks at newly received items in list order and may queue one tip per item. A null list,
	/// null entries and items the package manager reports as unusable are skipped.
	/// </summary>
	public void CheckPropTips(List<Props> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null)
			{
				if (Control.packageManager.CheckPropsCanBeUse(list[i]))
				{
					int iPropsId = list[i].iPropsId;
					int iBigType = list[i].iBigType;
					int iSecondType = list[i].iSecondType;
					// Equipment is always checked, with no repeat suppression, because
					// HandleEquipment does its own comparison against the worn item.
					if (iBigType == PackageManager.iEnumBigType[1])
					{
						this.HandleEquipment(list[i], true);
						this.lastPropsType = TipsGuildManager.PropsType.Equipment;
					}
					else if (iBigType == PackageManager.iEnumBigType[2])
					{
						// Suppression only compares with the type handled just before. With items
						// stone, stone, fashion, stone, the first stone is handled, the second is
						// skipped, fashion is handled, and the last stone is handled again.
						if (this.lastPropsType != TipsGuildManager.PropsType.Stones)
						{
							this.HandleStones(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.Stones;
						}
					}
					else if (iBigType == PackageManager.iEnumBigType[8])
					{
						if (this.lastPropsType != TipsGuildManager.PropsType.FashionDress)
						{
							this.HandleFashionDress(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.FashionDress;
						}
					}
					else if (iBigType == PackageManager.iEnumBigType[5])
					{
						// The checks in this branch are separate ifs, so one item can trigger more
						// than one Handle call if it matches several ids or second types.
						if (iPropsId == 50201101 || iPropsId == 50201001)
						{
							if (this.lastPropsType != TipsGuildManager.PropsType.BronzeBox)
							{
								this.HandleBronzeBox(list[i], true);
								this.lastPropsType = TipsGuildManager.PropsType.BronzeBox;
							}
						}
						// Each of these hard-coded item ids and second types maps to exactly one
						// Handle method.
						if (iPropsId == 52214001 && this.lastPropsType != TipsGuildManager.PropsType.BeiDongJiNengBox)
						{
							this.HandleBeiDongSkillBox(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.BeiDongJiNengBox;
						}
						if (iPropsId == 52405032 && this.lastPropsType != TipsGuildManager.PropsType.ChiBang)
						{
							this.HandleChiBang(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.ChiBang;
						}
						if (iSecondType == PackageManager.iEnumConsumeType[9] && this.lastPropsType != TipsGuildManager.PropsType.SkillBook)
						{
							this.HandleSkillBook(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.SkillBook;
						}
						if (iSecondType == PackageManager.iEnumConsumeType[15] && this.lastPropsType != TipsGuildManager.PropsType.Pet)
						{
							this.HandlePet(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.Pet;
						}
						if (iSecondType == PackageManager.iEnumConsumeType[17] && this.lastPropsType != TipsGuildManager.PropsType.CatchPetProps)
						{
							this.HandleCatchPetProps(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.CatchPetProps;
						}
						if (iSecondType == PackageManager.iEnumConsumeType[18] && this.lastPropsType != TipsGuildManager.PropsType.FeedPedProps)
						{
							this.HandleFeedPedProps(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.FeedPedProps;
						}
						if (iSecondType == PackageManager.iEnumConsumeType[26] && this.lastPropsType != TipsGuildManager.PropsType.WuXingProps)
						{
							this.HandleWuXingProps(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.WuXingProps;
						}
					}
					else if (iBigType == PackageManager.iEnumBigType[3])
					{
						if (iPropsId == 30400001 && this.lastPropsType != TipsGuildManager.PropsType.QingYu)
						{
							this.HandleQingYu(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.QingYu;
						}
						if (iPropsId == 30400002 && this.lastPropsType != TipsGuildManager.PropsType.BaiYu)
						{
							this.HandleBaiYu(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.BaiYu;
						}
						if (iPropsId == 30400003 && this.lastPropsType != TipsGuildManager.PropsType.YangZhiYu)
						{
							this.HandleYangZhiYu(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.YangZhiYu;
						}
						if (iPropsId == 30545001 && this.lastPropsType != TipsGuildManager.PropsType.ZiZhuangTuPu)
						{
							this.HandleZiZhuangTuPu(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.ZiZhuangTuPu;
						}
						if (iPropsId == 30400106 && this.lastPropsType != TipsGuildManager.PropsType.PetSkillStone)
						{
							this.HandlePetSkill(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.PetSkillStone;
						}
						// Unlike the other cases, this one does not check lastPropsType, so every
						// matching item reaches HandleShenBingSuiPian.
						if (iSecondType == PackageManager.iEnumDebris[14])
						{
							this.HandleShenBingSuiPian(list[i], true);
							this.lastPropsType = TipsGuildManager.PropsType.ShenBingSuiPian;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs when the player acts on a tip. It carries out the action of the Handle method matching
	/// type, calling it with isCheck false.
	/// </summary>
	public void HandleUseProps(Props p, TipsGuildManager.PropsType type)
	{
		// Checks that the item is still in the package by its id. If it is not, a message is
		// shown, no action runs, and the repeat suppression is cleared.
		Props props = Control.packageManager.FoundPropsByGuid(p.id, 1);
		if (props == null)
		{
			this.lastPropsType = TipsGuildManager.PropsType.Null;
			TipsInfoGUI iGUI = new TipsInfoGUI(1, 2, "该物品已不在背包中!", CommonText.textColors[9], false);
			Control.guiManager.OpenGUI(iGUI);
			return;
		}
		switch (type)
		{
		case TipsGuildManager.PropsType.Equipment:
			this.HandleEquipment(p, false);
			break;
		case TipsGuildManager.PropsType.Stones:
			this.HandleStones(p, false);
			break;
		case TipsGuildManager.PropsType.FashionDress:
			this.HandleFashionDress(p, false);
			break;
		case TipsGuildManager.PropsType.BronzeBox:
			this.HandleBronzeBox(p, false);
			break;
		case TipsGuildManager.PropsType.Pet:
			this.HandlePet(p, false);
			break;
		case TipsGuildManager.PropsType.CatchPetProps:
			this.HandleCatchPetProps(p, false);
			break;
		case TipsGuildManager.PropsType.FeedPedProps:
			this.HandleFeedPedProps(p, false);
			break;
		case TipsGuildManager.PropsType.WuXingProps:
			this.HandleWuXingProps(p, false);
			break;
		case TipsGuildManager.PropsType.SkillBook:
			this.HandleSkillBook(p, false);
			break;
		case TipsGuildManager.PropsType.QingYu:
			this.HandleQingYu(p, false);
			break;
		case TipsGuildManager.PropsType.BaiYu:
			this.HandleBaiYu(p, false);
			break;
		case TipsGuildManager.PropsType.YangZhiYu:
			this.HandleYangZhiYu(p, false);
			break;
		case TipsGuildManager.PropsType.ZiZhuangTuPu:
			this.HandleZiZhuangTuPu(p, false);
			break;
		case TipsGuildManager.PropsType.BeiDongJiNengBox:
			this.HandleBeiDongSkillBox(p, false);
			break;
		case TipsGuildManager.PropsType.ChiBang:
			this.HandleChiBang(p, false);
			break;
		case TipsGuildManager.PropsType.LevelBox:
			this.HandleLevelBox(p, false);
			break;
		case TipsGuildManager.PropsType.PetSkillStone:
			this.HandlePetSkill(p, false);
			break;
		case TipsGuildManager.PropsType.ShenBingSuiPian:
			this.HandleShenBingSuiPian(p, false);
			break;
		}
		// Resetting lastPropsType after acting lets the next item of the same type raise a tip
		// again.
		this.lastPropsType = TipsGuildManager.PropsType.Null;
	}

	/// <summary>
	/// In check mode, it queues a tip when the new piece beats what is worn in the same position.
	/// In action mode, it equips the piece.
	/// </summary>
	private void HandleEquipment(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			// Pieces of quality PackageManager.iEnumQuality[5] or higher never get a tip.
			if (p.iQuality >= PackageManager.iEnumQuality[5])
			{
				return;
			}
			// Only the first worn entry with the same iPosition is compared. If no entry matches,
			// no tip is queued.
			foreach (Props props in Control.equipmentManager.DressEquipment)
			{
				if (props.iPosition == p.iPosition)
				{
					// A tip is raised if the slot is empty (id at or below 0), if the new piece is
					// better in one measure and equal in the other, or if it is better in both.
					// For example, worn level 20 quality 2 against new level 20 quality 3 gives a
					// tip, but new level 25 quality 1 does not.
					bool flag = false;
					if (props.id <= 0L)
					{
						flag = true;
					}
					if (p.iLevel == props.iLevel && p.iQuality > props.iQuality)
					{
						flag = true;
					}
					if (p.iQuality == props.iQuality && p.iLevel > props.iLevel)
					{
						flag = true;
					}
					if (p.iLevel > props.iLevel && p.iQuality > props.iQuality)
					{
						flag = true;
					}
					if (flag)
					{
						TipGuild tipGuild = new TipGuild();
						tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
						tipGuild.strTips = "获得更好的装备";
						tipGuild.strBtn = "马上装备";
						tipGuild.props = p;
						tipGuild.propsType = TipsGuildManager.PropsType.Equipment;
						// Only players above level 15 can close this tip without acting.
						if (PlayerManager.player.iLevel > 15)
						{
							tipGuild.isCanClose = true;
						}
						this.disTipGuilds.Enqueue(tipGuild);
						this.needDraw = true;
					}
					break;
				}
			}
		}
		else
		{
			// Equips the piece using the tip's position and its iWeiZhi.
			Control.equipmentManager.ChangeEquipment(true, p.iPosition, p.iWeiZhi, null);
		}
	}

	/// <summary>
	/// In check mode, it queues an open-now tip while the player is in a scene. In action mode, it
	/// uses one of the item.
	/// </summary>
	private void HandleBeiDongSkillBox(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (!PlayerManager.isInScene)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得被动技能书宝典";
			tipGuild.strBtn = "马上打开";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.BeiDongJiNengBox;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			Control.packageManager.UseProps(true, p.id, 1, null);
		}
	}

	/// <summary>
	/// Same pattern as HandleBeiDongSkillBox, but only for items whose iBinDing equals
	/// PackageManager.iEnumBinDing[4].
	/// </summary>
	private void HandleChiBang(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (!PlayerManager.isInScene)
			{
				return;
			}
			if (p.iBinDing != PackageManager.iEnumBinDing[4])
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得限时翅膀（<color=red>已绑定</color>）";
			tipGuild.strBtn = "马上装备";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.ChiBang;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			Control.packageManager.UseProps(true, p.id, 1, null);
		}
	}

	/// <summary>
	/// The tip is limited to players at level 35 or below who are in a scene. The action needs
	/// FightGUI.Func.shouhu to open successfully.
	/// </summary>
	private void HandlePetSkill(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (!PlayerManager.isInScene || PlayerManager.player.iLevel > 35)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得宠物技能洗炼石";
			tipGuild.strBtn = "马上洗炼";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.PetSkillStone;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else if (PlayerManager.isInScene && Control.fightGUI.OpenModule(FightGUI.Func.shouhu))
		{
			// All other GUIs are closed before the pet GUI opens on its page 2.
			Control.guiManager.CloseAllGUI();
			PetGUI iGUI = PetGUI.Instance(2);
			Control.guiManager.OpenGUI(iGUI);
		}
	}

	/// <summary>
	/// The tip goes only to players below level 25, and only for items with binding
	/// iEnumBinDing[4]. The action just shows an info box and uses no item.
	/// </summary>
	private void HandleShenBingSuiPian(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel >= 25)
			{
				return;
			}
			if (p.iBinDing != PackageManager.iEnumBinDing[4])
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得神兵材料";
			tipGuild.strBtn = "神兵说明";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.ShenBingSuiPian;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			string strInfo = "集齐神兵残片，可以打造<color=yellow>神兵</color>！\n\n霸气的外形和华丽的特效，等你创造！";
			Control.guiManager.OpenGUI(new ShowInfoGUI(true, strInfo, string.Empty, null));
		}
	}

	/// <summary>
	/// Queues a learn-now tip while the player is in a scene. The action uses the book through
	/// UseProps.
	/// </summary>
	private void HandleSkillBook(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (!PlayerManager.isInScene)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得新的技能书";
			tipGuild.strBtn = "马上学习";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.SkillBook;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			Control.packageManager.UseProps(true, p.id, 1, null);
		}
	}

	/// <summary>
	/// The tip is limited to level 20 or below, in a scene, for items with binding iEnumBinDing[4].
	/// It is closable. The action equips the dress using iSecondType cast to a byte as the slot.
	/// </summary>
	private void HandleFashionDress(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (!PlayerManager.isInScene || PlayerManager.player.iLevel > 20)
			{
				return;
			}
			if (p.iBinDing != PackageManager.iEnumBinDing[4])
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得新的时装（<color=red>已绑定</color>）";
			tipGuild.strBtn = "马上装备";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.FashionDress;
			tipGuild.isCanClose = true;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			Control.equipmentManager.ChangeFashionDress(true, (byte)p.iSecondType, p.iWeiZhi, null);
		}
	}

	/// <summary>
	/// The tip is limited to level 20 or below, in a scene. The action searches the worn equipment
	/// for somewhere to insert a stone.
	/// </summary>
	private void HandleStones(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel > 20)
			{
				return;
			}
			if (!PlayerManager.isInScene)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得新的宝石";
			tipGuild.strBtn = "马上镶嵌";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.Stones;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			// Opens the insert screen for the first non-empty worn piece at level 15 or above that
			// has a socket with iPropsId -1. If none qualifies, nothing happens.
			foreach (Props props in Control.equipmentManager.DressEquipment)
			{
				if (!(props.id <= 0L))
				{
					if (props.aStones != null)
					{
						if (props.iLevel >= 15)
						{
							for (int i = 0; i < props.aStones.Length; i++)
							{
								if (props.aStones[i].iPropsId == -1)
								{
									EquipInsertStonesGUI equipInsertStonesGUI = new EquipInsertStonesGUI(0, 0);
									equipInsertStonesGUI.SetMainEquip(props);
									List<int> list = new List<int>();
									list.Add(PackageManager.iEnumBigType[2]);
									PackageGUI packageGUI = new PackageGUI(true);
									// The package panel beside the insert screen is filtered to
									// big type iEnumBigType[2], the same big type CheckPropTips
									// sends to HandleStones.
									packageGUI.SetToBeShowTypes(list, null);
									FullScreenGUI iGUI = new FullScreenGUI(equipInsertStonesGUI, packageGUI);
									Control.guiManager.OpenGUI(iGUI);
									return;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The tip is limited to level 20 or below, binding iEnumBinDing[4], in a scene. The action
	/// uses the item.
	/// </summary>
	private void HandlePet(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel > 20)
			{
				return;
			}
			if (p.iBinDing != PackageManager.iEnumBinDing[4])
			{
				return;
			}
			if (!PlayerManager.isInScene)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得新的宠物";
			tipGuild.strBtn = "马上使用";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.Pet;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			Control.packageManager.UseProps(true, p.id, 1, null);
		}
	}

	/// <summary>
	/// The tip goes only to players from level 15 to level 30 who are in a scene. The action opens
	/// PetFubenGUI and does not use the item.
	/// </summary>
	private void HandleCatchPetProps(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel >= 15)
			{
				if (PlayerManager.player.iLevel <= 30)
				{
					if (!PlayerManager.isInScene)
					{
						return;
					}
					TipGuild tipGuild = new TipGuild();
					tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
					tipGuild.strTips = "捕捉新的宠物";
					tipGuild.strBtn = "马上前往";
					tipGuild.props = p;
					tipGuild.propsType = TipsGuildManager.PropsType.CatchPetProps;
					this.disTipGuilds.Enqueue(tipGuild);
					this.needDraw = true;
					return;
				}
			}
		}
		else
		{
			Control.guiManager.OpenGUI(PetFubenGUI.Instance());
		}
	}

	/// <summary>
	/// Has the same level range and scene check as HandleCatchPetProps. The action opens the pet
	/// GUI on page 0.
	/// </summary>
	private void HandleFeedPedProps(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel >= 15)
			{
				if (PlayerManager.player.iLevel <= 30)
				{
					if (!PlayerManager.isInScene)
					{
						return;
					}
					TipGuild tipGuild = new TipGuild();
					tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
					tipGuild.strTips = "安抚受伤的宠物";
					tipGuild.strBtn = "马上安抚";
					tipGuild.props = p;
					tipGuild.propsType = TipsGuildManager.PropsType.FeedPedProps;
					this.disTipGuilds.Enqueue(tipGuild);
					this.needDraw = true;
					return;
				}
			}
		}
		else
		{
			Control.guiManager.OpenGUI(PetGUI.Instance(0));
		}
	}

	/// <summary>
	/// The tip goes to players at level 35 or below with binding iEnumBinDing[4]. It also needs
	/// item 30100001 to be found in the package. The action uses the box.
	/// </summary>
	private void HandleBronzeBox(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel > 35 || p.iBinDing != PackageManager.iEnumBinDing[4])
			{
				return;
			}
			Props props = Control.packageManager.FoundPropsByPropsID(30100001, true);
			if (props == null)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得青铜宝箱(<color=red>已绑定</color>)";
			tipGuild.strBtn = "马上开启";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.BronzeBox;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			Control.packageManager.UseProps(true, p.id, 1, null);
		}
	}

	/// <summary>
	/// The tip goes only to players from level 18 to level 25 who are in a scene. The action sets
	/// the grid to select to 1 before opening the system GUI.
	/// </summary>
	private void HandleWuXingProps(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel >= 18)
			{
				if (PlayerManager.player.iLevel <= 25)
				{
					if (!PlayerManager.isInScene)
					{
						return;
					}
					TipGuild tipGuild = new TipGuild();
					tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
					tipGuild.strTips = "获得五行修炼石";
					tipGuild.strBtn = "马上修炼";
					tipGuild.props = p;
					tipGuild.propsType = TipsGuildManager.PropsType.WuXingProps;
					this.disTipGuilds.Enqueue(tipGuild);
					this.needDraw = true;
					return;
				}
			}
		}
		else
		{
			AlphardSystemManager.iShowSelectGrid = 1;
			Control.alphardSystemManager.OpenAlphardSystemGUI();
		}
	}

	/// <summary>
	/// The tip goes to players at level 40 or below. The action shows a floating text for 10
	/// seconds instead of opening a GUI.
	/// </summary>
	private void HandleQingYu(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel > 40)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = string.Format("获得青玉，可兑换<color={0}>35级紫装</color>", Utils.ColorToHex(CommonText.textColors[5]));
			tipGuild.strBtn = "知道了";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.QingYu;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			string info = string.Format("<color={0}><color=red>青玉</color>可到<color=red>兑换商人</color>处兑换<color=red>35级紫装</color>！\n也可到<color=red>商城</color>兑换成<color=red>白玉</color>！</color>", Utils.ColorToHex(CommonText.textColors[10]));
			Control.fightGUI.FlyGetRewardString(info, 10f);
		}
	}

	/// <summary>
	/// Works like HandleQingYu, but with a level limit of 55 and a different color and text.
	/// </summary>
	private void HandleBaiYu(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel > 55)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = string.Format("获得白玉，可兑换<color={0}>45级橙装</color>", Utils.ColorToHex(CommonText.textColors[6]));
			tipGuild.strBtn = "知道了";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.BaiYu;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			string info = string.Format("<color={0}><color=red>白玉</color>可到<color=red>汜水镇</color>兑换<color=red>45级橙装</color>或<color=red>图谱</color>！\n也可到<color=red>商城</color>兑换成<color=red>羊脂玉</color>或<color=red>装备材料</color>！</color>", Utils.ColorToHex(CommonText.textColors[10]));
			Control.fightGUI.FlyGetRewardString(info, 10f);
		}
	}

	/// <summary>
	/// Works like HandleQingYu, but with a level limit of 60.
	/// </summary>
	private void HandleYangZhiYu(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (PlayerManager.player.iLevel > 60)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = string.Format("获得羊脂玉，可兑换<color={0}>橙装图谱</color>", Utils.ColorToHex(CommonText.textColors[6]));
			tipGuild.strBtn = "知道了";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.YangZhiYu;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			string info = string.Format("<color={0}><color=red>羊脂玉</color>可到<color=red>汜水镇</color>兑换<color=red>橙装图谱</color>！\n也可到<color=red>商城</color>兑换<color=red>装备材料</color>！</color>", Utils.ColorToHex(CommonText.textColors[10]));
			Control.fightGUI.FlyGetRewardString(info, 10f);
		}
	}

	/// <summary>
	/// Queues a closable tip while the player is in a scene. The action looks for a worn piece that
	/// can be upgraded.
	/// </summary>
	private void HandleZiZhuangTuPu(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			if (!PlayerManager.isInScene)
			{
				return;
			}
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "获得紫装升级图谱";
			tipGuild.strBtn = "马上升级";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.ZiZhuangTuPu;
			tipGuild.isCanClose = true;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			bool flag = false;
			if (Control.equipmentManager.DressEquipment == null)
			{
				return;
			}
			foreach (Props props in Control.equipmentManager.DressEquipment)
			{
				if (!(props.id <= 0L))
				{
					// Selects the first non-empty worn piece that can level up, is exactly level
					// 35 and has quality iEnumQuality[5]. It then starts that piece's level-up
					// flow.
					if (props.isEnableUpLevel && props.iLevel == 35)
					{
						if (props.iQuality == PackageManager.iEnumQuality[5])
						{
							flag = true;
							Control.packageManager.SelectProps = props;
							Control.equipmentManager.InitEquipmentLevelUpData(true, props.iPropsId, null);
							return;
						}
					}
				}
			}
			// Only reached when no worn piece qualified, so the player gets a hint box instead.
			if (!flag)
			{
				string strInfo = "未找到可以升级的35级紫装！\n\n你可以到<color=red>兑换商人</color>处兑换；\n\n也可以到<color=red>寄售行</color>向其他玩家购买哦！";
				Control.guiManager.OpenGUI(new ShowInfoGUI(true, strInfo, "温馨提示", null));
			}
		}
	}

	/// <summary>
	/// Offers a level box only from level 5 to level 35 and only while the guide is inactive. It
	/// checks four box ids in a fixed order and queues a tip for the first one present whose level
	/// threshold is met.
	/// </summary>
	public void CheckUseLevelBox(int iLevel)
	{
		if (iLevel < 5 || iLevel > 35)
		{
			return;
		}
		if (Control.guideManager.GetState())
		{
			return;
		}
		// Thresholds rise with each id. At level 12 with no 50202001 in the package, 50202010
		// qualifies because 12 is at least 10. The ids for 20 and 30 are never reached.
		Props props = Control.packageManager.FoundPropsByPropsID(50202001, true);
		if (props != null && iLevel >= 1)
		{
			this.HandleLevelBox(props, true);
			return;
		}
		Props props2 = Control.packageManager.FoundPropsByPropsID(50202010, true);
		if (props2 != null && iLevel >= 10)
		{
			this.HandleLevelBox(props2, true);
			return;
		}
		Props props3 = Control.packageManager.FoundPropsByPropsID(50202020, true);
		if (props3 != null && iLevel >= 20)
		{
			this.HandleLevelBox(props3, true);
			return;
		}
		Props props4 = Control.packageManager.FoundPropsByPropsID(50202030, true);
		if (props4 != null && iLevel >= 30)
		{
			this.HandleLevelBox(props4, true);
			return;
		}
	}

	/// <summary>
	/// Queues a tip with no further conditions. The action uses the box.
	/// </summary>
	private void HandleLevelBox(Props p, bool isCheck = true)
	{
		if (isCheck)
		{
			TipGuild tipGuild = new TipGuild();
			tipGuild.tipsType = TipsGuildManager.TipsType.huodewupin;
			tipGuild.strTips = "可开启等级宝箱";
			tipGuild.strBtn = "马上打开";
			tipGuild.props = p;
			tipGuild.propsType = TipsGuildManager.PropsType.LevelBox;
			this.disTipGuilds.Enqueue(tipGuild);
			this.needDraw = true;
		}
		else
		{
			Control.packageManager.UseProps(true, p.id, 1, null);
		}
	}

	/// <summary>
	/// Starts the fight GUI's unlock tip, then makes the matching function flash, but only when
	/// sysId is a defined FightGUI.Func value.
	/// </summary>
	private void CheckOpenNewSystem(TipGuild tipGuild)
	{
		Control.fightGUI.StartOpenSystemTips(tipGuild);
		if (Enum.IsDefined(typeof(FightGUI.Func), tipGuild.sysId))
		{
			Control.fightGUI.HandleSingleTwinkler((FightGUI.Func)tipGuild.sysId);
		}
	}

	/// <summary>
	/// Recomputes the static flags from the worn equipment and module unlock levels. Without
	/// isHardCheck, it does nothing outside levels 16 to 60 and leaves the previous flags in place.
	/// </summary>
	public void CheckRaiseZhanLiSystem(bool isHardCheck = false)
	{
		if (!isHardCheck)
		{
			if (PlayerManager.player.iLevel <= 15)
			{
				return;
			}
			if (PlayerManager.player.iLevel > 60)
			{
				return;
			}
		}
		// Every flag is cleared first, so each one reflects only this pass.
		TipsGuildManager.isExistSystemToRaiseZhanLi = false;
		TipsGuildManager.isEquipStreng = false;
		TipsGuildManager.isInsertStone = false;
		TipsGuildManager.isHighLevelStone = false;
		TipsGuildManager.isLevelUpEquip = false;
		TipsGuildManager.isLevelUpSkill = false;
		TipsGuildManager.isSpiritStreng = false;
		TipsGuildManager.isGeneralGrow = false;
		TipsGuildManager.isHolyBeastGrow = false;
		TipsGuildManager.isRidingGrow = false;
		if (Control.equipmentManager.DressEquipment != null)
		{
			foreach (Props props in Control.equipmentManager.DressEquipment)
			{
				if (!(props.id <= 0L))
				{
					if (props.iCurStrengthen < props.iMaxStrengthen)
					{
						TipsGuildManager.isEquipStreng = true;
						TipsGuildManager.isExistSystemToRaiseZhanLi = true;
					}
					if (props.isEnableUpLevel)
					{
						TipsGuildManager.isLevelUpEquip = true;
						TipsGuildManager.isExistSystemToRaiseZhanLi = true;
					}
					// Any empty socket sets isInsertStone. isHighLevelStone is set for any
					// non-empty worn piece with a stone array, whatever its sockets hold.
					if (props.aStones != null)
					{
						for (int i = 0; i < props.aStones.Length; i++)
						{
							if (props.aStones[i].iPropsId == -1)
							{
								TipsGuildManager.isInsertStone = true;
								TipsGuildManager.isExistSystemToRaiseZhanLi = true;
							}
						}
						TipsGuildManager.isHighLevelStone = true;
						TipsGuildManager.isExistSystemToRaiseZhanLi = true;
					}
				}
			}
		}
		// Each fightGUI.mols entry used here counts as unlocked once its open_level is at or below
		// the player's level.
		if (Control.fightGUI.mols[12].open_level <= PlayerManager.player.iLevel)
		{
			TipsGuildManager.isSpiritStreng = true;
			TipsGuildManager.isExistSystemToRaiseZhanLi = true;
		}
		if (Control.fightGUI.mols[49].open_level <= PlayerManager.player.iLevel)
		{
			TipsGuildManager.isHolyBeastGrow = true;
			TipsGuildManager.isExistSystemToRaiseZhanLi = true;
		}
		if (Control.fightGUI.mols[11].open_level <= PlayerManager.player.iLevel)
		{
			TipsGuildManager.isGeneralGrow = true;
			TipsGuildManager.isExistSystemToRaiseZhanLi = true;
		}
		if (Control.fightGUI.mols[58].open_level <= PlayerManager.player.iLevel)
		{
			// The riding flag also needs the mount coefficient not to be full, so an unlocked
			// module does not raise it on its own.
			TipsGuildManager.isRidingGrow = !PlayerManager.mountManager.IsRideCoefficientFull();
			if (TipsGuildManager.isRidingGrow)
			{
				TipsGuildManager.isExistSystemToRaiseZhanLi = true;
			}
		}
		if (Control.fightGUI.mols[3].open_level <= PlayerManager.player.iLevel)
		{
			// Normal passive skills are checked only when no active skill can level up.
			TipsGuildManager.isLevelUpSkill = Control.playerManager.IsExistCanLevelUpSkill(SkillType.EInitiative);
			if (!TipsGuildManager.isLevelUpSkill)
			{
				TipsGuildManager.isLevelUpSkill = Control.playerManager.IsExistCanLevelUpSkill(SkillType.ENormalPassive);
			}
			if (TipsGuildManager.isLevelUpSkill)
			{
				TipsGuildManager.isExistSystemToRaiseZhanLi = true;
			}
		}
	}

	/// <summary>
	/// Checked in order: the scene allows auto fight, auto attack is off, and the settings GUI is
	/// not open. The guide is then shown only at levels 4 to 6 or at level 16.
	/// </summary>
	public void CheckAutoFightGuide()
	{
		if (!Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.AutoFight))
		{
			this.isShowAutoFightGuilde = false;
		}
		else if (PlayerManager.playerState.AutoAttack)
		{
			this.isShowAutoFightGuilde = false;
		}
		else if (Control.guiManager.FindGUI(GUIDef.GUI_AutoFightSetGUI) != null)
		{
			this.isShowAutoFightGuilde = false;
		}
		else if ((PlayerManager.player.iLevel >= 4 && PlayerManager.player.iLevel <= 6) || PlayerManager.player.iLevel == 16)
		{
			this.isShowAutoFightGuilde = true;
		}
		else
		{
			this.isShowAutoFightGuilde = false;
		}
	}

	/// <summary>
	/// Needs both the stored result and isInScene to be false.
	/// </summary>
	public bool IsShowAutoFightGuide()
	{
		return !PlayerManager.isInScene && this.isShowAutoFightGuilde;
	}

	/// <summary>
	/// With auto-sell on, it sells at once. Otherwise, at level 20 or below with the guide inactive
	/// and no GUI open, it sets up or asks about one-key selling.
	/// </summary>
	public void CheckSellEquipmentOnKey()
	{
		if (PackageManager.isAutoSellPackageEquip)
		{
			Control.businessManager.SellEquipBuyOnekey(true, null);
		}
		else if (PlayerManager.player.iLevel <= 20 && !Control.guideManager.GetState())
		{
			if (!Control.guiManager.IsHaveOpenGUI())
			{
				BusinessManager.SellBuyOnekeyConfig = Config.GetSellBuyOneKeyConfig();
				// A saved config that is missing or shorter than 3 characters is replaced by the
				// default, saved, and the config GUI is opened. A valid config leads to a question
				// dialog instead.
				if (BusinessManager.SellBuyOnekeyConfig == null || BusinessManager.SellBuyOnekeyConfig.Length < 3)
				{
					BusinessManager.SellBuyOnekeyConfig = "0|1|2|3|4";
					Config.SetSellBuyOneKeyConfig(BusinessManager.SellBuyOnekeyConfig);
					SellBuyOneKeyGUI iGUI = new SellBuyOneKeyGUI();
					Control.guiManager.OpenGUI(iGUI);
				}
				else
				{
					string strQuestion = "<color=red>您的背包空间不足!</color>\n\n是否按保存配置一键提炼包裹中的装备?\n\n（提炼可获得黄金和凝晶）";
					SellBuyOneKeyQuestion opt = new SellBuyOneKeyQuestion();
					QuestionGUI iGUI2 = new QuestionGUI(strQuestion, null, "提炼", "重新配置", opt, null, -1f);
					Control.guiManager.OpenGUI(iGUI2);
				}
			}
		}
	}

	/// <summary>
	/// Returns the unlock label for skill slots 1 to 4 while the player is below that slot's level,
	/// which is 2, 5, 8 or 25. For example, slot 3 at level 7 gets the level-8 label. Any other
	/// slot, or a reached level, returns null.
	/// </summary>
	public string IsSkillUnLock(int iSkillIndex)
	{
		if (iSkillIndex == 1 && PlayerManager.player.iLevel < 2)
		{
			return "2级\n解锁";
		}
		if (iSkillIndex == 2 && PlayerManager.player.iLevel < 5)
		{
			return "5级\n解锁";
		}
		if (iSkillIndex == 3 && PlayerManager.player.iLevel < 8)
		{
			return "8级\n解锁";
		}
		if (iSkillIndex == 4 && PlayerManager.player.iLevel < 25)
		{
			return "25级\n解锁";
		}
		return null;
	}

	/// <summary>
	/// Runs only when the officer level is below 1, the player is in a scene and a positive
	/// prestige requirement exists.
	/// </summary>
	public void CheckUpdateOfficer()
	{
		if (OfficerManager.iOFCLevel >= 1)
		{
			return;
		}
		if (!PlayerManager.isInScene)
		{
			return;
		}
		if (OfficerManager.iNeedShengWang <= 0)
		{
			return;
		}
		if (PlayerManager.player.iShengWang >= OfficerManager.iNeedShengWang)
		{
			// Needs the input manager's state to be true and the guide to be inactive. All GUIs
			// are closed before the officer screen and the congratulation box open.
			if (Control.inputManager.GetState())
			{
				if (Control.guideManager.GetState())
				{
					return;
				}
				Control.guiManager.CloseAllGUI();
				PlayerEquipGUI iGUI = new PlayerEquipGUI(0, 0);
				PlayerOfficerGUI iGUI2 = new PlayerOfficerGUI(true);
				FullScreenGUI iGUI3 = new FullScreenGUI(iGUI, iGUI2);
				Control.guiManager.OpenGUI(iGUI3);
				Control.guiManager.OpenGUI(new ShowInfoGUI(true, "恭喜您！现在可以提升官职了！", string.Empty, null));
			}
		}
	}

	public bool IsShowTeamGuild()
	{
		return PlayerManager.player.iLevel >= 12 && PlayerManager.player.iLevel <= 25;
	}

	/// <summary>
	/// Shows the team tip at most iCreatTeamTipsCount times during levels 12 to 25. The bracketed
	/// number counts down 3, 2, 1, because it is computed before the counter is incremented.
	/// </summary>
	public void CreatTeamTips()
	{
		if (this.IsShowTeamGuild() && this.iCreatTeamAreadyTipsCount < this.iCreatTeamTipsCount)
		{
			string strInfo = "<color=green>温馨提示</color>(" + (this.iCreatTeamTipsCount - this.iCreatTeamAreadyTipsCount) + ")";
			string str = "\n\n\n<color=red>添加好友</color>，无论好友是否在线、等级高低，\n\n都可以随时邀请其分身助战，轻松通关！";
			this.iCreatTeamAreadyTipsCount++;
			Control.guiManager.OpenGUI(new ShowInfoGUI(true, strInfo + str, string.Empty, null));
		}
	}

	/// <summary>
	/// Resets the static icon and status flags and the team-tip counter. The tip queue, the loaded
	/// table and lastPropsType are left as they are.
	/// </summary>
	public void Reset()
	{
		TipsGuildManager.isShowRaiseZhanLiIcon = true;
		TipsGuildManager.isExistSystemToRaiseZhanLi = false;
		this.iCreatTeamAreadyTipsCount = 0;
	}
}
