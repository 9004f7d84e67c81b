/*
 * Runs a singleton window where the player picks a tower-defense stage from a strip of cards that
 * scrolls sideways. The stage list, entry counts and purchase terms are static: InitAllTowerInfo
 * fills them from a server message, and the static Modify, Change and Check methods update them
 * later, so the data outlives the window. Init must run first because it loads the layout that
 * Action and Draw read. InitTrialsInfo either asks the server for the list or builds the toolbar
 * and loads icons around iMiddle. Action turns touch drags into an offset and then a new centred
 * index, loading and freeing icons as cards move in and out of view. DrawCrossings and GUIEvent
 * draw the cards and handle the quick-enter, team and buy-prompt buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选择副本GUI
/// </summary>
public class ChooseTowerGUI : IGUI
{
    /// <summary>
    /// 副本信息
    /// </summary>
    private class Crossing
    {
        /// <summary>
        /// 副本ID
        /// </summary>
        public int iCroID;
        /// <summary>
        /// 副本名字
        /// </summary>
        public string strName;
        /// <summary>
        /// 副本ICON
        /// </summary>
        public Texture2D icon;
        /// <summary>
        /// 副本ICON路径
        /// </summary>
        public string strIcon;
        /// <summary>
        /// 评价图片
        /// </summary>
        public Texture2D appraisal;
        /// <summary>
        /// 总评价数
        /// </summary>
        public int iAppraisal = -1;
        /// <summary>
        /// 允许进入的角色等级
        /// </summary>
        public byte iLevel;
        /// <summary>
        /// 前置副本ID
        /// </summary>
        public int iFront;
        /// <summary>
        /// 状态，0为可进，1为打赢,2为未开放
        /// </summary>
        public byte state = 2;
        /// <summary>
        /// 描述
        /// </summary>
        public string strDes;
        /// <summary>
        /// 是否允许组队
        /// </summary>
        public bool isTeam;
    }

    /// <summary>
    /// GUI显示数据
    /// </summary>
    private GuiData guiData;

    /// <summary>
    /// GUI资源
    /// </summary>
    private GUIResource guiRes;

    private GUIStyle toolbarStyle;
    private GUIStyle selectedStyle;
    /// <summary>
    /// One toolbar cell per stage, centred horizontally; it is built in InitTrialsInfo and stays a
    /// default Rect if the list was still empty at Init.
    /// </summary>
    private Rect toolbarRect;
    private string[] toolbarLabel;

    /// <summary>
    /// Screen position, with y already flipped to GUI top-down, where the last counted drag step
    /// ended; the next step's distance is measured from here.
    /// </summary>
    private Vector2 lastTouchPos;

    /// <summary>
    /// True only when the current touch began inside touchRect, so drags that start elsewhere never
    /// scroll the cards.
    /// </summary>
    private bool isTouchRightRect;
    /// <summary>
    /// Set by the first drag step over the threshold; Ended snaps only when it is set, so a plain
    /// tap leaves iMiddle unchanged.
    /// </summary>
    private bool isTouchMove;
    /// <summary>
    /// Together with iLoadedFirstIcon, this gives the inclusive index range of allTowers treated as
    /// having icons loaded; dragging widens the range and release narrows it by freeing icons
    /// outside it.
    /// </summary>
    private int iLoadedLastIcon = 0;
    private int iLoadedFirstIcon = 0;
    /// <summary>
    /// Pixel offset added to every card's x in DrawCrossings while dragging; it is reset to 0 once
    /// Ended converts it into an iMiddle change.
    /// </summary>
    private float fStartX;
    /// <summary>
    /// Width of one card (rects[33]); this is the unit for turning drag pixels into index steps.
    /// </summary>
    private float fSingleWidth;
    /// <summary>
    /// Star spacing is the distance between two neighbouring star rects, once for the big centre
    /// stars and once for the small side stars.
    /// </summary>
    private float fBigStarWidth;
    private float fSmallStarWidth;
    /// <summary>
    /// rects[32] moved by the window origin in Init, because touch positions are in screen space
    /// while layout rects are relative to the window.
    /// </summary>
    private Rect touchRect;
    /// <summary>
    /// 当前居中的副本索引
    /// </summary>
    private static int iMiddle = 0;
    /// <summary>
    /// 可进栽入的次数
    /// </summary>
    private static int iSurplusTime = 3;
    /// <summary>
    /// 购买花费的元宝
    /// </summary>
    public static int iIngotForBuy = 2;
    /// <summary>
    /// 购买的次数
    /// </summary>
    private static int iTimeByBuy;
    /// <summary>
    /// 今日剩余购买次数
    /// </summary>
    private static int iSurplusBuyTime;
    /// <summary>
    /// 购买所花的货币类型，0为金元宝，1为银元宝
    /// </summary>
    public static int iMoneyForBuyTime;
    /// <summary>
    /// VIP level saved when the list arrived; InitTrialsInfo asks for fresh counts when the
    /// player's level has changed since.
    /// </summary>
    private static int iCurrVipLevel;
    /// <summary>
    /// List order is unlock order: the stage at i + 1 is the one opened by clearing stage i in
    /// InitAllTowerInfo, ModifyCrossingState and CheckCrossingState.
    /// </summary>
    private static List<Crossing> allTowers = new List<Crossing>();

    /// <summary>
    /// Close sets this to null, so the next Instance call builds a new object that needs Init
    /// again.
    /// </summary>
    private static ChooseTowerGUI chooseTrailsGUI = null;

    /// <summary>
    /// Drag distance since the last edge icon load; every 0.75 card widths loads one more icon on
    /// the side that is coming into view.
    /// </summary>
    private float fTouchMove;

    /// <summary>
    /// Private so that instances come only from Instance.
    /// </summary>
    private ChooseTowerGUI()
    {
    }

    public static ChooseTowerGUI Instance()
    {
        if (null == chooseTrailsGUI)
        {
            chooseTrailsGUI = new ChooseTowerGUI();
        }
        return chooseTrailsGUI;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // The window is single-UI and hidden until Open; its position and size come from the
        // layout resource.
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_ChooseTowerGUI;
        guiData.isSingleUI = true;

        guiRes = new GUIResource("ChooseTowerGUI");
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        //载入字体颜色
        toolbarStyle = new GUIStyle();
        // Normal cells use gold text on images[4], and the selected cell uses white text on
        // images[6].
        toolbarStyle.normal.textColor = new Color(223 / 255f, 190 / 255f, 91 / 255f, 1);
        toolbarStyle.onNormal.textColor = Color.white;
        toolbarStyle.font = CommonFont.commonFont;
        toolbarStyle.fontSize = CommonFont.bigSize;
        toolbarStyle.alignment = TextAnchor.MiddleCenter;
        toolbarStyle.normal.background = guiRes.images[4];
        toolbarStyle.onNormal.background = guiRes.images[6];
        selectedStyle = new GUIStyle();
        selectedStyle.alignment = TextAnchor.MiddleCenter;
        selectedStyle.active.background = guiRes.images[40];
        fSingleWidth = guiRes.rects[33].width;
        // For example, big star rects at x 100 and 130 give a 30-pixel step between the five
        // centre stars.
        fBigStarWidth = guiRes.rects[3].x - guiRes.rects[2].x;
        fSmallStarWidth = guiRes.rects[26].x - guiRes.rects[25].x;
        touchRect = guiRes.rects[32];
        touchRect.x += guiData.x;
        touchRect.y += guiData.y;

        // Called last because it reads guiRes.rects[4] and the touch fields set above.
        InitTrialsInfo();
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    /// <summary>
    /// 关闭GUI
    /// </summary>
    public void Close()
    {
        // Textures are released before the layout is freed; allTowers itself is kept, so reopening
        // reuses the data but loads the textures again.
        FreeIcons();
        guiData.isShow = false;
        chooseTrailsGUI = null;
        guiData = null;
        toolbarStyle = null;
        selectedStyle = null;
        guiRes.Free();
    }

    public void Action()
    {
        // Input is handled only while the window is shown, is the top GUI and has at least one
        // stage to scroll.
        if (guiData == null || !guiData.isShow)
        {
            return;
        }
        if (Control.guiManager.GetCurrentGUI().GetGUIData().id != guiData.id)
        {
            return;
        }
        if (allTowers.Count < 1)
        {
            return;
        }
        //检况手机屏幕触控
        if (Control.inputManager.GetTouchCount() > 0)
        {
            Vector2 pos = Control.inputManager.GetTouchPos(0);
            // Touch y counts up from the bottom of the screen, while GUI rects count down from the
            // top.
            pos.y = Screen.height - pos.y;
            switch (Control.inputManager.GetTouch(0).phase)
            {
                case TouchPhase.Began:
                    if (touchRect.Contains(pos))
                    {
                        isTouchRightRect = true;
                        lastTouchPos = pos;
                    }
                    else
                    {
                        isTouchRightRect = false;
                    }
                    break;
                case TouchPhase.Moved:
                    // Movement counts only after it exceeds 20 pixels from lastTouchPos, and then
                    // the whole delta is applied at once, so small jitter never shifts the cards.
                    if (isTouchRightRect && Vector2.Distance(lastTouchPos, pos) > 20)
                    {
                        isTouchMove = true;
                        // A positive delta (finger moving right) shifts the cards right and brings
                        // earlier stages into view, so the preload below goes to iLoadedFirstIcon
                        // - 1.
                        fStartX += (pos.x - lastTouchPos.x);
                        fTouchMove += (pos.x - lastTouchPos.x);
                        // For example, with fSingleWidth 200 the step is 150: a 160-pixel drag
                        // right loads the previous icon and leaves 10. At most one icon is loaded
                        // per Moved event.
                        if (fTouchMove >= fSingleWidth * 0.75f)
                        {
                            int iPre = iLoadedFirstIcon - 1;
                            if (iPre >= 0)
                            {
                                LoadCrossingIcon(allTowers[iPre]);
                                iLoadedFirstIcon = iPre;
                            }
                            fTouchMove -= fSingleWidth * 0.75f;
                        }
                        else if (fTouchMove <= -fSingleWidth * 0.75f)
                        {
                            int iPost = iLoadedLastIcon + 1;
                            if (iPost < allTowers.Count)
                            {
                                LoadCrossingIcon(allTowers[iPost]);
                                iLoadedLastIcon = iPost;
                            }
                            fTouchMove += fSingleWidth * 0.75f;
                        }
                        lastTouchPos = pos;
                    }
                    break;
                case TouchPhase.Ended:
                    if (isTouchMove)
                    {
                        // The offset is rounded to whole cards. For example, with fSingleWidth 200
                        // and fStartX 330: 1 from the division, plus 1 because the remainder 0.65
                        // is above 0.5, gives 2, and iMiddle drops by 2. With -330, C# % keeps the
                        // sign, giving -2, so iMiddle rises by 2 and isLeft is set.
                        int iaddMiddle = (int)(fStartX / fSingleWidth);
                        bool isLeft = false;
                        float fAddDecimal = (fStartX % fSingleWidth) / fSingleWidth;
                        if (fAddDecimal >= 0)
                        {
                            iaddMiddle += fAddDecimal > 0.5 ? 1 : 0;
                        }
                        else
                        {
                            isLeft = true;
                            iaddMiddle += fAddDecimal < -0.5 ? -1 : 0;
                        }
                        iMiddle -= iaddMiddle;
                        // The clamp keeps the centre on a real stage however far the finger
                        // travelled.
                        iMiddle = Mathf.Clamp(iMiddle, 0, allTowers.Count - 1);
                        // Loads the five-card window around the new centre; LoadCrossingIcon skips
                        // icons that are already present.
                        for (int i = Mathf.Max(0, iMiddle - 2); i <= Mathf.Min(allTowers.Count - 1, iMiddle + 2); i++)
                        {
                            LoadCrossingIcon(allTowers[i]);
                        }
                        // The tracked range is widened to cover that window before far icons are
                        // freed below.
                        iLoadedFirstIcon = Mathf.Min(iLoadedFirstIcon, Mathf.Max(0, iMiddle - 2));
                        iLoadedLastIcon = Mathf.Max(iLoadedLastIcon, Mathf.Min(allTowers.Count - 1, iMiddle + 2));
                        fStartX = 0;
                        isTouchRightRect = false;
                        isTouchMove = false;

                        int iMidNum = iMiddle;
                        // Only the side left behind by the drag is trimmed. A leftward drag
                        // (towards later stages) frees icons before iMiddle - 2, and a rightward
                        // drag frees those after iMiddle + 2.
                        if (isLeft)
                        {
                            int iMidLeft = (iMidNum >= 2) ? (iMidNum - 2) : 0;
                            if (iMidLeft > iLoadedFirstIcon)
                            {
                                for (int i = iLoadedFirstIcon; i < iMidLeft; i++)
                                {
                                    FreeCrossingIcon(allTowers[i]);
                                }
                                iLoadedFirstIcon = iMidLeft;
                            }
                        }
                        else
                        {
                            int iMidRight = iMidNum + 2;
                            if (iMidRight < iLoadedLastIcon)
                            {
                                for (int i = (iMidRight + 1); i <= iLoadedLastIcon; i++)
                                {
                                    FreeCrossingIcon(allTowers[i]);
                                }
                                iLoadedLastIcon = iMidRight;
                            }
                        }
                    }
                    break;
            }
        }//touch
    }

    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            // OnStatus runs before the window is drawn each frame.
            guiData.OnStatus();
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height),
                    Window, string.Empty, GUIStyle.none);
        }
    }

    /// <summary>
    /// Draws the background, the card strip, the description box, the remaining-entry and
    /// remaining-purchase counters and the close button; the background element frame is drawn
    /// after the content.
    /// </summary>
    private void Window(int windowId)
    {
        //显示通知框
        Graphics.DrawUIGB(0);
        //绘画副本信息
        DrawCrossings();
        //描述背景
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.Label(guiRes.rects[43], "描述：", CommonText.str18leftStyles[14]);
        //剩余进入次数
        GUI.Label(guiRes.rects[50], string.Empty + iSurplusTime, CommonText.str18leftStyles[2]);
        //剩余购买次数
        GUI.Label(guiRes.rects[51], string.Empty + iSurplusBuyTime, CommonText.str18leftStyles[2]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[8]);
        GUI.Label(guiRes.rects[56], "进入次数：", CommonText.str18leftStyles[3]);
        GUI.Label(guiRes.rects[49], "购买次数：", CommonText.str18leftStyles[3]);
        Graphics.DrawUIGBElement(0, guiData.width, guiData.height);

        // The close button goes through GUIEvent, so it obeys the same focus and input checks as
        // the other buttons.
        if (GUI.Button(guiRes.rects[47], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)EGUIEvent.Cancel);
        }
    }

    /// <summary>
    /// 绘画副本信息
    /// </summary>
    private void DrawCrossings()
    {
        if (allTowers == null || allTowers.Count < 1)
        {
            return;
        }
        //中间的副本
        float x = fStartX + guiRes.rects[34].x;
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        GUI.Label(guiRes.rects[5], "塔防", CommonText.str22middleStyles[6]);
        //没开放
        if (allTowers[iMiddle].state == 2)
        {
            GUI.DrawTexture(new Rect(x + guiRes.rects[11].x - guiRes.rects[34].x,
                    guiRes.rects[11].y, guiRes.rects[11].width, guiRes.rects[11].height), guiRes.images[11]);
            GUI.DrawTexture(new Rect(x + guiRes.rects[61].x - guiRes.rects[34].x,
                    guiRes.rects[61].y, guiRes.rects[61].width, guiRes.rects[61].height), guiRes.images[61]);
            GUI.Label(new Rect(x + guiRes.rects[17].x - guiRes.rects[34].x,
                    guiRes.rects[17].y, guiRes.rects[17].width, guiRes.rects[17].height), allTowers[iMiddle].strName,
                    CommonText.str18middleStyles[9]);
        }
        else
        {
            if (allTowers[iMiddle].icon != null)
            {
                GUI.DrawTexture(new Rect(x + guiRes.rects[11].x - guiRes.rects[34].x,
                    guiRes.rects[11].y, guiRes.rects[11].width, guiRes.rects[11].height), allTowers[iMiddle].icon);
            }
            GUI.DrawTexture(new Rect(x + guiRes.rects[18].x - guiRes.rects[34].x,
                guiRes.rects[18].y, guiRes.rects[18].width, guiRes.rects[18].height), guiRes.images[18]);
            float fStarX = x + guiRes.rects[24].x - guiRes.rects[34].x;
            // All five slots get an empty star, and the first iAppraisal of them are overlaid with
            // a filled star: 3 fills slots 0 to 2, and -1 (no rating) fills none.
            for (int i = 0; i < 5; i++)
            {
                GUI.DrawTexture(new Rect(fStarX, guiRes.rects[24].y, guiRes.rects[24].width, guiRes.rects[24].height), guiRes.images[24]);
                if (allTowers[iMiddle].iAppraisal > i)
                {
                    GUI.DrawTexture(new Rect(fStarX, guiRes.rects[24].y, guiRes.rects[24].width, guiRes.rects[24].height), guiRes.images[68]);
                }
                fStarX += fBigStarWidth;
            }

            GUI.Label(new Rect(x + guiRes.rects[17].x - guiRes.rects[34].x, guiRes.rects[17].y, guiRes.rects[17].width, guiRes.rects[17].height),
                allTowers[iMiddle].strName, CommonText.str18middleStyles[2]);
        }

        //未开放
        GUI.enabled = !(allTowers[iMiddle].state == 2);
        GUI.enabled = true;
        GUI.DrawTexture(new Rect(x + guiRes.rects[12].x - guiRes.rects[34].x,
                    guiRes.rects[12].y, guiRes.rects[12].width, guiRes.rects[12].height), guiRes.images[12]);
        GUI.DrawTexture(new Rect(x + guiRes.rects[57].x - guiRes.rects[34].x,
                guiRes.rects[57].y, guiRes.rects[57].width, guiRes.rects[57].height), guiRes.images[57]);
        GUI.DrawTexture(new Rect(x + guiRes.rects[63].x - guiRes.rects[34].x,
                    guiRes.rects[63].y, guiRes.rects[63].width, guiRes.rects[63].height), guiRes.images[63]);

        // Cards left of the centre are placed one rects[37].width further left each time, with
        // offsets taken relative to rects[37]; all of them down to index 0 are drawn, and any that
        // are not loaded have no icon.
        x = x - guiRes.rects[37].width;
        for (int i = iMiddle - 1; i >= 0; i--)
        {
            if (allTowers[i].state == 2)
            {
                GUI.DrawTexture(new Rect(x + guiRes.rects[9].x - guiRes.rects[37].x,
                    guiRes.rects[9].y, guiRes.rects[9].width, guiRes.rects[9].height), guiRes.images[11]);
                GUI.DrawTexture(new Rect(x + guiRes.rects[19].x - guiRes.rects[37].x,
                    guiRes.rects[19].y, guiRes.rects[19].width, guiRes.rects[19].height), guiRes.images[61]);
                GUI.Label(new Rect(x + guiRes.rects[30].x - guiRes.rects[37].x,
                    guiRes.rects[30].y, guiRes.rects[30].width, guiRes.rects[30].height), allTowers[i].strName,
                    CommonText.str18middleStyles[9]);
            }
            else
            {
                if (allTowers[i].icon != null)
                {
                    GUI.DrawTexture(new Rect(x + guiRes.rects[9].x - guiRes.rects[37].x,
                        guiRes.rects[9].y, guiRes.rects[9].width, guiRes.rects[9].height), allTowers[i].icon);
                }
                GUI.DrawTexture(new Rect(x + guiRes.rects[21].x - guiRes.rects[37].x,
                        guiRes.rects[21].y, guiRes.rects[21].width, guiRes.rects[21].height), guiRes.images[18]);
                float fStarX = x + guiRes.rects[23].x - guiRes.rects[37].x;
                for (int j = 0; j < 5; j++)
                {
                    GUI.DrawTexture(new Rect(fStarX, guiRes.rects[23].y, guiRes.rects[23].width, guiRes.rects[23].height), guiRes.images[24]);
                    if (allTowers[i].iAppraisal > j)
                    {
                        GUI.DrawTexture(new Rect(fStarX, guiRes.rects[23].y, guiRes.rects[23].width, guiRes.rects[23].height), guiRes.images[68]);
                    }
                    fStarX += fSmallStarWidth;
                }
                GUI.Label(new Rect(x + guiRes.rects[30].x - guiRes.rects[37].x,
                    guiRes.rects[30].y, guiRes.rects[30].width, guiRes.rects[30].height), allTowers[i].strName,
                    CommonText.str18middleStyles[2]);
            }
            GUI.DrawTexture(new Rect(x + guiRes.rects[10].x - guiRes.rects[37].x,
                guiRes.rects[10].y, guiRes.rects[10].width, guiRes.rects[10].height), guiRes.images[12]);
            GUI.DrawTexture(new Rect(x + guiRes.rects[64].x - guiRes.rects[37].x,
                guiRes.rects[64].y, guiRes.rects[64].width, guiRes.rects[64].height), guiRes.images[57]);
            GUI.DrawTexture(new Rect(x + guiRes.rects[65].x - guiRes.rects[37].x,
                guiRes.rects[65].y, guiRes.rects[65].width, guiRes.rects[65].height), guiRes.images[63]);
            x = x - guiRes.rects[37].width;
        }

        // Cards right of the centre start at rects[33].x and step right by the same
        // rects[37].width.
        x = fStartX + guiRes.rects[33].x;
        for (int i = iMiddle + 1; i < allTowers.Count; i++)
        {
            if (allTowers[i].state == 2)
            {
                GUI.DrawTexture(new Rect(x + guiRes.rects[13].x - guiRes.rects[33].x,
                    guiRes.rects[13].y, guiRes.rects[13].width, guiRes.rects[13].height), guiRes.images[11]);
                GUI.DrawTexture(new Rect(x + guiRes.rects[31].x - guiRes.rects[33].x,
                    guiRes.rects[31].y, guiRes.rects[31].width, guiRes.rects[31].height), guiRes.images[61]);
                GUI.Label(new Rect(x + guiRes.rects[48].x - guiRes.rects[33].x,
                    guiRes.rects[48].y, guiRes.rects[48].width, guiRes.rects[48].height), allTowers[i].strName,
                    CommonText.str18middleStyles[9]);
            }
            else
            {
                if (allTowers[i].icon != null)
                {
                    GUI.DrawTexture(new Rect(x + guiRes.rects[13].x - guiRes.rects[33].x,
                            guiRes.rects[13].y, guiRes.rects[13].width, guiRes.rects[13].height), allTowers[i].icon);
                }
                GUI.DrawTexture(new Rect(x + guiRes.rects[35].x - guiRes.rects[33].x,
                    guiRes.rects[35].y, guiRes.rects[35].width, guiRes.rects[35].height), guiRes.images[18]);
                float fStarX = x + guiRes.rects[36].x - guiRes.rects[33].x;
                for (int j = 0; j < 5; j++)
                {
                    GUI.DrawTexture(new Rect(fStarX, guiRes.rects[36].y, guiRes.rects[36].width, guiRes.rects[36].height), guiRes.images[24]);
                    if (allTowers[i].iAppraisal > j)
                    {
                        GUI.DrawTexture(new Rect(fStarX, guiRes.rects[36].y, guiRes.rects[36].width, guiRes.rects[36].height), guiRes.images[68]);
                    }
                    fStarX += fSmallStarWidth;
                }
                GUI.Label(new Rect(x + guiRes.rects[48].x - guiRes.rects[33].x,
                    guiRes.rects[48].y, guiRes.rects[48].width, guiRes.rects[48].height), allTowers[i].strName,
                    CommonText.str18middleStyles[2]);
            }
            GUI.DrawTexture(new Rect(x + guiRes.rects[14].x - guiRes.rects[33].x,
                guiRes.rects[14].y, guiRes.rects[14].width, guiRes.rects[14].height), guiRes.images[12]);
            GUI.DrawTexture(new Rect(x + guiRes.rects[66].x - guiRes.rects[33].x,
                guiRes.rects[66].y, guiRes.rects[66].width, guiRes.rects[66].height), guiRes.images[57]);
            GUI.DrawTexture(new Rect(x + guiRes.rects[67].x - guiRes.rects[33].x,
                guiRes.rects[67].y, guiRes.rects[67].width, guiRes.rects[67].height), guiRes.images[63]);
            x = x + guiRes.rects[37].width;
        }
        // The description always belongs to the centred stage.
        GUI.Label(guiRes.rects[44], allTowers[iMiddle].strDes, CommonText.str18upperleftStyles[2]);
        // The toolbar highlights the cell for iMiddle; its return value is not assigned, so
        // iMiddle changes only through dragging.
        GUI.Toolbar(toolbarRect, iMiddle, toolbarLabel, toolbarStyle);

        // Quick and team buttons work only for stages that are not locked, and the team button
        // appears only when isTeam is set; locked stages get grey buttons whose clicks are
        // ignored.
        if (allTowers[iMiddle].state != 2)
        {
            if (GUI.Button(guiRes.rects[52], "快速", CommonStyle.buttonGreenStyle2))
            {
                GUIEvent((int)EGUIEvent.MetionTwo);
            }
            //组队按钮
            if (allTowers[iMiddle].isTeam)
            {
                if (GUI.Button(guiRes.rects[54], "组队", CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)EGUIEvent.MetionOne);
                }
            }
        }
        else
        {
            GUI.Button(guiRes.rects[52], "快速", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[54], "组队", CommonStyle.buttonGrayStyle2);
        }
    }

    /// <summary>
    /// Always -1; this window reports no clicked button.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }

    #region IGUIElement 成员

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// The event type is recorded in guiManager before the checks, and the event is then dropped
    /// unless the window has focus and input is enabled.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        switch (eventType)
        {
            case (int)EGUIEvent.Cancel:
                Control.guiManager.CloseGUI();   //关闭
                break;
            case (int)EGUIEvent.MetionOne:
                // Team entry passes the centred stage's name, id and icon path to TeamGUI when
                // entries remain; otherwise the buy prompt opens.
                if (iMiddle >= 0)
                {
                    if (iSurplusTime > 0)
                    {
                        Control.guiManager.OpenGUI(TeamGUI.Instance().InitAttribute(allTowers[iMiddle].strName, allTowers[iMiddle].iCroID, allTowers[iMiddle].strIcon));
                    }
                    else
                    {
                        ShowBuyQuestion();
                    }
                }
                break;
            case (int)EGUIEvent.MetionTwo:
                if (iSurplusTime > 0)
                {
                    // Quick entry loads the centred stage by id when entries remain; otherwise the
                    // buy prompt opens.
                    Control.sceneManager.HandleLoginFuben(true, allTowers[iMiddle].iCroID);
                }
                else
                {
                    ShowBuyQuestion();
                }
                break;
        }
    }

    private void ShowBuyQuestion()
    {
        // While purchases remain, the prompt shows the price and the entries per purchase, and
        // BuyTowerTimeQuestion handles the answer. Currency 1 (silver) adds a line that gold is
        // charged for any silver shortfall. With no purchases left, only an info box opens.
        if (iSurplusBuyTime > 0)
        {
            string str = string.Empty;
            if (iMoneyForBuyTime == 1)
            {
                str += string.Format("次数不足,是否花费{0}银元宝购买{1}次\n\n(银元宝不足时将扣除等值金元宝)", iIngotForBuy, iTimeByBuy);
            }
            else
            {
                str += string.Format("次数不足,是否花费{0}金元宝购买{1}次", iIngotForBuy, iTimeByBuy);
            }
            QuestionGUI question = new QuestionGUI(str, new BuyTowerTimeQuestion(), null, -1f);
            Control.guiManager.OpenGUI(question);
        }
        else
        {
            ShowInfoGUI show = new ShowInfoGUI(false, "今日所有进入次数已经用完,请明天再来", string.Empty, null);
            Control.guiManager.OpenGUI(show);
        }
    }

    #endregion

    #region IGUI 成员

    public void SetFoucs(bool ok)
    {
        // GUIEvent ignores every button while this is false.
        guiData.isFocus = ok;
    }

    #endregion

    /// <summary>
    /// 保存所有副本信息
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="result"></param>
    public static void InitAllTowerInfo(Message msg, int result)
    {
        // Fields are read in a fixed order that must match the server: byte entries left, byte
        // purchases left, byte currency, int price, then byte entries per purchase.
        iCurrVipLevel = VIPManager.iPlayerVIPLevel;
        iSurplusTime = msg.GetByte();
        iSurplusBuyTime = msg.GetByte();
        iMoneyForBuyTime = msg.GetByte();
        iIngotForBuy = msg.GetInt();
        iTimeByBuy = msg.GetByte();
        // Each stage record is name string, int id, icon path string (empty becomes "_icon"), int
        // prerequisite id, byte level, byte team flag (0 means team allowed), then description
        // string.
        int tmpCount = msg.GetShort();
        // Maps stage id to list index; a repeated id makes Dictionary.Add throw.
        Dictionary<int, int> tmpAll = new Dictionary<int, int>();
        allTowers = new List<Crossing>();
        for (int i = 0; i < tmpCount; i++)
        {
            Crossing tmpCro = new Crossing();
            tmpCro.strName = msg.GetString();
            tmpCro.iCroID = msg.GetInt();
            tmpCro.strIcon = msg.GetString();
            if (string.Empty == tmpCro.strIcon)
            {
                tmpCro.strIcon = "_icon";
            }
            tmpCro.iFront = msg.GetInt();
            tmpCro.iLevel = msg.GetByte();

            tmpCro.isTeam = (0 == msg.GetByte());
            tmpCro.strDes = msg.GetString();
            // Only the first stage can open here, and only when the player meets its level and
            // result is 0; the others keep the default locked state 2.
            if (0 == i && PlayerManager.player.iLevel >= tmpCro.iLevel && 0 == result)
            {
                tmpCro.state = 0;
            }
            allTowers.Add(tmpCro);
            tmpAll.Add(tmpCro.iCroID, i);
        }//for

        // Cleared stages follow as int id plus short rating; for unknown ids the short is still
        // read so the records after it stay aligned.
        int tmpCount2 = msg.GetShort();
        int iLastOpenCro = -1;
        for (int i = 0; i < tmpCount2; i++)
        {
            int tmpCroId = msg.GetInt();
            if (tmpAll.ContainsKey(tmpCroId))
            {
                allTowers[tmpAll[tmpCroId]].iAppraisal = msg.GetShort();
                allTowers[tmpAll[tmpCroId]].state = 1;
                // Tracks the highest index among the cleared stages.
                if (iLastOpenCro <= tmpAll[tmpCroId])
                {
                    iLastOpenCro = tmpAll[tmpCroId];
                }
            }
            else
            {
                msg.GetShort();
            }
        }//for

        // Opens the stage right after the highest cleared one if it is locked and the level
        // allows. For example, with stages 0 and 2 cleared, stage 3 opens and stage 1 stays
        // locked.
        if (iLastOpenCro >= 0 && allTowers.Count > iLastOpenCro + 1
            && null != allTowers[iLastOpenCro + 1] && 2 == allTowers[iLastOpenCro + 1].state
            && allTowers[iLastOpenCro + 1].iLevel <= PlayerManager.player.iLevel)
        {
            allTowers[iLastOpenCro + 1].state = 0;
        }

        tmpAll = null;
    }

    #region 客户端数据修改

    /// <summary>
    /// 客户端修改副本进入次数
    /// </summary>
    /// <param name="crossingID">副本ID</param>
    public static void ModifyEnterTime(int crossingID)
    {
        // Uses up one entry only if the id belongs to this list, then refreshes the tower-defense
        // blinking hint in the fight GUI with the new count.
        foreach (Crossing cro in allTowers)
        {
            if (cro.iCroID == crossingID)
            {
                iSurplusTime--;
                Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.tafang);
                Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.tafang, true, iSurplusTime);
                break;
            }
        }
    }

    /// <summary>
    /// 客户端修改副本状态
    /// </summary>
    /// <param name="crossingID">副本ID</param>
    public static void ModifyCrossingState(int crossingID, byte app)
    {
        // Keeps the best rating: for example, a stored 2 becomes 4 when app is 4 and stays 2 when
        // app is 1. Only the first clear checks whether the next stage can open.
        for (int i = 0; i < allTowers.Count; i++)
        {
            if (allTowers[i].iCroID == crossingID)
            {
                if (allTowers[i].iAppraisal < app)
                {
                    allTowers[i].iAppraisal = app;
                }

                if (allTowers[i].state != 1)
                {
                    allTowers[i].state = 1;
                    if (i + 1 < allTowers.Count && null != allTowers[i + 1]
                        && 2 == allTowers[i + 1].state && PlayerManager.player.iLevel >= allTowers[i + 1].iLevel)
                    {
                        allTowers[i + 1].state = 0;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// 改变副本开放状态
    /// </summary>
    /// <param name="crossingID"></param>
    /// <param name="isOpen"></param>
    public static void ChangeCrossingState(int crossingID, bool isOpen)
    {
        if (allTowers == null || allTowers.Count < 1)
        {
            return;
        }
        // An id that is not in the list changes nothing.
        int pos = -1;
        for (int i = 0; i < allTowers.Count; i++)
        {
            if (allTowers[i].iCroID == crossingID)
            {
                pos = i;
                break;
            }
        }
        if (-1 == pos)
        {
            return;
        }

        // Opening marks every earlier stage not yet cleared as cleared with rating 0, and makes
        // this stage enterable with no rating.
        if (isOpen)
        {
            for (int i = 0; i < pos; i++)
            {
                if (allTowers[i].state != 1)
                {
                    allTowers[i].state = 1;
                    allTowers[i].iAppraisal = 0;
                }
            }

            allTowers[pos].state = 0;
            allTowers[pos].iAppraisal = -1;
        }
        else
        {
            // Closing makes the stage before pos enterable with no rating and locks pos and
            // everything after it. For example, with pos 3, stage 2 becomes state 0 and stages 3
            // onward become 2. At pos 0, stage 0 becomes enterable and locking starts at 1.
            if (pos - 1 >= 0)
            {
                allTowers[pos - 1].state = 0;
                allTowers[pos - 1].iAppraisal = -1;
            }
            else
            {
                allTowers[pos].state = 0;
                allTowers[pos].iAppraisal = -1;
                pos++;
            }

            for (int i = pos; i < allTowers.Count; i++)
            {
                if (allTowers[i].state != 2)
                {
                    allTowers[i].state = 2;
                    allTowers[i].iAppraisal = -1;
                }
            }
        }
    }

    /// <summary>
    /// 刷新今日剩余进入时间
    /// </summary>
    /// <param name="msg">消息</param>
    /// <param name="isbuy">后台是否购买了次数</param>
    public static void RefreshJontTime(Message msg, bool isbuy)
    {
        // After a purchase, the price is deducted locally in the configured currency and recorded
        // in Statistics. In all cases, the message must then hold the entries-left byte followed
        // by the purchases-left byte.
        if (isbuy)
        {
            if (iMoneyForBuyTime == 1)
            {
                Control.playerManager
                    .AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -iIngotForBuy, 1);
                Statistics.UseCoins("塔防-购买次数", 1, "银元宝", iIngotForBuy);
            }
            else
            {
                Control.playerManager
                    .AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iIngotForBuy, 1);
                Statistics.UseCoins("塔防-购买次数", 1, "金元宝", iIngotForBuy);
            }
        }

        iSurplusTime = msg.GetByte();
        iSurplusBuyTime = msg.GetByte();
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public static void ClearTowerInfo()
    {
        // With the list empty, the next InitTrialsInfo call asks the server for the stages again.
        allTowers.Clear();
    }
    #endregion
    /// <summary>
    /// 获取副本评价
    /// </summary>
    /// <param name="crossingId"></param>
    /// <returns></returns>
    public static int GetCrossingBestAppraisal(int crossingId)
    {
        // Returns -1 both for an unknown id and for a stage that has no rating.
        if (allTowers != null)
        {
            foreach (Crossing c in allTowers)
            {
                if (c.iCroID == crossingId)
                {
                    return c.iAppraisal;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// 根据值确定评价F,D,C,B,A,S,SSS
    /// </summary>
    private static Texture2D GetAppraisalTex(int value, bool isSmall)
    {
        // Ratings 0 to 6 map to textures F, D, C, B, A, S and SSS, with the suffix added for the
        // small version; any other value gives null.
        string _smallFlag = string.Empty;
        if (isSmall)
        {
            _smallFlag = "_xiao";
        }

        switch (value)
        {
            case 0:
                return Resources.Load(string.Format("UI3/sys_fuben_F{0}", _smallFlag), typeof(Texture2D)) as Texture2D;
            case 1:				
                return Resources.Load(string.Format("UI3/sys_fuben_D{0}", _smallFlag), typeof(Texture2D)) as Texture2D;
            case 2:
                return Resources.Load(string.Format("UI3/sys_fuben_C{0}", _smallFlag), typeof(Texture2D)) as Texture2D;
            case 3:
                return Resources.Load(string.Format("UI3/sys_fuben_B{0}", _smallFlag), typeof(Texture2D)) as Texture2D;
            case 4:
                return Resources.Load(string.Format("UI3/sys_fuben_A{0}", _smallFlag), typeof(Texture2D)) as Texture2D;
            case 5:
                return Resources.Load(string.Format("UI3/sys_fuben_S{0}", _smallFlag), typeof(Texture2D)) as Texture2D;
            case 6:
                return Resources.Load(string.Format("UI3/sys_fuben_SSS{0}", _smallFlag), typeof(Texture2D)) as Texture2D;
        }
        return null;
    }
    /// <summary>
    /// 加载副本图标
    /// </summary>
    private void FirstLoadCrossingsIcons()
    {
        // The loaded range is first reset to empty (first = Count, last = -1), then filled from
        // iMiddle - 2. Five icons load when iMiddle is at least 2, else three, capped by Count.
        // For example, iMiddle 4 loads 2 to 6, while iMiddle 0 or 1 loads 0 to 2.
        iLoadedFirstIcon = allTowers.Count;
        iLoadedLastIcon = -1;
        int firstMidle = iMiddle;
        int thisFirst = (firstMidle >= 2) ? (firstMidle - 2) : 0;
        int thisGetMax = thisFirst + ((firstMidle >= 2) ? 5 : 3);
        if (thisFirst > iLoadedFirstIcon && thisGetMax < iLoadedLastIcon)
        {
            return;
        }
        if (allTowers.Count > thisFirst)
        {
            LoadCrossingIcon(allTowers[thisFirst]);
            iLoadedFirstIcon = thisFirst;
            if (iLoadedLastIcon == -1)
            {
                iLoadedLastIcon = thisFirst;
            }
            
            for (int i = thisFirst + 1; i < allTowers.Count; i++)
            {
                if (i >= thisGetMax)
                {
                    break;
                }
                LoadCrossingIcon(allTowers[i]);
                iLoadedLastIcon = i;
            }
        }
    }

    /// <summary>
    /// 加载副本图标
    /// </summary>
    private void LoadCrossingIcon(Crossing cro)
    {
        // Locked stages get no textures. The icon loads at 60×60 from strIcon, and the small
        // rating texture loads only when a rating exists; each loads once while its field is null.
        if (cro != null && cro.state != 2)
        {
            if (cro.icon == null)
            {
                cro.icon = Resource.ImageFile(cro.strIcon, 60, 60, false, false);
            }

            if (cro.iAppraisal != -1)
            {
                if (cro.appraisal == null)
                {
                    cro.appraisal = GetAppraisalTex(cro.iAppraisal, true);
                }
            }
        }
    }

    /// <summary>
    /// 释放副本图标
    /// </summary>
    /// <param name="cro"></param>
    private void FreeCrossingIcon(Crossing cro)
    {
        // The icon is destroyed, and the rating texture from Resources.Load is unloaded. Both
        // fields go back to null, so LoadCrossingIcon loads them again later.
        if (cro == null)
        {
            return;
        }

        if (cro.icon != null)
        {
            UnityEngine.Object.Destroy(cro.icon);
            cro.icon = null;
        }

        if (cro.appraisal != null)
        {
            Resources.UnloadAsset(cro.appraisal);
            cro.appraisal = null;
        }
    }

    /// <summary>
    /// 释放副本图标
    /// </summary>
    private void FreeIcons()
    {
        // Does the same as FreeCrossingIcon for every stage, whatever the tracked loaded range
        // says.
        if (allTowers == null || allTowers.Count < 1)
        {
            return;
        }
        foreach (Crossing cro in allTowers)
        {
            if (cro.icon != null)
            {
                UnityEngine.Object.Destroy(cro.icon);
                cro.icon = null;
            }

            if (cro.appraisal != null)
            {
                Resources.UnloadAsset(cro.appraisal);
                cro.appraisal = null;
            }
        }
    }

    /// <summary>
    /// 进入重载副本信息
    /// </summary>
    public void InitTrialsInfo()
    {
        // With no stage data, this only asks the server and returns, leaving the toolbar and icons
        // unset until a later call.
        if (allTowers == null || allTowers.Count < 1)        //没获取到副本信息时
        {
            Control.playerManager.HandleGetAllTowerInfo(true);
            return;
        }
        else
        {
            // One toolbar entry per stage, with the entries left null; cells are rects[4].width
            // wide. For example, 5 stages of 40 give a 200-pixel bar starting at Screen.width / 2
            // - 100.
            toolbarLabel = new string[allTowers.Count];
            toolbarRect = new Rect(Screen.width / 2 - guiRes.rects[4].width * toolbarLabel.Length / 2, guiRes.rects[4].y,
                guiRes.rects[4].width * toolbarLabel.Length, guiRes.rects[4].height);
            FirstLoadCrossingsIcons();

            // A VIP level change since the list arrived triggers a server refresh of the entry
            // counts.
            int _newVip = VIPManager.iPlayerVIPLevel;
            if (iCurrVipLevel != _newVip)
            {
                iCurrVipLevel = _newVip;
                Control.playerManager.HandleRefreshTrialsTowerCount(true, 2);
            }
        }
    }

    /// <summary>
    /// 促发的副本开放检测
    /// </summary>
    public static void CheckCrossingState()
    {
        // Finds the first cleared stage whose next stage is locked and opens that next stage if
        // the level allows, then stops either way. For example, states 1, 1, 2, 2 with the level
        // met become 1, 1, 0, 2.
        if (allTowers == null || allTowers.Count < 1)
        {
            return;
        }
        for (int i = 0; i < allTowers.Count; i++)
        {
            if (allTowers[i] == null)
            {
                continue;
            }
            if (allTowers[i].state == 1)
            {
                if (i + 1 < allTowers.Count && allTowers[i + 1] != null && allTowers[i + 1].state == 2)
                {
                    if (PlayerManager.player.iLevel >= allTowers[i + 1].iLevel)
                    {
                        allTowers[i + 1].state = 0;
                    }
                    break;
                }
            }
        }
    }
}
