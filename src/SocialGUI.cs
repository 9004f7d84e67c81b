/*
 * Implements a tabbed social window drawn with Unity's immediate-mode GUI, with friends, mail,
 * mentorship and nearby-player pages. The host calls Init to build styles, layouts and scroll
 * controls, then Open, which forces a tab switch, empties the friend and mail lists and asks for
 * fresh counts. After that, Action runs each frame to advance scrolling and Draw renders the
 * window, and Close calls Free to release everything. Most clicks become numeric events through
 * GUIEvent, which records the event and, only when the window has focus and input is enabled,
 * passes it to the current tab's handler, so the same number means different things on different
 * tabs. The list pages share one pattern: row offsets come from the scroll position, and a
 * placeholder row that scrolls into view triggers the next page request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialGUI : IGUI
{
    #region 标签常量
    /// <summary>
    /// Tab ids double as indexes into TabNames; the first constructor looks up each visible tab's
    /// label as TabNames[tab], so the four constants must stay in step with the four names.
    /// </summary>
    public const int TAB_FRIENDS = 0;
    public const int TAB_MAILS = 1;
    public const int TAB_MENTORSHIP = 2;
    public const int TAB_NEARBY = 3;
    public readonly string[]TabNames = { "好友", "邮件", "师徒", "附近" };
    /// <summary>
    /// ShowTabs lists the tabs actually shown, in display order, and ShowNames holds their labels
    /// at the same positions; SelectIndex indexes these arrays, while SelectTab holds the tab id
    /// found at that index.
    /// </summary>
    private int[] ShowTabs= { TAB_FRIENDS, TAB_MAILS, TAB_MENTORSHIP, TAB_NEARBY };
    private string[] ShowNames = { "好友", "邮件", "师徒", "附近" };
    #endregion

    #region 邮箱标签
    /// <summary>
    /// Values of mailsTab: MailBox shows the inbox or, once a selected mail is cached, that mail's
    /// content; MailEdit shows the compose form.
    /// </summary>
    public const int MailBox = 0;
    public const int MailEdit = 1;
    #endregion

    #region GUI首次创建的资源
    /// <summary>
    /// Window data built in Init from the friends layout; its position, size and focus flag are
    /// read by the drawing and event code, so nearly every method needs Init to have run first.
    /// </summary>
    private GuiData guiData;
    private GUIStyle toggleStyle;
    private GUIStyle multiLineEditStyle;
    private GUIStyle singleLineEditStyle;
    private GUIStyle mailTextStyle;
    /// <summary>
    /// Textures loaded in Init from Resources and unloaded one by one in Free.
    /// </summary>
    Texture2D delTick;
    Texture2D attachmentIcon;
    Texture2D backMailIcon;
    Texture2D systemIcon;
    #endregion

    #region 标签滚动数据
    /// <summary>
    /// SelectIndex is a position in ShowTabs and SelectTab is the tab id at that position; SetTab
    /// keeps the two in step.
    /// </summary>
    private int SelectIndex = 0;
    private int SelectTab = TAB_FRIENDS;
    #endregion

    #region 好友标签资源
    private GUIResource friendsGuiRes;
    /// <summary>
    /// Points at one of the FriendsManager lists chosen by the relation events rather than holding
    /// a copy, so rows appear as the manager fills that list.
    /// </summary>
    private List<Friend> selectSocialList;
    /// <summary>
    /// friendsListPosY is the scroll offset returned by slideFriends each frame; friendsListLength
    /// is the content height handed to the slide, one row longer while a drag is in progress past
    /// the end.
    /// </summary>
    private float friendsListPosY = 0f;
    private Slide slideFriends;
    private float friendsListLength = 0f;
    /// <summary>
    /// Row count seen in the previous Action; any change triggers another icon-loading pass.
    /// </summary>
    private int lastSocialListCount = 0;
    #endregion

    #region 好友滚动数据
    /// <summary>
    /// socialPerPage is the page size sent with sociality requests; socialPage holds the next page
    /// number for each relation, indexed by socialTab, and is rebuilt by the reset event.
    /// </summary>
    private byte socialPerPage = 6;
    private int socialTab = 1;
    byte[] socialPage = new byte[6];
    /// <summary>
    /// Target of the single-friend bless event; the bless-all button sets it to -1 before raising
    /// the same event.
    /// </summary>
    private int selectRoleID = -1;
    /// <summary>
    /// Icon cache keyed by icon name, so friends sharing an icon share one texture;
    /// ReleasePlayerIcons frees every key.
    /// </summary>
    public Dictionary<string, Texture> loadedPlayerIcons = new Dictionary<string, Texture>();
    #endregion

    #region 邮件标签资源
    /// <summary>
    /// Separate layouts for the inbox list, the open mail and the compose form.
    /// </summary>
    private GUIResource mailBoxGuiRes;
    private GUIResource mailContentRes;
    private GUIResource mailEditRes;
    /// <summary>
    /// mailsTab is MailBox or MailEdit; currMailPage is the next inbox page to request, reset to 1
    /// by Open.
    /// </summary>
    private int mailsTab = 0;
    private short currMailPage = 1;
    private Slide slideMails;
    /// <summary>
    /// mailsListPosY and mailsListLength play the same scroll roles for the inbox as the friends
    /// pair does for the social list.
    /// </summary>
    private float mailsListPosY = 0f;
    private float mailsListLength = 0f;
    #endregion

    #region 附件滚动数据
    /// <summary>
    /// Mails marked with the row checkbox for batch deletion; clicking the checkbox cell adds or
    /// removes the mail object.
    /// </summary>
    List<Mail> mailsToDel = new List<Mail>();
    /// <summary>
    /// Draft being composed; Free sets it to null, and Init and SetMailRecv both create a new one
    /// when they find it null.
    /// </summary>
    Mail mailToPost = new Mail();
    /// <summary>
    /// Id of the mail being read, or -1 for none.
    /// </summary>
    long selectMailID = -1;
    /// <summary>
    /// Looks the selected id up in the mail manager's cache, yielding null for -1 or while the
    /// content has not arrived. The mail tab treats null as "show the inbox", so a clicked mail
    /// appears only once its entry is cached.
    /// </summary>
    Mail SelectedMail
    {
        get
        {
            return (selectMailID != -1 && Control.mailManager.MailCache.ContainsKey(selectMailID)) ? Control.mailManager.MailCache[selectMailID] : null;
        }
    }
    #endregion


    #region 公会、师徒标签资源
    private GUIResource mentorshipGuiRes;
    /// <summary>
    /// Holds a MentorshipGUI.TAB_TYPE value cast to int and chooses between the fellow list and the
    /// apprentice list; Init overwrites this starting value.
    /// </summary>
    private int iMentorshipTab = 1;
    /// <summary>
    /// References copied from the mentorship manager in Init and again in ModifySelfMentorship; the
    /// lists are read directly every frame while drawing.
    /// </summary>
    private Mentorship myMaster;
    private List<Mentorship> myRebellionl;
    private List<Mentorship> myPrentice;

    Mentorship selectedPrentice = null;             //当前选中师徒
    Slide mentorshipSlide = null;                   //师徒列表滚动条

    /// <summary>
    /// Row index clicked in the mentorship list, -1 for none; DrawMyPrentice copies the matching
    /// entry into selectedPrentice while drawing.
    /// </summary>
    private int iSelectedTarget = -1;
    #endregion

    #region 师徒权限
    private int iCanGetExp = 0;
    private bool isGraduate = false;
    /// <summary>
    /// Id of the first NPC whose name matched the search in Init; 0 means none matched, and the
    /// find-master event then does nothing.
    /// </summary>
    private int iNpcID = 0;
    #endregion

    #region 师门规则说明
    /// <summary>
    /// isShowDes shows the rules panel over the mentorship page; the rules button sets it, and
    /// Action clears it on a press outside the panel rect.
    /// </summary>
    private bool isShowDes = false;
    private GUIResource desGuiRes;
    private GUIStyle prayBtnStyle;
    #endregion

    #region 附近标签资源
    private GUIResource nearbyGuiRes;
    private SliderControl sliderNearby;
    /// <summary>
    /// fSliderY is the nearby list's current offset from sliderNearby; fTotalHeight is the row
    /// count times the row height, set when the nearby tab is entered.
    /// </summary>
    float fSliderY = 0f;
    float fTotalHeight = 0f;
    /// <summary>
    /// While true, the nearby tab shows only the empty-list message; SetTab clears it when entering
    /// the tab with at least one role and sets it again when switching to another tab.
    /// </summary>
    private bool isLoading = true;
    #endregion

    #region 附近标签滚动数据
    /// <summary>
    /// Row index of the nearby player last clicked, -1 for none; the nearby event uses it as an
    /// index into roleList.
    /// </summary>
    int iSelectedRole = -1;
    public List<TargetData> roleList;               //附近玩家列表
    #endregion

    /// <summary>
    /// Builds a window that shows only the given tabs. For example, tabs {TAB_MAILS, TAB_NEARBY}
    /// gives the labels TabNames[1] and TabNames[3], and tab TAB_NEARBY sets SelectIndex to 1.
    /// Every entry must be 0 to 3 to index TabNames. If tab is absent from tabs, SelectIndex stays
    /// 0; Open then falls back to ShowTabs[0] through SetTab.
    /// </summary>
    public SocialGUI(int[] tabs, int tab = TAB_FRIENDS)
    {
        SelectTab = tab;
        ShowTabs = tabs;
        ShowNames = new string[ShowTabs.Length];
        for (int i = 0; i < ShowTabs.Length; i++)
        {
            ShowNames[i] = TabNames[ShowTabs[i]];
            if (SelectTab == ShowTabs[i])
            {
                SelectIndex = i;
            }
        }
    }

    /// <summary>
    /// Shows all four tabs; any unread mail count above zero overrides the requested tab with the
    /// mail tab.
    /// </summary>
    public SocialGUI(int tab = TAB_FRIENDS)
    {
        if (Control.mailManager.NewMailCount > 0)
        {
            SelectTab = TAB_MAILS;
        }
        else
        {
            SelectTab = tab;
        }
        for (int i = 0; i < ShowTabs.Length; i++)
        {
            if (SelectTab == ShowTabs[i])
            {
                SelectIndex = i;
            }
        }
    }

    #region 菜单项
    /// <summary>
    /// Each label array pairs by index with the id array below it, and both have the same length.
    /// Every menu ends with a cancel label paired with 0. Labels that also appear in the common
    /// menu carry the same ids in the other menus.
    /// </summary>
    public static string[] commonMenuInfo = { "查    看", "私    聊", "邮    件", "添加好友", "黑 名 单", "邀请军团", "参观家园", "切    磋", "决    斗", "袭    击", "取    消" };
    public static int[] commonMenuItem = { 104, 102, 105, 103, 109, 107, 122, 114, 115, 116, 0 };
    public static string[] friendMenuInfo = { "查    看", "私    聊", "邮    件", "黑 名 单", "参观家园", "删除好友", "邀请军团", "切    磋", "决    斗", "袭    击", "取    消" };
    public static int[] friendMenuItem = { 104, 102, 105, 109, 122, 108, 107, 114, 115, 116, 0 };
    public static string[] friendMenuOfflineInfo = { "查    看", "邮    件", "黑 名 单", "参观家园", "删除好友", "取    消" };
    public static int[] friendMenuOfflineItem = { 104, 105, 109, 122, 108, 0 };
    public static string[] blacklistMenuInfo = { "查    看", "解    除", "添加好友", "参观家园", "取    消" };
    public static int[] blacklistMenuItem = { 104, 110, 103, 122, 0 };
    #endregion

    /// <summary>
    /// Scrollbar width for the nearby slider, scaled by Utils.scaleX like the other layout values.
    /// </summary>
    private static float BAR_WIDTH = 5 * Utils.scaleX;

    /// <summary>
    /// Gives each friend that has an icon name but no texture a texture from the cache, or a fresh
    /// one loaded at the size of the row icon rect. A failed load caches nothing and leaves the
    /// friend without a texture, so it is tried again on the next pass; Action runs a pass only
    /// when the list count changes.
    /// </summary>
    void CheckLoadPlayerIcon()
    {
        foreach (Friend friend in selectSocialList)
        {
            if (friend.iconTexture == null && friend.playerIcon.Length > 0)
            {
                if (!loadedPlayerIcons.ContainsKey(friend.playerIcon))
                {
                    Texture texture = Resource.GetIcon(friend.playerIcon, (int)friendsGuiRes.rects[32].width, (int)friendsGuiRes.rects[32].height);
                    // Unity object truthiness: false for a null or destroyed texture, so a failed
                    // load is skipped and not cached.
                    if (!texture) continue;
                    loadedPlayerIcons.Add(friend.playerIcon, texture);
                }
                friend.iconTexture = loadedPlayerIcons[friend.playerIcon];
            }
        }
    }

    /// <summary>
    /// Frees each cached icon through Resource by its name and then empties the cache; Free calls
    /// this.
    /// </summary>
    void ReleasePlayerIcons()
    {
        foreach (string name in loadedPlayerIcons.Keys)
        {
            Resource.FreeIcon(name);
        }
        loadedPlayerIcons.Clear();
    }

    #region 好友标签代码
    /// <summary>
    /// Switches to a tab id only if ShowTabs contains it; an id that is not shown restores the
    /// previous index, so SelectTab falls back to the tab already there. It does nothing when tab
    /// equals SelectTab, which is why Open first sets SelectTab to -1.
    /// </summary>
    public void SetTab(int tab)
    {
        int orgIndex = SelectIndex;
        if (tab != SelectTab)
        {
            SelectIndex = -1;
            for (int i = 0; i < ShowTabs.Length; i++)
            {
                if (tab == ShowTabs[i])
                {
                    SelectIndex = i;
                    break;
                }
            }

            if (SelectIndex == -1)
            {
                SelectIndex = orgIndex;
            }
            else if (tab == TAB_NEARBY)
            {
                roleList = Control.roleAroundManager.GetOtherPlayersAround(false);
                InitRoleTex();
                iSelectedRole = -1;
                if (roleList != null && roleList.Count >= 1)
                {
                    fTotalHeight = roleList.Count * nearbyGuiRes.rects[27].height;
                    isLoading = false;
                }
            }
            else
            {
                // Switching to any other tab marks the nearby list as loading again and frees the
                // portraits loaded for the old snapshot.
                isLoading = true;
                FreeIcon();
            }

            SelectTab = ShowTabs[SelectIndex];
            // Sends the reset event to the new tab's handler; GUIEvent passes it on only when the
            // window is focused and input is enabled, so the reset can be skipped.
            GUIEvent(-1);
        }
    }

    /// <summary>
    /// Releases everything Init created: cached icons, the shared prop background textures, loaded
    /// textures and styles, layout resources, the mail draft, the cached mail contents and the
    /// nearby portraits. Init must run again before the window can draw; Close calls this directly.
    /// </summary>
    public void Free()
    {
        ReleasePlayerIcons();
        CommonTexture2.LoadPropsBGSquare(false);
        CommonTexture2.LoadPropsColorBGSquare(false);

        // Clearing the mail cache a few lines below also makes SelectedMail null, together with
        // this reset of the id.
        mailToPost = null;
        selectMailID = -1;
        Resources.UnloadAsset(delTick);
        Resources.UnloadAsset(attachmentIcon);
        Resources.UnloadAsset(backMailIcon);
        Resources.UnloadAsset(systemIcon);
        mailTextStyle = null;
        singleLineEditStyle = null;
        multiLineEditStyle = null;
        // These style backgrounds came from Resources.Load in Init, so they are unloaded
        // explicitly before the style is dropped.
        Resources.UnloadAsset(toggleStyle.normal.background);
        Resources.UnloadAsset(toggleStyle.onNormal.background);
        toggleStyle = null;
        friendsGuiRes.Free();
        friendsGuiRes = null;
        mailEditRes.Free();
        mailEditRes = null;
        mailContentRes.Free();
        mailContentRes = null;
        mailBoxGuiRes.Free();
        mailBoxGuiRes = null;
        mailsToDel.Clear();
        Control.mailManager.ClearCache();



        mentorshipGuiRes.Free();


        desGuiRes.Free();
        Resources.UnloadAsset(prayBtnStyle.normal.background);
        Resources.UnloadAsset(prayBtnStyle.active.background);
        prayBtnStyle = null;

        // Portraits are freed through roleList, so this has to run before roleList is set to null.
        FreeIcon();

        nearbyGuiRes.Free();
        nearbyGuiRes = null;
        sliderNearby = null;
        roleList = null;
    }

    #endregion

    #region 通用方法
    /// <summary>
    /// Creates all layouts, styles and textures plus the three scroll controls. The window's
    /// position and size come from the friends layout. Each scroll control gets its layout rect
    /// shifted by the window origin, whereas GUI.Window draws its contents relative to that origin.
    /// </summary>
    public void Init()
    {
        friendsGuiRes = new GUIResource("FriendsGUI");
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_SocialGUI;
        guiData.x = (int)friendsGuiRes.ox;
        guiData.y = (int)friendsGuiRes.oy;
        guiData.width = friendsGuiRes.width;
        guiData.height = friendsGuiRes.height;

        // The toggle background swaps between two textures for off and on; it is used for every
        // sub-tab toggle and for the per-row bless button.
        toggleStyle = new GUIStyle();
        toggleStyle.normal.background = Resources.Load("UI3/sys1_renwu_btn_up") as Texture2D;
        toggleStyle.onNormal.background = Resources.Load("UI3/sys1_renwu_btn_down") as Texture2D;
        toggleStyle.font = CommonFont.commonFont;
        toggleStyle.fontSize = CommonFont.normalSize;
        toggleStyle.normal.textColor = CommonText.textColors[2];
        toggleStyle.onNormal.textColor = CommonText.textColors[3];
        toggleStyle.alignment = TextAnchor.MiddleCenter;
        toggleStyle.wordWrap = true;

        multiLineEditStyle = new GUIStyle();
        multiLineEditStyle.font = CommonFont.commonFont;
        multiLineEditStyle.fontSize = CommonFont.normalSize;
        multiLineEditStyle.onNormal.textColor = multiLineEditStyle.normal.textColor = new Color(0.28627451f, 0.16862745f, 0.07450981f);
        multiLineEditStyle.alignment = TextAnchor.UpperLeft;
        multiLineEditStyle.wordWrap = true;

        singleLineEditStyle = new GUIStyle();
        singleLineEditStyle.font = CommonFont.commonFont;
        singleLineEditStyle.fontSize = CommonFont.normalSize;
        singleLineEditStyle.onNormal.textColor = singleLineEditStyle.normal.textColor = new Color(1, 1, 0.686274529f);
        singleLineEditStyle.alignment = TextAnchor.MiddleLeft;
        singleLineEditStyle.wordWrap = false;

        mailTextStyle = new GUIStyle();
        mailTextStyle.font = CommonFont.commonFont;
        mailTextStyle.fontSize = CommonFont.normalSize;
        mailTextStyle.onNormal.textColor = mailTextStyle.normal.textColor = new Color(0.28627451f, 0.16862745f, 0.07450981f);
        mailTextStyle.alignment = TextAnchor.MiddleLeft;
        mailTextStyle.wordWrap = false;

        delTick = Resources.Load("UI3/sys1_renwu_wancheng") as Texture2D;
        attachmentIcon = Resources.Load("UI3/sys1_shejiao_weishouqu") as Texture2D;
        backMailIcon = Resources.Load("UI3/sys1_shejiao_tuihui") as Texture2D;
        systemIcon = Resources.Load("UI3/sys1_shejiao_xitong") as Texture2D;

        mailBoxGuiRes = new GUIResource("MailBoxGUI", true, 0, 0);
        mailContentRes = new GUIResource("MailContentGUI", true, 0, 0);
        mailEditRes = new GUIResource("MailEditGUI", true, 0, 0);
        // Free sets the draft to null, so a window reopened after Close gets a new one here.
        if (mailToPost == null)
        {
            mailToPost = new Mail();
        }

        mentorshipGuiRes = new GUIResource("MentorshipGUI", true, 0, 0);
        desGuiRes = new GUIResource("MentorshipDesGUI");
        // Mentorship rows are rects[76] high, so that height is passed as the slide's step.
        mentorshipSlide = new Slide(AddRect(mentorshipGuiRes.rects[72], guiData.x, guiData.y), Control.inputManager, mentorshipGuiRes.rects[76].height, SlideType.UpDown, 1000);
        iMentorshipTab = 2;
        myMaster = PlayerManager.mentorshipManager.MyMaster;
        myRebellionl = PlayerManager.mentorshipManager.Rebellionl;
        myPrentice = PlayerManager.mentorshipManager.Prentice;
        PlayerManager.mentorshipManager.InitSelfMentorship();
        nearbyGuiRes = new GUIResource("NearbyGUI");
        iSelectedRole = -1;

        // Scans the NPC table for the first NPC whose name contains the search text; iNpcID stays
        // 0 if the table is empty or nothing matches.
        if (Control.npcManager.allNS != null && Control.npcManager.allNS.Count > 0)
        {
            foreach (NPCState ns in Control.npcManager.allNS.Values)
            {
                if (ns != null && ns.npc != null && ns.npc.name.Contains("驻军道士"))
                {
                    iNpcID = (int)ns.npc.id;
                    break;
                }
            }
        }
        prayBtnStyle = new GUIStyle();
        prayBtnStyle.font = CommonFont.commonFont;
        prayBtnStyle.fontSize = CommonFont.normalSize;
        prayBtnStyle.normal.textColor = new Color(0.81960785f, 0.6392157f, 0.3372549f);
        prayBtnStyle.active.textColor = new Color(1, 0.99607843f, 0.74509805f);
        prayBtnStyle.normal.background = Resources.Load("UI3/sys1_qirang_01btn_up") as Texture2D;
        prayBtnStyle.active.background = Resources.Load("UI3/sys1_qirang_01btn_down") as Texture2D;
        prayBtnStyle.alignment = TextAnchor.MiddleCenter;

        // Shared quality-frame textures used by the mail attachment slots; Free releases them by
        // passing false.
        CommonTexture2.LoadPropsBGSquare(true);
        CommonTexture2.LoadPropsColorBGSquare(true);

        

        // The mail slide is given -1 as its step, while the friends slide steps by one row height.
        slideFriends = new Slide(AddRect(friendsGuiRes.rects[72], guiData.x, guiData.y), Control.inputManager, friendsGuiRes.rects[27].height, SlideType.UpDown, 1000);
        slideMails = new Slide(AddRect(mailBoxGuiRes.rects[76], guiData.x, guiData.y), Control.inputManager, -1, SlideType.UpDown, 1000);
        sliderNearby = new SliderControl(AddRect(nearbyGuiRes.rects[72], guiData.x, guiData.y), Control.inputManager, BAR_WIDTH, 0);
    }

    /// <summary>
    /// Shows the window. It forces the remembered tab through SetTab, empties every social list and
    /// the received-mail list, restarts mail paging at page 1, and asks both managers for counts.
    /// The draw code then refills the lists by requesting pages while fewer rows are loaded than
    /// the reported count.
    /// </summary>
    public void Open()
    {
        int tab = SelectTab;
        // Setting -1 makes SetTab see a change even when the tab is the same, so the tab's entry
        // work and the reset event still run.
        SelectTab = -1;
        SetTab(tab);
        foreach (List<Friend> socialList in FriendsManager.socialsList)
        {
            socialList.Clear();
        }
        Control.mailManager.RecvMailList.Clear();
        currMailPage = 1;
        FriendsManager.GetSocialityCount(true);
        Control.mailManager.GetMailCount(true);
        guiData.isShow = true;
    }

    public void Close()
    {
        guiData.isShow = false;
        Free();
    }

    /// <summary>
    /// Per-frame update: advances the scroll control of the visible list, always updates the
    /// mentorship slide, and hides the rules panel on a mouse press outside it.
    /// </summary>
    public void Action()
    {
        switch (SelectTab)
        {
            case TAB_FRIENDS:
                if (selectSocialList != null)
                {
                    // Reloads icons only when the row count changes, e.g. when a page of 6 arrives
                    // and the count goes from 6 to 12.
                    if (selectSocialList.Count != lastSocialListCount)
                    {
                        CheckLoadPlayerIcon();
                    }
                    lastSocialListCount = selectSocialList.Count;
                    float fSelectSocialsH = lastSocialListCount * friendsGuiRes.rects[27].height;
                    // A content length left above the real height shrinks by 10 units per second
                    // when no drag is in progress. For example, a length of 300 with rows
                    // totalling 240 and a deltaTime of 0.1 becomes 299; it snaps to 240 when it
                    // reaches that height.
                    if (!slideFriends.IsDraging && friendsListLength > fSelectSocialsH)
                    {
                        friendsListLength -= Time.deltaTime * 10f;
                        if (friendsListLength < fSelectSocialsH)
                        {
                            friendsListLength = fSelectSocialsH;
                        } 
                    }
                    friendsListPosY = slideFriends.Update(friendsListLength);
                }
                break;
            case TAB_MAILS:
                mailsListPosY = slideMails.Update(mailsListLength);
                break;
            case TAB_NEARBY:
                fSliderY = sliderNearby.SliderUpDown(fTotalHeight, nearbyGuiRes.rects[27].height, true);
                break;
        }
        mentorshipSlide.Update();

        if (guiData != null && guiData.isFocus && Control.inputManager.GetMouseButtonDown(0))
        {
            Vector2 vPos = Control.inputManager.GetPosition();
            // Any press outside the rules panel rect hides it, including a press on another
            // control.
            if (!desGuiRes.rects[67].Contains(vPos))
                isShowDes = false;
        }
    }

    public void Draw()
    {
        // Draws only while shown. GUI.enabled is tied to focus, so an unfocused window draws
        // disabled controls, and the earlier value is restored afterwards. The window is brought
        // to the front every frame.
        if (guiData != null && guiData.isShow)
        {
            bool isEnable = GUI.enabled;
            GUI.enabled = guiData.isFocus;
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), ShowWindow, string.Empty);
            GUI.BringWindowToFront(guiData.id);
            GUI.enabled = isEnable;
        }
    }

    //设置发送给玩家的主题和标题
    public void SetMailRecv(int ReceiverID, string ReceiverName, string MailTopic)
    {
        // Fills in the draft's recipient and topic and switches the mail page to compose; it does
        // not change SelectTab.
        if (mailToPost == null)
        {
            mailToPost = new Mail();
        }
        mailToPost.ReceiverID = ReceiverID;
        mailToPost.ReceiverName = ReceiverName;
        mailToPost.MailTopic = MailTopic;
        mailsTab = MailEdit;
    }

    /// <summary>
    /// Always returns 0.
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
    /// Records the event as the GUI manager's current status before any check, then ignores it
    /// unless the window is focused and input is enabled. Event 0 closes the window; any other
    /// number goes to the current tab's handler, so numbers are read per tab. For example, 2
    /// selects the friend list on the friends tab, returns to the inbox on the mail tab and opens
    /// the player menu on the nearby tab.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        if (eventType == 0)
        {
            Control.guiManager.CloseGUI(this);
            return;
        }
        switch (SelectTab)
        {
            case TAB_FRIENDS:
                FriendsGUIEvent(eventType);
                break;
            case TAB_MAILS:
                MailsGUIEvent(eventType);
                break;
            case TAB_MENTORSHIP:
                MentorshipGUIEvent(eventType);
                break;
            case TAB_NEARBY:
                NearbyGUIEvent(eventType);
                break;
        }
    }

    /// <summary>
    /// Focus also switches the friends and mail slides on or off; the mentorship slide and the
    /// nearby slider are left unchanged.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = slideMails.Enable = slideFriends.Enable = ok;
    }
    #endregion

    #region 显示窗口
    /// <summary>
    /// Window callback: draws the tab strip, then the current page, then the frame decoration, the
    /// close button and the dimming mask on top. When the mentorship page reports that it has
    /// switched away, the rest is skipped for that frame.
    /// </summary>
    private void ShowWindow(int iWindowID)
    {
        DrawCommon();

        switch (SelectTab)
        {
            case TAB_FRIENDS:
                DrawFriendTab();
                break;
            case TAB_MAILS:
                DrawMailTab();
                break;
            case TAB_MENTORSHIP:
                {
                    bool isTab1 = DrawMentorship();
                    if (isTab1)
                        return;
                }
                break;
            case TAB_NEARBY:
                DrawNearbyTab();
                break;
        }

        
        // Drawn after the page content so the frame overlays it.
        Graphics.DrawUIGBElement(0, guiData.width, guiData.height);

        // The close button raises event 0, which closes the window through the GUI manager;
        // returning stops any further drawing after the close.
        if (GUI.Button(friendsGuiRes.rects[13], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            return;
        }

        // While another window holds focus and the manager asks for a mask, the whole screen is
        // dimmed over this window.
        if (guiData != null && !guiData.isFocus && Control.guiManager.maskFlag)
        {
            FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height), -1);
        }
    }
    #endregion


    #region 绘制标签栏
    private void DrawCommon()
    {
        Graphics.DrawUIGB(0);

        
        // Only a focused window may switch tabs; when unfocused, the grid's new index is ignored
        // and the old selection is drawn again next frame.
        int iTab = GUI.SelectionGrid(friendsGuiRes.rects[41], SelectIndex, ShowNames, ShowNames.Length, CommonStyle.selectionGridStyle2);
        if (iTab != SelectIndex)
        {
            if (guiData.isFocus)
            {
                SetTab(ShowTabs[iTab]);
            }
        }
    }
    #endregion

    #region 绘制好友标签

    /// <summary>
    /// Draws the friends page: relation toggles with online/total counts, the scrolled list of
    /// rows, the paging placeholder, and the bless and add buttons.
    /// </summary>
    private void DrawFriendTab()
    {
        slideFriends.Enable = guiData.isFocus;
        GUI.DrawTexture(friendsGuiRes.rects[39], friendsGuiRes.images[39]);
        GUI.DrawTexture(friendsGuiRes.rects[5], friendsGuiRes.images[5]);
        GUI.DrawTexture(friendsGuiRes.rects[2], friendsGuiRes.images[2]);
        GUI.Label(friendsGuiRes.rects[24], "名称", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
        GUI.DrawTexture(friendsGuiRes.rects[45], friendsGuiRes.images[45]);
        GUI.Label(friendsGuiRes.rects[47], "等级", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
        GUI.DrawTexture(friendsGuiRes.rects[50], friendsGuiRes.images[45]);
        GUI.Label(friendsGuiRes.rects[52], "操作", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
        GUI.DrawTexture(friendsGuiRes.rects[51], friendsGuiRes.images[45]);
        GUI.DrawTexture(friendsGuiRes.rects[6], friendsGuiRes.images[6]);
        GUI.DrawTexture(friendsGuiRes.rects[11], friendsGuiRes.images[45]);
        GUI.DrawTexture(friendsGuiRes.rects[17], friendsGuiRes.images[17]);
        GUI.DrawTexture(friendsGuiRes.rects[20], friendsGuiRes.images[20]);
        GUI.DrawTexture(friendsGuiRes.rects[21], friendsGuiRes.images[21]);
        GUI.DrawTexture(friendsGuiRes.rects[23], friendsGuiRes.images[23]);
        GUI.DrawTexture(friendsGuiRes.rects[28], friendsGuiRes.images[28]);
        GUI.DrawTexture(friendsGuiRes.rects[30], friendsGuiRes.images[30]);
        GUI.Label(friendsGuiRes.rects[53], "职业", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
        GUI.DrawTexture(friendsGuiRes.rects[54], friendsGuiRes.images[45]);
        GUI.Label(friendsGuiRes.rects[55], "所在地", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
        GUI.DrawTexture(friendsGuiRes.rects[56], friendsGuiRes.images[45]);


        // GUI.Toggle returns true while it is on, so the active relation's event fires every frame
        // and keeps selectSocialList on that relation's list; clicking another toggle fires that
        // toggle's event instead.
        if (GUI.Toggle(friendsGuiRes.rects[9], socialTab == FriendsManager.RELATION_FRIEND, string.Empty, toggleStyle))
        {
            GUIEvent(2);
        }
        GUI.Label(friendsGuiRes.rects[26], "我的好友", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        GUI.Label(friendsGuiRes.rects[7], "（" + FriendsManager.onlineSocialsCount[FriendsManager.RELATION_FRIEND] + "/" +
            FriendsManager.socialsCount[FriendsManager.RELATION_FRIEND] + "）", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        if (GUI.Toggle(friendsGuiRes.rects[8], socialTab == FriendsManager.RELATION_BLACK, string.Empty, toggleStyle))
        {
            GUIEvent(3);
        }
        GUI.Label(friendsGuiRes.rects[29], "黑名单", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        GUI.Label(friendsGuiRes.rects[44], "（" + FriendsManager.onlineSocialsCount[FriendsManager.RELATION_BLACK] + "/" +
            FriendsManager.socialsCount[FriendsManager.RELATION_BLACK] + "）", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        if (GUI.Toggle(friendsGuiRes.rects[14], socialTab == FriendsManager.RELATION_CHAT, string.Empty, toggleStyle))
        {
            GUIEvent(4);
        }
        GUI.Label(friendsGuiRes.rects[31], "最近联系", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        GUI.Label(friendsGuiRes.rects[46], "（" + FriendsManager.onlineSocialsCount[FriendsManager.RELATION_CHAT] + "/" +
            FriendsManager.socialsCount[FriendsManager.RELATION_CHAT] + "）", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        if (GUI.Toggle(friendsGuiRes.rects[15], socialTab == FriendsManager.RELATION_TEAM, string.Empty, toggleStyle))
        {
            GUIEvent(5);
        }
        GUI.Label(friendsGuiRes.rects[33], "队友", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        GUI.Label(friendsGuiRes.rects[49], "（" + FriendsManager.onlineSocialsCount[FriendsManager.RELATION_TEAM] + "/" +
            FriendsManager.socialsCount[FriendsManager.RELATION_TEAM] + "）", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);

        // Rows are drawn inside a clip group. vPos is the first row rect's position minus the
        // scroll offset, and SubRect subtracts vPos from each layout rect. For example, with
        // rects[27].y at 100, a row height of 40 and a scroll of 10, vPos.y is 90, so a part at y
        // 110 draws at 20 and then at 60 in the second row.
        GUI.BeginGroup(friendsGuiRes.rects[72]);
        if (selectSocialList != null)
        {
            Vector2 vPos = new Vector2(friendsGuiRes.rects[27].x, friendsGuiRes.rects[27].y - friendsListPosY);
            for (int i = 0; i < selectSocialList.Count; i++)
            {
                // The clickable area runs from the row's left edge to the bless button, so the two
                // buttons never overlap.
                Rect focusRect = friendsGuiRes.rects[27];
                focusRect.xMax = friendsGuiRes.rects[63].xMin;
                bool isEnabled = GUI.enabled;
                // Offline friends are drawn greyed; the earlier enabled state is restored before
                // the row button, so offline rows can still be clicked.
                GUI.enabled = selectSocialList[i].isOnline;
                GUI.DrawTexture(SubRect(friendsGuiRes.rects[3], vPos), friendsGuiRes.images[3]);
                if (selectSocialList[i].iconTexture)
                {
                    GUI.DrawTexture(SubRect(friendsGuiRes.rects[32], vPos), selectSocialList[i].iconTexture);
                }
                GUI.Label(SubRect(friendsGuiRes.rects[48], vPos), selectSocialList[i].playerName, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.Label(SubRect(friendsGuiRes.rects[16], vPos), "LV" + selectSocialList[i].playerLevel, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.Label(SubRect(friendsGuiRes.rects[4], vPos), PackageManager.strEnumGeneral[(int)selectSocialList[i].occupation], CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.Label(SubRect(friendsGuiRes.rects[18], vPos), selectSocialList[i].ScenceName, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.DrawTexture(SubRect(friendsGuiRes.rects[40], vPos), friendsGuiRes.images[40]);
                GUI.enabled = isEnabled;
                // Acts only when slideFriends.IsClick holds. The menu depends on the relation and
                // online state: the friend relation gets the online or offline friend menu, the
                // blacklist gets its own menu, and other relations get the common one.
                if (GUI.Button(SubRect(focusRect, vPos), string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    if (slideFriends.IsClick)
                    {
                        string[] menuInfo = null;
                        int[] menuItem = null;
                        if (socialTab == FriendsManager.RELATION_FRIEND)
                        {
                            if (selectSocialList[i].isOnline)
                            {
                                menuInfo = friendMenuInfo;
                                menuItem = friendMenuItem;
                            }
                            else
                            {
                                menuInfo = friendMenuOfflineInfo;
                                menuItem = friendMenuOfflineItem;
                            }
                        }
                        else if (socialTab == FriendsManager.RELATION_BLACK)
                        {
                            menuInfo = blacklistMenuInfo;
                            menuItem = blacklistMenuItem;
                        }
                        else
                        {
                            menuInfo = commonMenuInfo;
                            menuItem = commonMenuItem;
                        }
                        Control.guiManager.OpenGUI(new PlayerMenuGUI((int)slideFriends.MouseScreenPos().x, (int)slideFriends.MouseScreenPos().y,
                            selectSocialList[i].playerID, selectSocialList[i].playerName, menuInfo, menuItem));
                    }
                }
                // The bless button appears only on the friend relation; it stores that friend's id
                // and raises event 6.
                if (socialTab == FriendsManager.RELATION_FRIEND
                    && GUI.Button(SubRect(friendsGuiRes.rects[63], vPos), "发送祝福", toggleStyle))
                {
                    if (slideFriends.IsClick)
                    {
                        selectRoleID = selectSocialList[i].playerID;
                        GUIEvent(6);
                    }
                }
                vPos.y -= friendsGuiRes.rects[27].height;
            }
            // Paging runs only while no request for this relation is pending; during a pending
            // request a loading row is shown instead.
            if (!FriendsManager.isGettingSocials[socialTab])
            {
                friendsListLength = selectSocialList.Count * friendsGuiRes.rects[27].height;
                // More entries exist than are loaded. While dragging, a placeholder row is drawn
                // and the length grows by one row so it can be scrolled to. Otherwise, when
                // rects[116].y minus vPos.y is above 0 and below the group height, the next page
                // is requested and the counter advanced. For example, with 14 friends and none
                // loaded, page socialPage[socialTab] (0 after a reset) is requested and the
                // counter becomes 1.
                if (selectSocialList.Count < FriendsManager.socialsCount[socialTab])
                {
                    if (slideFriends.IsDraging)
                    {
                        GUI.Label(SubRect(friendsGuiRes.rects[116], vPos), "松开显示更多", CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                        GUI.DrawTexture(SubRect(friendsGuiRes.rects[40], vPos), friendsGuiRes.images[40]);
                        friendsListLength = (selectSocialList.Count + 1) * friendsGuiRes.rects[27].height;
                    }
                    else
                    {
                        if (friendsGuiRes.rects[116].y - vPos.y > 0)
                        {
                            if (friendsGuiRes.rects[116].y - vPos.y < friendsGuiRes.rects[72].height)
                            {
                                FriendsManager.GetSociality(true, socialPage[socialTab], socialPerPage, (byte)socialTab);
                                socialPage[socialTab]++;
                            }
                        }
                    }
                }
            }
            else
            {
                GUI.Label(SubRect(friendsGuiRes.rects[116], vPos), "正在加载……", CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.DrawTexture(SubRect(friendsGuiRes.rects[40], vPos), friendsGuiRes.images[40]);
            }
        }
        // The scrollbar runs down the right-hand 10 scaled units of the group, inside the clip
        // group.
        slideFriends.DrawSlideBar(new Rect(friendsGuiRes.rects[72].width - 10 * Utils.scaleX, 0, 10 * Utils.scaleX, friendsGuiRes.rects[72].height));
        GUI.EndGroup();
        GUI.DrawTexture(friendsGuiRes.rects[38], friendsGuiRes.images[40]);
        if (GUI.Button(friendsGuiRes.rects[59], "接受祝福", CommonStyle.buttonStyle2))
        {
            GUIEvent(7);
        }
        // Bless-all uses the same event as the row button, with -1 as the target.
        if (GUI.Button(friendsGuiRes.rects[34], "一键祝福", CommonStyle.buttonStyle2))
        {
            selectRoleID = -1;
            GUIEvent(6);
        }

        // On the blacklist relation this button raises the add-to-blacklist prompt instead of the
        // add-friend prompt.
        if (socialTab == FriendsManager.RELATION_BLACK)
        {
            if (GUI.Button(friendsGuiRes.rects[36], "添加黑名单", CommonStyle.buttonStyle2))
            {
                GUIEvent(10);
            }
        }
        else if (GUI.Button(friendsGuiRes.rects[36], "添加好友", CommonStyle.buttonStyle2))
        {
            GUIEvent(9);
        }
        GUI.Label(friendsGuiRes.rects[42], "剩余祝福次数：", CommonText.str18leftStyles[4]);
        GUI.Label(friendsGuiRes.rects[43], FriendsManager.leftBlessCount.ToString(), CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
    }

    /// <summary>
    /// Handles friends-page events: -1 resets the paging counters, 2 to 5 select a relation and its
    /// list, 6 blesses after a level check, 7 opens received blessings, and 9 and 10 prompt for a
    /// name to add.
    /// </summary>
    private void FriendsGUIEvent(int eventType)
    {
        switch (eventType)
        {
            case -1:                                                //重置GUI
                socialPage = new byte[6];
                break;
            case 2:                                                 //切换到好友
                this.socialTab = FriendsManager.RELATION_FRIEND;
                selectSocialList = FriendsManager.friendsList;
                break;
            case 3:                                                 //切换黑名单
                this.socialTab = FriendsManager.RELATION_BLACK;
                selectSocialList = FriendsManager.blackList;
                break;
            case 4:                                                 //切换聊天名单
                this.socialTab = FriendsManager.RELATION_CHAT;
                selectSocialList = FriendsManager.chatsList;
                break;
            case 5:                                                 //切换队友名单
                this.socialTab = FriendsManager.RELATION_TEAM;
                selectSocialList = FriendsManager.teamMatesList;
                break;
            case 6:                                                 //发送祝福
                if (PlayerManager.player.iLevel >= FriendsManager.MinSendBlessLevel)
                {
                    FriendsManager.SendBless(true, selectRoleID);
                }
                else
                {
                    // The level tip opens only if no tip window is already open, so repeated
                    // clicks don't stack tips.
                    if (Control.guiManager.tipsInfoGUI == null)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您需要达到"+ FriendsManager.MinSendBlessLevel + "级开启发送好友祝福!", Color.red));
                    }
                }
                break;
            case 7:                                                 //接受祝福
                Control.guiManager.OpenGUI(new ReceiveBlessGUI());
                break;
            case 9:
                Control.guiManager.OpenGUI(new InputBoxGUI(AddFriend, "请输入要添加好友的名称", 12, false));
                break;
            case 10:
                Control.guiManager.OpenGUI(new InputBoxGUI(AddBlack, "请输入要添加黑名单的名称", 12, false));
                break;
        }
    }

    private void AddFriend(string name)
    {
        // Input-box callback for event 9; passes -1 as the id argument together with the typed
        // name. AddBlack below does the same for the blacklist.
        FriendsManager.AddSociality(true, name, -1, FriendsManager.RELATION_FRIEND);
    }

    private void AddBlack(string name)
    {
        FriendsManager.AddSociality(true, name, -1, FriendsManager.RELATION_BLACK);
    }
    #endregion

    #region 绘制邮件标签

        /// <summary>
        /// Draws the mail page: two sub-tab toggles, then the inbox, the open mail or the compose
        /// form.
        /// </summary>
        private void DrawMailTab()
        {

            GUI.DrawTexture(mailBoxGuiRes.rects[37], mailBoxGuiRes.images[37]);
            GUI.DrawTexture(mailBoxGuiRes.rects[6], mailBoxGuiRes.images[37]);
            GUI.DrawTexture(mailBoxGuiRes.rects[39], mailBoxGuiRes.images[39]);
            GUI.DrawTexture(mailBoxGuiRes.rects[51], mailBoxGuiRes.images[25]);
            GUI.DrawTexture(mailBoxGuiRes.rects[19], mailBoxGuiRes.images[19]);
            GUI.DrawTexture(mailBoxGuiRes.rects[23], mailBoxGuiRes.images[25]);
            GUI.DrawTexture(mailBoxGuiRes.rects[26], mailBoxGuiRes.images[26]);
            GUI.DrawTexture(mailBoxGuiRes.rects[27], mailBoxGuiRes.images[27]);
            GUI.DrawTexture(mailBoxGuiRes.rects[30], mailBoxGuiRes.images[30]);
            GUI.DrawTexture(mailBoxGuiRes.rects[31], mailBoxGuiRes.images[31]);
            GUI.DrawTexture(mailBoxGuiRes.rects[32], mailBoxGuiRes.images[32]);
            GUI.DrawTexture(mailBoxGuiRes.rects[33], mailBoxGuiRes.images[33]);

            // The inbox toggle is on only while no mail is open. An on toggle returns true every
            // frame, so this guard sends event 2 only on a real change; clicking the toggle while
            // reading a mail returns to the list.
            if (GUI.Toggle(mailBoxGuiRes.rects[47], mailsTab == MailBox && SelectedMail == null, string.Empty, toggleStyle))
            {
                if (mailsTab != MailBox || SelectedMail != null)
                    GUIEvent(2);
            }
            GUI.DrawTexture(mailBoxGuiRes.rects[174], mailBoxGuiRes.images[174]);
            GUI.DrawTexture(mailBoxGuiRes.rects[43], mailBoxGuiRes.images[43]);
            GUI.Label(mailBoxGuiRes.rects[48], "收信箱", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);

            // Same guard for compose: event 3 is sent only when switching in from another state.
            if (GUI.Toggle(mailBoxGuiRes.rects[53], mailsTab == MailEdit, string.Empty, toggleStyle))
            {
                if (mailsTab != MailEdit)
                    GUIEvent(3);
            }
            GUI.DrawTexture(mailBoxGuiRes.rects[55], mailBoxGuiRes.images[174]);
            GUI.DrawTexture(mailBoxGuiRes.rects[15], mailBoxGuiRes.images[15]);
            GUI.Label(mailBoxGuiRes.rects[54], "写邮件", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);

            switch (mailsTab)
            {
                case MailBox:
                    // SelectedMail stays null until the requested content is cached, so the list
                    // keeps showing in the meantime; the slide is disabled while a mail or the
                    // form is shown.
                    if (SelectedMail == null)
                    {
                        slideMails.Enable = true;
                        DrawMailBox();
                        
                    }
                    else
                    {
                        slideMails.Enable = false;
                        DrawMailContent();
                    }
                    break;
                case MailEdit:
                    slideMails.Enable = false;
                    DrawEditMail();
                    break;
            }
        }

        /// <summary>
        /// Draws the inbox rows, the paging placeholder, the batch-delete button and the new/total
        /// counter.
        /// </summary>
        private void DrawMailBox()                      //绘制邮箱内容
        {
            bool isEnabled = GUI.enabled;
            GUI.DrawTexture(mailBoxGuiRes.rects[3], mailBoxGuiRes.images[3]);
            GUI.Label(mailBoxGuiRes.rects[4], "发件人", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.DrawTexture(mailBoxGuiRes.rects[25], mailBoxGuiRes.images[25]);
            GUI.Label(mailBoxGuiRes.rects[7], "主题", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.DrawTexture(mailBoxGuiRes.rects[8], mailBoxGuiRes.images[25]);
            GUI.Label(mailBoxGuiRes.rects[9], "时间", CommonText.str18leftStyles[CommonText.STYLE_TIME]);

            GUI.BeginGroup(mailBoxGuiRes.rects[76]);

            // Same row-placement scheme as the friends list, with rects[76] as the origin and
            // rects[75] as the row height.
            Vector2 vPos = new Vector2(mailBoxGuiRes.rects[76].x, mailBoxGuiRes.rects[76].y - mailsListPosY);
            for (int i = 0; i < Control.mailManager.RecvMailList.Count; i++)            // 画邮件的条项
            {
                Mail mail = Control.mailManager.RecvMailList[i];
                GUI.DrawTexture(SubRect(mailBoxGuiRes.rects[65], vPos), mailBoxGuiRes.images[65]);
                // Read mails (status 1) get one marker and other mails another. An attachment
                // icon, or otherwise the system icon for type 1, is drawn over the same cell.
                if (mail.ReadStatus == 1)
                {
                    GUI.DrawTexture(SubRect(mailBoxGuiRes.rects[66], vPos), mailBoxGuiRes.images[66]);
                }
                else
                {
                    GUI.DrawTexture(SubRect(mailBoxGuiRes.rects[10], vPos), mailBoxGuiRes.images[10]);
                }

                if (mail.IsWithAttach == 1)
                {
                    GUI.DrawTexture(SubRect(mailBoxGuiRes.rects[66], vPos), attachmentIcon);
                }
                else if (mail.MailType == 1)
                {
                    GUI.DrawTexture(SubRect(mailBoxGuiRes.rects[66], vPos), systemIcon);
                }
                // The marker cell toggles the mail in mailsToDel; the tick drawn afterwards shows
                // whether it is marked.
                if (GUI.Button(SubRect(mailBoxGuiRes.rects[66], vPos), string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    if (slideMails.IsClick)
                    {
                        if (mailsToDel.Contains(mail))
                        {
                            mailsToDel.Remove(mail);
                        }
                        else
                        {
                            mailsToDel.Add(mail);
                        }
                    }
                }
                if (mailsToDel.Contains(mail))
                {
                    GUI.DrawTexture(SubRect(mailBoxGuiRes.rects[66], vPos), delTick);
                }

                // The rest of the row, rects[75] minus the checkbox width, opens the mail: it
                // records the id and requests the content with event 7.
                if (GUI.Button(SubRect(new Rect(mailBoxGuiRes.rects[75].x + mailBoxGuiRes.rects[66].width, mailBoxGuiRes.rects[75].y,
                    mailBoxGuiRes.rects[75].width - mailBoxGuiRes.rects[66].width, mailBoxGuiRes.rects[75].height), vPos), string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    if (slideMails.IsClick)
                    {
                        
                        selectMailID = mail.MailID;
                        GUIEvent(7);
                    }
                }
                // Text of read mails is drawn disabled; system mails (type 1) use style index 8
                // for the sender name.
                if (mail.ReadStatus == 1)
                {
                    GUI.enabled = false;
                }
                int style = CommonText.STYLE_COMMON_PLAYERNAME;
                if (mail.MailType == 1)
                {
                    style = 8;
                }
                GUI.Label(SubRect(mailBoxGuiRes.rects[67], vPos), mail.SenderName, CommonText.str18leftStyles[style]);
                GUI.Label(SubRect(mailBoxGuiRes.rects[68], vPos), mail.MailTopic, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.Label(SubRect(mailBoxGuiRes.rects[69], vPos), mail.RemainTime + "天", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.enabled = isEnabled;
                GUI.DrawTexture(SubRect(mailBoxGuiRes.rects[73], vPos), mailBoxGuiRes.images[73]);
                vPos.y -= mailBoxGuiRes.rects[75].height;
            }

            mailsListLength = Control.mailManager.RecvMailList.Count * mailBoxGuiRes.rects[75].height;
            // LoadingMailPage of -1 means no page is loading. maxPage rounds up, e.g. 25 mails at
            // 10 per page gives 2 + 1 = 3. Pages are requested while fewer mails are listed than
            // the count and currMailPage has not passed maxPage, with the same drag placeholder
            // and visibility check as the friends list.
            if (Control.mailManager.LoadingMailPage == -1)
            {
                int maxPage = Control.mailManager.RecvMailCount / Control.mailManager.MailCountPerPage
                    + (Control.mailManager.RecvMailCount % Control.mailManager.MailCountPerPage > 0 ? 1 : 0);
                if (Control.mailManager.RecvMailList.Count < Control.mailManager.RecvMailCount && currMailPage <= maxPage)       //可继续获取邮件
                {
                    if (slideMails.IsDraging)
                    {
                        GUI.Label(SubRect(mailBoxGuiRes.rects[68], vPos), "松开显示更多", CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                        GUI.DrawTexture(SubRect(mailBoxGuiRes.rects[73], vPos), mailBoxGuiRes.images[73]);
                        mailsListLength = (Control.mailManager.RecvMailList.Count + 1) * mailBoxGuiRes.rects[75].height;
                    }
                    else
                    {
                        if (mailBoxGuiRes.rects[68].y - vPos.y > 0)
                        {
                            if (mailBoxGuiRes.rects[68].y - vPos.y < mailBoxGuiRes.rects[76].height)
                            {
                                Control.mailManager.GetMailList(true, currMailPage);
                                currMailPage++;
                            }
                        }
                    }
                }
            }
            else             //正在加载
            {
                // While a page is loading, one extra row holds the loading text and counts toward
                // the scroll length.
                mailsListLength = (Control.mailManager.RecvMailList.Count + 1) * mailBoxGuiRes.rects[75].height;
                GUI.Label(SubRect(mailBoxGuiRes.rects[68], vPos), "正在加载……", CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.DrawTexture(SubRect(mailBoxGuiRes.rects[73], vPos), mailBoxGuiRes.images[73]);
            }
            slideMails.DrawSlideBar(new Rect(mailBoxGuiRes.rects[76].width - 10 * Utils.scaleX, 0, 10 * Utils.scaleX, mailBoxGuiRes.rects[76].height));
            GUI.EndGroup();
            GUI.DrawTexture(mailBoxGuiRes.rects[77], mailBoxGuiRes.images[73]);
            // Batch delete stays disabled until at least one mail is marked.
            if (mailsToDel.Count <= 0)
            {
                GUI.enabled = false;
            }
            if (GUI.Button(mailBoxGuiRes.rects[83], "删除所选", CommonStyle.buttonStyle2))
            {
                GUIEvent(6);
            }
            GUI.enabled = isEnabled;
            GUI.DrawTexture(mailBoxGuiRes.rects[52], mailBoxGuiRes.images[174]);
            GUI.DrawTexture(mailBoxGuiRes.rects[56], mailBoxGuiRes.images[43]);
            GUI.Label(mailBoxGuiRes.rects[57], Control.mailManager.NewMailCount.ToString() + "/" + Control.mailManager.RecvMailCount,
                CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        }

        private void DrawMailContent()                  //绘制邮件内容
        {
            // Reads the property once into a local; the caller reaches this method only when
            // SelectedMail was non-null this frame.
            Mail SelectedMail = this.SelectedMail;

            GUI.DrawTexture(mailContentRes.rects[92], mailContentRes.images[92]);
            GUI.DrawTexture(mailContentRes.rects[70], mailContentRes.images[70]);
            GUI.Label(mailContentRes.rects[44], "发件人：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.Label(mailContentRes.rects[71], SelectedMail.SenderName, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.DrawTexture(mailContentRes.rects[1], mailContentRes.images[70]);
            GUI.DrawTexture(mailContentRes.rects[4], mailContentRes.images[70]);
            GUI.Label(mailContentRes.rects[14], "剩余时间：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.Label(mailContentRes.rects[23], SelectedMail.RemainTime.ToString() + "天", CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.Label(mailContentRes.rects[5], "发件时间：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.Label(mailContentRes.rects[13], Utils.TimeFormatToDate(SelectedMail.SendTime), CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.DrawTexture(mailContentRes.rects[72], mailContentRes.images[70]);
            GUI.Label(mailContentRes.rects[54], "主    题：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.Label(mailContentRes.rects[73], SelectedMail.MailTopic, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.DrawTexture(mailContentRes.rects[11], mailContentRes.images[42]);
            GUI.Label(mailContentRes.rects[91], SelectedMail.MailContent, CommonText.str18upperleftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.DrawTexture(mailContentRes.rects[7], mailContentRes.images[92]);
            if (SelectedMail.AttachMoney > 0)
            {
                GUI.DrawTexture(mailContentRes.rects[9], mailContentRes.images[70]);
                GUI.Label(mailContentRes.rects[62], "收取金钱：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
                GUI.Label(mailContentRes.rects[65], SelectedMail.AttachMoney.ToString(), CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.DrawTexture(mailContentRes.rects[37], mailContentRes.images[37]);
            }
            // Shown when either yuanbao amount is positive; the label shows AttachJinYuanBao, and
            // its icon is drawn only when that amount is positive.
            if (SelectedMail.AttachJinYuanBao > 0 || SelectedMail.AttachYinYuanBao > 0)
            {
                GUI.DrawTexture(mailContentRes.rects[17], mailContentRes.images[70]);
                GUI.Label(mailContentRes.rects[67], "收取元宝：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
                GUI.Label(mailContentRes.rects[68], SelectedMail.AttachJinYuanBao.ToString(), CommonText.str18leftStyles[CommonText.STYLE_TIME]);
                if (SelectedMail.AttachJinYuanBao > 0)
                {
                    GUI.DrawTexture(mailContentRes.rects[69], mailContentRes.images[2]);
                }
            }
            // The collect button appears for item attachments or any money and raises event 16.
            if (SelectedMail.IsWithAttach == 1 || SelectedMail.AttachMoney > 0 || SelectedMail.AttachYinYuanBao > 0 || SelectedMail.AttachJinYuanBao > 0)
            {
                if (GUI.Button(mailContentRes.rects[53], "收件", CommonStyle.buttonStyle2))
                {
                    GUIEvent(16);
                }
            }

            // 临时需求，这里手动添加对array_size=3进行绘制
            if (SelectedMail.Attachments != null)
            {
                // Three slot frames are always drawn, each shifted right by rects[12].width; with
                // a width of 70, the slots sit at offsets 0, 70 and 140. A slot shows an item only
                // if the array reaches that index and the entry has a positive count.
                float delta = 0;
                for (int i = 0; i < 3; i++)
                {
                    GUI.DrawTexture(AddRect(mailContentRes.rects[6], delta, 0), mailContentRes.images[6]);
                    if (SelectedMail.Attachments.Length > i)
                    {
                        Attachment attach = SelectedMail.Attachments[i];
                        if (attach != null && attach.num > 0 )
                        {
                            GUI.DrawTexture(AddRect(mailContentRes.rects[8], delta, 0), attach.picture);
                            // Qualities 1 to 7 get a coloured frame from PropsColorBGSquare; any
                            // other value gets no frame.
                            if (attach.quality > 0 && attach.quality < 8)
                            {
                                GUI.DrawTexture(AddRect(mailContentRes.rects[8], delta, 0), CommonTexture2.PropsColorBGSquare[attach.quality]);
                            }
                            GUI.Label(AddRect(mailContentRes.rects[10], delta, 0), attach.num.ToString(), CommonText.str14lowerrightStyles[CommonText.STYLE_COMMON_PLAYERNAME]);

                            if (guiData.isFocus && GUI.Button(AddRect(mailContentRes.rects[6], delta, 0), string.Empty, CommonStyle.rectEmptyButtonStyle))
                            {
                                // The info window is opened by guid when one is set (not -1),
                                // otherwise by the attachment's id.
                                if (SelectedMail.Attachments[i].guid != -1)
                                {
                                    Control.guiManager.OpenGUI(new PropsInfoGUI(SelectedMail.Attachments[i].guid, -1, false));
                                }
                                else
                                {
                                    Control.guiManager.OpenGUI(new PropsInfoGUI(SelectedMail.Attachments[i].id, false));
                                }
                            }
                        }
                    }
                    delta += mailContentRes.rects[12].width;
                }
            }

            // Only type 0 mails can be replied to. After the reply event the method returns,
            // skipping the delete button for this frame.
            if (SelectedMail.MailType == 0)
            {
                if (GUI.Button(mailContentRes.rects[93], "回复", CommonStyle.buttonStyle2))
                {
                    GUIEvent(15);
                    return ;
                }
            }
            if (GUI.Button(mailContentRes.rects[84], "删除", CommonStyle.buttonStyle2))
            {
                GUIEvent(4);
            }
        }

        private void DrawEditMail()                     //绘制编辑邮件
        {
            // Draws the compose form bound to mailToPost; the recipient, topic and body text areas
            // are limited to 12, 20 and 300 characters.
            GUI.DrawTexture(mailEditRes.rects[92], mailEditRes.images[92]);
            if (GUI.Button(mailEditRes.rects[93], "发送", CommonStyle.buttonStyle2))
            {
                GUIEvent(9);
            }
            GUI.DrawTexture(mailEditRes.rects[16], mailEditRes.images[16]);
            GUI.Label(mailEditRes.rects[17], "收件人：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);

            string newReceiverName = GUI.TextArea(mailEditRes.rects[19], mailToPost.ReceiverName, 12, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            // Typing a different name resets ReceiverID to -1, so an id picked earlier from
            // contacts no longer travels with the edited name.
            if (mailToPost.ReceiverName != newReceiverName)
            {
                mailToPost.ReceiverName = newReceiverName;
                mailToPost.ReceiverID = -1;
            }
            GUI.DrawTexture(mailEditRes.rects[27], mailEditRes.images[16]);
            GUI.Label(mailEditRes.rects[28], "主    题：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            mailToPost.MailTopic = GUI.TextArea(mailEditRes.rects[29], mailToPost.MailTopic, 20, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.DrawTexture(mailEditRes.rects[30], mailEditRes.images[42]);
            mailToPost.MailContent = GUI.TextArea(mailEditRes.rects[91], mailToPost.MailContent, 300, CommonText.str18upperleftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            if (GUI.Button(mailEditRes.rects[85], "取消", CommonStyle.buttonStyle2))
            {
                GUIEvent(2);
            }
            if (GUI.Button(mailEditRes.rects[20], "好友", CommonStyle.buttonStyle2))
            {
                GUIEvent(12);
            }
            GUI.Label(mailEditRes.rects[1], "提示:发送邮件将收取2000金币手续费", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        }


        /// <summary>
        /// Handles mail-page events; numbers here differ from the friends page, e.g. 9 sends the
        /// draft and 12 opens the contact picker.
        /// </summary>
        private void MailsGUIEvent(int eventType)
        {
            switch (eventType)
            {
                case -1:                                    //初始化GUI用
                    break;
                case 2:                                     //切换到邮箱标签
                    mailsTab = MailBox;
                    selectMailID = -1;
                    break;
                case 3:                                     //切换到写邮件标签
                    mailsTab = MailEdit;
                    selectMailID = -1;
                    break;
                case 4:                                     //删除邮件
                    {
                        // Deletes the open mail; a mail with attachments first asks for
                        // confirmation through a question dialog that carries the id array.
                        if (SelectedMail == null)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "错误的邮件,无法删除", Color.red));
                        }
                        else
                        {
                            long[] mailIDs = new long[1];
                            mailIDs[0] = SelectedMail.MailID;
                            if (SelectedMail.IsWithAttach == 1)
                            {
                                MailDelQuestion question = new MailDelQuestion(mailIDs);
                                Control.guiManager.OpenGUI(new QuestionGUI("标记的邮件中含有附件,确定删除邮件?", question));
                            }
                            else
                            {
                                Control.mailManager.DelMail(true, mailIDs);
                            }
                        }
                        break;
                    }
                case 6:                                     //删除多条邮件
                    {
                        // Batch delete builds an id array from mailsToDel. Any mail with
                        // attachments gives the attachment prompt; failing that, any unread mail
                        // gives the unread prompt. Only a set with neither is deleted at once, and
                        // mailsToDel itself is left unchanged here.
                        long[] mailIDs = new long[mailsToDel.Count];
                        int iHaveAttach = 0;
                        int iNoRead = 0;
                        for (int i = 0; i < mailsToDel.Count; i++)
                        {
                            if (mailsToDel[i].IsWithAttach == 1)
                                iHaveAttach += 1;

                            if (mailsToDel[i].ReadStatus == 0)
                                iNoRead += 1;
                            
                            mailIDs[i] = mailsToDel[i].MailID;
                        }
                        if (iHaveAttach > 0)
                        {
                            MailDelQuestion question = new MailDelQuestion(mailIDs);
                            Control.guiManager.OpenGUI(new QuestionGUI("标记的邮件中含有附件,确定删除邮件?", question));
                        }
                        else
                        {
                            if (iNoRead > 0)
                            {
                                MailDelQuestion question = new MailDelQuestion(mailIDs);
                                Control.guiManager.OpenGUI(new QuestionGUI("标记的邮件中含有未读邮件,确定删除邮件?", question));
                            }
                            else
                            {
                                Control.mailManager.DelMail(true, mailIDs);
                            }
                        }
                        break; 
                    }
                case 7:                                     //获取邮件内容
                    Control.mailManager.GetMailContent(true, selectMailID);
                    break;
                case 8:                                     //返回邮件系统
                    {
                        selectMailID = -1;
                        break;
                    }
                case 9:                                     //发送邮件
                    Control.mailManager.PostMail(true, mailToPost);
                    break;
                case 10:                                    //整理邮件附件
                    Control.packageManager.AutoArrangePackage(true, 1);
                    break;
                case 11:                                    //被退邮件返回
                    mailsTab = 0;
                    break;
                case 13:                                    //获取更多邮件
                    break;
                case 14:
                    break;
                case 12:                                    //选择好友
                    // If another GUI is on top, it is closed before the contact picker opens at
                    // the x of the friend button.
                    if (Control.guiManager.GetCurrentGUI().GetGUIData().id != guiData.id)
                    {
                        Control.guiManager.CloseGUI();
                    }
                    Control.guiManager.OpenGUI(new MailContactGUI((int)mailEditRes.rects[20].x, 0, OnSelectMailRecv, true,
                        new ECONTACT_TYPE[] { ECONTACT_TYPE.CONTACT_FRIEND, ECONTACT_TYPE.CONTACT_RECENT }));
                    break;
                case 15:                                    //回复邮件
                    if (SelectedMail != null)
                    {
                        // The reply reuses SetMailRecv with the sender's id and name and a
                        // prefixed topic; SetMailRecv already switches to compose.
                        SetMailRecv(SelectedMail.SenderID, SelectedMail.SenderName, string.Format("回复:{0}", SelectedMail.MailTopic));
                        mailsTab = MailEdit;
                    }
                    break;
                case 16:                                    //获取附件
                    if (SelectedMail != null)
                    {
                        Control.mailManager.PickAttachMent(true, SelectedMail.MailID);
                    }
                    break;
            }
        }

        private void OnSelectMailRecv(string strPlayerName, int iPlayerID, int iInviteNeedType, int iInviteNeedValue)
        {
            // Contact-picker callback: sets both the id and the name on the draft; the two invite
            // parameters are not read.
            mailToPost.ReceiverID = iPlayerID;
            mailToPost.ReceiverName = strPlayerName;
        }
        #endregion

        #region 绘制师徒公会
        /// <summary>
        /// Draws the mentorship page: list toggles, the fellow or apprentice list, the master
        /// panel, and the rules button and panel. Returns true when a child raised an event that
        /// left the page, so ShowWindow stops drawing for that frame.
        /// </summary>
        private bool DrawMentorship()
        {
            GUI.DrawTexture(mentorshipGuiRes.rects[5], mentorshipGuiRes.images[5]);
            GUI.DrawTexture(mentorshipGuiRes.rects[39], mentorshipGuiRes.images[39]);
            GUI.DrawTexture(mentorshipGuiRes.rects[46], mentorshipGuiRes.images[46]);
            GUI.DrawTexture(mentorshipGuiRes.rects[40], mentorshipGuiRes.images[40]);

            GUI.DrawTexture(mentorshipGuiRes.rects[58], mentorshipGuiRes.images[58]);
            GUI.DrawTexture(mentorshipGuiRes.rects[51], mentorshipGuiRes.images[51]);
            GUI.DrawTexture(mentorshipGuiRes.rects[27], mentorshipGuiRes.images[27]);
            GUI.DrawTexture(mentorshipGuiRes.rects[6], mentorshipGuiRes.images[6]);
            GUI.DrawTexture(mentorshipGuiRes.rects[11], mentorshipGuiRes.images[51]);
            GUI.DrawTexture(mentorshipGuiRes.rects[17], mentorshipGuiRes.images[17]);
            GUI.DrawTexture(mentorshipGuiRes.rects[20], mentorshipGuiRes.images[20]);
            GUI.DrawTexture(mentorshipGuiRes.rects[21], mentorshipGuiRes.images[21]);
            GUI.DrawTexture(mentorshipGuiRes.rects[23], mentorshipGuiRes.images[23]);
            GUI.DrawTexture(mentorshipGuiRes.rects[28], mentorshipGuiRes.images[28]);
            GUI.DrawTexture(mentorshipGuiRes.rects[30], mentorshipGuiRes.images[27]);


            // As on the friends page, the active toggle returns true every frame; the list events
            // act only when the list actually changes.
            if (GUI.Toggle(mentorshipGuiRes.rects[8], iMentorshipTab == (int)MentorshipGUI.TAB_TYPE.tab_fellow, string.Empty, toggleStyle))
            {
                GUIEvent(4);
            }
            if (GUI.Toggle(mentorshipGuiRes.rects[14], iMentorshipTab == (int)MentorshipGUI.TAB_TYPE.tab_prentice, string.Empty, toggleStyle))
            {
                GUIEvent(5);
            }
            GUI.Label(mentorshipGuiRes.rects[29], "我的同门", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.Label(mentorshipGuiRes.rects[31], "我的徒弟", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);

            
            GUI.DrawTexture(mentorshipGuiRes.rects[15], mentorshipGuiRes.images[58]);
            GUI.DrawTexture(mentorshipGuiRes.rects[26], mentorshipGuiRes.images[58]);
            GUI.DrawTexture(mentorshipGuiRes.rects[44], mentorshipGuiRes.images[58]);
            GUI.DrawTexture(mentorshipGuiRes.rects[45], mentorshipGuiRes.images[58]);
            if (iMentorshipTab == (int)MentorshipGUI.TAB_TYPE.tab_fellow)             //同门列表
            {
                DrawMyRebellionl();
            }
            else                                                                      //徒弟列表
            {
                bool ishaveNeedPerson = DrawMyPrentice();                             //返回值为是否页面已经切换到收徒
                if (ishaveNeedPerson)                                                 //已经切换到收徒
                    return true;
            }

            //我的师父
            bool ishaveNeedMaster = DrawMyMaster();                                   //返回值为是否页面已经切换到找师傅(添加师父)
            if (ishaveNeedMaster)                                                     //已经切换到添加师父
                return true;

            // The rules button rect is scaled by Utils.CalcRectScaleFromW; the rules panel is
            // drawn last so it covers the page.
            if (GUI.Button(Utils.CalcRectScaleFromW(mentorshipGuiRes.rects[95]), "规则", prayBtnStyle))
            {
                isShowDes = true;
            }
            if(isShowDes)
                DrawMentorshipDes();

            return false;
        }

        //绘制师门规则
        private void DrawMentorshipDes()
        {
            // Rules panel; the level limits in the text come from MentorshipManager values at draw
            // time.
            GUI.DrawTexture(desGuiRes.rects[61], desGuiRes.images[61]);
            GUI.DrawTexture(desGuiRes.rects[111], desGuiRes.images[111]);
            GUI.DrawTexture(desGuiRes.rects[112], desGuiRes.images[112]);
            GUI.DrawTexture(desGuiRes.rects[113], desGuiRes.images[113]);
            GUI.DrawTexture(desGuiRes.rects[114], desGuiRes.images[114]);

            GUI.DrawTexture(desGuiRes.rects[115], desGuiRes.images[115]);
            GUI.DrawTexture(desGuiRes.rects[62], desGuiRes.images[62]);
            GUI.DrawTexture(desGuiRes.rects[117], desGuiRes.images[117]);
            GUI.DrawTexture(desGuiRes.rects[118], desGuiRes.images[118]);

            GUI.Label(desGuiRes.rects[120], "规则：", CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.Label(desGuiRes.rects[119], string.Format("1、等级大于{0}并且有官职的玩家才可收徒!",MentorshipManager.iMasterLevelNeed), CommonText.str16leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.Label(desGuiRes.rects[63], "2、只有以师徒模式进行的副本,师父才不会消耗体力,才能获得师缘!", CommonText.str16leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.Label(desGuiRes.rects[64], string.Format("3、等级在{0}-{1}的玩家才能拜师！",MentorshipManager.iPrenticeMinLevelNeed,MentorshipManager.iPrenticeMaxLevelNeed), CommonText.str16leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.Label(desGuiRes.rects[65], "4、出师时由邮箱系统根据师徒师缘值进行发放奖励!", CommonText.str16leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
            GUI.Label(desGuiRes.rects[66], "5、官职越高,同时可收徒数量越多,每日传功次数越多!", CommonText.str16leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
        }

        //绘制我的师父
        private bool DrawMyMaster()
        {
            // Master panel: the labels are always drawn, while the values and actions appear only
            // when there is a master.
            GUI.Label(mentorshipGuiRes.rects[48], "名称：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.Label(mentorshipGuiRes.rects[4], "功力值：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.Label(mentorshipGuiRes.rects[24], "等级：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.Label(mentorshipGuiRes.rects[33], "师缘值：", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
            GUI.DrawTexture(mentorshipGuiRes.rects[38], mentorshipGuiRes.images[38]);
            if (myMaster != null)     //如果有师父
            {
                GUI.Label(mentorshipGuiRes.rects[16], myMaster.strName, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.Label(mentorshipGuiRes.rects[18], "" + myMaster.iInheritValue , CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.Label(mentorshipGuiRes.rects[32], "" + myMaster.iLevel, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                GUI.Label(mentorshipGuiRes.rects[47], "" + myMaster.iMentorship, CommonText.str18leftStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                // With a graduated master, both buttons are drawn grey and their results are
                // ignored.
                if (myMaster.isGraduate)                  //如果已经出师
                {
                    GUI.Button(mentorshipGuiRes.rects[2], "解除关系", CommonStyle.buttonGrayStyle2);
                    GUI.Button(mentorshipGuiRes.rects[7], "练功", CommonStyle.buttonGrayStyle2);
                }
                else
                {
                    if(GUI.Button(mentorshipGuiRes.rects[2], "解除关系", CommonStyle.buttonStyle2))
                        GUIEvent(1);
                    // If graduation is allowed, the graduate button raises event 3. Otherwise the
                    // practice button raises event 2 only when the master's inherit value is above
                    // zero, and is drawn grey when it is not.
                    if (MentorshipManager.canGraduate)        //如果可出师(徒弟)
                    {
                        if (GUI.Button(mentorshipGuiRes.rects[7], "出师", CommonStyle.buttonStyle2))
                            GUIEvent(3);
                    }
                    else    //不可出师(徒弟)或者师父
                    {
                        if (myMaster.iInheritValue > 0)       //徒弟
                        {
                            if (GUI.Button(mentorshipGuiRes.rects[7], "练功", CommonStyle.buttonStyle2))
                                GUIEvent(2);
                        }
                        else                                  //未满出师时间的徒弟以及师父
                        {
                            GUI.Button(mentorshipGuiRes.rects[7], "练功", CommonStyle.buttonGrayStyle2);
                        }
                    }
                }
                // An invisible button over the master's entry raises event 11.
                if (GUI.Button(mentorshipGuiRes.rects[91], string.Empty, ChatSystemGUI.hideButtonStyle))
                {
                    GUIEvent(11);
                }

            }
            else                      //没师父-------找个师父
            {
                // Without a master, the find button raises event 8 and returns true, since that
                // event may close the window. When registration is not allowed, a grey button
                // shows a tip instead.
                if (MentorshipManager.canRegisterPrentice)
                {
                    if (GUI.Button(mentorshipGuiRes.rects[7], "找个师父", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(8);
                        return true;
                    }
                }
                else
                {
                    if (GUI.Button(mentorshipGuiRes.rects[7], "找个师父", CommonStyle.buttonGrayStyle2))
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "等级未满足要求！"));
                    }
                }
            }
            return false;
        }

        //绘制我的徒弟
        private bool DrawMyPrentice()
        {
            // Header row of the apprentice list.
            GUI.Label(mentorshipGuiRes.rects[61], "名称", CommonText.str18middleStyles[CommonText.STYLE_TIME]);
            GUI.DrawTexture(mentorshipGuiRes.rects[62], mentorshipGuiRes.images[51]);
            GUI.Label(mentorshipGuiRes.rects[63], "等级", CommonText.str18middleStyles[CommonText.STYLE_TIME]);
            GUI.DrawTexture(mentorshipGuiRes.rects[64], mentorshipGuiRes.images[51]);
            GUI.Label(mentorshipGuiRes.rects[65], "拜师时间", CommonText.str18middleStyles[CommonText.STYLE_TIME]);
            GUI.Label(mentorshipGuiRes.rects[79], "职业", CommonText.str18middleStyles[CommonText.STYLE_TIME]);
            GUI.DrawTexture(mentorshipGuiRes.rects[80], mentorshipGuiRes.images[51]);
            GUI.Label(mentorshipGuiRes.rects[81], "师缘值", CommonText.str18middleStyles[CommonText.STYLE_TIME]);

            GUI.Label(mentorshipGuiRes.rects[88], "最近上线", CommonText.str18middleStyles[CommonText.STYLE_TIME]);
            GUI.DrawTexture(mentorshipGuiRes.rects[82], mentorshipGuiRes.images[51]);
            GUI.DrawTexture(mentorshipGuiRes.rects[83], mentorshipGuiRes.images[51]);

            GUI.BeginGroup(mentorshipGuiRes.rects[72]);

            if (myPrentice.Count > 0)  //如果有徒弟列表
            {
                // Rows use the same offset scheme as the other lists, with rects[76] as the origin
                // and the mentorship slide's current position as the scroll.
                Vector2 vPos = new Vector2(mentorshipGuiRes.rects[76].x, mentorshipGuiRes.rects[76].y - mentorshipSlide.CurrSlidePos);
                for (int i = 0; i < myPrentice.Count; i++)
                {
                    Rect focusRect = mentorshipGuiRes.rects[76];
                    bool isEnabled = GUI.enabled;
                    GUI.enabled = myPrentice[i].isOnline;
                    GUI.Label(SubRect(mentorshipGuiRes.rects[69], vPos), myPrentice[i].strName, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                    GUI.Label(SubRect(mentorshipGuiRes.rects[70], vPos), "LV" + myPrentice[i].iLevel, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                    GUI.Label(SubRect(mentorshipGuiRes.rects[71], vPos), myPrentice[i].strProfession, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                    GUI.Label(SubRect(mentorshipGuiRes.rects[73], vPos), "" + myPrentice[i].iMentorship, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                    GUI.Label(SubRect(mentorshipGuiRes.rects[85], vPos), myPrentice[i].strApprenticeTime, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                    GUI.Label(SubRect(mentorshipGuiRes.rects[89], vPos), myPrentice[i].strLastLogin, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                    // selectedPrentice is set while drawing the highlighted row; a click only sets
                    // iSelectedTarget, so the selection takes effect in the next frame's draw.
                    if (iSelectedTarget == i)
                    {
                        GUI.Toggle(SubRect(focusRect, vPos), true, string.Empty, CommonStyle.rectEmptyButtonStyle);
                        selectedPrentice = myPrentice[i];
                    }
                    GUI.enabled = isEnabled;
                    // A GUIStyle.none button over the row that only selects it; no menu opens.
                    if (GUI.Button(SubRect(focusRect, vPos), string.Empty, GUIStyle.none))
                    {
                        iSelectedTarget = i;
                    }
                    // A separator is drawn after every row except the last.
                    if (i != myPrentice.Count - 1)
                    {
                        GUI.DrawTexture(SubRect(mentorshipGuiRes.rects[75], vPos), mentorshipGuiRes.images[38]);             //画除最后一条外的分割线
                    }
                    vPos.y -= mentorshipGuiRes.rects[76].height;
                }
            }
            GUI.EndGroup();
            GUI.Label(mentorshipGuiRes.rects[42], "传功次数：", CommonText.str18middleStyles[CommonText.STYLE_TIME]);
            GUI.Label(mentorshipGuiRes.rects[43], ""+MentorshipManager.SurplusInherit, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);     //传功次数
            GUI.Label(mentorshipGuiRes.rects[49], "可收徒弟：", CommonText.str18middleStyles[CommonText.STYLE_TIME]);
            GUI.Label(mentorshipGuiRes.rects[50], "" + MentorshipManager.SurplusPrentice, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);    //可收徒弟
            // Without a selection, the buttons are grey if any apprentices exist. With none, a
            // recruit button raises event 8 and returns true, or a grey one shows a tip when
            // recruiting is not allowed.
            if (selectedPrentice == null)                                                                         //如果未选择徒弟
            {
                if (myPrentice.Count >= 1)                                                                        //如果有徒弟数据但是未选择
                {
                    GUI.Button(mentorshipGuiRes.rects[59], "传功", CommonStyle.buttonGrayStyle2);
                    GUI.Button(mentorshipGuiRes.rects[34], "查看", CommonStyle.buttonGrayStyle2);
                    GUI.Button(mentorshipGuiRes.rects[67], "私聊", CommonStyle.buttonGrayStyle2);
                    GUI.Button(mentorshipGuiRes.rects[36], "逐出师门", CommonStyle.buttonGrayStyle2);
                }
                else                                                                                              //没有徒弟数据
                {
                    if (MentorshipManager.canRegisterMaster)                                                      //可收徒弟
                    {
                        if (GUI.Button(mentorshipGuiRes.rects[36], "收个徒弟", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(8);
                            return true;
                        }
                    }
                    else                                                                                          //不可收徒弟
                    {
                        if (GUI.Button(mentorshipGuiRes.rects[36], "收个徒弟", CommonStyle.buttonGrayStyle2))
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "等级或者官职未达到要求！"));
                        }
                    }
                }
            }
            else                                                                                                  //选择了徒弟
            {
                // With a selection, a graduated apprentice gets grey buttons. Otherwise the first
                // button raises event 3 when graduation is allowed, or event 6 while transfer uses
                // remain, and the expel button raises 7. The view (9) and chat (10) buttons are
                // active for any selection.
                if (selectedPrentice.isGraduate)                                                                       //如果已经出师
                {
                    GUI.Button(mentorshipGuiRes.rects[59], "传功", CommonStyle.buttonGrayStyle2);
                    GUI.Button(mentorshipGuiRes.rects[36], "逐出师门", CommonStyle.buttonGrayStyle2);
                }
                else                                                                                                               //没有出师
                {
                    if (selectedPrentice.canGradute)                                                                               //可以出师
                    {
                        if (GUI.Button(mentorshipGuiRes.rects[59], "出师", CommonStyle.buttonStyle2))
                            GUIEvent(3);
                    }
                    else                                                                                                           //不可出师
                    {
                        if (MentorshipManager.SurplusInherit > 0)                                                                         //可进功
                        {
                            if (GUI.Button(mentorshipGuiRes.rects[59], "传功", CommonStyle.buttonStyle2))
                                GUIEvent(6);
                        }
                        else                                                                                                       //不可进功
                        {
                            GUI.Button(mentorshipGuiRes.rects[59], "传功", CommonStyle.buttonGrayStyle2);
                        }
                    }
                    if (GUI.Button(mentorshipGuiRes.rects[36], "逐出师门", CommonStyle.buttonStyle2))
                        GUIEvent(7);
                }

                if (GUI.Button(mentorshipGuiRes.rects[34], "查看", CommonStyle.buttonStyle2))
                    GUIEvent(9);
                if (GUI.Button(mentorshipGuiRes.rects[67], "私聊", CommonStyle.buttonStyle2))
                    GUIEvent(10);
            }
            return false;
        }

        //绘制我的同门
        private void DrawMyRebellionl()
        {
            // Fellow list: same row layout; a click selects the row and opens a player menu at
            // slideFriends' mouse position, using the friend menus chosen by online state.
            GUI.Label(mentorshipGuiRes.rects[52], "名称", CommonText.str18middleStyles[CommonText.STYLE_TIME]);

            GUI.DrawTexture(mentorshipGuiRes.rects[55], mentorshipGuiRes.images[51]);
            GUI.Label(mentorshipGuiRes.rects[56], "职业", CommonText.str18middleStyles[CommonText.STYLE_TIME]);

            GUI.Label(mentorshipGuiRes.rects[68], "等级", CommonText.str18middleStyles[CommonText.STYLE_TIME]);
            GUI.DrawTexture(mentorshipGuiRes.rects[78], mentorshipGuiRes.images[51]);

            GUI.BeginGroup(mentorshipGuiRes.rects[72]);

            if (myRebellionl.Count > 0)         //如果有师兄弟列表
            {
                Vector2 vPos = new Vector2(mentorshipGuiRes.rects[76].x, mentorshipGuiRes.rects[76].y - mentorshipSlide.CurrSlidePos);
                for (int i = 0; i < myRebellionl.Count; i++)
                {
                    Rect focusRect = mentorshipGuiRes.rects[76];
                    bool isEnabled = GUI.enabled;
                    GUI.enabled = myRebellionl[i].isOnline;

                    GUI.Label(SubRect(mentorshipGuiRes.rects[53], vPos), myRebellionl[i].strName, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                    GUI.Label(SubRect(mentorshipGuiRes.rects[54], vPos), "LV" + myRebellionl[i].iLevel, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                    GUI.Label(SubRect(mentorshipGuiRes.rects[66], vPos), myRebellionl[i].strProfession, CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);
                    GUI.enabled = isEnabled;
                    if (GUI.Button(SubRect(focusRect, vPos), string.Empty, GUIStyle.none))
                    {
                        iSelectedTarget = i;
                        string[] menuInfo = null;
                        int[] menuItem = null;
                        if (myRebellionl[i].isOnline)
                        {
                            menuInfo = friendMenuInfo;
                            menuItem = friendMenuItem;
                        }
                        else
                        {
                            menuInfo = friendMenuOfflineInfo;
                            menuItem = friendMenuOfflineItem;
                        }

                        Control.guiManager.OpenGUI(new PlayerMenuGUI((int)slideFriends.MouseScreenPos().x, (int)slideFriends.MouseScreenPos().y
                            , myRebellionl[i].Role, myRebellionl[i].strName, menuInfo, menuItem));
                    }
                    if (i != myRebellionl.Count - 1)
                    {
                        GUI.DrawTexture(SubRect(mentorshipGuiRes.rects[75], vPos), mentorshipGuiRes.images[38]);             //画除最后一条外的分割线
                    }
                    vPos.y -= mentorshipGuiRes.rects[76].height;
                }
            }

            GUI.EndGroup();
        }
        #endregion

    /// <summary>
    /// Handles mentorship events by the int values of MentorshipGUI.GUI_EVENT_TYPE; actions that
    /// need confirmation open a QuestionGUI with a matching question object.
    /// </summary>
    private void MentorshipGUIEvent(int eventType)
    {
        switch (eventType)
        {
            case (int)MentorshipGUI.GUI_EVENT_TYPE.evt_exitMentorship:                              //解除师徒关系
                if (myMaster != null)
                {
                    QuestionGUI Quiz = new QuestionGUI(string.Format("确定要与{0}解除师徒关系?", myMaster.strName), new InitiativeEndMentorshipQuestion());
                    Control.guiManager.OpenGUI(Quiz);
                }
                break;
            case (int)MentorshipGUI.GUI_EVENT_TYPE.evt_doExercise:                                  //练功
                PlayerManager.mentorshipManager.HandleExercise(true);
                break;
            case (int)MentorshipGUI.GUI_EVENT_TYPE.evt_markGrade:                                   //出师
                // Graduation uses the selected apprentice's role, or the player's own id when none
                // is selected.
                if(selectedPrentice != null)
                {
                    PlayerManager.mentorshipManager.HandleGraduate(true, selectedPrentice.Role);
                }
                else
                {
                    PlayerManager.mentorshipManager.HandleGraduate(true, (int)PlayerManager.player.id);
                }
                break;
            case (int)MentorshipGUI.GUI_EVENT_TYPE.EVT_FELLOW_LIST:                                //师兄弟列表
                // Switching lists sets the slide length to rows times row height and scrolls to
                // the top. The fellow switch clears both the index and selectedPrentice; the
                // apprentice switch resets only the index.
                if (iMentorshipTab != (byte)MentorshipGUI.TAB_TYPE.tab_fellow)
                {
                    iMentorshipTab = (int)MentorshipGUI.TAB_TYPE.tab_fellow;
                    iSelectedTarget = -1;
                    selectedPrentice = null;
                    mentorshipSlide.MaxLength = myRebellionl.Count * mentorshipGuiRes.rects[76].height;
                    mentorshipSlide.MoveToTop();
                }
                break;
            case (int)MentorshipGUI.GUI_EVENT_TYPE.EVT_PRENTICE_LIST:                               //徒弟列表
                if (iMentorshipTab != (byte)MentorshipGUI.TAB_TYPE.tab_prentice)
                {
                    iMentorshipTab = (int)MentorshipGUI.TAB_TYPE.tab_prentice;
                    iSelectedTarget = -1;
                    mentorshipSlide.MaxLength = myPrentice.Count * mentorshipGuiRes.rects[76].height;
                    mentorshipSlide.MoveToTop();
                }
                break;
            case (int)MentorshipGUI.GUI_EVENT_TYPE.EVT_INITIATIVE_GRADUATE:                         //传功
                if(selectedPrentice != null)
                {
                    QuestionGUI Quiz = new QuestionGUI(string.Format("确定消耗{0}银元宝进行传功?\n\n<color=red>银元宝不足的部分，将用金元宝代替</color>", MentorshipManager.iInheritNeedIngot), new InheritQuestion(selectedPrentice.Role));
                    Control.guiManager.OpenGUI(Quiz);
                }
                break;
            case (int)MentorshipGUI.GUI_EVENT_TYPE.EVT_ENFORCE_UNTIE:                              //逐出师门
                if (selectedPrentice != null)
                {
                    QuestionGUI Quiz = new QuestionGUI(string.Format("确定要将{0}逐出师门?", selectedPrentice.strName), new EnforceEndMentorshipQuestion(selectedPrentice.Role));
                    Control.guiManager.OpenGUI(Quiz);
                }
                break;
            case (int)MentorshipGUI.GUI_EVENT_TYPE.EVT_FIND_MASTER:                               //找师傅
                // Closes this window and starts tracking the NPC, then returns; with iNpcID 0
                // nothing happens.
                if (iNpcID > 0)         //寻路NPC-----驻军道士
                {
                    Control.guiManager.CloseGUI(guiData.id);
                    Control.npcManager.TrackNPC(iNpcID);
                    return;
                }
                break;
            case (int)MentorshipGUI.GUI_EVENT_TYPE.EVT_CHECK_INFO:                                //查看师徒信息
                if(selectedPrentice != null)
                {
                    Control.playerManager.RequestOtherPlayerData(true, selectedPrentice.Role);
                }
                break;
            case (int)MentorshipGUI.GUI_EVENT_TYPE.EVT_CHAT:                                     //与徒弟私聊
                    if (selectedPrentice != null)
                    {
                        ChatSystemGUI.SetToPrivateChat(selectedPrentice.Role, selectedPrentice.strName);
                    }
                break; 
            case (int)MentorshipGUI.GUI_EVENT_TYPE.EVT_LIFT:                                     //私聊师父
                if (myMaster != null)
                {
                    ChatSystemGUI.SetToPrivateChat(myMaster.Role, myMaster.strName);
                }
                break;
            default:
                break;
        }
    }

    #region 修改师徒数据
    /// <summary>
    /// Refreshes after mentorship data changes: it re-reads the manager's references, clears the
    /// selection and resizes the slide for the visible list.
    /// </summary>
    public void ModifySelfMentorship()
    {
        myMaster = PlayerManager.mentorshipManager.MyMaster;
        myRebellionl = PlayerManager.mentorshipManager.Rebellionl;
        myPrentice = PlayerManager.mentorshipManager.Prentice;
        iSelectedTarget = -1;
        selectedPrentice = null;
        if (iMentorshipTab == (int)MentorshipGUI.TAB_TYPE.tab_fellow)
        {
            mentorshipSlide.MaxLength = myRebellionl.Count * mentorshipGuiRes.rects[76].height;
        }
        else
        {
            mentorshipSlide.MaxLength = myPrentice.Count * mentorshipGuiRes.rects[76].height;
        }
    }
    #endregion


    #region 附近标签代码

    /// <summary>
    /// Draws the nearby page: a fixed header, then either the empty message while isLoading or the
    /// player rows in nested clip groups, then the scrollbar.
    /// </summary>
    private void DrawNearbyTab()
    {
        
        GUI.DrawTexture(nearbyGuiRes.rects[39], nearbyGuiRes.images[39]);
        GUI.DrawTexture(nearbyGuiRes.rects[5], nearbyGuiRes.images[5]);
        GUI.DrawTexture(nearbyGuiRes.rects[2], nearbyGuiRes.images[2]);
        GUI.Label(nearbyGuiRes.rects[24], "名称", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
        GUI.DrawTexture(nearbyGuiRes.rects[45], nearbyGuiRes.images[45]);
        GUI.Label(nearbyGuiRes.rects[47], "等级", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
        GUI.DrawTexture(nearbyGuiRes.rects[50], nearbyGuiRes.images[45]);
        GUI.Label(nearbyGuiRes.rects[53], "职业", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
        GUI.DrawTexture(nearbyGuiRes.rects[54], nearbyGuiRes.images[45]);
        GUI.Label(nearbyGuiRes.rects[55], "所在军团", CommonText.str18leftStyles[CommonText.STYLE_TIME]);
        GUI.DrawTexture(nearbyGuiRes.rects[51], nearbyGuiRes.images[45]);
        GUI.DrawTexture(nearbyGuiRes.rects[6], nearbyGuiRes.images[6]);
        GUI.DrawTexture(nearbyGuiRes.rects[11], nearbyGuiRes.images[45]);
        GUI.DrawTexture(nearbyGuiRes.rects[17], nearbyGuiRes.images[17]);
        GUI.DrawTexture(nearbyGuiRes.rects[20], nearbyGuiRes.images[20]);
        GUI.DrawTexture(nearbyGuiRes.rects[21], nearbyGuiRes.images[21]);
        GUI.DrawTexture(nearbyGuiRes.rects[23], nearbyGuiRes.images[23]);
        GUI.DrawTexture(nearbyGuiRes.rects[28], nearbyGuiRes.images[28]);
        GUI.DrawTexture(nearbyGuiRes.rects[30], nearbyGuiRes.images[30]);

        // An always-on toggle drawn at the friends layout rect; its return value is ignored.
        GUI.Toggle(friendsGuiRes.rects[9], true, string.Empty, toggleStyle);
        GUI.Label(nearbyGuiRes.rects[9], "附近玩家", CommonText.str18middleStyles[CommonText.STYLE_COMMON_PLAYERNAME]);

        if (isLoading)
        {
            GUI.Label(nearbyGuiRes.rects[116], "附近暂时木有小伙伴。。。", CommonText.str18middleStyles[0]);
        }
        else
        {
            GUI.BeginGroup(nearbyGuiRes.rects[72]);

            // The inner group sits at y = fSliderY and holds the full content height, so changing
            // the slider value moves all rows together. Row i sits i row heights below the first,
            // e.g. row 3 at 120 with 40-high rows, and layout rects are made relative by
            // subtracting rects[72]'s position.
            GUI.BeginGroup(new Rect(0, fSliderY, nearbyGuiRes.rects[72].width, fTotalHeight));

            for (int i = 0; i < roleList.Count; i++)
            {
                float fHeitht = i * nearbyGuiRes.rects[27].height;
                GUI.DrawTexture(new Rect(nearbyGuiRes.rects[40].x - nearbyGuiRes.rects[72].x, nearbyGuiRes.rects[40].y - nearbyGuiRes.rects[72].y + fHeitht,
                    nearbyGuiRes.rects[40].width, nearbyGuiRes.rects[40].height), nearbyGuiRes.images[40]);

                // The portrait backing is drawn only when a portrait exists.
                if (roleList[i].texPhoto != null)
                {
                    GUI.DrawTexture(new Rect(nearbyGuiRes.rects[32].x - nearbyGuiRes.rects[72].x, nearbyGuiRes.rects[32].y - nearbyGuiRes.rects[72].y + fHeitht,
                        nearbyGuiRes.rects[32].width, nearbyGuiRes.rects[32].height), nearbyGuiRes.images[3]);

                    GUI.DrawTexture(new Rect(nearbyGuiRes.rects[32].x - nearbyGuiRes.rects[72].x, nearbyGuiRes.rects[32].y - nearbyGuiRes.rects[72].y + fHeitht,
                        nearbyGuiRes.rects[32].width, nearbyGuiRes.rects[32].height), roleList[i].texPhoto) ;
                }

                GUI.Label(new Rect(nearbyGuiRes.rects[48].x - nearbyGuiRes.rects[72].x, nearbyGuiRes.rects[48].y - nearbyGuiRes.rects[72].y + fHeitht,
                    nearbyGuiRes.rects[48].width, nearbyGuiRes.rects[48].height),
                    roleList[i].strName, CommonText.str18leftStyles[0]);
                GUI.Label(new Rect(nearbyGuiRes.rects[16].x - nearbyGuiRes.rects[72].x, nearbyGuiRes.rects[16].y - nearbyGuiRes.rects[72].y + fHeitht,
                    nearbyGuiRes.rects[16].width, nearbyGuiRes.rects[16].height),
                    "Lv " + roleList[i].iLevel, CommonText.str18leftStyles[0]);
                GUI.Label(new Rect(nearbyGuiRes.rects[4].x - nearbyGuiRes.rects[72].x, nearbyGuiRes.rects[4].y - nearbyGuiRes.rects[72].y + fHeitht,
                    nearbyGuiRes.rects[4].width, nearbyGuiRes.rects[4].height),
                    PackageManager.strEnumGeneral[(int)roleList[i].roleData.profession], CommonText.str18leftStyles[0]);
                // A null guild name shows the no-guild text instead.
                GUI.Label(new Rect(nearbyGuiRes.rects[18].x - nearbyGuiRes.rects[72].x, nearbyGuiRes.rects[18].y - nearbyGuiRes.rects[72].y + fHeitht,
                    nearbyGuiRes.rects[18].width, nearbyGuiRes.rects[18].height),
                    roleList[i].roleData.strGuildName == null ? "未加入军团" : roleList[i].roleData.strGuildName, CommonText.str18leftStyles[0]);

                if (iSelectedRole == i)
                {
                    GUI.Label(new Rect(nearbyGuiRes.rects[27].x - nearbyGuiRes.rects[72].x, nearbyGuiRes.rects[27].y - nearbyGuiRes.rects[72].y + fHeitht,
                        nearbyGuiRes.rects[27].width, nearbyGuiRes.rects[27].height), string.Empty, CommonStyle.rectSelectFrameStyle2);
                }

                if (GUI.Button(new Rect(nearbyGuiRes.rects[27].x - nearbyGuiRes.rects[72].x, nearbyGuiRes.rects[27].y - nearbyGuiRes.rects[72].y + fHeitht,
                        nearbyGuiRes.rects[27].width, nearbyGuiRes.rects[27].height), string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    // Acts only when sliderNearby.IsClick holds; it stores the row index and
                    // raises event 2.
                    if (sliderNearby.IsClick)
                    {
                        iSelectedRole = i;
                        GUIEvent(2);
                    }
                }
            }
            GUI.EndGroup();
            GUI.EndGroup();
        }
        
        GUI.DrawTexture(nearbyGuiRes.rects[38], nearbyGuiRes.images[40]);
        // The scrollbar is drawn only when the slider reports that one is needed.
        if (sliderNearby.IsNeedDrawBar)
        {
            GUI.Label(sliderNearby.SliderBarRect(), string.Empty, CommonStyle.sliderBarStyle2);
        }
    }
    #endregion


    #region 附近标签通用代码

    //更新附近列表玩家的头像
    private void InitRoleTex()
    {
        // Loads a 60×60 portrait for each role that has no texture but has a photo name; roles
        // without a name are left without a portrait.
        if (roleList == null || roleList.Count < 1)
        {
            return;
        }

        foreach (TargetData role in roleList)
        {
            if (role.texPhoto == null)
            {
                if (role.strPhoto != null)
                {
                    role.texPhoto = Resource.GetIcon(role.strPhoto, 60, 60);
                }
            }
        }
    }

    //释放资源
    private void FreeIcon()
    {
        // Frees each loaded portrait by name and clears the texture, so a later InitRoleTex call
        // loads it again.
        if (roleList == null || roleList.Count < 1)
        {
            return;
        }

        foreach (TargetData role in roleList)
        {
            if (role.texPhoto != null)
            {
                Resource.FreeIcon(role.strPhoto);
                role.texPhoto = null;
            }
        }
    }
    #endregion


    #region 附近标签滚动点击事件

    private void NearbyGUIEvent(int eventType)
    {
        switch (eventType)
        {
            // Event 2 makes the clicked player the scene's touch object and opens its player menu
            // at the slider's current position; other event numbers are ignored.
            case 2:
                Control.sceneManager.SetTouchObject(roleList[iSelectedRole]);
                Control.guiManager.OpenGUI(new PlayerMenuGUI((int)sliderNearby.ReturnCurrentPos().x, (int)sliderNearby.ReturnCurrentPos().y,
                    roleList[iSelectedRole].lRoleId, roleList[iSelectedRole].strName));
                break;
        }
    }
    #endregion


    #region 矩形计算

    /// <summary>
    /// Moves a rect by minus the offset and keeps its size; e.g. (110, 110, 30, 20) with (100, 90)
    /// gives (10, 20, 30, 20). Used to place layout parts inside scrolled rows.
    /// </summary>
    private Rect SubRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x - pos.x, rect.y - pos.y, rect.width, rect.height);
    }

    private Rect SubRect(Rect rect, float x, float y)
    {
        return new Rect(rect.x - x, rect.y - y, rect.width, rect.height);
    }

    /// <summary>
    /// Moves a rect by plus the offset; used to shift layout rects by the window origin and to step
    /// attachment slots sideways.
    /// </summary>
    private Rect AddRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    private Rect AddRect(Rect rect, float x, float y)
    {
        return new Rect(rect.x + x, rect.y + y, rect.width, rect.height);
    }
    #endregion

}
