/*
 * A popup contact picker drawn with Unity's immediate-mode GUI. The constructor picks which
 * contact categories show as tabs. Init places the window and the scrolling Slide, and must run
 * before Open, Action or Draw, since it creates guiData, guiRes and slide. Each frame, Action
 * closes the window on an outside click and rebuilds the nearby list when the tab changes.
 * DrawMainWindow then picks the list for the current tab, draws its rows and asks FriendsManager
 * for further pages when the user pulls past the end. A clicked row is stored, and at the end of
 * the same draw GUIEvent passes it to the callback and closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MailContactGUI : IGUI
{
    /// <summary>
    /// Used by setTabs when the constructor receives no tab array.
    /// </summary>
    public static readonly ECONTACT_TYPE[] DefaultTab = new ECONTACT_TYPE[] { ECONTACT_TYPE.CONTACT_MENTORSHIP, ECONTACT_TYPE.CONTACT_FRIEND, ECONTACT_TYPE.CONTACT_TEAM, ECONTACT_TYPE.CONTACT_NEARBY };

    /// <summary>
    /// Indexed by the integer value of ECONTACT_TYPE, so every tab type used must have a value
    /// below 8.
    /// </summary>
    private static string[] TabTitles = new string[] { "所有","好友","黑名单","最近","队友","附近", "师徒", "助战" };

    /// <summary>
    /// Parallel to listTabTitles: entry i of each describes the same tab.
    /// </summary>
    ECONTACT_TYPE[] listTabs;
    string[] listTabTitles;
    /// <summary>
    /// Refilled by OnCheckNearbyPlayers; Close sets it to null, so this instance is not reopened
    /// after Close.
    /// </summary>
    List<Friend> nearbyPlayerList = new List<Friend>();

    GuiData guiData;
    GUIResource guiRes;
    int x, y;
    OnSelectPlayerCallBack callBackFunc;
    bool isShowOffline;

    Rect windowRect;
    Rect gridRect;

    /// <summary>
    /// Written by the SelectionGrid in DrawMainWindow and read in Action. Both fields start at 0,
    /// so the nearby list is only filled when selectTab moves onto a nearby tab from a different
    /// index.
    /// </summary>
    int selectTab;
    int lastSelectTab;

    /// <summary>
    /// Category index used for FriendsManager counts, loading flags and page requests; equals the
    /// tab's type except for the substitute tab, which uses the friend category.
    /// </summary>
    int selectDataTab;
    List<Friend> selectList;

    /// <summary>
    /// -1 means no row chosen yet; any other value makes DrawMainWindow raise the select event.
    /// </summary>
    int iPlayerID = -1;
    string sPlayerName = string.Empty;

    Slide slide;

    /// <summary>
    /// Number of entries the category holds in total, compared with the rows drawn to decide
    /// whether another page can be requested.
    /// </summary>
    int listTotalCount;

    int iInviteNeedType = 0;
    int iInviteNeedValue = 0;


    /// <summary>
    /// An x or y of 0 or less centres the window on that axis in Init.
    /// </summary>
    public MailContactGUI(int x, int y, OnSelectPlayerCallBack callBackFunc, bool isShowOffline = false, ECONTACT_TYPE[] tabs = null)
    {
        this.x = x;
        this.y = y;
        this.callBackFunc = callBackFunc;
        this.isShowOffline = isShowOffline;
        setTabs(tabs);
    }

    void setTabs(ECONTACT_TYPE[] tabs)
    {
        listTabs = tabs;
        if (listTabs == null)
        {
            listTabs = DefaultTab;
        }
        listTabTitles = new string[listTabs.Length];
        for (int i = 0; i < listTabs.Length; i++)
        {
            listTabTitles[i] = TabTitles[(int)listTabs[i]];
        }
    }

    /// <summary>
    /// Turns each surrounding player into a Friend entry with the current scene name, marked online
    /// so the offline filter in DrawMainWindow never hides it.
    /// </summary>
    private /** 这个方法会刷新列表 */ void OnCheckNearbyPlayers()
    {
        nearbyPlayerList.Clear();
        List<TargetData> rap = Control.roleAroundManager.GetOtherPlayersAround(false);
        foreach (TargetData td in rap)
        {
            Friend f = new Friend();
            f.playerID = (int)td.lRoleId;
            f.playerName = td.strName;
            f.playerLevel = td.iLevel;
            f.ScenceName = Control.sceneManager.sceneName;
            f.isOnline = true;

            nearbyPlayerList.Add(f);
        }
    }

    /// <summary>
    /// Next page number to request for each tab index; created in Init with one zeroed entry per
    /// tab.
    /// </summary>
    byte[] pages;


    /// <summary>
    /// Runs every draw, so selectList and listTotalCount always follow the current tab. For the
    /// friend tab with offline players hidden, the total is onlineSocialsCount for the friend
    /// category; nearby and mentorship totals are just the list sizes.
    /// </summary>
    void OnSwitchList()
    {
        selectList = null;
        listTotalCount = 0;
        // Leaves selectList null, which makes DrawMainWindow draw no rows.
        if (listTabs == null || selectTab >= listTabs.Length) return;
        selectDataTab = (int)listTabs[selectTab];
        switch (listTabs[selectTab])
        {
            case ECONTACT_TYPE.CONTACT_FRIEND:
                selectList = FriendsManager.friendsList;
                if (isShowOffline)
                {
                    listTotalCount = FriendsManager.socialsCount[(int)ECONTACT_TYPE.CONTACT_FRIEND];
                }
                else
                {
                    listTotalCount = FriendsManager.onlineSocialsCount[(int)ECONTACT_TYPE.CONTACT_FRIEND];
                }
                break;
            case ECONTACT_TYPE.CONTACT_BLACK:
                selectList = FriendsManager.blackList;
                if (isShowOffline)
                {
                    listTotalCount = FriendsManager.socialsCount[(int)ECONTACT_TYPE.CONTACT_BLACK];
                }
                else
                {
                    listTotalCount = FriendsManager.onlineSocialsCount[(int)ECONTACT_TYPE.CONTACT_BLACK];
                }
                break;
            case ECONTACT_TYPE.CONTACT_RECENT:
                selectList = FriendsManager.chatsList;
                if (isShowOffline)
                {
                    listTotalCount = FriendsManager.socialsCount[(int)ECONTACT_TYPE.CONTACT_RECENT];
                }
                else
                {
                    listTotalCount = FriendsManager.onlineSocialsCount[(int)ECONTACT_TYPE.CONTACT_RECENT];
                }
                break;
            case ECONTACT_TYPE.CONTACT_TEAM:
                selectList = FriendsManager.teamMatesList;
                if (isShowOffline)
                {
                    listTotalCount = FriendsManager.socialsCount[(int)ECONTACT_TYPE.CONTACT_TEAM];
                }
                else
                {
                    listTotalCount = FriendsManager.onlineSocialsCount[(int)ECONTACT_TYPE.CONTACT_TEAM];
                }
                break;
            case ECONTACT_TYPE.CONTACT_NEARBY:
                selectList = nearbyPlayerList;
                listTotalCount = nearbyPlayerList.Count;
                break;
            case ECONTACT_TYPE.CONTACT_MENTORSHIP:
                selectList = PlayerManager.mentorshipManager.MentorshipList;
                listTotalCount = selectList.Count;
                break;
            case ECONTACT_TYPE.CONTACT_SUBSTITUTE:
                selectList = FriendsManager.substituteList;
                listTotalCount = FriendsManager.socialsCount[(int)ECONTACT_TYPE.CONTACT_FRIEND];
                // The substitute list is paged, counted and checked for loading as the friend
                // category.
                selectDataTab = (int)ECONTACT_TYPE.CONTACT_FRIEND;
                break;
        }
    }

    /// <summary>
    /// Rebuilds the titles exactly as setTabs does, then sizes and positions the window. Example:
    /// with x ≤ 0, a 600-wide window on a 1280-wide screen gets x = 340; with x = 900 the window
    /// would overrun, so it moves to x = 680.
    /// </summary>
    public void Init()
    {
        listTabTitles = new string[listTabs.Length];
        for (int i = 0; i < listTabs.Length; i++)
        {
            listTabTitles[i] = TabTitles[(int)listTabs[i]];
        }

        guiData = new GuiData();
        guiData.id = GUIDef.GUI_MailContact;
        guiRes = new GUIResource("MailContactGUI", true, -1, -1);

        guiData.width = guiRes.width;
        guiData.height = guiRes.height;

        if (x <= 0)
        {
            guiData.x = (Screen.width - guiData.width) / 2;
            guiData.x = guiData.x < 0 ? 0 : guiData.x;
        }
        else
        {
            guiData.x = (x + guiData.width > Screen.width ? (int)Screen.width - guiData.width : x);
        }

        if (y <= 0)
        {
            guiData.y = (Screen.height - guiData.height) / 2;
            guiData.y = guiData.y < 0 ? 0 : guiData.y;
        }
        else
        {
            guiData.y = (y + guiData.height > Screen.height ? (int)Screen.height - guiData.height : y);
        }

        windowRect = new Rect(guiData.x, guiData.y, guiData.width, guiData.height);

        // Shifted into screen coordinates because Slide reads screen input, while the rows are
        // drawn in coordinates local to the window.
        Rect slideRect = new Rect(guiRes.rects[16]);
        slideRect.x += windowRect.x;
        slideRect.y += windowRect.y;
        slide = new Slide(slideRect, Control.inputManager, -1, SlideType.UpDown, 1000);
        pages = new byte[listTabs.Length];

        gridRect = guiRes.rects[28];
        // With three or fewer tabs, each tab keeps a third of the full width and the grid is
        // centred. Example: a 300-wide grid with two tabs becomes 200 wide and moves 50 to the
        // right.
        if (listTabs.Length <= 3)
        {
            gridRect.width = guiRes.rects[28].width / 3 * listTabs.Length;
            gridRect.x += (guiRes.rects[28].width - gridRect.width) * 0.5f;
        }
    }

    public void Open()
    {
        // Requests fresh category counts for listTotalCount.
        FriendsManager.GetSocialityCount(true, null);
        guiData.isShow = true;

    }

    public void Close()
    {
        nearbyPlayerList.Clear();
        nearbyPlayerList = null;
        guiRes.Free();
        guiData.isShow = false;
    }

    public void Action()
    {
        if (guiData == null || !guiData.isShow) return;

        if (Control.inputManager.GetMouseButtonDown(0))
        {
            // Input.mousePosition counts y from the bottom of the screen, while GUI rects count it
            // from the top, so y is flipped.
            Vector2 v2 = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            //检查鼠标点击  
            if (!windowRect.Contains(v2))
            {
                GUIEvent((int)CONTACT_EVENT.CONTACT_CLOSE);
                return;
            }
        }

        if (lastSelectTab != selectTab)
        {
            // Only the nearby tab is rebuilt here; the other lists are owned by FriendsManager or
            // the mentorship manager.
            if (listTabs != null && selectTab < listTabs.Length && listTabs[selectTab] == ECONTACT_TYPE.CONTACT_NEARBY)
            {
                OnCheckNearbyPlayers();
            }
            lastSelectTab = selectTab;
        }


        slide.Update();
    }

    /// <summary>
    /// 绘制函数
    /// </summary>
    public void Draw()
    {
        if (guiData.isShow)       //可视状态下才绘制GUI  
        {
            GUI.Window(guiData.id, windowRect, DrawMainWindow, string.Empty, GUIStyle.none);

            GUI.BringWindowToFront(guiData.id);           //设置窗口总显示在最前，制造弹层效果  
        }
    }

    public void DrawMainWindow(int id)
    {
        // The list only scrolls while this window has focus.
        slide.Enable = guiData.isFocus;

        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);

        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        GUI.DrawTexture(guiRes.rects[10], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);


        GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);

        GUI.DrawTexture(guiRes.rects[29], guiRes.images[29]);
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);
        

        // All titles are laid out in a single row; the returned index becomes the new selected
        // tab.
        selectTab = GUI.SelectionGrid(gridRect, selectTab, listTabTitles, listTabTitles.Length, CommonStyle.selectionGridStyle2);

        // Called after the grid, so the rows drawn below match a tab changed in this same frame.
        OnSwitchList();

        int index = 0;
        // Group contents are relative to rects[16], so its position is subtracted from the
        // resource rects and the scroll position is added.
        Vector2 offset = new Vector2(-guiRes.rects[16].x, slide.CurrSlidePos - guiRes.rects[16].y);


        GUI.BeginGroup(guiRes.rects[16]);
        {
            if (selectList == null)
            {
            }
            else if (listTabs[selectTab] == ECONTACT_TYPE.CONTACT_SUBSTITUTE)
            {
                // Substitute rows show the invitation requirement text where other tabs show the
                // scene name.
                for (int i = 0; i < selectList.Count; i++)
                {
                    // Stops at the first offline entry, so with offline players hidden only the
                    // entries before it are shown.
                    if (!isShowOffline && !selectList[i].isOnline)
                        break;

                    GUI.DrawTexture(OffsetRect(guiRes.rects[3], offset), guiRes.images[3]);
                    GUI.Label(OffsetRect(guiRes.rects[26], offset), selectList[i].playerName, CommonText.str18leftStyles[0]);
              

                    GUI.Label(OffsetRect(guiRes.rects[21], offset), selectList[i].strInviteNeed, CommonText.str18leftStyles[0]);
                    GUI.Label(OffsetRect(guiRes.rects[22], offset), "LV" + selectList[i].playerLevel, CommonText.str18leftStyles[0]);

                    // The click counts only when Slide reports a click, so releasing a drag over a
                    // row does not select it.
                    if (GUI.Button(OffsetRect(guiRes.rects[19], offset), string.Empty, CommonStyle.rectEmptyButtonStyle) && slide.IsClick)
                    {
                        iPlayerID = selectList[i].playerID;
                        sPlayerName = selectList[i].playerName;
                        iInviteNeedType = selectList[i].iInviteNeedType;
                        iInviteNeedValue = selectList[i].iInviteNeedValue;
                    }
                    index++;

                    offset.y += guiRes.rects[19].height;
                }
            }
            else
            {
                for (int i = 0; i < selectList.Count; i++)
                {
                    if (!isShowOffline && !selectList[i].isOnline) break;
                    
                    GUI.DrawTexture(OffsetRect(guiRes.rects[3], offset), guiRes.images[3]);
                    GUI.Label(OffsetRect(guiRes.rects[26], offset), selectList[i].playerName, CommonText.str18leftStyles[0]);
                    GUI.Label(OffsetRect(guiRes.rects[21], offset), selectList[i].ScenceName, CommonText.str18leftStyles[0]);
                    GUI.Label(OffsetRect(guiRes.rects[22], offset), "LV" + selectList[i].playerLevel, CommonText.str18leftStyles[0]);

                    if (GUI.Button(OffsetRect(guiRes.rects[19], offset), string.Empty, CommonStyle.rectEmptyButtonStyle) && slide.IsClick)
                    {
                        iPlayerID = selectList[i].playerID;
                        sPlayerName = selectList[i].playerName;
                        iInviteNeedType = selectList[i].iInviteNeedType;
                        iInviteNeedValue = selectList[i].iInviteNeedValue;
                    }
                    index++;

                    offset.y += guiRes.rects[19].height;
                }
            }

            // Nearby and mentorship lists are complete locally, so only server-backed categories
            // get paging.
            if (listTabs[selectTab] != ECONTACT_TYPE.CONTACT_NEARBY && listTabs[selectTab] != ECONTACT_TYPE.CONTACT_MENTORSHIP)
            {
                // While a request for this category is pending, a loading label replaces the
                // paging logic.
                if (!FriendsManager.isGettingSocials[selectDataTab])
                {
                    // Example: six rows of height 40 give a scroll length of 240.
                    slide.MaxLength = index * guiRes.rects[19].height;
                    if (index < listTotalCount)
                    {
                        // During a drag, one extra hint row is drawn and the scroll length grows
                        // by one row so it can be pulled into view.
                        if (slide.IsDraging)
                        {
                            GUI.DrawTexture(OffsetRect(guiRes.rects[3], offset), guiRes.images[3]);

                            GUI.Label(OffsetRect(guiRes.rects[19], offset), "松开显示更多", CommonText.str18middleStyles[2]);

                            slide.MaxLength = (index + 1) * guiRes.rects[19].height;
                        }
                        else if (slide.CurrSlidePos < (guiRes.rects[16].height - slide.MaxLength))
                        {
                            FriendsManager.GetSociality(true, pages[selectTab], 6, (byte)selectDataTab, null);
                            pages[selectTab]++;
                        }
                    }
                }
                else
                {
                    GUI.Label(OffsetRect(guiRes.rects[19], offset), "正在加载……", CommonText.str18middleStyles[2]);
                }
            }

        }

        GUI.EndGroup();
       
        if (GUI.Button(guiRes.rects[47], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)CONTACT_EVENT.CONTACT_CLOSE);
        }

        //回调方法执行时已经包含了Close  
        if (iPlayerID != -1) GUIEvent((int)CONTACT_EVENT.CONTACT_SELECT_PLAYER);
    }

    /// <summary>
    /// Shifts a resource rect by the scroll and group offset, keeping its size.
    /// </summary>
    Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    void ApplySelect(Friend friend)
    {
    }

    /// <summary>
    /// Always reports 0.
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
        return guiData;
    }

    /// <summary>
    /// The status is recorded first, but the event is acted on only while the window has focus and
    /// the input manager's state is true. Since iPlayerID is not reset, an ignored selection is
    /// raised again on the next draw.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;

        if (!guiData.isFocus || !Control.inputManager.GetState()) return;
        switch (eventType)
        {
            case (int)CONTACT_EVENT.CONTACT_CLOSE:                   //关闭了通讯界面
                Control.guiManager.CloseGUI(GUIDef.GUI_MailContact);
                break;
            case (int)CONTACT_EVENT.CONTACT_SELECT_PLAYER: //请求在收件人加入该角色，关闭通讯录GUI
                // The callback receives the stored name, id and invitation requirement; the window
                // is closed whether or not a callback was given.
                if (callBackFunc != null)
                {
                    callBackFunc(sPlayerName, iPlayerID,iInviteNeedType,iInviteNeedValue);
                }
                Control.guiManager.CloseGUI(GUIDef.GUI_MailContact);
                break;
        }
    }

    /// <summary>
    /// Keeps the slide's enabled state in step with the focus flag.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        slide.Enable = guiData.isFocus = ok;
    }
}
