/*
 * Drives a two-tab Unity IMGUI window for team competition. One tab manages the player's team:
 * leaving, inviting, signing up, entering the battlefield and picking a teammate. The other tab is
 * a scrollable ranking list. Init builds the layouts, member row rectangles and scroller. Action
 * updates the scroll range each frame. Draw runs the window callback, which draws the active tab.
 * Every button funnels through GUIEvent, which checks focus and input state and then routes the
 * event code to the handler for the current tab, so the same number means different things on each
 * tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AthleticsMainGUI : IGUI
{
    /// <summary>
    /// Tab indices compared against SelectTab; the field starts at 0, so the window opens on
    /// TAB_ATHLETICS.
    /// </summary>
    public const int TAB_ATHLETICS = 0;
    public const int TAB_TOP = 1;
    public readonly string[] TabNames = { "竞技", "排行" };
    private GuiData guiData;
    public GUIStyle buttonStyle;
    private int SelectTab;
    private GUIResource mainGUIRes;
    private GUIResource topGUIRes;
    /// <summary>
    /// Competition mode chosen for sign-up: -1 after Init, and 3 when the sign-up button is
    /// pressed. ClansGUIEvent case 5 ignores any mode other than 1 or 3.
    /// </summary>
    private int iJoinMode;
    /// <summary>
    /// Set when the invite picker is opened; SetTarget sends an invite only while this is true,
    /// then clears it.
    /// </summary>
    private bool isInviting;
    private int iSelectedTarget;
    /// <summary>
    /// Four rows of six rectangles for the teammate list: five text cells plus one full-width hit
    /// area per row.
    /// </summary>
    private Rect[][] memeberRects;
    /// <summary>
    /// Row currently highlighted in the teammate list; iLastSelectedIndex holds the previous one so
    /// repeated clicks on the same row do not reopen the menu.
    /// </summary>
    private int iSelectedIndex;
    private int iLastSelectedIndex;
    private Slide slide;
    private bool isShowDes;
    private GUIResource desRes;
    public AthleticsMainGUI()
    {
    }
    /// <summary>
    /// Shared ranking data; null or empty means no rows are drawn and the scroll range is not
    /// updated.
    /// </summary>
    private static RankInfo[] rankList = null;
    /// <summary>
    /// Parallel arrays: each label pairs with the event code at the same index.
    /// </summary>
    public static string[] MenuInfo = { "查看", "邮件", "添加好友", "取消" };
    public static int[] MenuItem = { 104, 105, 103, 0 };

    public void Init()
    {
        // The window's position and size come from the main layout's origin and size, so all three
        // layouts are drawn inside that one window.
        mainGUIRes = new GUIResource("AthleticsMainGUI", true, -1, -1);
        topGUIRes = new GUIResource("AthleticsTopGUI", true, -1, -1);
        desRes = new GUIResource("AthleticsDesGUI", true, -1, -1);
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_AthleticsMainGUI;
        guiData.x = (int)mainGUIRes.ox;
        guiData.y = (int)mainGUIRes.oy;
        guiData.width = mainGUIRes.width;
        guiData.height = mainGUIRes.height;

        buttonStyle = new GUIStyle();
        buttonStyle.font = CommonFont.commonFont;
        buttonStyle.fontSize = CommonFont.normalSize;
        buttonStyle.alignment = TextAnchor.MiddleCenter;
        buttonStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up");
        buttonStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down");
        buttonStyle.normal.textColor = CommonText.textColors[2];
        // Asks for team data only once; later opens reuse whatever ClanManager already holds.
        if (!ClanManager.isHadGetClanInfo)
        {
            Control.playerManager.HandleGetClanInfo(true, null);
        }

        // Row pitch is the vertical gap between two layout cells. If rects[5].y is 100 and
        // rects[41].y is 130, the four rows sit at y = 100, 130, 160 and 190.
        float height = mainGUIRes.rects[41].y - mainGUIRes.rects[5].y;
        memeberRects = new Rect[4][];
        float y = mainGUIRes.rects[5].y;
        for (int i = 0; i < 4; i++)
        {
            memeberRects[i] = new Rect[6];
            memeberRects[i][0] = new Rect(mainGUIRes.rects[5].x, y, mainGUIRes.rects[5].width, mainGUIRes.rects[5].height);
            memeberRects[i][1] = new Rect(mainGUIRes.rects[18].x, y, mainGUIRes.rects[18].width, mainGUIRes.rects[18].height);
            memeberRects[i][2] = new Rect(mainGUIRes.rects[6].x, y, mainGUIRes.rects[6].width, mainGUIRes.rects[6].height);
            memeberRects[i][3] = new Rect(mainGUIRes.rects[13].x, y, mainGUIRes.rects[13].width, mainGUIRes.rects[13].height);
            memeberRects[i][4] = new Rect(mainGUIRes.rects[21].x, y, mainGUIRes.rects[21].width, mainGUIRes.rects[21].height);
            // Cell 5 starts at the first column and ends at the right edge of column rects[21], so
            // clicking anywhere on the row selects it.
            memeberRects[i][5] = new Rect(mainGUIRes.rects[5].x, y, mainGUIRes.rects[21].x - mainGUIRes.rects[5].x + mainGUIRes.rects[21].width, mainGUIRes.rects[5].height);
            y += height;
        }
        iJoinMode = -1;
        iSelectedIndex = iLastSelectedIndex = -1;
        // The scroller's area is the ranking viewport moved into screen space by the window
        // origin, because input is read in screen coordinates rather than window-local ones.
        slide = new Slide(OffsetRect(topGUIRes.rects[72], new Vector2(guiData.x, guiData.y)),
            Control.inputManager,
            -1,
            SlideType.UpDown,
            1000);
    }

    public void Free()
    {
        // Unloads the two button textures loaded in Init and nulls the style. Init must run again
        // before DrawMainTab can use buttonStyle.
        Resources.UnloadAsset(buttonStyle.normal.background);
        Resources.UnloadAsset(buttonStyle.active.background);
        buttonStyle = null;
        mainGUIRes.Free();
        topGUIRes.Free();
        desRes.Free();
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    public void Close()
    {
        guiData.isShow = false;
        // Closing also frees the layouts, so reopening relies on Init having been called again.
        Free();
    }

    public void Action()
    {
        // The scroll range is row count times row height. For example, 20 entries of 40-pixel rows
        // give a MaxLength of 800.
        if (rankList != null && rankList.Length > 0)
        {
            slide.MaxLength = rankList.Length * topGUIRes.rects[27].height;
            slide.Update();
        }
    }


    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            GUI.Window(guiData.id,
                new Rect(guiData.x, guiData.y, guiData.width, guiData.height),
                ShowWindow, string.Empty);
        }
    }

    private void ShowWindow(int iWindowID)
    {
        // Background first, then tab content, then the frame element, so the frame overlays the
        // content.
        Graphics.DrawUIGB(0);

        switch (SelectTab)
        {
            case TAB_ATHLETICS:
                DrawMainTab();
                break;
            case TAB_TOP:
                DrawTopTab();
                break;
            default:
                break;
        }
        Graphics.DrawUIGBElement(0, guiData.width, guiData.height);

        // The close button is drawn last so it stays on top. Event 0 is handled in GUIEvent before
        // tab routing and closes every GUI.
        if (GUI.Button(mainGUIRes.rects[19], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            return;
        }
    }

    /// <summary>
    /// Shifts a rectangle by a vector while keeping its size; used both for the window origin and
    /// for per-row scroll offsets.
    /// </summary>
    private Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    private void DrawTopTab()
    {

        // Subtracting the template row's origin makes the layout rectangles relative to the first
        // row inside the group. Adding the scroll position moves every row together as the slider
        // moves.
        Vector2 pos = new Vector2(-topGUIRes.rects[27].x, slide.CurrSlidePos - topGUIRes.rects[27].y);

        int iRank = -1;
        if (rankList != null && rankList.Length > 0)
        {
            // The group clips drawing to the viewport rectangle, so rows scrolled outside it are
            // not visible.
            GUI.BeginGroup(topGUIRes.rects[72]);
            for (int i = 0; i < rankList.Length; i++)
            {
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[12], pos), topGUIRes.images[12]);//编号底
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[16], pos), topGUIRes.images[12]);//角色底
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[19], pos), topGUIRes.images[12]);//积分底
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[10], pos), topGUIRes.images[10]);//区域底
                // The first three places show one of three medal images, images 78 to 80, chosen
                // by i. Later places print the number i + 1 using the horizontal span of rects[56]
                // at the medal's vertical position.
                if (i < 3)
                {
                    GUI.DrawTexture(OffsetRect(topGUIRes.rects[78], pos), topGUIRes.images[78 + i]);
                }
                else
                {
                    Rect rect = new Rect(topGUIRes.rects[56]);
                    rect.y = topGUIRes.rects[78].y;
                    GUI.Label(OffsetRect(rect, pos), Convert.ToString(i + 1), CommonText.str18middleStyles[2]);
                }
                GUI.Label(OffsetRect(topGUIRes.rects[4], pos), rankList[i].RoleName, CommonText.str18middleStyles[2]);
                GUI.Label(OffsetRect(topGUIRes.rects[18], pos), Convert.ToString(rankList[i].Value), CommonText.str18middleStyles[2]);
                GUI.DrawTexture(OffsetRect(topGUIRes.rects[38], pos), topGUIRes.images[38]);//线

                // Records the local player's 1-based place when their role id appears in the list;
                // with repeated ids the last match wins.
                if (rankList[i].RoleID == (int)PlayerManager.player.id)
                {
                    iRank = i + 1;
                }
                // Advances one row height so the next entry uses the same template rectangles
                // lower down.
                pos.y += topGUIRes.rects[27].height;
            }
            GUI.EndGroup();
        }

        GUI.Label(topGUIRes.rects[42], "排名", CommonText.str18middleStyles[14]);
        GUI.Label(topGUIRes.rects[3], "角色名称", CommonText.str18middleStyles[14]);
        GUI.Label(topGUIRes.rects[7], "积分", CommonText.str18middleStyles[14]);
        // Both labels share one button rectangle. Once the list has scrolled past one viewport
        // height, the button offers a jump back to the top (event 3); otherwise it offers a jump
        // to the bottom (event 2).
        if (slide.CurrSlidePos < -topGUIRes.rects[72].height)
        {
            if (GUI.Button(topGUIRes.rects[36], "排行榜前五名", CommonStyle.buttonStyle2))
            {
                GUIEvent(3);
            }
        }
        else
        {
            if (GUI.Button(topGUIRes.rects[36], "排行榜后五名", CommonStyle.buttonStyle2))
            {
                GUIEvent(2);
            }
        }
        GUI.DrawTexture(topGUIRes.rects[68], topGUIRes.images[38]);
        GUI.Label(topGUIRes.rects[69], "前十名获得勇者先锋称号", CommonText.str18middleStyles[14]);
        GUI.DrawTexture(topGUIRes.rects[40], topGUIRes.images[38]);
        GUI.DrawTexture(topGUIRes.rects[34], topGUIRes.images[34]);
        // When listed, the rank and points come from the list entry at iRank - 1. When not listed,
        // the rank shows "--" and the points come from the player's own record.
        if (iRank > 0)
        {
            GUI.Label(topGUIRes.rects[73], "恭喜你已上榜", CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[74], "排名：", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[75], Convert.ToString(iRank), CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[76], "积分:", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[77], Convert.ToString(rankList[iRank - 1].Value), CommonText.str18leftStyles[2]);
        }
        else
        {
            GUI.Label(topGUIRes.rects[73], "您未上榜", CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[74], "排名：", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[75], "--", CommonText.str18leftStyles[2]);
            GUI.Label(topGUIRes.rects[76], "积分:", CommonText.str18leftStyles[14]);
            GUI.Label(topGUIRes.rects[77], "" + PlayerManager.player.iAthleticsPoints, CommonText.str18leftStyles[2]);
        }


        GUI.DrawTexture(topGUIRes.rects[122], topGUIRes.images[38]);
    }

    private void DrawMainTab()
    {
        GUI.DrawTexture(mainGUIRes.rects[122], mainGUIRes.images[122]);
        GUI.DrawTexture(mainGUIRes.rects[53], mainGUIRes.images[53]);
        GUI.DrawTexture(mainGUIRes.rects[54], mainGUIRes.images[54]);
        // This sign-up button is drawn with the gray style and its click result is discarded, so
        // it never raises an event.
        GUI.Button(mainGUIRes.rects[55], "报名", CommonStyle.buttonGrayStyle2);
        if (ClanManager.isInAClan)
        {
            if (GUI.Button(mainGUIRes.rects[34], "脱离战队", CommonStyle.buttonStyle2))
            {
                GUIEvent(1);
            }

            // Invites are enabled only for a leader whose team is not full; otherwise a gray,
            // inert copy of the button is drawn in the same place.
            if (Control.clanManager.IsLocalPlayerLeader() && !Control.clanManager.IsClanFull())
            {
                if (GUI.Button(mainGUIRes.rects[36], "邀请加入", CommonStyle.buttonStyle2))
                {
                    GUIEvent(2);
                }
            }
            else
            {
                GUI.Button(mainGUIRes.rects[36], "邀请加入", CommonStyle.buttonGrayStyle2);
            }
            // What appears at rects[57] depends on the team level. Level 0 shows sign-up, which is
            // active only for the leader. Level 3 shows the button for entering the battlefield.
            // Any other level draws nothing there.
            if (ClanManager.ClanLevel == 0)
            {
                if (Control.clanManager.IsLocalPlayerLeader())
                {
                    if (GUI.Button(mainGUIRes.rects[57], "报名", buttonStyle))
                    {
                        // The mode must be set before GUIEvent(5), because case 5 reads iJoinMode
                        // to choose which level and member-count checks to apply.
                        iJoinMode = 3;//竞技3V3模式
                        GUIEvent(5);
                    }
                }
                else
                {
                    GUI.Button(mainGUIRes.rects[57], "报名", CommonStyle.buttonGrayStyle2);
                }
            }
            else if (ClanManager.ClanLevel == 3)
            {
                if (GUI.Button(mainGUIRes.rects[57], "进入战场", buttonStyle))
                {
                    GUIEvent(6);
                }
            }
        }
        else
        {
            if (GUI.Button(mainGUIRes.rects[59], "创建战队", CommonStyle.buttonStyle2))
            {
                GUIEvent(4);
            }
            GUI.Button(mainGUIRes.rects[57], "报名", CommonStyle.buttonGrayStyle2);
        }

        GUI.Label(mainGUIRes.rects[42], "角色名", CommonText.str18middleStyles[14]);
        GUI.Label(mainGUIRes.rects[3], "武将类型", CommonText.str18middleStyles[14]);
        GUI.Label(mainGUIRes.rects[7], "等级", CommonText.str18middleStyles[14]);
        GUI.Label(mainGUIRes.rects[9], "个人积分", CommonText.str18middleStyles[14]);
        GUI.Label(mainGUIRes.rects[15], "参赛场数", CommonText.str18middleStyles[14]);
        GUI.Label(mainGUIRes.rects[26], "战       队：", CommonText.str18leftStyles[14]);
        GUI.Label(mainGUIRes.rects[27], "参赛级别：", CommonText.str18leftStyles[14]);
        GUI.Label(mainGUIRes.rects[28], "胜       利：", CommonText.str18leftStyles[14]);
        GUI.Label(mainGUIRes.rects[29], "失       败：", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(mainGUIRes.rects[48], mainGUIRes.images[48]);
        GUI.DrawTexture(mainGUIRes.rects[30], mainGUIRes.images[48]);
        GUI.DrawTexture(mainGUIRes.rects[31], mainGUIRes.images[48]);
        GUI.DrawTexture(mainGUIRes.rects[32], mainGUIRes.images[48]);
        GUI.DrawTexture(mainGUIRes.rects[51], mainGUIRes.images[51]);
        GUI.Label(mainGUIRes.rects[40], "个人信息", CommonText.str18middleStyles[14]);
        GUI.Label(mainGUIRes.rects[44], "姓名：", CommonText.str18leftStyles[14]);
        GUI.Label(mainGUIRes.rects[45], PlayerManager.player.strName, CommonText.str18leftStyles[2]);
        GUI.Label(mainGUIRes.rects[46], "等级：", CommonText.str18leftStyles[14]);
        GUI.Label(mainGUIRes.rects[47], "" + PlayerManager.player.iLevel, CommonText.str18leftStyles[2]);
        GUI.Label(mainGUIRes.rects[49], "积分：", CommonText.str18leftStyles[14]);
        GUI.Label(mainGUIRes.rects[50], "" + PlayerManager.player.iAthleticsPoints, CommonText.str18leftStyles[2]);
        GUI.Label(mainGUIRes.rects[93], "胜利：", CommonText.str18leftStyles[14]);
        GUI.Label(mainGUIRes.rects[94], "失败:", CommonText.str18leftStyles[14]);
        // The leader marker is drawn here at rects[96]. For non-leaders, DrawClanMemebers draws
        // the same image at rects[95].
        if (Control.clanManager.IsLocalPlayerLeader())
        {
            GUI.DrawTexture(mainGUIRes.rects[96], mainGUIRes.images[95]);
        }
        GUI.DrawTexture(mainGUIRes.rects[2], mainGUIRes.images[122]);
        GUI.DrawTexture(mainGUIRes.rects[52], mainGUIRes.images[122]);
        GUI.Label(mainGUIRes.rects[97], ClanManager.iWinCount + "", CommonText.str18leftStyles[2]);
        GUI.Label(mainGUIRes.rects[98], ClanManager.iLoseCount + "", CommonText.str18leftStyles[2]);
        GUI.Label(mainGUIRes.rects[61], ClanManager.strClanLevel, CommonText.str18leftStyles[8]);
        GUI.Label(mainGUIRes.rects[62], ClanManager.strClanName, CommonText.str18leftStyles[2]);
        GUI.Label(mainGUIRes.rects[63], ClanManager.iClanWinCount + "", CommonText.str18leftStyles[2]);
        GUI.Label(mainGUIRes.rects[64], ClanManager.iClanLoseCount + "", CommonText.str18leftStyles[2]);
        GUI.DrawTexture(mainGUIRes.rects[33], mainGUIRes.images[122]);
        GUI.DrawTexture(mainGUIRes.rects[12], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[16], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[4], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[38], mainGUIRes.images[122]);
        GUI.DrawTexture(mainGUIRes.rects[22], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[24], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[25], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[10], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[11], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[17], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[20], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[69], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[70], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[71], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[76], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[78], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[80], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[81], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[82], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[89], mainGUIRes.images[12]);
        GUI.DrawTexture(mainGUIRes.rects[91], mainGUIRes.images[12]);
        // Teammates are drawn after the static frame, so their labels and hit areas lie above it.
        DrawClanMemebers(Control.clanManager.Members);
        if (GUI.Button(mainGUIRes.rects[99], "竞技规则", CommonStyle.buttonStyle2))
        {
            GUIEvent(7);
        }
        // The rules panel is drawn last so it covers the tab and catches clicks first. Event 7
        // opens it and event 8 closes it.
        if (isShowDes)
        {
            DrawDes();
        }
    }

    private void DrawDes()
    {
        GUI.DrawTexture(desRes.rects[17], desRes.images[17]);//描述cover
        GUI.DrawTexture(desRes.rects[42], desRes.images[42]);//描述背景
        GUI.Label(desRes.rects[43], "说明", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(desRes.rects[44], desRes.images[44]);//分割
        GUI.DrawTexture(desRes.rects[45], desRes.images[44]);//分割
        GUI.DrawTexture(desRes.rects[111], desRes.images[111]);
        GUI.DrawTexture(desRes.rects[112], desRes.images[112]);
        GUI.DrawTexture(desRes.rects[113], desRes.images[113]);
        GUI.DrawTexture(desRes.rects[115], desRes.images[115]);//背景
        GUI.DrawTexture(desRes.rects[39], desRes.images[39]);
        GUI.DrawTexture(desRes.rects[117], desRes.images[117]);//加个底色
        GUI.DrawTexture(desRes.rects[118], desRes.images[118]);//分隔线
        GUI.DrawTexture(desRes.rects[114], desRes.images[114]);
        // Event 8 clears isShowDes, so the panel disappears on the next repaint.
        if (GUI.Button(desRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(8);
        }
        GUI.Label(desRes.rects[4], "1）竞技开启时间为每周一、周三晚上9点；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[12], "2）竞技需要先进行报名才能参加,报名截止时间为8:50；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[5], "3）参与竞技战队成员人数必须达到所参加竞技模式人数要求才能报名；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[1], "4）除冠军战队外,玩家每天通过竞技获得的积分最多为12分；", CommonText.str18leftStyles[14]);
        GUI.Label(desRes.rects[2], "5）脱离战队后24小时内不能加入新的战队；", CommonText.str18leftStyles[14]);
        
    }

    private void DrawClanMemebers(ClanManager.Member[] memebers)
    {
        // An empty or null member list draws nothing, not even the non-leader marker below.
        if (memebers == null || memebers.Length < 1)
        {
            return;
        }
        if (!Control.clanManager.IsLocalPlayerLeader())
        {
            GUI.DrawTexture(mainGUIRes.rects[95], mainGUIRes.images[95]);
        }
        // iCount numbers only the members actually shown. The local player and null entries are
        // skipped, so with members [self, A, B], A lands in row 0 and B in row 1.
        int iCount = 0;
        for (int i = 0; i < memebers.Length; i++)
        {
            if (memebers[i] == null || memebers[i].iRoleId == PlayerManager.player.id)
            {
                continue;
            }

            // The highlighted row uses text style 3; the others use style 2.
            if (iSelectedIndex == iCount)
            {
                GUI.Label(memeberRects[iCount][0], memebers[i].strName, CommonText.str18middleStyles[3]);
                GUI.Label(memeberRects[iCount][1], memebers[i].generalName, CommonText.str18middleStyles[3]);
                GUI.Label(memeberRects[iCount][2], "LV" + memebers[i].iLevel, CommonText.str18middleStyles[3]);
                GUI.Label(memeberRects[iCount][3], "" + memebers[i].iIntegral, CommonText.str18middleStyles[3]);
                GUI.Label(memeberRects[iCount][4], "" + (memebers[i].iWinCount + memebers[i].iLoseCount), CommonText.str18middleStyles[3]);
            }
            else
            {
                GUI.Label(memeberRects[iCount][0], memebers[i].strName, CommonText.str18middleStyles[2]);
                GUI.Label(memeberRects[iCount][1], memebers[i].generalName, CommonText.str18middleStyles[2]);
                GUI.Label(memeberRects[iCount][2], "LV" + memebers[i].iLevel, CommonText.str18middleStyles[2]);
                GUI.Label(memeberRects[iCount][3], "" + memebers[i].iIntegral, CommonText.str18middleStyles[2]);
                GUI.Label(memeberRects[iCount][4], "" + (memebers[i].iWinCount + memebers[i].iLoseCount), CommonText.str18middleStyles[2]);
            }
            // The invisible button covers the whole row. A click always moves the highlight, but
            // the member menu opens only when the row differs from the last one picked. SetTarget
            // resets both indices, so the same row can be picked again after that.
            if (GUI.Button(memeberRects[iCount][5], string.Empty, GUIStyle.none))
            {
                iSelectedIndex = iCount;
                if (iLastSelectedIndex != iSelectedIndex)
                {
                    iLastSelectedIndex = iSelectedIndex;
                    // The role id is stored before raising event 3, because the menu built in case
                    // 3 is opened for iSelectedTarget.
                    iSelectedTarget = memebers[i].iRoleId;
                    GUIEvent(3);
                }
            }
            iCount++;
        }
    }

    private void ClansGUIEvent(int eventType)
    {
        switch (eventType)
        {
            case 1:
                // The penalty is the team ratio times the player's points, truncated toward zero.
                // For example, 0.2 × 57 = 11.4 becomes 11 points.
                int iLost = (int)(ClanManager.fRadito * PlayerManager.player.iAthleticsPoints);
                QuestionGUI q1 = new QuestionGUI(
                    String.Format("退出将扣除{0}积分且参赛场次清空，确认进行此操作吗？", iLost),
                    new ExitClanQuestion(), null, -1f);
                Control.guiManager.OpenGUI(q1);
                break;
            case 2:
                isInviting = true;
                // If another GUI is on top, it is closed first so the contact picker opens over
                // this window rather than over that GUI.
                if (Control.guiManager.GetCurrentGUI().GetGUIData().id != this.guiData.id)
                {
                    Control.guiManager.CloseGUI();
                }
                // The contact picker is placed just right of the invite button. The chosen player
                // comes back through OnSelectPlayer and then SetTarget, which sends the invite.
                Control.guiManager.OpenGUI(new MailContactGUI(
               (int)(mainGUIRes.rects[36].x + mainGUIRes.rects[36].width),
               (int)mainGUIRes.rects[36].y,
                new OnSelectPlayerCallBack(OnSelectPlayer), false, null));
                break;
            case 3:
                // Copies the shared friend menu so the removals below do not change SocialGUI's
                // arrays.
                List<string> nameList = new List<string>(SocialGUI.friendMenuInfo);
                List<int> eventList = new List<int>(SocialGUI.friendMenuItem);
                // Labels and event codes are removed separately by value. List.Remove drops only
                // the first match and does nothing if the value is absent, so the two lists stay
                // index-aligned only while each removed label matches a removed code.
                nameList.Remove("邮    件");
                nameList.Remove("邀请军团");
                nameList.Remove("黑 名 单");
                nameList.Remove("删除好友");
                eventList.Remove(105);
                eventList.Remove(107);
                eventList.Remove(109);
                eventList.Remove(108);
                // Leaders get two extra entries, with codes 501 and 502, appended to both lists in
                // the same order.
                if (Control.clanManager.IsLocalPlayerLeader())
                {
                    nameList.Add("踢出战队");
                    nameList.Add("转移队长");
                    eventList.Add(501);
                    eventList.Add(502);
                }
                // Input.mousePosition counts y from the bottom while IMGUI counts from the top, so
                // the y value is flipped with Screen.height.
                Control.guiManager.OpenGUI(new PlayerMenuGUI((int)(Input.mousePosition.x),
                    (int)(Screen.height - Input.mousePosition.y), iSelectedTarget,
                       string.Empty, nameList.ToArray(), eventList.ToArray(), null));
                break;
            case 4:
                Control.guiManager.OpenGUI(CreateClanGUI.Instance());
                break;
            case 5:
                // Sign-up is leader-only. The mode picks the checks: mode 1 checks the first level
                // requirement, and mode 3 checks the third level requirement plus at least 3
                // members. Any other mode returns without a message.
                if (Control.clanManager.IsLocalPlayerLeader())
                {
                    if (iJoinMode == 1)
                    {
                        if (PlayerManager.player.iLevel < ClanManager.iFirJoinLevelNeed)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2,
                                String.Format("需求等级为{0}", ClanManager.iFirJoinLevelNeed), false));
                            return;
                        }
                    }
                    else if (iJoinMode == 3)
                    {
                        if (PlayerManager.player.iLevel < ClanManager.iThiJoinLevelNeed)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2,
                                String.Format("需求等级为{0}", ClanManager.iThiJoinLevelNeed), false));
                            return;
                        }
                        if (ClanManager.iCount < 3)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2,
                                "竞技3V3模式需要至少3个成员才能报名!", false));
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                    // Each failed check returns before this point, so the request is sent only
                    // after every check for the chosen mode passes.
                    Control.playerManager.HandleApplyAthletics(true, (byte)iJoinMode,null);
                }
                else
                {
                    ShowInfoGUI q2 = new ShowInfoGUI(false, "只有队长才可以报名噢!", string.Empty, null);
                    Control.guiManager.OpenGUI(q2);
                }
                break;
            case 6:
                Control.playerManager.HandleLoginBattlefield(true, null, false);
                break;
            case 7:
                isShowDes = true;
                break;
            case 8:
                isShowDes = false;
                break;
            default:
                break;
        }
    }

    private void TopGUIEvent(int eventType)
    {
        switch (eventType)
        {
            // On the ranking tab, codes 2 and 3 move the scroller to its ends instead of the team
            // actions those codes mean on the other tab.
            case 2:
                slide.SlideToBottom();
                break;
            case 3:
                slide.SlideToTop();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the player id from the contact picker is used; the name and the invite requirement
    /// arguments are ignored.
    /// </summary>
    private void OnSelectPlayer(string strPlayerName, int iPlayerID, int iInviteNeedType, int iInviteNeedValue)
    {
        SetTarget(iPlayerID);
    }

    public void SetTarget(int id)
    {
        iSelectedTarget = id;
        // The invite goes out only when the picker was opened by the invite button and the id is
        // positive.
        if (isInviting && (iSelectedTarget >0))
        {
            Control.playerManager.HandleClanInvite(true, iSelectedTarget, null);
        }

        // Always clears the invite flag and the row selection, even when no invite was sent, so a
        // later row click opens the member menu again.
        isInviting = false;
        iSelectedIndex = -1;
        iLastSelectedIndex = -1;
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
        return guiData;
    }

    /// <summary>
    /// The event type is recorded in the GUI manager before the focus and input check, so it is
    /// stored even when the event itself is ignored.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        // Events are dropped unless this window has focus and the input manager reports an active
        // state.
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        if (eventType == 0)
        {
            Control.guiManager.CloseAllGUI();
            return;
        }

        // Every code except 0 is interpreted by the current tab's handler, so numbers such as 2
        // and 3 do different things on each tab.
        switch (SelectTab)
        {
            case TAB_ATHLETICS:
                ClansGUIEvent(eventType);
                break;
            case TAB_TOP:
                TopGUIEvent(eventType);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the focus flag that GUIEvent checks before acting on any button.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }
}
