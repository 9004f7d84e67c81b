/*
 * Runs the limit tower screen: a single window that lists tower floors in a scrolling column and
 * lets the player pick an unlocked floor, then enter it or buy more entries. A ranking view has a
 * local tab and a cross-server tab. Floor data, entry counts and rankings are kept in static
 * fields that the static Init, Modify, Refresh and Change methods fill from server messages, so
 * they outlive the window. Init, then Open, then Action and Draw on each frame render from that
 * shared state. Button presses in Window and its draw helpers go through GUIEvent, which checks
 * the event filter and focus before acting. Close frees the window's resources and drops the
 * single instance, while the static floor data stays until FreeData or ClearInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//选择通天塔界面
public class ChooseLimitTowerGUI : IGUI
{
    private GuiData guiData;
    private GUIResource guiRes;
    /// <summary>
    /// Kept in the order received. Index i is shown as floor i + 1 in the best-record text, and
    /// every unlock step treats index i + 1 as the floor after index i.
    /// </summary>
    private static List<Crossing> allCrossings = new List<Crossing>();	//所有的关卡数据
    /// <summary>
    /// An index into allCrossings, not a crossing ID. It is static, so the selection survives Close
    /// and reopening; FreeData resets it to 0.
    /// </summary>
    private static int iSelectedCrossingIndex;	//选择的关卡
    private GUIStyle upPageButtonStyle;		//向上翻页按钮
    private GUIStyle downPageButtonStyle;	//向下翻页按钮

    /// <summary>
    /// Index of the floor whose icon was just clicked in DrawCrossing. The SELECT event copies it
    /// into iSelectedCrossingIndex.
    /// </summary>
    private int iClickCrossingIndex;

    /// <summary>
    /// Scroll state for the floor column. InitTrialsInfo sets its MaxLength and starting position
    /// once floor data exists.
    /// </summary>
    private Slide crossingSlide;	//关卡排列slide

    #region 关卡
    
    /// <summary>
    /// Indexed by Crossing.iIcon, which InitAllTrialsInfo clamps to 0..6 so it stays inside both
    /// seven-entry arrays.
    /// </summary>
    Texture2D[] crossingTex;	//关卡图片
    Texture2D[] crossingDownTex;	//选中的关卡图片
    
    //说明的资源
    private GUIResource desRes;
    /// <summary>
    /// Set by the OPENDES event and cleared by the close button in DrawDes. While it is true,
    /// Window draws the description panel over the floor view.
    /// </summary>
    private bool isShowDes = false;
    #endregion

    #region 关卡详细

    /// <summary>
    /// Points into allCrossings for the floor shown in the detail area and used by ENTER. It is
    /// null until InitTrialsInfo or SELECT assigns it.
    /// </summary>
    private Crossing selectedCrossing;	//选择的关卡
    #endregion

    #region 排行榜
    private GUIResource topGUIRes;

    /// <summary>
    /// Local ranking rows, copied from RankManager.RankLists in Action while the local tab is
    /// active. It is null until that list has arrived.
    /// </summary>
    private static RankInfo[] rankList = null;
    private static string[] ShowNames = new string[] { "本服排行", "跨服排行" };
    /// <summary>
    /// Scroll state for the local ranking rows. csSlide does the same for cross-server rows and is
    /// static so the static InitCSRank can set its length.
    /// </summary>
    private Slide slide;

    private static Slide csSlide = null;

    /// <summary>
    /// Switches Window from the floor view to the ranking view. Only SHOWRANK sets it here, and
    /// nothing in this class sets it back to false; a new instance built after Close starts with it
    /// false.
    /// </summary>
    private bool showTopGUI = false;

    /// <summary>
    /// Compared against the CrossingRankTabs constants. Only DoClickTab changes it, in response to
    /// the tab grid.
    /// </summary>
    private int iCurrTopIndex;                    //选中的table

    /// <summary>
    /// Built as the floor number (index + 1) followed by the time from Utils.IntTimeFormate. It is
    /// shown when the player does not appear on the displayed ranking.
    /// </summary>
    private static string myBest;	//自己的纪录
    /// <summary>
    /// Index of the highest cleared floor. ModifyCrossingState replaces myBest only when a newly
    /// cleared index is greater than this.
    /// </summary>
    private static int iMyBestCrossing;

    /// <summary>
    /// Set by InitCSRank and cleared by FreeData. While it is true, DoClickTab does not request the
    /// cross-server ranking again.
    /// </summary>
    private static bool hadGetCsRank;
    /// <summary>
    /// Row height copied from the rank resource in Init, so the static InitCSRank can size csSlide
    /// without an instance.
    /// </summary>
    private static float csSlideHeight;
    private static List<CSBattleRankPlayer> csPlayers;

    #endregion

    #region 挑战相关
    /// <summary>
    /// Role ID of the clicked ranking row, read by VIEWPLAYER. Only values above zero send a
    /// request.
    /// </summary>
    private int iClickPlayer;

    //是否得到了通天塔数据
    private static bool hadGetData = false;
    //剩余挑战次数
    private static int iSurplusTime;

    //购买使用金元宝
    public static int iIngotForBuy;
    /// <summary>
    /// Entries gained per purchase, inserted into the buy prompt next to the price.
    /// </summary>
    private static int iTimeByBuy;    //购买次数
    private static int iSurplusBuyTime;	//剩余购买次数
    /// <summary>
    /// Also picks the currency that RefreshJontTime deducts. Any value other than 1 is treated as
    /// gold in both the prompt and the deduction.
    /// </summary>
    public static int iMoneyForBuyTime;	//购买次数类型,为1时代表银元宝
    /// <summary>
    /// VIP level recorded at the last floor data load. If InitTrialsInfo sees a different level, it
    /// asks for the purchase count again.
    /// </summary>
    private static int iCurrVipLevel;	//当前VIP等级
    #endregion

    #region 子类

    //关卡
    class Crossing
    {
        public int iCroID;	//关卡ID
        public string strName;	//关卡名称
        public byte iIcon;	//关卡的icon编号，从0开始。最大6
        public byte iLevel;	//需求等级
        public int iFront;	//前置副本, 0为无前置
        public string strDes;	//关卡描述
        public int iNeedFighting;	//战力推荐
        public string strNeedFighting;	//战力推荐

        /// <summary>
        /// Stays 0 until a record or a first clear sets it. This is why ModifyCrossingState writes
        /// the time again on a first clear.
        /// </summary>
        public int iCompleteTime;	//最佳完成时间
        public string strCompleteTime;	//最佳完成时间

        /// <summary>
        /// -1 means no rating yet. ModifyCrossingState keeps the highest rating it receives, and
        /// ChangeCrossingState can force it to 0 or -1.
        /// </summary>
        public int iAppraisal = -1;	//评定等级
        /// <summary>
        /// Every floor starts unopened. InitAllTrialsInfo, ModifyCrossingState, ChangeCrossingState
        /// and CheckCrossingState move floors between the three states.
        /// </summary>
        public byte state = 2;	//0 开启 1 已经挑战 2 未开启	
    }
    #endregion

    /// <summary>
    /// The single instance handed out by Instance. Close sets it back to null, so the next Instance
    /// call builds a new window.
    /// </summary>
    static ChooseLimitTowerGUI chooseTrailsGUI;

    #region 方法

    /// <summary>
    /// Private, so instances can only come from Instance.
    /// </summary>
    private ChooseLimitTowerGUI()
    {

    }
    
    /// <summary>
    /// 释放数据
    /// </summary>
    public static void FreeData()
    {
        // Resets the selection and both fetched flags. The next InitTrialsInfo then requests the
        // floor data again, and the next switch to the cross-server tab requests its ranking
        // again. The floor list itself is left in place.
        iSelectedCrossingIndex = 0;
        hadGetData = false;
        hadGetCsRank = false;
    }

    /// <summary>
    /// Creates the instance lazily. Init must run on it before Open, because Open writes to
    /// guiData, which Init creates.
    /// </summary>
    public static ChooseLimitTowerGUI Instance()
    {
        if (chooseTrailsGUI == null)
        {
            chooseTrailsGUI = new ChooseLimitTowerGUI();
        }
        return chooseTrailsGUI;
    }
    /// <summary>
    /// 初始化界面
    ///<returns> void </returns>
    /// </summary> 
    public void Init()
    {
        // The window starts hidden and Open makes it visible. Its position and size come from the
        // layout resource.
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_ChooseLimitTowerGUI;
        guiData.isSingleUI = true;
		desRes = new GUIResource("LimitTowerDesGUI", true, -1, -1);
        guiRes = new GUIResource("ChooseLimitTowerGUI", true, -1, -1);
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;


        // Maps icon numbers 0..6 to normal floor images from the layout. The selected variants are
        // loaded by file name below, numbered from 1 to 7.
        crossingTex = new Texture2D[7];
        crossingTex[0] = guiRes.images[35];
        crossingTex[1] = guiRes.images[36];
        crossingTex[2] = guiRes.images[38];
        crossingTex[3] = guiRes.images[43];
        crossingTex[4] = guiRes.images[44];
        crossingTex[5] = guiRes.images[47];
        crossingTex[6] = guiRes.images[48];

        crossingDownTex = new Texture2D[7];
        for (int i = 0; i < 7; i++)
        {
            crossingDownTex[i] = Resources.Load(string.Format("UI3/sys1_jixianzhita_ta{0}_down", (i + 1)), typeof(Texture2D)) as Texture2D;
        }
        upPageButtonStyle = new GUIStyle();
        upPageButtonStyle.normal.background = Resources.Load("UI3/sys1_shangfanye_up", typeof(Texture2D)) as Texture2D;
        upPageButtonStyle.active.background = Resources.Load("UI3/sys1_shangfanye_down", typeof(Texture2D)) as Texture2D;
        downPageButtonStyle = new GUIStyle();
        downPageButtonStyle.normal.background = Resources.Load("UI3/sys1_xiafanye_up", typeof(Texture2D)) as Texture2D;
        downPageButtonStyle.active.background = Resources.Load("UI3/sys1_xiafanye_down", typeof(Texture2D)) as Texture2D;

        // The floor list area is rects[55] moved by the offset of the centred window. Each row is
        // rects[56].height tall.
        crossingSlide = new Slide(OffsetRect(guiRes.rects[55], new Vector2((Screen.width - guiData.width) / 2, (Screen.height - guiData.height) / 2)), Control.inputManager, guiRes.rects[56].height, SlideType.UpDown, 1000);

        topGUIRes = new GUIResource("LimitTowerRankGUI", true, -1, -1);
        // Both ranking slides use the same list area. Their MaxLength is filled in later, once the
        // row counts are known.
        slide = new Slide(OffsetRect(topGUIRes.rects[72], new Vector2(guiData.x, guiData.y)), Control.inputManager, -1, SlideType.UpDown, 1000);
        csSlide = new Slide(OffsetRect(topGUIRes.rects[72], new Vector2(guiData.x, guiData.y)), Control.inputManager, -1, SlideType.UpDown, 1000);
        csSlideHeight = topGUIRes.rects[27].height;

        // Runs last because it sets MaxLength on crossingSlide and csSlide, so both must already
        // exist.
        InitTrialsInfo();
    }

    /// <summary>
    /// Moves a rectangle by pos without changing its size. Used to place each list row at its
    /// scrolled position.
    /// </summary>
    private Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    /// <summary>
    /// 打开极限塔界面
    ///<returns> void </returns>
    /// </summary>    
    public void Open()
    {
        // Requests the rank board list only if it is not loaded yet. Action later reads
        // limitTowerRankBoards[0] to fetch the entries.
        if (RankManager.limitTowerRankBoards == null)
        {
            RankManager.GetRankBoard(true, (byte)RankBoard.LimitTower.GetHashCode(), null);
        }

        guiData.isShow = true;
    }
    /// <summary>
    /// 关闭极限塔界面
    ///<returns> void </returns>
    /// </summary> 
    public void Close()
    {
        // Action and Draw both return when guiData is null, so clearing it stops later frames from
        // touching the resources freed below.
        guiData.isShow = false;
        chooseTrailsGUI = null;
        guiData = null;
        guiRes.Free();
        Resources.UnloadAsset(upPageButtonStyle.normal.background);
        Resources.UnloadAsset(upPageButtonStyle.active.background);
        Resources.UnloadAsset(downPageButtonStyle.normal.background);
        Resources.UnloadAsset(downPageButtonStyle.active.background);
        // Unloads each selected-floor texture loaded in Init and clears its slot.
        if (crossingDownTex != null)
        {
            for (int i = 0; i < crossingDownTex.Length; i++)
            {
                Resources.UnloadAsset(crossingDownTex[i]);
                crossingDownTex[i] = null;
            }
        }
        topGUIRes.Free();
        upPageButtonStyle = null;
        downPageButtonStyle = null;

		desRes.Free();
    }
    /// <summary>
    /// 对界面数据进行处理
    ///<returns> void </returns>
    /// </summary> 
    public void Action()
    {
        // Does nothing when the window is closed or hidden, or when another window is on top, so
        // the lists do not scroll underneath it.
        if (guiData == null || !guiData.isShow)
            return;
        if (Control.guiManager.GetCurrentGUI().GetGUIData().id != guiData.id)   //若当前已打开GUI不是自身
            return;

        // The local rank only refreshes while the local rank tab is selected.
        if (iCurrTopIndex == CrossingRankTabs.LocalRank)
        {
            // Only the first limit tower board is used. A cached list is taken as it is; otherwise
            // a request is sent, unless that board reports a request already in progress.
            if (RankManager.limitTowerRankBoards != null
                && RankManager.limitTowerRankBoards.Length > 0)
            {
                if (RankManager.RankLists.ContainsKey(RankManager.limitTowerRankBoards[0].Type))
                {
                    rankList = RankManager.RankLists[RankManager.limitTowerRankBoards[0].Type];
                }
                else if (!RankManager.limitTowerRankBoards[0].IsGettingData)
                {
                    RankManager.GetRankList(true, (byte)RankBoard.LimitTower.GetHashCode(), RankManager.limitTowerRankBoards[0].Type, null);
                }
            }
            if (rankList != null && rankList.Length > 0)
            {

                //设置最大高度,注意点
                slide.MaxLength = rankList.Length * topGUIRes.rects[27].height;
                slide.Update();
            }

        }
        
        // These two slides update on every active frame, whichever view or tab is showing.
        csSlide.Update();
        crossingSlide.Update();
    }

    /// <summary>
    /// 绘制界面
    ///<returns> void </returns>
    /// </summary> 
    public void Draw()
    {
        if (guiData == null || !guiData.isShow)//如果界面数据指针不为空 并且 可视状态可用
            return;
        guiData.OnStatus();
        // The content is drawn by Window inside a window without a border or title, and the window
        // is brought to the front each frame.
        GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), Window, "", GUIStyle.none);
        GUI.BringWindowToFront(guiData.id);
    }

    /// <summary>
    /// Draws the shared background, then either the ranking view or the floor view. The close
    /// button is drawn after either one.
    /// </summary>
    private void Window(int windowId)
    {
        GUI.DrawTexture(guiRes.rects[24], guiRes.images[24]);
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[24]);
        if (showTopGUI)
        {
            DrawTopTab();
        }
        else
        {
            
            GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
            GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
            GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
			GUI.DrawTexture(guiRes.rects[236],guiRes.images[236]);
            GUI.Label(guiRes.rects[28], "极限塔", CommonText.str18middleStyles[0]);
			GUI.DrawTexture(guiRes.rects[237],guiRes.images[236]);
            #region 时间
            GUI.DrawTexture(guiRes.rects[5],guiRes.images[22]);
            GUI.Label(guiRes.rects[25], "" + iSurplusTime, CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[26], "进入次数：", CommonText.str18leftStyles[14]);
            
			GUI.DrawTexture(guiRes.rects[27],guiRes.images[22]);
            GUI.Label(guiRes.rects[10], "" + iSurplusBuyTime, CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[29], "购买次数：", CommonText.str18leftStyles[14]);
            #endregion

            DrawCrossing();//通天塔关卡数据
            #region 选中关卡具体
            GUI.DrawTexture(guiRes.rects[19], guiRes.images[22]);
            GUI.Label(guiRes.rects[21], "最佳纪录：", CommonText.str18leftStyles[14]);

            // The best time is shown only for a cleared floor (state 1). Any other state, or no
            // selection at all, shows the placeholder.
            if (selectedCrossing != null)
            {
                if (selectedCrossing.state != 1)
                {
                    GUI.Label(guiRes.rects[20], "无", CommonText.str18leftStyles[2]);
                }
                else
                {
                    GUI.Label(guiRes.rects[20], selectedCrossing.strCompleteTime, CommonText.str18leftStyles[2]);
                }

                // The action button is chosen in this order: enter while entries remain, buy while
                // purchases remain, otherwise a grey button whose click has no effect.
                if (iSurplusTime > 0)
                {
                    if (GUI.Button(guiRes.rects[159], "进入极限塔", CommonStyle.buttonStyle2))
                    {
                        GUIEvent((int)CHOOSECROSSINGEVENT.ENTER);
                    }
                }
                else if (iSurplusBuyTime > 0)
                {
                    if (GUI.Button(guiRes.rects[159], "购买次数", CommonStyle.buttonStyle2))
                    {
                        GUIEvent((int)CHOOSECROSSINGEVENT.BUY);
                    }
                }
                else
                {
                    GUI.Button(guiRes.rects[159], "进入极限塔", CommonStyle.buttonGrayStyle2);
                }
            }
            else
            {
                GUI.Label(guiRes.rects[20], "无", CommonText.str18leftStyles[2]);
                GUI.Button(guiRes.rects[159], "进入极限塔", CommonStyle.buttonGrayStyle2);
            }
            #endregion
            

            GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
            GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
            GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
            GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
            GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
            GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
			GUI.DrawTexture(guiRes.rects[4],guiRes.images[17]);
            GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
            GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
            GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
            GUI.DrawTexture(guiRes.rects[41], guiRes.images[18]);
            GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
            GUI.DrawTexture(guiRes.rects[46], guiRes.images[2]);
			
            GUI.DrawTexture(guiRes.rects[11], guiRes.images[8]);
            GUI.DrawTexture(guiRes.rects[12], guiRes.images[45]);
            GUI.DrawTexture(guiRes.rects[13], guiRes.images[2]);
            GUI.DrawTexture(guiRes.rects[14], guiRes.images[3]);
            GUI.DrawTexture(guiRes.rects[15], guiRes.images[39]);
            GUI.DrawTexture(guiRes.rects[16], guiRes.images[40]);
			
			if(GUI.Button(guiRes.rects[30],"排行榜",CommonStyle.buttonStyle2))
			{
				GUIEvent((int)CHOOSECROSSINGEVENT.SHOWRANK);
			}
			
			if(GUI.Button(guiRes.rects[33],"说明",CommonStyle.buttonStyle2))
			{
				GUIEvent((int)CHOOSECROSSINGEVENT.OPENDES);
			}
			
			// Drawn after the rest of the floor view, so the description panel appears on top of
			// it.
			if(isShowDes)
				DrawDes();
        }
        if (GUI.Button(guiRes.rects[9],"",CommonStyle.closeButtonStyle2))   //关闭
        {
            GUIEvent((int)CHOOSECROSSINGEVENT.CLOSE);
        }
    }
    
    //绘制关卡图标
    private void DrawCrossing()
    {
        if (allCrossings == null || allCrossings.Count <= 0)
        {
            return;
        }
        // rects[56] is the slot of the first row. Subtracting its position and adding the scroll
        // offset places each row relative to the group.
        Vector2 pos = new Vector2(-guiRes.rects[56].x, crossingSlide.CurrSlidePos - guiRes.rects[56].y);
        GUI.BeginGroup(guiRes.rects[55]);
        for (int i = 0; i < allCrossings.Count; i++)
        {
            // Rows are drawn from the last floor to the first, so the highest floor is at the top.
            // With 5 floors, i = 0 draws index 4 and i = 4 draws index 0.
            int index = allCrossings.Count - 1 - i;
            if (allCrossings[index] == null)
            {
                continue;
            }
            // The selected floor uses its highlighted texture and always shows its name and
            // recommended power. Other floors show these only when they are not unopened (state
            // 2).
            if (iSelectedCrossingIndex == index)
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[38], pos), crossingDownTex[allCrossings[index].iIcon]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[52], pos), guiRes.images[64]);
                GUI.Label(OffsetRect(guiRes.rects[53], pos), allCrossings[index].strName, CommonText.str18middleStyles[3]);
                GUI.Label(OffsetRect(guiRes.rects[54], pos), allCrossings[index].strNeedFighting, CommonText.str18middleStyles[2]);
            }
            else
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[38], pos), crossingTex[allCrossings[index].iIcon]);
                if (allCrossings[index].state != 2)
                {
                    GUI.DrawTexture(OffsetRect(guiRes.rects[52], pos), guiRes.images[64]);
                    GUI.Label(OffsetRect(guiRes.rects[53], pos), allCrossings[index].strName, CommonText.str18middleStyles[2]);
                    GUI.Label(OffsetRect(guiRes.rects[54], pos), allCrossings[index].strNeedFighting, CommonText.str18middleStyles[2]);
                }
            }
            
            // Unopened floors cannot be clicked. A click stores the index and goes through
            // GUIEvent, so the focus and filter checks apply.
            if (allCrossings[index].state != 2
                && GUI.Button(OffsetRect(guiRes.rects[38], pos), "", GUIStyle.none))
            {
                iClickCrossingIndex = index;
                GUIEvent((int)CHOOSECROSSINGEVENT.SELECT);
            }
            pos.y += guiRes.rects[56].height;
        }
        GUI.EndGroup();
    }

    //绘制排行榜
    void DrawTopTab()
    {
        Graphics.DrawUIGB(0);
        // The grid returns the tab under a click, or the current tab otherwise. DoClickTab acts
        // only when the value changes.
        int index = GUI.SelectionGrid(topGUIRes.rects[14],
        iCurrTopIndex, ShowNames, ShowNames.Length, CommonStyle.selectionGridStyle2);
        DoClickTab(index);

        switch (iCurrTopIndex)
        {
            case CrossingRankTabs.LocalRank:
                DrawLocalRank();
                break;
            case CrossingRankTabs.CsRank:
                DrawCSRank();
                break;
        }

        GUI.DrawTexture(topGUIRes.rects[122], topGUIRes.images[38]);
        Graphics.DrawUIGBElement(0, guiData.width, guiData.height);
    }

    /// <summary>
    /// Draws the local ranking rows and, below them, the player's own standing. The player's rank
    /// is found by matching their role ID while the rows are drawn.
    /// </summary>
    private void DrawLocalRank()
    {
        Vector2 pos = new Vector2(-topGUIRes.rects[27].x, slide.CurrSlidePos - topGUIRes.rects[27].y);
        int iResult = -1;
        if (rankList != null && rankList.Length > 0)
        {
            GUI.BeginGroup(topGUIRes.rects[72]);
            for (int i = 0; i < rankList.Length; i++)
            {
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[12], pos), topGUIRes.images[12]);
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[16], pos), topGUIRes.images[12]);
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[19], pos), topGUIRes.images[12]);
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[10], pos), topGUIRes.images[10]);
                // The first three places use medal images 78, 79 and 80. From fourth place on, the
                // number i + 1 is drawn in a slot moved to the medal's height.
                if (i < 3)
                {
                    GUI.DrawTexture(OffsetRect(topGUIRes.rects[78], pos), topGUIRes.images[78 + i]);
                }
                else
                {
                    Rect r = new Rect(topGUIRes.rects[56]);
                    r.y = topGUIRes.rects[78].y;
                    GUI.Label(OffsetRect(r, pos), (i + 1).ToString(), CommonText.str18middleStyles[2]);
                }

                // The click counts only when slide.IsClick is also true, so a press that the slide
                // does not treat as a click does not open the player.
                if (GUI.Button(OffsetRect(topGUIRes.rects[4], pos), "", GUIStyle.none)
                    && slide.IsClick)
                {
                    iClickPlayer = rankList[i].RoleID;
                    GUIEvent((int)CHOOSECROSSINGEVENT.VIEWPLAYER);
                }
                GUI.Label(OffsetRect(topGUIRes.rects[4], pos), rankList[i].RoleName, CommonText.str18middleStyles[2]);
                GUI.Label(OffsetRect(topGUIRes.rects[18], pos), rankList[i].strTime, CommonText.str18middleStyles[2]);
                // iResult becomes the player's rank counted from 1, so row index 4 gives rank 5.
                // It stays -1 if the player is not on the list.
                if (rankList[i].RoleID == (int)PlayerManager.player.id)
                {
                    iResult = i + 1;
                }
                pos.y += topGUIRes.rects[27].height;
            }
            GUI.EndGroup();
        }

        #region 榜外数据

        GUI.Label(topGUIRes.rects[42], "排名", CommonText.str18middleStyles[14]);
        GUI.Label(topGUIRes.rects[3], "角色名称", CommonText.str18middleStyles[14]);
        GUI.Label(topGUIRes.rects[7], "成绩", CommonText.str18middleStyles[14]);

        GUI.DrawTexture(topGUIRes.rects[38], topGUIRes.images[38]);

        // Once the list has scrolled down by more than one view height, the button scrolls back to
        // the top. Before that, it scrolls to the bottom.
        if (slide.CurrSlidePos < -topGUIRes.rects[72].height)
        {
            if (GUI.Button(topGUIRes.rects[36], "排行榜前五名", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)CHOOSECROSSINGEVENT.TOP);
            }
        }
        else
        {
            if (GUI.Button(topGUIRes.rects[36], "排行榜后五名", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)CHOOSECROSSINGEVENT.BOTTOM);
            }
        }
        GUI.DrawTexture(topGUIRes.rects[68], topGUIRes.images[38]);
        GUI.DrawTexture(topGUIRes.rects[40], topGUIRes.images[38]);

        GUI.DrawTexture(topGUIRes.rects[34], topGUIRes.images[34]);

        // If the player is on the list, the rank and time come from the matching row. If not, the
        // rank shows a dash and the time shows myBest.
        if (iResult > 0)
        {
            #region 在榜中
            GUI.Label(topGUIRes.rects[73], "恭喜你已上榜", CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[74], "排名：", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[75], iResult.ToString(), CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[76], "成绩:", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[77], rankList[iResult - 1].strTime, CommonText.str18leftStyles[2]);
            #endregion

        }
        else
        {
            #region 不在榜中
            GUI.Label(topGUIRes.rects[73], "您未上榜", CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[74], "排名：", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[75], "--", CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[76], "成绩:", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[77], myBest, CommonText.str18leftStyles[2]);
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Same layout as the local ranking but fed by csPlayers from InitCSRank. These rows have no
    /// click to view a player.
    /// </summary>
    private void DrawCSRank()
    {
        #region 榜外数据
        GUI.Label(topGUIRes.rects[15], "排名", CommonText.str18middleStyles[14]);
        GUI.Label(topGUIRes.rects[21], "服务器", CommonText.str18middleStyles[14]);
        GUI.Label(topGUIRes.rects[23], "角色名字", CommonText.str18middleStyles[14]);
        GUI.Label(topGUIRes.rects[17], "时间", CommonText.str18middleStyles[14]);
        GUI.DrawTexture(topGUIRes.rects[38], topGUIRes.images[38]);
        #endregion

        Vector2 pos = new Vector2(-topGUIRes.rects[27].x, csSlide.CurrSlidePos - topGUIRes.rects[27].y);
        int iResult = -1;
        if (csPlayers != null && csPlayers.Count > 0)
        {
            GUI.BeginGroup(topGUIRes.rects[72]);
            for (int i = 0; i < csPlayers.Count; i++)
            {
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[20], pos), topGUIRes.images[12]);
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[26], pos), topGUIRes.images[12]);
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[28], pos), topGUIRes.images[12]);
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[29], pos), topGUIRes.images[12]);
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[30], pos), topGUIRes.images[10]);

                if (i < 3)
                {
                    GUI.DrawTexture(OffsetRect(topGUIRes.rects[31], pos), topGUIRes.images[78 + i]);
                }
                else
                {
                    Rect r = new Rect(topGUIRes.rects[33]);
                    r.y = topGUIRes.rects[31].y;
                    GUI.Label(OffsetRect(r, pos), (i + 1).ToString(), CommonText.str18middleStyles[2]);
                }
                GUI.Label(OffsetRect(topGUIRes.rects[26], pos), csPlayers[i].server_name, CommonText.str18middleStyles[2]);
                GUI.Label(OffsetRect(topGUIRes.rects[28], pos), csPlayers[i].name, CommonText.str18middleStyles[2]);
                GUI.Label(OffsetRect(topGUIRes.rects[29], pos), csPlayers[i].str_score, CommonText.str18middleStyles[2]);
                if (csPlayers[i].id == (int)PlayerManager.player.id)
                {
                    iResult = i + 1;
                }

                pos.y += topGUIRes.rects[27].height;
            }
            GUI.EndGroup();
        }


        // Same top/bottom toggle as the local ranking, but it reads and moves csSlide.
        if (csSlide.CurrSlidePos < -topGUIRes.rects[72].height)
        {
            if (GUI.Button(topGUIRes.rects[36], "排行榜前五名", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)CHOOSECROSSINGEVENT.TOP);
            }
        }
        else
        {
            if (GUI.Button(topGUIRes.rects[36], "排行榜后五名", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)CHOOSECROSSINGEVENT.BOTTOM);
            }
        }

        GUI.DrawTexture(topGUIRes.rects[68], topGUIRes.images[38]);
        GUI.DrawTexture(topGUIRes.rects[40], topGUIRes.images[38]);

        GUI.DrawTexture(topGUIRes.rects[34], topGUIRes.images[34]);

        // Shows the player's score text from the matching cross-server row. If there is no match,
        // it falls back to the local best record in myBest.
        if (iResult > 0)
        {
            #region 在榜中
            GUI.Label(topGUIRes.rects[73], "恭喜你已上榜", CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[74], "排名：", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[75], iResult.ToString(), CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[76], "成绩:", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[77], csPlayers[iResult - 1].str_score, CommonText.str18leftStyles[2]);
            #endregion

        }
        else
        {
            #region 不在榜中
            GUI.Label(topGUIRes.rects[73], "您未上榜", CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[74], "排名：", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[75], "--", CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[76], "成绩:", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[77], myBest, CommonText.str18leftStyles[2]);
            #endregion
        }
    }
	
    /// <summary>
    /// Draws the rules panel over the floor view. Its close button only hides the panel; the window
    /// stays open.
    /// </summary>
    void DrawDes()
    {
        GUI.DrawTexture(desRes.rects[17],desRes.images[17]);
        GUI.DrawTexture(desRes.rects[42],desRes.images[42]);
        GUI.Label(desRes.rects[43],"说明",CommonText.str18middleStyles[0]);
        GUI.DrawTexture(desRes.rects[44],desRes.images[44]);
        GUI.DrawTexture(desRes.rects[45],desRes.images[44]);
        GUI.DrawTexture(desRes.rects[111],desRes.images[111]);
        GUI.DrawTexture(desRes.rects[112],desRes.images[112]);
        GUI.DrawTexture(desRes.rects[113],desRes.images[113]);
        GUI.DrawTexture(desRes.rects[115],desRes.images[115]);
        GUI.DrawTexture(desRes.rects[39],desRes.images[39]);
        GUI.DrawTexture(desRes.rects[117],desRes.images[117]);
        GUI.DrawTexture(desRes.rects[118],desRes.images[118]);
        GUI.DrawTexture(desRes.rects[114],desRes.images[114]);
        if(GUI.Button(desRes.rects[9],"",CommonStyle.closeButtonStyle2))
		{
			isShowDes = false;
		}
		GUI.Label(desRes.rects[4],"1）必须通关当前层次，才能继续挑战下一层；",CommonText.str18leftStyles[14]);
		GUI.Label(desRes.rects[12],"2）极限塔里无法使用血蓝药，可以复活3次，复活后BOSS重置血量；",CommonText.str18leftStyles[14]);
		GUI.Label(desRes.rects[5],"3）极限塔掉落翅膀和水晶，层数越高，掉落越丰厚；",CommonText.str18leftStyles[14]);
		GUI.Label(desRes.rects[1],"4）通关评分为5星可以获得一次额外的翻牌机会；",CommonText.str18leftStyles[14]);
		GUI.Label(desRes.rects[2],"5）极限塔排行是先按通关层数，再按通关时间排行；",CommonText.str18leftStyles[14]);
		GUI.Label(desRes.rects[3],"6）极限塔所有层次共用次数，进入极限塔不需要消耗体力；",CommonText.str18leftStyles[14]);
		GUI.Label(desRes.rects[6],"7）极限塔通关时间 分钟:秒钟:毫秒。",CommonText.str18leftStyles[14]);
    }
    #region 排行榜切换
    /// <summary>
    /// Called every frame from DrawTopTab but acts only when the grid selection changes. Switching
    /// to the cross-server tab fetches its ranking unless it was already loaded.
    /// </summary>
    void DoClickTab(int index)
    {
        if (index != iCurrTopIndex)
        {
            iCurrTopIndex = index;

            switch (iCurrTopIndex)
            {
                case CrossingRankTabs.LocalRank:
                    break;
                case CrossingRankTabs.CsRank:
                    if (!hadGetCsRank)
                    {
                        CSBattleManager.GetBattleRanks(true, (short)CSBattleRankType.LimitTower.GetHashCode(), null);
                    }
                    break;
            }
        }
    }

    #endregion
    /// <summary>
    /// 当前快捷键的状态
    ///<returns>int</returns>
    /// </summary> 
    public int CurrentClickButton()
    {
        // Always returns -1.
        return -1;
    }

    /// <summary>
    /// 显示帮助文字信息
    ///<returns> void </returns>
    /// </summary>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
    /// <summary>
    /// 获得GuiData
    ///<returns>GuiData</returns>
    /// </summary>
    public GuiData GetGUIData()
    {
        return guiData;
    }
    /// <summary>
    /// 处理界面事件
    ///<param name="int">事件类型</param>
    ///<returns> void </returns>
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // While filterEvent is not -1, any other event is dropped. The event is recorded as the
        // current status type even without focus, but the actions below run only with focus.
        if (guiData.filterEvent != -1 && guiData.filterEvent != eventType)
            return;
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus)
            return;
        switch (eventType)
        {
            case (int)CHOOSECROSSINGEVENT.CLOSE:   //关闭按钮
                {
                    Control.guiManager.CloseGUI();
                    break;
                }
            case (int)CHOOSECROSSINGEVENT.ENTER:	//进入副本
                // Asks for confirmation first. JoinTrialsCheckQuestion receives the crossing ID of
                // the selected floor.
                if (selectedCrossing != null)
                {
                    QuestionGUI gui = new QuestionGUI(string.Format("确认进入{0}?", selectedCrossing.strName), new JoinTrialsCheckQuestion(selectedCrossing.iCroID), null, -1f);
                    Control.guiManager.OpenGUI(gui);
                }
                break;
			case (int)CHOOSECROSSINGEVENT.BUY:	//购买
				//防止有可销毁的数据时被释放
				ShowBuyQuestion();
				break;
            // JIXIAN and XUEZHAN have no action here.
            case (int)CHOOSECROSSINGEVENT.JIXIAN:	//极限塔
                break;
            case (int)CHOOSECROSSINGEVENT.XUEZHAN:	//血战关
                break;
            case (int)CHOOSECROSSINGEVENT.SELECT:
                // Clicking the floor that is already selected does nothing. Otherwise the
                // selection moves to the clicked index and selectedCrossing follows it.
                if (iSelectedCrossingIndex != iClickCrossingIndex)
                {
                    iSelectedCrossingIndex = iClickCrossingIndex;
                    selectedCrossing = allCrossings[iSelectedCrossingIndex];
                }
                break;
            case (int)CHOOSECROSSINGEVENT.SHOWRANK:
                showTopGUI = true;
            break;
            case (int)CHOOSECROSSINGEVENT.OPENDES:
                isShowDes = true;
                break;
            case (int)CHOOSECROSSINGEVENT.BOTTOM:
                {
                    // Scrolls whichever ranking tab is active to its end. TOP below does the same
                    // towards the start.
                    if (iCurrTopIndex == CrossingRankTabs.LocalRank)
                    {
                        slide.SlideToBottom();

                    }
                    else
                        if (iCurrTopIndex == CrossingRankTabs.CsRank)
                        {
                            csSlide.SlideToBottom();

                        }
                    break;
                }
            case (int)CHOOSECROSSINGEVENT.TOP:
                {
                    if (iCurrTopIndex == CrossingRankTabs.LocalRank)
                    {
                        slide.SlideToTop();

                    }
                    else
                        if (iCurrTopIndex == CrossingRankTabs.CsRank)
                        {
                            csSlide.SlideToTop();

                        }
                    break;
                }
            case (int)CHOOSECROSSINGEVENT.VIEWPLAYER:
                {
                    // Only positive role IDs are requested.
                    if (iClickPlayer > 0)
                    {
                        Control.playerManager.RequestOtherPlayerData(true, iClickPlayer, null);
                    }
                    break;
                }
            default:
                break;
        }
    }
    //显示购买提示信息
    private void ShowBuyQuestion()
    {
        // The prompt depends on iMoneyForBuyTime: 1 asks for silver, with a note that gold covers
        // any shortfall, and any other value asks for gold. The price and entry count come from
        // the last floor data. With no purchases left, a notice is shown instead.
        if (iSurplusBuyTime > 0)
        {
            string info = string.Empty;
            if (iMoneyForBuyTime == 1)
            {
                info += string.Format("次数不足,是否花费{0}银元宝购买{1}次\n<color=red>(银元宝不足时将扣除等值金元宝)</color>", iIngotForBuy, iTimeByBuy);
            }
            else
            {
                info += string.Format("次数不足,是否花费{0}<color=yellow>金元宝</color>购买{1}次", iIngotForBuy, iTimeByBuy);
            }
            QuestionGUI gui = new QuestionGUI(info, new BuyFubenTimeQuestion(BuyFubenTimeQuestion.FubenType.ELimitTower), null, -1f);
            Control.guiManager.OpenGUI(gui);
        }
        else
        {
            ShowInfoGUI info = new ShowInfoGUI(false, "今日所有进入次数已经用完,请明天再来", string.Empty, null);
            Control.guiManager.OpenGUI(info);
        }
    }
    /// <summary>
    /// 设置焦点
    ///<param name="bool">状态</param>
    ///<returns> void </returns>
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    #endregion
    #region 动态属性
    /// <summary>
    /// 初始化更多信息
    /// </summary>
    /// <param name="msg"></param>
    /// ///<returns> void </returns>
    public static void InitCSRank(Message msg)
    {
        // Replaces the whole list on every call. Each player is read in this order: int server ID,
        // int role ID, string name, int floor score, int time.
        csPlayers = new List<CSBattleRankPlayer>();
        short count = msg.GetShort();
        for (int i = 0; i < count; i++)
        {
            CSBattleRankPlayer temp = new CSBattleRankPlayer();
            temp.server_id = msg.GetInt();
            temp.id = msg.GetInt();
            temp.name = msg.GetString();
            temp.score = msg.GetInt();
            temp.attach = msg.GetInt();

            temp.CheckServerName();
            // The score text is the floor count, a separator, then the formatted time. For
            // example, score 12 gives the text 12层- followed by the time.
            temp.str_score = temp.score + "层-" + Utils.IntTimeFormate(temp.attach);
            csPlayers.Add(temp);
        }

        hadGetCsRank = true;

        // Needs csSlide, which Init creates. The length is the player count times the row height.
        csSlide.MaxLength = csPlayers.Count * csSlideHeight;
    }


    /// <summary>
    /// 初始化所有关卡数据
    /// </summary>
    /// <param name="msg"></param>
    /// ///<returns> void </returns>
    public static void InitAllTrialsInfo(Message msg, int result)
    {
        // Message layout: byte entries left, byte purchases left, byte currency type, int price,
        // byte entries per purchase. The floors and the cleared records follow.
        hadGetData = true;
        iCurrVipLevel = VIPManager.iPlayerVIPLevel;
        iSurplusTime = msg.GetByte();
        iSurplusBuyTime = msg.GetByte();
        iMoneyForBuyTime = msg.GetByte();
        iIngotForBuy = msg.GetInt();
        iTimeByBuy = msg.GetByte();

        var count = msg.GetShort();
        // Maps each crossing ID to its list index so the records below can find their floor.
        // Dictionary.Add throws if the same ID arrives twice.
        Dictionary<int, int> allCrossingsTempIds = new Dictionary<int, int>();
        // The list is cleared before it is refilled, so a repeated message replaces the floors
        // rather than adding to them.
        allCrossings.Clear();
        for (int i = 0; i < count; i++)
        {
            Crossing newCrossing = new Crossing();
            newCrossing.strName = msg.GetString();
            newCrossing.iCroID = msg.GetInt();
            newCrossing.iIcon = msg.GetByte();
            // Clamping keeps the icon a valid index into the seven-texture arrays; a received 9
            // becomes 6.
            newCrossing.iIcon = (byte)Mathf.Clamp(newCrossing.iIcon, 0, 6);
            newCrossing.iFront = msg.GetInt();
            newCrossing.iLevel = msg.GetByte();
            newCrossing.iNeedFighting = msg.GetInt();
            newCrossing.strDes = msg.GetString();
			
			// Only the first floor can open here directly, and only when the player meets its
			// level and result reports success. Later floors open through the record pass below.
			if(i==0&&PlayerManager.player.iLevel>=newCrossing.iLevel&&result==(int)TRIALSRESULT.Success)
			{
				newCrossing.state = 0;
			}

            allCrossings.Add(newCrossing);
            allCrossingsTempIds.Add(newCrossing.iCroID, i);
        }

        var recordcount = msg.GetShort();
        int currId = -1;
        // Each record is an int crossing ID, a short rating and an int best time. Records for
        // unknown IDs are read and skipped.
        for (int i = 0; i < recordcount; i++)
        {
            int id = msg.GetInt();
            int main = msg.GetShort();
            int time = msg.GetInt();
            if (allCrossingsTempIds.ContainsKey(id))
            {
                allCrossings[allCrossingsTempIds[id]].state = 1;
                allCrossings[allCrossingsTempIds[id]].iAppraisal = main;
                allCrossings[allCrossingsTempIds[id]].iCompleteTime = time;
                allCrossings[allCrossingsTempIds[id]].strCompleteTime = Utils.IntTimeFormate(time);
                // Tracks the highest cleared index in whatever order the records arrive, and makes
                // it the selection and the best record. Records for indices 0, 2 and 1 leave
                // currId at 2 and myBest naming floor 3.
                if (currId <= allCrossingsTempIds[id])
                {
                    currId = allCrossingsTempIds[id];

                    iSelectedCrossingIndex = currId;

                    iMyBestCrossing = currId;
                    myBest = string.Format("{0}层-{1}", currId + 1, allCrossings[allCrossingsTempIds[id]].strCompleteTime);
                }
            }
        }
        // After the pass, the floor just above the highest cleared one is opened and selected if
        // it is still unopened and the player's level is high enough. For example, with 5 floors
        // and highest cleared index 2, index 3 opens and becomes the selection.
        if (currId >= 0
            && allCrossings.Count > currId+1
            && allCrossings[currId + 1] != null
            && allCrossings[currId + 1].state == 2
            && allCrossings[currId + 1].iLevel<=PlayerManager.player.iLevel)
        {
            allCrossings[currId + 1].state = 0;
            iSelectedCrossingIndex = currId+1;
        }
        allCrossingsTempIds = null;
    }

    /// <summary>
    /// 修改次数
    /// </summary>
    public static void ModifyEnterTime(int crossingID)
    {
        // Decrements once for each floor whose ID matches; with unique IDs that is one entry, and
        // an unknown ID changes nothing. The fight screen indicator is then reset and shown with
        // the new count.
        if (allCrossings.Count >= 1)//如果已经有所选中的副本存在
        {
            foreach (var cross in allCrossings)
            {
                if (cross.iCroID == crossingID)//表示找到该开始挑战的数据
                {
                    --iSurplusTime;
                    Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.jixianta);
                    Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jixianta, true, iSurplusTime);
                }
            }
        }
    }

    /// <summary>
    /// 改变副本状态
    /// </summary>
    public static void ModifyCrossingState(int crossingID, byte app, int time)
    {
        if (allCrossings.Count < 1)
            return;
        for (int i = 0; i < allCrossings.Count; ++i)
        {
            if (allCrossings[i].iCroID == crossingID)//找到数据
            {
                // The rating keeps the best value seen and the time keeps the lowest, so a slower
                // clear does not replace a faster record.
                if (allCrossings[i].iAppraisal < app)
                {
                    allCrossings[i].iAppraisal = app;
                }
                if (allCrossings[i].iCompleteTime >= time)
                {
                    allCrossings[i].iCompleteTime = time;
                    allCrossings[i].strCompleteTime = Utils.IntTimeFormate(time);
                }

                // First clear only: the floor is marked cleared, the next floor opens if it is
                // unopened and the player's level allows, and this time is stored. The time check
                // above skipped it because iCompleteTime was still 0.
                if (allCrossings[i].state != 1)
                {
                    allCrossings[i].state = 1;//改变状态

                    if (i + 1 < allCrossings.Count && allCrossings[i + 1] != null
              && allCrossings[i + 1].state == 2
              && PlayerManager.player.iLevel >= allCrossings[i + 1].iLevel)
                    {
                        allCrossings[i + 1].state = 0;
                    }

                    allCrossings[i].iCompleteTime = time;
                    allCrossings[i].strCompleteTime = Utils.IntTimeFormate(time);

                    // The best record follows the highest cleared index. Clearing index 4 while
                    // iMyBestCrossing is 3 sets myBest to floor 5 with this time.
                    if (iMyBestCrossing < i)
                    {
                        iMyBestCrossing = i;
                        myBest = string.Format("{0}层-{1}",
                            iMyBestCrossing + 1, allCrossings[i].strCompleteTime);
                    }
                }

                break;
            }
        }
    }

	#region 副本的开启和关闭
	/// <summary>
	/// Forces where the unlocked floors end. Opening marks every earlier uncleared floor as cleared
	/// with rating 0, and leaves the target open and unrated.
	/// </summary>
	public static void ChangeCrossingState(int crossingID,bool isOpen)
	{
		if(allCrossings.Count<1)
			return;
		int  changeIndex=-1;
		for(int i=0;i<allCrossings.Count;i++)
		{
			if(allCrossings[i].iCroID==crossingID)
			{
				changeIndex=i;
				break;
			}
		}
		if(changeIndex==-1)
			return;
		if(isOpen)
		{
			for(int j=0;j<changeIndex;j++)
			{
				if(allCrossings[j].state!=1)
				{
					allCrossings[j].state=1;
					allCrossings[j].iAppraisal=0;
				}
			}
			
			allCrossings[changeIndex].state=0;
			allCrossings[changeIndex].iAppraisal=-1;
		}
		else
		{
			// Closing reopens the floor before the target and locks the target and every floor
			// after it. With 4 floors and the target at index 2, index 1 becomes open and indices
			// 2 and 3 become unopened. If the target is index 0, it stays open instead and locking
			// starts at index 1.
			if(changeIndex-1>=0)
			{
				allCrossings[changeIndex-1].state=0;
				allCrossings[changeIndex-1].iAppraisal=-1;
			}
			else
			{
				allCrossings[changeIndex].state=0;
				allCrossings[changeIndex].iAppraisal=-1;
				changeIndex++;
			}
			for(int k=changeIndex;k<allCrossings.Count;k++)
			{
				if(allCrossings[k].state!=2)
				{
					allCrossings[k].state=2;
					allCrossings[k].iAppraisal=-1;
				}
			}
		}

	}
	#endregion

    /// <summary>
    /// 更新挑战时间
    /// </summary>
    public static void RefreshJontTime(Message msg, bool isbuy)
    {
        // For a purchase, the price is first deducted in the currency set by iMoneyForBuyTime and
        // logged. A refresh that is not a purchase only reads the new counts.
        if (isbuy)
        {
            if (iMoneyForBuyTime == 1)
            {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -iIngotForBuy, (int)EXPENDTYPE.CROSSING);
                Statistics.UseCoins("极限塔-购买次数", 1, "银元宝", iIngotForBuy);
            }
            else
            {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iIngotForBuy, (int)EXPENDTYPE.CROSSING);
                Statistics.UseCoins("极限塔-购买次数", 1, "金元宝", iIngotForBuy);
            }
        }

        // Message layout: byte entries left, byte purchases left.
        iSurplusTime = msg.GetByte();
        iSurplusBuyTime = msg.GetByte();
    }

    //清除极限塔信息
    public static void ClearInfo()
    {
        // Empties the floor list but leaves hadGetData as it is. While hadGetData stays true,
        // InitTrialsInfo returns early without requesting data again.
        allCrossings.Clear();
    }

    /// <summary>
    /// Returns the best time of a cleared floor with this ID. Returns -1 when no floor has that ID
    /// or the floor is not cleared yet.
    /// </summary>
    public static int GetCrossingBestTime(int crossingId)
    {
        if (allCrossings == null)
        {
            return -1;
        }
        foreach(var item in allCrossings)
        {
            if (item.iCroID == crossingId)
            {
                if (item.state == 1)
                {
                    return item.iCompleteTime;
                }
                return -1;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// 初始化副本信息
    /// </summary>
    public void InitTrialsInfo()
    {
        // Without data, this only asks the server. The list view setup below runs only once
        // InitAllTrialsInfo has set hadGetData.
        if (!hadGetData)
        {
            Control.playerManager.HandleGetLimitTowerInfo(true, null);
        }
        else
        {
            if (allCrossings == null || allCrossings.Count <= 0)
            {
                return;
            }
            // Relies on iSelectedCrossingIndex being within range of the current list.
            selectedCrossing = allCrossings[iSelectedCrossingIndex];

            #region 处理体力消耗和次数
            int iNewVip = VIPManager.iPlayerVIPLevel;
            // A VIP level change since the floor data was loaded triggers a refresh of the
            // purchase count.
            if (iCurrVipLevel != iNewVip)
            {
                iCurrVipLevel = iNewVip;
                //刷新VIP购买次数
                Control.playerManager.HandleRefreshTrialsTowerCount(true, (byte)VIPNumType.LIMIT_TIMES.GetHashCode(), null);
            }
            #endregion

            foreach (Crossing item in allCrossings)
            {
                // The recommended power is shown in the normal colour, or in red when it exceeds
                // the player's total power.
                item.strNeedFighting = string.Format("战力推荐:<color={0}>{1}</color>", CommonText.strTextColors[3], item.iNeedFighting);
                if (item.iNeedFighting > PlayerManager.player.iPlayerTotalZhanLi)
                {
                    item.strNeedFighting =  string.Format("战力推荐:<color=red>{0}</color>", item.iNeedFighting);
                }
            }

            // The length covers all rows, with the last row's height replaced by that of
            // rects[35]. For example, 10 rows of 80 with rects[35] at 100 give 820.
            crossingSlide.MaxLength = allCrossings.Count * guiRes.rects[56].height;
            crossingSlide.MaxLength += guiRes.rects[35].height - guiRes.rects[56].height;
            // Scrolls so the selected floor's row is in view. Because rows are drawn in reverse,
            // index s sits at row Count - 1 - s; with 10 floors and s = 2 that is row 7, giving an
            // offset of -7 × 80 = -560.
            crossingSlide.SlideTo(-guiRes.rects[56].height * (allCrossings.Count - iSelectedCrossingIndex - 1));
        }

        //初始化跨服通天塔的排行榜
        if (hadGetCsRank && csPlayers != null)
        {
            // Resizes the cross-server list from data kept between openings of the window.
            csSlide.MaxLength = csPlayers.Count * csSlideHeight;
        }
    }

    #region 通过服务器发送过来的信息修改副本开启状态

    /// <summary>
    /// Opens at most one floor: the one after the first cleared floor that is followed by an
    /// unopened floor. If the player's level is too low for it, the loop still stops there without
    /// checking further pairs.
    /// </summary>
    public static void CheckCrossingState()
    {
        if (allCrossings.Count < 1)
        {
            return;
        }

        for (int i = 0; i < allCrossings.Count; ++i)
        {
            if(allCrossings[i]==null)
                continue;	
            if (allCrossings[i].state == 1
                && i + 1 < allCrossings.Count
                && allCrossings[i + 1] != null
                && allCrossings[i + 1].state == 2)
            {
                if (PlayerManager.player.iLevel >= allCrossings[i + 1].iLevel)
                {
                    allCrossings[i + 1].state = 0;
                }
                break;
            }
        }
    }
    #endregion
    #endregion
}
