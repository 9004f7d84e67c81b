/*
 * Runs an NPC shop window in Unity's immediate-mode GUI with three tabs: buying from the NPC,
 * selling items from the player's package, and buying back earlier sales. Init loads styles and
 * textures, lays out a 3x3 grid of slot rects, and either reuses the NPC sell list cached in
 * BusinessManager or asks for a new one. Each frame Draw calls ShowWindow, which draws the
 * currency totals, page controls and the current tab's slots, and passes every click to GUIEvent
 * as a BusinessEvent code. Paging runs on the shared fields startIndex, endIndex, curPage and
 * maxPage, which HandleSelectionGridChange resets on each tab change. RemoveAndFlyString shows
 * floating text after a trade and blanks the traded slot. Close calls Free, which unloads textures
 * and re-arms the timer that later frees the cached NPC list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NPCBusinessGUI : IGUI
{
    #region 变量
    //GUI资源集合句柄
    private GUIResource guiRes;

    /// <summary>
    /// Window data for the GUI manager. It is null after Free, and Draw and Action check for that
    /// so a freed window does nothing.
    /// </summary>
    private GuiData gdata = null;

    //背包和充值按钮样式
    private GUIStyle packageBtnStyle;
    private GUIStyle rechargeStyle;

    //VIP等级的图片
    private Texture2D[] texVipLevel;

    //货币的图片
    private Texture2D[] texMoney;

    //该NPC出售的商品列表
    private List<Props> curBuyList = null;

    /// <summary>
    /// Package items offered for sale on the sell tab. UpdatePlayerSellList fills it, and it is set
    /// to null while a package refresh is pending.
    /// </summary>
    private List<Props> playerSellList = null;

    //分页变量
    private int curPage = 1;
    /// <summary>
    /// maxPage is at least 1. pageCount is the number of slots per page and sizes every Rect array,
    /// and perRowCount is the number of columns, so the grid is 3 columns by 3 rows.
    /// </summary>
    private int maxPage = 1;
    private int pageCount = 9;
    private int perRowCount = 3;

    /// <summary>
    /// Tab labels. showType is set straight from the grid index, so this order must match
    /// SHOW_NPC_SELL, SHOW_PLAYER_SELL and SHOW_GETBACK.
    /// </summary>
    private string[] selStrings = new string[] { "购买", "出售", "回购" };

    //SelectionGrid索引
    private int selectGridInt = 0;
    //记录之前的SelectionGrid索引，作用是当点击submitRookie或arrayRookie里物品时不变索引
    private int storeGridInt = 0;

    //显示类别
    private int showType = 0;
    /// <summary>
    /// Values compared against both showType and the SelectionGrid index.
    /// </summary>
    private int SHOW_NPC_SELL = 0;
    private int SHOW_PLAYER_SELL = 1;
    private int SHOW_GETBACK = 2;

    //在UI列表点击时取得物品在总List中所需要的索引值
    private int startIndex = 0;
    /// <summary>
    /// startIndex is inclusive and endIndex is exclusive, both indexing the whole list. A slot's
    /// position is i - startIndex. Example: on page 2 of 14 items, startIndex 9 and endIndex 14
    /// fill slots 0 to 4.
    /// </summary>
    private int endIndex = 9;
    /// <summary>
    /// Index of the clicked item in the whole list, not its slot position. GUIEvent and
    /// RemoveAndFlyString both read it.
    /// </summary>
    private int selectIndex = 0;

    //每一件物品显示模块的样式Rect列表
    private Rect[] rectNames;
    /// <summary>
    /// One Rect per slot for each element, built in Init by shifting a template rect from guiRes.
    /// </summary>
    private Rect[] rectLevels;
    private Rect[] rectVIPs;
    private Rect[] rectIcons;
    private Rect[] rectBGs;

    /// <summary>
    /// Price of the first currency: its icon, a text name used when no icon texture exists, and its
    /// value.
    /// </summary>
    private Rect[] rectFirstMoneyIcon;
    private Rect[] rectFirstMoneyName;
    private Rect[] rectFirstMoneyValue;

    /// <summary>
    /// Second price, used only for ticket costs on the buy tab.
    /// </summary>
    private Rect[] rectSecondMoneyIcon;
    private Rect[] rectSecondMoneyValue;

    /// <summary>
    /// Buy, sell or buy-back button of each slot.
    /// </summary>
    private Rect[] rectBtns;

    //随点击变化的选中框Rect
    private Rect rectSelect;

    //飞的字的Rect
    private Rect rectFly;

    //按钮名称闪动
    private bool isFlashing = false; //是否目前正在闪动
    /// <summary>
    /// The flash lasts fFlashTime seconds, split into phases of fFlashSpace each. Example: 0.75 /
    /// 0.15 gives five phases that alternate between the down and up textures.
    /// </summary>
    private float fFlashTime = 0.75f;
    private float fFlashSpace = 0.15f; //闪动间隔时间
    private float fStartFlashTime = 0.0f; //已经闪动了多长时间

    //点击事件类型
    private enum BusinessEvent
    {
        /// <summary>
        /// Values cast to int and passed to GUIEvent, which also stores them in
        /// guiManager.currentGUIStatusType.
        /// </summary>
        Close = 0,
        ChangeSelection = 1,
        PageDown = 2,
        PageUp = 3,
        ShopPropsDetail = 4,
        ShopBuyOne = 5,
        GetbackDetail = 6,
        GetbackOne = 7,
        PackageDetail = 8,
        PackageProps = 9,
        ToPackageButton = 10,
        Recharge = 11
    }
    
    #endregion


    #region 初始化
    /// <summary>
    /// Must run before Open or Draw, since it creates gdata and guiRes and every Rect array.
    /// </summary>
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_NPCBusinessGUI;
        guiRes = new GUIResource("NPCBusinessGUI");
        // The window's position and size come from the layout data loaded by GUIResource.
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        //背包按钮样式
        packageBtnStyle = new GUIStyle();
        // FlashTheBtnName swaps normal.background between the active (down) texture and onNormal,
        // which keeps the up texture so it can be restored.
        packageBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
        packageBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
        packageBtnStyle.onNormal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
        packageBtnStyle.font = CommonFont.commonFont;
        packageBtnStyle.fontSize = CommonFont.normalSize;
        packageBtnStyle.normal.textColor = CommonText.textColors[2];
        packageBtnStyle.active.textColor = CommonText.textColors[2];
        packageBtnStyle.alignment = TextAnchor.MiddleLeft;
        packageBtnStyle.wordWrap = true;

        //充值按钮样式
        rechargeStyle = new GUIStyle();
        rechargeStyle.normal.textColor = CommonText.textColors[2];
        rechargeStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn1_up", typeof(Texture2D));
        rechargeStyle.active.textColor = CommonText.textColors[2];
        rechargeStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
        rechargeStyle.alignment = TextAnchor.MiddleLeft;
        rechargeStyle.font = CommonFont.commonFont;
        rechargeStyle.fontSize = CommonFont.normalSize;

        //读取VIP等级的图片
        texVipLevel = new Texture2D[13];
        for (int i = 0; i < texVipLevel.Length; i++)
        {
            texVipLevel[i] = (Texture2D)Resources.Load("UI3/sys1_vip_vip" + i, typeof(Texture2D));
        }

        // These loads are paired with the calls passing false in Free.
        CommonTexture2.LoadRedCoverSquare(true);
        CommonTexture2.LoadPropsBGSquare(true);
        CommonTexture2.LoadPropsColorBGSquare(true);
        CommonTexture2.LoadSelectFrameSquare(true);

        //读取货币的图片
        texMoney = new Texture2D[7];
        texMoney[0] = null;
        texMoney[(int)E_MoneyType.YinZhi] = (Texture2D)Resources.Load("UI3/sys1_huobi_jintiao", typeof(Texture2D));
        texMoney[(int)E_MoneyType.YuanBao] = (Texture2D)Resources.Load("UI3/sys1_huobi_yuanbao", typeof(Texture2D));
        texMoney[(int)E_MoneyType.YinPiao] = (Texture2D)Resources.Load("UI3/sys1_huobi_lanzuan", typeof(Texture2D));
        texMoney[(int)E_MoneyType.TiLi] = (Texture2D)Resources.Load("UI3/sys1_xingxing_02", typeof(Texture2D));
        texMoney[(int)E_MoneyType.GongXian] = (Texture2D)Resources.Load("UI3/sys1_huobi_gongxian", typeof(Texture2D));
        texMoney[(int)E_MoneyType.ShengWang] = (Texture2D)Resources.Load("UI3/sys1_huobi_shengwang", typeof(Texture2D));

        //创建9套Rect列表
        rectNames = new Rect[pageCount];
        rectLevels = new Rect[pageCount];
        rectVIPs = new Rect[pageCount];
        rectIcons = new Rect[pageCount];
        rectBGs = new Rect[pageCount];
        rectFirstMoneyIcon = new Rect[pageCount];
        rectFirstMoneyName = new Rect[pageCount];
        rectFirstMoneyValue = new Rect[pageCount];
        rectSecondMoneyIcon = new Rect[pageCount];
        rectSecondMoneyValue = new Rect[pageCount];
        rectBtns = new Rect[pageCount];

        //设置9套Rect列表
        for (int i = 0; i < pageCount; i++)
        {
            // The column is i % 3 and the row is (i - i % 3) / 3 in integer division, scaled by
            // the cell size of rects[72]. Example: i = 5 gives column 2 and row 1, so the offset
            // is (2 * width, 1 * height).
            float x = i % perRowCount * guiRes.rects[72].width;
            float y = (i - i % perRowCount) / perRowCount * guiRes.rects[72].height;

            // Each slot rect is its template rect from guiRes moved by that slot's offset, keeping
            // the template's size.
            rectNames[i] = new Rect(guiRes.rects[90].x + x, guiRes.rects[90].y + y, guiRes.rects[90].width, guiRes.rects[90].height);
            rectLevels[i] = new Rect(guiRes.rects[92].x + x, guiRes.rects[92].y + y, guiRes.rects[92].width, guiRes.rects[92].height);
            rectVIPs[i] = new Rect(guiRes.rects[42].x + x, guiRes.rects[42].y + y, guiRes.rects[42].width, guiRes.rects[42].height);
            rectIcons[i] = new Rect(guiRes.rects[69].x + x, guiRes.rects[69].y + y, guiRes.rects[69].width, guiRes.rects[69].height);
            rectBGs[i] = new Rect(guiRes.rects[67].x + x, guiRes.rects[67].y + y, guiRes.rects[67].width, guiRes.rects[67].height);
            rectFirstMoneyIcon[i] = new Rect(guiRes.rects[70].x + x, guiRes.rects[70].y + y, guiRes.rects[70].width, guiRes.rects[70].height);
            rectFirstMoneyName[i] = new Rect(guiRes.rects[9].x + x, guiRes.rects[9].y + y, guiRes.rects[9].width, guiRes.rects[9].height);
            rectFirstMoneyValue[i] = new Rect(guiRes.rects[102].x + x, guiRes.rects[102].y + y, guiRes.rects[102].width, guiRes.rects[102].height);
            rectSecondMoneyIcon[i] = new Rect(guiRes.rects[71].x + x, guiRes.rects[71].y + y, guiRes.rects[71].width, guiRes.rects[71].height);
            rectSecondMoneyValue[i] = new Rect(guiRes.rects[103].x + x, guiRes.rects[103].y + y, guiRes.rects[103].width, guiRes.rects[103].height);
            rectBtns[i] = new Rect(guiRes.rects[88].x + x, guiRes.rects[88].y + y, guiRes.rects[88].width, guiRes.rects[88].height);
        }

        // The cached list is reused only when it belongs to the NPC now being talked to. The
        // pending free timer is removed first so the list is not released while it is shown.
        if (Control.npcManager.GetCurrentNPCID() == BusinessManager.CurSellNPCID && BusinessManager.NPCSellList != null)
        {
            if (BusinessManager.freeNPCSellListTimeEvent != null)
            {
                //如果释放列表的定时器还在，手动将其删除
                Control.eventTimerManager.Del(BusinessManager.freeNPCSellListTimeEvent);
            }
            SetNPCSellList();
        }
        else
        {
            //如果走近其他NPC，清空该NPC的商品列表
            if (BusinessManager.NPCSellList != null)
            {
                for (int i = 0; i < BusinessManager.NPCSellList.Count; i++)
                {
                    if (BusinessManager.NPCSellList[i].texPicture != null)
                    {
                        Resource.FreeIcon(BusinessManager.NPCSellList[i].strPictureName);
                        BusinessManager.NPCSellList[i].texPicture = null;
                    }
                }
                BusinessManager.NPCSellList.Clear();
                BusinessManager.NPCSellList = null;
                ClearNPCSellList();
            }

            //如果走近另一个新的商店时，手动释放定时器
            if (BusinessManager.freeNPCSellListTimeEvent != null)
            {
                // Removing the timer here stops it from running later against the new NPC's list.
                Control.eventTimerManager.Del(BusinessManager.freeNPCSellListTimeEvent);
            }

            // The buy tab stays empty (curBuyList is null) until SetNPCSellList is called again.
            Control.businessManager.RequestNPCSellList(true, Control.npcManager.GetCurrentNPCID(), null);
        }


        //读取官职数据
        if (OfficerManager.dicOfficerData == null || OfficerManager.dicOfficerData.Count <= 0)
        {
            Control.officerManager.LoadOfficerData(true);
        }
    }
    #endregion


    #region 释放
    /// <summary>
    /// Clearing gdata first makes Draw and Action return early from then on.
    /// </summary>
    private void Free()
    {
        gdata = null;

        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }

        showType = 0;
        selStrings = null;

        // FreeIcons releases item icons before the lists go, including icons on the shared
        // BusinessManager lists, since curBuyList refers to the same Props objects.
        FreeIcons();

        CommonTexture2.LoadRedCoverSquare(false);
        CommonTexture2.LoadPropsBGSquare(false);
        CommonTexture2.LoadPropsColorBGSquare(false);
        CommonTexture2.LoadSelectFrameSquare(false);

        if (texVipLevel != null)
        {
            for (int i = 0; i < texVipLevel.Length; i++)
            {
                Resources.UnloadAsset(texVipLevel[i]);
            }
        }

        for (int i = 0; i < texMoney.Length; i++)
        {
            if (texMoney[i] != null)
            {
                Resources.UnloadAsset(texMoney[i]);
            }
        }

        // This re-adds the timer removed in Init. The cached NPC list survives for a while after
        // closing, so reopening the same NPC can reuse it.
        Control.eventTimerManager.Add(BusinessManager.freeNPCSellListTimeEvent);

        // Each style texture was loaded separately in Init, so each one is unloaded here.
        Resources.UnloadAsset(packageBtnStyle.normal.background);
        Resources.UnloadAsset(packageBtnStyle.active.background);
        Resources.UnloadAsset(packageBtnStyle.onNormal.background);
        packageBtnStyle = null;

        Resources.UnloadAsset(rechargeStyle.normal.background);
        Resources.UnloadAsset(rechargeStyle.active.background);
        rechargeStyle = null;

        // Drops any floating text or icons still in flight.
        Graphics.FreeFlyIconAndString();
    }
    #endregion

    #region 开启和关闭
    /// <summary>
    /// Only makes the window visible; Init must already have created gdata.
    /// </summary>
    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        Free();
    }

    /// <summary>
    /// Per-frame update. It only advances the package button flash, and does nothing once Free has
    /// run.
    /// </summary>
    public void Action()
    {
        if(gdata != null)
        {
            FlashTheBtnName((int)E_GUI_Control.E_GUICONTROL_MODE_ACTIVATE);
        }
    }
    #endregion


    public void Draw()
    {
        if (gdata != null && gdata.isShow == true)
        {
            // ShowWindow is the window callback. BringWindowToFront runs every frame to keep this
            // window above the others.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty);
            GUI.BringWindowToFront(gdata.id);
        }
    }


    #region 公共函数
    void ShowWindow(int iWindowID)
    {
        // Drawing order sets layering: background, currency rows, buttons, slots, selection frame,
        // border, close button, tabs, focus mask, then floating text on top.
        Graphics.DrawUIGB((int)E_UIGB.E_UIGD_BACKGROUND_1);
        // Each currency row is an icon background (always the RectSilverIconBG image), a currency
        // icon, and a right-aligned value label.
        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectSilverIconBG], guiRes.images[(int)BusinessEnum.RectSilverIconBG]);
        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectSilverMoneyIcon], guiRes.images[(int)BusinessEnum.RectSilverMoneyIcon]);
        GUI.Label(guiRes.rects[(int)BusinessEnum.RectSilverValue], string.Empty + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);

        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectGoldIconBG], guiRes.images[(int)BusinessEnum.RectSilverIconBG]);
        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectGoldMoneyIcon], guiRes.images[(int)BusinessEnum.RectGoldMoneyIcon]);
        GUI.Label(guiRes.rects[(int)BusinessEnum.RectGoldValue], string.Empty + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2]);

        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectYinpiaoIconBG], guiRes.images[(int)BusinessEnum.RectSilverIconBG]);
        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectYinpiaoMoneyIcon], guiRes.images[(int)BusinessEnum.RectYinpiaoMoneyIcon]);
        GUI.Label(guiRes.rects[(int)BusinessEnum.RectYinpiaoValue], string.Empty + PlayerManager.player.iGold, CommonText.str18rightStyles[2]);

        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectEnergyIconBG], guiRes.images[(int)BusinessEnum.RectSilverIconBG]);
        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectEnergyMoneyIcon], guiRes.images[(int)BusinessEnum.RectEnergyMoneyIcon]);
        GUI.Label(guiRes.rects[(int)BusinessEnum.RectEnergyValue], string.Empty + PlayerManager.player.iAthleticsPoints, CommonText.str18rightStyles[2]);

        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectGongxianIconBG], guiRes.images[(int)BusinessEnum.RectSilverIconBG]);
        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectGongxianMoneyIcon], guiRes.images[(int)BusinessEnum.RectGongxianMoneyIcon]);
        GUI.Label(guiRes.rects[(int)BusinessEnum.RectGongxianValue], string.Empty + GuildManager.PlayerGuild.playerContribution, CommonText.str18rightStyles[2]);

        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectShengwangIconBG], guiRes.images[(int)BusinessEnum.RectSilverIconBG]);
        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectShengwangIcon], guiRes.images[(int)BusinessEnum.RectShengwangIcon]);
        GUI.Label(guiRes.rects[(int)BusinessEnum.RectShengwangValue], string.Empty + PlayerManager.player.iShengWang, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[(int)BusinessEnum.RectOfficeLevel], "官职等级：" + OfficerManager.iOFCLevel, CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectPackageBtnBG], guiRes.images[(int)BusinessEnum.RectPackageBtnBG]);
        if (GUI.Button(guiRes.rects[(int)BusinessEnum.RectPackageBtn], "　背包", packageBtnStyle))
        {
            GUIEvent((int)BusinessEvent.ToPackageButton);
            // The handler closes all GUIs, so the rest of this frame is skipped.
            return;
        }

        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectRechargeBtnBG], guiRes.images[(int)BusinessEnum.RectRechargeBtnBG]);
        if (GUI.Button(guiRes.rects[(int)BusinessEnum.RectRechargeBtn], "　充值", rechargeStyle))
        {
            GUIEvent((int)BusinessEvent.Recharge);
        }

        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectTopBG], guiRes.images[(int)BusinessEnum.RectSilverMoneyIcon]);


        //第几页的背景
        GUI.DrawTexture(guiRes.rects[(int)BusinessEnum.RectPageBG], guiRes.images[(int)BusinessEnum.RectPackageBtnBG]);
        // The left button sends PageDown, which goes to the previous page; the right button sends
        // PageUp, which goes to the next.
        if (GUI.Button(guiRes.rects[(int)BusinessEnum.RectPageDown], string.Empty, CommonStyle.leftPageButtonStyle2))
        {
            GUIEvent((int)BusinessEvent.PageDown);
        }
        GUI.Label(guiRes.rects[(int)BusinessEnum.RectPageCur], curPage + "/" + maxPage, CommonText.str18middleStyles[0]);
        if (GUI.Button(guiRes.rects[(int)BusinessEnum.RectPageUp], string.Empty, CommonStyle.rightPageButtonStyle2))
        {
            GUIEvent((int)BusinessEvent.PageUp);
        }

        //绘制背景
        for (int i = 0; i < pageCount; i++)
        {
            GUI.DrawTexture(rectBGs[i], guiRes.images[67]);
        }

        //绘制该NPC出售物品的信息
        if (showType == SHOW_NPC_SELL || showType == SHOW_GETBACK)
        {
            ShowNPCSellList();
        }
        else if (showType == SHOW_PLAYER_SELL)
        {
            ShowPlayerSellList();
        }

        //绘制选中框
        GUI.DrawTexture(rectSelect, CommonTexture2.SelectFrameSquare);

        Graphics.DrawUIGBElement((int)E_UIGB.E_UIGD_BACKGROUND_1, gdata.width, gdata.height);

        if (GUI.Button(guiRes.rects[(int)BusinessEnum.RectClose], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)BusinessEvent.Close);
            return;
        }

        // SelectionGrid returns the tab the user clicked. storeGridInt holds the tab in effect.
        // When focus or input is off, the grid is reset so the tab cannot change without running
        // the event.
        selectGridInt = GUI.SelectionGrid(guiRes.rects[(int)BusinessEnum.RectTopBGSelect], selectGridInt, selStrings, 3, CommonStyle.selectionGridStyle2);
        if (selectGridInt != storeGridInt)
        {
            if (IsToogleBtnEnable() == true)
            {
                GUIEvent((int)BusinessEvent.ChangeSelection);
            }
            else
            {
                selectGridInt = storeGridInt;
            }
        }

        // A full-screen alpha overlay is drawn while this window is unfocused and the manager's
        // mask flag is set.
        if (gdata != null && !gdata.isFocus && Control.guiManager.maskFlag == true)
        {
            FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height), -1);
        }

        Graphics.DrawFlyString();
    }

    /// <summary>
    /// 绘制该NPC出售商品列表的内容
    /// </summary>
    private void ShowNPCSellList()
    {
        // The list is null until the NPC list arrives or after Free, and nothing is drawn then.
        if (curBuyList == null)
        {
            return;
        }

        for (int i = startIndex; i < endIndex; i++)
        {
            int index = i - startIndex;

            //如果道具名称是-1,说明NPC出售物品并没有9个，此时不应该绘制
            if (curBuyList[i].iPropsId == -1)
            {
                continue;
            }

            if(curBuyList[i].iCurStrengthen > 0)
            {
                // The strengthen level is appended only when it is above zero. The label style is
                // picked by quality, indexing the style array directly.
                GUI.Label(rectNames[index], curBuyList[i].strName + " + " + curBuyList[i].iCurStrengthen, CommonText.str18leftStyles[curBuyList[i].iQuality]);
            }
            else
            {
                GUI.Label(rectNames[index], curBuyList[i].strName, CommonText.str18leftStyles[curBuyList[i].iQuality]);
            }

            //物品需要等级
            if (curBuyList[i].iLevel > PlayerManager.player.iLevel)
            {
                GUI.Label(rectLevels[index], "Lv." + curBuyList[i].iLevel, CommonText.str18leftStyles[9]);
            }
            else
            {
                GUI.Label(rectLevels[index], "Lv." + curBuyList[i].iLevel, CommonText.str18leftStyles[2]);
            }

            //绘制物品图标背景
            GUI.DrawTexture(rectIcons[index], CommonTexture2.PropsBGSquare);


            //绘制物品图片
            if (curBuyList[i].texPicture == null)
            {
                curBuyList[i].texPicture = Resource.GetIcon(curBuyList[i].strPictureName, 1, 1, false, false);
            }
            else
            {
                GUI.DrawTexture(rectIcons[index], curBuyList[i].texPicture);
            }

            // Qualities 1 to 4 get a static color frame and 5 to 7 a flashing one. Quality 0 or
            // above 7 gets no frame.
            if (curBuyList[i].iQuality > 0 && curBuyList[i].iQuality <= 7)
            {
                if (curBuyList[i].iQuality < 5)
                {
                    GUI.DrawTexture(rectIcons[index], CommonTexture2.PropsColorBGSquare[curBuyList[i].iQuality]);
                }
                else
                {
                    Graphics.DrawFlashTexture(rectIcons[index], CommonTexture2.PropsColorBGSquare[curBuyList[i].iQuality]);
                }
            }

            // A red cover marks an item whose isCanBeUse is false.
            if (!curBuyList[i].isCanBeUse)
            {
                GUI.DrawTexture(rectIcons[index], CommonTexture2.RedCoverSquare);
            }

            //将物品VIP等级的需求绘制到道具图标左上角
            if (showType == SHOW_NPC_SELL && curBuyList[i].BizAttr.iNeedVipLevel > 0 && curBuyList[i].BizAttr.iNeedVipLevel < texVipLevel.Length && texVipLevel[curBuyList[i].BizAttr.iNeedVipLevel] != null)
            {
                GUI.DrawTexture(rectVIPs[index], texVipLevel[curBuyList[i].BizAttr.iNeedVipLevel]);
            }


            //第一种货币的图片及价值
            if (curBuyList[i].BizAttr.iMoneyType > 0 && curBuyList[i].BizAttr.iMoneyType < texMoney.Length)
            {
                if (texMoney[curBuyList[i].BizAttr.iMoneyType] != null)
                {
                    GUI.DrawTexture(rectFirstMoneyIcon[index], texMoney[curBuyList[i].BizAttr.iMoneyType]);
                }
                else
                {
                    GUI.Label(rectFirstMoneyName[index], PackageManager.strEnumMoney[curBuyList[i].BizAttr.iMoneyType], CommonText.str16middleStyles[0]);
                }

                // The price uses style 2 when IfMoneyEnough says the player can pay, and style 9
                // otherwise.
                if (IfMoneyEnough(curBuyList[i].BizAttr.iMoneyType, curBuyList[i].BizAttr.iBuyPrice))
                {
                    GUI.Label(rectFirstMoneyValue[index], string.Empty + curBuyList[i].BizAttr.iBuyPrice, CommonText.str18leftStyles[2]);
                }
                else
                {
                    GUI.Label(rectFirstMoneyValue[index], string.Empty + curBuyList[i].BizAttr.iBuyPrice, CommonText.str18leftStyles[9]);
                }
            }

            //如果商店出售的物品需要用到点券，并且点券ID不是-1，绘制点券的图标和价格
            if (showType == SHOW_NPC_SELL && curBuyList[i].BizAttr.iTicketID > 0)
            {
                // The ticket icon is loaded once and cached on BizAttr. The price is still drawn
                // if loading fails.
                if (curBuyList[i].BizAttr.texTicketIcon == null)
                {
                    curBuyList[i].BizAttr.texTicketIcon = Resource.GetIcon(curBuyList[i].BizAttr.strTicketIcon, 1, 1, false, false);
                }

                if (curBuyList[i].BizAttr.texTicketIcon != null)
                {
                    GUI.DrawTexture(rectSecondMoneyIcon[index], curBuyList[i].BizAttr.texTicketIcon);
                }
                GUI.Label(rectSecondMoneyValue[index], string.Empty + curBuyList[i].BizAttr.iTicketPrice, CommonText.str18leftStyles[2]);
            }

            if (showType == SHOW_NPC_SELL)
            {
                // A transparent button over the icon selects the item. It moves the selection
                // frame and sets rectFly, three icons wide at the icon's position, where
                // RemoveAndFlyString will show its floating text.
                if (GUI.Button(rectIcons[index], string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    selectIndex = i;
                    rectSelect = rectIcons[index];
                    rectFly = new Rect(rectIcons[index].x, rectIcons[index].y, rectIcons[index].width * 3, rectIcons[index].height);
                    GUIEvent((int)BusinessEvent.ShopPropsDetail);
                }

                // Below the required officer level, a label replaces the buy button, so no
                // purchase can start from this slot.
                if (OfficerManager.iOFCLevel < curBuyList[i].BizAttr.iNeedOfficerLevel)
                {
                    GUI.Label(rectBtns[index], "需求官职\n等级：" + curBuyList[i].BizAttr.iNeedOfficerLevel, CommonText.str14middleStyles[9]);
                }
                else
                {
                    // The button shows iPerNum, the number of items one purchase gives.
                    if (GUI.Button(rectBtns[index], "购买 x" + curBuyList[i].BizAttr.iPerNum, CommonStyle.buttonGreenStyle2))
                    {
                        selectIndex = i;
                        rectFly = new Rect(rectIcons[index].x, rectIcons[index].y, rectIcons[index].width * 3, rectIcons[index].height);
                        GUIEvent((int)BusinessEvent.ShopBuyOne);
                    }
                }
            }
            else if (showType == SHOW_GETBACK)
            {
                // The buy-back tab offers a detail menu on the icon and a direct buy-back button
                // per slot.
                if (GUI.Button(rectIcons[index], string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    selectIndex = i;
                    rectSelect = rectIcons[index];
                    rectFly = new Rect(rectIcons[index].x, rectIcons[index].y, rectIcons[index].width * 3, rectIcons[index].height);
                    GUIEvent((int)BusinessEvent.GetbackDetail);
                }
                if (GUI.Button(rectBtns[index], "回购 x" + curBuyList[i].BizAttr.iPerNum, CommonStyle.buttonGreenStyle2))
                {
                    selectIndex = i;
                    rectFly = new Rect(rectIcons[index].x, rectIcons[index].y, rectIcons[index].width * 3, rectIcons[index].height);
                    GUIEvent((int)BusinessEvent.GetbackOne);
                }
            }
        }
    }

    /// <summary>
    /// 绘制玩家商店出售物品栏的内容
    /// </summary>
    private void ShowPlayerSellList()
    {
        // Same layout as the buy tab, without the VIP badge or ticket price.
        if (playerSellList == null)
        {
            return;
        }

        for (int i = startIndex; i < endIndex; i++)
        {
            int index = i - startIndex;

            //如果道具名称是-1,说明NPC出售物品并没有9个，此时不应该绘制
            if (playerSellList[i].iPropsId == -1)
            {
                continue;
            }

            if (playerSellList[i].iCurStrengthen > 0)
            {
                GUI.Label(rectNames[index], playerSellList[i].strName + " + " + playerSellList[i].iCurStrengthen, CommonText.str18leftStyles[playerSellList[i].iQuality]);
            }
            else
            {
                GUI.Label(rectNames[index], playerSellList[i].strName, CommonText.str18leftStyles[playerSellList[i].iQuality]);
            }

            //物品需要等级
            if (playerSellList[i].iLevel > PlayerManager.player.iLevel)
            {
                GUI.Label(rectLevels[index], "Lv." + playerSellList[i].iLevel, CommonText.str18leftStyles[9]);
            }
            else
            {
                GUI.Label(rectLevels[index], "Lv." + playerSellList[i].iLevel, CommonText.str18leftStyles[2]);
            }

            //绘制物品图标背景
            GUI.DrawTexture(rectIcons[index], CommonTexture2.PropsBGSquare);

            //绘制物品图片
            if (playerSellList[i].texPicture == null)
            {
                playerSellList[i].texPicture = Resource.GetIcon(playerSellList[i].strPictureName, 1, 1, false, false);
            }
            else
            {
                GUI.DrawTexture(rectIcons[index], playerSellList[i].texPicture);
            }

            if (playerSellList[i].iQuality > 0 && playerSellList[i].iQuality <= 7)
            {
                if (playerSellList[i].iQuality < 5)
                {
                    GUI.DrawTexture(rectIcons[index], CommonTexture2.PropsColorBGSquare[playerSellList[i].iQuality]);
                }
                else
                {
                    Graphics.DrawFlashTexture(rectIcons[index], CommonTexture2.PropsColorBGSquare[playerSellList[i].iQuality]);
                }
            }

            if (!playerSellList[i].isCanBeUse)
            {
                GUI.DrawTexture(rectIcons[index], CommonTexture2.RedCoverSquare);
            }

            //第一种货币的图片及价值
            //从玩家商店卖出，获得同名金钱
            if (texMoney[(int)E_MoneyType.YinZhi] != null)
            {
                GUI.DrawTexture(rectFirstMoneyIcon[index], texMoney[(int)E_MoneyType.YinZhi]);
            }
            GUI.Label(rectFirstMoneyValue[index], string.Empty + playerSellList[i].iSellTotalGold, CommonText.str18leftStyles[2]);

            if (GUI.Button(rectIcons[index], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                selectIndex = i;
                rectSelect = rectIcons[index];
                rectFly = new Rect(rectIcons[index].x, rectIcons[index].y, rectIcons[index].width * 3, rectIcons[index].height);
                GUIEvent((int)BusinessEvent.PackageDetail);
            }
            // The button shows iCurStack, the full stack this sale covers.
            if (GUI.Button(rectBtns[index], "出售 x" + playerSellList[i].iCurStack, CommonStyle.buttonGreenStyle2))
            {
                selectIndex = i;
                rectFly = new Rect(rectIcons[index].x, rectIcons[index].y, rectIcons[index].width * 3, rectIcons[index].height);
                GUIEvent((int)BusinessEvent.PackageProps);
            }
        }
    }

    /// <summary>
    /// Returns 0 for every call.
    /// </summary>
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
    /// 点击GUI处理方法
    /// </summary>
    /// <param name="eventType"></param>
    public void GUIEvent(int eventType)
    {
        // The status type is recorded before the focus check, so it is set even when the click is
        // then ignored.
        Control.guiManager.currentGUIStatusType = eventType;

        // Clicks are ignored while the window is unfocused or input is disabled.
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        Control.guiManager.CloseGUI(GUIDef.GUI_TipsGuildGUI);

        if (eventType == (int)BusinessEvent.Close)
        {
            Control.guiManager.CloseAllGUI();
        }
        else if (eventType == (int)BusinessEvent.ChangeSelection)
        {
            // Reloads the list for the new tab and resets paging. Floating text from the old tab
            // is cleared.
            HandleSelectionGridChange(selectGridInt);
            rectSelect = new Rect(0, 0, 0, 0);

            Graphics.FreeFlyIconAndString();
        }
        else if (eventType == (int)BusinessEvent.PageDown)
        {
            HandleChangePage(0);
            rectSelect = new Rect(0, 0, 0, 0);
        }
        else if (eventType == (int)BusinessEvent.PageUp)
        {
            HandleChangePage(1);
            rectSelect = new Rect(0, 0, 0, 0);
        }
        else if (eventType == (int)BusinessEvent.ShopPropsDetail)
        {
            // SelectProps is set before opening the detail view. This view is built from iPropsId,
            // while the buy-back and sell views use the item's id.
            Control.packageManager.SelectProps = curBuyList[selectIndex];
            PropsInfoGUI propsInfoGUI = new PropsInfoGUI(curBuyList[selectIndex].iPropsId, true);
            GameMenuGUI gameMenuGUI = new GameMenuGUI(propsInfoGUI, 0, 0);
            Control.guiManager.OpenGUI(gameMenuGUI);
        }
        else if (eventType == (int)BusinessEvent.ShopBuyOne)
        {
            Control.packageManager.SelectProps = curBuyList[selectIndex];
            // Items that cannot stack (max stack 1 or less) are bought one at a time. Stackable
            // items go through HandleBuyMultiple instead.
            if (Control.packageManager.SelectProps.iMaxStack <= 1)
            {
                Control.businessManager.HandleBuyFromNPCAndStore(0, 1, false);
            }
            else
            {
                Control.businessManager.HandleBuyMultiple(0, Control.packageManager.SelectProps);
            }

            rectSelect = new Rect(0, 0, 0, 0);
        }
        else if (eventType == (int)BusinessEvent.GetbackDetail)
        {
            // Opens the item detail with a buy-back / cancel menu; cancel is mapped to 0.
            Control.packageManager.SelectProps = curBuyList[selectIndex];
            string[] strEvents = new string[] { "回购", "取消" };
            int[] iEvents = new int[] { (int)GameMenuItem.MENUITEM_BUY_BACK, (int)0 };
            PropsInfoGUI propsInfoGUI = new PropsInfoGUI(curBuyList[selectIndex].id, -1, false);
            GameMenuGUI gameMenuGUI = new GameMenuGUI(propsInfoGUI, 0, 0, strEvents, iEvents);
            Control.guiManager.OpenGUI(gameMenuGUI);
        }
        else if (eventType == (int)BusinessEvent.GetbackOne)
        {
            Control.packageManager.SelectProps = curBuyList[selectIndex];
            // The same purchase handler as a shop buy, called with a count of 1 and the flag set
            // to true.
            Control.businessManager.HandleBuyFromNPCAndStore(0, 1, true);
            rectSelect = new Rect(0, 0, 0, 0);
        }
        else if (eventType == (int)BusinessEvent.PackageDetail)
        {
            Control.packageManager.SelectProps = playerSellList[selectIndex];
            string[] strEvents = new string[] { "出售", "取消" };
            int[] iEvents = new int[] { (int)GameMenuItem.MENUITEM_SOLD_TO_NPC, (int)0 };

            PropsInfoGUI propsInfoGUI;
            // Items flagged isNeedUpdate are looked up again by id; otherwise the Props already in
            // the list is shown.
            if (playerSellList[selectIndex].isNeedUpdate)
            {
                propsInfoGUI = new PropsInfoGUI(playerSellList[selectIndex].id, -1, false);
            }
            else
            {
                propsInfoGUI = new PropsInfoGUI(playerSellList[selectIndex], false);
            }

            GameMenuGUI gameMenuGUI = new GameMenuGUI(propsInfoGUI, 0, 0, strEvents, iEvents);
            Control.guiManager.OpenGUI(gameMenuGUI);
        }
        else if (eventType == (int)BusinessEvent.PackageProps)
        {
            Control.packageManager.SelectProps = playerSellList[selectIndex];
            // HandleSoldToNPC reads the item from SelectProps, so SelectProps must be set first.
            Control.businessManager.HandleSoldToNPC();
            rectSelect = new Rect(0, 0, 0, 0);
        }
        else if (eventType == (int)BusinessEvent.ToPackageButton)
        {
            // Every GUI, this shop included, is closed before the equipment and package screen
            // opens.
            Control.guiManager.CloseAllGUI();

            PlayerEquipGUI playerEquipGUI = new PlayerEquipGUI();
            PackageGUI packgageGUI = new PackageGUI(true);
            FullScreenGUI fullScreenGUI = new FullScreenGUI(playerEquipGUI, packgageGUI);
            Control.guiManager.OpenGUI(fullScreenGUI);

            rectSelect = new Rect(0, 0, 0, 0);
        }
        else if (eventType == (int)BusinessEvent.Recharge)
        {
            Control.playerManager.HandleRecharge();
            rectSelect = new Rect(0, 0, 0, 0);
        } 
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    /// <summary>
    /// 当收到服务器发来的NPC出售物品包或者一定时间之后，重新刷新
    /// </summary>
    public void SetNPCSellList()
    {
        HandleSelectionGridChange(selectGridInt);
    }

    /// <summary>
    /// Only drops the reference. Any icons must be freed before this call, as Init does.
    /// </summary>
    public void ClearNPCSellList()
    {
        curBuyList = null;
    }

    /// <summary>
    /// type 0 goes back one page and type 1 goes forward; other values do nothing.
    /// </summary>
    private void HandleChangePage(int type)
    {
        //向前翻页
        if (type == 0)
        {
            if (curPage == 1)
            {
                return;
            }
            curPage--;
            startIndex -= pageCount;
            // Earlier pages are always full, so going back sets a full range. Example: going from
            // page 2 to page 1 gives start 0 and end 9.
            endIndex = startIndex + pageCount;

        }
        //向后翻页
        else if (type == 1)
        {
            if (curPage >= maxPage)
            {
                return;
            }

            curPage++;
            // Going forward clamps the end to the list length. Example with 14 items: start goes
            // from 0 to 9, and end would be 18, so it becomes 14.
            startIndex += pageCount;

            if (showType == SHOW_NPC_SELL || showType == SHOW_GETBACK)
            {
                if (endIndex + pageCount > curBuyList.Count)
                {
                    endIndex = curBuyList.Count;
                }
                else
                {
                    endIndex += pageCount;
                }
            }
            else if (showType == SHOW_PLAYER_SELL)
            {
                if (endIndex + pageCount > playerSellList.Count)
                {
                    endIndex = playerSellList.Count;
                }
                else
                {
                    endIndex += pageCount;
                }
            }
        }
    }


    /// <summary>
    /// The page, the range and the icons are reset before the lists are swapped, so no texture from
    /// the old tab stays loaded. showType follows the grid index, while the list is chosen by type.
    /// SetNPCSellList passes the selected tab, so that tab is refreshed with the new lists.
    /// </summary>
    private void HandleSelectionGridChange(int type)
    {
        //重置所有设置
        curPage = 1;
        maxPage = 1;
        startIndex = 0;
        endIndex = 0;
        // showType and storeGridInt follow the grid, so a tab rejected by IsToogleBtnEnable never
        // reaches here.
        showType = selectGridInt;
        storeGridInt = selectGridInt;

        FreeIcons();

        //获取信息列表
        if (type == SHOW_NPC_SELL)
        {
            curBuyList = BusinessManager.NPCSellList;
        }
        else if (type == SHOW_GETBACK)
        {
            curBuyList = BusinessManager.NPCGetBackList;
        }
        else if (type == SHOW_PLAYER_SELL)
        {
            // When the package is stale, the sell tab stays empty at 1/1 until
            // UpdatePlayerSellList runs again.
            if (PackageManager.isNeedUpdatePackage)
            {
                playerSellList = null;
                //更新包裹
                Control.packageManager.UpdatePackageData(true, PackageManager.iEnumPackage[1], null);
            }
            else
            {
                UpdatePlayerSellList();
            }
        }

        if (type == SHOW_NPC_SELL || type == SHOW_GETBACK)
        {
            if (curBuyList == null)
            {
                return;
            }

            //设置页数
            maxPage = (int)Mathf.Ceil((float)curBuyList.Count / (float)pageCount);
            if (maxPage == 0)
            {
                maxPage = 1;
            }

            //判断初始化时该页显示的个数
            if (pageCount > curBuyList.Count)
            {
                endIndex = curBuyList.Count;
            }
            else
            {
                endIndex = pageCount;
            }
        }
    }

    /// <summary>
    /// 取得玩家商店中所需要的信息，并初始化相应的数据
    /// </summary>
    public void UpdatePlayerSellList()
    {
        // The list is stored on BusinessManager and also kept here, so both refer to the same
        // Props objects.
        BusinessManager.PlayerSellList = Control.packageManager.GetSellPropsList();
        playerSellList = BusinessManager.PlayerSellList;
        if (playerSellList != null)
        {
            for (int i = 0; i < playerSellList.Count; i++)
            {
                //totalGold不是用策划写在Excel表格中的值，而是物品的金钱数乘以物品剩余数
                int totalGold = (int)Mathf.Ceil(playerSellList[i].iGold * playerSellList[i].iCurStack);
                playerSellList[i].iSellTotalGold = totalGold;
            }
        }

        // Paging is set the same way as for the NPC tabs: at least one page, and a first page of
        // at most pageCount items.
        maxPage = (int)Mathf.Ceil((float)playerSellList.Count / (float)pageCount);
        if (maxPage == 0)
        {
            maxPage = 1;
        }

        //判断初始化时该页显示的个数
        if (pageCount > playerSellList.Count)
        {
            endIndex = playerSellList.Count;
        }
        else
        {
            endIndex = pageCount;
        }
    }

    /// <summary>
    /// 购买或出售的物品成功之后，移除该物品，并飘出获得金钱的飘字提示框
    /// </summary>
    public void RemoveAndFlyString(int type, int iFenShu = 1)
    {
        //购买物品
        if (type == 1)
        {
            string str0 = Utils.ColorToHex(CommonText.textColors[10]);
            string str1 = Utils.ColorToHex(CommonText.textColors[curBuyList[selectIndex].iQuality]);
            string str2 = curBuyList[selectIndex].strName;
            int num = curBuyList[selectIndex].BizAttr.iPerNum * iFenShu;
            Graphics.AddStringReadyToFly("<color=" + str0 + ">获得<color=" + str1 + ">【" + str2 + "】</color> x" + num + "</color>", null, rectFly, 2f, 30, CommonText.str18leftStyles[2]);

            // Starts the package button flash, which Action then advances each frame.
            FlashTheBtnName((int)E_GUI_Control.E_GUICONTROL_MODE_BEGIN_TIMER);
        }
        //出售物品
        else if (type == 2)
        {
            // type 2 is a sale: shows the gold earned, frees the icon, and replaces the entry with
            // a new Props so the other slots keep their positions.
            Graphics.AddStringReadyToFly("获得黄金：" + playerSellList[selectIndex].iSellTotalGold, gdata, rectFly, 2.0f, 30, CommonText.str18leftStyles[7]);

            if (playerSellList[selectIndex].texPicture != null)
            {
                Resource.FreeIcon(playerSellList[selectIndex].strPictureName);
                playerSellList[selectIndex].texPicture = null;
            }

            playerSellList[selectIndex] = new Props();
        }
        //回购物品
        else if (type == 3)
        {
            // type 3 is a buy-back: the same message as a purchase, and the entry is then removed
            // the way a sale removes it.
            string str0 = Utils.ColorToHex(CommonText.textColors[10]);
            string str1 = Utils.ColorToHex(CommonText.textColors[curBuyList[selectIndex].iQuality]);
            string str2 = curBuyList[selectIndex].strName;
            int num = curBuyList[selectIndex].BizAttr.iPerNum * iFenShu;

            Graphics.AddStringReadyToFly("<color=" + str0 + ">获得<color=" + str1 + ">【" + str2 + "】</color> x" + num + "</color>", null, rectFly, 2f, 30, CommonText.str18leftStyles[2]);

            if (curBuyList[selectIndex].texPicture != null)
            {
                Resource.FreeIcon(curBuyList[selectIndex].strPictureName);
                curBuyList[selectIndex].texPicture = null;
            }

            curBuyList[selectIndex] = new Props();

            FlashTheBtnName((int)E_GUI_Control.E_GUICONTROL_MODE_BEGIN_TIMER);
        }
        //修改值失败
        else if (type == 4)
        {
            if (curBuyList[selectIndex].texPicture != null)
            {
                Resource.FreeIcon(curBuyList[selectIndex].strPictureName);
                curBuyList[selectIndex].texPicture = null;
            }

            curBuyList[selectIndex] = new Props();
        }
        else if (type == 5)
        {
            if (playerSellList[selectIndex].texPicture != null)
            {
                Resource.FreeIcon(playerSellList[selectIndex].strPictureName);
                playerSellList[selectIndex].texPicture = null;
            }

            playerSellList[selectIndex] = new Props();
        }
    }

    /// <summary>
    /// 按钮名称闪动
    /// </summary>
    private void FlashTheBtnName(int iFlag)
    {
        // BEGIN_TIMER restarts the flash from zero. ACTIVATE, called every frame by Action,
        // advances it by Time.deltaTime.
        if (iFlag == (int)E_GUI_Control.E_GUICONTROL_MODE_BEGIN_TIMER)
        {
            isFlashing = true;
            fStartFlashTime = 0.0f;
        }
        else if (iFlag == (int)E_GUI_Control.E_GUICONTROL_MODE_ACTIVATE)
        {
            if (isFlashing == true)
            {
                // Once the total time is reached, the flash ends on the up texture. Because of
                // this stop, the modulo below never wraps.
                if (fStartFlashTime >= fFlashTime)
                {
                    isFlashing = false;
                    fStartFlashTime = 0.0f;
                    packageBtnStyle.normal.background = packageBtnStyle.onNormal.background;
                }
                else
                {
                    fStartFlashTime += Time.deltaTime;

                    // Phases of 0.15 s alternate, starting with the down texture: 0 to 0.15 down,
                    // then up, down, up, and 0.6 to 0.75 down. Example: 0.35 s elapsed falls in
                    // the third phase and shows the down texture.
                    if ((fStartFlashTime % fFlashTime) < fFlashSpace)
                    {
                        packageBtnStyle.normal.background = packageBtnStyle.active.background;
                    }
                    else if ((fStartFlashTime % fFlashTime) >= fFlashSpace && (fStartFlashTime % fFlashTime) < 2.0f * fFlashSpace)
                    {
                        packageBtnStyle.normal.background = packageBtnStyle.onNormal.background;
                    }
                    else if ((fStartFlashTime % fFlashTime) >= 2.0f * fFlashSpace && (fStartFlashTime % fFlashTime) < 3.0f * fFlashSpace)
                    {
                        packageBtnStyle.normal.background = packageBtnStyle.active.background;
                    }
                    else  if ((fStartFlashTime % fFlashTime) >= 3.0f * fFlashSpace && (fStartFlashTime % fFlashTime) < 4.0f * fFlashSpace)
                    {
                        packageBtnStyle.normal.background = packageBtnStyle.onNormal.background;
                    }
                    else if ((fStartFlashTime % fFlashTime) >= 4.0f * fFlashSpace && (fStartFlashTime % fFlashTime) < 5.0f * fFlashSpace)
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
    }

    /// <summary>
    /// 释放所有物品的物品图片
    /// </summary>
    private void FreeIcons()
    {
        // Icons are freed by name and texPicture is cleared, so a list kept elsewhere reloads its
        // icons lazily the next time it is drawn.
        if (curBuyList != null)
        {
            for (int i = 0; i < curBuyList.Count; i++)
            {
                if (curBuyList[i].texPicture != null)
                {
                    Resource.FreeIcon(curBuyList[i].strPictureName);
                    curBuyList[i].texPicture = null;
                }
            }
            curBuyList = null;
        }

        if (playerSellList != null)
        {
            for (int i = 0; i < playerSellList.Count; i++)
            {
                if (playerSellList[i].texPicture != null)
                {
                    Resource.FreeIcon(playerSellList[i].strPictureName);
                    playerSellList[i].texPicture = null;
                }
            }
            playerSellList = null;
        }
    }

    /// <summary>
    /// 当前按钮是否可用
    /// </summary>
    /// <returns></returns>
    private bool IsToogleBtnEnable()
    {
        //如果GUI激活可用并且鼠标可用
        if (gdata.isFocus && Control.inputManager.GetState())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断货币是否足够
    /// </summary>
    /// <param name="iMoneyType">货币类型</param>
    /// <param name="iPrice">所需货币数量</param>
    /// <returns>货币足够返回true，不够返回false</returns>
    private bool IfMoneyEnough(int iMoneyType, int iPrice)
    {
        // Each money type is compared against its own player balance. Any type not listed returns
        // false.
        switch (iMoneyType)
        {
            case (int)E_MoneyType.YinZhi:
                if (iPrice > PlayerManager.player.iGold)
                {
                    return false;
                }
                return true;
            case (int)E_MoneyType.YuanBao:
                if (iPrice > PlayerManager.player.iIngot)
                {
                    return false;
                }
                return true;
            case (int)E_MoneyType.YinPiao:
                // For YinPiao, the YinPiao and iIngot balances are added together. Example: a
                // price of 100 with 60 and 50 gives 110, so this returns true.
                if (iPrice > (PlayerManager.player.iYinPiao + PlayerManager.player.iIngot))
                {
                    return false;
                }
                return true;
            case (int)E_MoneyType.TiLi:
                if (iPrice > PlayerManager.player.iAthleticsPoints)
                {
                    return false;
                }
                return true;
            case (int)E_MoneyType.GongXian:
                // Guild contribution is read from the player's guild.
                if (iPrice > GuildManager.PlayerGuild.playerContribution)
                {
                    return false;
                }
                return true;
            case (int)E_MoneyType.ShengWang:
                if (iPrice > PlayerManager.player.iShengWang)
                {
                    return false;
                }
                return true;
        }

        return false;
    }
    #endregion
}
