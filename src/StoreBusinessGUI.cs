/*
 * Draws and runs a store window on Unity's immediate-mode GUI with three tabs: two paged grids of
 * items for sale (normal and limited lists, filtered by item type) and a lucky-draw board of 24
 * reward cells. Init builds every layout rect and style from GUIResource and loads textures. Draw
 * calls ShowWindow on each GUI pass, and ShowWindow routes clicks through GUIEvent; Action ticks
 * countdowns, the draw animation and the package-button flash each frame. Sale data comes from the
 * shared BusinessManager.StoreSellList cache through CheckIfNeedRequest and SetSellList, and
 * SetLuckyLotteryData, UpdateLuckyLottery and UpdatePropsOfFlyInfo push outside results in. Close
 * calls Free, which unloads what Init loaded and nulls gdata, so the null checks in Draw and
 * Action stop both.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreBusinessGUI : IGUI
{
	/// <summary>
	/// Layout source: every rect and image index used below (rects[n], images[n]) refers to this
	/// resource's tables, and the window position and size are copied from it in Init.
	/// </summary>
	private GUIResource guiRes;

	private GuiData gdata;

	/// <summary>
	/// Two blink frames; drawers pick index 0 or 1 from Time.time modulo 0.5, so each frame shows
	/// for 0.25 s.
	/// </summary>
	private Texture2D[] texNew;

	private Texture2D[] texHot;

	/// <summary>
	/// Indexed by BizAttr.iMoneyType; slot 0 stays null, so items with money type 0 draw no
	/// currency icon, and IfMoneyEnough returns false for that type.
	/// </summary>
	private Texture2D[] texMoney;

	private Texture2D[] texTypeIcon;

	/// <summary>
	/// Thirteen badges indexed by required VIP level; ShowSellList draws one only for levels 1
	/// through 12 and skips 0.
	/// </summary>
	private Texture2D[] texVipLevel;

	private Texture2D texLimitBuy;

	private GUIStyle areaBtnDownStyle;

	private GUIStyle areaBtnUpStyle;

	/// <summary>
	/// Index 0 has no toggle: the type toggles and rectTypeBtns cover indices 1 to 5 only, and each
	/// index is cast straight to EnumStorePropsType.
	/// </summary>
	private string[] strTypeNames = new string[]
	{
		"　全部",
		"　宝石",
		"　道具",
		"　材料",
		"　消耗",
		"　坐骑时装"
	};

	/// <summary>
	/// Current on/off state of each type toggle, written by GUI.Toggle each frame; compared with
	/// isTypeSelectStore to detect a click.
	/// </summary>
	private bool[] isTypeSelect = new bool[6];

	/// <summary>
	/// Last accepted toggle state; a toggle that differs from it was clicked this frame and is
	/// either accepted (type change) or reverted.
	/// </summary>
	private bool[] isTypeSelectStore = new bool[6];

	/// <summary>
	/// Tab the user clicked; it is copied into iStoreAreaGrid only when GUIEvent(1) passes the
	/// focus and busy checks, so a blocked click does not switch tabs.
	/// </summary>
	private BusinessManager.EnumStoreSellArea iSelectAreaGrid;

	/// <summary>
	/// Tab actually shown; ShowWindow branches on it between the sell grid and the lucky board.
	/// </summary>
	private BusinessManager.EnumStoreSellArea iStoreAreaGrid;

	private BusinessManager.EnumStorePropsType enumCurSellType = BusinessManager.EnumStorePropsType.BaoShi;

	private BusinessManager.EnumStoreSellList enumCurSellList;

	private GUIStyle toggleStyle;

	private GUIStyle packageBtnStyle;

	private GUIStyle rechargeStyle;

	/// <summary>
	/// Paging state: curPage runs from 1 to maxPage, and [startIndex, endIndex) is the slice of
	/// curShowList drawn into the pageCount (6) cells, laid out perRowCount (3) per row.
	/// </summary>
	private int curPage = 1;

	private int maxPage = 1;

	private int pageCount = 6;

	private int perRowCount = 3;

	private int startIndex;

	private int endIndex = 6;

	/// <summary>
	/// Items of the current list and type, taken from BusinessManager.StoreSellList; null after
	/// FreeIcons, so ShowSellList draws only empty backgrounds.
	/// </summary>
	private List<Props> curShowList;

	/// <summary>
	/// Absolute index into curShowList of the last clicked item; SaveSelectProps and the fly text
	/// in UpdatePropsOfFlyInfo read it.
	/// </summary>
	private int selectIndex;

	/// <summary>
	/// Area for the flying text, three icon widths wide and starting at the clicked item's icon.
	/// </summary>
	private Rect rectFly;

	private Rect[] rectNames;

	private Rect[] rectLevels;

	private Rect[] rectVIPs;

	private Rect[] rectStates;

	private Rect[] rectIcons;

	private Rect[] rectBGs;

	private Rect[] rectLimitNum;

	private Rect[] rectLimitTime;

	private Rect[] rectFirstMoneyIcon;

	private Rect[] rectFirstMoneyValue;

	private Rect[] rectSecondMoneyIcon;

	private Rect[] rectSecondMoneyValue;

	private Rect[] rectBtns;

	private Rect[] rectInputNum;

	private Rect[] rectTypeBtns;

	private Rect[] rectTypeIcons;

	/// <summary>
	/// Highlight frame drawn last by ShowSellList; GUIEvent resets it to an empty Rect on every
	/// event and sets it again only for an icon click (event 9).
	/// </summary>
	private Rect rectSelect;

	/// <summary>
	/// Cell index within the page (0 to 5) of the clicked icon, as opposed to selectIndex, which
	/// indexes the whole list.
	/// </summary>
	private int iSelectRectIndex;

	/// <summary>
	/// When true and the lucky store is open, Init starts on the lucky tab rather than loading a
	/// sell list.
	/// </summary>
	private bool isShowLuckyStoreDir;

	private int luckyPiCi;

	/// <summary>
	/// Board positions are 1-based (1 to 24): luckyNewStop is the server's target cell and
	/// luckyOldStop the cell the highlight is on; Action walks the old stop forward until they
	/// match.
	/// </summary>
	private int luckyNewStop = 1;

	private int luckyOldStop = 1;

	/// <summary>
	/// Seconds left in the current draw round; Action counts it down once per elapsed second, and
	/// at zero the draw buttons are refused.
	/// </summary>
	private int luckyLeftTime;

	/// <summary>
	/// Ingot cost of one draw; a value above zero enables ingot draws, and SetLuckyLotteryData
	/// picks the ingot type by default when it is set.
	/// </summary>
	private int luckyCostIngot;

	/// <summary>
	/// Item spent on a draw. The code treats iMaxStack as the count on hand and iCurStack as the
	/// count one draw takes: the label shows them as held/cost, and each successful item draw
	/// subtracts iCurStack from iMaxStack.
	/// </summary>
	private Props luckyCostProps;

	/// <summary>
	/// Rewards for the 24 board cells in board order; entry n-1 belongs to stop n. Null means no
	/// round data, which ShowLuckyStore reports instead of a timer.
	/// </summary>
	private Props[] luckyRewardProps;

	private int luckyRewardCount = 24;

	private Texture2D[] texLuckySZ;

	private Texture2D[] texLuckySZgif;

	/// <summary>
	/// 0 pays with ingots and 1 pays with luckyCostProps; set by events 101 and 102 and by
	/// SetLuckyLotteryData.
	/// </summary>
	private byte luckyLotteryType = 1;

	/// <summary>
	/// Die face from the last result, valid from 1 to 6; it picks texLuckySZ[luckyPoint - 1].
	/// </summary>
	private int luckyPoint = 6;

	/// <summary>
	/// False from the click on the die until UpdateLuckyLottery answers; together with
	/// isPassWaitTime it decides between the rolling animation and the still face.
	/// </summary>
	private bool isLuckyGetResult = true;

	/// <summary>
	/// Minimum seconds the die animation runs after a click, measured from luckyStoreClickTime,
	/// even if the result arrives sooner.
	/// </summary>
	private float luckyWaitTime = 2f;

	private bool isPassWaitTime = true;

	private float luckyStoreClickTime = Time.time;

	/// <summary>
	/// Set once both the result and the wait are in; while it is set and the stops differ, Action
	/// steps the highlight around the board.
	/// </summary>
	private bool isMovingSelectFlag;

	/// <summary>
	/// Countdown to the next highlight step; the first step waits 0.35 s and each later one
	/// luckyMoveStoreTime (0.3 s).
	/// </summary>
	private float luckyMoveTime = 0.35f;

	private float luckyMoveStoreTime = 0.3f;

	private Rect[] rectLuckyRewards;

	private Rect[] rectLuckyRewardNames;

	private int luckySelectPropsID;

	private bool isAutoRoll;

	/// <summary>
	/// Draws per auto run; luckyAutoCountLeft counts down after each landed draw, and the run ends
	/// at zero or on a failed result.
	/// </summary>
	private int luckyAutoCount = 10;

	private int luckyAutoCountLeft;

	private Rect rectLuckyStoreFlag;

	/// <summary>
	/// Shared sub-second accumulator for the sale countdowns, separate from fLuckySecond, which
	/// drives luckyLeftTime.
	/// </summary>
	private float fLimitTimeSecond;

	private float fLuckySecond;

	/// <summary>
	/// Package-button flash: lasts fFlashTime (0.75 s) in slots of fFlashSpace (0.15 s),
	/// alternating the pressed and normal backgrounds; fStartFlashTime is the elapsed time and
	/// isFlashing gates it.
	/// </summary>
	private float fFlashTime = 0.75f;

	private float fFlashSpace = 0.15f;

	private bool isFlashing;

	private float fStartFlashTime;

	/// <summary>
	/// Default entry: normal list, first gem-type filter, and the matching toggle pre-checked in
	/// both arrays so the first frame shows no change.
	/// </summary>
	public StoreBusinessGUI(bool isShowLuckyStoreDir = false)
	{
		this.enumCurSellList = BusinessManager.EnumStoreSellList.NormalList;
		this.enumCurSellType = BusinessManager.EnumStorePropsType.BaoShi;
		this.isTypeSelect[(int)this.enumCurSellType] = true;
		this.isTypeSelectStore[(int)this.enumCurSellType] = true;
		this.iSelectAreaGrid = BusinessManager.EnumStoreSellArea.Normal;
		this.iStoreAreaGrid = BusinessManager.EnumStoreSellArea.Normal;
		this.isShowLuckyStoreDir = isShowLuckyStoreDir;
	}

	/// <summary>
	/// Opens on a given list and type, mapping the list to its tab; a list value other than the
	/// three handled keeps the enum defaults for both tab fields.
	/// </summary>
	public StoreBusinessGUI(BusinessManager.EnumStoreSellList iArea, BusinessManager.EnumStorePropsType type)
	{
		this.enumCurSellList = iArea;
		this.enumCurSellType = type;
		if (this.enumCurSellList == BusinessManager.EnumStoreSellList.NormalList)
		{
			this.iSelectAreaGrid = BusinessManager.EnumStoreSellArea.Normal;
			this.iStoreAreaGrid = BusinessManager.EnumStoreSellArea.Normal;
		}
		else if (this.enumCurSellList == BusinessManager.EnumStoreSellList.LimitList)
		{
			this.iSelectAreaGrid = BusinessManager.EnumStoreSellArea.Limit;
			this.iStoreAreaGrid = BusinessManager.EnumStoreSellArea.Limit;
		}
		else if (this.enumCurSellList == BusinessManager.EnumStoreSellList.LuckyStore)
		{
			this.iSelectAreaGrid = BusinessManager.EnumStoreSellArea.LuckyStore;
			this.iStoreAreaGrid = BusinessManager.EnumStoreSellArea.LuckyStore;
		}
		this.isTypeSelect[(int)this.enumCurSellType] = true;
		this.isTypeSelectStore[(int)this.enumCurSellType] = true;
	}

	/// <summary>
	/// Must run before Open, Draw or Action, since they dereference gdata, guiRes and the rect
	/// arrays built here.
	/// </summary>
	public void Init()
	{
		this.gdata = new GuiData();
		this.gdata.isShow = false;
		this.gdata.id = GUIDef.GUI_StoreBusinessGUI;
		this.guiRes = new GUIResource("StoreBusinessGUI", true, -1, -1);
		this.gdata.x = (int)this.guiRes.ox;
		this.gdata.y = (int)this.guiRes.oy;
		this.gdata.width = this.guiRes.width;
		this.gdata.height = this.guiRes.height;
		this.rectNames = new Rect[this.pageCount];
		this.rectLevels = new Rect[this.pageCount];
		this.rectVIPs = new Rect[this.pageCount];
		this.rectStates = new Rect[this.pageCount];
		this.rectIcons = new Rect[this.pageCount];
		this.rectBGs = new Rect[this.pageCount];
		this.rectLimitNum = new Rect[this.pageCount];
		this.rectLimitTime = new Rect[this.pageCount];
		this.rectFirstMoneyIcon = new Rect[this.pageCount];
		this.rectFirstMoneyValue = new Rect[this.pageCount];
		this.rectSecondMoneyIcon = new Rect[this.pageCount];
		this.rectSecondMoneyValue = new Rect[this.pageCount];
		this.rectBtns = new Rect[this.pageCount];
		this.rectInputNum = new Rect[this.pageCount];
		// Grid layout: cell i sits in column i % 3 and row i / 3, offset by one cell size
		// (rects[4]) each. For example, i = 4 gives column 1 and row 1, so each part moves right
		// one cell width and down one cell height from its template rect.
		for (int i = 0; i < this.pageCount; i++)
		{
			float num = (float)(i % this.perRowCount) * this.guiRes.rects[4].width;
			float num2 = (float)((i - i % this.perRowCount) / this.perRowCount) * this.guiRes.rects[4].height;
			this.rectNames[i] = new Rect(this.guiRes.rects[90].x + num, this.guiRes.rects[90].y + num2, this.guiRes.rects[90].width, this.guiRes.rects[90].height);
			this.rectLevels[i] = new Rect(this.guiRes.rects[92].x + num, this.guiRes.rects[92].y + num2, this.guiRes.rects[92].width, this.guiRes.rects[92].height);
			this.rectVIPs[i] = new Rect(this.guiRes.rects[42].x + num, this.guiRes.rects[42].y + num2, this.guiRes.rects[42].width, this.guiRes.rects[42].height);
			this.rectStates[i] = new Rect(this.guiRes.rects[3].x + num, this.guiRes.rects[3].y + num2, this.guiRes.rects[3].width, this.guiRes.rects[3].height);
			this.rectIcons[i] = new Rect(this.guiRes.rects[44].x + num, this.guiRes.rects[44].y + num2, this.guiRes.rects[44].width, this.guiRes.rects[44].height);
			this.rectBGs[i] = new Rect(this.guiRes.rects[48].x + num, this.guiRes.rects[48].y + num2, this.guiRes.rects[48].width, this.guiRes.rects[48].height);
			this.rectLimitNum[i] = new Rect(this.guiRes.rects[97].x + num, this.guiRes.rects[97].y + num2, this.guiRes.rects[97].width, this.guiRes.rects[97].height);
			this.rectLimitTime[i] = new Rect(this.guiRes.rects[98].x + num, this.guiRes.rects[98].y + num2, this.guiRes.rects[98].width, this.guiRes.rects[98].height);
			this.rectFirstMoneyIcon[i] = new Rect(this.guiRes.rects[46].x + num, this.guiRes.rects[46].y + num2, this.guiRes.rects[46].width, this.guiRes.rects[46].height);
			this.rectFirstMoneyValue[i] = new Rect(this.guiRes.rects[102].x + num, this.guiRes.rects[102].y + num2, this.guiRes.rects[102].width, this.guiRes.rects[102].height);
			this.rectSecondMoneyIcon[i] = new Rect(this.guiRes.rects[59].x + num, this.guiRes.rects[59].y + num2, this.guiRes.rects[59].width, this.guiRes.rects[59].height);
			this.rectSecondMoneyValue[i] = new Rect(this.guiRes.rects[103].x + num, this.guiRes.rects[103].y + num2, this.guiRes.rects[103].width, this.guiRes.rects[103].height);
			this.rectBtns[i] = new Rect(this.guiRes.rects[88].x + num, this.guiRes.rects[88].y + num2, this.guiRes.rects[88].width, this.guiRes.rects[88].height);
			this.rectInputNum[i] = new Rect(this.guiRes.rects[27].x + num, this.guiRes.rects[27].y + num2, this.guiRes.rects[27].width, this.guiRes.rects[27].height);
		}
		// One button per type except index 0, stacked downward by rects[8].height from the first
		// button rect.
		int num3 = this.strTypeNames.Length - 1;
		this.rectTypeBtns = new Rect[num3];
		this.rectTypeIcons = new Rect[num3];
		for (int j = 0; j < num3; j++)
		{
			float num4 = (float)j * this.guiRes.rects[8].height;
			this.rectTypeBtns[j] = new Rect(this.guiRes.rects[9].x, this.guiRes.rects[9].y + num4, this.guiRes.rects[9].width, this.guiRes.rects[9].height);
			this.rectTypeIcons[j] = new Rect(this.guiRes.rects[28].x, this.guiRes.rects[28].y + num4, this.guiRes.rects[28].width, this.guiRes.rects[28].height);
		}
		this.texVipLevel = new Texture2D[13];
		for (int k = 0; k < this.texVipLevel.Length; k++)
		{
			this.texVipLevel[k] = (Texture2D)Resources.Load("UI3/sys1_vip_vip" + k, typeof(Texture2D));
		}
		this.texLimitBuy = (Texture2D)Resources.Load("UI3/sys1_shangcheng_xian", typeof(Texture2D));
		this.texTypeIcon = new Texture2D[6];
		this.texTypeIcon[0] = this.guiRes.images[34];
		this.texTypeIcon[1] = this.guiRes.images[30];
		this.texTypeIcon[2] = this.guiRes.images[45];
		this.texTypeIcon[3] = this.guiRes.images[47];
		this.texTypeIcon[4] = this.guiRes.images[32];
		this.texTypeIcon[5] = this.guiRes.images[28];
		this.texNew = new Texture2D[2];
		this.texNew[0] = (Texture2D)Resources.Load("UI3/sys1_new_001", typeof(Texture2D));
		this.texNew[1] = (Texture2D)Resources.Load("UI3/sys1_new_002", typeof(Texture2D));
		this.texHot = new Texture2D[2];
		this.texHot[0] = (Texture2D)Resources.Load("UI3/sys1_hot_001", typeof(Texture2D));
		this.texHot[1] = (Texture2D)Resources.Load("UI3/sys1_hot_002", typeof(Texture2D));
		this.texMoney = new Texture2D[6];
		this.texMoney[0] = null;
		this.texMoney[1] = (Texture2D)Resources.Load("UI3/sys1_huobi_jintiao", typeof(Texture2D));
		this.texMoney[2] = (Texture2D)Resources.Load("UI3/sys1_huobi_yuanbao", typeof(Texture2D));
		this.texMoney[3] = (Texture2D)Resources.Load("UI3/sys1_huobi_lanzuan", typeof(Texture2D));
		this.texMoney[4] = (Texture2D)Resources.Load("UI3/sys1_xingxing_02", typeof(Texture2D));
		this.texMoney[5] = (Texture2D)Resources.Load("UI3/sys1_huobi_gongxian", typeof(Texture2D));
		this.areaBtnUpStyle = new GUIStyle();
		this.areaBtnUpStyle.normal.textColor = CommonText.textColors[0];
		this.areaBtnUpStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_biaoqianye_up", typeof(Texture2D));
		this.areaBtnUpStyle.active.textColor = CommonText.textColors[0];
		this.areaBtnUpStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_biaoqianye_down", typeof(Texture2D));
		this.areaBtnUpStyle.alignment = TextAnchor.MiddleCenter;
		this.areaBtnUpStyle.font = CommonFont.commonFont;
		this.areaBtnUpStyle.fontSize = CommonFont.normalSize;
		this.areaBtnDownStyle = new GUIStyle();
		this.areaBtnDownStyle.normal.textColor = CommonText.textColors[2];
		this.areaBtnDownStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_biaoqianye_down", typeof(Texture2D));
		this.areaBtnDownStyle.active.textColor = CommonText.textColors[2];
		this.areaBtnDownStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_biaoqianye_up", typeof(Texture2D));
		this.areaBtnDownStyle.alignment = TextAnchor.MiddleCenter;
		this.areaBtnDownStyle.font = CommonFont.commonFont;
		this.areaBtnDownStyle.fontSize = CommonFont.normalSize;
		this.toggleStyle = new GUIStyle();
		this.toggleStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
		this.toggleStyle.onNormal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
		this.toggleStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
		this.toggleStyle.font = CommonFont.commonFont;
		this.toggleStyle.fontSize = CommonFont.normalSize;
		this.toggleStyle.normal.textColor = CommonText.textColors[2];
		this.toggleStyle.onNormal.textColor = CommonText.textColors[2];
		this.toggleStyle.active.textColor = CommonText.textColors[2];
		this.toggleStyle.alignment = TextAnchor.MiddleLeft;
		this.toggleStyle.wordWrap = true;
		this.packageBtnStyle = new GUIStyle();
		this.packageBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
		this.packageBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
		this.packageBtnStyle.onNormal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
		this.packageBtnStyle.font = CommonFont.commonFont;
		this.packageBtnStyle.fontSize = CommonFont.normalSize;
		this.packageBtnStyle.normal.textColor = CommonText.textColors[2];
		this.packageBtnStyle.active.textColor = CommonText.textColors[2];
		this.packageBtnStyle.alignment = TextAnchor.MiddleLeft;
		this.rechargeStyle = new GUIStyle();
		this.rechargeStyle.normal.textColor = CommonText.textColors[2];
		this.rechargeStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn1_up", typeof(Texture2D));
		this.rechargeStyle.active.textColor = CommonText.textColors[2];
		this.rechargeStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
		this.rechargeStyle.alignment = TextAnchor.MiddleLeft;
		this.rechargeStyle.font = CommonFont.commonFont;
		this.rechargeStyle.fontSize = CommonFont.normalSize;
		// Opening on the lucky tab skips the sell list and asks for draw data only if none is held
		// yet; otherwise the current sell list is loaded or requested.
		if (this.isShowLuckyStoreDir && BusinessManager.bLuckyStoreOpenFlag == 1)
		{
			this.iSelectAreaGrid = BusinessManager.EnumStoreSellArea.LuckyStore;
			this.iStoreAreaGrid = BusinessManager.EnumStoreSellArea.LuckyStore;
			if (this.luckyRewardProps == null)
			{
				Control.businessManager.InitLuckyLotteryData(true, null);
			}
		}
		else
		{
			this.CheckIfNeedRequest();
		}
		// Package data is requested only once, when the store package cache is empty.
		if (PackageManager.storePackageProps == null)
		{
			Control.packageManager.UpdatePackageData(true, PackageManager.iEnumPackage[3], null);
		}
		// These three shared textures are loaded with true here and released with false in Free,
		// so the two calls must stay paired.
		CommonTexture2.LoadPropsBGSquare(true);
		CommonTexture2.LoadPropsColorBGSquare(true);
		CommonTexture2.LoadSelectFrameSquare(true);
		// Blinking badge for the lucky tab, placed at the tab button's right edge with the size of
		// a state badge.
		this.rectLuckyStoreFlag = new Rect(this.guiRes.rects[12].x + this.guiRes.rects[12].width - this.guiRes.rects[3].width, this.guiRes.rects[12].y, this.guiRes.rects[3].width, this.guiRes.rects[3].height);
		// Maps board stops 1 to 24 (array index 0 to 23) to layout rects, in the order the
		// highlight travels; the resource indices do not follow that order.
		this.rectLuckyRewards = new Rect[this.luckyRewardCount];
		this.rectLuckyRewards[0] = this.guiRes.rects[52];
		this.rectLuckyRewards[1] = this.guiRes.rects[54];
		this.rectLuckyRewards[2] = this.guiRes.rects[62];
		this.rectLuckyRewards[3] = this.guiRes.rects[65];
		this.rectLuckyRewards[4] = this.guiRes.rects[68];
		this.rectLuckyRewards[5] = this.guiRes.rects[72];
		this.rectLuckyRewards[6] = this.guiRes.rects[75];
		this.rectLuckyRewards[7] = this.guiRes.rects[136];
		this.rectLuckyRewards[8] = this.guiRes.rects[110];
		this.rectLuckyRewards[9] = this.guiRes.rects[116];
		this.rectLuckyRewards[10] = this.guiRes.rects[122];
		this.rectLuckyRewards[11] = this.guiRes.rects[139];
		this.rectLuckyRewards[12] = this.guiRes.rects[145];
		this.rectLuckyRewards[13] = this.guiRes.rects[104];
		this.rectLuckyRewards[14] = this.guiRes.rects[99];
		this.rectLuckyRewards[15] = this.guiRes.rects[94];
		this.rectLuckyRewards[16] = this.guiRes.rects[87];
		this.rectLuckyRewards[17] = this.guiRes.rects[84];
		this.rectLuckyRewards[18] = this.guiRes.rects[81];
		this.rectLuckyRewards[19] = this.guiRes.rects[142];
		this.rectLuckyRewards[20] = this.guiRes.rects[78];
		this.rectLuckyRewards[21] = this.guiRes.rects[119];
		this.rectLuckyRewards[22] = this.guiRes.rects[113];
		this.rectLuckyRewards[23] = this.guiRes.rects[107];
		this.rectLuckyRewardNames = new Rect[this.luckyRewardCount];
		// Name strip along the bottom 18 scaled pixels of each reward cell, drawn over a darkened
		// band.
		for (int l = 0; l < this.luckyRewardCount; l++)
		{
			this.rectLuckyRewardNames[l] = new Rect(this.rectLuckyRewards[l].x, this.rectLuckyRewards[l].y + this.rectLuckyRewards[l].height - 18f * Utils.scaleY, this.rectLuckyRewards[l].width, 18f * Utils.scaleY);
		}
	}

	/// <summary>
	/// Undoes Init: guiRes, loaded textures, style backgrounds and shared icon textures. gdata
	/// becomes null, which is what stops Draw and Action from running afterward.
	/// </summary>
	private void Free()
	{
		this.gdata = null;
		if (this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}
		this.FreeIcons();
		if (this.texVipLevel != null)
		{
			for (int i = 0; i < this.texVipLevel.Length; i++)
			{
				Resources.UnloadAsset(this.texVipLevel[i]);
			}
		}
		Resources.UnloadAsset(this.texLimitBuy);
		// Hands the timer event for dropping the cached sell lists to the timer manager; Open
		// removes it again if this window reopens.
		Control.eventTimerManager.Add(BusinessManager.freeStoreSellListTimeEvent);
		Resources.UnloadAsset(this.areaBtnUpStyle.normal.background);
		Resources.UnloadAsset(this.areaBtnUpStyle.active.background);
		this.areaBtnUpStyle = null;
		Resources.UnloadAsset(this.areaBtnDownStyle.normal.background);
		Resources.UnloadAsset(this.areaBtnDownStyle.active.background);
		this.areaBtnDownStyle = null;
		Resources.UnloadAsset(this.toggleStyle.normal.background);
		Resources.UnloadAsset(this.toggleStyle.onNormal.background);
		Resources.UnloadAsset(this.toggleStyle.active.background);
		this.toggleStyle = null;
		Resources.UnloadAsset(this.packageBtnStyle.normal.background);
		Resources.UnloadAsset(this.packageBtnStyle.active.background);
		Resources.UnloadAsset(this.packageBtnStyle.onNormal.background);
		this.packageBtnStyle = null;
		Resources.UnloadAsset(this.rechargeStyle.normal.background);
		Resources.UnloadAsset(this.rechargeStyle.active.background);
		this.rechargeStyle = null;
		// texNew and texHot both have two entries, so one loop over texNew's length unloads both.
		for (int i = 0; i < this.texNew.Length; i++)
		{
			Resources.UnloadAsset(this.texNew[i]);
			Resources.UnloadAsset(this.texHot[i]);
		}
		for (int i = 0; i < this.texMoney.Length; i++)
		{
			Resources.UnloadAsset(this.texMoney[i]);
		}
		CommonTexture2.LoadPropsBGSquare(false);
		CommonTexture2.LoadPropsColorBGSquare(false);
		CommonTexture2.LoadSelectFrameSquare(false);
		Graphics.FreeFlyIconAndString();
		this.FreeLuckyLotterySZ(true);
		this.FreeLuckyRewardsIcon();
	}

	/// <summary>
	/// Shows the window and removes the pending timer event for dropping the sell lists, if one is
	/// set.
	/// </summary>
	public void Open()
	{
		this.gdata.isShow = true;
		if (BusinessManager.freeStoreSellListTimeEvent != null)
		{
			Control.eventTimerManager.Del(BusinessManager.freeStoreSellListTimeEvent);
		}
	}

	public void Close()
	{
		this.Free();
	}

	/// <summary>
	/// Runs each frame: ticks sale countdowns, starts the board walk once the die wait and the
	/// result are both in, steps the highlight, counts down the round timer, and advances the
	/// package-button flash.
	/// </summary>
	public void Action()
	{
		if (this.gdata != null && this.gdata.isShow && this.curShowList != null)
		{
			for (int i = 0; i < this.curShowList.Count; i++)
			{
				// One shared accumulator is advanced per timed item each frame; when it passes one
				// second, the item being checked loses a second and the accumulator restarts.
				if (this.curShowList[i] != null && this.curShowList[i].BizAttr.iLeftTime > 0)
				{
					this.fLimitTimeSecond += 1f * Time.deltaTime;
					if (this.fLimitTimeSecond >= 1f)
					{
						this.curShowList[i].BizAttr.iLeftTime--;
						this.fLimitTimeSecond = 0f;
					}
				}
				else
				{
					this.curShowList[i].BizAttr.iLeftTime = 0;
				}
			}
		}
		// The walk starts only after the 2-second die animation; if the result came first, this
		// starts it, and if the result comes later, UpdateLuckyLottery starts it.
		if (!this.isPassWaitTime && Time.time - this.luckyStoreClickTime >= this.luckyWaitTime)
		{
			this.isPassWaitTime = true;
			if (this.isLuckyGetResult)
			{
				this.isMovingSelectFlag = true;
			}
		}
		if (this.isMovingSelectFlag && this.luckyOldStop != this.luckyNewStop)
		{
			this.luckyMoveTime -= Time.deltaTime;
			// Steps one cell and wraps from 24 back to 1. For example, from stop 22 to target 3
			// the highlight visits 23, 24, 1, 2, 3, five steps of 0.3 s after the first 0.35 s
			// wait.
			if (this.luckyMoveTime <= 0f)
			{
				this.luckyMoveTime = this.luckyMoveStoreTime;
				if (this.luckyOldStop == this.luckyRewardCount)
				{
					this.luckyOldStop = 1;
				}
				else
				{
					this.luckyOldStop++;
				}
				Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
				// On landing, the reward icon flies from its cell to the package button area
				// (rects[35]), the gain text flies from the die area, and the package button
				// starts flashing.
				if (this.luckyOldStop == this.luckyNewStop && this.luckyRewardProps != null && this.luckyRewardProps[this.luckyOldStop - 1] != null)
				{
					Graphics.AddIconReadyToFly(this.rectLuckyRewards[this.luckyOldStop - 1], this.guiRes.rects[35], this.luckyRewardProps[this.luckyOldStop - 1].texPicture, this.luckyRewardProps[this.luckyOldStop - 1].strPictureName, 1f);
					string arg = Utils.ColorToHex(CommonText.textColors[10]);
					string arg2 = Utils.ColorToHex(CommonText.textColors[this.luckyRewardProps[this.luckyOldStop - 1].iQuality]);
					string strName = this.luckyRewardProps[this.luckyOldStop - 1].strName;
					int iCurStack = this.luckyRewardProps[this.luckyOldStop - 1].iCurStack;
					Rect rect = new Rect(this.guiRes.rects[127].x, this.guiRes.rects[127].y, this.guiRes.rects[127].width * 2f, this.guiRes.rects[127].height);
					Graphics.AddStringReadyToFly(string.Concat(new object[]
					{
						"<color=",
						arg,
						">获得<color=",
						arg2,
						">【",
						strName,
						"】</color> x",
						iCurStack,
						"</color>"
					}), null, rect, 2f, 30, CommonText.str18leftStyles[2]);
					this.FlashTheBtnName(0);
					this.isMovingSelectFlag = false;
					// Auto draws chain here: each landing uses up one count and requests the next
					// draw directly, skipping the die wait, so the next result starts the walk at
					// once.
					if (this.isAutoRoll)
					{
						this.luckyAutoCountLeft--;
						if (this.luckyAutoCountLeft > 0)
						{
							Control.businessManager.StartLuckyLottery(true, this.luckyPiCi, this.luckyLotteryType, null);
						}
						else
						{
							this.isAutoRoll = false;
						}
					}
				}
			}
		}
		if (this.luckyLeftTime > 0)
		{
			this.fLuckySecond += Time.deltaTime;
			if (this.fLuckySecond >= 1f)
			{
				this.luckyLeftTime--;
				this.fLuckySecond = 0f;
			}
		}
		this.FlashTheBtnName(1);
	}

	/// <summary>
	/// The window uses an empty title and no style; it is brought to the front on every pass.
	/// </summary>
	public void Draw()
	{
		if (this.gdata != null && this.gdata.isShow)
		{
			GUI.Window(this.gdata.id, new Rect((float)this.gdata.x, (float)this.gdata.y, (float)this.gdata.width, (float)this.gdata.height), new GUI.WindowFunction(this.ShowWindow), string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(this.gdata.id);
		}
	}

	/// <summary>
	/// Fixed order: header and currency amounts, type toggles (not on the lucky tab), package and
	/// recharge buttons, tab body, frame art, close button, tab buttons, flying items, then a mask
	/// when the window lacks focus.
	/// </summary>
	private void ShowWindow(int iWindowID)
	{
		Graphics.DrawUIGB(0);
		GUI.DrawTexture(this.guiRes.rects[10], this.guiRes.images[10]);
		GUI.DrawTexture(this.guiRes.rects[38], this.guiRes.images[38]);
		GUI.DrawTexture(this.guiRes.rects[37], this.guiRes.images[37]);
		GUI.Label(this.guiRes.rects[39], string.Empty + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);
		GUI.DrawTexture(this.guiRes.rects[5], this.guiRes.images[38]);
		GUI.DrawTexture(this.guiRes.rects[6], this.guiRes.images[6]);
		GUI.Label(this.guiRes.rects[17], string.Empty + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2]);
		GUI.DrawTexture(this.guiRes.rects[18], this.guiRes.images[18]);
		if (this.iStoreAreaGrid != BusinessManager.EnumStoreSellArea.LuckyStore)
		{
			for (int i = 1; i < this.isTypeSelect.Length; i++)
			{
				int num = i - 1;
				this.isTypeSelect[i] = GUI.Toggle(this.rectTypeBtns[num], this.isTypeSelect[i], this.strTypeNames[i], this.toggleStyle);
				if (this.texTypeIcon[i] != null)
				{
					GUI.DrawTexture(this.rectTypeIcons[num], this.texTypeIcon[i]);
				}
				// A toggle that changed this frame behaves like a radio button: switching one on
				// selects that type and reloads (event 4, where SetToggleBool clears the others),
				// switching the current one off is undone, and any change without focus or input
				// is reverted.
				if (this.isTypeSelectStore[i] != this.isTypeSelect[i])
				{
					if (this.IsToogleBtnEnable())
					{
						if (this.isTypeSelect[i])
						{
							this.enumCurSellType = (BusinessManager.EnumStorePropsType)i;
							this.GUIEvent(4);
						}
						else
						{
							this.isTypeSelect[i] = true;
						}
					}
					else
					{
						this.isTypeSelect[i] = this.isTypeSelectStore[i];
					}
				}
			}
		}
		GUI.DrawTexture(this.guiRes.rects[16], this.guiRes.images[18]);
		// Drawing stops for this frame after events that open or close windows (package, recharge,
		// close).
		if (GUI.Button(this.guiRes.rects[19], "　背包", this.packageBtnStyle))
		{
			this.GUIEvent(11);
			return;
		}
		GUI.DrawTexture(this.guiRes.rects[35], this.guiRes.images[35]);
		if (GUI.Button(this.guiRes.rects[7], "　充值", this.rechargeStyle))
		{
			this.GUIEvent(12);
			return;
		}
		GUI.DrawTexture(this.guiRes.rects[36], this.guiRes.images[37]);
		if (this.iStoreAreaGrid != BusinessManager.EnumStoreSellArea.LuckyStore)
		{
			this.ShowSellList();
			GUI.DrawTexture(this.guiRes.rects[61], this.guiRes.images[18]);
			if (GUI.Button(this.guiRes.rects[55], string.Empty, CommonStyle.leftPageButtonStyle2))
			{
				this.GUIEvent(5);
			}
			GUI.Label(this.guiRes.rects[57], this.curPage + "/" + this.maxPage, CommonText.str18middleStyles[0]);
			if (GUI.Button(this.guiRes.rects[56], string.Empty, CommonStyle.rightPageButtonStyle2))
			{
				this.GUIEvent(6);
			}
		}
		else
		{
			this.ShowLuckyStore();
		}
		GUI.DrawTexture(this.guiRes.rects[51], this.guiRes.images[51]);
		GUI.DrawTexture(this.guiRes.rects[15], this.guiRes.images[15]);
		GUI.DrawTexture(this.guiRes.rects[22], this.guiRes.images[51]);
		GUI.DrawTexture(this.guiRes.rects[29], this.guiRes.images[29]);
		GUI.DrawTexture(this.guiRes.rects[31], this.guiRes.images[31]);
		GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[33]);
		GUI.DrawTexture(this.guiRes.rects[41], this.guiRes.images[41]);
		GUI.DrawTexture(this.guiRes.rects[43], this.guiRes.images[43]);
		GUI.DrawTexture(this.guiRes.rects[49], this.guiRes.images[49]);
		Graphics.DrawUIGBElement(0, this.gdata.width, this.gdata.height);
		if (GUI.Button(this.guiRes.rects[13], string.Empty, CommonStyle.closeButtonStyle2))
		{
			this.GUIEvent(0);
			return;
		}
		// Each tab is drawn pressed and inert while shown; clicking another sets iSelectAreaGrid
		// and asks GUIEvent(1) to switch.
		if (this.iStoreAreaGrid == BusinessManager.EnumStoreSellArea.Normal)
		{
			GUI.Button(this.guiRes.rects[11], "商城物品", this.areaBtnDownStyle);
		}
		else if (GUI.Button(this.guiRes.rects[11], "商城物品", this.areaBtnUpStyle))
		{
			this.iSelectAreaGrid = BusinessManager.EnumStoreSellArea.Normal;
			this.GUIEvent(1);
		}
		if (this.iStoreAreaGrid == BusinessManager.EnumStoreSellArea.Limit)
		{
			GUI.Button(this.guiRes.rects[2], "限时折扣", this.areaBtnDownStyle);
		}
		else if (GUI.Button(this.guiRes.rects[2], "限时折扣", this.areaBtnUpStyle))
		{
			this.iSelectAreaGrid = BusinessManager.EnumStoreSellArea.Limit;
			this.GUIEvent(1);
		}
		if (this.iStoreAreaGrid == BusinessManager.EnumStoreSellArea.LuckyStore)
		{
			GUI.Button(this.guiRes.rects[12], "幸运商城", this.areaBtnDownStyle);
		}
		else
		{
			if (GUI.Button(this.guiRes.rects[12], "幸运商城", this.areaBtnUpStyle))
			{
				this.iSelectAreaGrid = BusinessManager.EnumStoreSellArea.LuckyStore;
				this.GUIEvent(1);
			}
			// A blinking badge on the lucky tab while it is not shown and the store is open.
			if (BusinessManager.bLuckyStoreOpenFlag == 1)
			{
				if ((double)Time.time % 0.5 < 0.25)
				{
					GUI.DrawTexture(this.rectLuckyStoreFlag, this.texHot[0]);
				}
				else
				{
					GUI.DrawTexture(this.rectLuckyStoreFlag, this.texHot[1]);
				}
			}
		}
		Graphics.DrawFlyString();
		Graphics.DrawFlyIcon();
		// Darkens the whole window when it lacks focus and the GUI manager is masking.
		if (this.gdata != null && !this.gdata.isFocus && Control.guiManager.maskFlag)
		{
			FadeInOut.DrawAlpha(new Rect(0f, 0f, (float)this.gdata.width, (float)this.gdata.height), -1f);
		}
	}

	/// <summary>
	/// Same focus-and-input gate that GUIEvent uses, checked early so a refused toggle click is
	/// reverted instead of sticking.
	/// </summary>
	private bool IsToogleBtnEnable()
	{
		return this.gdata.isFocus && Control.inputManager.GetState();
	}

	/// <summary>
	/// Always draws six empty cell backgrounds, then fills cells from the slice [startIndex,
	/// endIndex) of curShowList; entries with iPropsId -1 keep an empty cell.
	/// </summary>
	private void ShowSellList()
	{
		for (int i = 0; i < this.pageCount; i++)
		{
			GUI.DrawTexture(this.rectBGs[i], this.guiRes.images[48]);
		}
		if (this.curShowList == null)
		{
			return;
		}
		for (int i = this.startIndex; i < this.endIndex; i++)
		{
			int num = i - this.startIndex;
			if (i < this.curShowList.Count)
			{
				if (this.curShowList[i].iPropsId != -1)
				{
					GUI.DrawTexture(this.rectIcons[num], CommonTexture2.PropsBGSquare);
					if (this.curShowList[i].texPicture == null)
					{
						// Icons load lazily on first draw; FreeIcons releases them by picture name
						// when the list is replaced.
						this.curShowList[i].texPicture = Resource.GetIcon(this.curShowList[i].strPictureName, 1, 1, false, false);
					}
					if (this.curShowList[i].texPicture != null)
					{
						GUI.DrawTexture(this.rectIcons[num], this.curShowList[i].texPicture);
					}
					// Quality frames cover 1 to 7: below 5 a still frame, 5 to 7 a flashing one;
					// other values get no frame.
					if (this.curShowList[i].iQuality > 0 && this.curShowList[i].iQuality <= 7)
					{
						if (this.curShowList[i].iQuality < 5)
						{
							GUI.DrawTexture(this.rectIcons[num], CommonTexture2.PropsColorBGSquare[this.curShowList[i].iQuality]);
						}
						else
						{
							Graphics.DrawFlashTexture(this.rectIcons[num], CommonTexture2.PropsColorBGSquare[this.curShowList[i].iQuality]);
						}
					}
					GUI.Label(this.rectNames[num], string.Empty + this.curShowList[i].strName, CommonText.str18leftStyles[this.curShowList[i].iQuality]);
					// The level label uses the warning style when the item's level is above the
					// player's.
					if (this.curShowList[i].iLevel > PlayerManager.player.iLevel)
					{
						GUI.Label(this.rectLevels[num], "Lv." + this.curShowList[i].iLevel, CommonText.str18leftStyles[9]);
					}
					else
					{
						GUI.Label(this.rectLevels[num], "Lv." + this.curShowList[i].iLevel, CommonText.str18leftStyles[2]);
					}
					if (this.curShowList[i].BizAttr.isLimitBuy)
					{
						GUI.DrawTexture(this.rectIcons[num], this.texLimitBuy);
					}
					if (this.curShowList[i].BizAttr.iNeedVipLevel > 0 && this.curShowList[i].BizAttr.iNeedVipLevel < this.texVipLevel.Length && this.texVipLevel[this.curShowList[i].BizAttr.iNeedVipLevel] != null)
					{
						GUI.DrawTexture(this.rectVIPs[num], this.texVipLevel[this.curShowList[i].BizAttr.iNeedVipLevel]);
					}
					if (this.curShowList[i].BizAttr.iLimitNum > 0)
					{
						if (this.curShowList[i].BizAttr.iLeftNum > 0)
						{
							GUI.Label(this.rectLimitNum[num], "剩余：" + this.curShowList[i].BizAttr.iLeftNum, CommonText.str18leftStyles[2]);
						}
						else
						{
							GUI.Label(this.rectLimitNum[num], "已售完", CommonText.str18leftStyles[9]);
						}
					}
					if (this.curShowList[i].BizAttr.iLeftTime > 0)
					{
						GUI.Label(this.rectLimitTime[num], Utils.TimeFormate(this.curShowList[i].BizAttr.iLeftTime, false), CommonText.str18leftStyles[2]);
					}
					// A discount shows when iOldPrice is set and differs from iBuyPrice: the old
					// price sits in the first slot with a dash label drawn over it, and the new
					// price in the second slot in a color chosen by affordability.
					if (this.curShowList[i].BizAttr.iOldPrice > 0 && this.curShowList[i].BizAttr.iOldPrice != this.curShowList[i].BizAttr.iBuyPrice)
					{
						if (this.curShowList[i].BizAttr.iMoneyType < this.texMoney.Length && this.texMoney[this.curShowList[i].BizAttr.iMoneyType] != null)
						{
							GUI.DrawTexture(this.rectFirstMoneyIcon[num], this.texMoney[this.curShowList[i].BizAttr.iMoneyType]);
							GUI.DrawTexture(this.rectSecondMoneyIcon[num], this.texMoney[this.curShowList[i].BizAttr.iMoneyType]);
						}
						GUI.Label(this.rectFirstMoneyValue[num], string.Empty + this.curShowList[i].BizAttr.iOldPrice, CommonText.str18leftStyles[2]);
						GUI.Label(this.rectFirstMoneyValue[num], "——", CommonText.str18leftStyles[9]);
						if (this.IfMoneyEnough(this.curShowList[i].BizAttr.iMoneyType, this.curShowList[i].BizAttr.iBuyPrice))
						{
							GUI.Label(this.rectSecondMoneyValue[num], string.Empty + this.curShowList[i].BizAttr.iBuyPrice, CommonText.str18leftStyles[10]);
						}
						else
						{
							GUI.Label(this.rectSecondMoneyValue[num], string.Empty + this.curShowList[i].BizAttr.iBuyPrice, CommonText.str18leftStyles[9]);
						}
					}
					else
					{
						if (this.curShowList[i].BizAttr.iMoneyType < this.texMoney.Length && this.texMoney[this.curShowList[i].BizAttr.iMoneyType] != null)
						{
							GUI.DrawTexture(this.rectFirstMoneyIcon[num], this.texMoney[this.curShowList[i].BizAttr.iMoneyType]);
						}
						if (this.IfMoneyEnough(this.curShowList[i].BizAttr.iMoneyType, this.curShowList[i].BizAttr.iBuyPrice))
						{
							GUI.Label(this.rectFirstMoneyValue[num], string.Empty + this.curShowList[i].BizAttr.iBuyPrice, CommonText.str18leftStyles[2]);
						}
						else
						{
							GUI.Label(this.rectFirstMoneyValue[num], string.Empty + this.curShowList[i].BizAttr.iBuyPrice, CommonText.str18leftStyles[9]);
						}
						// Without a discount the second slot shows an alternative ticket price
						// when iTicketID is positive, its icon loaded lazily like the item icon.
						if (this.curShowList[i].BizAttr.iTicketID > 0)
						{
							if (this.curShowList[i].BizAttr.texTicketIcon == null)
							{
								this.curShowList[i].BizAttr.texTicketIcon = Resource.GetIcon(this.curShowList[i].BizAttr.strTicketIcon, 1, 1, false, false);
							}
							if (this.curShowList[i].BizAttr.texTicketIcon != null)
							{
								GUI.DrawTexture(this.rectSecondMoneyIcon[num], this.curShowList[i].BizAttr.texTicketIcon);
							}
							GUI.Label(this.rectSecondMoneyValue[num], string.Empty + this.curShowList[i].BizAttr.iTicketPrice, CommonText.str18leftStyles[2]);
						}
					}
					if (this.curShowList[i].BizAttr.iSellState == 1)
					{
						if ((double)Time.time % 0.5 < 0.25)
						{
							GUI.DrawTexture(this.rectStates[num], this.texNew[0]);
						}
						else
						{
							GUI.DrawTexture(this.rectStates[num], this.texNew[1]);
						}
					}
					else if (this.curShowList[i].BizAttr.iSellState == 2)
					{
						if ((double)Time.time % 0.5 < 0.25)
						{
							GUI.DrawTexture(this.rectStates[num], this.texHot[0]);
						}
						else
						{
							GUI.DrawTexture(this.rectStates[num], this.texHot[1]);
						}
					}
					// An invisible button over the icon opens the item details (event 9); it
					// records both the list index and the on-page cell so the highlight can be
					// placed.
					if (GUI.Button(this.rectIcons[num], string.Empty, CommonStyle.rectEmptyButtonStyle))
					{
						this.selectIndex = i;
						this.iSelectRectIndex = num;
						this.rectFly = new Rect(this.rectIcons[num].x, this.rectIcons[num].y, this.rectIcons[num].width * 3f, this.rectIcons[num].height);
						this.GUIEvent(9);
					}
					// Items that can no longer be bought get a gray button whose clicks are
					// ignored.
					if (!this.curShowList[i].BizAttr.isCanBuy)
					{
						GUI.Button(this.rectBtns[num], "已购买 x" + this.curShowList[i].BizAttr.iPerNum, CommonStyle.buttonGrayStyle2);
					}
					else if (GUI.Button(this.rectBtns[num], "购买 x" + this.curShowList[i].BizAttr.iPerNum, CommonStyle.buttonGreenStyle2))
					{
						this.selectIndex = i;
						this.rectFly = new Rect(this.rectIcons[num].x, this.rectIcons[num].y, this.rectIcons[num].width * 3f, this.rectIcons[num].height);
						this.GUIEvent(10);
					}
					// Quantity entry is offered only for stackable items that are not limit-buy;
					// otherwise a gray dummy button takes its place.
					if (this.curShowList[i].iMaxStack > 1 && !this.curShowList[i].BizAttr.isLimitBuy)
					{
						if (GUI.Button(this.rectInputNum[num], "输入数量", CommonStyle.buttonGreenStyle2))
						{
							this.selectIndex = i;
							this.rectFly = new Rect(this.rectIcons[num].x, this.rectIcons[num].y, this.rectIcons[num].width * 3f, this.rectIcons[num].height);
							this.GUIEvent(13);
						}
					}
					else
					{
						GUI.Button(this.rectInputNum[num], "输入数量", CommonStyle.buttonGrayStyle2);
					}
				}
			}
		}
		GUI.DrawTexture(this.rectSelect, CommonTexture2.SelectFrameSquare);
	}

	/// <summary>
	/// Draws the 24-cell board, the die, the auto-draw button, the payment panels for whichever
	/// costs exist, and a status line with the round timer.
	/// </summary>
	private void ShowLuckyStore()
	{
		GUI.DrawTexture(this.guiRes.rects[125], this.guiRes.images[125]);
		for (int i = 0; i < this.rectLuckyRewards.Length; i++)
		{
			GUI.DrawTexture(this.rectLuckyRewards[i], this.guiRes.images[52]);
			if (this.luckyRewardProps != null && i < this.luckyRewardProps.Length && this.luckyRewardProps[i] != null)
			{
				// A missing icon is requested this frame and drawn from the next; the cell's click
				// button is drawn either way.
				if (this.luckyRewardProps[i].texPicture == null)
				{
					this.luckyRewardProps[i].texPicture = Resource.GetIcon(this.luckyRewardProps[i].strPictureName, 1, 1, false, false);
				}
				else
				{
					GUI.DrawTexture(this.rectLuckyRewards[i], this.luckyRewardProps[i].texPicture);
					int iQuality = this.luckyRewardProps[i].iQuality;
					if (iQuality > 0 && iQuality <= 7)
					{
						if (iQuality < 5)
						{
							GUI.DrawTexture(this.rectLuckyRewards[i], CommonTexture2.PropsColorBGSquare[iQuality]);
						}
						else
						{
							Graphics.DrawFlashTexture(this.rectLuckyRewards[i], CommonTexture2.PropsColorBGSquare[iQuality]);
						}
					}
					// Names longer than five characters are cut to four plus an ellipsis; a
					// six-character name shows its first four, and a five-character name is kept.
					string text = this.luckyRewardProps[i].strName;
					if (text.Length > 5)
					{
						text = text.Substring(0, 4);
						text += "...";
					}
					FadeInOut.DrawAlpha(this.rectLuckyRewardNames[i], -1f);
					GUI.Label(this.rectLuckyRewardNames[i], text, CommonText.str14middleStyles[iQuality]);
					if (this.luckyRewardProps[i].BizAttr.isRecommend)
					{
						if ((double)Time.time % 0.5 < 0.25)
						{
							GUI.DrawTexture(new Rect(this.rectLuckyRewards[i].x, this.rectLuckyRewards[i].y, 42f * Utils.scaleX, 31f * Utils.scaleX), this.texHot[0]);
						}
						else
						{
							GUI.DrawTexture(new Rect(this.rectLuckyRewards[i].x, this.rectLuckyRewards[i].y, 42f * Utils.scaleX, 31f * Utils.scaleX), this.texHot[1]);
						}
					}
				}
				if (GUI.Button(this.rectLuckyRewards[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
				{
					this.luckySelectPropsID = this.luckyRewardProps[i].iPropsId;
					this.GUIEvent(103);
				}
			}
			if (this.luckyRewardProps != null && this.luckyOldStop > 0 && this.luckyOldStop <= this.rectLuckyRewards.Length)
			{
				GUI.DrawTexture(this.rectLuckyRewards[this.luckyOldStop - 1], this.guiRes.images[70]);
			}
		}
		// The still face shows only when the wait and the result are both done; otherwise a
		// four-frame roll cycles every 0.1 s from Time.time modulo 0.4.
		if (this.isPassWaitTime && this.isLuckyGetResult)
		{
			if (this.luckyPoint > 0 && this.luckyPoint <= 6 && this.texLuckySZ != null && this.texLuckySZ[this.luckyPoint - 1] != null)
			{
				GUI.DrawTexture(this.guiRes.rects[127], this.texLuckySZ[this.luckyPoint - 1]);
			}
		}
		else if (this.texLuckySZgif != null)
		{
			int num = 0;
			if ((double)Time.time % 0.4 >= 0.0 && (double)Time.time % 0.4 < 0.1)
			{
				num = 0;
			}
			else if ((double)Time.time % 0.4 >= 0.1 && (double)Time.time % 0.4 < 0.2)
			{
				num = 1;
			}
			else if ((double)Time.time % 0.4 >= 0.2 && (double)Time.time % 0.4 < 0.3)
			{
				num = 2;
			}
			else
			{
				num = 3;
			}
			if (this.texLuckySZgif[num] != null)
			{
				GUI.DrawTexture(this.guiRes.rects[127], this.texLuckySZgif[num]);
			}
		}
		// The die and the auto-draw button work only once round data has arrived.
		if (this.luckyRewardProps != null)
		{
			if (GUI.Button(this.guiRes.rects[127], string.Empty, GUIStyle.none))
			{
				this.GUIEvent(100);
			}
			GUI.DrawTexture(this.guiRes.rects[85], this.guiRes.images[85]);
			GUI.DrawTexture(new Rect(this.guiRes.rects[91].xMax, this.guiRes.rects[91].y, -this.guiRes.rects[91].width, this.guiRes.rects[91].height), this.guiRes.images[85]);
			if (GUI.Button(this.guiRes.rects[108], string.Empty, CommonStyle.buttonStyle2))
			{
				this.GUIEvent(104);
			}
			GUI.Label(this.guiRes.rects[95], this.luckyAutoCount + "连抽", CommonText.str16middleStyles[7]);
			if (this.isAutoRoll)
			{
				GUI.Label(this.guiRes.rects[100], string.Empty + this.luckyAutoCountLeft, CommonText.str18middleStyles[10]);
			}
		}
		// Three payment layouts: with both an ingot cost and a cost item there are two clickable
		// panels (events 101 and 102) with the chosen one marked; with only one cost, a single
		// panel at rects[73] marks that type.
		if (this.luckyCostIngot > 0 && this.luckyCostProps != null)
		{
			GUI.DrawTexture(this.guiRes.rects[128], this.guiRes.images[128]);
			if (this.luckyLotteryType == 0)
			{
				GUI.DrawTexture(this.guiRes.rects[132], this.guiRes.images[132]);
			}
			else
			{
				GUI.DrawTexture(this.guiRes.rects[132], this.guiRes.images[133]);
			}
			GUI.DrawTexture(this.guiRes.rects[66], this.guiRes.images[37]);
			GUI.Label(this.guiRes.rects[130], string.Empty + this.luckyCostIngot, CommonText.str18middleStyles[2]);
			if (GUI.Button(this.guiRes.rects[128], string.Empty, CommonStyle.rectEmptyButtonStyle))
			{
				this.GUIEvent(101);
			}
			GUI.DrawTexture(this.guiRes.rects[129], this.guiRes.images[128]);
			if (this.luckyLotteryType == 1)
			{
				GUI.DrawTexture(this.guiRes.rects[133], this.guiRes.images[132]);
			}
			else
			{
				GUI.DrawTexture(this.guiRes.rects[133], this.guiRes.images[133]);
			}
			if (this.luckyCostProps.texPicture != null)
			{
				GUI.DrawTexture(this.guiRes.rects[69], this.luckyCostProps.texPicture);
			}
			// The held count is shown against the per-draw cost, in the warning style when fewer
			// are held than one draw needs.
			if (this.luckyCostProps.iMaxStack < this.luckyCostProps.iCurStack)
			{
				GUI.Label(this.guiRes.rects[131], this.luckyCostProps.iMaxStack + "/" + this.luckyCostProps.iCurStack, CommonText.str18middleStyles[9]);
			}
			else
			{
				GUI.Label(this.guiRes.rects[131], this.luckyCostProps.iMaxStack + "/" + this.luckyCostProps.iCurStack, CommonText.str18middleStyles[2]);
			}
			if (GUI.Button(this.guiRes.rects[129], string.Empty, CommonStyle.rectEmptyButtonStyle))
			{
				this.GUIEvent(102);
			}
		}
		if (this.luckyCostIngot <= 0 && this.luckyCostProps != null)
		{
			GUI.DrawTexture(this.guiRes.rects[73], this.guiRes.images[128]);
			if (this.luckyLotteryType == 1)
			{
				GUI.DrawTexture(this.guiRes.rects[82], this.guiRes.images[132]);
			}
			else
			{
				GUI.DrawTexture(this.guiRes.rects[82], this.guiRes.images[133]);
			}
			if (this.luckyCostProps.texPicture != null)
			{
				GUI.DrawTexture(this.guiRes.rects[76], this.luckyCostProps.texPicture);
			}
			if (this.luckyCostProps.iMaxStack < this.luckyCostProps.iCurStack)
			{
				GUI.Label(this.guiRes.rects[79], this.luckyCostProps.iMaxStack + "/" + this.luckyCostProps.iCurStack, CommonText.str18middleStyles[9]);
			}
			else
			{
				GUI.Label(this.guiRes.rects[79], this.luckyCostProps.iMaxStack + "/" + this.luckyCostProps.iCurStack, CommonText.str18middleStyles[2]);
			}
			if (GUI.Button(this.guiRes.rects[73], string.Empty, CommonStyle.rectEmptyButtonStyle))
			{
				this.GUIEvent(102);
			}
		}
		if (this.luckyCostIngot > 0 && this.luckyCostProps == null)
		{
			GUI.DrawTexture(this.guiRes.rects[73], this.guiRes.images[128]);
			if (this.luckyLotteryType == 0)
			{
				GUI.DrawTexture(this.guiRes.rects[82], this.guiRes.images[132]);
			}
			else
			{
				GUI.DrawTexture(this.guiRes.rects[82], this.guiRes.images[133]);
			}
			GUI.DrawTexture(this.guiRes.rects[76], this.guiRes.images[37]);
			GUI.Label(this.guiRes.rects[79], string.Empty + this.luckyCostIngot, CommonText.str18middleStyles[2]);
			if (GUI.Button(this.guiRes.rects[73], string.Empty, CommonStyle.rectEmptyButtonStyle))
			{
				this.GUIEvent(101);
			}
		}
		// Status line: the remaining round time while it runs, an ended notice once round data
		// exists but the time is used up, or an opening-times notice when there is no round data.
		if (this.luckyLeftTime > 0)
		{
			GUI.Label(this.guiRes.rects[134], "本轮剩余时间：<color=" + Utils.ColorToHex(CommonText.textColors[10]) + ">" + Utils.TimeFormate(this.luckyLeftTime, true) + "</color>", CommonText.str18middleStyles[2]);
		}
		else if (this.luckyRewardProps != null)
		{
			GUI.Label(this.guiRes.rects[134], "活动已结束！", CommonText.str18middleStyles[9]);
		}
		else
		{
			GUI.Label(this.guiRes.rects[134], "幸运商城开放时间，请留意游戏内的公告栏！", CommonText.str18middleStyles[9]);
		}
	}

	public int CurrentClickButton()
	{
		return 0;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	public GuiData GetGUIData()
	{
		return this.gdata;
	}

	/// <summary>
	/// Central click handler. It records the event type, drops clicks without focus or input, plays
	/// the click sound (event 100 plays its own die sound), clears the highlight and tips window,
	/// then blocks every event except close while a draw or auto run is in progress.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!this.gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		if (eventType != 100)
		{
			Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		}
		this.rectSelect = default(Rect);
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
		if (eventType != 0)
		{
			if (!this.isLuckyGetResult || !this.isPassWaitTime || this.isMovingSelectFlag || this.isAutoRoll)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请耐心等待结果....", false));
				return;
			}
		}
		switch (eventType)
		{
		case 0:
			Control.guiManager.CloseGUI(GUIDef.GUI_StoreBusinessGUI);
			break;
		// Tab switch. Leaving for a sell tab frees the board icons, resets the type to the first
		// gem filter and reloads the list; entering the lucky tab requests draw data only when
		// none is held.
		case 1:
			this.iStoreAreaGrid = this.iSelectAreaGrid;
			if (this.iSelectAreaGrid == BusinessManager.EnumStoreSellArea.LuckyStore)
			{
				if (this.luckyRewardProps == null)
				{
					Control.businessManager.InitLuckyLotteryData(true, null);
				}
			}
			else
			{
				this.FreeLuckyRewardsIcon();
				if (this.iSelectAreaGrid == BusinessManager.EnumStoreSellArea.Normal)
				{
					this.enumCurSellList = BusinessManager.EnumStoreSellList.NormalList;
					this.enumCurSellType = BusinessManager.EnumStorePropsType.BaoShi;
				}
				else if (this.iSelectAreaGrid == BusinessManager.EnumStoreSellArea.Limit)
				{
					this.enumCurSellList = BusinessManager.EnumStoreSellList.LimitList;
					this.enumCurSellType = BusinessManager.EnumStorePropsType.BaoShi;
				}
				this.SetToggleBool();
				this.CheckIfNeedRequest();
			}
			break;
		case 4:
			this.SetToggleBool();
			this.CheckIfNeedRequest();
			break;
		case 5:
			this.HandleChangePage(0);
			break;
		case 6:
			this.HandleChangePage(1);
			break;
		// Shows the details of the clicked item through the package manager's selected item, with
		// a highlight frame on its cell.
		case 9:
		{
			this.rectSelect = this.rectIcons[this.iSelectRectIndex];
			this.SaveSelectProps();
			PropsInfoGUI gd = new PropsInfoGUI(Control.packageManager.SelectProps.iPropsId, true);
			GameMenuGUI tg = new GameMenuGUI(gd, 0, 0, null, null);
			Control.guiManager.OpenGUI(tg);
			break;
		}
		case 10:
			this.SaveSelectProps();
			Control.businessManager.HandleBuyFromNPCAndStore(1, 1, false);
			break;
		case 11:
		{
			Control.guiManager.CloseAllGUI();
			PlayerEquipGUI g = new PlayerEquipGUI(0, 0);
			PackageGUI w = new PackageGUI(true);
			w.SetWitchPackageShow(1);
			FullScreenGUI g2 = new FullScreenGUI(g, w);
			Control.guiManager.OpenGUI(g2);
			break;
		}
		case 12:
			Control.playerManager.HandleRecharge();
			break;
		case 13:
			this.SaveSelectProps();
			Control.businessManager.HandleBuyMultiple(1, Control.packageManager.SelectProps);
			break;
		// Single draw. It is refused if the round has ended, the package has no free slot, or the
		// chosen currency or item is short; otherwise it starts the die wait and requests the
		// draw.
		case 100:
			if (this.luckyLeftTime <= 0)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动时间已结束！", CommonText.textColors[9], false));
			}
			else if (Control.packageManager.PackageEmptyCount(1) <= 0)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "背包空间不足，请先清理背包！", CommonText.textColors[9], false));
			}
			else if (this.luckyLotteryType == 0 && PlayerManager.player.iIngot < this.luckyCostIngot)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您的金元宝数量不足！", CommonText.textColors[9], false));
			}
			else if (this.luckyLotteryType == 1 && this.luckyCostProps != null && this.luckyCostProps.iMaxStack < this.luckyCostProps.iCurStack)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("您的【{0}】数量不足！", this.luckyCostProps.strName), CommonText.textColors[9], false));
			}
			else
			{
				this.isLuckyGetResult = false;
				this.isPassWaitTime = false;
				this.luckyStoreClickTime = Time.time;
				Control.audioManager.PlayUISound("ui/sg_yx_shaizi", false);
				Control.businessManager.StartLuckyLottery(true, this.luckyPiCi, this.luckyLotteryType, null);
			}
			break;
		case 101:
			this.luckyLotteryType = 0;
			break;
		case 102:
			this.luckyLotteryType = 1;
			break;
		case 103:
		{
			PropsInfoGUI gd2 = new PropsInfoGUI(this.luckySelectPropsID, false);
			GameMenuGUI tg2 = new GameMenuGUI(gd2, 0, 0, null, null);
			Control.guiManager.OpenGUI(tg2);
			break;
		}
		// Auto draw of luckyAutoCount draws, checked against the total cost: at 20 ingots per draw
		// and 10 draws the player needs 200 ingots, and the item check multiplies the per-draw
		// count the same way.
		case 104:
			if (this.luckyLeftTime <= 0)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动时间已结束！", CommonText.textColors[9], false));
			}
			else if (Control.packageManager.PackageEmptyCount(1) <= 0)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "背包空间不足，请先清理背包！", CommonText.textColors[9], false));
			}
			else if (this.luckyLotteryType == 0 && PlayerManager.player.iIngot < this.luckyCostIngot * this.luckyAutoCount)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您的金元宝数量不足！", CommonText.textColors[9], false));
			}
			else if (this.luckyLotteryType == 1 && this.luckyCostProps != null && this.luckyCostProps.iMaxStack < this.luckyCostProps.iCurStack * this.luckyAutoCount)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("您的【{0}】数量不足！", this.luckyCostProps.strName), CommonText.textColors[9], false));
			}
			else
			{
				this.isAutoRoll = true;
				this.luckyAutoCountLeft = this.luckyAutoCount;
				Control.businessManager.StartLuckyLottery(true, this.luckyPiCi, this.luckyLotteryType, null);
			}
			break;
		}
	}

	public void SetFoucs(bool ok)
	{
		this.gdata.isFocus = ok;
	}

	/// <summary>
	/// Makes enumCurSellType the only checked toggle and syncs the stored copy, so ShowWindow sees
	/// no pending change.
	/// </summary>
	public void SetToggleBool()
	{
		for (int i = 0; i < this.isTypeSelect.Length; i++)
		{
			if (i != (int)this.enumCurSellType)
			{
				this.isTypeSelect[i] = false;
			}
			else
			{
				this.isTypeSelect[i] = true;
			}
			this.isTypeSelectStore[i] = this.isTypeSelect[i];
		}
	}

	/// <summary>
	/// Passes the clicked item to the package manager, which the buy and detail flows read; it
	/// assumes selectIndex is still within the current list.
	/// </summary>
	private void SaveSelectProps()
	{
		if (this.curShowList != null)
		{
			Control.packageManager.SelectProps = this.curShowList[this.selectIndex];
		}
	}

	/// <summary>
	/// Moves one page back (0) or forward (1), stopping at page 1 and at maxPage. For 14 items:
	/// page 1 is [0,6), page 2 [6,12), and page 3 [12,14) because 18 would pass the count; going
	/// back recomputes the end as start plus 6.
	/// </summary>
	private void HandleChangePage(int type)
	{
		if (type == 0)
		{
			if (this.curPage == 1)
			{
				return;
			}
			this.curPage--;
			this.startIndex -= this.pageCount;
			this.endIndex = this.startIndex + this.pageCount;
		}
		else if (type == 1)
		{
			if (this.curPage >= this.maxPage)
			{
				return;
			}
			this.curPage++;
			this.startIndex += this.pageCount;
			if (this.endIndex + this.pageCount > this.curShowList.Count)
			{
				this.endIndex = this.curShowList.Count;
			}
			else
			{
				this.endIndex += this.pageCount;
			}
		}
	}

	/// <summary>
	/// Resets paging, releases icons and rebuilds the current list. The limited list, or any list
	/// flagged for update, is always re-requested and the flag cleared, leaving the list empty;
	/// otherwise the cache is filtered by type, and an empty result also triggers a request.
	/// </summary>
	private void CheckIfNeedRequest()
	{
		this.curPage = 1;
		this.maxPage = 1;
		this.startIndex = 0;
		this.endIndex = 0;
		this.FreeIcons();
		this.curShowList = new List<Props>();
		if (BusinessManager.isStoreAreaNeedUpdate[(int)this.enumCurSellList] || this.enumCurSellList == BusinessManager.EnumStoreSellList.LimitList)
		{
			Control.businessManager.RequestStoreSellList(true, (int)this.enumCurSellList, (int)this.enumCurSellType, null);
			BusinessManager.isStoreAreaNeedUpdate[(int)this.enumCurSellList] = false;
			return;
		}
		if (BusinessManager.StoreSellList[(int)this.enumCurSellList] != null && BusinessManager.StoreSellList[(int)this.enumCurSellList].Count > 0)
		{
			for (int i = 0; i < BusinessManager.StoreSellList[(int)this.enumCurSellList].Count; i++)
			{
				if (BusinessManager.StoreSellList[(int)this.enumCurSellList][i].BizAttr.iSellType == (int)this.enumCurSellType)
				{
					this.curShowList.Add(BusinessManager.StoreSellList[(int)this.enumCurSellList][i]);
				}
			}
			this.SetToggleBool();
		}
		if (this.curShowList.Count <= 0)
		{
			Control.businessManager.RequestStoreSellList(true, (int)this.enumCurSellList, (int)this.enumCurSellType, null);
		}
		this.CalculatePageAndIndex();
	}

	/// <summary>
	/// Rebuilds curShowList from the cached area list for one sell type and resets to page 1; a
	/// null cache leaves it empty.
	/// </summary>
	public void SetSellList(int iArea, int iType)
	{
		this.FreeIcons();
		this.curShowList = new List<Props>();
		if (BusinessManager.StoreSellList[iArea] == null)
		{
			return;
		}
		for (int i = 0; i < BusinessManager.StoreSellList[iArea].Count; i++)
		{
			if (BusinessManager.StoreSellList[iArea][i].BizAttr.iSellType == iType)
			{
				this.curShowList.Add(BusinessManager.StoreSellList[iArea][i]);
			}
		}
		this.curPage = 1;
		this.startIndex = 0;
		this.endIndex = 0;
		this.CalculatePageAndIndex();
	}

	/// <summary>
	/// maxPage is the item count divided by 6, rounded up, so 14 items give 3 pages. An empty list
	/// leaves maxPage and endIndex as they were, which after the callers' resets means nothing is
	/// drawn.
	/// </summary>
	private void CalculatePageAndIndex()
	{
		if (this.curShowList != null && this.curShowList.Count > 0)
		{
			this.maxPage = (int)Mathf.Ceil((float)this.curShowList.Count / (float)this.pageCount);
			if (this.pageCount > this.curShowList.Count)
			{
				this.endIndex = this.curShowList.Count;
			}
			else
			{
				this.endIndex = this.pageCount;
			}
		}
	}

	/// <summary>
	/// Applies a purchase result to the shown items. A delete replaces each matching entry with a
	/// new Props so the other entries keep their indices, then removes it from the cached list of
	/// that entry's sell area (area 0 if none matched); otherwise it updates the stock left, unless
	/// leftNum is -1, and the can-buy flag.
	/// </summary>
	public void UpdatePropsOfFlyInfo(bool isDelete, int iBianHao, int leftNum, bool isCanBuy, int iFenShu, bool isFlyBuyInfo = false)
	{
		if (isDelete)
		{
			int num = 0;
			if (this.curShowList != null)
			{
				for (int i = 0; i < this.curShowList.Count; i++)
				{
					if (this.curShowList[i].BizAttr.iBianHao == iBianHao)
					{
						num = this.curShowList[i].BizAttr.iSellArea;
						this.curShowList[i] = new Props();
					}
				}
			}
			foreach (Props current in BusinessManager.StoreSellList[num])
			{
				if (current.BizAttr.iBianHao == iBianHao)
				{
					// The loop breaks right after Remove because changing a List during foreach
					// would make the enumerator throw on the next step.
					BusinessManager.StoreSellList[num].Remove(current);
					break;
				}
			}
		}
		else
		{
			foreach (Props current2 in this.curShowList)
			{
				if (current2.BizAttr.iBianHao == iBianHao)
				{
					if (leftNum != -1)
					{
						current2.BizAttr.iLeftNum = leftNum;
					}
					current2.BizAttr.isCanBuy = isCanBuy;
					break;
				}
			}
		}
		// The gain text uses the last clicked item and its rectFly area; the amount is iPerNum
		// times iFenShu, so 5 per lot and 3 lots show x15.
		if (isFlyBuyInfo)
		{
			string arg = Utils.ColorToHex(CommonText.textColors[10]);
			string arg2 = Utils.ColorToHex(CommonText.textColors[this.curShowList[this.selectIndex].iQuality]);
			string strName = this.curShowList[this.selectIndex].strName;
			int num2 = this.curShowList[this.selectIndex].BizAttr.iPerNum * iFenShu;
			Graphics.AddStringReadyToFly(string.Concat(new object[]
			{
				"<color=",
				arg,
				">获得<color=",
				arg2,
				">【",
				strName,
				"】</color> x",
				num2,
				"</color>"
			}), null, this.rectFly, 2f, 30, CommonText.str18leftStyles[2]);
			this.FlashTheBtnName(0);
		}
	}

	/// <summary>
	/// Flag 0 starts or restarts the flash; flag 1, called every frame from Action, advances it.
	/// Over 0.75 s the background alternates every 0.15 s (pressed, normal, pressed, normal,
	/// pressed), then the normal background is restored.
	/// </summary>
	private void FlashTheBtnName(int iFlag)
	{
		if (iFlag == 0)
		{
			this.isFlashing = true;
			this.fStartFlashTime = 0f;
		}
		else if (iFlag == 1 && this.isFlashing)
		{
			if (this.fStartFlashTime >= this.fFlashTime)
			{
				this.isFlashing = false;
				this.fStartFlashTime = 0f;
				this.packageBtnStyle.normal.background = this.packageBtnStyle.onNormal.background;
			}
			else
			{
				this.fStartFlashTime += Time.deltaTime;
				if (this.fStartFlashTime % this.fFlashTime < this.fFlashSpace)
				{
					this.packageBtnStyle.normal.background = this.packageBtnStyle.active.background;
				}
				else if (this.fStartFlashTime % this.fFlashTime >= this.fFlashSpace && this.fStartFlashTime % this.fFlashTime < 2f * this.fFlashSpace)
				{
					this.packageBtnStyle.normal.background = this.packageBtnStyle.onNormal.background;
				}
				else if (this.fStartFlashTime % this.fFlashTime >= 2f * this.fFlashSpace && this.fStartFlashTime % this.fFlashTime < 3f * this.fFlashSpace)
				{
					this.packageBtnStyle.normal.background = this.packageBtnStyle.active.background;
				}
				else if (this.fStartFlashTime % this.fFlashTime >= 3f * this.fFlashSpace && this.fStartFlashTime % this.fFlashTime < 4f * this.fFlashSpace)
				{
					this.packageBtnStyle.normal.background = this.packageBtnStyle.onNormal.background;
				}
				else if (this.fStartFlashTime % this.fFlashTime >= 4f * this.fFlashSpace && this.fStartFlashTime % this.fFlashTime < 5f * this.fFlashSpace)
				{
					this.packageBtnStyle.normal.background = this.packageBtnStyle.active.background;
				}
				else
				{
					this.packageBtnStyle.normal.background = this.packageBtnStyle.onNormal.background;
				}
			}
		}
	}

	/// <summary>
	/// Releases the icons loaded for the current list and nulls it, so callers must create a new
	/// list afterward.
	/// </summary>
	private void FreeIcons()
	{
		if (this.curShowList != null)
		{
			for (int i = 0; i < this.curShowList.Count; i++)
			{
				if (this.curShowList[i].texPicture != null)
				{
					Resource.FreeIcon(this.curShowList[i].strPictureName);
					this.curShowList[i].texPicture = null;
				}
				if (this.curShowList[i].BizAttr.texTicketIcon != null)
				{
					Resource.FreeIcon(this.curShowList[i].BizAttr.strTicketIcon);
					this.curShowList[i].BizAttr.texTicketIcon = null;
				}
			}
			this.curShowList = null;
		}
	}

	/// <summary>
	/// Money types 1 to 5 map to gold, ingots, ingots plus iYinPiao, athletics points and guild
	/// contribution; any other type counts as unaffordable.
	/// </summary>
	private bool IfMoneyEnough(int iMoneyType, int iPrice)
	{
		switch (iMoneyType)
		{
		case 1:
			return iPrice <= PlayerManager.player.iGold;
		case 2:
			return iPrice <= PlayerManager.player.iIngot;
		case 3:
			return iPrice <= PlayerManager.player.iYinPiao + PlayerManager.player.iIngot;
		case 4:
			return iPrice <= PlayerManager.player.iAthleticsPoints;
		case 5:
			return iPrice <= GuildManager.PlayerGuild.playerContribution;
		default:
			return false;
		}
	}

	/// <summary>
	/// Loads a round. Both stops start on the same cell so nothing moves; a cost item with id 0 or
	/// less and an empty reward array become null; ingot payment is chosen when it has a cost, else
	/// item payment; then the die textures and cost icon are loaded.
	/// </summary>
	public void SetLuckyLotteryData(int iPiCi, int iCurStop, int iLeftTime, int iCostIngot, Props luckyCard, Props[] rewardProps)
	{
		this.luckyPiCi = iPiCi;
		this.luckyNewStop = iCurStop;
		this.luckyOldStop = iCurStop;
		this.luckyLeftTime = iLeftTime;
		this.luckyCostIngot = iCostIngot;
		this.luckyCostProps = luckyCard;
		this.luckyRewardProps = rewardProps;
		if (this.luckyCostProps != null && this.luckyCostProps.iPropsId <= 0)
		{
			this.luckyCostProps = null;
		}
		if (this.luckyRewardProps != null && this.luckyRewardProps.Length <= 0)
		{
			this.luckyRewardProps = null;
		}
		if (this.luckyCostIngot > 0)
		{
			this.luckyLotteryType = 0;
		}
		else
		{
			this.luckyLotteryType = 1;
		}
		this.FreeLuckyLotterySZ(false);
	}

	/// <summary>
	/// A success stores the face and target cell, deducts the item cost locally for item draws, and
	/// starts the walk at once if the die wait is over. A failure clears every busy flag and stops
	/// auto draws, so GUIEvent accepts input again.
	/// </summary>
	public void UpdateLuckyLottery(bool isSuccess, int number, int newStop)
	{
		if (isSuccess)
		{
			this.isLuckyGetResult = true;
			this.luckyPoint = number;
			this.luckyNewStop = newStop;
			if (this.luckyLotteryType == 1 && this.luckyCostProps != null)
			{
				this.luckyCostProps.iMaxStack -= this.luckyCostProps.iCurStack;
			}
			if (this.isPassWaitTime)
			{
				this.isMovingSelectFlag = true;
			}
		}
		else
		{
			this.isLuckyGetResult = true;
			this.isPassWaitTime = true;
			this.isMovingSelectFlag = false;
			this.isAutoRoll = false;
		}
	}

	/// <summary>
	/// With true, frees the die faces, roll frames and cost icon by name; with false, loads
	/// whichever of them are missing, so repeated calls from SetLuckyLotteryData do not load them
	/// twice.
	/// </summary>
	private void FreeLuckyLotterySZ(bool isFree)
	{
		if (isFree)
		{
			if (this.texLuckySZ != null)
			{
				for (int i = 0; i < this.texLuckySZ.Length; i++)
				{
					Resource.FreeIcon("UI_shaizi_" + (i + 1));
				}
			}
			if (this.texLuckySZgif != null)
			{
				for (int i = 0; i < this.texLuckySZgif.Length; i++)
				{
					Resource.FreeIcon("UI_shaizi_gif_" + (i + 1));
				}
			}
			if (this.luckyCostProps != null && this.luckyCostProps.texPicture != null)
			{
				Resource.FreeIcon(this.luckyCostProps.strPictureName);
			}
		}
		else
		{
			if (this.texLuckySZ == null)
			{
				this.texLuckySZ = new Texture2D[6];
				for (int j = 0; j < this.texLuckySZ.Length; j++)
				{
					this.texLuckySZ[j] = Resource.GetIcon("UI_shaizi_" + (j + 1), 1, 1, false, false);
				}
			}
			if (this.texLuckySZgif == null)
			{
				this.texLuckySZgif = new Texture2D[4];
				for (int k = 0; k < this.texLuckySZgif.Length; k++)
				{
					this.texLuckySZgif[k] = Resource.GetIcon("UI_shaizi_gif_" + (k + 1), 1, 1, false, false);
				}
			}
			if (this.luckyCostProps != null && this.luckyCostProps.texPicture == null)
			{
				this.luckyCostProps.texPicture = Resource.GetIcon(this.luckyCostProps.strPictureName, 1, 1, false, false);
			}
		}
	}

	/// <summary>
	/// Releases each loaded reward icon by picture name, leaving the array in place so returning to
	/// the lucky tab reuses the same data.
	/// </summary>
	private void FreeLuckyRewardsIcon()
	{
		if (this.luckyRewardProps != null)
		{
			for (int i = 0; i < this.luckyRewardProps.Length; i++)
			{
				if (this.luckyRewardProps[i].texPicture != null)
				{
					Resource.FreeIcon(this.luckyRewardProps[i].strPictureName);
				}
			}
		}
	}
}
