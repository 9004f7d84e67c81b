/*
 * Displays the inventory window, with a grid of item slots and a second basket tab, and dispatches
 * its buttons for warehouse, shop, sort, refine and one-click transfer. Init reads the layout and
 * derives the slot spacing. It then builds a drag handler for package 1 and one for package 3 if
 * their data is cached, or asks the package manager for the data. selectGridPackage picks which
 * handler Action and ShowWindow drive, and storeGridPackage holds the last tab applied, so a
 * change seen by the selection grid raises event 1000. The linked window set by SetRelationGUI
 * decides which buttons are enabled and is passed on to both handlers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包
/// </summary>
public class PackageGUI : IGUI
{

    GUIResource guiRes;//资源

    GuiData gdata;//窗体数据

    /// <summary>
    /// Layout origin passed to GUIResource; Init overwrites it with the origin that the resource
    /// resolves to.
    /// </summary>
    int startpositionX = 0;
    int startpositionY = 0;

    Rect firstFrame;//第一个格子的区域
    Rect firstNumRect;//第一个格子文本数量的区域
    Rect leftBtnRect;//左翻页按钮区域
    Rect pageNumRect;//翻页数量区域
    Rect rightBtnRect;//右翻页按钮区域
    int rowcount = 4;//行数量
    int colcount = 4;//列数量

    /// <summary>
    /// Default gaps between slots; Init replaces both with values measured from the layout rects.
    /// </summary>
    int columSpace = 6;//行距
    int rowSpace = 6;//列距

    /// <summary>
    /// The tab shown now: 0 is the main package and 1 is the basket package. storeGridPackage holds
    /// the tab last applied by event 1000.
    /// </summary>
    int selectGridPackage = 0;//显示的包裹
    int storeGridPackage = 0;//显示的包裹
    /// <summary>
    /// Becomes true only when InitToShow finds items in the basket package; the tab selector is
    /// drawn only then.
    /// </summary>
    bool isShowStorePackage = false;//是否显示仓库包裹
    string[] selStrings = new string[] { "包裹", "购物篮" };//选项

    /// <summary>
    /// Item type filter handed to the drag handlers; a null second-type list is passed through as
    /// is.
    /// </summary>
    List<int> lCurBigTypes;//当前大类型用于显示
    List<int[]> lCurSecondTypes = null;//当前小类型用于显示

    public HandlePackageDrag handlePackageDrag;//背包拖拽
    public HandlePackageDrag handleStorePackageDrag;//背包拖拽

    /// <summary>
    /// While true, or while dragged-out items exist, the sort button is drawn gray.
    /// </summary>
    bool isInLimitTime = false;//是否在限定时间内
    ArrangePackageTimeEvent arrangePackageTimeEvent;//整理背包时间事件

    IGUI RelationGUI;//关联界面
    int RelationGUIID = -1;//关联GUIID

    /// <summary>
    /// Both flags start false, so the warehouse and shop buttons stay gray until SetRelationGUI
    /// runs.
    /// </summary>
    bool isWareHouseBtEnable;//是否可点击仓库
    bool isStoreBtEnable;//是否可点击商店
    //构造函数
    public PackageGUI(int x, int y)
    {
        startpositionX = x;
        startpositionY = y;

        this.RelationGUIID = -1;
    }
    /// <summary>
    /// 右边位置
    /// </summary>
    /// <param name="isRight"></param>
    public PackageGUI(bool isRight)
    {
        if (isRight)
        {
            // The right-side layout puts the window 425 units in from the left, and the left-side
            // layout puts it at the origin.
            this.startpositionX = 425;
            this.startpositionY = 0;
        }
        else
        {
            this.startpositionX = 0;
            this.startpositionY = 0;
        }
        this.RelationGUIID = -1;
    }
    //打开
    public void Open()
    {
        //打开界面
        gdata.isShow = true;
    }
    //关闭
    public void Close()
    {
        // Closing releases everything through Free; Init must run again before reuse.
        Free();
    }
    //初始化
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_PackageGUI;

        //载入资源
        guiRes = new GUIResource("PackageGUI", true, startpositionX, startpositionY);
        // The final position and size come from the layout resource, which may adjust the
        // requested start position.
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        startpositionX = gdata.x;
        startpositionY = gdata.y;

        firstFrame = guiRes.rects[29];
        firstNumRect = guiRes.rects[42];
        // Slot spacing is the size of rect 51 minus that of the first slot, rect 29. For example,
        // widths of 70 and 64 give a gap of 6.
        columSpace = (int)(guiRes.rects[51].width - guiRes.rects[29].width);
        rowSpace = (int)(guiRes.rects[51].height - guiRes.rects[29].height);
        leftBtnRect = guiRes.rects[1];
        pageNumRect = guiRes.rects[35];
        rightBtnRect = guiRes.rects[49];

        // A filter already set by SetToBeShowTypes before Init is kept; otherwise the filter
        // defaults to the first big type.
        if (lCurBigTypes == null)
        {
            lCurBigTypes = new List<int>();
            lCurBigTypes.Add(PackageManager.iEnumBigType[0]);

            lCurSecondTypes = null;
        }


        //请求数据
        if (PackageManager.packageProps != null && !PackageManager.isNeedUpdatePackage)
        {
            //绘制道具
            if (handlePackageDrag == null)
            { InitToShow(1, false); }
        }
        else
        { Control.packageManager.UpdatePackageData(true, PackageManager.iEnumPackage[1]); }

        // Same check for the basket package (3); building its handler also decides whether the
        // basket tab is shown.
        if (PackageManager.storePackageProps != null && !PackageManager.isNeedUpdateStorePackage)
        {
            //绘制道具
            if (handleStorePackageDrag == null)
            { InitToShow(3, false); }
        }
        else
        { Control.packageManager.UpdatePackageData(true, PackageManager.iEnumPackage[3]); }
    }



    /// <summary>
    /// Free
    /// </summary>
    void Free()
    {
        // Releases the package manager's dragged-out item list along with this window's own
        // resources and both drag handlers.
        Control.packageManager.ReleaseDragOutList();

        RelationGUI = null;

        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        // With gdata null, Draw and Action do nothing until Init runs again.
        gdata = null;

        if (handlePackageDrag != null)
        {
            handlePackageDrag.Free();
            handlePackageDrag = null;
        }

        if (handleStorePackageDrag != null)
        {
            handleStorePackageDrag.Free();
            handleStorePackageDrag = null;
        }

    }
    //操作
    public void Action()
    {
        //空和无焦点则不管
        if (gdata == null || gdata.isFocus == false) { return; }

        // Only the handler for the visible tab runs its drag check, so the hidden package gets no
        // input.
        if (selectGridPackage == 0 && handlePackageDrag != null)
        { handlePackageDrag.DragCheck(); }

        if (selectGridPackage == 1 && handleStorePackageDrag != null)
        { handleStorePackageDrag.DragCheck(); }
    }
    //绘制
    public void Draw()
    {
        //打开状态下则绘制
        if (gdata != null && gdata.isShow)
        { ShowWindow(gdata.id); }
    }
    ///显示界面
    void ShowWindow(int WindowID)
    {
        #region 无边框背景
        // Draws the plain background over the whole window area, followed by the header pieces.
        GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Resource.uibgTexture[5]);
        #endregion 
        #region 上边按钮组背景
        //上边按钮组背景
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        //背包或仓库
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        #endregion

        #region 拖拽面板
        // The visible tab's handler draws its grid before the buttons, so the buttons paint on top
        // of it.
        if (selectGridPackage == 0 && handlePackageDrag != null)
        { handlePackageDrag.DragView(); }
        if (selectGridPackage == 1 && handleStorePackageDrag != null)
        { handleStorePackageDrag.DragView(); }
        #endregion
        #region 按钮
        if (selectGridPackage == 0)
        {
            // Tab 0 shows warehouse, shop, sort and refine. Warehouse and shop are live only when
            // enabled by SetRelationGUI, and otherwise are drawn gray and ignore clicks.
            if (isWareHouseBtEnable)
            {
                if (GUI.Button(guiRes.rects[27], "仓库", CommonStyle.buttonStyle2))
                { GUIEvent(1003); return; }
            }
            else
            { GUI.Button(guiRes.rects[27], "仓库", CommonStyle.buttonGrayStyle2); }

            if (isStoreBtEnable)
            {
                if (GUI.Button(guiRes.rects[55], "商城", CommonStyle.buttonGreenStyle2))
                { GUIEvent(1006); return; }
            }
            else
            { GUI.Button(guiRes.rects[55], "商城", CommonStyle.buttonGrayStyle2); }

            // While items are dragged out or the sort cooldown is active, sort is drawn gray, with
            // the remaining cooldown time written over it when it is above zero.
            if ((PackageManager.dragOutProps != null && PackageManager.dragOutProps.Count > 0) || isInLimitTime)
            {
                GUI.Button(guiRes.rects[32], "整理", CommonStyle.buttonGrayStyle2);
                if (arrangePackageTimeEvent != null && arrangePackageTimeEvent.GetSurplusTime() > 0)
                { GUI.Label(guiRes.rects[32], arrangePackageTimeEvent.GetSurplusTime() + string.Empty, CommonText.str18middleStyles[10]); }
            }
            else
            {
                if (GUI.Button(guiRes.rects[32], "整理", CommonStyle.buttonStyle2))
                { GUIEvent(1002); }
            }

            if (GUI.Button(guiRes.rects[34], "提炼", CommonStyle.buttonStyle2))
            { GUIEvent(1004); }
        }
        else if (selectGridPackage == 1)
        {
            // Tab 1 shows the same sort button at another rect, plus one-click transfer and shop.
            if ((PackageManager.dragOutProps != null && PackageManager.dragOutProps.Count > 0) || isInLimitTime)
            {
                GUI.Button(guiRes.rects[47], "整理", CommonStyle.buttonGrayStyle2);
                if (arrangePackageTimeEvent != null && arrangePackageTimeEvent.GetSurplusTime() > 0)
                { GUI.Label(guiRes.rects[47], arrangePackageTimeEvent.GetSurplusTime() + string.Empty, CommonText.str18middleStyles[10]); }
            }
            else
            {
                if (GUI.Button(guiRes.rects[47], "整理", CommonStyle.buttonStyle2))
                { GUIEvent(1002); }
            }

            if (GUI.Button(guiRes.rects[43], "一键放入", CommonStyle.buttonStyle2))
            { GUIEvent(1005); }

            if (isStoreBtEnable)
            {
                if (GUI.Button(guiRes.rects[50], "商城", CommonStyle.buttonGreenStyle2))
                { GUIEvent(1006); return; }
            }
            else
            { GUI.Button(guiRes.rects[50], "商城", CommonStyle.buttonGrayStyle2); }
        }
        #endregion
        #region 继承的背包底部
        //底部
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);
        // Draws a framed border over the window bounds; the numeric arguments are passed to
        // Graphics.DrawUIGBElement as they stand.
        Graphics.DrawUIGBElement(gdata.x, gdata.y, gdata.width, gdata.height, 138, 138, 0, 0, 2);
        #endregion

        #region 关闭按钮
        // Close raises event 1001, and the rest of the frame is skipped.
        if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2))
        { GUIEvent(1001); return; }
        #endregion

        if (isShowStorePackage)
        {
            // The tab selector is disabled while the window lacks focus or the guide is active.
            // GUI.enabled is reset to true afterwards so later controls are not left disabled.
            if (gdata != null)
            { GUI.enabled = gdata.isFocus; }//图文限制
            if (Control.guideManager.GetState())
            {
                GUI.enabled = false;
            }
            selectGridPackage = GUI.SelectionGrid(guiRes.rects[28], selectGridPackage, selStrings, 2, CommonStyle.selectionGridStyle2);
            GUI.enabled = true;

            // A tab the user picked differs from storeGridPackage until event 1000 accepts it and
            // copies the new value over.
            if (selectGridPackage != storeGridPackage)
            { GUIEvent(1000); }
        }
        else
        {
            // Without a basket tab, a fixed header with a title label is drawn instead.
            GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
            GUI.Label(guiRes.rects[100], "背包", CommonText.str22middleStyles[0]);
        }
    }
    /// <summary>
    /// 当前响应的按键
    /// </summary>
    /// <returns></returns>
    public int CurrentClickButton()
    { return 0; }
    //绘制提示
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }
    //获取GUI数据
    public GuiData GetGUIData()
    { return gdata; }

    /// <summary>
    /// 界面事件
    /// </summary>
    /// <param name="eventType"></param>
    public void GUIEvent(int eventType)
    {
        //过滤事件
        if (gdata.filterEvent != -1 && gdata.filterEvent != eventType) { return; }

        // The status type is recorded before the focus and network checks, so it changes even when
        // the event is then dropped.
        Control.guiManager.currentGUIStatusType = eventType;
        //未获得焦点则不处理
        if (gdata.isFocus == false || NetworkReqGUI.isShow) { return; }

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        // Any open tips window is closed before the event is handled.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        //选中背包选项
        if (eventType == 1000)
        {
            //背包界面
            if (selectGridPackage == 0)
            {
                // Syncs storeGridPackage with the tab and re-applies the type filter to that tab's
                // handler from its first page.
                storeGridPackage = selectGridPackage;
                handlePackageDrag.SetAllPropsIndex(lCurBigTypes, lCurSecondTypes, false);
            }
            else
            {
                storeGridPackage = selectGridPackage;
                handleStorePackageDrag.SetAllPropsIndex(lCurBigTypes, lCurSecondTypes, false);
            }
        }
        //关闭
        else if (eventType == 1001)
        { Control.guiManager.CloseGUI(); return; }
            //整理
        else if (eventType == 1002)
        {
            if (selectGridPackage == 0)
            {
                // Sorts package 1 or 3 to match the tab. A 10-unit timed event is then registered
                // and isInLimitTime set, which grays the sort button.
                Control.packageManager.AutoArrangePackage(true, 1);
            }
            else
            {
                Control.packageManager.AutoArrangePackage(true, 3);
            }

            arrangePackageTimeEvent = new ArrangePackageTimeEvent(10, true);
            Control.eventTimerManager.Add(arrangePackageTimeEvent);
            SetIsInLimitTime(true);

        }
        //仓库
        else if (eventType == 1003)
        {
            // Needs the warehouse permission. If warehouse data is not loaded yet, it is
            // requested; otherwise the warehouse window is set as the left panel of the
            // full-screen window, if that window is open.
            if (Control.vipManager.CheckPermisssion(EnumPermission.OpenWarehouse))
            {
                if (PackageManager.warehouseProps == null)
                {
                    Control.packageManager.UpdatePackageData(true, 2);
                }
                else
                {
                    FullScreenGUI fullScreenGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
                    if (fullScreenGUI != null)
                    { fullScreenGUI.SetLeftIGUI(new WareHouseGUI(0, 0)); }
                }
            }
        }
            //提炼
        else if (eventType == 1004)
        {
            BusinessManager.SellBuyOnekeyConfig = Config.GetSellBuyOneKeyConfig();
            // A missing saved config, or one shorter than 3 characters, is replaced with a default
            // and the config window is opened. Otherwise a confirmation dialog is shown, with
            // SellBuyOneKeyQuestion passed as its first callback.
            if (BusinessManager.SellBuyOnekeyConfig == null || BusinessManager.SellBuyOnekeyConfig.Length < 3)
            {
                BusinessManager.SellBuyOnekeyConfig = "0|1|2|3|4";
                Config.SetSellBuyOneKeyConfig(BusinessManager.SellBuyOnekeyConfig);
                Control.guiManager.OpenGUI(new SellBuyOneKeyGUI());
            }
            else
            {
                SellBuyOneKeyQuestion ok = new SellBuyOneKeyQuestion();
                string info = "是否按保存配置一键提炼背包中的装备？\n\n提炼可获得黄金和凝晶\n\n<color=red>（已强化、镶嵌或比当前佩戴更好的装备均不会被提炼）</color>";
                QuestionGUI questionGUI = new QuestionGUI(info, null, "提炼", "重新配置", ok, null);
                Control.guiManager.OpenGUI(questionGUI);
            }

        }
            //一键放入
        else if (eventType == 1005)
        {
            // Moves items from the basket package into the main package in one call to the package
            // manager.
            Control.packageManager.MoveStorePropsToPackageOneKey(true);
        }
            //商城
        else if (eventType == 1006)
        {
            // All windows are closed before the shop opens.
            Control.guiManager.CloseAllGUI();
            Control.guiManager.OpenGUI(new StoreBusinessGUI(false));
        }
    }

    /// <summary>
    /// 界面设置是否有焦点，并且设置界面的按钮的状态
    /// </summary>
    /// <param name="ok"></param>
    public void SetFoucs(bool ok)
    {
        this.gdata.isFocus = ok;
        // Focus is passed on to both drag handlers so that they stop responding along with the
        // window.
        if (handlePackageDrag != null)
        { handlePackageDrag.SetFoucs(ok); }
        if (handleStorePackageDrag != null)
        { handleStorePackageDrag.SetFoucs(ok); }
    }


    /// <summary>
    /// 获取关联的GUI
    /// </summary>
    public IGUI GetRelationGUI
    { get { return RelationGUI; } }

    /// <summary>
    /// 设置关联GUI
    /// </summary>
    /// <param name="relation"></param>
    public void SetRelationGUI(IGUI relation)
    {
        // A null argument leaves the current link unchanged. Otherwise the linked window's ID is
        // stored and passed on to any handler that exists.
        if (relation == null)
        { return; }
        this.RelationGUI = relation;
        this.RelationGUIID = relation.GetGUIData().id;
        if (handlePackageDrag != null)
        {
            handlePackageDrag.SetRelationGuiID(this.RelationGUIID);
        }
        if (handleStorePackageDrag != null)
        {
            handleStorePackageDrag.SetRelationGuiID(this.RelationGUIID);
        }

        // The warehouse button is disabled when the linked window is the warehouse or crystal
        // compose. The shop button is disabled only for crystal compose.
        if ((this.RelationGUIID == GUIDef.GUI_WareHouseGUI) || (this.RelationGUIID == GUIDef.GUI_CrystalComposeGUI))
        { isWareHouseBtEnable = false; }
        else { isWareHouseBtEnable = true; }

        if (this.RelationGUIID == GUIDef.GUI_CrystalComposeGUI)
        { isStoreBtEnable = false; }
        else { isStoreBtEnable = true; }
    }

    /// <summary>
    /// 设置是否在整理的限时时间内
    /// </summary>
    /// <param name="isIn"></param>
    public void SetIsInLimitTime(bool isIn)
    {
        this.isInLimitTime = isIn;
    }


    /// <summary>
    /// 初始化，显示哪个道具
    /// </summary>
    /// <param name="ipackage"></param>
    public void InitToShow(int ipackage, bool isShowCurPage)
    {
        // Package 1 uses the main handler, which is built once and then reused. Each call
        // re-applies the linked ID and the type filter, and isShowCurPage decides whether the
        // current page is kept.
        if (ipackage == 1)
        {
            //绘制道具
            if (handlePackageDrag == null)
            {
                handlePackageDrag = new HandlePackageDrag(this, true, true, false);
                handlePackageDrag.Init(PackageManager.iEnumPackage[1], this.rowcount, this.colcount, this.firstFrame,
                    this.firstNumRect, this.rowSpace, this.columSpace, this.leftBtnRect, this.pageNumRect, this.rightBtnRect, new Rect());
            }
            handlePackageDrag.SetRelationGuiID(this.RelationGUIID);
            handlePackageDrag.SetAllPropsIndex(lCurBigTypes, lCurSecondTypes, isShowCurPage);
        }
        else if (ipackage == 3)
        {
            if (handleStorePackageDrag == null)
            {
                handleStorePackageDrag = new HandlePackageDrag(this, false, false, false);
                handleStorePackageDrag.Init(PackageManager.iEnumPackage[3], this.rowcount, this.colcount, this.firstFrame,
                    this.firstNumRect, this.rowSpace, this.columSpace, this.leftBtnRect, this.pageNumRect, this.rightBtnRect, new Rect());
            }
            handleStorePackageDrag.SetRelationGuiID(this.RelationGUIID);
            handleStorePackageDrag.SetAllPropsIndex(lCurBigTypes, lCurSecondTypes, isShowCurPage);
            // If the basket holds items, the tab selector is enabled; if not, the view is forced
            // back to the main package tab.
            if (handleStorePackageDrag.IsHavePropsInBag())
            {
                this.isShowStorePackage = true;
            }
            else
            {
                selectGridPackage = 0;
            }
        }
    }
    /// <summary>
    /// 显示这些类型的道具
    /// </summary>
    public void ShowTypesProps(List<int> bigTypes, List<int[]> secondTypes)
    {
        // Refreshes only when the set of big types changes. Second types are not compared, so
        // changing only them has no effect.
        bool isNeedUp = false;
        int lBigCount = 0;
        int bigCount = 0;
        if (lCurBigTypes != null)
        { lBigCount = lCurBigTypes.Count; }
        if (bigTypes != null)
        { bigCount = bigTypes.Count; }

        if (lBigCount != bigCount)
        { isNeedUp = true; }

        if (!isNeedUp)
        {
            int isSameCount = 0;
            // Counts how many new types are already in the current list. For example, with current
            // {2,5}, new {5,2} matches 2 of 2 and nothing changes, while {2,7} matches 1, so a
            // refresh runs.
            for (int i = 0; bigTypes != null && i < bigTypes.Count; i++)
            {
                if (lCurBigTypes.Contains(bigTypes[i]))
                { isSameCount++; }
            }
            if (isSameCount != lBigCount)
            { isNeedUp = true; }
        }

        if (!isNeedUp) { return; }

        // The caller's lists are stored by reference, and only the main package handler is
        // refreshed, from its first page.
        lCurBigTypes = bigTypes;
        lCurSecondTypes = secondTypes;

        //绘制道具
        if (handlePackageDrag == null)
        {
            handlePackageDrag = new HandlePackageDrag(this, true, true, false);
            handlePackageDrag.Init(PackageManager.iEnumPackage[1], this.rowcount, this.colcount, this.firstFrame,
                this.firstNumRect, this.rowSpace, this.columSpace, this.leftBtnRect, this.pageNumRect, this.rightBtnRect, new Rect());
        }
        handlePackageDrag.SetRelationGuiID(this.RelationGUIID);
        handlePackageDrag.SetAllPropsIndex(lCurBigTypes, lCurSecondTypes, false);
    }

    /// <summary>
    /// 设置需要显示的道具类型，类型数据加载好后就会显示
    /// </summary>
    public void SetToBeShowTypes(List<int> bigTypes, List<int[]> secondTypes = null)
    {
        // The lists are only stored here; they take effect the next time Init or InitToShow
        // applies the filter.
        lCurBigTypes = bigTypes;
        lCurSecondTypes = secondTypes;
    }

    /// <summary>
    /// 设置显示哪个背包
    /// </summary>
    /// <param name="ipackage"></param>
    public void SetWitchPackageShow(int iPackage)
    {
        // Only 0 or 1 is accepted. Setting both fields keeps the tab selector from raising event
        // 1000 for this change.
        if (iPackage >= 0 && iPackage <= 1)
        {
            selectGridPackage = iPackage;
            storeGridPackage = iPackage;
        }
    }
}
