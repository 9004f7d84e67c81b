/*
 * Builds and tears down a table of HUD buttons keyed by Func, and drives several timed overlays on
 * the same component. InitButtons fills allBtns with each button's texture, on-screen area and
 * display level, and FreeButtons unloads those textures and drops the table. SkillMark tracks a
 * cooldown as a 0-to-1 "_Progress" value on a shader material; ColdSkill, ResetSkillCold and
 * ColdMedicine create or restart these marks. CheckPlayerZhanLiChange records a combat-power delta
 * that DrawPlayerZhanLiChange then counts up on screen. StartOpenSystemTips arms a banner that
 * DrawOpenSystemTips shows, slides off and finally clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FightGUI : MonoBehaviour
{
	/// <summary>
	/// One HUD button entry. Entries in the right, bottom_1 and bottom_2 areas keep a zero rect
	/// here, and rotateAngle is never set here.
	/// </summary>
	private class BtnItem
	{
		public Rect rect;

		public Texture2D texture;

		/// <summary>
		/// Copied from the display_level of the matching mols entry.
		/// </summary>
		public int level;

		public ShowArea showArea;

		public Func func;

		public float rotateAngle;
	}

	public class SkillMark
	{
		/// <summary>
		/// Sentinel duration: the mark stays in cooldown with progress held at 0, because Update
		/// skips it, until SetColdTime is called with another value.
		/// </summary>
		public const int COLD_FOREVER = -1000;

		private float fDuration;

		/// <summary>
		/// Seconds elapsed since the cooldown started; it is reset to 0 by each starting call to
		/// SetColdTime.
		/// </summary>
		private float fProgress;

		public bool isColdDown;

		public Material markMaterial;

		/// <summary>
		/// A duration of zero or below (other than COLD_FOREVER) leaves markMaterial null, so a
		/// later SetMarkColor does nothing until a positive duration creates it.
		/// </summary>
		public SkillMark(float duration)
		{
			SetColdTime(duration);
		}

		public void SetMarkColor(Color color)
		{
			if (markMaterial != null)
			{
				markMaterial.SetColor("_Color", color);
			}
		}

		/// <summary>
		/// Must run once per frame for progress to advance, since it adds Time.deltaTime. With
		/// duration 2 the shader value reaches 0.5 after one second and the cooldown ends once it
		/// reaches 1; the last value can slightly exceed 1. markMaterial is non-null whenever
		/// isColdDown is true, because SetColdTime creates it before setting the flag.
		/// </summary>
		public void Update()
		{
			if (isColdDown && fDuration != -1000f)
			{
				fProgress += Time.deltaTime;
				float num = fProgress / fDuration;
				markMaterial.SetFloat("_Progress", num);
				if (num >= 1f)
				{
					isColdDown = false;
				}
			}
		}

		/// <summary>
		/// A positive duration or COLD_FOREVER starts a cooldown from progress 0, creating the
		/// material on first use. Any other value ends the cooldown and shows the mark as full
		/// (progress 1) if a material exists.
		/// </summary>
		public void SetColdTime(float duration)
		{
			fDuration = duration;
			if (fDuration > 0f || fDuration == -1000f)
			{
				isColdDown = true;
				fProgress = 0f;
				if (markMaterial == null)
				{
					markMaterial = new Material(Shader.Find("TalraLia/UI Effect/CircleMask"));
				}
				markMaterial.SetFloat("_Progress", 0f);
			}
			else
			{
				isColdDown = false;
				if (markMaterial != null)
				{
					markMaterial.SetFloat("_Progress", 1f);
				}
			}
		}
	}

	public enum Func
	{
		huodong = 1,
		jiangli = 2,
		jineng = 3,
		zhuangbei = 4,
		npc = 5,
		fuben = 6,
		shangcheng = 8,
		jishou = 9,
		shejiao = 10,
		wujiang = 11,
		yuanshen = 12,
		shouhu = 13,
		renwu = 14,
		beibao = 15,
		paixing = 17,
		xitong = 18,
		juntuan = 19,
		jiangxingZhiyi = 20,
		zhenhunShenyu = 21,
		zhanying = 22,
		liaotian = 23,
		kuaijieyu = 24,
		tiaozhan = 25,
		jinnang = 26,
		qirang = 27,
		tafang = 28,
		dati = 29,
		wujinta = 30,
		jingji = 31,
		xiaozhushou = 32,
		qixingtai = 33,
		duobaoqibing = 34,
		yaoqianshu = 35,
		leitai = 36,
		jisi = 37,
		longzhenghudou = 38,
		jixianta = 39,
		xianmoshilian = 40,
		xingxiu = 49,
		zhuangbeiqianghua = 50,
		wuqishangren = 51,
		fangjushangren = 52,
		shoushishangren = 53,
		lianxudenglu = 54,
		vipjiangli = 55,
		baifangjiangli = 56,
		meirijiangli = 57,
		zuoqi = 58,
		jiayuan = 59,
		jiayuan_shangcheng = 60,
		jiayuan_cangku = 61,
		jiayuan_nongtian = 62,
		jiayuan_yutang = 63,
		chongzhijiangli = 64,
		tianjiecifu = 65,
		kuafu = 66,
		chongwuguanliyuan = 67,
		fubentasklistbtn = 68,
		shouchong = 69,
		shenbing = 70,
		PlayerInfo = 102,
		Zhanli_top_left_icon = 103
	}

	public enum ShowArea
	{
		topRight = 0,
		right = 1,
		bottom_1 = 2,
		bottom_2 = 3,
		homeland = 4,
		fubenBtn = 5
	}

	public class ModuleOpenLimit
	{
		public int id;

		public string moduleName;

		public short display_level;

		public short open_level;

		public string des;

		public string jiangli_des;
	}

	public class ZhuShou
	{
		public int id;

		public ModuleOpenLimit mol;

		public string name;

		public string des;

		public int xingji;

		public ZhuShou()
		{
		}
	}

	public class ZhuShouType
	{
		public int id;

		public string name;

		public List<ZhuShou> zhushou;

		public int minLevel;

		public ZhuShouType()
		{
		}
	}

	/// <summary>
	/// Each mols index equals the numeric value of the Func it is paired with (mols[1] with huodong
	/// = 1, mols[66] with kuafu = 66), so both change together. Each Func is added once.
	/// </summary>
	private void InitButtons()
	{
		BtnItem btnItem = new BtnItem();
		// Top-row buttons are 61 units square at y 4, with x stepping down by about 63 (656, 594,
		// 529, 466, 403, 340, 279). Both axes use scaleX so the buttons stay square; with scaleX
		// 1.5 this one sits at x 984 and is 91.5 wide.
		btnItem.rect = new Rect(656f * Utils.scaleX, 4f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_huodong", typeof(Texture2D));
		btnItem.level = mols[1].display_level;
		btnItem.showArea = ShowArea.topRight;
		btnItem.func = Func.huodong;
		allBtns.Add(btnItem.func, btnItem);
		BtnItem btnItem2 = new BtnItem();
		btnItem2.rect = new Rect(594f * Utils.scaleX, 4f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem2.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_kuafu", typeof(Texture2D));
		btnItem2.level = mols[66].display_level;
		btnItem2.showArea = ShowArea.topRight;
		btnItem2.func = Func.kuafu;
		allBtns.Add(btnItem2.func, btnItem2);
		BtnItem btnItem3 = new BtnItem();
		btnItem3.rect = new Rect(529f * Utils.scaleX, 4f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem3.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_zhuxianfuben", typeof(Texture2D));
		btnItem3.level = mols[6].display_level;
		btnItem3.showArea = ShowArea.topRight;
		btnItem3.func = Func.fuben;
		allBtns.Add(btnItem3.func, btnItem3);
		BtnItem btnItem4 = new BtnItem();
		btnItem4.rect = new Rect(466f * Utils.scaleX, 4f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem4.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_jiangli", typeof(Texture2D));
		btnItem4.level = mols[2].display_level;
		btnItem4.showArea = ShowArea.topRight;
		btnItem4.func = Func.jiangli;
		allBtns.Add(btnItem4.func, btnItem4);
		BtnItem btnItem5 = new BtnItem();
		// Placed directly under ChatSystemGUI.hideBtnRect with the same size, so it follows that
		// rect instead of the fixed grid.
		btnItem5.rect = new Rect(ChatSystemGUI.hideBtnRect.x, ChatSystemGUI.hideBtnRect.y + ChatSystemGUI.hideBtnRect.height, ChatSystemGUI.hideBtnRect.width, ChatSystemGUI.hideBtnRect.height);
		btnItem5.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_xiaozhushou", typeof(Texture2D));
		btnItem5.level = mols[32].display_level;
		btnItem5.showArea = ShowArea.topRight;
		btnItem5.func = Func.xiaozhushou;
		allBtns.Add(btnItem5.func, btnItem5);
		BtnItem btnItem6 = new BtnItem();
		btnItem6.rect = new Rect(403f * Utils.scaleX, 4f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem6.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_czjl", typeof(Texture2D));
		btnItem6.level = mols[64].display_level;
		btnItem6.showArea = ShowArea.topRight;
		btnItem6.func = Func.chongzhijiangli;
		allBtns.Add(btnItem6.func, btnItem6);
		BtnItem btnItem7 = new BtnItem();
		btnItem7.rect = new Rect(279f * Utils.scaleX, 4f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem7.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_tiangongcifu", typeof(Texture2D));
		btnItem7.level = mols[65].display_level;
		btnItem7.showArea = ShowArea.topRight;
		btnItem7.func = Func.tianjiecifu;
		allBtns.Add(btnItem7.func, btnItem7);
		BtnItem btnItem8 = new BtnItem();
		btnItem8.rect = new Rect(340f * Utils.scaleX, 4f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem8.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_schl", typeof(Texture2D));
		btnItem8.level = mols[69].display_level;
		btnItem8.showArea = ShowArea.topRight;
		btnItem8.func = Func.shouchong;
		allBtns.Add(btnItem8.func, btnItem8);
		BtnItem btnItem9 = new BtnItem();
		// renwu and shangcheng form a column at x 724, at y 83 and 148, 65 units apart.
		btnItem9.rect = new Rect(724f * Utils.scaleX, 83f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem9.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_renwu", typeof(Texture2D));
		btnItem9.level = mols[14].display_level;
		btnItem9.showArea = ShowArea.topRight;
		btnItem9.func = Func.renwu;
		allBtns.Add(btnItem9.func, btnItem9);
		BtnItem btnItem10 = new BtnItem();
		btnItem10.rect = new Rect(724f * Utils.scaleX, 148f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem10.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_shangcheng", typeof(Texture2D));
		btnItem10.level = mols[8].display_level;
		btnItem10.showArea = ShowArea.topRight;
		btnItem10.func = Func.shangcheng;
		allBtns.Add(btnItem10.func, btnItem10);
		// No rect is set for this and the following right and bottom buttons; their positions are
		// not given here.
		BtnItem btnItem11 = new BtnItem();
		btnItem11.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_paihang", typeof(Texture2D));
		btnItem11.level = mols[17].display_level;
		btnItem11.showArea = ShowArea.right;
		btnItem11.func = Func.paixing;
		allBtns.Add(btnItem11.func, btnItem11);
		BtnItem btnItem14 = new BtnItem();
		btnItem14.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_xitong", typeof(Texture2D));
		btnItem14.level = mols[18].display_level;
		btnItem14.showArea = ShowArea.right;
		btnItem14.func = Func.xitong;
		allBtns.Add(btnItem14.func, btnItem14);
		BtnItem btnItem17 = new BtnItem();
		btnItem17.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_jiangxingzhiyi", typeof(Texture2D));
		btnItem17.level = mols[20].display_level;
		btnItem17.showArea = ShowArea.bottom_2;
		btnItem17.func = Func.jiangxingZhiyi;
		allBtns.Add(btnItem17.func, btnItem17);
		BtnItem btnItem18 = new BtnItem();
		btnItem18.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_jiayuan", typeof(Texture2D));
		btnItem18.level = mols[59].display_level;
		btnItem18.showArea = ShowArea.bottom_2;
		btnItem18.func = Func.jiayuan;
		allBtns.Add(btnItem18.func, btnItem18);
		BtnItem btnItem19 = new BtnItem();
		btnItem19.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_shenbing", typeof(Texture2D));
		btnItem19.level = mols[70].display_level;
		btnItem19.showArea = ShowArea.bottom_2;
		btnItem19.func = Func.shenbing;
		allBtns.Add(btnItem19.func, btnItem19);
		BtnItem btnItem20 = new BtnItem();
		btnItem20.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_juntuan", typeof(Texture2D));
		btnItem20.level = mols[19].display_level;
		btnItem20.showArea = ShowArea.bottom_2;
		btnItem20.func = Func.juntuan;
		allBtns.Add(btnItem20.func, btnItem20);
		BtnItem btnItem23 = new BtnItem();
		btnItem23.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_jishou", typeof(Texture2D));
		btnItem23.level = mols[9].display_level;
		btnItem23.showArea = ShowArea.bottom_2;
		btnItem23.func = Func.jishou;
		allBtns.Add(btnItem23.func, btnItem23);
		BtnItem btnItem24 = new BtnItem();
		btnItem24.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_zuoqi", typeof(Texture2D));
		// This reads the display level of the zuoqi id.
		btnItem24.level = mols[58].display_level;
		btnItem24.showArea = ShowArea.bottom_1;
		btnItem24.func = Func.zuoqi;
		allBtns.Add(btnItem24.func, btnItem24);
		BtnItem btnItem25 = new BtnItem();
		btnItem25.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_wujiangka", typeof(Texture2D));
		btnItem25.level = mols[11].display_level;
		btnItem25.showArea = ShowArea.bottom_1;
		btnItem25.func = Func.wujiang;
		allBtns.Add(btnItem25.func, btnItem25);
		BtnItem btnItem26 = new BtnItem();
		btnItem26.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_shouhu", typeof(Texture2D));
		btnItem26.level = mols[13].display_level;
		btnItem26.showArea = ShowArea.bottom_1;
		btnItem26.func = Func.shouhu;
		allBtns.Add(btnItem26.func, btnItem26);
		BtnItem btnItem27 = new BtnItem();
		btnItem27.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_yuanshen", typeof(Texture2D));
		btnItem27.level = mols[12].display_level;
		btnItem27.showArea = ShowArea.bottom_1;
		btnItem27.func = Func.yuanshen;
		allBtns.Add(btnItem27.func, btnItem27);
		BtnItem btnItem28 = new BtnItem();
		btnItem28.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_xingxiu", typeof(Texture2D));
		btnItem28.level = mols[49].display_level;
		btnItem28.showArea = ShowArea.bottom_1;
		btnItem28.func = Func.xingxiu;
		allBtns.Add(btnItem28.func, btnItem28);
		BtnItem btnItem29 = new BtnItem();
		btnItem29.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_jineng", typeof(Texture2D));
		btnItem29.level = mols[3].display_level;
		btnItem29.showArea = ShowArea.bottom_1;
		btnItem29.func = Func.jineng;
		allBtns.Add(btnItem29.func, btnItem29);
		BtnItem btnItem30 = new BtnItem();
		btnItem30.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_zhuangbei", typeof(Texture2D));
		btnItem30.level = mols[4].display_level;
		btnItem30.showArea = ShowArea.bottom_1;
		btnItem30.func = Func.zhuangbei;
		allBtns.Add(btnItem30.func, btnItem30);
		BtnItem btnItem31 = new BtnItem();
		// Homeland buttons: shangcheng and cangku stack on the left edge at x 4, while nongtian
		// and yutang share the top row.
		btnItem31.rect = new Rect(4f * Utils.scaleX, 132f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		// Reuses the same texture path as the Func.shangcheng button.
		btnItem31.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_shangcheng", typeof(Texture2D));
		btnItem31.level = mols[60].display_level;
		btnItem31.showArea = ShowArea.homeland;
		btnItem31.func = Func.jiayuan_shangcheng;
		allBtns.Add(btnItem31.func, btnItem31);
		BtnItem btnItem32 = new BtnItem();
		btnItem32.rect = new Rect(4f * Utils.scaleX, 197f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem32.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_cangku", typeof(Texture2D));
		btnItem32.level = mols[61].display_level;
		btnItem32.showArea = ShowArea.homeland;
		btnItem32.func = Func.jiayuan_cangku;
		allBtns.Add(btnItem32.func, btnItem32);
		BtnItem btnItem33 = new BtnItem();
		btnItem33.rect = new Rect(466f * Utils.scaleX, 4f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem33.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_nongtian", typeof(Texture2D));
		btnItem33.level = mols[62].display_level;
		btnItem33.showArea = ShowArea.homeland;
		btnItem33.func = Func.jiayuan_nongtian;
		allBtns.Add(btnItem33.func, btnItem33);
		BtnItem btnItem34 = new BtnItem();
		btnItem34.rect = new Rect(401f * Utils.scaleX, 4f * Utils.scaleX, 61f * Utils.scaleX, 61f * Utils.scaleX);
		btnItem34.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_yutang", typeof(Texture2D));
		btnItem34.level = mols[63].display_level;
		btnItem34.showArea = ShowArea.homeland;
		btnItem34.func = Func.jiayuan_yutang;
		allBtns.Add(btnItem34.func, btnItem34);
		BtnItem btnItem35 = new BtnItem();
		// Reuses the renwu texture at a slightly smaller size of 60.
		btnItem35.rect = new Rect(264f * Utils.scaleX, 6f * Utils.scaleX, 60f * Utils.scaleX, 60f * Utils.scaleX);
		btnItem35.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_renwu", typeof(Texture2D));
		btnItem35.level = mols[68].display_level;
		btnItem35.showArea = ShowArea.fubenBtn;
		btnItem35.func = Func.fubentasklistbtn;
		allBtns.Add(btnItem35.func, btnItem35);
	}

	/// <summary>
	/// Unloads every button texture before clearing the table, then nulls allBtns.
	/// </summary>
	private void FreeButtons()
	{
		foreach (BtnItem value in allBtns.Values)
		{
			Resources.UnloadAsset(value.texture);
		}
		allBtns.Clear();
		allBtns = null;
	}

	/// <summary>
	/// The loop acts only when pos is a valid index, so an out-of-range pos is ignored. A missing
	/// mark is created lazily and an existing one is restarted. For example, pos 2 with four slots
	/// restarts or creates skillMarks[2].
	/// </summary>
	public void ColdSkill(int pos, float duration)
	{
		for (int i = 0; i < skillMarks.Length; i++)
		{
			if (i == pos)
			{
				if (skillMarks[i] == null)
				{
					skillMarks[i] = new SkillMark(duration);
				}
				else
				{
					skillMarks[i].SetColdTime(duration);
				}
				break;
			}
		}
	}

	/// <summary>
	/// A duration of 0 ends every existing cooldown and fills each mark to progress 1, including
	/// marks held at COLD_FOREVER; empty slots stay null.
	/// </summary>
	public void ResetSkillCold()
	{
		if (skillMarks == null)
		{
			return;
		}
		for (int i = 0; i < skillMarks.Length; i++)
		{
			if (skillMarks[i] != null)
			{
				skillMarks[i].SetColdTime(0f);
			}
		}
	}

	/// <summary>
	/// A time of zero or below is ignored. iType 4 drives the MP mark and 5 drives the HP mark; any
	/// other type is ignored. The black color is applied only when a mark is first created.
	/// </summary>
	public void ColdMedicine(int iType, float time)
	{
		if (!(time <= 0f))
		{
			if (iType == 4)
			{
				if (coldMPMarks == null)
				{
					coldMPMarks = new SkillMark(time);
					coldMPMarks.SetMarkColor(Color.black);
				}
				else
				{
					coldMPMarks.SetColdTime(time);
				}
			}
			else if (iType == 5)
			{
				if (coldHPMarks == null)
				{
					coldHPMarks = new SkillMark(time);
					coldHPMarks.SetMarkColor(Color.black);
				}
				else
				{
					coldHPMarks.SetColdTime(time);
				}
			}
		}
	}

	public void SetAttackActive(bool canAttack)
	{
		this.canAttack = canAttack;
	}

	/// <summary>
	/// fubenActionEvent is searched first, then normalActionEvent. The index where type is found
	/// becomes both the current and the selected action; if type is in neither list, both fall back
	/// to 0.
	/// </summary>
	public void SetPetAiType(byte type)
	{
		for (int i = 0; i < fubenActionEvent.Length; i++)
		{
			if (fubenActionEvent[i] == type)
			{
				iCurrAction = i;
				iSelectedAction = i;
				// A match in the fuben list is overridden to 0 while PlayerManager.isInScene is
				// true.
				if (PlayerManager.isInScene)
				{
					iCurrAction = 0;
					iSelectedAction = 0;
				}
				return;
			}
		}
		for (int j = 0; j < normalActionEvent.Length; j++)
		{
			if (normalActionEvent[j] == type)
			{
				iCurrAction = j;
				iSelectedAction = j;
				return;
			}
		}
		iCurrAction = 0;
		iSelectedAction = 0;
	}

	/// <summary>
	/// Pending fly items are cleared first. The string then flies toward the first open GUI in the
	/// order 1351, 1501, 251, using that GUI's data and an empty rect; if none is open, it uses
	/// this GUI's own gdata and tipsRect.
	/// </summary>
	public void FlyGetRewardString(string strInfo, float flyTime = 3.5f)
	{
		Graphics.FreeFlyIconAndString();
		OnHookGUI onHookGUI = (OnHookGUI)Control.guiManager.FindGUI(1351);
		if (onHookGUI != null)
		{
			Graphics.AddStringReadyToFly(strInfo, onHookGUI.GetGUIData(), default(Rect), flyTime, -1, tipsStyle);
			return;
		}
		MoneyTreeGUI moneyTreeGUI = (MoneyTreeGUI)Control.guiManager.FindGUI(1501);
		if (moneyTreeGUI != null)
		{
			Graphics.AddStringReadyToFly(strInfo, moneyTreeGUI.GetGUIData(), default(Rect), flyTime, -1, tipsStyle);
			return;
		}
		TaskListGUI taskListGUI = (TaskListGUI)Control.guiManager.FindGUI(251);
		if (taskListGUI != null)
		{
			Graphics.AddStringReadyToFly(strInfo, taskListGUI.GetGUIData(), default(Rect), flyTime, -1, tipsStyle);
		}
		else
		{
			Graphics.AddStringReadyToFly(strInfo, gdata, tipsRect, flyTime, -1, tipsStyle);
		}
	}

	/// <summary>
	/// Sets the delta and restarts the count-up animation. A stored value of 1000 and a total of
	/// 1300 gives a delta of 300. A zero delta is shown only while GUI 1851 is open.
	/// </summary>
	public void CheckPlayerZhanLiChange()
	{
		iStoreZhanLiChange = PlayerManager.player.iPlayerTotalZhanLi - PlayerManager.player.iPlayerStoreZhanLi;
		fZhanLiChange = 0f;
		fZhanLiShowTime = 0f;
		if (iStoreZhanLiChange != 0)
		{
			isShowZhanLiChange = true;
		}
		if (Control.guiManager.FindGUI(1851) != null && iStoreZhanLiChange == 0)
		{
			isShowZhanLiChange = true;
		}
	}

	/// <summary>
	/// The counter rises by |delta|/2 per second, so it takes about 2 seconds for any delta. For a
	/// delta of 300 it rises by 150 per second. It then snaps to the exact value and copies the
	/// total into the stored value, so the next check starts from zero. After that it stays visible
	/// for 4 more seconds.
	/// </summary>
	public void DrawPlayerZhanLiChange()
	{
		if (!isShowZhanLiChange)
		{
			return;
		}
		if (iStoreZhanLiChange > 0)
		{
			if (fZhanLiChange < (float)iStoreZhanLiChange)
			{
				fZhanLiChange += Time.deltaTime * (float)iStoreZhanLiChange / 2f;
			}
			else
			{
				fZhanLiChange = iStoreZhanLiChange;
				PlayerManager.player.iPlayerStoreZhanLi = PlayerManager.player.iPlayerTotalZhanLi;
				fZhanLiShowTime += Time.deltaTime;
			}
			// The hide flag is set here, but the rest of this frame's drawing still runs.
			if (fZhanLiShowTime >= 4f)
			{
				isShowZhanLiChange = false;
			}
			GUI.DrawTexture(rectZhanLiChangeBG, texZhanLiUpBG);
			// The label is drawn twice, first offset by 1 unit in a darker style as a shadow, then
			// at its own position.
			GUI.Label(new Rect(rectZhanLiChange.x + 1f, rectZhanLiChange.y + 1f, rectZhanLiChange.width, rectZhanLiChange.height), string.Empty + (int)fZhanLiChange, CommonText.str22middleStyles[11]);
			GUI.Label(rectZhanLiChange, string.Empty + (int)fZhanLiChange, CommonText.str22middleStyles[10]);
		}
		else if (iStoreZhanLiChange < 0)
		{
			if (fZhanLiChange < Mathf.Abs(iStoreZhanLiChange))
			{
				fZhanLiChange += Time.deltaTime * (float)Mathf.Abs(iStoreZhanLiChange) / 2f;
			}
			else
			{
				fZhanLiChange = Mathf.Abs(iStoreZhanLiChange);
				PlayerManager.player.iPlayerStoreZhanLi = PlayerManager.player.iPlayerTotalZhanLi;
				fZhanLiShowTime += Time.deltaTime;
			}
			if (fZhanLiShowTime >= 4f)
			{
				isShowZhanLiChange = false;
			}
			GUI.DrawTexture(rectZhanLiChangeBG, texZhanLiDownBG);
			GUI.Label(new Rect(rectZhanLiChange.x + 1f, rectZhanLiChange.y + 1f, rectZhanLiChange.width, rectZhanLiChange.height), string.Empty + (int)fZhanLiChange, CommonText.str22middleStyles[11]);
			GUI.Label(rectZhanLiChange, string.Empty + (int)fZhanLiChange, CommonText.str22middleStyles[9]);
		}
		else if (iStoreZhanLiChange == 0)
		{
			fZhanLiShowTime += Time.deltaTime;
			if (fZhanLiShowTime >= 2f)
			{
				isShowZhanLiChange = false;
			}
			GUI.DrawTexture(rectZhanLiChangeBG, texZhanLiUpBG);
			GUI.Label(new Rect(rectZhanLiChange.x + 1f, rectZhanLiChange.y + 1f, rectZhanLiChange.width, rectZhanLiChange.height), "战力无变化", CommonText.str18middleStyles[11]);
			GUI.Label(rectZhanLiChange, "战力无变化", CommonText.str18middleStyles[9]);
		}
	}

	/// <summary>
	/// Unlike the button layout, these rects scale x and y separately. They are rebuilt on each
	/// call, which restores the position after a previous slide-out.
	/// </summary>
	public void StartOpenSystemTips(TipGuild guild)
	{
		openSystemTipGuild = guild;
		fStoreOpenSystemTipsTime = Time.time;
		if (texOpenSystemTips == null)
		{
			texOpenSystemTips = (Texture2D)Resources.Load("UI3/sys1_tishi_2", typeof(Texture2D));
		}
		rectOpenSystemTipsBG = new Rect(242f * Utils.scaleX, 80f * Utils.scaleY, 317f * Utils.scaleX, 108f * Utils.scaleY);
		rectOpenSystemTips = new Rect(308f * Utils.scaleX, 159f * Utils.scaleY, 196f * Utils.scaleX, 18f * Utils.scaleY);
		Control.audioManager.PlayUISound("ui/sg_yx_xinxi", false);
	}

	/// <summary>
	/// The banner is drawn in place for fOpenSystemTipsStayTime seconds. It then slides left at
	/// 2000 × scaleX units per second until fOpenSystemTipsTime has passed. At that point the guild
	/// is cleared and tipsGuildManager is asked to check again.
	/// </summary>
	private void DrawOpenSystemTips()
	{
		if (openSystemTipGuild != null)
		{
			if (Time.time - fStoreOpenSystemTipsTime >= fOpenSystemTipsTime)
			{
				openSystemTipGuild = null;
				Control.tipsGuildManager.CheckNeedDraw();
				return;
			}
			// The material is built with fixed light settings on the first frame, and _LightPos is
			// animated only on later frames.
			if (materialOpenSystem == null)
			{
				materialOpenSystem = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
				materialOpenSystem.SetFloat("_LightWidth", 0.1f);
				materialOpenSystem.SetFloat("_LightPower", 1.5f);
				materialOpenSystem.SetFloat("_LightAngel", 0.2f);
			}
			else
			{
				materialOpenSystem.SetFloat("_LightPos", Time.time * 0.5f);
			}
			if (materialOpenSystem != null)
			{
				if (Time.time - fStoreOpenSystemTipsTime < fOpenSystemTipsStayTime)
				{
					UnityEngine.Graphics.DrawTexture(rectOpenSystemTipsBG, texOpenSystemTips, materialOpenSystem);
					GUI.Label(rectOpenSystemTips, openSystemTipGuild.strTips, CommonText.str18middleStyles[2]);
					return;
				}
				rectOpenSystemTipsBG.x -= Time.deltaTime * 2000f * Utils.scaleX;
				rectOpenSystemTips.x -= Time.deltaTime * 2000f * Utils.scaleX;
				UnityEngine.Graphics.DrawTexture(rectOpenSystemTipsBG, texOpenSystemTips, materialOpenSystem);
				GUI.Label(rectOpenSystemTips, openSystemTipGuild.strTips, CommonText.str18middleStyles[2]);
			}
		}
	}
}
