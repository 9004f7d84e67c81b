/*
 * Shows a pop-up describing one item (mainProps) and, when an equipment item's slot already holds
 * a dressed item, a second panel on the left with that dressed item (compareProps) for comparison.
 * Init loads the layout resource, fills the menu label and event tables and sizes the window. Open
 * positions the shared GameMenuGUI and fills it through SetMenu; SetMainProps repeats this when
 * the item changes. CalculateGUIRect picks the one- or two-panel layout through CalculateType,
 * then GetShowContent rebuilds the text rows, difference column, stone/skill flags and sliders
 * that Action and ShowMainWindow read every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropsInfoGUI : IGUI
{
    //共用资源
    private Props mainProps;
    /// <summary>
    /// Dressed equipment in the same slot as mainProps, picked in CalculateGUIRect. It is null in
    /// the one-panel layout because CalculateType(3) calls FreeIcons(false), which nulls it.
    /// </summary>
    private Props compareProps;
    /// <summary>
    /// Window rectangle, visibility and focus flags. Init creates it and Free nulls it. Open,
    /// SetFoucs and GUIEvent use it without a null check, so they need Init to have run first.
    /// </summary>
    private GuiData gdata;
    //left
    private GUIResource compareGuiRes;
    /// <summary>
    /// Five socket rectangles built by CalculateType in the order rects 30, 33, 31, 34, 32. Entry i
    /// is the place for compareProps.aStones[i].
    /// </summary>
    private Rect[] compareStonesRect;
    /// <summary>
    /// Index of the compare stone last clicked. GUIEvent reads it when ShowCompareStonesDes fires
    /// to pick which stone's description to open.
    /// </summary>
    private int iSelectCompareStonesIndex;
    /// <summary>
    /// Four clickable skill icon rectangles. Entry i is used with aSkills[i], and the matching
    /// backgrounds sit in compareSkillsBGRect.
    /// </summary>
    private Rect[] compareSkillsRect;
    private Rect[] compareSkillsBGRect;
    private int iSelectCompareSkillsIndex;
    //right
    private GUIResource mainGuiRes;
    private Rect[] mainStonesRect;
    private int iSelectMainStonesIndex;
    private Rect[] mainSkillsRect;
    private Rect[] mainSkillsBGRect;
    private int iSelectMainSkillsIndex;
    /// <summary>
    /// Seven star slots (rects 5 and 47 to 52). ShowMainWindow lights the first iAttrQuality of
    /// them and skips any index past the seventh.
    /// </summary>
    private Rect[] mainStarsRect;
    private Rect[] compareStarsRect;
    //common
    private List<string> mainPcontent;
    private List<GUIStyle> mainPcontentStyle;
    private List<string> comparePcontent;
    private List<GUIStyle> comparePcontentStyle;
    /// <summary>
    /// Difference column beside the main rows. GetShowContent adds one entry per main attribute
    /// row, and only while compareProps is set, so the column lines up with the attribute rows by
    /// index.
    /// </summary>
    private List<string> resultContent;
    private List<GUIStyle> resultContentStyle;
    /// <summary>
    /// Text and style of the "which generals may use this" line for the left panel, written by
    /// CheckGeneralFits.
    /// </summary>
    private string strCPLimitGenerals;
    private GUIStyle cpLimitGeneralsStyle;
    private string strMPLimitGenerals;
    private GUIStyle mpLimitGeneralsStyle;
    /// <summary>
    /// Item names with their level or strengthening suffix, built by GetPropsNameString for the
    /// left (CP) and right (MP) panels.
    /// </summary>
    private string strCPNames;
    private string strMPNames;
    /// <summary>
    /// Description text and the number of rows it is estimated to take. A row count of 0 means no
    /// description is drawn and no height is reserved for it.
    /// </summary>
    private string strMainDes;
    private int iMainDesRows;
    private string strCompareDes;
    private int iCompareDesRows;
    /// <summary>
    /// Characters that fit on one attribute row, computed in Init from the row width and the normal
    /// font size. It is used only to estimate description rows.
    /// </summary>
    private int iWordCountPerRow;
    /// <summary>
    /// Whether the stone area or the skill area is drawn under a panel's attributes. Either flag
    /// also switches that panel's scroll viewport from rects[37] to rects[36].
    /// </summary>
    private bool isDrawCompareStones;		//是否显示宝石or技能
    private bool isDrawCompareSkills;
    private bool isDrawMainStones;
    private bool isDrawMainSkills;
    //slider
    private SliderControl mainSliderControl;
    /// <summary>
    /// Height in pixels of all main rows including the timer row and description rows. It is
    /// recomputed every Action call and used as the inner group height in ShowMainWindow.
    /// </summary>
    private float fMainTotalHeight;
    /// <summary>
    /// Vertical offset returned by the slider. It becomes the y of the inner clipped group, so the
    /// rows move under the fixed viewport.
    /// </summary>
    private float fMainSliderY;
    private SliderControl compareSliderControl;
    private float fCompareTotalHeight;
    private float fCompareSliderY;
    //menu
    private GameMenuGUI gameMenuGUI;
    /// <summary>
    /// When false, SetMenu returns at once and the GameMenuGUI entries are left as they were.
    /// </summary>
    private bool isNeedUpdataMenu;		//页面刷新的时候是否需要刷新下部菜单
    /// <summary>
    /// Local y of rects[26] in the layout. Open places GameMenuGUI at this height inside the
    /// window, and Draw opens the general list window at the same height.
    /// </summary>
    private float fMenuBtnY;
    /// <summary>
    /// Set by SetMenu for the auto-feed consumable. Draw then opens the general list window beside
    /// the main one.
    /// </summary>
    private bool isDrawGeneralList;
    /// <summary>
    /// Guid of the general picked in the list, stored just before DressAutoGeneral fires.
    /// </summary>
    private long lSelectGeneralGuid;
    /// <summary>
    /// Eight row rectangles for the general list and their profession icon rectangles. SetMenu
    /// fills them, and the list window is sized for exactly eight rows.
    /// </summary>
    private Rect[] rectLeftGenerals = new Rect[8];
    private Rect[] rectGeneralAttr = new Rect[8];
    /// <summary>
    /// Menu row sizes scaled to the screen by Utils.scaleX or scaleY. They are evaluated once, when
    /// the object is constructed.
    /// </summary>
    private int MENU_WIDTH = (int)(110 * Utils.scaleX);
    private int MENU_HEIGHT = (int)(44 * Utils.scaleX);
    private int MENU_SPACE = (int)(5 * Utils.scaleY);
    private int ATTR_ICON_WIDTH = (int)(30 * Utils.scaleX);		//职业图片尺寸
    private int ATTR_ICON_Y = (int)(7 * Utils.scaleX);		//职业图片Y
    private GUIStyle generalBtnStyle;

    /// <summary>
    /// Menu entries in display order, rebuilt by each SetMenu call and turned into parallel label
    /// and event arrays at its end.
    /// </summary>
    private List<EnumMenu> indexList;
    /// <summary>
    /// Label and event code per menu entry. Init adds every EnumMenu value to both tables, so any
    /// entry in indexList can be looked up in both.
    /// </summary>
    private Dictionary<EnumMenu, string> allMenus;
    private Dictionary<EnumMenu, short> allEvents;

    #region CONSTRUCT
    /// <summary>
    /// Builds the pop-up for an item given by id. It only asks packageManager to prepare the
    /// selection, passing -1 for the guid and the other unused argument; mainProps stays null until
    /// SetMainProps is called.
    /// </summary>
    public PropsInfoGUI(int iPropsId, bool isNeedUpdataMenu = false)
    {
        this.isNeedUpdataMenu = isNeedUpdataMenu;
        Control.packageManager.InitSelectProps(true, -1, iPropsId, -1);
    }

    /// <summary>
    /// Builds the pop-up for an item given by guid, passing -1 for the id. As with the id
    /// constructor, mainProps is not assigned here.
    /// </summary>
    public PropsInfoGUI(long lPropsGuid, int juese, bool isNeedUpdataMenu = false)
    {
        this.isNeedUpdataMenu = isNeedUpdataMenu;
        Control.packageManager.InitSelectProps(true, lPropsGuid, -1, juese);
    }

    /// <summary>
    /// Builds the pop-up for an item object already in hand. No package selection is made, and
    /// Init's CalculateGUIRect lays the window out for this item.
    /// </summary>
    public PropsInfoGUI(Props p, bool isNeedUpdataMenu = false)
    {
        this.isNeedUpdataMenu = isNeedUpdataMenu;
        mainProps = p;
    }
    #endregion

    #region INTERFACE
    /// <summary>
    /// Shows the window and positions the shared bottom menu. It relies on Init having created
    /// gdata and mainGuiRes.
    /// </summary>
    public void Open()
    {
        gdata.isShow = true;
        gameMenuGUI = (GameMenuGUI)Control.guiManager.FindGUI(GUIDef.GUI_GameMenuGUI);
        if (gameMenuGUI != null)
        {
            // The menu is placed at the window's y plus the layout's rects[26].y. Draw reuses the
            // same offset for the general list.
            fMenuBtnY = mainGuiRes.rects[26].y;
            gameMenuGUI.SetGUIDataY(gdata.y + fMenuBtnY);
            // With no item yet, the menu is hidden rather than filled. SetMainProps shows it again
            // and fills it later.
            if (mainProps == null)
            {
                gameMenuGUI.GetGUIData().isShow = false;
            }
            else
            {
                SetMenu(mainProps);
            }
        }
        //禁止自动使用批量药物
        PackageManager.isAutoUsePropsIng = false;
    }

    /// <summary>
    /// Closing frees every loaded resource through Free. The instance then needs Init again before
    /// it can be drawn.
    /// </summary>
    public void Close()
    {
        Free();
    }
    #endregion

    #region PROCESS
    /// <summary>
    /// Creates the hidden window data and loads the layout. It builds the menu tables and computes
    /// the first layout; Open and Draw rely on everything created here.
    /// </summary>
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_PropsInfoGUI;
        mainGuiRes = new GUIResource("PropsInfoGUI", true);
        // Example: a row 300 wide with a normal font size of 20 gives Floor(15.0) = 15 characters
        // per row.
        iWordCountPerRow = (int)Mathf.Floor(mainGuiRes.rects[35].width / CommonFont.normalSize);

        //预加载几个特别的图片
        CommonTexture2.LoadPropsBGLockRound(true);

        #region MENU
        //menu
        generalBtnStyle = new GUIStyle();
        // Button textures for the general list rows. Free unloads both with Resources.UnloadAsset.
        generalBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_fuben_zuduibtn_up", typeof(Texture2D));
        generalBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_fuben_zuduibtn_down", typeof(Texture2D));

        // One entry per EnumMenu value. Several entries share a label, such as the three different
        // take-off actions, but each has its own event code. That event code is what GameMenuGUI
        // receives, not the enum value.
        allMenus = new Dictionary<EnumMenu, string>();
        allEvents = new Dictionary<EnumMenu, short>();
        indexList = new List<EnumMenu>();
        allMenus.Add(EnumMenu.DressEquip, "装备");
        allEvents.Add(EnumMenu.DressEquip, (short)302);
        allMenus.Add(EnumMenu.DressGeneral, "携带");
        allEvents.Add(EnumMenu.DressGeneral, (short)304);
        allMenus.Add(EnumMenu.TakeOffGeneral, "卸下");
        allEvents.Add(EnumMenu.TakeOffGeneral, (short)305);
        allMenus.Add(EnumMenu.UseProps, "使用");
        allEvents.Add(EnumMenu.UseProps, (short)301);
        allMenus.Add(EnumMenu.UsePropsOneKey, "批量使用");
        allEvents.Add(EnumMenu.UsePropsOneKey, (short)331);
        allMenus.Add(EnumMenu.SplitProps, "拆分");
        allEvents.Add(EnumMenu.SplitProps, (short)308);
        allMenus.Add(EnumMenu.ThrowProps, "销毁");
        allEvents.Add(EnumMenu.ThrowProps, (short)310);
        allMenus.Add(EnumMenu.ShowProps, "展示");
        allEvents.Add(EnumMenu.ShowProps, (short)318);
        allMenus.Add(EnumMenu.SoldToNPC, "卖出");
        allEvents.Add(EnumMenu.SoldToNPC, (short)313);
        allMenus.Add(EnumMenu.PutInToPackage, "放入背包");
        allEvents.Add(EnumMenu.PutInToPackage, (short)319);
        allMenus.Add(EnumMenu.TakeOffEquip, "卸下");
        allEvents.Add(EnumMenu.TakeOffEquip, (short)303);
        allMenus.Add(EnumMenu.Cancel, "取消");
        // Cancel carries event code 0.
        allEvents.Add(EnumMenu.Cancel, (short)0);
        allMenus.Add(EnumMenu.DressFashion, "装备");
        allEvents.Add(EnumMenu.DressFashion, (short)320);
        allMenus.Add(EnumMenu.TakeOffFashion, "卸下");
        allEvents.Add(EnumMenu.TakeOffFashion, (short)321);
        allMenus.Add(EnumMenu.BuyFromNPC, "购买");
        allEvents.Add(EnumMenu.BuyFromNPC, (short)311);
        allMenus.Add(EnumMenu.BuyFromStore, "购买");
        allEvents.Add(EnumMenu.BuyFromStore, (short)317);
        allMenus.Add(EnumMenu.TryDressFashion, "试穿");
        allEvents.Add(EnumMenu.TryDressFashion, (short)322);
        allMenus.Add(EnumMenu.Contribution, "贡献");
        allEvents.Add(EnumMenu.Contribution, (short)323);
        allMenus.Add(EnumMenu.TakeOffSpirit, "卸下");
        allEvents.Add(EnumMenu.TakeOffSpirit, (short)324);
        allMenus.Add(EnumMenu.PickSpirit, "拾取");
        allEvents.Add(EnumMenu.PickSpirit, (short)325);
        allMenus.Add(EnumMenu.PickSpiritOneKey, "一键拾取");
        allEvents.Add(EnumMenu.PickSpiritOneKey, (short)326);
        allMenus.Add(EnumMenu.ComposeStonesOneKey, "一键合成");
        allEvents.Add(EnumMenu.ComposeStonesOneKey, (short)328);
        allMenus.Add(EnumMenu.ComposeCrystalOneKey, "一键合成");
        allEvents.Add(EnumMenu.ComposeCrystalOneKey, (short)329);
        allMenus.Add(EnumMenu.RemoveCrystal, "摘除");
        allEvents.Add(EnumMenu.RemoveCrystal, (short)330);
        allMenus.Add(EnumMenu.OpenStrengGUI, "强化");
        // Entries that open another window use Control.WindowAction values cast to short instead
        // of fixed numbers.
        allEvents.Add(EnumMenu.OpenStrengGUI, (short)Control.WindowAction.OpenStreng);
        allMenus.Add(EnumMenu.OpenConvertGUI, "转移");
        allEvents.Add(EnumMenu.OpenConvertGUI, (short)Control.WindowAction.OpenConvert);
        allMenus.Add(EnumMenu.OpenInsertGUI, "镶嵌");
        allEvents.Add(EnumMenu.OpenInsertGUI, (short)Control.WindowAction.OpenInsert);
        allMenus.Add(EnumMenu.OpenRemoveGUI, "摘除");
        allEvents.Add(EnumMenu.OpenRemoveGUI, (short)Control.WindowAction.OpenRemove);
        allMenus.Add(EnumMenu.OpenComposeGUI, "合成");
        allEvents.Add(EnumMenu.OpenComposeGUI, (short)Control.WindowAction.OpenComposeStones);
        allMenus.Add(EnumMenu.OpenUpLevelGUI, "升级");
        allEvents.Add(EnumMenu.OpenUpLevelGUI, (short)Control.WindowAction.OpenUpLevel);
        allMenus.Add(EnumMenu.OpenResetAttrGUI, "洗炼");
        allEvents.Add(EnumMenu.OpenResetAttrGUI, (short)Control.WindowAction.OpenResetProps);
        allMenus.Add(EnumMenu.OpenBreakGUI, "分解");
        allEvents.Add(EnumMenu.OpenBreakGUI, (short)Control.WindowAction.OpenBreakUpProps);
        allMenus.Add(EnumMenu.OpenSpiritLevelUp, "升级");
        allEvents.Add(EnumMenu.OpenSpiritLevelUp, (short)Control.WindowAction.OpenSpiritLevelUp);
        allMenus.Add(EnumMenu.OpenCrystalComposeGUI, "合成");
        allEvents.Add(EnumMenu.OpenCrystalComposeGUI, (short)Control.WindowAction.OpenComposeCrystal);
        allMenus.Add(EnumMenu.OpenFashionComposeGUI, "合成");
        allEvents.Add(EnumMenu.OpenFashionComposeGUI, (short)Control.WindowAction.OpenComposeFashion);
        allMenus.Add(EnumMenu.OpenGoldPlatedGUI, "镀金");
        allEvents.Add(EnumMenu.OpenGoldPlatedGUI, (short)Control.WindowAction.OpenPropsGoldPlated);
        #endregion

        // Lays out the window for the current mainProps. When it is still null, this gives the
        // centred one-panel layout.
        CalculateGUIRect();
    }

    /// <summary>
    /// Releases everything Init and the drawing code loaded. FreeIcons also nulls both item
    /// references, so nothing can be drawn afterwards.
    /// </summary>
    private void Free()
    {
        gdata = null;
        if (mainGuiRes != null)
        {
            mainGuiRes.Free(); mainGuiRes = null;
        }
        if (compareGuiRes != null)
        {
            compareGuiRes.Free(); compareGuiRes = null;
        }
        // FreeIcons(true) frees the stone and skill icons lazily loaded for mainProps and then
        // sets mainProps to null; FreeIcons(false) does the same for compareProps.
        FreeIcons(true);
        FreeIcons(false);
        cpLimitGeneralsStyle = null; strCPLimitGenerals = null;
        mpLimitGeneralsStyle = null; strMPLimitGenerals = null;

        // Passing false undoes the preload that Init requested with true.
        CommonTexture2.LoadPropsBGLockRound(false);

        Resources.UnloadAsset(generalBtnStyle.normal.background);
        Resources.UnloadAsset(generalBtnStyle.active.background);
        generalBtnStyle = null;

        // generalBtnStyle, allEvents and allMenus are used here without null checks, so Free
        // expects Init to have run.
        allEvents.Clear(); allEvents = null;
        allMenus.Clear(); allMenus = null;
    }

    /// <summary>
    /// Runs only while the window is visible and focused. It recomputes each list's total height
    /// and asks the slider for the current scroll offset.
    /// </summary>
    public void Action()
    {
        if (gdata != null && gdata.isShow && gdata.isFocus)
        {
            if (mainSliderControl != null && mainProps != null)
            {
                // An iLimitTime of -1 means there is no time limit, so no timer row is reserved.
                // Any other value reserves one extra row at the top for the remaining time or the
                // expired notice.
                if (mainProps.iLimitTime == -1)
                {
                    // Example: 6 attribute rows and 2 description rows at a row height of 24 give
                    // 192 pixels. With a time limit the result is (6 + 2 + 1) * 24 = 216.
                    fMainTotalHeight = (mainPcontent.Count + iMainDesRows) * mainGuiRes.rects[35].height;
                }
                else
                {
                    fMainTotalHeight = (mainPcontent.Count + iMainDesRows + 1) * mainGuiRes.rects[35].height;
                }
                fMainSliderY = mainSliderControl.SliderUpDown(fMainTotalHeight, 0.0f);
            }
            if (compareSliderControl != null && compareProps != null)
            {
                if (compareProps.iLimitTime == -1)
                {
                    // Uses mainGuiRes's row height for the compare list as well. Both panels come
                    // from the same layout file.
                    fCompareTotalHeight = (comparePcontent.Count + iCompareDesRows) * mainGuiRes.rects[35].height;
                }
                else
                {
                    fCompareTotalHeight = (comparePcontent.Count + iCompareDesRows + 1) * mainGuiRes.rects[35].height;
                }
                fCompareSliderY = compareSliderControl.SliderUpDown(fCompareTotalHeight, 0.0f);
            }
        }
    }
    /// <summary>
    /// Draws the pop-up as a borderless window and keeps it in front. When the auto-feed menu is
    /// active it also draws the general list.
    /// </summary>
    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            gdata.OnStatus();
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowMainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
            if (isDrawGeneralList)
            {
                // The list window uses id gdata.id * 10 so it does not clash with the main window.
                // It sits MENU_WIDTH to the left of the pop-up at the menu's height and is eight
                // rows tall.
                GUI.Window(gdata.id * 10, new Rect(gdata.x - MENU_WIDTH, gdata.y + fMenuBtnY, MENU_WIDTH, (MENU_HEIGHT + MENU_SPACE) * 8), ShowGeneralWindow, string.Empty, GUIStyle.none);
                GUI.BringWindowToFront(gdata.id * 10);
            }
        }
    }

    /// <summary>
    /// Lists the secondary general cards as buttons. Clicking one stores its guid and fires
    /// DressAutoGeneral.
    /// </summary>
    private void ShowGeneralWindow(int iWindow)
    {
        if (mainGuiRes != null && rectLeftGenerals != null && Control.generalManager.SecondaryGeneralCard != null)
        {
            for (int i = 0; i < Control.generalManager.SecondaryGeneralCard.Length; i++)
            {
                // Slots whose id is 0 or less are skipped but keep their row position, so filled
                // slots stay at their own index.
                if (Control.generalManager.SecondaryGeneralCard[i].id <= 0) continue;
                string strONEName = Control.generalManager.SecondaryGeneralCard[i].strName;
                int iQuality = Control.generalManager.SecondaryGeneralCard[i].iQuality;
                int iLevel = Control.generalManager.SecondaryGeneralCard[i].iPropsLevel;
                int ithirdtype = Control.generalManager.SecondaryGeneralCard[i].iThirdype;
                // The button is drawn before the icon and label so those appear on top of it.
                // After a click the method returns, because GUIEvent has just closed the pop-up.
                if (GUI.Button(rectLeftGenerals[i], string.Empty, generalBtnStyle))
                {
                    lSelectGeneralGuid = Control.generalManager.SecondaryGeneralCard[i].id;
                    GUIEvent((int)Control.WindowAction.DressAutoGeneral);	//装备自动宠物
                    return;
                }
                // The profession icon is drawn only when AttrNamesIcon has an entry for the card's
                // iThirdype.
                if (CommonTexture2.AttrNamesIcon != null && CommonTexture2.AttrNamesIcon.ContainsKey(ithirdtype))
                {
                    GUI.DrawTexture(rectGeneralAttr[i], CommonTexture2.AttrNamesIcon[ithirdtype]);
                }
                // The label is right-aligned in a style chosen by quality and shows name and
                // level; the trailing full-width space keeps the text off the right edge.
                GUI.Label(rectLeftGenerals[i], strONEName + ".Lv" + iLevel + "　", CommonText.str18rightStyles[iQuality]);
            }
        }
    }

    /// <summary>
    /// Draws the compare panel on the left, then the main panel on the right. Each panel draws only
    /// when both its item and its layout resource exist. A click on either X closes the pop-up and
    /// ends drawing for this frame.
    /// </summary>
    private void ShowMainWindow(int iwindowID)
    {
        //左边的
        if (compareProps != null && compareGuiRes != null)
        {
            // Background pieces 38, 1 and 39 to 46 form the panel frame.
            GUI.DrawTexture(compareGuiRes.rects[38], compareGuiRes.images[38]);	//背景
            GUI.DrawTexture(compareGuiRes.rects[1], compareGuiRes.images[1]);
            GUI.DrawTexture(compareGuiRes.rects[39], compareGuiRes.images[39]);
            GUI.DrawTexture(compareGuiRes.rects[40], compareGuiRes.images[40]);
            GUI.DrawTexture(compareGuiRes.rects[41], compareGuiRes.images[41]);
            GUI.DrawTexture(compareGuiRes.rects[42], compareGuiRes.images[42]);
            GUI.DrawTexture(compareGuiRes.rects[43], compareGuiRes.images[43]);
            GUI.DrawTexture(compareGuiRes.rects[44], compareGuiRes.images[44]);
            GUI.DrawTexture(compareGuiRes.rects[45], compareGuiRes.images[45]);
            GUI.DrawTexture(compareGuiRes.rects[46], compareGuiRes.images[46]);
            GUI.Label(compareGuiRes.rects[25], "当前佩戴", CommonText.str18leftStyles[10]);	//弹出窗口的说明
            if (GUI.Button(compareGuiRes.rects[21], string.Empty, CommonStyle.closeButtonStyle2))			// X 
            {
                GUIEvent((int)Control.WindowAction.Close);
                return;
            }
            GUI.Label(compareGuiRes.rects[26], strCPNames, CommonText.str22leftStyles[compareProps.iQuality]); // 属性名字
            // Equipment and type-7 items get a row of seven dim stars with the first iAttrQuality
            // lit. Because type 7 is caught here, the experience branch below is reached only for
            // types 9 and 6.
            if (compareProps.iBigType == PackageManager.iEnumBigType[1] || compareProps.iBigType == PackageManager.iEnumBigType[7])
            {
                GUI.DrawTexture(compareGuiRes.rects[5], compareGuiRes.images[5]);	//星星
                GUI.DrawTexture(compareGuiRes.rects[47], compareGuiRes.images[5]);	//星星
                GUI.DrawTexture(compareGuiRes.rects[48], compareGuiRes.images[5]);	//星星
                GUI.DrawTexture(compareGuiRes.rects[49], compareGuiRes.images[5]);	//星星
                GUI.DrawTexture(compareGuiRes.rects[50], compareGuiRes.images[5]);	//星星
                GUI.DrawTexture(compareGuiRes.rects[51], compareGuiRes.images[5]);	//星星
                GUI.DrawTexture(compareGuiRes.rects[52], compareGuiRes.images[5]);	//星星
                for (int i = 0; i < compareProps.iAttrQuality; i++)
                {
                    // Qualities above seven light all seven slots without indexing past the array.
                    if (i >= compareStarsRect.Length) continue;
                    GUI.DrawTexture(compareStarsRect[i], compareGuiRes.images[24]);	//点亮的星星
                }
            }
            else if (compareProps.iBigType == PackageManager.iEnumBigType[9] || compareProps.iBigType == PackageManager.iEnumBigType[6] || compareProps.iBigType == PackageManager.iEnumBigType[7])
            {
                // Experience bar for the other levelled types.
                GUI.Label(compareGuiRes.rects[56], "经验：", CommonText.str18leftStyles[13]);
                GUI.DrawTexture(compareGuiRes.rects[53], compareGuiRes.images[53]);
                if (compareProps.iUpdateExp > 0)
                {
                    // The clipping group is as wide as the fraction of experience earned, so only
                    // that part of the full bar texture shows. Example: 30 of 120 on a 200-wide
                    // bar gives a group 50 wide, a quarter of the bar. An iUpdateExp of 0 or less
                    // shows the max-level text instead.
                    GUI.BeginGroup(new Rect(compareGuiRes.rects[54].x, compareGuiRes.rects[54].y, compareProps.iCurExp / (float)compareProps.iUpdateExp * compareGuiRes.rects[54].width, compareGuiRes.rects[54].height));
                    GUI.DrawTexture(new Rect(0, 0, compareGuiRes.rects[54].width, compareGuiRes.rects[54].height), compareGuiRes.images[54]);
                    GUI.EndGroup();
                    GUI.Label(compareGuiRes.rects[55], compareProps.iCurExp + "/" + compareProps.iUpdateExp, CommonText.str14middleStyles[2]);
                }
                else
                {
                    GUI.Label(compareGuiRes.rects[55], "满级", CommonText.str14middleStyles[9]);
                }
            }
            // The use-level line is drawn in style 9 when the item's level is above the player's
            // and in style 13 otherwise.
            if (compareProps.iLevel > PlayerManager.player.iLevel)
            {
                GUI.Label(compareGuiRes.rects[27], "使用等级：" + compareProps.iLevel, CommonText.str18leftStyles[9]); //等級
            }
            else
            {
                GUI.Label(compareGuiRes.rects[27], "使用等级：" + compareProps.iLevel, CommonText.str18leftStyles[13]); //等級
            }
            GUI.Label(compareGuiRes.rects[3], strCPLimitGenerals, cpLimitGeneralsStyle);		// 武将限定
            // The price line is hidden for items whose iBinDing equals iEnumBinDing[5].
            if (compareProps.iBinDing != PackageManager.iEnumBinDing[5])
            {
                GUI.Label(compareGuiRes.rects[28], "价格：" + compareProps.iGold, CommonText.str18leftStyles[13]); //价格
            }
            // The binding text is drawn only for positive iBinDing values other than
            // iEnumBinDing[2]; value 1 gets style 10 and every other value style 6.
            if (compareProps.iBinDing > 0 && compareProps.iBinDing != PackageManager.iEnumBinDing[2])
            {
                if (compareProps.iBinDing == 1)
                {
                    GUI.Label(compareGuiRes.rects[14], PackageManager.strEnumBinDing[compareProps.iBinDing], CommonText.str18leftStyles[10]); //绑定
                }
                else
                {
                    GUI.Label(compareGuiRes.rects[14], PackageManager.strEnumBinDing[compareProps.iBinDing], CommonText.str18leftStyles[6]); //绑定
                }
            }
            // Type-3 items show no type box. Equipment shows its slot name from strEnumPosition,
            // and other items show their big type name.
            if (compareProps.iBigType != PackageManager.iEnumBigType[3])
            {
                GUI.DrawTexture(compareGuiRes.rects[16], compareGuiRes.images[16]);	//类型
                if (compareProps.iBigType == PackageManager.iEnumBigType[1])
                {
                    GUI.Label(compareGuiRes.rects[15], PackageManager.strEnumPosition[compareProps.iSecondType], CommonText.str18middleStyles[13]); //类型
                }
                else
                {
                    GUI.Label(compareGuiRes.rects[15], PackageManager.strEnumBigType[compareProps.iBigType], CommonText.str18middleStyles[13]); //类型
                }
            }
            GUI.DrawTexture(compareGuiRes.rects[4], compareGuiRes.images[4]);	//基础属性
            // With a stone or skill area below, the scroll viewport is rects[36]; otherwise it is
            // rects[37]. Action's slider uses the same choice.
            if (isDrawCompareStones || isDrawCompareSkills)
            {
                GUI.BeginGroup(compareGuiRes.rects[36]);
                // The outer group clips to the viewport. The inner group is shifted by the slider
                // offset and is as tall as the whole list, so rows are laid out from y = 0 and
                // scroll inside the clip.
                GUI.BeginGroup(new Rect(0, fCompareSliderY, compareGuiRes.rects[36].width, fCompareTotalHeight));
            }
            else
            {
                GUI.BeginGroup(compareGuiRes.rects[37]);
                GUI.BeginGroup(new Rect(0, fCompareSliderY, compareGuiRes.rects[37].width, fCompareTotalHeight));
            }
            // Row 0 holds the remaining time when iLimitTime is positive, or the expired notice
            // when it is 0.
            if (compareProps.iLimitTime > 0)
            {
                int seconds = compareProps.limitTimeEvent.GetSurplusTime();
                // Splits the remaining seconds into days, hours, minutes and seconds. Example:
                // 90061 gives 1 day, 1 hour (3661 / 3600), 1 minute (61 / 60) and 1 second.
                int days = seconds / (3600 * 24);
                int hours = (seconds % (3600 * 24)) / 3600;
                int mins = (seconds % (3600)) / 60;
                int secs = seconds % 60;
                GUI.Label(new Rect(0, 0, compareGuiRes.rects[35].width, compareGuiRes.rects[35].height), string.Format("限时：{0}天{1}小时{2}分{3}秒", days, hours, mins, secs), CommonText.str18leftStyles[9]);		//属性列表
            }
            else if (compareProps.iLimitTime == 0)
            {
                GUI.Label(new Rect(0, 0, compareGuiRes.rects[35].width, compareGuiRes.rects[35].height), "已过期", CommonText.str18leftStyles[9]);		//属性列表
            }
            // Attribute rows start at row 1 whenever a timer row is reserved, which matches the
            // extra row Action adds to the height.
            for (int j = 0; j < comparePcontent.Count; j++)
            {
                if (compareProps.iLimitTime == -1)
                {
                    GUI.Label(new Rect(0, j * compareGuiRes.rects[35].height, compareGuiRes.rects[35].width, compareGuiRes.rects[35].height), comparePcontent[j], comparePcontentStyle[j]);		//属性列表
                }
                else
                {
                    GUI.Label(new Rect(0, (j + 1) * compareGuiRes.rects[35].height, compareGuiRes.rects[35].width, compareGuiRes.rects[35].height), comparePcontent[j], comparePcontentStyle[j]);		//属性列表
                }
            }
            // The description label is placed after the last attribute row and spans
            // iCompareDesRows rows, so the text wraps inside the height Action reserved.
            if (iCompareDesRows > 0)
            {
                if (compareProps.iLimitTime == -1)
                {
                    GUI.Label(new Rect(0, comparePcontent.Count * compareGuiRes.rects[35].height, compareGuiRes.rects[35].width, compareGuiRes.rects[35].height * iCompareDesRows), strCompareDes, CommonText.str18upperleftStyles[0]);		//属性列表
                }
                else
                {
                    GUI.Label(new Rect(0, (comparePcontent.Count + 1) * compareGuiRes.rects[35].height, compareGuiRes.rects[35].width, compareGuiRes.rects[35].height * iCompareDesRows), strCompareDes, CommonText.str18upperleftStyles[0]);		
                }
            }
            // Closes the inner scroll group and then the viewport group opened above.
            GUI.EndGroup();
            GUI.EndGroup();
            // Stone area. Slot i is drawn at compareStonesRect[i], so at most five stones can be
            // placed.
            if (isDrawCompareStones)
            {
                GUI.DrawTexture(compareGuiRes.rects[13], compareGuiRes.images[4]);	//宝石镶嵌
                if (compareProps.aStones != null)
                {
                    for (int i = 0; i < compareProps.aStones.Length; i++)
                    {
                        // Every stone id from -2 upward gets the socket frame. An id of -1 shows
                        // only the empty frame, and ids below -2 draw nothing.
                        if (compareProps.aStones[i].iPropsId >= -2)
                        {
                            GUI.DrawTexture(compareStonesRect[i], compareGuiRes.images[30]);	//宝石红色框
                        }
                        // Stones with an id of 0 or more show their icon, which is loaded on first
                        // draw and kept on the stone until FreeIcons. The icon is also a button
                        // that opens the stone's description.
                        if (compareProps.aStones[i].iPropsId >= 0)
                        {
                            if (compareProps.aStones[i].texIcon == null && compareProps.aStones[i].strIcon != null)
                            {
                                compareProps.aStones[i].texIcon = Resource.GetIcon(compareProps.aStones[i].strIcon, 1, 1);
                            }
                            if (compareProps.aStones[i].texIcon != null)
                            {
                                GUI.DrawTexture(compareStonesRect[i], compareProps.aStones[i].texIcon);	//宝玉图片
                            }
                            if (GUI.Button(compareStonesRect[i], string.Empty, CommonStyle.circleEmptyButtonStyle))
                            {
                                iSelectCompareStonesIndex = i;
                                GUIEvent((int)Control.WindowAction.ShowCompareStonesDes);	//显示宝石信息
                            }
                        }
                        else if (compareProps.aStones[i].iPropsId == -2)
                        {
                            // Id -2 draws the lock image from CommonTexture2, which Init preloads.
                            GUI.DrawTexture(compareStonesRect[i], CommonTexture2.PropsBGLockRound);     //封印图片
                        }
                    }
                }
            }
            else if (isDrawCompareSkills)
            {
                // Skill area. aSkills is not null-checked here because isDrawCompareSkills is set
                // only when GetShowContent found aSkills non-null.
                GUI.DrawTexture(compareGuiRes.rects[13], compareGuiRes.images[4]);	//技能孔
                GUI.Label(compareGuiRes.rects[8], "技能孔：", CommonText.str18leftStyles[0]);
                for (int i = 0; i < compareProps.aSkills.Length; i++)
                {
                    if (compareProps.aSkills[i] == null) continue;
                    // Skills with an id above 0 get a background and a clickable, lazily loaded
                    // icon. Id -2 gets only the background, and other ids draw nothing.
                    if (compareProps.aSkills[i].iSkillId > 0)
                    {
                        GUI.DrawTexture(compareSkillsBGRect[i], compareGuiRes.images[12]);	//背景
                        if (compareProps.aSkills[i].texPicture == null)
                        {
                            compareProps.aSkills[i].texPicture = Resource.GetIcon(compareProps.aSkills[i].strPictureName, 1, 1);
                        }
                        if (GUI.Button(compareSkillsRect[i], compareProps.aSkills[i].texPicture, CommonStyle.circleEmptyButtonStyle))
                        {
                            iSelectCompareSkillsIndex = i;
                            GUIEvent((int)Control.WindowAction.ShowCompareSkillsDes);	//显示技能信息
                        }
                    }
                    else if (compareProps.aSkills[i].iSkillId == -2)
                    {
                        GUI.DrawTexture(compareSkillsBGRect[i], compareGuiRes.images[12]);	//背景
                    }
                }
            }
        }
        
        //右边的
        if (mainProps != null && mainGuiRes != null)
        {
            // Same frame as the compare panel, drawn from mainGuiRes.
            GUI.DrawTexture(mainGuiRes.rects[38], mainGuiRes.images[38]);	//背景
            GUI.DrawTexture(mainGuiRes.rects[1], mainGuiRes.images[1]);
            GUI.DrawTexture(mainGuiRes.rects[39], mainGuiRes.images[39]);
            GUI.DrawTexture(mainGuiRes.rects[40], mainGuiRes.images[40]);
            GUI.DrawTexture(mainGuiRes.rects[41], mainGuiRes.images[41]);
            GUI.DrawTexture(mainGuiRes.rects[42], mainGuiRes.images[42]);
            GUI.DrawTexture(mainGuiRes.rects[43], mainGuiRes.images[43]);
            GUI.DrawTexture(mainGuiRes.rects[44], mainGuiRes.images[44]);
            GUI.DrawTexture(mainGuiRes.rects[45], mainGuiRes.images[45]);
            GUI.DrawTexture(mainGuiRes.rects[46], mainGuiRes.images[46]);
            // The header text depends on the big type: one text for type 7, one for equipment
            // (type 1) and one for everything else.
            if (mainProps.iBigType == PackageManager.iEnumBigType[7])
                GUI.Label(mainGuiRes.rects[25], "选中武将", CommonText.str18leftStyles[10]);	//弹出窗口的说明
            else if (mainProps.iBigType == PackageManager.iEnumBigType[1])
                GUI.Label(mainGuiRes.rects[25], "选中装备", CommonText.str18leftStyles[10]);	//弹出窗口的说明
            else
                GUI.Label(mainGuiRes.rects[25], "选中物品", CommonText.str18leftStyles[10]);	//弹出窗口的说明
            // The close button here works the same as on the left panel.
            if (GUI.Button(mainGuiRes.rects[21], string.Empty, CommonStyle.closeButtonStyle2))			// X 
            {
                GUIEvent((int)Control.WindowAction.Close);
                return;
            }
            GUI.Label(mainGuiRes.rects[26], strMPNames, CommonText.str22leftStyles[mainProps.iQuality]); // 属性名字
            // Star row as on the compare panel.
            if (mainProps.iBigType == PackageManager.iEnumBigType[1] || mainProps.iBigType == PackageManager.iEnumBigType[7])
            {
                GUI.DrawTexture(mainGuiRes.rects[5], mainGuiRes.images[5]);	//星星
                GUI.DrawTexture(mainGuiRes.rects[47], mainGuiRes.images[5]);	//星星
                GUI.DrawTexture(mainGuiRes.rects[48], mainGuiRes.images[5]);	//星星
                GUI.DrawTexture(mainGuiRes.rects[49], mainGuiRes.images[5]);	//星星
                GUI.DrawTexture(mainGuiRes.rects[50], mainGuiRes.images[5]);	//星星
                GUI.DrawTexture(mainGuiRes.rects[51], mainGuiRes.images[5]);	//星星
                GUI.DrawTexture(mainGuiRes.rects[52], mainGuiRes.images[5]);	//星星
                for (int i = 0; i < mainProps.iAttrQuality; i++)
                {
                    if (i >= mainStarsRect.Length) continue;
                    GUI.DrawTexture(mainStarsRect[i], mainGuiRes.images[24]);	//点亮的星星
                }
            }
            else if (mainProps.iBigType == PackageManager.iEnumBigType[9] || mainProps.iBigType == PackageManager.iEnumBigType[6] || mainProps.iBigType == PackageManager.iEnumBigType[7])
            {
                GUI.Label(mainGuiRes.rects[56], "经验：", CommonText.str18leftStyles[13]);
                GUI.DrawTexture(mainGuiRes.rects[53], mainGuiRes.images[53]);
                if (mainProps.iUpdateExp > 0)
                {
                    GUI.BeginGroup(new Rect(mainGuiRes.rects[54].x, mainGuiRes.rects[54].y, mainProps.iCurExp / (float)mainProps.iUpdateExp * mainGuiRes.rects[54].width, mainGuiRes.rects[54].height));
                    GUI.DrawTexture(new Rect(0, 0, mainGuiRes.rects[54].width, mainGuiRes.rects[54].height), mainGuiRes.images[54]);
                    GUI.EndGroup();
                    GUI.Label(mainGuiRes.rects[55], mainProps.iCurExp + "/" + mainProps.iUpdateExp, CommonText.str14middleStyles[2]);
                }
                else
                {
                    GUI.Label(mainGuiRes.rects[55], "满级", CommonText.str14middleStyles[9]);
                }
            }
            else if (mainProps.iBigType == PackageManager.iEnumBigType[8])
            {
                // The fashion level line exists only on the main panel.
                GUI.Label(mainGuiRes.rects[56], "时装等级：" + mainProps.iPropsLevel, CommonText.str18leftStyles[13]);
            }
            // The use-level colour works as on the compare panel.
            if (mainProps.iLevel > PlayerManager.player.iLevel)
            {
                GUI.Label(mainGuiRes.rects[27], "使用等级：" + mainProps.iLevel, CommonText.str18leftStyles[9]); //等級
            }
            else
            {
                GUI.Label(mainGuiRes.rects[27], "使用等级：" + mainProps.iLevel, CommonText.str18leftStyles[13]); //等級
            }
            GUI.Label(mainGuiRes.rects[3], strMPLimitGenerals, mpLimitGeneralsStyle);		// 武将限定
            if (mainProps.iBinDing != PackageManager.iEnumBinDing[5])
            {
                GUI.Label(mainGuiRes.rects[28], "价格：" + mainProps.iGold, CommonText.str18leftStyles[13]); //价格
            }
            if (mainProps.iBinDing > 0 && mainProps.iBinDing != PackageManager.iEnumBinDing[2])
            {
                if (mainProps.iBinDing == 1)
                {
                    GUI.Label(mainGuiRes.rects[14], PackageManager.strEnumBinDing[mainProps.iBinDing], CommonText.str18leftStyles[10]); //绑定
                }
                else
                {
                    GUI.Label(mainGuiRes.rects[14], PackageManager.strEnumBinDing[mainProps.iBinDing], CommonText.str18leftStyles[6]); //绑定
                }
            }
            if (mainProps.iBigType != PackageManager.iEnumBigType[3])
            {
                GUI.DrawTexture(mainGuiRes.rects[16], mainGuiRes.images[16]);	//类型
                if (mainProps.iBigType == PackageManager.iEnumBigType[1])
                {
                    GUI.Label(mainGuiRes.rects[15], PackageManager.strEnumPosition[mainProps.iSecondType], CommonText.str18middleStyles[13]); //类型
                }
                else
                {
                    GUI.Label(mainGuiRes.rects[15], PackageManager.strEnumBigType[mainProps.iBigType], CommonText.str18middleStyles[13]); //类型
                }
            }
            GUI.DrawTexture(mainGuiRes.rects[4], mainGuiRes.images[4]);	//基础属性
            // The viewport is chosen by the main panel's own stone and skill flags, independently
            // of the left panel.
            if (isDrawMainStones || isDrawMainSkills)
            {
                GUI.BeginGroup(mainGuiRes.rects[36]);
                GUI.BeginGroup(new Rect(0, fMainSliderY, mainGuiRes.rects[36].width, fMainTotalHeight));
            }
            else
            {
                GUI.BeginGroup(mainGuiRes.rects[37]);
                GUI.BeginGroup(new Rect(0, fMainSliderY, mainGuiRes.rects[37].width, fMainTotalHeight));
            }
            // Timer row as on the compare panel, built from mainProps.
            if (mainProps.iLimitTime > 0)
            {
                int seconds = mainProps.limitTimeEvent.GetSurplusTime();
                int days = seconds / (3600 * 24);
                int hours = (seconds % (3600 * 24)) / 3600;
                int mins = (seconds % (3600)) / 60;
                int secs = seconds % 60;
                GUI.Label(new Rect(0, 0, mainGuiRes.rects[35].width, mainGuiRes.rects[35].height), string.Format("限时：{0}天{1}小时{2}分{3}秒", days, hours, mins, secs), CommonText.str18leftStyles[9]);		//属性列表
            }
            else if (mainProps.iLimitTime == 0)
            {
                GUI.Label(new Rect(0, 0, mainGuiRes.rects[35].width, mainGuiRes.rects[35].height), "已过期", CommonText.str18leftStyles[9]);		//属性列表
            }
            for (int j = 0; j < mainPcontent.Count; j++)
            {
                if (mainProps.iLimitTime == -1)
                {
                    GUI.Label(new Rect(0, j * mainGuiRes.rects[35].height, mainGuiRes.rects[35].width, mainGuiRes.rects[35].height), mainPcontent[j], mainPcontentStyle[j]);		//属性列表
                }
                else
                {
                    GUI.Label(new Rect(0, (j + 1) * mainGuiRes.rects[35].height, mainGuiRes.rects[35].width, mainGuiRes.rects[35].height), mainPcontent[j], mainPcontentStyle[j]);		//属性列表
                }
            }
            // Draws the difference column. It is empty unless compareProps was set when the
            // content was built.
            for (int j = 0; j < resultContent.Count; j++)
            {
                if (mainProps.iLimitTime == -1)
                {
                    // Subtracting rects[36].x turns the layout x of rects[2] into a position
                    // inside the scroll group, so the column scrolls with the rows. Rows use
                    // rects[2]'s height and shift down one row when there is a time limit.
                    GUI.Label(new Rect(mainGuiRes.rects[2].x - mainGuiRes.rects[36].x, j * mainGuiRes.rects[2].height, mainGuiRes.rects[2].width, mainGuiRes.rects[2].height), resultContent[j], resultContentStyle[j]);		//属性减值结果		
                }
                else
                {
                    GUI.Label(new Rect(mainGuiRes.rects[2].x - mainGuiRes.rects[36].x, (j + 1) * mainGuiRes.rects[2].height, mainGuiRes.rects[2].width, mainGuiRes.rects[2].height), resultContent[j], resultContentStyle[j]);		//属性减值结果		
                }
            }
            // The description placement matches the compare panel, using the main row count.
            if (iMainDesRows > 0)
            {
                if (mainProps.iLimitTime == -1)
                {
                    GUI.Label(new Rect(0, mainPcontent.Count * mainGuiRes.rects[35].height, mainGuiRes.rects[35].width, mainGuiRes.rects[35].height * iMainDesRows), strMainDes, CommonText.str18upperleftStyles[0]);		//属性列表
                }
                else
                {
                    GUI.Label(new Rect(0, (mainPcontent.Count + 1) * mainGuiRes.rects[35].height, mainGuiRes.rects[35].width, mainGuiRes.rects[35].height * iMainDesRows), strMainDes, CommonText.str18upperleftStyles[0]);
                }
            }
            GUI.EndGroup();
            GUI.EndGroup();
            // Stones of the main item, with the same id rules as the left panel. A click records
            // the slot in iSelectMainStonesIndex before firing ShowMainStonesDes.
            if (isDrawMainStones)
            {
                GUI.DrawTexture(mainGuiRes.rects[13], mainGuiRes.images[4]);	//宝石镶嵌
                if (mainProps.aStones != null)
                {
                    for (int i = 0; i < mainProps.aStones.Length; i++)
                    {
                        if (mainProps.aStones[i].iPropsId >= -2)
                        {
                            GUI.DrawTexture(mainStonesRect[i], mainGuiRes.images[30]);	//宝石红色框
                        }
                        if (mainProps.aStones[i].iPropsId >= 0)
                        {
                            if (mainProps.aStones[i].texIcon == null && mainProps.aStones[i].strIcon != null)
                            {
                                mainProps.aStones[i].texIcon = Resource.GetIcon(mainProps.aStones[i].strIcon, 1, 1);
                            }
                            if (mainProps.aStones[i].texIcon != null)
                            {
                                GUI.DrawTexture(mainStonesRect[i], mainProps.aStones[i].texIcon);	//宝玉图片
                            }
                            if (GUI.Button(mainStonesRect[i], string.Empty, CommonStyle.circleEmptyButtonStyle))
                            {
                                iSelectMainStonesIndex = i;
                                GUIEvent((int)Control.WindowAction.ShowMainStonesDes);	//显示宝石信息
                            }
                        }
                        else if (mainProps.aStones[i].iPropsId == -2)
                        {
                            GUI.DrawTexture(mainStonesRect[i], CommonTexture2.PropsBGLockRound);     //封印图片
                        }
                    }
                }
            }
            else if (isDrawMainSkills)
            {
                GUI.DrawTexture(mainGuiRes.rects[13], mainGuiRes.images[4]);	//技能孔
                GUI.Label(mainGuiRes.rects[8], "技能孔：", CommonText.str18leftStyles[0]);
                for (int i = 0; i < mainProps.aSkills.Length; i++)
                {
                    if (mainProps.aSkills[i] == null) continue;
                    if (mainProps.aSkills[i].iSkillId > 0)
                    {
                        GUI.DrawTexture(mainSkillsBGRect[i], mainGuiRes.images[12]);	//背景
                        if (mainProps.aSkills[i].texPicture == null)
                        {
                            mainProps.aSkills[i].texPicture = Resource.GetIcon(mainProps.aSkills[i].strPictureName, 1, 1);
                        }
                        if (GUI.Button(mainSkillsRect[i], mainProps.aSkills[i].texPicture, CommonStyle.circleEmptyButtonStyle))
                        {
                            iSelectMainSkillsIndex = i;
                            GUIEvent((int)Control.WindowAction.ShowMainSkillsDes);	//显示技能信息
                        }
                    }
                    else if (mainProps.aSkills[i].iSkillId == -2)
                    {
                        GUI.DrawTexture(mainSkillsBGRect[i], mainGuiRes.images[12]);	//背景
                    }
                }
            }
        }
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    /// <summary>
    /// Returns the window data, which is null before Init and after Free.
    /// </summary>
    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// Handles the button events of both panels and of the general list.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // The status type is recorded before the focus check, so it changes even when the event is
        // then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        // Events are dropped while the window is unfocused or while the input manager reports
        // false.
        if (!gdata.isFocus || (!Control.inputManager.GetState()))
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");
        if (eventType == (int)Control.WindowAction.Close)
        {
            Control.guiManager.CloseGUI();
        }
        else if (eventType == (int)Control.WindowAction.ShowCompareStonesDes)
        {
            // Opens a stone description from the stone's id and the icon already loaded for it
            // during drawing.
            ShowDesGUI gui = new ShowDesGUI(compareProps.aStones[iSelectCompareStonesIndex].iPropsId, compareProps.aStones[iSelectCompareStonesIndex].texIcon);
            Control.guiManager.OpenGUI(gui);
        }
        else if (eventType == (int)Control.WindowAction.ShowMainStonesDes)
        {
            ShowDesGUI gui = new ShowDesGUI(mainProps.aStones[iSelectMainStonesIndex].iPropsId, mainProps.aStones[iSelectMainStonesIndex].texIcon);
            Control.guiManager.OpenGUI(gui);
        }
        else if (eventType == (int)Control.WindowAction.ShowCompareSkillsDes)
        {
            // Skill descriptions are built from the skill's picture, name, secondary type and text
            // instead of an id.
            ShowDesGUI gui = new ShowDesGUI(compareProps.aSkills[iSelectCompareSkillsIndex].texPicture, compareProps.aSkills[iSelectCompareSkillsIndex].strName, compareProps.aSkills[iSelectCompareSkillsIndex].iSecondType, compareProps.aSkills[iSelectCompareSkillsIndex].strDes);
            Control.guiManager.OpenGUI(gui);
        }
        else if (eventType == (int)Control.WindowAction.ShowMainSkillsDes)
        {
            ShowDesGUI gui = new ShowDesGUI(mainProps.aSkills[iSelectMainSkillsIndex].texPicture, mainProps.aSkills[iSelectMainSkillsIndex].strName, mainProps.aSkills[iSelectMainSkillsIndex].iSecondType, mainProps.aSkills[iSelectMainSkillsIndex].strDes);
            Control.guiManager.OpenGUI(gui);
        }
        else if (eventType == (int)Control.WindowAction.DressAutoGeneral)
        {
            // Feeds using the chosen general's guid and the shown item's id, then closes the
            // pop-up.
            Control.generalManager.FeedGeneral(true, mainProps.id, lSelectGeneralGuid);
            Control.guiManager.CloseGUI();
        }
    }

    /// <summary>
    /// Passes the focus to both sliders so scrolling follows the window's focus.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        if (mainSliderControl != null)
        {
            mainSliderControl.SetFoucs(ok);
        }
        if (compareSliderControl != null)
        {
            compareSliderControl.SetFoucs(ok);
        }
    }

    /// <summary>
    /// Switches the shown item. It refills and shows the menu when a GameMenuGUI was found in Open,
    /// then recomputes layout and content. It does not free the previous item's icons.
    /// </summary>
    public void SetMainProps(Props p)
    {
        mainProps = p;
        if (gameMenuGUI != null)
        {
            gameMenuGUI.GetGUIData().isShow = true;
            SetMenu(mainProps);
        }
        CalculateGUIRect();
    }
    #endregion

    #region PRIVATE
    //重新计算位置
    private void CalculateGUIRect()
    {
        // With no item, the one-panel layout is used and no content is built, so mainPcontent
        // stays as it was. Action and ShowMainWindow skip the main panel while mainProps is null.
        if (mainProps == null)
        {
            CalculateType(3);
            return;
        }
        // Items already being worn are shown alone. CalculateType(3) also drops any previous
        // compareProps.
        if (mainProps.iFromWhere == EnumFromWhere.Dressing)
        {
            CalculateType(3);
        }
        else if (mainProps.iBigType == PackageManager.iEnumBigType[1])
        {
            // iPosition is 1-based, so position 1 reads DressEquipment[0]. Comparison is used only
            // when that slot holds an item with an id above 0.
            if (Control.equipmentManager.DressEquipment != null && Control.equipmentManager.DressEquipment[mainProps.iPosition - 1].id > 0)
            {
                // Releases the old compare item's icons before the dressed item replaces it.
                FreeIcons(false);
                compareProps = Control.equipmentManager.DressEquipment[mainProps.iPosition - 1];
                CalculateType(2);
            }
            else
            {
                CalculateType(3);
            }
        }
        else 
        {
            // For any item that is not equipment, the compare side is cleared and the one-panel
            // layout is used.
            compareProps = null;
            CalculateType(3);
        }
        if (mainProps != null)
        {
            // Scores are computed before GetShowContent because the score row and its difference
            // depend on them.
            mainProps.iEquipScore = Control.equipmentManager.CalCulateEquipScore(mainProps);
        }
        if (compareProps != null)
        {
            compareProps.iEquipScore = Control.equipmentManager.CalCulateEquipScore(compareProps);
        }
        // The main content is built first while compareProps is already set, so its difference
        // entries can be computed. For a null compareProps the second call returns at once.
        GetShowContent(true, mainProps);
        GetShowContent(false, compareProps);
    }

    /// <summary>
    /// Fills the shared bottom menu with the actions allowed for an item. The choice depends on
    /// where the item comes from, its types, stack, time limit and binding, and the player's level.
    /// The last step looks every chosen entry up in the label and event tables.
    /// </summary>
    private void SetMenu(Props props)
    {
        // The menu is left unchanged when menu updates were not requested or there is no item.
        if (!isNeedUpdataMenu || props == null) return;
        indexList.Clear();
        // The menu items act on the item stored in this static field.
        GameMenuItem.targetProps = props;
        bool canTakeOffEquip = true;
        bool isEnableOpenUI = true;
        bool isEnableOpenEquipHole = true;
        // At level 15 or below, the gem-insert window is not offered. Below level 3, the
        // strengthen window and taking off equipment are not offered either.
        if (PlayerManager.player.iLevel <= 15)
        {
            isEnableOpenEquipHole = false;
        }
        if (PlayerManager.player.iLevel < 3)
        {
            isEnableOpenUI = false;
            canTakeOffEquip = false;
        }
        // Items in the package get the widest set of actions. The first block applies only while
        // the item is not expired.
        if (props.iFromWhere == EnumFromWhere.Package)
        {
            if (props.iLimitTime != 0)	//物品没有过期
            {
                if (props.iBigType == PackageManager.iEnumBigType[1])
                {
                    // The relabel is written into allMenus itself, so the new text stays for later
                    // SetMenu calls on this instance.
                    if (Control.equipmentManager.DressEquipment[props.iPosition - 1].id > 0)
                    {
                        allMenus[EnumMenu.DressEquip] = "更换";
                    }
                    indexList.Add(EnumMenu.DressEquip);
                }
                if (props.iBigType == PackageManager.iEnumBigType[5])
                {
                    // The auto-feed consumable adds no menu entry. Instead it lays out the eight
                    // general rows and turns on the general list that Draw shows, loading the
                    // secondary generals first if they are not yet loaded.
                    if (props.iSecondType == PackageManager.iEnumConsumeType[25])           //自动喂养
                    {
                        isDrawGeneralList = true;
                        for (int i = 0; i < rectLeftGenerals.Length; i++)
                        {
                            rectLeftGenerals[i] = new Rect(0, i * (MENU_HEIGHT + MENU_SPACE), MENU_WIDTH, MENU_HEIGHT);
                        }
                        for (int i = 0; i < rectGeneralAttr.Length; i++)
                        {
                            rectGeneralAttr[i] = new Rect(0, ATTR_ICON_Y + i * (MENU_HEIGHT + MENU_SPACE), ATTR_ICON_WIDTH, ATTR_ICON_WIDTH);
                        }
                        if (Control.generalManager.SecondaryGeneralCard == null)
                        {
                            Control.generalManager.InitSecondaryGeneral(true);
                        }
                    }
                    else if (props.iSecondType != PackageManager.iEnumConsumeType[23])		//坐骑资质丹
                    {
                        // Every consumable except the auto-feed one and secondary type 23 gets a
                        // use entry. The skill-book type relabels that entry, and the five types
                        // listed below also get batch use.
                        if (props.iSecondType == PackageManager.iEnumConsumeType[9])		//技能书
                        {
                            allMenus[EnumMenu.UseProps] = "学习";
                        }
                        indexList.Add(EnumMenu.UseProps);
                        if (props.iSecondType == PackageManager.iEnumConsumeType[2] || props.iSecondType == PackageManager.iEnumConsumeType[7] || props.iSecondType == PackageManager.iEnumConsumeType[10] ||
                            props.iSecondType == PackageManager.iEnumConsumeType[14] || props.iSecondType == PackageManager.iEnumConsumeType[16])
                        {
                            indexList.Add(EnumMenu.UsePropsOneKey);
                        }
                    }
                }
                if (props.iBigType == PackageManager.iEnumBigType[8])
                {
                    // Fashion slots are looked up by iSecondType - 1. The entry is relabelled when
                    // that slot is already worn.
                    if (Control.equipmentManager.FashionDress[props.iSecondType - 1].id > 0)
                    {
                        allMenus[EnumMenu.DressFashion] = "更换";
                    }
                    indexList.Add(EnumMenu.DressFashion);
                }
                // Spirit items can be levelled from the package only when isEnableUpLevel is set.
                if (props.iBigType == PackageManager.iEnumBigType[9] && props.isEnableUpLevel)//装备之灵升级
                {
                    indexList.Add(EnumMenu.OpenSpiritLevelUp);
                }
                if (props.iBigType == PackageManager.iEnumBigType[3])
                {
                    // A general's skill book is learnt in the skill window (GeneralSkillGUI).
                    if (props.iSecondType == PackageManager.iEnumDebris[3])     //武将技能书
                    {
                        // The debris skill-book subtype reuses the UseProps entry with the learn
                        // label.
                        allMenus[EnumMenu.UseProps] = "学习";
                        indexList.Add(EnumMenu.UseProps);
                    }
                    // The two treasure-fragment subtypes can be contributed only while the player
                    // is in a guild.
                    if (props.iSecondType == PackageManager.iEnumDebris[7] || props.iSecondType == PackageManager.iEnumDebris[10])     //宝箱碎片
                    {
                        if (GuildManager.IsHasGuild)
                        {
                            indexList.Add(EnumMenu.Contribution);
                        }
                    }
                }
            }
            // Stacks of two or more can be split. This and the entries below are added even for
            // expired items.
            if (props.iCurStack > 1)
            {
                indexList.Add(EnumMenu.SplitProps);
            }
            indexList.Add(EnumMenu.ShowProps);
            // Extra windows for equipment. Strengthening is offered only below the maximum and
            // from level 3 on. Converting is offered whenever the item can be strengthened at all.
            if (props.iBigType == PackageManager.iEnumBigType[1])
            {
                if (props.iMaxStrengthen > 0)
                {
                    if (props.iMaxStrengthen > props.iCurStrengthen && isEnableOpenUI)
                    {
                        indexList.Add(EnumMenu.OpenStrengGUI);
                    }
                    indexList.Add(EnumMenu.OpenConvertGUI);
                }
                // The insert window needs at least one empty socket (id -1) and a player level
                // above 15. The remove window needs at least one socket with an id above 0. Each
                // loop stops at the first match, so each entry is added at most once.
                if (props.aStones != null)
                {
                    foreach (Props.Stones ss in props.aStones)
                    {
                        if (ss.iPropsId == -1 && isEnableOpenEquipHole)
                        {
                            indexList.Add(EnumMenu.OpenInsertGUI);
                            break;
                        }
                    }
                    foreach (Props.Stones ss in props.aStones)
                    {
                        if (ss.iPropsId > 0)
                        {
                            indexList.Add(EnumMenu.OpenRemoveGUI);
                            break;
                        }
                    }
                }
                if (props.isEnableUpLevel)
                {
                    indexList.Add(EnumMenu.OpenUpLevelGUI);
                }
                indexList.Add(EnumMenu.OpenResetAttrGUI);
                // Breaking is offered from quality index 5 upward, and gold plating only at
                // quality index 6.
                if (props.iQuality >= PackageManager.iEnumQuality[5]) //紫色或橙色
                {
                    indexList.Add(EnumMenu.OpenBreakGUI);
                }
                if (props.iQuality == PackageManager.iEnumQuality[6])	//橙色装备
                {
                    indexList.Add(EnumMenu.OpenGoldPlatedGUI);
                }
            }
            // Type-2 stones open the compose window, and a stack of two or more also gets one-key
            // compose. Type-10 crystals follow the same rule just below.
            if (props.iBigType == PackageManager.iEnumBigType[2])
            {
                indexList.Add(EnumMenu.OpenComposeGUI);
                if (props.iCurStack > 1)
                {
                    indexList.Add(EnumMenu.ComposeStonesOneKey);
                }
            }
            if (props.iBigType == PackageManager.iEnumBigType[10])		//水晶碎片合成菜单
            {
                indexList.Add(EnumMenu.OpenCrystalComposeGUI);
                if (props.iCurStack > 1)
                {
                    indexList.Add(EnumMenu.ComposeCrystalOneKey);
                }
            }
            // Type-8 items get this compose entry as well as the dress entry added above.
            if (props.iBigType == PackageManager.iEnumBigType[8])		//时装碎片
            {
                indexList.Add(EnumMenu.OpenFashionComposeGUI);
            }
            // The destroy and sell conditions are exact opposites, so each item gets exactly one
            // of them. The sell entry is then dropped for equipment of quality index 6.
            if (props.iBinDing == PackageManager.iEnumBinDing[5] || props.iLimitTime != -1)				//污物或限时道具可以销毁
            {
                indexList.Add(EnumMenu.ThrowProps);
            }
            if (props.iBinDing != PackageManager.iEnumBinDing[5] && props.iLimitTime == -1)			//绑定道具可以卖店、非污物且没过期
            {											//橙装只能卖店
                if (props.iBigType != PackageManager.iEnumBigType[1] || props.iQuality != PackageManager.iEnumQuality[6])
                {
                    indexList.Add(EnumMenu.SoldToNPC);
                }
            }
        }
        else if (props.iFromWhere == EnumFromWhere.WareHouse)
        {
            // Warehouse items can be split, shown, destroyed or sold, but cannot be used or
            // dressed from here.
            if (props.iCurStack > 1)
            {
                indexList.Add(EnumMenu.SplitProps);
            }
            indexList.Add(EnumMenu.ShowProps);
            if (props.iBinDing == PackageManager.iEnumBinDing[5] || props.iLimitTime != -1)	//污物或限时道具可以销毁
            {
                indexList.Add(EnumMenu.ThrowProps);
            }
            if (props.iBinDing != PackageManager.iEnumBinDing[5] && props.iLimitTime == -1)			//绑定or非限时道具可以卖
            {
                indexList.Add(EnumMenu.SoldToNPC);
            }
        }
        else if (props.iFromWhere == EnumFromWhere.StorePackage)
        {
            // Items in the store package get a put-into-package entry, relabelled for big types 6
            // and 7.
            if(props.iBigType == PackageManager.iEnumBigType[6] || props.iBigType == PackageManager.iEnumBigType[7])
            {
                allMenus[EnumMenu.PutInToPackage] = "拾取武将";
            }
            indexList.Add(EnumMenu.PutInToPackage);
            indexList.Add(EnumMenu.ShowProps);
        }
        else if (props.iFromWhere == EnumFromWhere.GeneralPackage)
        {
            // A general can be dressed only if some secondary card slot has an id of -1. The loop
            // stops at the first one, so the entry is added once.
            if (props.iBigType == PackageManager.iEnumBigType[7] && Control.generalManager.SecondaryGeneralCard != null)
            {
                for (int i = 0; i < Control.generalManager.SecondaryGeneralCard.Length; i++)
                {
                    if (Control.generalManager.SecondaryGeneralCard[i].id == -1)
                    {
                        indexList.Add(EnumMenu.DressGeneral); break;
                    }
                }
            }
            indexList.Add(EnumMenu.ShowProps);
            if (props.iBinDing == PackageManager.iEnumBinDing[5] || props.iLimitTime != -1)
            {
                indexList.Add(EnumMenu.ThrowProps);
            }
            if (props.iBinDing != PackageManager.iEnumBinDing[5] && props.iLimitTime == -1)
            {
                indexList.Add(EnumMenu.SoldToNPC);
            }

        }
        else if (props.iFromWhere == EnumFromWhere.Dressing)
        {
            // Worn items get the take-off entry for their kind; equipment take-off needs player
            // level 3. Equipment then gets the same window entries as in the package, except
            // convert and break.
            if (props.iBigType == PackageManager.iEnumBigType[1])
            {
                if (canTakeOffEquip)
                {
                    indexList.Add(EnumMenu.TakeOffEquip);
                }
            }
            else if (props.iBigType == PackageManager.iEnumBigType[7])
            {
                indexList.Add(EnumMenu.TakeOffGeneral);
            }
            else if (props.iBigType == PackageManager.iEnumBigType[8])
            {
                indexList.Add(EnumMenu.TakeOffFashion);
            }
            indexList.Add(EnumMenu.ShowProps);
            if (props.iBigType == PackageManager.iEnumBigType[1])
            {
                if (props.iMaxStrengthen > props.iCurStrengthen && isEnableOpenUI)
                {
                    indexList.Add(EnumMenu.OpenStrengGUI);
                }
                if (props.aStones != null)
                {
                    foreach (Props.Stones ss in props.aStones)
                    {
                        if (ss.iPropsId == -1 && isEnableOpenEquipHole)
                        {
                            indexList.Add(EnumMenu.OpenInsertGUI);
                            break;
                        }
                    }
                    foreach (Props.Stones ss in props.aStones)
                    {
                        if (ss.iPropsId > 0)
                        {
                            indexList.Add(EnumMenu.OpenRemoveGUI);
                            break;
                        }
                    }
                }
                if (props.isEnableUpLevel)
                {
                    indexList.Add(EnumMenu.OpenUpLevelGUI);
                }
                indexList.Add(EnumMenu.OpenResetAttrGUI);
                if (props.iQuality == PackageManager.iEnumQuality[6])
                {
                    indexList.Add(EnumMenu.OpenGoldPlatedGUI);
                }
            }
        }
        else if (props.iFromWhere == EnumFromWhere.NPCSellList)        //npc商店
        {
            // Shop items can be bought when their BizAttr allows it. Fashion can be tried on only
            // if it fits both the general id list and the general type list. Cancel ends the list.
            if (props.BizAttr.isCanBuy)
            {
                indexList.Add(EnumMenu.BuyFromNPC);
            }
            bool flag1 = Control.equipmentManager.IsFitGeneralID(props.aFitGeneralIDs);
            bool flag2 = Control.equipmentManager.IsFitGeneralType(props.aGeneralTypes);
            if (props.iBigType == PackageManager.iEnumBigType[8] && flag1 && flag2)
            {
                indexList.Add(EnumMenu.TryDressFashion);
            }
            indexList.Add(EnumMenu.Cancel);

        }
        else if (props.iFromWhere == EnumFromWhere.StoreSellList)		//商城商店
        {
            if (props.BizAttr.isCanBuy)
            {
                indexList.Add(EnumMenu.BuyFromStore);
            }
            bool flag1 = Control.equipmentManager.IsFitGeneralID(props.aFitGeneralIDs);
            bool flag2 = Control.equipmentManager.IsFitGeneralType(props.aGeneralTypes);
            if (props.iBigType == PackageManager.iEnumBigType[8] && flag1 && flag2)
            {
                indexList.Add(EnumMenu.TryDressFashion);
            }
            indexList.Add(EnumMenu.Cancel);
        }
        else if (props.iFromWhere == EnumFromWhere.EquipSpirit)		//装备之灵
        {
            // A dressed spirit can be taken off and, if allowed, levelled.
            if (props.iBigType == PackageManager.iEnumBigType[9])
            {
                indexList.Add(EnumMenu.TakeOffSpirit);
                if (props.isEnableUpLevel)
                {
                    indexList.Add(EnumMenu.OpenSpiritLevelUp);
                }
            }
        }
        else if (props.iFromWhere == EnumFromWhere.UnPickSpirit)		//未拾取装备之灵
        {
            // Spirits not yet picked up can be picked one at a time or all at once.
            indexList.Add(EnumMenu.PickSpirit);
            indexList.Add(EnumMenu.PickSpiritOneKey);
            if (props.iBigType == PackageManager.iEnumBigType[9] && props.isEnableUpLevel)
            {
                indexList.Add(EnumMenu.OpenSpiritLevelUp);
            }
        }
        // Turns the chosen entries into parallel label and event arrays in display order.
        // gameMenuGUI is not null-checked here; both callers check it first.
        int length = indexList.Count;
        string[] iMenu = new string[length];
        int[] iEvent = new int[length];
        for (int i = 0; i < length; i++)
        {
            iMenu[i] = allMenus[indexList[i]];
            iEvent[i] = allEvents[indexList[i]];
        }
        gameMenuGUI.UpdateMenu(iMenu, iEvent);
    }

    /// <summary>
    /// Sizes and centres the window for the two-panel (2) or one-panel (3) layout, loading or
    /// freeing the compare resource to match. It then rebuilds every per-slot rectangle array from
    /// the current resources.
    /// </summary>
    private void CalculateType(int itype)
    {
        if (itype == 2)		//比较装备
        {
            // Two panels side by side need twice the layout width. Example: a 1280-wide screen and
            // a 400-wide layout give x = (1280 - 800) / 2 = 240 and a width of 800.
            gdata.x = (Screen.width - mainGuiRes.width * 2) / 2;
            gdata.y = (Screen.height - mainGuiRes.height) / 2;
            gdata.width = mainGuiRes.width * 2;
            gdata.height = Screen.height-5;
            int width = mainGuiRes.width;
            int height = (int)mainGuiRes.oy;

            // The compare resource is loaded only once. Before that, mainGuiRes.Replace is called
            // with the layout width and its oy value.
            if (compareGuiRes == null)
            {
                mainGuiRes.Replace(false, width, height);
                compareGuiRes = new GUIResource("PropsInfoGUI", true);
            }
        }
        else if (itype == 3)		//单个弹出面板
        {
            // Also drops compareProps. If a compare resource existed, both resources are freed and
            // a fresh mainGuiRes is loaded in place of the one changed by Replace.
            FreeIcons(false);
            if (compareGuiRes != null)
            {
                compareGuiRes.Free(); compareGuiRes = null;
                mainGuiRes.Free();
                mainGuiRes = new GUIResource("PropsInfoGUI", true);
            }
            // Example: a 1280-wide screen and a 400-wide layout centre the single panel at x =
            // 440.
            gdata.x = (Screen.width - mainGuiRes.width) / 2;
            gdata.y = (Screen.height - mainGuiRes.height) / 2;
            gdata.width = mainGuiRes.width;
            gdata.height = Screen.height-5;
        }
        if (compareGuiRes != null)
        {
            // Socket, skill and star rectangles are cached from the resource just chosen. They
            // must be rebuilt after every resource swap, or drawing would use rects from a freed
            // resource.
            compareStonesRect = new Rect[] { compareGuiRes.rects[30], compareGuiRes.rects[33], compareGuiRes.rects[31], compareGuiRes.rects[34], compareGuiRes.rects[32] };
            compareSkillsBGRect = new Rect[] { compareGuiRes.rects[12], compareGuiRes.rects[17], compareGuiRes.rects[18], compareGuiRes.rects[19] };
            compareSkillsRect = new Rect[] { compareGuiRes.rects[139], compareGuiRes.rects[20], compareGuiRes.rects[22], compareGuiRes.rects[23] };
            compareStarsRect = new Rect[] { compareGuiRes.rects[5], compareGuiRes.rects[47], compareGuiRes.rects[48], compareGuiRes.rects[49], compareGuiRes.rects[50], compareGuiRes.rects[51], compareGuiRes.rects[52] };
        }
        if (mainGuiRes != null)
        {
            mainStonesRect = new Rect[] { mainGuiRes.rects[30], mainGuiRes.rects[33], mainGuiRes.rects[31], mainGuiRes.rects[34], mainGuiRes.rects[32] };
            mainSkillsBGRect = new Rect[] { mainGuiRes.rects[12], mainGuiRes.rects[17], mainGuiRes.rects[18], mainGuiRes.rects[19] };
            mainSkillsRect = new Rect[] { mainGuiRes.rects[139], mainGuiRes.rects[20], mainGuiRes.rects[22], mainGuiRes.rects[23] };
            mainStarsRect = new Rect[] { mainGuiRes.rects[5], mainGuiRes.rects[47], mainGuiRes.rects[48], mainGuiRes.rects[49], mainGuiRes.rects[50], mainGuiRes.rects[51], mainGuiRes.rects[52] };
        }
    }

    /// <summary>
    /// Builds a panel's text rows, styles, description and area flags, and creates its slider. It
    /// has to run after CalculateType, because slider rectangles are offset by the gdata.x and
    /// gdata.y set there.
    /// </summary>
    private void GetShowContent(bool isMain, Props p)
    {
        if (p == null) return;
        List<string> pcontent = new List<string>();
        List<GUIStyle> pcontentStyle = new List<GUIStyle>();
        if (isMain)
        {
            // The difference column is rebuilt only with the main panel, so it reflects the
            // compare item of this build.
            resultContent = new List<string>();
            resultContentStyle = new List<GUIStyle>();
        }
        CheckGeneralFits(isMain, p);
        GetPropsNameString(isMain, p);
        // Each attribute adds a row only when its value is nonzero (or positive for score and
        // floats). When compareProps is set, each main row also adds exactly one difference entry,
        // which keeps the two lists index-aligned.
        if(p.iEquipScore > 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[16] + "：" + p.iEquipScore);
            pcontentStyle.Add(CommonText.str18leftStyles[8]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iEquipScore, compareProps.iEquipScore);
            }
        }
        if (p.iAttack != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[7] + "：+" + p.iAttack);
            // Attack is shown in the highlight style on equipment in positions 2, 6 and 7, and
            // defense on positions 1, 3, 4, 5 and 8.
            if (p.iBigType == PackageManager.iEnumBigType[1] && (p.iSecondType == PackageManager.iEnumPosition[2] || p.iSecondType == PackageManager.iEnumPosition[6] || p.iSecondType == PackageManager.iEnumPosition[7]))
                pcontentStyle.Add(CommonText.str18leftStyles[5]);
            else
                pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iAttack, compareProps.iAttack);
            }
        }
        if (p.iDefense != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[8] + "：+" + p.iDefense);
            if (p.iBigType == PackageManager.iEnumBigType[1] && (p.iSecondType == PackageManager.iEnumPosition[1] || p.iSecondType == PackageManager.iEnumPosition[3] || p.iSecondType == PackageManager.iEnumPosition[4] || p.iSecondType == PackageManager.iEnumPosition[5] || p.iSecondType == PackageManager.iEnumPosition[8]))
                pcontentStyle.Add(CommonText.str18leftStyles[5]);
            else
                pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iDefense, compareProps.iDefense);
            }
        }
        if (p.iHp != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[3] + "：+" + p.iHp);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iHp, compareProps.iHp);
            }
        }
        if (p.iMp != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[4] + "：+" + p.iMp);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iMp, compareProps.iMp);
            }
        }
        if (p.iHit != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[12] + "：+" + p.iHit);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iHit, compareProps.iHit);
            }
        }
        if (p.iPoFang != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[11] + "：+" + p.iPoFang);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iPoFang, compareProps.iPoFang);
            }
        }
        if (p.iCrit != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[14] + "：+" + p.iCrit);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iCrit, compareProps.iCrit);
            }
        }
        if (p.iDodge != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[13] + "：+" + p.iDodge);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iDodge, compareProps.iDodge);
            }
        }
        if (p.fMoveSpeed > 0.0f)
        {
            pcontent.Add(PackageManager.strEnumAttr[10] + "：+" + p.fMoveSpeed);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                // The float stats are truncated to int before comparing. Example: 1.5 against 1.2
                // compares 1 with 1 and shows no difference.
                CalculateCompareResult((int)p.fMoveSpeed, (int)compareProps.fMoveSpeed);
            }
        }
        if (p.fAttackInterval > 0.0f)
        {
            pcontent.Add(PackageManager.strEnumAttr[9] + "：+" + p.fAttackInterval);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult((int)p.fAttackInterval, (int)compareProps.fAttackInterval);
            }
        }
        if (p.iHpAdd != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[5] + "：+" + p.iHpAdd);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iHpAdd, compareProps.iHpAdd);
            }
        }
        if (p.iMpAdd != 0)
        {
            pcontent.Add(PackageManager.strEnumAttr[6] + "：+" + p.iMpAdd);
            pcontentStyle.Add(CommonText.str18leftStyles[0]);
            if (isMain && compareProps != null)
            {
                CalculateCompareResult(p.iMpAdd, compareProps.iMpAdd);
            }
        }
        int desrows = 0;
        string str = string.Empty;
        // Equipment never shows a description, and neither does an item whose strDes is null or
        // "-1". The row estimate counts characters, including the prefix label.
        if (p.iBigType != PackageManager.iEnumBigType[1] && p.strDes != null && p.strDes != "-1")
        {
            str = PackageManager.strEnumAttr[15] + "：" + p.strDes;
            // Example: a 40-character string at 15 characters per row gives Ceil(2.67) = 3 rows.
            desrows = (int)Mathf.Ceil(str.Length / (float)iWordCountPerRow);
        }
        bool isDrawStove = false;
        // The stone area is shown for equipment when any socket id differs from -3. It is not
        // shown when every socket is -3 or aStones is null.
        if (p.iBigType == PackageManager.iEnumBigType[1] && p.aStones != null)
        {
            for (int i = 0; i < p.aStones.Length; i++)
            {
                if (p.aStones[i].iPropsId != -3)
                {
                    isDrawStove = true;
                }
            }
        }
        bool isDrawSkill = false;
        if (p.aSkills != null)
        {
            // The skill area is shown only for big types 6 and 7, and only when some non-null
            // skill has an id other than -1.
            if (p.iBigType == PackageManager.iEnumBigType[6] || p.iBigType == PackageManager.iEnumBigType[7])
            {
                for (int i = 0; i < p.aSkills.Length; i++)
                {
                    if (p.aSkills[i] != null && p.aSkills[i].iSkillId != -1)
                    {
                        isDrawSkill = true;
                        break;
                    }
                }
            }
        }
        if (isMain)
        {
            mainPcontent = pcontent;
            mainPcontentStyle = pcontentStyle;
            iMainDesRows = desrows;
            strMainDes = str;
            isDrawMainStones = isDrawStove;
            isDrawMainSkills = isDrawSkill;
            // The slider covers the chosen viewport in screen coordinates, the window's position
            // plus the layout rect. This matches the rect ShowMainWindow clips to.
            if (isDrawMainStones || isDrawMainSkills)
            {
                mainSliderControl = new SliderControl(new Rect(gdata.x + mainGuiRes.rects[36].x, gdata.y + mainGuiRes.rects[36].y, mainGuiRes.rects[36].width, mainGuiRes.rects[36].height), Control.inputManager);
            }
            else
            {
                mainSliderControl = new SliderControl(new Rect(gdata.x + mainGuiRes.rects[37].x, gdata.y + mainGuiRes.rects[37].y, mainGuiRes.rects[37].width, mainGuiRes.rects[37].height), Control.inputManager);
            }
        }
        else
        {
            comparePcontent = pcontent;
            comparePcontentStyle = pcontentStyle;
            iCompareDesRows = desrows;
            strCompareDes = str;
            isDrawCompareStones = isDrawStove;
            isDrawCompareSkills = isDrawSkill;
            if (isDrawCompareStones || isDrawCompareSkills)
            {
                compareSliderControl = new SliderControl(new Rect(gdata.x + compareGuiRes.rects[36].x, gdata.y + compareGuiRes.rects[36].y, compareGuiRes.rects[36].width, compareGuiRes.rects[36].height), Control.inputManager);
            }
            else
            {
                compareSliderControl = new SliderControl(new Rect(gdata.x + compareGuiRes.rects[37].x, gdata.y + compareGuiRes.rects[37].y, compareGuiRes.rects[37].width, compareGuiRes.rects[37].height), Control.inputManager);
            }
        }
        pcontent = null;
        pcontentStyle = null;
    }

    /// <summary>
    /// Adds one difference entry. A rise over the compare value gets an up arrow and style 10, a
    /// drop a down arrow and style 9. Example: main 120 against compare 150 gives a down arrow with
    /// 30.
    /// </summary>
    private void CalculateCompareResult(int iMainAttr, int iCommpareAttr)
    {
        // When the compare item lacks the attribute (value 0), the entry is blank even if the main
        // value is higher, which keeps the row alignment.
        if (iCommpareAttr != 0)
        {
            if (iCommpareAttr > iMainAttr)
            {
                resultContent.Add("↓" + (iCommpareAttr - iMainAttr));
                resultContentStyle.Add(CommonText.str14leftStyles[9]);
            }
            else if (iCommpareAttr < iMainAttr)
            {
                resultContent.Add("↑" + (iMainAttr - iCommpareAttr));
                resultContentStyle.Add(CommonText.str14leftStyles[10]);
            }
            else
            {
                resultContent.Add(string.Empty);
                resultContentStyle.Add(CommonText.str14leftStyles[0]);
            }
        }
        else
        {
            resultContent.Add(string.Empty);
            resultContentStyle.Add(CommonText.str14leftStyles[0]);
        }
    }

    /// <summary>
    /// Builds the panel line saying which generals may use the item. The line is green-styled (13)
    /// when the current general fits and styled 9 when not.
    /// </summary>
    private void CheckGeneralFits(bool isMain, Props p)
    {
        if (p == null) return;
        string strFitGeneralIDs = "限定：-";
        GUIStyle tempStyle = new GUIStyle();
        // Items bound to specific generals list the non-empty names from aFitGeneralNames, each
        // followed by two spaces. This branch requires aFitGeneralNames to be non-null whenever
        // aFitGeneralIDs is.
        if (p.aFitGeneralIDs != null)
        {
            strFitGeneralIDs = "专属武将：";
            string strGenerals = string.Empty;
            for (int i = 0; i < p.aFitGeneralNames.Length; i++)
            {
                if (p.aFitGeneralNames[i] != string.Empty)
                    strGenerals += p.aFitGeneralNames[i] + "  ";
            }
            // When every name is empty, a fixed placeholder name is shown instead.
            if (strGenerals == string.Empty)
            {
                strFitGeneralIDs += "神秘武将";
            }
            else
            {
                strFitGeneralIDs += strGenerals;
            }
            bool flag = Control.equipmentManager.IsFitGeneralID(p.aFitGeneralIDs);
            if (flag)
            {
                tempStyle = CommonText.str18leftStyles[13];
            }
            else
            {
                tempStyle = CommonText.str18leftStyles[9];
            }
        }
        else if (p.aGeneralTypes == null)
        {
            // With neither list present, the item is shown as unrestricted using
            // strEnumGeneral[0], in the fitting style.
            strFitGeneralIDs = "限定：" + PackageManager.strEnumGeneral[0];
            tempStyle = CommonText.str18leftStyles[13];
        }
        else
        {
            string strTemp = string.Empty;
            for (int i = 0; i < p.aGeneralTypes.Length; i++)
            {
                // Each general type is looked up in strEnumGeneral by its value, so every type
                // value must be a valid index.
                strTemp += PackageManager.strEnumGeneral[p.aGeneralTypes[i]] + "  ";
            }
            strFitGeneralIDs = "限定：" + strTemp;
            bool flag = Control.equipmentManager.IsFitGeneralType(p.aGeneralTypes);
            if (flag)
            {
                tempStyle = CommonText.str18leftStyles[13];
            }
            else
            {
                tempStyle = CommonText.str18leftStyles[9];
            }
        }
        if (isMain)
        {
            strMPLimitGenerals = strFitGeneralIDs;
            mpLimitGeneralsStyle = tempStyle;
        }
        else
        {
            strCPLimitGenerals = strFitGeneralIDs;
            cpLimitGeneralsStyle = tempStyle;
        }
    }

    //获得属性栏、对比属性栏需要显示的名字
    private void GetPropsNameString(bool isMain, Props p)
    {
        // Adds a suffix to the item name by big type: strengthening progress for equipment, a
        // level for stones, crystals and two debris subtypes, and "Lv" for types 6, 7 and 9. Other
        // types keep the plain name.
        if (p == null) return;
        string strName = p.strName;
        if (p.iBigType == PackageManager.iEnumBigType[1])		//装备
        {
            // A maximum of 0 or less marks the equipment as not strengthenable. Otherwise it shows
            // current/maximum, such as 3/10.
            if (p.iMaxStrengthen <= 0)
            {
                strName += "（不可强化）";
            }
            else
            {
                strName += "（" + p.iCurStrengthen + "/" + p.iMaxStrengthen + "）";
            }
        }
        else if (p.iBigType == PackageManager.iEnumBigType[2] || p.iBigType == PackageManager.iEnumBigType[10])	//玲珑石
        {
            strName += "（" + p.iPropsLevel + "级）";
        }
        else if ( p.iBigType == PackageManager.iEnumBigType[6] || p.iBigType == PackageManager.iEnumBigType[7] || p.iBigType == PackageManager.iEnumBigType[9])       //武将 和 坐骑和装备之灵
        {
            strName += "（Lv" + p.iPropsLevel + "）";
        }
        else if (p.iBigType == PackageManager.iEnumBigType[3])      //碎片
        {
            if (p.iSecondType == PackageManager.iEnumDebris[7] || p.iSecondType == PackageManager.iEnumDebris[10])
            {
                strName += "（" + p.iPropsLevel + "级）";
            }
        }
        if (isMain)
        {
            strMPNames = strName;
        }
        else
        {
            strCPNames = strName;
        }
    }

    //释放资源
    private void FreeIcons(bool isMain)
    {
        // Frees the stone and skill icons loaded during drawing and nulls the item reference. Only
        // icons already loaded are freed, and their fields are cleared, so repeat calls do not
        // free twice.
        if (isMain)
        {
            if (mainProps == null) return;
            if (mainProps.aStones != null)
            {
                for (int i = 0; i < mainProps.aStones.Length; i++)
                {
                    if (mainProps.aStones[i].texIcon != null && mainProps.aStones[i].strIcon != null)
                    {
                        Resource.FreeIcon(mainProps.aStones[i].strIcon);
                        mainProps.aStones[i].texIcon = null;
                    }
                }
            }
            if (mainProps.aSkills != null)
            {
                for (int i = 0; i < mainProps.aSkills.Length; i++)
                {
                    if (mainProps.aSkills[i] != null && mainProps.aSkills[i].texPicture != null)
                    {
                        Resource.FreeIcon(mainProps.aSkills[i].strPictureName);
                        mainProps.aSkills[i].texPicture = null;
                    }
                }
            }
            mainProps = null;
        }
        else
        {
            if (compareProps == null) return;
            if (compareProps.aStones != null)
            {
                for (int i = 0; i < compareProps.aStones.Length; i++)
                {
                    if (compareProps.aStones[i].texIcon != null && compareProps.aStones[i].strIcon != null)
                    {
                        Resource.FreeIcon(compareProps.aStones[i].strIcon);
                        compareProps.aStones[i].texIcon = null;
                    }
                }
            }
            if (compareProps.aSkills != null)
            {
                for (int i = 0; i < compareProps.aSkills.Length; i++)
                {
                    if (compareProps.aSkills[i] != null && compareProps.aSkills[i].texPicture != null)
                    {
                        Resource.FreeIcon(compareProps.aSkills[i].strPictureName);
                        compareProps.aSkills[i].texPicture = null;
                    }
                }
            }
            compareProps = null;
        }
    }
    #endregion

    #region MENUS
    /// <summary>
    /// Keys of the menu tables. The numbers only order and identify entries; the event sent for
    /// each comes from allEvents.
    /// </summary>
    private enum EnumMenu
    {
        DressEquip = 0,
        DressGeneral = 1,
        TakeOffGeneral = 2,
        UseProps = 3,
        SplitProps = 4,
        ThrowProps = 5,
        ShowProps = 6,
        SoldToNPC = 7,
        PutInToPackage = 8,
        TakeOffEquip = 9,
        Cancel = 10,
        DressFashion = 11,
        TakeOffFashion = 12,
        BuyFromNPC = 13,
        BuyFromStore = 14,
        TryDressFashion = 15,
        Contribution = 16,
        TakeOffSpirit = 17,
        PickSpirit = 18,
        PickSpiritOneKey = 19,
        ComposeStonesOneKey = 20,
        ComposeCrystalOneKey = 21,
        RemoveCrystal = 22,
        UsePropsOneKey = 23,
        OpenStrengGUI = 101,
        OpenConvertGUI = 102,
        OpenInsertGUI = 103,
        OpenRemoveGUI = 104,
        OpenComposeGUI = 105,
        OpenUpLevelGUI = 106,
        OpenResetAttrGUI = 107,
        OpenBreakGUI = 108,
        OpenSpiritLevelUp = 109,
        OpenCrystalComposeGUI = 110,
        OpenFashionComposeGUI = 111,
        OpenGoldPlatedGUI = 112,
    }
    #endregion
}
