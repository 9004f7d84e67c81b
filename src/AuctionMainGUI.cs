/*
 * Runs the auction-house window as three tabs: browsing listings, putting an item up for sale, and
 * managing the player's own listings. Open asks the business manager for the first page, and
 * Draw/ShowMainWindow render the active tab each GUI pass. Clicks are routed through GUIEvent,
 * which changes state, opens child windows or sends requests. Filters live twice: select* fields
 * track the dropdowns, and confirm* fields are copied from them only on search and drive the
 * requests. Results return through SetPropsList. An item dragged from the embedded package grid
 * lands in a single sell slot through ReceiveDragProps and is released again by GetBackProps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Init must run before Open, Draw or Action, because gdata, both layout resources and the drag
/// handler are created there. Close frees them, so the window needs Init again before it is reused.
/// </summary>
public class AuctionMainGUI : IGUI
{
	/// <summary>
	/// Integer codes for GUIEvent. They match its switch cases by position, from CloseGUI = 0 to
	/// SelectBuyer = 18.
	/// </summary>
	private enum EnumGUIEvent
	{
		CloseGUI,
		XuanXiangKa,
		BigType,
		SmallType,
		Quality,
		Level,
		Reset,
		Search,
		StorePackage,
		ViewProps,
		BuyProps,
		LeftPag,
		RightPag,
		AutoArrange,
		SetPrice,
		PutOnShelf,
		GetBackPorps,
		RemoveFromShelf,
		SelectBuyer
	}

	/// <summary>
	/// The order must match selStrings, because GUIEvent case 1 casts the tab index straight to
	/// this enum.
	/// </summary>
	private enum EnumShowType
	{
		AUCTION_VIEW,
		PUT_ON_SHELF,
		MY_AUCTION
	}

	/// <summary>
	/// Layout for the browse and manage tabs: rects and images indexed by number. The same indices
	/// are read in Init to build the per-row rects.
	/// </summary>
	private GUIResource guiRes_AllList;

	/// <summary>
	/// Layout for the put-on-shelf tab, including the package grid geometry and the sell slot at
	/// index 58.
	/// </summary>
	private GUIResource guiRes_PutOn;

	private GuiData gdata;

	/// <summary>
	/// Tab labels for the selection grid: consignment list, consign an item, consignment
	/// management.
	/// </summary>
	private string[] selStrings = new string[3]
	{
		"寄售列表",
		"我要寄售",
		"寄售管理"
	};

	/// <summary>
	/// Tab index written by the selection grid every pass. storeGridInt keeps the last index
	/// GUIEvent accepted, and a mismatch between the two triggers the tab switch.
	/// </summary>
	private int selectGridInt;

	private int storeGridInt;

	private AuctionMainGUI.EnumShowType SHOW_TYPE = AuctionMainGUI.EnumShowType.AUCTION_VIEW;

	/// <summary>
	/// Holds one of the four static codes below and records which filter dropdown was opened last.
	/// SetDropDownListSelect uses it to decide which filter receives the picked index.
	/// </summary>
	private int CurOperateType = AuctionMainGUI.BIGTYPE;

	/// <summary>
	/// Filter-kind codes for CurOperateType: BIGTYPE is 0 by default, then 1, 2, 3 for small type,
	/// quality and level.
	/// </summary>
	private static int BIGTYPE;

	private static int SMALLTYPE = 1;

	private static int QUALITY = 2;

	private static int LEVEL = 3;

	/// <summary>
	/// Dropdown indices currently shown in the filter row. They are not sent to the server until a
	/// search copies them into the confirm* fields.
	/// </summary>
	private int selectBigTypeIndex;

	private int selectSmallTypeIndex;

	private int selectQualityIndex;

	private int selectLevelIndex;

	private string enterPropsName = string.Empty;

	/// <summary>
	/// Filters applied to the last search. confirmBigTypeIndex and confirmSmallTypeIndex hold
	/// values taken from iBigType and iSmallType, not positions. Quality and level keep the raw
	/// dropdown index.
	/// </summary>
	private int confirmBigTypeIndex;

	private int confirmSmallTypeIndex;

	private int confirmQualityIndex;

	private int confirmLevelIndex;

	private string confirmPropsName = string.Empty;

	/// <summary>
	/// Level bounds sent with a listing request. A value of -1 on both means no level filter.
	/// RequestPropsList recomputes them from confirmLevelIndex.
	/// </summary>
	private int minLevel = -1;

	private int maxLevel = -1;

	/// <summary>
	/// Rows per page. It also sizes every per-row rect array in Init, so changing it changes both
	/// paging and layout.
	/// </summary>
	private int pageCount = 5;

	/// <summary>
	/// One-based page numbers shown as "cur / max" under the list.
	/// </summary>
	private int curPage = 1;

	private int maxPage = 1;

	/// <summary>
	/// Row of curShowList clicked last. GUIEvent cases 9, 10 and 17 and FlyBuyPropsInfo read it.
	/// </summary>
	private int selectPropsIndex;

	/// <summary>
	/// Highlight frame drawn every pass. GUIEvent resets it to an empty rect, and a click handler
	/// may set it again right after the call.
	/// </summary>
	private Rect rectSelect;

	/// <summary>
	/// Rows currently displayed. It may be the same list object held in
	/// BusinessManager.AuctionDicList for a page.
	/// </summary>
	private List<Props> curShowList;

	private string[] strMenus = new string[3]
	{
		"联系卖家",
		"购买",
		"取消"
	};

	/// <summary>
	/// Event codes passed to GameMenuGUI, paired by position with strMenus.
	/// </summary>
	private int[] menuEvent = new int[3]
	{
		327,
		315,
		0
	};

	/// <summary>
	/// Per-row rects built in Init, one per list position up to pageCount.
	/// </summary>
	private Rect[] rectIcon;

	private Rect[] rectNum;

	private Rect[] rectName;

	private Rect[] rectSeller;

	private Rect[] rectLevel;

	private Rect[] rectInogtIcon;

	private Rect[] rectIngot;

	private Rect[] rectTime;

	private Rect[] rectBtn;

	private Rect[] rectBuyer;

	private Rect[] rectLine;

	/// <summary>
	/// Screen position for the filter dropdowns: the right edge and top of the big-type box,
	/// rects[5], offset by the window origin.
	/// </summary>
	private int iDropWindow_x;

	private int iDropWindow_y;

	private string[] strBigType = PackageManager.strEnumAuctionBigType;

	private int[] iBigType = PackageManager.iEnumAuctionBigType;

	/// <summary>
	/// The default single "all" entry with value 0. SetDropDownListSelect swaps this pair when the
	/// big type changes.
	/// </summary>
	private string[] strSmallType = new string[1]
	{
		"全部"
	};

	private int[] iSmallType = new int[1];

	private string[] strPropsQuality = PackageManager.strEnumQuality;

	private int[] iPropsQuality = PackageManager.iEnumQuality;

	private string[] strPropsLevelType = PackageManager.strEnumLevel;

	private int[] iPropsLevelType = PackageManager.iEnumLevel;

	private GUIStyle packageBtnStyle;

	/// <summary>
	/// Item placed in the sell slot, or null when the slot is empty.
	/// </summary>
	private Props mainProps;

	/// <summary>
	/// Drop target for dragged items. It is the same rect as the sell slot drawn in
	/// ShowWanToAuction.
	/// </summary>
	private Rect rectMainProps;

	/// <summary>
	/// Asking price. It starts at and resets to 10, and SetPrice replaces it with the number-pad
	/// result.
	/// </summary>
	private int iPrice = 10;

	private string strTargetBuyer = string.Empty;

	/// <summary>
	/// Player id of the chosen buyer. -1 means no buyer is named, and strTargetBuyer is then empty.
	/// </summary>
	private int iTargetBuyer = -1;

	/// <summary>
	/// Draws and drives the package grid in the put-on-shelf tab. It is created once in
	/// InitToShowPackage and released in Free.
	/// </summary>
	public HandlePackageDrag handlePackageDrag;

	/// <summary>
	/// Package grid size passed to HandlePackageDrag: 4 by 4 cells per page.
	/// </summary>
	private int rowCount = 4;

	private int colCount = 4;

	private Rect firstFrame;

	private Rect firstNumRect;

	/// <summary>
	/// Gap between package cells. Init takes it as the difference between the size of the
	/// cell-plus-gap rect and the cell rect.
	/// </summary>
	private int columSpace;

	private int rowSpace;

	private Rect leftBtnRect;

	private Rect pageNumRect;

	private Rect rightBtnRect;

	/// <summary>
	/// State for flashing the package button after a purchase. FlashTheBtnName(0) starts it and
	/// each focused Action advances it.
	/// </summary>
	private bool isFlashing;

	private float fStartFlashTime;

	/// <summary>
	/// Total flash length and band width in seconds. A length of 0.75 and a band of 0.15 give five
	/// alternating bands.
	/// </summary>
	private float fFlashTime = 0.75f;

	private float fFlashSpace = 0.15f;

	/// <summary>
	/// Requests page 1 of the first big type with no small type, quality, level or name filter and
	/// pageCount rows. It then resets the big-type dropdown. SetDropDownListSelect(0) runs with
	/// CurOperateType set to BIGTYPE, so the small-type list is rebuilt for that type.
	/// </summary>
	public void Open()
	{
		gdata.isShow = true;
		Control.businessManager.RequestAuctionList(true, (byte)PackageManager.iEnumBigType[1], 0, 0, -1, -1, string.Empty, (byte)pageCount, 1, null);
		CurOperateType = AuctionMainGUI.BIGTYPE;
		selectBigTypeIndex = 0;
		confirmBigTypeIndex = iBigType[0];
		SetDropDownListSelect(0);
	}

	public void Close()
	{
		Free();
	}

	/// <summary>
	/// Builds window data from the list layout, loads the package-button style and shared textures,
	/// and precomputes per-row rects. Row i is offset down by i times the height of rects[30]. For
	/// example, with a height of 40, row 2 sits 80 below row 0.
	/// </summary>
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_AuctionMainGUI;
		guiRes_AllList = new GUIResource("AuctionMainGUI");
		gdata.x = (int)guiRes_AllList.ox;
		gdata.y = (int)guiRes_AllList.oy;
		gdata.width = guiRes_AllList.width;
		gdata.height = guiRes_AllList.height;
		guiRes_PutOn = new GUIResource("PutOnTheShelfGUI");
		packageBtnStyle = new GUIStyle();
		packageBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
		packageBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
		packageBtnStyle.onNormal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
		packageBtnStyle.font = CommonFont.commonFont;
		packageBtnStyle.fontSize = CommonFont.normalSize;
		packageBtnStyle.normal.textColor = CommonText.textColors[2];
		packageBtnStyle.active.textColor = CommonText.textColors[2];
		packageBtnStyle.alignment = TextAnchor.MiddleLeft;
		CommonTexture2.LoadPropsColorBGSquare();
		CommonTexture2.LoadSelectFrameSquare();
		rectBtn = new Rect[pageCount];
		rectBuyer = new Rect[pageCount];
		rectIcon = new Rect[pageCount];
		rectIngot = new Rect[pageCount];
		rectInogtIcon = new Rect[pageCount];
		rectLevel = new Rect[pageCount];
		rectName = new Rect[pageCount];
		rectNum = new Rect[pageCount];
		rectSeller = new Rect[pageCount];
		rectTime = new Rect[pageCount];
		rectLine = new Rect[pageCount];
		for (int i = 0; i < pageCount; i++)
		{
			float num = (float)i * guiRes_AllList.rects[30].height;
			rectBtn[i] = new Rect(guiRes_AllList.rects[18].x, guiRes_AllList.rects[18].y + num, guiRes_AllList.rects[18].width, guiRes_AllList.rects[18].height);
			rectBuyer[i] = new Rect(guiRes_AllList.rects[65].x, guiRes_AllList.rects[65].y + num, guiRes_AllList.rects[65].width, guiRes_AllList.rects[65].height);
			rectIcon[i] = new Rect(guiRes_AllList.rects[58].x, guiRes_AllList.rects[58].y + num, guiRes_AllList.rects[58].width, guiRes_AllList.rects[58].height);
			rectIngot[i] = new Rect(guiRes_AllList.rects[60].x, guiRes_AllList.rects[60].y + num, guiRes_AllList.rects[60].width, guiRes_AllList.rects[60].height);
			rectInogtIcon[i] = new Rect(guiRes_AllList.rects[59].x, guiRes_AllList.rects[59].y + num, guiRes_AllList.rects[59].width, guiRes_AllList.rects[59].height);
			rectLevel[i] = new Rect(guiRes_AllList.rects[23].x, guiRes_AllList.rects[23].y + num, guiRes_AllList.rects[23].width, guiRes_AllList.rects[23].height);
			rectName[i] = new Rect(guiRes_AllList.rects[14].x, guiRes_AllList.rects[14].y + num, guiRes_AllList.rects[14].width, guiRes_AllList.rects[14].height);
			rectNum[i] = new Rect(guiRes_AllList.rects[66].x, guiRes_AllList.rects[66].y + num, guiRes_AllList.rects[66].width, guiRes_AllList.rects[66].height);
			rectSeller[i] = new Rect(guiRes_AllList.rects[19].x, guiRes_AllList.rects[19].y + num, guiRes_AllList.rects[19].width, guiRes_AllList.rects[19].height);
			rectTime[i] = new Rect(guiRes_AllList.rects[61].x, guiRes_AllList.rects[61].y + num, guiRes_AllList.rects[61].width, guiRes_AllList.rects[61].height);
			rectLine[i] = new Rect(guiRes_AllList.rects[32].x, guiRes_AllList.rects[32].y + num, guiRes_AllList.rects[32].width, guiRes_AllList.rects[32].height);
		}
		iDropWindow_x = (int)((float)gdata.x + guiRes_AllList.rects[5].x + guiRes_AllList.rects[5].width);
		iDropWindow_y = (int)((float)gdata.y + guiRes_AllList.rects[5].y);
		firstFrame = guiRes_PutOn.rects[29];
		firstNumRect = guiRes_PutOn.rects[27];
		columSpace = (int)(guiRes_PutOn.rects[51].width - guiRes_PutOn.rects[29].width);
		rowSpace = (int)(guiRes_PutOn.rects[51].height - guiRes_PutOn.rects[29].height);
		leftBtnRect = guiRes_PutOn.rects[62];
		pageNumRect = guiRes_PutOn.rects[64];
		rightBtnRect = guiRes_PutOn.rects[63];
		rectMainProps = guiRes_PutOn.rects[58];
		// The drag handler needs the grid geometry computed just above, so it has to be created
		// after those fields are set.
		InitToShowPackage();
		SetDropDownListSelect(0);
	}

	/// <summary>
	/// Creates the drag handler only once and keeps it after that. The handler is bound to this
	/// window and shows the package filtered to iEnumBigType[0] on every call.
	/// </summary>
	public void InitToShowPackage()
	{
		if (handlePackageDrag == null)
		{
			handlePackageDrag = new HandlePackageDrag(this, true, true, false);
			handlePackageDrag.Init(PackageManager.iEnumPackage[1], rowCount, colCount, firstFrame, firstNumRect, rowSpace, columSpace, leftBtnRect, pageNumRect, rightBtnRect);
		}
		handlePackageDrag.SetRelationGuiID(GUIDef.GUI_AuctionMainGUI);
		handlePackageDrag.SetAllPropsIndex(PackageManager.iEnumBigType[0], true);
	}

	/// <summary>
	/// Releases layout resources and the drag handler, then unloads the shared square textures and
	/// fly icons. gdata becomes null, so Draw shows nothing afterwards. The cached auction pages
	/// are replaced with an empty dictionary, while the own-listing cache is set to null.
	/// </summary>
	private void Free()
	{
		if (guiRes_AllList != null)
		{
			guiRes_AllList.Free();
			guiRes_AllList = null;
		}
		if (guiRes_PutOn != null)
		{
			guiRes_PutOn.Free();
			guiRes_PutOn = null;
		}
		gdata = null;
		if (handlePackageDrag != null)
		{
			handlePackageDrag.Free();
			handlePackageDrag = null;
		}
		CommonTexture2.LoadPropsColorBGSquare(load: false);
		CommonTexture2.LoadSelectFrameSquare(load: false);
		if (BusinessManager.AuctionDicList != null)
		{
			BusinessManager.AuctionDicList.Clear();
			BusinessManager.AuctionDicList = null;
			BusinessManager.AuctionDicList = new Dictionary<int, List<Props>>();
		}
		if (BusinessManager.MyAuctionList != null)
		{
			BusinessManager.MyAuctionList.Clear();
			BusinessManager.MyAuctionList = null;
		}
		Graphics.FreeFlyIconAndString();
	}

	/// <summary>
	/// Does per-frame work only while focused. Drag checks run only in the put-on-shelf tab, and
	/// the package-button flash advances whenever a flash is active.
	/// </summary>
	public void Action()
	{
		if (gdata.isFocus)
		{
			if (SHOW_TYPE == AuctionMainGUI.EnumShowType.PUT_ON_SHELF && handlePackageDrag != null)
			{
				handlePackageDrag.DragCheck();
			}
			FlashTheBtnName(1);
		}
	}

	/// <summary>
	/// Opens the window every pass under the fixed GUI id and keeps it in front of other windows.
	/// </summary>
	public void Draw()
	{
		if (gdata != null && gdata.isShow)
		{
			GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowMainWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}

	/// <summary>
	/// The tab grid is disabled without focus or input. A changed index is handed to GUIEvent(1).
	/// If that call is ignored, storeGridInt stays unchanged and the switch is tried again on the
	/// next pass.
	/// </summary>
	private void ShowMainWindow(int windowID)
	{
		Graphics.DrawUIGB();
		GUI.enabled = (gdata.isFocus && Control.inputManager.GetState());
		selectGridInt = GUI.SelectionGrid(guiRes_AllList.rects[84], selectGridInt, selStrings, 3, CommonStyle.selectionGridStyle2);
		GUI.enabled = true;
		if (selectGridInt != storeGridInt)
		{
			GUIEvent(1);
		}
		if (SHOW_TYPE == AuctionMainGUI.EnumShowType.AUCTION_VIEW)
		{
			GUI.DrawTexture(guiRes_AllList.rects[33], guiRes_AllList.images[33]);
			GUI.DrawTexture(guiRes_AllList.rects[31], guiRes_AllList.images[33]);
			GUI.DrawTexture(guiRes_AllList.rects[73], guiRes_AllList.images[73]);
			GUI.DrawTexture(guiRes_AllList.rects[34], guiRes_AllList.images[34]);
			GUI.DrawTexture(guiRes_AllList.rects[35], guiRes_AllList.images[35]);
			GUI.DrawTexture(guiRes_AllList.rects[36], guiRes_AllList.images[36]);
			GUI.DrawTexture(guiRes_AllList.rects[37], guiRes_AllList.images[37]);
			GUI.DrawTexture(guiRes_AllList.rects[38], guiRes_AllList.images[38]);
			GUI.DrawTexture(guiRes_AllList.rects[39], guiRes_AllList.images[39]);
			GUI.DrawTexture(guiRes_AllList.rects[42], guiRes_AllList.images[42]);
			GUI.DrawTexture(guiRes_AllList.rects[45], guiRes_AllList.images[45]);
			ShowAuctionList(isSelfList: false);
		}
		else if (SHOW_TYPE == AuctionMainGUI.EnumShowType.PUT_ON_SHELF)
		{
			ShowWanToAuction();
		}
		else if (SHOW_TYPE == AuctionMainGUI.EnumShowType.MY_AUCTION)
		{
			GUI.DrawTexture(guiRes_AllList.rects[33], guiRes_AllList.images[33]);
			GUI.DrawTexture(guiRes_AllList.rects[31], guiRes_AllList.images[33]);
			GUI.DrawTexture(guiRes_AllList.rects[73], guiRes_AllList.images[73]);
			GUI.DrawTexture(guiRes_AllList.rects[34], guiRes_AllList.images[34]);
			GUI.DrawTexture(guiRes_AllList.rects[35], guiRes_AllList.images[35]);
			GUI.DrawTexture(guiRes_AllList.rects[36], guiRes_AllList.images[36]);
			GUI.DrawTexture(guiRes_AllList.rects[37], guiRes_AllList.images[37]);
			GUI.DrawTexture(guiRes_AllList.rects[38], guiRes_AllList.images[38]);
			GUI.DrawTexture(guiRes_AllList.rects[39], guiRes_AllList.images[39]);
			GUI.DrawTexture(guiRes_AllList.rects[42], guiRes_AllList.images[42]);
			GUI.DrawTexture(guiRes_AllList.rects[45], guiRes_AllList.images[45]);
			ShowAuctionList(isSelfList: true);
		}
		// The package button, divider and ingot balance appear on both list tabs but not on the
		// put-on-shelf tab.
		if (SHOW_TYPE != AuctionMainGUI.EnumShowType.PUT_ON_SHELF)
		{
			GUI.DrawTexture(guiRes_AllList.rects[16], guiRes_AllList.images[16]);
			if (GUI.Button(guiRes_AllList.rects[46], "\u3000背包", packageBtnStyle))
			{
				// The package button closes every GUI and opens the full-screen equipment/package
				// view, so this pass stops here.
				GUIEvent(8);
				return;
			}
			GUI.DrawTexture(guiRes_AllList.rects[48], guiRes_AllList.images[48]);
			GUI.DrawTexture(guiRes_AllList.rects[49], guiRes_AllList.images[49]);
			GUI.DrawTexture(guiRes_AllList.rects[52], guiRes_AllList.images[52]);
			GUI.Label(guiRes_AllList.rects[53], string.Empty + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);
		}
		GUI.DrawTexture(rectSelect, CommonTexture2.SelectFrameSquare);
		Graphics.DrawUIGBElement(0, gdata.width, gdata.height);
		// Clicking close runs GUIEvent(0) instead of drawing pending fly strings for this pass.
		if (GUI.Button(guiRes_AllList.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);
		}
		else
		{
			Graphics.DrawFlyString();
		}
	}

	/// <summary>
	/// Draws the filter row, column headers, one row per entry of curShowList, and the pager. In
	/// the manage tab, isSelfList is true, so the filter controls are drawn disabled. The highlight
	/// rect is set after GUIEvent returns, because GUIEvent clears rectSelect.
	/// </summary>
	private void ShowAuctionList(bool isSelfList)
	{
		GUI.enabled = !isSelfList;
		GUI.DrawTexture(guiRes_AllList.rects[11], guiRes_AllList.images[73]);
		GUI.DrawTexture(guiRes_AllList.rects[10], guiRes_AllList.images[73]);
		GUI.DrawTexture(guiRes_AllList.rects[15], guiRes_AllList.images[73]);
		GUI.DrawTexture(guiRes_AllList.rects[22], guiRes_AllList.images[73]);
		GUI.DrawTexture(guiRes_AllList.rects[27], guiRes_AllList.images[73]);
		GUI.Label(guiRes_AllList.rects[8], "大类：", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_AllList.rects[5], strBigType[selectBigTypeIndex], CommonText.str18middleStyles[0]);
		if (GUI.Button(guiRes_AllList.rects[5], string.Empty, CommonStyle.rectEmptyButtonStyle))
		{
			GUIEvent(2);
			rectSelect = guiRes_AllList.rects[5];
		}
		GUI.Label(guiRes_AllList.rects[13], "子类：", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_AllList.rects[12], strSmallType[selectSmallTypeIndex], CommonText.str18middleStyles[0]);
		if (GUI.Button(guiRes_AllList.rects[12], string.Empty, CommonStyle.rectEmptyButtonStyle))
		{
			GUIEvent(3);
			rectSelect = guiRes_AllList.rects[12];
		}
		GUI.Label(guiRes_AllList.rects[21], "品质：", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_AllList.rects[17], strPropsQuality[selectQualityIndex], CommonText.str18middleStyles[selectQualityIndex]);
		if (GUI.Button(guiRes_AllList.rects[17], string.Empty, CommonStyle.rectEmptyButtonStyle))
		{
			GUIEvent(4);
			rectSelect = guiRes_AllList.rects[17];
		}
		GUI.Label(guiRes_AllList.rects[26], "等级：", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_AllList.rects[25], strPropsLevelType[selectLevelIndex], CommonText.str18middleStyles[0]);
		if (GUI.Button(guiRes_AllList.rects[25], string.Empty, CommonStyle.rectEmptyButtonStyle))
		{
			GUIEvent(5);
			rectSelect = guiRes_AllList.rects[25];
		}
		GUI.Label(guiRes_AllList.rects[29], "名称：", CommonText.str18leftStyles[14]);
		GUI.enabled = (gdata.isFocus && !isSelfList);
		// Name input is editable only while focused, limited to 6 characters, and has a hint label
		// drawn over it while empty.
		enterPropsName = GUI.TextArea(guiRes_AllList.rects[28], enterPropsName, 6, CommonText.str18middleStyles[0]);
		GUI.enabled = !isSelfList;
		if (enterPropsName == string.Empty)
		{
			GUI.Label(guiRes_AllList.rects[28], "请输入名称..", CommonText.str18middleStyles[1]);
		}
		if (GUI.Button(guiRes_AllList.rects[50], "重置", CommonStyle.buttonStyle2))
		{
			GUIEvent(6);
		}
		if (GUI.Button(guiRes_AllList.rects[82], "检索", CommonStyle.buttonStyle2))
		{
			GUIEvent(7);
		}
		GUI.enabled = true;
		GUI.Label(guiRes_AllList.rects[75], "物品信息", CommonText.str18middleStyles[14]);
		GUI.DrawTexture(guiRes_AllList.rects[54], guiRes_AllList.images[37]);
		GUI.Label(guiRes_AllList.rects[85], "等级", CommonText.str18middleStyles[14]);
		GUI.DrawTexture(guiRes_AllList.rects[55], guiRes_AllList.images[37]);
		GUI.Label(guiRes_AllList.rects[87], "价格", CommonText.str18middleStyles[14]);
		GUI.DrawTexture(guiRes_AllList.rects[56], guiRes_AllList.images[37]);
		GUI.Label(guiRes_AllList.rects[57], "剩余时间", CommonText.str18middleStyles[14]);
		if (curShowList != null && curShowList.Count > 0)
		{
			// Rows are laid out by list position using the rect arrays from Init, so each position
			// up to pageCount has its own row.
			for (int i = 0; i < curShowList.Count; i++)
			{
				if (curShowList[i] != null)
				{
					GUI.DrawTexture(rectIcon[i], guiRes_AllList.images[58]);
					// An icon is fetched on the first pass it is missing and drawn from the next
					// pass on.
					if (curShowList[i].texPicture == null)
					{
						curShowList[i].texPicture = Resource.GetIcon(curShowList[i].strPictureName, 1, 1);
					}
					else
					{
						GUI.DrawTexture(rectIcon[i], curShowList[i].texPicture);
					}
					// Qualities 1 to 4 get a static colored frame and 5 to 7 a flashing one. Other
					// values get no frame.
					if (curShowList[i].iQuality > 0 && curShowList[i].iQuality <= 7)
					{
						if (curShowList[i].iQuality < 5)
						{
							GUI.DrawTexture(rectIcon[i], CommonTexture2.PropsColorBGSquare[curShowList[i].iQuality]);
						}
						else
						{
							Graphics.DrawFlashTexture(rectIcon[i], CommonTexture2.PropsColorBGSquare[curShowList[i].iQuality]);
						}
					}
					if (GUI.Button(rectIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
					{
						selectPropsIndex = i;
						GUIEvent(9);
						rectSelect = rectIcon[i];
					}
					GUI.Label(rectNum[i], string.Empty + curShowList[i].iCurStack, CommonText.str14lowerrightStyles[2]);
					if (curShowList[i].iCurStrengthen > 0)
					{
						GUI.Label(rectName[i], curShowList[i].strName + "+" + curShowList[i].iCurStrengthen, CommonText.str14leftStyles[curShowList[i].iQuality]);
					}
					else
					{
						GUI.Label(rectName[i], curShowList[i].strName, CommonText.str14leftStyles[curShowList[i].iQuality]);
					}
					// The player's own listings show the seller name in style 10 instead of the
					// normal style 2.
					if (curShowList[i].BizAttr.strSeller == PlayerManager.player.strName)
					{
						GUI.Label(rectSeller[i], curShowList[i].BizAttr.strSeller, CommonText.str14leftStyles[10]);
					}
					else
					{
						GUI.Label(rectSeller[i], curShowList[i].BizAttr.strSeller, CommonText.str14leftStyles[2]);
					}
					GUI.Label(rectLevel[i], curShowList[i].iLevel + "级", CommonText.str18middleStyles[2]);
					GUI.DrawTexture(rectInogtIcon[i], guiRes_AllList.images[52]);
					// In the browse tab, a price above the player's ingot balance is drawn in
					// style 9. The manage tab always uses style 2.
					if (SHOW_TYPE == AuctionMainGUI.EnumShowType.AUCTION_VIEW && PlayerManager.player.iIngot < curShowList[i].BizAttr.iBuyPrice)
					{
						GUI.Label(rectIngot[i], string.Empty + curShowList[i].BizAttr.iBuyPrice, CommonText.str18leftStyles[9]);
					}
					else
					{
						GUI.Label(rectIngot[i], string.Empty + curShowList[i].BizAttr.iBuyPrice, CommonText.str18leftStyles[2]);
					}
					if (curShowList[i].BizAttr.auctionLeftTimeEvent != null)
					{
						int surplusTime = curShowList[i].BizAttr.auctionLeftTimeEvent.GetSurplusTime();
						// A remaining time of 43200 or more uses style 3, and anything less uses
						// style 9.
						if (surplusTime >= 43200)
						{
							GUI.Label(rectTime[i], Utils.TimeFormate(surplusTime, false), CommonText.str18leftStyles[3]);
						}
						else
						{
							GUI.Label(rectTime[i], Utils.TimeFormate(surplusTime, false), CommonText.str18leftStyles[9]);
						}
					}
					// The row button is "buy" in the browse tab and "remove from shelf" in the
					// manage tab.
					if (SHOW_TYPE == AuctionMainGUI.EnumShowType.AUCTION_VIEW)
					{
						if (GUI.Button(rectBtn[i], "购买", CommonStyle.buttonStyle2))
						{
							selectPropsIndex = i;
							GUIEvent(10);
						}
					}
					else if (SHOW_TYPE == AuctionMainGUI.EnumShowType.MY_AUCTION && GUI.Button(rectBtn[i], "下架", CommonStyle.buttonStyle2))
					{
						selectPropsIndex = i;
						GUIEvent(17);
					}
					// The designated buyer line is shown only when the listing carries a buyer id
					// above 0.
					if (curShowList[i].BizAttr.iBuyer > 0)
					{
						GUI.Label(rectBuyer[i], "指定买家：" + curShowList[i].BizAttr.strBuyer, CommonText.str14leftStyles[2]);
					}
					GUI.DrawTexture(rectLine[i], guiRes_AllList.images[16]);
				}
			}
		}
		GUI.DrawTexture(guiRes_AllList.rects[97], guiRes_AllList.images[16]);
		if (GUI.Button(guiRes_AllList.rects[62], string.Empty, CommonStyle.leftPageButtonStyle2))
		{
			GUIEvent(11);
		}
		GUI.Label(guiRes_AllList.rects[64], string.Concat(curPage, " / ", maxPage), CommonText.str18middleStyles[2]);
		if (GUI.Button(guiRes_AllList.rects[63], string.Empty, CommonStyle.rightPageButtonStyle2))
		{
			GUIEvent(12);
		}
	}

	/// <summary>
	/// Draws the sell slot with the held item, the buyer picker, the price box, the consign button,
	/// the rules text and the package grid. Clicking the filled slot returns the item and ends the
	/// pass. The price box and the consign button react only while an item is in the slot.
	/// </summary>
	private void ShowWanToAuction()
	{
		GUI.DrawTexture(guiRes_PutOn.rects[33], guiRes_PutOn.images[33]);
		GUI.DrawTexture(guiRes_PutOn.rects[31], guiRes_PutOn.images[33]);
		GUI.DrawTexture(guiRes_PutOn.rects[34], guiRes_PutOn.images[34]);
		GUI.DrawTexture(guiRes_PutOn.rects[35], guiRes_PutOn.images[35]);
		GUI.DrawTexture(guiRes_PutOn.rects[36], guiRes_PutOn.images[36]);
		GUI.DrawTexture(guiRes_PutOn.rects[37], guiRes_PutOn.images[37]);
		GUI.DrawTexture(guiRes_PutOn.rects[38], guiRes_PutOn.images[38]);
		GUI.DrawTexture(guiRes_PutOn.rects[39], guiRes_PutOn.images[39]);
		GUI.DrawTexture(guiRes_PutOn.rects[42], guiRes_PutOn.images[42]);
		GUI.DrawTexture(guiRes_PutOn.rects[45], guiRes_PutOn.images[45]);
		GUI.DrawTexture(guiRes_PutOn.rects[58], guiRes_PutOn.images[58]);
		if (mainProps != null)
		{
			if (mainProps.texPicture != null)
			{
				GUI.DrawTexture(guiRes_PutOn.rects[58], mainProps.texPicture);
			}
			if (mainProps.iQuality > 0 && mainProps.iQuality <= 7)
			{
				if (mainProps.iQuality < 5)
				{
					GUI.DrawTexture(guiRes_PutOn.rects[58], CommonTexture2.PropsColorBGSquare[mainProps.iQuality]);
				}
				else
				{
					Graphics.DrawFlashTexture(guiRes_PutOn.rects[58], CommonTexture2.PropsColorBGSquare[mainProps.iQuality]);
				}
			}
			if (GUI.Button(guiRes_PutOn.rects[58], "点击取回", CommonStyle.rectEmptyButtonStyle))
			{
				GUIEvent(16);
				return;
			}
			GUI.Label(guiRes_PutOn.rects[66], string.Empty + mainProps.iCurStack, CommonText.str14lowerrightStyles[mainProps.iQuality]);
			if (mainProps.iCurStrengthen > 0)
			{
				GUI.Label(guiRes_PutOn.rects[14], mainProps.strName + "（" + mainProps.iCurStrengthen + "/" + mainProps.iMaxStrengthen + "）", CommonText.str18leftStyles[mainProps.iQuality]);
			}
			else
			{
				GUI.Label(guiRes_PutOn.rects[14], mainProps.strName, CommonText.str18leftStyles[mainProps.iQuality]);
			}
			GUI.Label(guiRes_PutOn.rects[19], "使用等级：", CommonText.str18leftStyles[14]);
			if (mainProps.iLevel > PlayerManager.player.iLevel)
			{
				GUI.Label(guiRes_PutOn.rects[28], mainProps.iLevel + "级", CommonText.str18leftStyles[9]);
			}
			else
			{
				GUI.Label(guiRes_PutOn.rects[28], mainProps.iLevel + "级", CommonText.str18leftStyles[2]);
			}
		}
		if (GUI.Button(guiRes_PutOn.rects[67], "指定买家", CommonStyle.buttonGreenStyle2))
		{
			GUIEvent(18);
		}
		GUI.DrawTexture(guiRes_PutOn.rects[69], guiRes_PutOn.images[48]);
		GUI.Label(guiRes_PutOn.rects[70], strTargetBuyer, CommonText.str18middleStyles[2]);
		// While the package manager has an item being moved, the sell slot flashes the selection
		// frame.
		if (Control.packageManager.MoveProps != null)
		{
			Graphics.DrawFlashTexture(guiRes_PutOn.rects[58], CommonTexture2.SelectFrameSquare);
		}
		GUI.Label(guiRes_PutOn.rects[47], "设置价格：", CommonText.str18leftStyles[14]);
		GUI.DrawTexture(guiRes_PutOn.rects[48], guiRes_PutOn.images[48]);
		if (mainProps != null && GUI.Button(guiRes_PutOn.rects[48], string.Empty, CommonStyle.rectEmptyButtonStyle))
		{
			GUIEvent(14);
		}
		GUI.Label(guiRes_PutOn.rects[49], string.Empty + iPrice, CommonText.str18middleStyles[2]);
		GUI.DrawTexture(guiRes_PutOn.rects[59], guiRes_PutOn.images[59]);
		if (mainProps != null)
		{
			if (GUI.Button(guiRes_PutOn.rects[61], "寄售", CommonStyle.buttonStyle2))
			{
				GUIEvent(15);
			}
		}
		else
		{
			// With the slot empty, a gray consign button is drawn and its click result is ignored.
			GUI.Button(guiRes_PutOn.rects[61], "寄售", CommonStyle.buttonGrayStyle2);
		}
		GUI.DrawTexture(guiRes_PutOn.rects[46], guiRes_PutOn.images[97]);
		GUI.DrawTexture(guiRes_PutOn.rects[50], guiRes_PutOn.images[97]);
		GUI.Label(guiRes_PutOn.rects[52], "寄售规则说明：", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_PutOn.rects[53], "1.每次寄售的物品会在寄售行寄售24小时。", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_PutOn.rects[54], "2.超时物品将会通过邮件退回，注意查收邮件！", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_PutOn.rects[55], "3.交易成功后，系统将收取10%交易费。", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_PutOn.rects[56], "4.交易所得，会通过邮件发送给您，注意查收！", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_PutOn.rects[57], "5.寄售行最低定价为10，最高定价为100万。", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes_PutOn.rects[60], "6.为了您的财产安全，请谨慎操作！", CommonText.str18leftStyles[14]);
		if (handlePackageDrag != null)
		{
			handlePackageDrag.DragView();
		}
		GUI.DrawTexture(guiRes_PutOn.rects[97], guiRes_PutOn.images[97]);
		if (GUI.Button(guiRes_PutOn.rects[32], "整理", CommonStyle.buttonStyle2))
		{
			GUIEvent(13);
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
		return gdata;
	}

	/// <summary>
	/// Records the event in the GUI manager before anything else, then ignores it unless the window
	/// has focus and input is enabled. An accepted event plays a click sound, closes any tips
	/// window and clears the highlight before the switch runs.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		Control.audioManager.PlayUISound("ui/sg_yx_dianji");
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
		rectSelect = default(Rect);
		switch (eventType)
		{
		// The slotted item is released before every GUI is closed.
		case 0:
			GetBackProps();
			Control.guiManager.CloseAllGUI();
			break;
		// A tab switch also releases the slotted item and clears the auction caches through the
		// business manager. Only the two list tabs request page 1. The put-on-shelf tab requests
		// nothing.
		case 1:
			GetBackProps();
			SHOW_TYPE = (AuctionMainGUI.EnumShowType)selectGridInt;
			storeGridInt = selectGridInt;
			Control.businessManager.FreeAllAuctionList();
			if (SHOW_TYPE == AuctionMainGUI.EnumShowType.AUCTION_VIEW)
			{
				RequestPropsList(isSelfList: false, 1);
			}
			else if (SHOW_TYPE == AuctionMainGUI.EnumShowType.MY_AUCTION)
			{
				RequestPropsList(isSelfList: true, 1);
			}
			break;
		// Each dropdown case sets CurOperateType first, so the later SetDropDownListSelect call
		// updates the matching filter.
		case 2:
		{
			CurOperateType = AuctionMainGUI.BIGTYPE;
			DropDownListGUI iGUI = new DropDownListGUI(iDropWindow_x, iDropWindow_y, strBigType);
			Control.guiManager.OpenGUI(iGUI);
			break;
		}
		case 3:
		{
			CurOperateType = AuctionMainGUI.SMALLTYPE;
			DropDownListGUI iGUI2 = new DropDownListGUI(iDropWindow_x, iDropWindow_y, strSmallType);
			Control.guiManager.OpenGUI(iGUI2);
			break;
		}
		case 4:
		{
			CurOperateType = AuctionMainGUI.QUALITY;
			DropDownListGUI iGUI3 = new DropDownListGUI(iDropWindow_x, iDropWindow_y, strPropsQuality, iPropsQuality);
			Control.guiManager.OpenGUI(iGUI3);
			break;
		}
		case 5:
		{
			CurOperateType = AuctionMainGUI.LEVEL;
			DropDownListGUI iGUI4 = new DropDownListGUI(iDropWindow_x, iDropWindow_y, strPropsLevelType);
			Control.guiManager.OpenGUI(iGUI4);
			break;
		}
		// Resets both the shown and the confirmed filters and sets paging back to 1 / 1. No
		// request is sent and curShowList is left as it is.
		case 6:
			selectBigTypeIndex = 0;
			selectSmallTypeIndex = 0;
			selectQualityIndex = 0;
			selectLevelIndex = 0;
			enterPropsName = string.Empty;
			confirmBigTypeIndex = iBigType[selectBigTypeIndex];
			confirmSmallTypeIndex = iSmallType[selectSmallTypeIndex];
			confirmQualityIndex = selectQualityIndex;
			confirmLevelIndex = selectLevelIndex;
			confirmPropsName = enterPropsName;
			curPage = 1;
			maxPage = 1;
			break;
		// A search copies the shown filters into the confirmed ones, clears the page cache, and
		// requests page 1 with those filters.
		case 7:
			confirmBigTypeIndex = iBigType[selectBigTypeIndex];
			confirmSmallTypeIndex = iSmallType[selectSmallTypeIndex];
			confirmQualityIndex = selectQualityIndex;
			confirmLevelIndex = selectLevelIndex;
			confirmPropsName = enterPropsName;
			Control.businessManager.FreeAllAuctionList();
			RequestPropsList(isSelfList: false, 1);
			break;
		case 8:
		{
			Control.guiManager.CloseAllGUI();
			PlayerEquipGUI gUI = new PlayerEquipGUI(0);
			PackageGUI packageGUI = new PackageGUI(true);
			packageGUI.SetWitchPackageShow(0);
			FullScreenGUI iGUI5 = new FullScreenGUI(gUI, packageGUI);
			Control.guiManager.OpenGUI(iGUI5);
			break;
		}
		// Item info opens on its own for the player's own listing. For anyone else's listing it
		// opens inside a menu whose entries are strMenus and menuEvent, with that item set as the
		// menu's target.
		case 9:
		{
			Control.packageManager.SelectProps = curShowList[selectPropsIndex];
			PropsInfoGUI propsInfoGUI = new PropsInfoGUI(curShowList[selectPropsIndex].id, -1);
			if (curShowList[selectPropsIndex].BizAttr.strSeller == PlayerManager.player.strName)
			{
				Control.guiManager.OpenGUI(propsInfoGUI);
			}
			else
			{
				GameMenuGUI iGUI6 = new GameMenuGUI(propsInfoGUI, 0, 0, strMenus, menuEvent);
				GameMenuItem.targetProps = curShowList[selectPropsIndex];
				Control.guiManager.OpenGUI(iGUI6);
			}
			break;
		}
		case 10:
			Control.packageManager.SelectProps = curShowList[selectPropsIndex];
			Control.businessManager.HandleBuyFromAuction();
			break;
		case 17:
		{
			Control.packageManager.SelectProps = curShowList[selectPropsIndex];
			string str = Utils.ColorToHex(CommonText.textColors[curShowList[selectPropsIndex].iQuality]);
			string tips = string.Format("确定下架商品【<color={0}>{1}</color>】X{2}？", str, curShowList[selectPropsIndex].strName, curShowList[selectPropsIndex].iCurStack);
			RemoveFromShelfQuestion removeFromShelfQuestion = new RemoveFromShelfQuestion();
			removeFromShelfQuestion.SetData(curShowList[selectPropsIndex].id);
			QuestionGUI iGUI7 = new QuestionGUI(tips, removeFromShelfQuestion, null);
			Control.guiManager.OpenGUI(iGUI7);
			break;
		}
		// Paging moves only within 1..maxPage and re-requests in the current list mode. The
		// put-on-shelf tab does nothing here.
		case 11:
			if (curPage > 1)
			{
				if (SHOW_TYPE == AuctionMainGUI.EnumShowType.AUCTION_VIEW)
				{
					RequestPropsList(isSelfList: false, curPage - 1);
				}
				else if (SHOW_TYPE == AuctionMainGUI.EnumShowType.MY_AUCTION)
				{
					RequestPropsList(isSelfList: true, curPage - 1);
				}
			}
			break;
		case 12:
			if (curPage < maxPage)
			{
				if (SHOW_TYPE == AuctionMainGUI.EnumShowType.AUCTION_VIEW)
				{
					RequestPropsList(isSelfList: false, curPage + 1);
				}
				else if (SHOW_TYPE == AuctionMainGUI.EnumShowType.MY_AUCTION)
				{
					RequestPropsList(isSelfList: true, curPage + 1);
				}
			}
			break;
		// The slotted item is released before the bound package is auto-arranged, so it is not
		// held in the slot while the cells are rearranged.
		case 13:
			GetBackProps();
			Control.packageManager.AutoArrangePackage(isBind: true, 1);
			break;
		case 14:
		{
			InputOnePrice onePrice = new InputOnePrice();
			NumberPadGUI iGUI8 = new NumberPadGUI(onePrice, "请输入寄售价格");
			Control.guiManager.OpenGUI(iGUI8);
			break;
		}
		// The confirmation text shows the price, the item name colored by quality, and the stack
		// count. The question receives the item id, the price, and the buyer name and id, which
		// are empty and -1 when no buyer is named.
		case 15:
		{
			string str6 = Utils.ColorToHex(CommonText.textColors[10]);
			string str7 = Utils.ColorToHex(CommonText.textColors[mainProps.iQuality]);
			string tips4 = $"确定以<color={str6}>{iPrice}</color>金元宝的价格，寄售【<color={str7}>{mainProps.strName}</color>】X{mainProps.iCurStack}？";
			PutOnTheShelfQuestion putOnTheShelfQuestion = new PutOnTheShelfQuestion();
			putOnTheShelfQuestion.SetData(mainProps.id, iPrice, strTargetBuyer, iTargetBuyer);
			QuestionGUI iGUI9 = new QuestionGUI(tips4, putOnTheShelfQuestion, null);
			Control.guiManager.OpenGUI(iGUI9);
			break;
		}
		case 16:
			GetBackProps();
			break;
		// Opens a contact picker at the right edge of the buyer box, listing friends, mentorship,
		// recent and nearby contacts. The pick is delivered to OnSelectBuyer.
		case 18:
			Control.guiManager.OpenGUI(new MailContactGUI((int)(guiRes_PutOn.rects[69].x + guiRes_PutOn.rects[69].width), (int)guiRes_PutOn.rects[69].y, OnSelectBuyer, true, new ECONTACT_TYPE[4]
			{
				ECONTACT_TYPE.CONTACT_FRIEND,
				ECONTACT_TYPE.CONTACT_MENTORSHIP,
				ECONTACT_TYPE.CONTACT_RECENT,
				ECONTACT_TYPE.CONTACT_NEARBY
			}));
			break;
		}
	}

	/// <summary>
	/// Passes the focus flag to the drag handler so package dragging follows this window's focus.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		if (handlePackageDrag != null)
		{
			handlePackageDrag.SetFoucs(ok);
		}
	}

	/// <summary>
	/// Only the name and the player id are kept. The two invite values are ignored.
	/// </summary>
	private void OnSelectBuyer(string name, int playerID, int iInviteNeedType, int iInviteNeedValue)
	{
		strTargetBuyer = name;
		iTargetBuyer = playerID;
	}

	/// <summary>
	/// Fills curShowList for a page. Own listings are sliced from the cached full list. For page 2
	/// with pageCount 5 and 7 cached items, the start is 5, the end 9 is clamped to 6, two rows are
	/// shown and maxPage = ceil(7 / 5) = 2. An empty own cache triggers a request and leaves
	/// curShowList empty.
	/// </summary>
	public void RequestPropsList(bool isSelfList, int checkPage)
	{
		curShowList = new List<Props>();
		if (isSelfList)
		{
			if (BusinessManager.MyAuctionList == null || BusinessManager.MyAuctionList.Count <= 0)
			{
				Control.businessManager.RequestMyAuctionList(true);
				return;
			}
			int num = (checkPage - 1) * pageCount;
			int num2 = num + pageCount - 1;
			if (BusinessManager.MyAuctionList.Count <= num2)
			{
				num2 = BusinessManager.MyAuctionList.Count - 1;
			}
			for (int i = num; i <= num2; i++)
			{
				curShowList.Add(BusinessManager.MyAuctionList[i]);
			}
			curPage = checkPage;
			maxPage = (int)Mathf.Ceil((float)BusinessManager.MyAuctionList.Count / (float)pageCount);
		}
		else
		{
			// Browse pages are cached per page number. A missing or empty entry marks the page for
			// fetching, and an empty entry is also removed from the cache. A cache hit reuses the
			// list and updates curPage but not maxPage.
			bool flag = false;
			if (BusinessManager.AuctionDicList == null || BusinessManager.AuctionDicList.Count <= 0)
			{
				flag = true;
			}
			if (!BusinessManager.AuctionDicList.ContainsKey(checkPage))
			{
				flag = true;
			}
			else if (BusinessManager.AuctionDicList[checkPage] == null || BusinessManager.AuctionDicList[checkPage].Count <= 0)
			{
				BusinessManager.AuctionDicList.Remove(checkPage);
				flag = true;
			}
			if (!flag)
			{
				curShowList = BusinessManager.AuctionDicList[checkPage];
				curPage = checkPage;
				return;
			}
			// Level index 0 means no limit. Index n covers levels 10(n-1)+1 through 10n, so index
			// 3 gives 21..30.
			if (confirmLevelIndex == 0)
			{
				minLevel = -1;
				maxLevel = -1;
			}
			else
			{
				minLevel = 1 + (confirmLevelIndex - 1) * 10;
				maxLevel = confirmLevelIndex * 10;
			}
			Control.businessManager.RequestAuctionList(true, (byte)PackageManager.iEnumBigType[confirmBigTypeIndex], (byte)confirmSmallTypeIndex, (byte)iPropsQuality[confirmQualityIndex], (short)minLevel, (short)maxLevel, confirmPropsName, (byte)pageCount, checkPage, null);
		}
	}

	/// <summary>
	/// Receives a result page. An empty or null list resets the view to page 1 / 1. Own listings
	/// arrive as the full list and are sliced locally, as in RequestPropsList. Browse results are
	/// used as given with the page counts supplied. curPage is finally clamped so it never exceeds
	/// maxPage.
	/// </summary>
	public void SetPropsList(bool isSelfList, int iCurPage, int iMaxPage, List<Props> bPropsList)
	{
		curShowList = new List<Props>();
		if (bPropsList == null || bPropsList.Count <= 0)
		{
			curPage = 1;
			maxPage = 1;
			return;
		}
		if (isSelfList)
		{
			int num = (iCurPage - 1) * pageCount;
			int num2 = num + pageCount - 1;
			if (bPropsList.Count <= num2)
			{
				num2 = bPropsList.Count - 1;
			}
			for (int i = num; i <= num2; i++)
			{
				curShowList.Add(bPropsList[i]);
			}
			curPage = iCurPage;
			maxPage = (int)Mathf.Ceil((float)bPropsList.Count / (float)pageCount);
		}
		else
		{
			curPage = iCurPage;
			maxPage = iMaxPage;
			curShowList = bPropsList;
		}
		if (curPage > maxPage)
		{
			curPage = maxPage;
		}
	}

	/// <summary>
	/// Removes only the first row whose id matches, and leaves the list unchanged when none does.
	/// </summary>
	public void RemoveFromList(long PropsGuid)
	{
		for (int i = 0; i < curShowList.Count; i++)
		{
			if (PropsGuid == curShowList[i].id)
			{
				curShowList.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Applies the index picked in a dropdown to the filter chosen by CurOperateType. A new big
	/// type rebuilds the small-type list and resets it to the first entry, but only for type values
	/// 1, 2, 3, 5, 8 and 10. Any other value keeps the previous small-type list and selection.
	/// </summary>
	public void SetDropDownListSelect(int index)
	{
		if (CurOperateType == AuctionMainGUI.BIGTYPE)
		{
			selectBigTypeIndex = index;
			switch (iBigType[selectBigTypeIndex])
			{
			case 1:
				selectSmallTypeIndex = 0;
				strSmallType = PackageManager.strEnumPosition;
				iSmallType = PackageManager.iEnumPosition;
				break;
			case 2:
				selectSmallTypeIndex = 0;
				strSmallType = PackageManager.strEnumStones;
				iSmallType = PackageManager.iEnumStones;
				break;
			case 3:
				selectSmallTypeIndex = 0;
				strSmallType = PackageManager.strEnumDebris;
				iSmallType = PackageManager.iEnumDebris;
				break;
			case 5:
				selectSmallTypeIndex = 0;
				strSmallType = PackageManager.strEnumConsumeType;
				iSmallType = PackageManager.iEnumConsumeType;
				break;
			case 8:
				selectSmallTypeIndex = 0;
				strSmallType = PackageManager.strEnumFashionDress;
				iSmallType = PackageManager.iEnumFashionDress;
				break;
			case 10:
				selectSmallTypeIndex = 0;
				strSmallType = new string[1]
				{
					"全部"
				};
				iSmallType = new int[1];
				break;
			}
		}
		else if (CurOperateType == AuctionMainGUI.SMALLTYPE)
		{
			selectSmallTypeIndex = index;
		}
		else if (CurOperateType == AuctionMainGUI.QUALITY)
		{
			selectQualityIndex = index;
		}
		else if (CurOperateType == AuctionMainGUI.LEVEL)
		{
			selectLevelIndex = index;
		}
	}

	/// <summary>
	/// Accepts a dragged item only when it is dropped inside the sell slot. An iLimitTime of 0 is
	/// refused as expired. Only the two listed binding values may be sold, and equipment with any
	/// socketed stone id above 0 is refused. An empty slot takes the item. An item with a different
	/// iWeiZhi releases the previous one first. An item with the same iWeiZhi leaves the slot
	/// unchanged but still returns true.
	/// </summary>
	public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
	{
		if (rectMainProps.Contains(mousePosition))
		{
			if (dragProps.iLimitTime == 0)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "物品已过期，无法寄售！", CommonText.textColors[9], false));
				return false;
			}
			if (dragProps.iBinDing == PackageManager.iEnumBinDing[1] || dragProps.iBinDing == PackageManager.iEnumBinDing[2])
			{
				if (dragProps.iBigType == PackageManager.iEnumBigType[1] && dragProps.aStones != null)
				{
					for (int i = 0; i < dragProps.aStones.Length; i++)
					{
						if (dragProps.aStones[i].iPropsId > 0)
						{
							Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "已镶嵌宝石的装备不可寄售！", CommonText.textColors[9], false));
							return false;
						}
					}
				}
				if (mainProps == null)
				{
					mainProps = dragProps;
				}
				else if (mainProps.iWeiZhi != dragProps.iWeiZhi)
				{
					Control.packageManager.SetPropsDrag(mainProps.id, isDrag: true);
					mainProps = dragProps;
				}
				return true;
			}
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "该物品不可寄售！", CommonText.textColors[9], false));
			return false;
		}
		return false;
	}

	public void SetPrice(int price)
	{
		iPrice = price;
	}

	/// <summary>
	/// Empties the slot and restores the price to 10 after a successful listing. The designated
	/// buyer is not cleared here.
	/// </summary>
	public void SuccessPutOnShelf()
	{
		if (mainProps != null)
		{
			mainProps = null;
			iPrice = 10;
		}
	}

	/// <summary>
	/// Releases the slotted item back to the package through SetPropsDrag. Price and designated
	/// buyer are reset even when the slot is already empty.
	/// </summary>
	public void GetBackProps()
	{
		if (mainProps != null)
		{
			Control.packageManager.SetPropsDrag(mainProps.id, isDrag: true);
			mainProps = null;
		}
		iPrice = 10;
		strTargetBuyer = string.Empty;
		iTargetBuyer = -1;
	}

	/// <summary>
	/// Shows a floating "obtained" line for the item at selectPropsIndex, starts the package-button
	/// flash, and removes that row from the view. The row is read before removal, because its index
	/// is used for each step.
	/// </summary>
	public void FlyBuyPropsInfo()
	{
		string text = Utils.ColorToHex(CommonText.textColors[10]);
		string text2 = Utils.ColorToHex(CommonText.textColors[curShowList[selectPropsIndex].iQuality]);
		string text3 = curShowList[selectPropsIndex].strName;
		int iCurStack = curShowList[selectPropsIndex].iCurStack;
		Graphics.AddStringReadyToFly(string.Format("<color={0}>获得<color={1}>【{2}】</color> x{3}</color>", text, text2, text3, iCurStack), null, default(Rect), 2f, 30, CommonText.str18middleStyles[2]);
		FlashTheBtnName(0);
		RemoveFromList(curShowList[selectPropsIndex].id);
	}

	/// <summary>
	/// Flag 0 starts the flash and flag 1 advances it. Each advance adds the frame time and picks
	/// the background from the 0.15-second band it falls in: pressed for bands 0, 2 and 4, normal
	/// for 1 and 3. Once 0.75 seconds have elapsed, the normal background is restored and flashing
	/// stops. For example, at 0.40 the time lies in band 2, so the pressed background shows.
	/// </summary>
	public void FlashTheBtnName(int iFlag)
	{
		if (iFlag == 0)
		{
			isFlashing = true;
			fStartFlashTime = 0f;
			return;
		}
		if (iFlag == 1 && isFlashing)
		{
			if (fStartFlashTime >= fFlashTime)
			{
				isFlashing = false;
				fStartFlashTime = 0f;
				packageBtnStyle.normal.background = packageBtnStyle.onNormal.background;
				return;
			}
			fStartFlashTime += Time.deltaTime;
			if (fStartFlashTime % fFlashTime < fFlashSpace)
			{
				packageBtnStyle.normal.background = packageBtnStyle.active.background;
			}
			else if (fStartFlashTime % fFlashTime >= fFlashSpace && fStartFlashTime % fFlashTime < 2f * fFlashSpace)
			{
				packageBtnStyle.normal.background = packageBtnStyle.onNormal.background;
			}
			else if (fStartFlashTime % fFlashTime >= 2f * fFlashSpace && fStartFlashTime % fFlashTime < 3f * fFlashSpace)
			{
				packageBtnStyle.normal.background = packageBtnStyle.active.background;
			}
			else if (fStartFlashTime % fFlashTime >= 3f * fFlashSpace && fStartFlashTime % fFlashTime < 4f * fFlashSpace)
			{
				packageBtnStyle.normal.background = packageBtnStyle.onNormal.background;
			}
			else if (fStartFlashTime % fFlashTime >= 4f * fFlashSpace && fStartFlashTime % fFlashTime < 5f * fFlashSpace)
			{
				packageBtnStyle.normal.background = packageBtnStyle.active.background;
			}
			else
			{
				packageBtnStyle.normal.background = packageBtnStyle.onNormal.background;
			}
		}
	}
}
