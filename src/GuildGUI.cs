/*
 * Builds the guild window as a tabbed Unity IMGUI panel. A selection grid picks one of the shown
 * tabs, SwitchTab requests that tab's data from GuildManager, and DrawWindow sends each frame to
 * the draw method of the selected tab. Each draw method reads GuildManager and PlayerManager state
 * directly and turns button presses into numeric codes for GUIEvent, which opens follow-up windows
 * or issues GuildManager requests. Init must run before Draw or InitToShow, because it loads the
 * layout resources whose rects and images every draw call indexes by position; Close frees them.
 * Pending contribution amounts live in static fields, so all instances share them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildGUI : IGUI {
    /// <summary>
    /// Tab values stored in ShowTabs and used as indexes into TabNames. SetTabs only keeps values
    /// from 0 through 5, so a new tab needs both a constant here and a matching TabNames entry.
    /// </summary>
    public const int TAB_PANDECT = 0;

    public const int TAB_MAMBER = 1;

    public const int TAB_BUILD = 2;

    public const int TAB_ACTIVITY = 3;

    public const int TAB_MANOR = 4;

    public const int TAB_LOG = 5;

    /// <summary>
    /// Values for selectedBuildTab, picked by the three cards in DrawBuild. DrawBuild and its
    /// switch compare against the literals 0, 1 and 2 rather than these names, so the numbers must
    /// stay as they are.
    /// </summary>
    public const int BUILD_TAB_UPDATE = 0;

    public const int BUILD_TAB_ROUTINE = 1;

    public const int BUILD_TAB_SOUL = 2;

    /// <summary>
    /// Tab values in display order after SetTabs has filtered them. SelectingTabIndex is a position
    /// in this array, not a tab value, and Action and DrawWindow map it back to a tab value every
    /// frame.
    /// </summary>
    private int[] ShowTabs;

    /// <summary>
    /// Labels parallel to ShowTabs and fed to the selection grid, so grid cell i stands for tab
    /// ShowTabs[i].
    /// </summary>
    private string[] ShowTabNames;

    /// <summary>
    /// Position within ShowTabs of the visible tab. SwitchTab sets it to 0 before any check, so a
    /// refused switch falls back to the first shown tab.
    /// </summary>
    private int SelectingTabIndex;
    private GuiData guiData;
    /// <summary>
    /// Labels indexed by tab value, so their order must match TAB_PANDECT through TAB_LOG.
    /// </summary>
    private readonly string[] TabNames = new string[] {
        "总览",
        "成员",
        "建设",
        "活动",
        "领地",
        "日志"
    };
    /// <summary>
    /// Tabs used when SetTabs gets null or an empty array. It holds the values 0 to 4, so TAB_LOG
    /// is not in the default set.
    /// </summary>
    private readonly int[] TabDefaults = new int[] {
        0,
        1,
        2,
        3,
        4
    };
    /// <summary>
    /// One fetch flag per tab. Once a tab's data has been requested, this window instance does not
    /// request it again until Close clears the cached member data.
    /// </summary>
    private bool[] isDirty = new bool[] {
        true,
        true,
        true,
        true,
        true,
        true,
        true
    };
    /// <summary>
    /// Layout resources created in Init and freed in Close. The draw methods read their rects and
    /// images by fixed index, so each index must exist in the named layout.
    /// </summary>
    private GUIResource pandectRes;
    private GUIResource membersRes;
    private GUIResource buildRes;
    private GUIResource updateRes;
    private GUIResource routineRes;
    private GUIResource activityRes;
    /// <summary>
    /// Row picked in the member list. GUIEvent case 5 checks it against the cached list and sets it
    /// back to -1 once the menu opens.
    /// </summary>
    private int selectMemberIndex = -1;
    /// <summary>
    /// Vertical scroller for the member rows. Action enables and updates it, and DrawMembers sets
    /// its length and reads its position.
    /// </summary>
    private Slide memberGUISlide;
    /// <summary>
    /// VIP badges for levels 1 to 12, stored at index level minus 1. They are loaded in Init and
    /// dropped in Close.
    /// </summary>
    private Texture[] vip_icons;
    private Slide activitiesGUISlide;
    /// <summary>
    /// Active build card, 0 to 2. Only the card buttons in DrawBuild change it, so it keeps its
    /// value across tab switches and Close for the life of the instance.
    /// </summary>
    private int selectedBuildTab = 0;
    /// <summary>
    /// Bag view used by the upgrade and soul panels. InitToShow creates it once, Close frees it and
    /// sets it to null, and SetFoucs passes focus to it.
    /// </summary>
    public HandlePackageDrag handlePackageDrag;
    /// <summary>
    /// Pending contribution amounts for the routine panel. Because they are static, every GuildGUI
    /// instance shares them and they outlive Close. SwitchTab and ClearRoutineTempData set them
    /// back to zero.
    /// </summary>
    private static int RoutineGold = 0;
    private static int RoutineYinYuanBao = 0;
    private static int RoutineJinYuanBao = 0;
    /// <summary>
    /// Activity row picked in DrawActivity. GUIEvent cases 23 to 25 check it against
    /// GuildActivities and set it back to -1 after use.
    /// </summary>
    private int selectActivityIndex;

    /// <summary>
    /// tabs lists the tab values to show, and initTab is a tab value, not an index. SetTabs also
    /// runs SwitchTab, so building the window can already send GuildManager requests and open tips
    /// before Init has loaded any resource.
    /// </summary>
    public GuildGUI(int[] tabs = null, int initTab = 0)
    {
        this.SetTabs(tabs, initTab);
    }

    /// <summary>
    /// Sets up the bag view that the upgrade and soul panels draw, and chooses which items it
    /// lists. It reads buildRes and updateRes, so Init must have run first.
    /// </summary>
    public void InitToShow(bool isShowCurPackage, int iSecondType = 7)
    {
        // DrawUpdate draws its panel inside a group at buildRes.rects[0x3a] but calls DragView
        // after EndGroup. The bag rects, which are relative to that group, are therefore shifted
        // by the group origin into window coordinates.
        Vector2 pos = new Vector2(this.buildRes.rects[0x3a].x, this.buildRes.rects[0x3a].y);
        // The drag view is built only on the first call after construction or Close. Later calls
        // keep its layout and only change the item filter below.
        if (handlePackageDrag == null)
        {
            this.handlePackageDrag = new HandlePackageDrag(this, true, true, false);
            // Row and column spacing come from the difference in size between rect 0x4c and the
            // first slot rect 0x4d. For example, a 70-high cell holding a 60-high slot gives a gap
            // of 10.
            this.handlePackageDrag.Init(PackageManager.iEnumPackage[1], 3, 4, this.OffsetRect(this.updateRes.rects[0x4d], pos), this.OffsetRect(this.updateRes.rects[0x4e], pos), (int)(this.updateRes.rects[0x4c].height - this.updateRes.rects[0x4d].height), (int)(this.updateRes.rects[0x4c].width - this.updateRes.rects[0x4d].width), this.OffsetRect(this.updateRes.rects[80], pos), this.OffsetRect(this.updateRes.rects[0x51], pos), this.OffsetRect(this.updateRes.rects[0x55], pos), new Rect());
        }
        // The filter is one big type with a parallel list of second-type arrays, so showTypes[i]
        // pairs with showSecondTypess[i].
        List<int> showTypes = new List<int>();
        showTypes.Add(PackageManager.iEnumBigType[3]);
        List<int[]> showSecondTypess = new List<int[]>();
        // iSecondType indexes PackageManager.iEnumDebris. DrawBuild passes 7 for the upgrade card
        // and 10 for the soul card, and Init passes 7 to match the default card 0.
        int[] second = new int[] { PackageManager.iEnumDebris[iSecondType] };
        showSecondTypess.Add(second);
        this.handlePackageDrag.SetAllPropsIndex(showTypes, showSecondTypess, false);
        showTypes = null;
        showSecondTypess = null;
    }

    /// <summary>
    /// Filters and stores the tabs to show, then selects initTab through SwitchTab.
    /// </summary>
    public void SetTabs(int[] tabs, int initTab)
    {
        // A null or empty list falls back to TabDefaults. A list whose values are all out of range
        // still leaves ShowTabs empty, and SwitchTab then returns at once.
        if (tabs == null || tabs.Length <= 0) {
            tabs = this.TabDefaults;
        }
        List<int> tabList = new List<int>();
        // Values outside 0 to 5 are dropped and duplicates are kept in order. For example, {0, 3,
        // 9} gives ShowTabs {0, 3} with the matching two labels.
        foreach (var t in tabs) {
            if (t >= 0 && t <= 5) tabList.Add(t);
        }

        this.ShowTabNames = new string[tabList.Count];
        for (var i = 0; i < tabList.Count; i++) {
            this.ShowTabNames[i] = this.TabNames[tabList[i]];
        }

        this.ShowTabs = tabList.ToArray();
        // initTab must be a value that survived the filter. If it did not, SwitchTab opens its
        // error tip and the selection stays on index 0.
        this.SwitchTab(initTab);
    }

    /// <summary>
    /// Makes a tab value the visible tab after checking that it is shown and that the player may
    /// use it, and fetches its data where needed. The grid in DrawWindow and SetTabs both call it
    /// with tab values.
    /// </summary>
    public void SwitchTab(int tab)
    {
        if (this.ShowTabs == null || this.ShowTabs.Length == 0) return;
        // This reset comes before every check. On each early return below, the first shown tab
        // ends up selected; for example, clicking the member tab without a guild shows a tip and
        // leaves ShowTabs[0] visible.
        this.SelectingTabIndex = 0;
        // A value not in ShowTabs opens a red error tip and changes nothing else.
        if (!Array.Exists(this.ShowTabs, (int i) => i == tab)) {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "错误的军团标签页", Color.red, false));
            return;
        }

        var selectingTab = Array.IndexOf(this.ShowTabs, tab);
        switch (this.ShowTabs[selectingTab]) {
            case TAB_PANDECT:
                // Guild info is requested only on the first visit per instance, because Close does
                // not set isDirty[0] back to true.
                if (this.isDirty[0]) {
                    GuildManager.GetGuildInfo(true, -1, null);
                    this.isDirty[0] = false;
                }
                break;
            case TAB_MAMBER:
                // The member, build and activity tabs all need a guild. Without one they show the
                // same tip and return before the routine amounts are cleared.
                if (!GuildManager.IsHasGuild) {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前没有军团,可从军团排行榜中加入或创建军团", false));
                    return;
                }
                else if (this.isDirty[1]) {
                    GuildManager.GetGuildMembers(true, -1, null);
                    this.isDirty[1] = false;
                }
                break;
            case TAB_BUILD:
                if (!GuildManager.IsHasGuild) {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前没有军团,可从军团排行榜中加入或创建军团", false));
                    return;
                }
                else if (this.isDirty[2]) {
                    this.isDirty[2] = false;
                }
                break;
            case TAB_ACTIVITY:
                if (!GuildManager.IsHasGuild) {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前没有军团,可从军团排行榜中加入或创建军团", false));
                    return;
                }
                else if (GuildManager.GuildActivities.Count == 0) {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "尚未开放,敬请期待", false));
                    return;
                }
                // Activity states have no flag and are requested again on every switch to this
                // tab.
                GuildManager.GetActivityStates(true, null);
                break;
            // The manor and log tabs show a tip but still become selected below, and DrawWindow
            // draws nothing for them.
            case TAB_MANOR:
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "尚未开放,敬请期待", false));
                break;
            case TAB_LOG:
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "尚未开放,敬请期待", false));
                break;
        }

        // Every switch that passes the checks throws away any amounts the player has queued on the
        // routine panel.
        GuildGUI.RoutineGold = 0;
        GuildGUI.RoutineYinYuanBao = 0;
        GuildGUI.RoutineJinYuanBao = 0;
        this.SelectingTabIndex = selectingTab;
    }

    /// <summary>
    /// Loads the six layouts, sizes the window from the pandect layout, creates the two scrollers
    /// and builds the bag view. Draw, Action and InitToShow depend on it having run.
    /// </summary>
    public void Init()
    {
        this.pandectRes = new GUIResource("GuildPandectGUI", true, -1, -1);
        this.membersRes = new GUIResource("GuildMemberGUI", true, -1, -1);
        this.buildRes = new GUIResource("GuildBuildGUI", true, -1, -1);
        this.updateRes = new GUIResource("GuildUpdateGUI", true, -1, -1);
        this.routineRes = new GUIResource("GuildRoutineGUI", true, -1, -1);
        this.activityRes = new GUIResource("GuildActivityGUI", true, -1, -1);
        this.guiData = new GuiData();
        this.guiData.isShow = false;
        this.guiData.id = GUIDef.GUI_GuildGUI;
        // The window takes its position and size from the pandect layout alone, so the other
        // layouts must fit inside that frame.
        this.guiData.x = (int)this.pandectRes.ox;
        this.guiData.y = (int)this.pandectRes.oy;
        this.guiData.width = this.pandectRes.width;
        this.guiData.height = this.pandectRes.height;
        // Names vip_1 to vip_12 fill indexes 0 to 11. Close frees the same names.
        this.vip_icons = new Texture[12];
        for (int i = 1; i < 13; i++)
        {
            this.vip_icons[i - 1] = Resource.GetIcon("vip_" + i, 60, 60, false, false);
        }
        // The scroll area is list rect 0x31 shifted by the window origin, in screen space, and one
        // step is the height of row rect 30. The activity scroller below uses area rect 16 and row
        // height from rect 33.
        this.memberGUISlide = new Slide(this.OffsetRect(this.membersRes.rects[0x31], new Vector2((float)this.guiData.x, (float)this.guiData.y)), Control.inputManager, this.membersRes.rects[30].height, SlideType.UpDown, 1000f);
        this.activitiesGUISlide = new Slide(this.OffsetRect(this.activityRes.rects[16], new Vector2((float)this.guiData.x, (float)this.guiData.y)), Control.inputManager, this.activityRes.rects[33].height, SlideType.UpDown, 1000f);
        // Builds the bag view for the default build card 0 with second type 7.
        this.InitToShow(true, 7);
    }
    
    /// <summary>
    /// Only shows the window. Tab data was already requested by SwitchTab during construction.
    /// </summary>
    public void Open()
    {
        this.guiData.isShow = true;
    }
    
    /// <summary>
    /// Hides the window and releases everything Init and the draw methods loaded, including
    /// GuildManager's member cache and flag list. Init must run again before the window can be
    /// drawn.
    /// </summary>
    public void Close()
    {
        this.guiData.isShow = false;
        this.pandectRes.Free();
        this.membersRes.Free();
        this.buildRes.Free();
        this.updateRes.Free();
        this.routineRes.Free();
        this.activityRes.Free();
        GuildManager.ClearMemberCache();
        // Only the member flag is set back to true. The other tabs keep their flags, so their data
        // is not fetched again while this instance lives.
        this.isDirty[1] = true;
        GuildManager.ClearFlagList();
        for (int i = 1; i < 13; i++)
        {
            Resource.FreeIcon("vip_" + i);
        }
        this.vip_icons = null;
        GuildActivity guildActivity;
        // Activity icons belong to GuildManager's shared activity list, so freeing them affects
        // any other view of that list.
        for (int i = 0; i < GuildManager.GuildActivities.Count; i++)
        {
            guildActivity = GuildManager.GuildActivities[i];
            guildActivity.FreeIcon();
        }
        // Setting the field to null makes the next InitToShow build a fresh drag view.
        if (this.handlePackageDrag != null)
        {
            this.handlePackageDrag.Free();
            this.handlePackageDrag = null;
        }
    }
    
    /// <summary>
    /// Per-frame input step. Only the member and activity tabs have scrollers to update, and each
    /// is enabled only while the window has focus.
    /// </summary>
    public void Action()
    {
        // ShowTabs is indexed without a check, so SetTabs must have left it non-empty before this
        // runs.
        switch (ShowTabs[this.SelectingTabIndex]) {
            case GuildGUI.TAB_PANDECT:
                break;
            case GuildGUI.TAB_MAMBER:
                this.memberGUISlide.Enable = this.guiData.isFocus;
                this.memberGUISlide.Update();
                break;
            case GuildGUI.TAB_BUILD:
                break;
            case GuildGUI.TAB_ACTIVITY:
                this.activitiesGUISlide.Enable = this.guiData.isFocus;
                this.activitiesGUISlide.Update();
                break;
            case GuildGUI.TAB_MANOR:
                break;
            case GuildGUI.TAB_LOG:
                break;
        }
    }
    
    /// <summary>
    /// Draws the window only while it is shown, with all controls disabled when it lacks focus.
    /// </summary>
    public void Draw()
    {
        if (this.guiData != null && this.guiData.isShow)
        {
            // GUI.enabled is global IMGUI state, so it is saved and restored to keep other windows
            // drawn later in the frame unaffected.
            bool enabled = GUI.enabled;
            GUI.enabled = this.guiData.isFocus;
            // DrawWindow runs inside this window, so all rects it uses are relative to the
            // window's top-left corner.
            GUI.Window(this.guiData.id, new Rect((float)this.guiData.x, (float)this.guiData.y, (float)this.guiData.width, (float)this.guiData.height), new GUI.WindowFunction(this.DrawWindow), string.Empty);
            GUI.enabled = enabled;
            // The window is brought to the front on every draw, so it stays above other IMGUI
            // windows while shown.
            GUI.BringWindowToFront(this.guiData.id);
        }
    }
    
    /// <summary>
    /// Draws the frame, the tab grid, the selected tab's content and the close button, in that
    /// order.
    /// </summary>
    private void DrawWindow(int id)
    {
        Graphics.DrawUIGB(0);
        // The grid shows one cell per shown tab in a single row and returns the clicked position.
        int selIdx = GUI.SelectionGrid(this.pandectRes.rects[0x54], this.SelectingTabIndex, this.ShowTabNames, this.ShowTabNames.Length, CommonStyle.selectionGridStyle2);
        // A change is passed on as a tab value. If SwitchTab refuses it, SelectingTabIndex is
        // already 0, so the switch below draws the first shown tab in this same frame.
        if (selIdx != this.SelectingTabIndex) {
            this.SwitchTab(this.ShowTabs[selIdx]);
        }
        switch (ShowTabs[this.SelectingTabIndex]) {
            case GuildGUI.TAB_PANDECT:
                this.DrawPandect();
                break;
            case GuildGUI.TAB_MAMBER:
                this.DrawMembers();
                break;
            case GuildGUI.TAB_BUILD:
                this.DrawBuild();
                break;
            case GuildGUI.TAB_ACTIVITY:
                this.DrawActivity();
                break;
            case GuildGUI.TAB_MANOR:
                break;
            case GuildGUI.TAB_LOG:
                break;
        }
        // The frame overlay is drawn after the tab content so it sits on top of it.
        Graphics.DrawUIGBElement(0, this.guiData.width, this.guiData.height);
        // Close goes through GUIEvent, which only acts while the window has focus and the input
        // manager reports a ready state.
        if (GUI.Button(this.pandectRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            this.GUIEvent(0);
        }
    }
    
    /// <summary>
    /// Draws a scrolling list with one row per guild activity. Each row has a launch-or-buy button
    /// and a join button whose state depends on the activity's id and state fields. A press is
    /// recorded in selectActivityIndex and passed to GUIEvent as 23 (launch), 24 (join or view) or
    /// 25 (buy).
    /// </summary>
    private void DrawActivity()
    {
        GUI.DrawTexture(this.activityRes.rects[0x22], this.activityRes.images[0x22]);
        GUI.DrawTexture(this.activityRes.rects[0x23], this.activityRes.images[0x23]);
        GUI.DrawTexture(this.activityRes.rects[0x24], this.activityRes.images[0x24]);
        GUI.DrawTexture(this.activityRes.rects[0x25], this.activityRes.images[0x25]);
        GUI.DrawTexture(this.activityRes.rects[0x2d], this.activityRes.images[0x2d]);
        GUI.DrawTexture(this.activityRes.rects[0xc1], this.activityRes.images[0xc1]);
        // Scroll length is the full activity count times one row height, null entries included.
        // For example, 4 activities with a 110-high row give 440.
        this.activitiesGUISlide.MaxLength = GuildManager.GuildActivities.Count * this.activityRes.rects[0x21].height;
        // Drawing is clipped to list rect 0x10, and coordinates inside the group start at its
        // top-left corner.
        GUI.BeginGroup(this.activityRes.rects[0x10]);
        // Row rects share the window's coordinate frame, so subtracting the group origin maps them
        // into the group, and the scroll position shifts them vertically. With the group at (40,
        // 120) and a scroll position of 0, a row rect at (50, 130) lands at (10, 10).
        Vector2 pos = new Vector2(-this.activityRes.rects[0x10].x, this.activitiesGUISlide.CurrSlidePos - this.activityRes.rects[0x10].y);
        for (int i = 0; i < GuildManager.GuildActivities.Count; i++)
        {
            // A null entry is skipped before pos.y advances, so it leaves no gap in the list.
            if (GuildManager.GuildActivities[i] == null){
                continue;
            }
            GUI.DrawTexture(this.OffsetRect(this.activityRes.rects[0x21], pos), this.activityRes.images[0x21]);
            GUI.DrawTexture(this.OffsetRect(this.activityRes.rects[0x49], pos), this.activityRes.images[0x49]);
            GUI.DrawTexture(this.OffsetRect(this.activityRes.rects[0xec], pos), this.activityRes.images[0xec]);
            string title = ViewBlock.ColorText(GuildManager.GuildActivities[i].title, CommonText.textColors[0]);
            string desc = string.Empty;
            // The level text appears only when level_req is positive. It is colored even when
            // empty, green-style color 3 if the guild level is high enough and color 9 otherwise.
            if (GuildManager.GuildActivities[i].level_req > 0)
            {
                desc = string.Format("(军团需求等级{0})", GuildManager.GuildActivities[i].level_req);
            }
            if (GuildManager.PlayerGuild.guildLevel >= GuildManager.GuildActivities[i].level_req)
            {
                desc = ViewBlock.ColorText(desc, CommonText.textColors[3]);
            }
            else
            {
                desc = ViewBlock.ColorText(desc, CommonText.textColors[9]);
            }
            GUI.Label(this.OffsetRect(this.activityRes.rects[0x11], pos), title + desc, CommonText.str18middleStyles[2]);

            GUI.DrawTexture(this.OffsetRect(this.activityRes.rects[0xed], pos), this.activityRes.images[0xec]);
            GUI.DrawTexture(this.OffsetRect(this.activityRes.rects[0x20], pos), this.activityRes.images[0x20]);
            GUI.DrawTexture(this.OffsetRect(this.activityRes.rects[0x3b], pos), this.activityRes.images[0x3b]);
            // Unity objects test false when null or destroyed, so an icon that has not loaded yet
            // is simply not drawn.
            if (GuildManager.GuildActivities[i].Icon)
            {
                GUI.DrawTexture(this.OffsetRect(this.activityRes.rects[0x3c], pos), GuildManager.GuildActivities[i].Icon);
            }
            GUI.Label(this.OffsetRect(this.activityRes.rects[0x13], pos), GuildManager.GuildActivities[i].desc, CommonText.str16upperleftStyles[2]);
            GUI.Label(this.OffsetRect(this.activityRes.rects[0x17], pos), "开放时间：", CommonText.str18leftStyles[14]);
            GUI.Label(this.OffsetRect(this.activityRes.rects[14], pos), GuildManager.GuildActivities[i].open_time, CommonText.str18leftStyles[2]);
            GUI.Label(this.OffsetRect(this.activityRes.rects[15], pos), "次数限制：", CommonText.str18leftStyles[14]);
            // A positive buy_cost means the activity has a count limit, so the remaining count is
            // shown; otherwise the no-limit text is shown.
            string count_limit = GuildManager.GuildActivities[i].buy_cost > 0 ? GuildManager.GuildActivities[i].remain_count.ToString() : "无限制";
            GUI.Label(this.OffsetRect(this.activityRes.rects[0x16], pos), count_limit, CommonText.str18leftStyles[2]);
            // Ids outside 1 to 6 get no launch button at all.
            switch (GuildManager.GuildActivities[i].id)
            {
                case 1:
                    // For id 1, launching needs a level_req other than -1, state 0 and manager
                    // rights. Otherwise the same label is drawn as a gray button that does
                    // nothing.
                    if (GuildManager.GuildActivities[i].level_req != -1 && GuildManager.GuildActivities[i].state == 0 && GuildManager.IsManager)
                    {
                        if (GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), GuildActivity.LaunchActivityString(GuildManager.GuildActivities[i].id), CommonStyle.buttonGreenStyle2))
                        {
                            // A press counts only when the scroller reports IsClick. This check
                            // guards every button inside the list.
                            if (this.activitiesGUISlide.IsClick)
                            {
                                this.selectActivityIndex = i;
                                this.GUIEvent(0x17);
                            }
                        }
                        break;
                    }
                    GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), GuildActivity.LaunchActivityString(GuildManager.GuildActivities[i].id), CommonStyle.buttonGrayStyle2);
                    break;
                case 2:
                    if (GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), GuildActivity.LaunchActivityString(GuildManager.GuildActivities[i].id), CommonStyle.buttonGreenStyle2))
                    {
                        if (this.activitiesGUISlide.IsClick)
                        {
                            this.selectActivityIndex = i;
                            this.GUIEvent(0x17);
                        }
                    }
                    break;
                // Id 3 has three outcomes when state is 0: launch if runs remain, a buy button
                // showing buy_count if none remain, or a gray buy button when buy_count is 0. Any
                // other state gives a gray launch button.
                case 3:
                    if (GuildManager.GuildActivities[i].state == 0)
                    {
                        if (GuildManager.GuildActivities[i].remain_count <= 0)
                        {
                            string buyCount = string.Format("购买次数({0})", GuildManager.GuildActivities[i].buy_count);
                            if (GuildManager.GuildActivities[i].buy_count > 0)
                            {
                                if (GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), buyCount, CommonStyle.buttonGreenStyle2))
                                {
                                    if (this.activitiesGUISlide.IsClick)
                                    {
                                        this.selectActivityIndex = i;
                                        this.GUIEvent(0x19);
                                    }
                                }
                                // This break leaves the switch, so the gray buy button below is
                                // drawn only when buy_count is 0 or less.
                                break;
                            }
                            GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), buyCount, CommonStyle.buttonGrayStyle2);
                        }
                        else if (GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), "开启秘道", CommonStyle.buttonGreenStyle2))
                        {
                            if (this.activitiesGUISlide.IsClick)
                            {
                                this.selectActivityIndex = i;
                                this.GUIEvent(0x17);
                            }
                        }
                        break;
                    }
                    else
                    {
                        GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), "开启秘道", CommonStyle.buttonGrayStyle2);
                    }
                    break;
                case 4:
                    if (GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), GuildActivity.LaunchActivityString(GuildManager.GuildActivities[i].id), CommonStyle.buttonGreenStyle2))
                    {
                        if (this.activitiesGUISlide.IsClick)
                        {
                            this.selectActivityIndex = i;
                            this.GUIEvent(0x17);
                        }
                    }
                    break;
                case 5:
                    if (GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), GuildActivity.LaunchActivityString(GuildManager.GuildActivities[i].id), CommonStyle.buttonGreenStyle2))
                    {
                        if (this.activitiesGUISlide.IsClick)
                        {
                            this.selectActivityIndex = i;
                            this.GUIEvent(0x17);
                        }
                    }
                    break;
                case 6:
                    if (GUI.Button(this.OffsetRect(this.activityRes.rects[0x52], pos), GuildActivity.LaunchActivityString(GuildManager.GuildActivities[i].id), CommonStyle.buttonGreenStyle2))
                    {
                        if (this.activitiesGUISlide.IsClick)
                        {
                            this.selectActivityIndex = i;
                            this.GUIEvent(0x17);
                        }
                    }
                    break;
            }
            // Ids 4 and 5 always get an active join button. Other ids get one only in state 1,
            // labelled for viewing once battle_state is non-zero, and a gray button otherwise.
            if (GuildManager.GuildActivities[i].id == 4 || GuildManager.GuildActivities[i].id == 5)
            {
                if (GUI.Button(this.OffsetRect(this.activityRes.rects[50], pos), "参战", CommonStyle.buttonStyle2))
                {
                    if (this.activitiesGUISlide.IsClick)
                    {
                        this.selectActivityIndex = i;
                        this.GUIEvent(0x18);
                    }
                }
            }
            else if (GuildManager.GuildActivities[i].state == 1)
            {
                string fight_label = "参战";
                if (GuildManager.GuildActivities[i].battle_state != 0)
                {
                    fight_label = "查看";
                }
                if (GUI.Button(this.OffsetRect(this.activityRes.rects[50], pos), fight_label, CommonStyle.buttonStyle2))
                {
                    if (this.activitiesGUISlide.IsClick)
                    {
                        this.selectActivityIndex = i;
                        this.GUIEvent(0x18);
                    }
                }
            }
            else
            {
                GUI.Button(this.OffsetRect(this.activityRes.rects[50], pos), "参战", CommonStyle.buttonGrayStyle2);
            }
            // Advance one row height for the next entry, matching the height used for MaxLength.
            pos.y += this.activityRes.rects[0x21].height;
        }
        // Closes the group opened before the loop. Every BeginGroup needs a matching EndGroup
        // within the same draw call.
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Draws three selectable cards (upgrade, investment, soul) and below them the panel of the
    /// active card. The upgrade and soul panels both use DrawUpdate and differ only by type.
    /// </summary>
    private void DrawBuild()
    {
        GUI.DrawTexture(this.buildRes.rects[14], this.buildRes.images[14]);
        GUI.DrawTexture(this.buildRes.rects[0x22], this.buildRes.images[0x22]);
        GUI.DrawTexture(this.buildRes.rects[0x23], this.buildRes.images[0x23]);
        GUI.DrawTexture(this.buildRes.rects[0x24], this.buildRes.images[0x24]);
        GUI.DrawTexture(this.buildRes.rects[0x25], this.buildRes.images[14]);
        GUI.DrawTexture(this.buildRes.rects[0x26], this.buildRes.images[0x26]);
        GUI.DrawTexture(this.buildRes.rects[0x27], this.buildRes.images[0x27]);
        GUI.DrawTexture(this.buildRes.rects[0x2a], this.buildRes.images[0x2a]);
        GUI.DrawTexture(this.buildRes.rects[0x2d], this.buildRes.images[0x2d]);
        GUI.DrawTexture(this.buildRes.rects[0x21], this.buildRes.images[0x21]);
        GUI.DrawTexture(this.buildRes.rects[0x3b], this.buildRes.images[0x3b]);
        GUI.DrawTexture(this.buildRes.rects[0x3c], this.buildRes.images[0x3c]);
        GUI.DrawTexture(this.buildRes.rects[0xec], this.buildRes.images[0xec]);
        GUI.Label(this.buildRes.rects[0x11], "军团升级", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(this.buildRes.rects[0x20], this.buildRes.images[0x20]);
        GUI.Label(this.buildRes.rects[0x13], "军团升级后,可以招募更多的成员进行更多的活动.", CommonText.str18leftStyles[2]);
        // Each card is an invisible button over its own background rect. The first and third also
        // refilter the bag view, because the two DrawUpdate panels list different material types.
        if (GUI.Button(this.buildRes.rects[0x21], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            this.selectedBuildTab = 0;
            this.InitToShow(true, 7);
        }
        // The highlight is drawn after the button, so it reflects a click made in this same frame.
        if (this.selectedBuildTab == 0)
        {
            GUI.DrawTexture(this.buildRes.rects[0x59], this.buildRes.images[0x59]);
        }
        GUI.DrawTexture(this.buildRes.rects[15], this.buildRes.images[0x21]);
        GUI.DrawTexture(this.buildRes.rects[0x10], this.buildRes.images[0x3b]);
        GUI.DrawTexture(this.buildRes.rects[0x12], this.buildRes.images[0x12]);
        GUI.DrawTexture(this.buildRes.rects[0x15], this.buildRes.images[0xec]);
        GUI.Label(this.buildRes.rects[0x16], "军团投资", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(this.buildRes.rects[0x1a], this.buildRes.images[0x20]);
        GUI.Label(this.buildRes.rects[0x17], "军团资金是军团进行各种活动的经济基础哦!", CommonText.str18leftStyles[2]);
        // The investment card does not touch the bag view, because DrawRoutine does not draw it.
        if (GUI.Button(this.buildRes.rects[15], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            this.selectedBuildTab = 1;
        }
        if (this.selectedBuildTab == 1)
        {
            GUI.DrawTexture(this.buildRes.rects[0x12], this.buildRes.images[0x59]);
        }
        GUI.DrawTexture(this.buildRes.rects[0x1b], this.buildRes.images[0x21]);
        GUI.DrawTexture(this.buildRes.rects[0x1c], this.buildRes.images[0x3b]);
        GUI.DrawTexture(this.buildRes.rects[0x1d], this.buildRes.images[0x1d]);
        GUI.DrawTexture(this.buildRes.rects[0x1f], this.buildRes.images[0xec]);
        GUI.Label(this.buildRes.rects[0x2e], "军团灵气", CommonText.str18leftStyles[0]);
        GUI.DrawTexture(this.buildRes.rects[0x31], this.buildRes.images[0x20]);
        GUI.Label(this.buildRes.rects[0x2f], "军团灵气越高,军团副本吸引来的BOSS越多,掉落越好!", CommonText.str18leftStyles[2]);
        if (GUI.Button(this.buildRes.rects[0x1b], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            this.selectedBuildTab = 2;
            this.InitToShow(true, 10);
        }
        if (this.selectedBuildTab == 2)
        {
            GUI.DrawTexture(this.buildRes.rects[0x1d], this.buildRes.images[0x59]);
        }
        // Card 0 maps to type 1 and card 2 to type 2 in DrawUpdate; any other value draws no
        // panel.
        switch (this.selectedBuildTab)
        {
            case 0:
                this.DrawUpdate(1);
                break;
            case 1:
                this.DrawRoutine();
                break;
            case 2:
                this.DrawUpdate(2);
                break;
        }
    }
    
    /// <summary>
    /// Draws the progress panel for guild experience (type 1) or soul experience (type 2), an
    /// all-in contribution button, and the bag view. Pressing the button sends GUIEvent 14 for type
    /// 1 or 26 for type 2.
    /// </summary>
    private void DrawUpdate(byte type)
    {
        // Panel rects from updateRes are relative to build rect 0x3a, the same group origin
        // InitToShow used to place the bag view.
        GUI.BeginGroup(this.buildRes.rects[0x3a]);
        GUI.DrawTexture(this.updateRes.rects[0x5c], this.updateRes.images[0x5c]);
        GUI.DrawTexture(this.updateRes.rects[0x4b], this.updateRes.images[0x4b]);
        GUI.DrawTexture(this.updateRes.rects[90], this.updateRes.images[90]);
        GUI.DrawTexture(this.updateRes.rects[0xed], this.updateRes.images[90]);
        GUI.DrawTexture(this.updateRes.rects[0x4f], this.updateRes.images[0x4f]);
        GUI.DrawTexture(this.updateRes.rects[0x56], this.updateRes.images[0x56]);
        GUI.DrawTexture(this.updateRes.rects[0x4a], this.updateRes.images[0x4b]);
        switch (type) {
            case 1:
                GUI.Label(this.updateRes.rects[0x5b], "背包中的建设材料", CommonText.str18middleStyles[0]);
                // The group's width is the bar width times GuildExpScale, so it clips the
                // full-width bar image. For example, a 200-wide bar at scale 0.25 shows 50 pixels.
                GUI.BeginGroup(new Rect(this.updateRes.rects[0x57].x, this.updateRes.rects[0x57].y, this.updateRes.rects[0x57].width * GuildManager.PlayerGuild.GuildExpScale, this.updateRes.rects[0x57].height));
                GUI.DrawTexture(new Rect(0f, 0f, this.updateRes.rects[0x57].width, this.updateRes.rects[0x57].height), this.updateRes.images[0x57]);
                GUI.EndGroup();
                GUI.Label(this.updateRes.rects[0x58], GuildManager.PlayerGuild.guildExp.ToString() + "/" + GuildManager.PlayerGuild.guildExpNext, CommonText.str18middleStyles[2]);
                GUI.Label(this.updateRes.rects[0x48], "军团当前等级：", CommonText.str18leftStyles[14]);
                GUI.Label(this.updateRes.rects[0x49], GuildManager.PlayerGuild.guildLevel.ToString(), CommonText.str18leftStyles[2]);
                break;
            case 2:
                GUI.Label(this.updateRes.rects[0x5b], "背包中的灵气材料", CommonText.str18middleStyles[0]);
                GUI.BeginGroup(new Rect(this.updateRes.rects[0x57].x, this.updateRes.rects[0x57].y, this.updateRes.rects[0x57].width * GuildManager.PlayerGuild.SoulExpScale, this.updateRes.rects[0x57].height));
                GUI.DrawTexture(new Rect(0f, 0f, this.updateRes.rects[0x57].width, this.updateRes.rects[0x57].height), this.updateRes.images[0x57]);
                GUI.EndGroup();
                GUI.Label(this.updateRes.rects[0x58], GuildManager.PlayerGuild.soulExp.ToString() + "/" + GuildManager.PlayerGuild.soulExpNext, CommonText.str18middleStyles[2]);
                GUI.Label(this.updateRes.rects[0x48], "当前灵气等级：", CommonText.str18leftStyles[14]);
                GUI.Label(this.updateRes.rects[0x49], GuildManager.PlayerGuild.soulLevel.ToString(), CommonText.str18leftStyles[2]);
                break;
        }
        // The all-in button is active only while the bag view reports matching items, so
        // contributing needs a filled bag view.
        if (this.handlePackageDrag.IsHavePropsInBag())
        {
            if (GUI.Button(this.updateRes.rects[0x52], "贡献全部", CommonStyle.buttonStyle2))
            {
                switch (type)
                {
                    case 1:
                        this.GUIEvent(14);
                        break;
                    case 2:
                        this.GUIEvent(0x1a);
                        break;
                }
            }
        }
        else
        {
            GUI.Button(this.updateRes.rects[0x52], "贡献全部", CommonStyle.buttonGrayStyle2);
        }
        GUI.EndGroup();
        // DragView runs after EndGroup, in window coordinates, which is why InitToShow shifted its
        // rects.
        if (this.handlePackageDrag != null)
        {
            this.handlePackageDrag.DragView();
        }
    }
    
    /// <summary>
    /// Draws the player's currencies, the guild's funds and the amounts queued in the static
    /// routine fields, with plus and minus buttons that change those amounts through GUIEvent.
    /// </summary>
    private void DrawRoutine()
    {
        GUI.BeginGroup(this.buildRes.rects[0x3a]);
        GUI.DrawTexture(this.routineRes.rects[0x5c], this.routineRes.images[0x5c]);
        GUI.DrawTexture(this.routineRes.rects[0x4b], this.routineRes.images[0x4b]);
        GUI.DrawTexture(this.routineRes.rects[90], this.routineRes.images[90]);
        GUI.Label(this.routineRes.rects[0x5b], "我的财富", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(this.routineRes.rects[0xed], this.routineRes.images[90]);
        GUI.DrawTexture(this.routineRes.rects[0x15], this.routineRes.images[0x15]);
        GUI.DrawTexture(this.routineRes.rects[0x17], this.routineRes.images[0x17]);
        // Player holdings, taken from PlayerManager on every frame, are the limits that GUIEvent
        // cases 15 to 17 check against.
        GUI.Label(this.routineRes.rects[0x1a], PlayerManager.player.iGold.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.routineRes.rects[30], this.routineRes.images[0x15]);
        GUI.DrawTexture(this.routineRes.rects[0x1f], this.routineRes.images[0x1f]);
        GUI.Label(this.routineRes.rects[0x20], PlayerManager.player.iYinPiao.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.routineRes.rects[0x1b], this.routineRes.images[0x15]);
        GUI.DrawTexture(this.routineRes.rects[0x1c], this.routineRes.images[0x1c]);
        GUI.Label(this.routineRes.rects[0x1d], PlayerManager.player.iIngot.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.routineRes.rects[1], this.routineRes.images[0x4b]);
        GUI.DrawTexture(this.routineRes.rects[2], this.routineRes.images[90]);
        GUI.Label(this.routineRes.rects[3], "军团资金", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(this.routineRes.rects[4], this.routineRes.images[90]);
        GUI.DrawTexture(this.routineRes.rects[5], this.routineRes.images[0x15]);
        GUI.DrawTexture(this.routineRes.rects[6], this.routineRes.images[0x17]);
        GUI.Label(this.routineRes.rects[7], GuildManager.PlayerGuild.Gold.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.routineRes.rects[8], this.routineRes.images[0x15]);
        GUI.DrawTexture(this.routineRes.rects[9], this.routineRes.images[0x1f]);
        GUI.Label(this.routineRes.rects[10], GuildManager.PlayerGuild.YinYuanbao.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.routineRes.rects[11], this.routineRes.images[0x15]);
        GUI.DrawTexture(this.routineRes.rects[12], this.routineRes.images[0x1c]);
        GUI.Label(this.routineRes.rects[13], GuildManager.PlayerGuild.JinYuanBao.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.routineRes.rects[14], this.routineRes.images[0x15]);
        // These labels show the shared static amounts, so another instance changing them shows up
        // here too.
        GUI.Label(this.routineRes.rects[15], GuildGUI.RoutineGold.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.routineRes.rects[0x10], this.routineRes.images[0x15]);
        GUI.Label(this.routineRes.rects[0x11], GuildGUI.RoutineYinYuanBao.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.routineRes.rects[0x12], this.routineRes.images[0x15]);
        GUI.Label(this.routineRes.rects[0x13], GuildGUI.RoutineJinYuanBao.ToString(), CommonText.str18rightStyles[2]);
        // The plus buttons send 15, 16 and 17, one per currency, and each adds one unit step
        // defined by GuildManager.
        if (GUI.Button(this.routineRes.rects[0x4f], string.Empty, CommonStyle.addButtonStyle2))
        {
            this.GUIEvent(15);
        }
        if (GUI.Button(this.routineRes.rects[0x14], string.Empty, CommonStyle.addButtonStyle2))
        {
            this.GUIEvent(0x10);
        }
        if (GUI.Button(this.routineRes.rects[0x16], string.Empty, CommonStyle.addButtonStyle2))
        {
            this.GUIEvent(0x11);
        }
        // The minus buttons send 20, 21 and 22, which subtract one unit step and stop at zero.
        if (GUI.Button(this.routineRes.rects[0x22], string.Empty, CommonStyle.reduceButtonStyle2))
        {
            this.GUIEvent(20);
        }
        if (GUI.Button(this.routineRes.rects[0x23], string.Empty, CommonStyle.reduceButtonStyle2))
        {
            this.GUIEvent(0x15);
        }
        if (GUI.Button(this.routineRes.rects[0x24], string.Empty, CommonStyle.reduceButtonStyle2))
        {
            this.GUIEvent(0x16);
        }
        GUI.DrawTexture(this.routineRes.rects[0x18], this.routineRes.images[0x18]);
        // Confirm is active once any queued amount is positive, and it sends event 19 with all
        // three amounts.
        if (GuildGUI.RoutineGold > 0 || GuildGUI.RoutineYinYuanBao > 0 || GuildGUI.RoutineJinYuanBao > 0)
        {
            if (GUI.Button(this.routineRes.rects[0x19], "确认贡献", CommonStyle.buttonStyle2))
            {
                this.GUIEvent(0x13);
            }
        }
        else
        {
            GUI.Button(this.routineRes.rects[0x19], "确认贡献", CommonStyle.buttonGrayStyle2);
        }
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Draws the member table from GuildManager's cache for the player's guild, plus the impeach,
    /// quit and applications buttons. Clicking a row other than the player's own opens a context
    /// menu through GUIEvent 5.
    /// </summary>
    private void DrawMembers()
    {
        GUI.DrawTexture(this.membersRes.rects[0x21], this.membersRes.images[0x21]);
        GUI.DrawTexture(this.membersRes.rects[0x38], this.membersRes.images[0x38]);
        GUI.DrawTexture(this.membersRes.rects[0x47], this.membersRes.images[0x47]);
        GUI.DrawTexture(this.membersRes.rects[0x22], this.membersRes.images[0x22]);
        GUI.DrawTexture(this.membersRes.rects[0x23], this.membersRes.images[0x23]);
        GUI.DrawTexture(this.membersRes.rects[0x24], this.membersRes.images[0x24]);
        GUI.DrawTexture(this.membersRes.rects[0x25], this.membersRes.images[0x25]);
        GUI.DrawTexture(this.membersRes.rects[0x26], this.membersRes.images[0x26]);
        GUI.DrawTexture(this.membersRes.rects[0x27], this.membersRes.images[0x38]);
        GUI.DrawTexture(this.membersRes.rects[0x2a], this.membersRes.images[0x2a]);
        GUI.DrawTexture(this.membersRes.rects[0x2d], this.membersRes.images[0x2d]);
        GUI.DrawTexture(this.membersRes.rects[0x49], this.membersRes.images[0x49]);
        GUI.Label(this.membersRes.rects[0x4b], "成员列表", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(this.membersRes.rects[0x19], this.membersRes.images[0x25]);
        GUI.Label(this.membersRes.rects[0x55], "等级", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(this.membersRes.rects[0x1a], this.membersRes.images[0x25]);
        GUI.Label(this.membersRes.rects[0x57], "职务", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(this.membersRes.rects[0x1b], this.membersRes.images[0x25]);
        GUI.Label(this.membersRes.rects[0x16], "战力排名", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(this.membersRes.rects[0x1c], this.membersRes.images[0x25]);
        GUI.Label(this.membersRes.rects[14], "军团总贡献", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(this.membersRes.rects[0x1d], this.membersRes.images[0x25]);
        GUI.Label(this.membersRes.rects[15], "最后登录", CommonText.str18leftStyles[14]);
        // Until the fetch started by SwitchTab fills the cache, members stays null and only the
        // headers and buttons are drawn.
        List<GuildMember> members = null;
        if (GuildManager.MemberCache.ContainsKey(GuildManager.PlayerGuild.guildID))
        {
            members = GuildManager.MemberCache[GuildManager.PlayerGuild.guildID];
        }
        // Same mapping as in DrawActivity: shift row rects by the negative group origin and add
        // the scroll position.
        Vector2 pos = new Vector2(-this.membersRes.rects[0x31].x, this.memberGUISlide.CurrSlidePos - this.membersRes.rects[0x31].y);
        GUI.BeginGroup(this.membersRes.rects[0x31]);
        if (members != null)
        {
            // Scroll length is member count times row height. For example, 30 members with a
            // 40-high row give 1200.
            this.memberGUISlide.MaxLength = members.Count * this.membersRes.rects[30].height;
            for (int i = 0; i < members.Count; i++)
            {
                // Color priority is the player first, then duty 1, then offline members. An online
                // member of any other duty keeps color 2.
                int textColorIndex = 2;
                if (members[i].id == PlayerManager.player.id)
                {
                    textColorIndex = 3;
                }
                else if (members[i].duty == 1)
                {
                    textColorIndex = 7;
                }
                else if (!members[i].is_online)
                {
                    textColorIndex = 1;
                }
                GUI.DrawTexture(this.OffsetRect(this.membersRes.rects[0x3b], pos), this.membersRes.images[0x3b]);
                if (members[i].Icon)
                {
                    GUI.DrawTexture(this.OffsetRect(this.membersRes.rects[0x97], pos), members[i].Icon);
                }
                // The check keeps the index inside vip_icons. For example, level 12 uses index 11,
                // while level 0 or 13 draws no badge.
                if (members[i].vip_level > 0 && members[i].vip_level <= this.vip_icons.Length)
                {
                    GUI.DrawTexture(this.OffsetRect(this.membersRes.rects[0x34], pos), this.vip_icons[members[i].vip_level - 1]);
                }
                GUI.Label(this.OffsetRect(this.membersRes.rects[0x11], pos), members[i].name, CommonText.str18leftStyles[textColorIndex]);
                GUI.Label(this.OffsetRect(this.membersRes.rects[0x12], pos), members[i].level.ToString(), CommonText.str18middleStyles[textColorIndex]);
                GUI.Label(this.OffsetRect(this.membersRes.rects[0x13], pos), GuildManager.DutyName(members[i].duty), CommonText.str18middleStyles[textColorIndex]);
                // A force_rank of -1 is shown as a placeholder text instead of the number.
                string force_rank = members[i].force_rank == -1 ? "无" : members[i].force_rank.ToString();
                GUI.Label(this.OffsetRect(this.membersRes.rects[20], pos), force_rank, CommonText.str18middleStyles[textColorIndex]);
                GUI.Label(this.OffsetRect(this.membersRes.rects[0x15], pos), members[i].contribution_all.ToString(), CommonText.str18middleStyles[textColorIndex]);
                GUI.Label(this.OffsetRect(this.membersRes.rects[0x17], pos), GuildManager.DayName(members[i].login_days), CommonText.str18rightStyles[textColorIndex]);
                GUI.DrawTexture(this.OffsetRect(this.membersRes.rects[0x20], pos), this.membersRes.images[0x47]);
                // The whole row is an invisible button. A press opens the menu only on a real
                // click and never for the player's own row.
                if (GUI.Button(this.OffsetRect(this.membersRes.rects[30], pos), string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    if (this.memberGUISlide.IsClick && members[i].id != PlayerManager.player.id)
                    {
                        this.selectMemberIndex = i;
                        this.GUIEvent(5);
                    }
                }
                pos.y += this.membersRes.rects[30].height;
            }
        }
        // The scroll bar is drawn inside the list group, 10 scaled pixels wide along its right
        // edge.
        this.memberGUISlide.DrawSlideBar(new Rect(this.membersRes.rects[0x31].width - (10f * Utils.scaleX), 0f, 10f * Utils.scaleX, this.membersRes.rects[0x31].height), null);
        GUI.EndGroup();
        // Impeach is always clickable; GUIEvent 8 decides whether it confirms or explains the
        // rules.
        if (GUI.Button(this.membersRes.rects[0x2e], "弹劾", CommonStyle.buttonStyle2))
        {
            this.GUIEvent(8);
        }
        GUI.DrawTexture(this.membersRes.rects[0x10], this.membersRes.images[0x10]);
        GUI.Label(this.membersRes.rects[0x1f], "我的剩余贡献：", CommonText.str18leftStyles[14]);
        GUI.Label(this.membersRes.rects[0x30], GuildManager.PlayerGuild.playerContribution.ToString(), CommonText.str18leftStyles[2]);
        // Quitting is allowed for members who are not the leader; for the leader the button is
        // gray.
        if (GuildManager.IsHasGuild && !GuildManager.IsLeader)
        {
            if (GUI.Button(this.membersRes.rects[50], "退出军团", CommonStyle.buttonStyle2))
            {
                this.GUIEvent(7);
            }
        }
        else
        {
            GUI.Button(this.membersRes.rects[50], "退出军团", CommonStyle.buttonGrayStyle2);
        }
        // Viewing applications needs manager rights, as do invite and the notice settings in
        // DrawPandect.
        if (GuildManager.IsManager)
        {
            if (GUI.Button(this.membersRes.rects[0x52], "查看申请", CommonStyle.buttonGreenStyle2))
            {
                this.GUIEvent(6);
            }
        }
        else
        {
            GUI.Button(this.membersRes.rects[0x52], "查看申请", CommonStyle.buttonGrayStyle2);
        }
    }
    
    /// <summary>
    /// Draws the overview of the player's guild: flag, name, level and soul progress, leader card,
    /// counts, win rate, funds and notice. Buttons send GUIEvent 1 to 4.
    /// </summary>
    private void DrawPandect()
    {
        GUI.DrawTexture(this.pandectRes.rects[0x21], this.pandectRes.images[0x21]);
        GUI.DrawTexture(this.pandectRes.rects[0x51], this.pandectRes.images[0x21]);
        GUI.DrawTexture(this.pandectRes.rects[90], this.pandectRes.images[90]);
        GUI.DrawTexture(this.pandectRes.rects[0x38], this.pandectRes.images[0x38]);
        GUI.DrawTexture(this.pandectRes.rects[0x5d], this.pandectRes.images[0x5d]);
        GUI.DrawTexture(this.pandectRes.rects[0x36], this.pandectRes.images[0x36]);
        GUI.DrawTexture(this.pandectRes.rects[70], this.pandectRes.images[0x38]);
        GUI.DrawTexture(this.pandectRes.rects[0x47], this.pandectRes.images[90]);
        GUI.DrawTexture(this.pandectRes.rects[0x22], this.pandectRes.images[0x22]);
        GUI.DrawTexture(this.pandectRes.rects[0x23], this.pandectRes.images[0x23]);
        GUI.DrawTexture(this.pandectRes.rects[0x24], this.pandectRes.images[0x24]);
        GUI.DrawTexture(this.pandectRes.rects[0x25], this.pandectRes.images[0x36]);
        GUI.DrawTexture(this.pandectRes.rects[0x26], this.pandectRes.images[0x26]);
        GUI.DrawTexture(this.pandectRes.rects[0x27], this.pandectRes.images[0x38]);
        GUI.DrawTexture(this.pandectRes.rects[0x2a], this.pandectRes.images[0x2a]);
        GUI.DrawTexture(this.pandectRes.rects[0x2d], this.pandectRes.images[0x2d]);
        GUI.DrawTexture(this.pandectRes.rects[0x48], this.pandectRes.images[0x48]);
        GUI.DrawTexture(this.pandectRes.rects[0x49], this.pandectRes.images[0x48]);
        // The flag texture is drawn only once it exists, using Unity's implicit object test.
        if (GuildManager.PlayerGuild.Flage)
        {
            GUI.DrawTexture(this.pandectRes.rects[0x5c], GuildManager.PlayerGuild.Flage);
        }
        GUI.Label(this.pandectRes.rects[0x4b], "军团名称:", CommonText.str18leftStyles[14]);
        GUI.Label(this.pandectRes.rects[0x4c], GuildManager.PlayerGuild.guildName, CommonText.str18leftStyles[2]);
        GUI.Label(this.pandectRes.rects[0x55], "等       级:", CommonText.str18leftStyles[14]);
        GUI.Label(this.pandectRes.rects[0x56], GuildManager.PlayerGuild.guildLevel.ToString(), CommonText.str18leftStyles[2]);
        GUI.DrawTexture(this.pandectRes.rects[0x37], this.pandectRes.images[0x37]);
        // Guild experience bar clipped by a group scaled with GuildExpScale, as in DrawUpdate.
        GUI.BeginGroup(new Rect(this.pandectRes.rects[0x39].x, this.pandectRes.rects[0x39].y, this.pandectRes.rects[0x39].width * GuildManager.PlayerGuild.GuildExpScale, this.pandectRes.rects[0x39].height));
        GUI.DrawTexture(new Rect(0f, 0f, this.pandectRes.rects[0x39].width, this.pandectRes.rects[0x39].height), this.pandectRes.images[0x39]);
        GUI.EndGroup();
        // An expNext of -1 or lower hides the numeric progress text but still draws the bar.
        if (GuildManager.PlayerGuild.guildExpNext > -1)
        {
            GUI.Label(this.pandectRes.rects[0x3a], GuildManager.PlayerGuild.guildExp.ToString() + "/" + GuildManager.PlayerGuild.guildExpNext, CommonText.str18middleStyles[2]);
        }
        GUI.DrawTexture(this.pandectRes.rects[0x3d], this.pandectRes.images[0x48]);
        GUI.Label(this.pandectRes.rects[0x40], "灵气等级:", CommonText.str18leftStyles[14]);
        GUI.Label(this.pandectRes.rects[0x45], GuildManager.PlayerGuild.soulLevel.ToString(), CommonText.str18leftStyles[2]);
        GUI.DrawTexture(this.pandectRes.rects[0x5e], this.pandectRes.images[0x37]);
        // The soul bar clips with rect 0x5f scaled by SoulExpScale but draws the image at the size
        // of rect 0x39, so both rects must match in size.
        GUI.BeginGroup(new Rect(this.pandectRes.rects[0x5f].x, this.pandectRes.rects[0x5f].y, this.pandectRes.rects[0x5f].width * GuildManager.PlayerGuild.SoulExpScale, this.pandectRes.rects[0x5f].height));
        GUI.DrawTexture(new Rect(0f, 0f, this.pandectRes.rects[0x39].width, this.pandectRes.rects[0x39].height), this.pandectRes.images[0x39]);
        GUI.EndGroup();
        if (GuildManager.PlayerGuild.soulExpNext > -1)
        {
            GUI.Label(this.pandectRes.rects[0x60], GuildManager.PlayerGuild.soulExp.ToString() + "/" + GuildManager.PlayerGuild.soulExpNext, CommonText.str18middleStyles[2]);
        }
        GUI.DrawTexture(this.pandectRes.rects[0x3b], this.pandectRes.images[0x3b]);
        if (GuildManager.PlayerGuild.LeaderIcon)
        {
            GUI.DrawTexture(this.pandectRes.rects[0x97], GuildManager.PlayerGuild.LeaderIcon);
        }
        GUI.Label(this.pandectRes.rects[0x59], "职称:", CommonText.str18leftStyles[14]);
        GUI.Label(this.pandectRes.rects[0x5b], "团长", CommonText.str18leftStyles[0]);
        GUI.Label(this.pandectRes.rects[0x41], "名称:", CommonText.str18leftStyles[14]);
        GUI.Label(this.pandectRes.rects[0x42], GuildManager.PlayerGuild.leaderName, CommonText.str18leftStyles[2]);
        GUI.Label(this.pandectRes.rects[0x3e], "等级:", CommonText.str18leftStyles[14]);
        GUI.Label(this.pandectRes.rects[0x3f], GuildManager.PlayerGuild.leaderLevel.ToString(), CommonText.str18leftStyles[2]);
        GUI.DrawTexture(this.pandectRes.rects[0x4d], this.pandectRes.images[0x48]);
        GUI.DrawTexture(this.pandectRes.rects[0x4e], this.pandectRes.images[0x48]);
        GUI.DrawTexture(this.pandectRes.rects[0x4f], this.pandectRes.images[0x48]);
        GUI.DrawTexture(this.pandectRes.rects[80], this.pandectRes.images[0x48]);
        GUI.Label(this.pandectRes.rects[0x16], "军团人数:", CommonText.str18rightStyles[14]);
        GUI.Label(this.pandectRes.rects[0x19], string.Concat(new object[] { GuildManager.PlayerGuild.memberNum, "/", GuildManager.PlayerGuild.memberLim }), CommonText.str18leftStyles[2]);
        GUI.Label(this.pandectRes.rects[14], "军团领地:", CommonText.str18rightStyles[14]);
        GUI.Label(this.pandectRes.rects[15], string.Concat(new object[] { GuildManager.PlayerGuild.demesneNum, "/", GuildManager.PlayerGuild.demesneLim }), CommonText.str18leftStyles[2]);
        GUI.DrawTexture(this.pandectRes.rects[0x4a], this.pandectRes.images[0x48]);
        GUI.Label(this.pandectRes.rects[0x62], "掠夺次数:", CommonText.str18rightStyles[14]);
        GUI.Label(this.pandectRes.rects[0x63], GuildManager.PlayerGuild.guildrobsucceedCount.ToString(), CommonText.str18leftStyles[2]);
        GUI.Label(this.pandectRes.rects[0x10], "团战次数:", CommonText.str18rightStyles[14]);
        GUI.Label(this.pandectRes.rects[0x11], GuildManager.PlayerGuild.guildwarCount.ToString(), CommonText.str18leftStyles[2]);
        GUI.Label(this.pandectRes.rects[0x12], "团战胜率:", CommonText.str18rightStyles[14]);
        // The rate is a fraction scaled to a percentage with one decimal. For example, 0.456
        // becomes 45.6%.
        GUI.Label(this.pandectRes.rects[0x13], (GuildManager.PlayerGuild.GuildWarWinRate * 100f).ToString("#0.0") + "%", CommonText.str18leftStyles[2]);
        GUI.Label(this.pandectRes.rects[20], "军团资金:", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(this.pandectRes.rects[0x15], this.pandectRes.images[0x15]);
        GUI.DrawTexture(this.pandectRes.rects[0x17], this.pandectRes.images[0x17]);
        GUI.Label(this.pandectRes.rects[0x1a], GuildManager.PlayerGuild.Gold.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.pandectRes.rects[30], this.pandectRes.images[0x15]);
        GUI.DrawTexture(this.pandectRes.rects[0x1f], this.pandectRes.images[0x1f]);
        GUI.Label(this.pandectRes.rects[0x20], GuildManager.PlayerGuild.YinYuanbao.ToString(), CommonText.str18rightStyles[2]);
        GUI.DrawTexture(this.pandectRes.rects[0x1b], this.pandectRes.images[0x15]);
        GUI.DrawTexture(this.pandectRes.rects[0x1c], this.pandectRes.images[0x1c]);
        GUI.Label(this.pandectRes.rects[0x1d], GuildManager.PlayerGuild.JinYuanBao.ToString(), CommonText.str18rightStyles[2]);
        if (GUI.Button(this.pandectRes.rects[0x30], "战旗", CommonStyle.buttonStyle2))
        {
            this.GUIEvent(2);
        }
        // Non-managers see the same buttons drawn gray, and a gray button's press is ignored
        // because its result is not checked.
        if (GuildManager.IsManager)
        {
            if (GUI.Button(this.pandectRes.rects[50], "邀请", CommonStyle.buttonStyle2))
            {
                this.GUIEvent(3);
            }
        }
        else
        {
            GUI.Button(this.pandectRes.rects[50], "邀请", CommonStyle.buttonGrayStyle2);
        }
        if (GUI.Button(this.pandectRes.rects[0x52], "军团排行榜", CommonStyle.buttonGreenStyle2))
        {
            this.GUIEvent(4);
        }
        GUI.DrawTexture(this.pandectRes.rects[0x43], this.pandectRes.images[0x43]);
        GUI.Label(this.pandectRes.rects[0x34], "军团公告", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(this.pandectRes.rects[0x44], this.pandectRes.images[0x43]);
        if (GuildManager.IsManager)
        {
            if (GUI.Button(this.pandectRes.rects[0x2e], "设置", CommonStyle.buttonStyle2))
            {
                this.GUIEvent(1);
            }
        }
        else
        {
            GUI.Button(this.pandectRes.rects[0x2e], "设置", CommonStyle.buttonGrayStyle2);
        }
        GUI.Label(this.pandectRes.rects[0x35], GuildManager.PlayerGuild.guildNotice, CommonText.str18upperleftStyles[2]);
    }
    
    /// <summary>
    /// Always -1; this window reports no tracked button.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }
    
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
    
    /// <summary>
    /// Returns the shared GuiData, which is null until Init runs.
    /// </summary>
    public GuiData GetGUIData()
    {
        return this.guiData;
    }
    
    /// <summary>
    /// Handles every action code raised by the draw methods. Most codes open a follow-up window or
    /// send a GuildManager request; 15 to 17 and 20 to 22 only change the static routine amounts.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        List<GuildMember> members = null;
        // The code is recorded on the GUI manager before the focus check, so even ignored events
        // update currentGUIStatusType.
        Control.guiManager.currentGUIStatusType = eventType;
        // Nothing runs unless the window has focus and the input manager reports a ready state.
        if (this.guiData.isFocus && Control.inputManager.GetState())
        {
            if (eventType == 0)
            {
                Control.guiManager.CloseGUI(this.guiData.id);
            }
            else
            {
                switch (eventType)
                {
                    case 1:
                        Control.guiManager.OpenGUI(new InputBoxGUI(new InputBoxGUI.InputGUICallBack(this.ChangeNoticeCallBack), "请输入军团公告", 120, true, GuildManager.PlayerGuild.guildNotice, string.Empty));
                        return;
                    case 2:
                        Control.guiManager.OpenGUI(new GuildFlagGUI());
                        return;
                    case 3:
                        Control.guiManager.OpenGUI(new InputBoxGUI(new InputBoxGUI.InputGUICallBack(this.InvitePlayerCallBack), "请输入要邀请的玩家名称", 12, false, string.Empty, string.Empty));
                        return;
                    case 4:
                        Control.guiManager.OpenGUI(new GuildRankGUI());
                        return;
                    // The member list is looked up again and the stored row checked against its
                    // length before the menu is built, then the selection is cleared.
                    case 5:
                        if (GuildManager.MemberCache.ContainsKey(GuildManager.PlayerGuild.guildID))
                        {
                            members = GuildManager.MemberCache[GuildManager.PlayerGuild.guildID];
                        }
                        if (members != null && this.selectMemberIndex >= 0 && this.selectMemberIndex < members.Count)
                        {
                            this.GenerateMemberMenu(members[this.selectMemberIndex]);
                            this.selectMemberIndex = -1;
                        }
                        return;
                    case 6:
                        Control.guiManager.OpenGUI(new GuildApproverGUI());
                        return;
                    case 7:
                        Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText("您确定要退出当前军团?\n(退出后将清零您的贡献度)", CommonText.textColors[0]), "退出军团", "确定", "取消", new QuitGuildEvent()));
                        return;
                    case 8:
                        // GuildManager decides eligibility. If impeachment is not allowed, an info
                        // window explains the day rules using UsurpLeaderDays.
                        if (GuildManager.IsCanUsurp)
                        {
                            Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText("成为团长后，必须肩负重大的责任！\n您确定花费", CommonText.textColors[0]) + ViewBlock.ColorText(GuildManager.UsurpLeaderYuanbao.ToString(), CommonText.textColors[3]) + ViewBlock.ColorText(string.Format("{0}弹劾团长?\n(<color=red>银元宝不足将使用金元宝替代</color>)", PackageManager.strEnumReward[4]), CommonText.textColors[0]), "弹劾", "确定", "取消", new UsurpLeaderEvent()));
                            return;
                        }
                        Control.guiManager.OpenGUI(new ShowInfoGUI(false, string.Format("团长超过{0}天未登录的情况下,副团长方可弹劾团长!副团长和团长同时超过{1}天未登录的情况下,普通成员都可弹劾团长!团长不可弹劾团长自己!", GuildManager.UsurpLeaderDays, GuildManager.UsurpLeaderDays), "提示"));
                        return;
                    case 10:
                        return;
                    case 11:
                        return;
                    case 12:
                        return;
                    case 13:
                        return;
                    case 14:
                        // Both upgrade codes send the same request and differ only in the type
                        // argument: 1 for guild experience from event 14, 2 for soul from event
                        // 26.
                        GuildManager.UpgradeGuild(true, 1, -1L, null);
                        return;
                    case 26:
                        GuildManager.UpgradeGuild(true, 2, -1L, null);
                        return;
                    case 15:
                        // Add one unit and undo the step if it would exceed what the player holds.
                        // For example, with a unit of 1000, 4000 queued and 4500 gold, the step
                        // gives 5000, which is undone to 4000 with a tip.
                        GuildGUI.RoutineGold += GuildManager.UnitContributeGold;
                        if (GuildGUI.RoutineGold > PlayerManager.player.iGold)
                        {
                            GuildGUI.RoutineGold -= GuildManager.UnitContributeGold;
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "您的黄金不足" + GuildManager.UnitContributeGold, Color.red, false));
                            return;
                        }
                        return;
                    case 16:
                        GuildGUI.RoutineYinYuanBao += GuildManager.UnitContributeYinyuanbao;
                        if (GuildGUI.RoutineYinYuanBao > PlayerManager.player.iYinPiao)
                        {
                            GuildGUI.RoutineYinYuanBao -= GuildManager.UnitContributeYinyuanbao;
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "您的银元宝不足" + GuildManager.UnitContributeYinyuanbao, Color.red, false));
                            return;
                        }
                        return;
                    case 17:
                        GuildGUI.RoutineJinYuanBao += GuildManager.UnitContributeJinyuanbao;
                        if (GuildGUI.RoutineJinYuanBao > PlayerManager.player.iIngot)
                        {
                            GuildGUI.RoutineJinYuanBao -= GuildManager.UnitContributeJinyuanbao;
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "您的金元宝不足" + GuildManager.UnitContributeJinyuanbao, Color.red, false));
                            return;
                        }
                        return;
                    case 18:
                        // Sends the player's full balances of all three currencies rather than the
                        // queued amounts.
                        GuildManager.RoutineGuild(true, PlayerManager.player.iGold, PlayerManager.player.iYinPiao, PlayerManager.player.iIngot, null);
                        return;
                    case 19:
                        // Sends the three queued amounts. Nothing here clears them afterwards;
                        // SwitchTab or ClearRoutineTempData does that.
                        GuildManager.RoutineGuild(true, GuildGUI.RoutineGold, GuildGUI.RoutineYinYuanBao, GuildGUI.RoutineJinYuanBao, null);
                        return;
                    case 20:
                        // Subtract one unit and clamp at zero. For example, 500 queued with a unit
                        // of 1000 gives -500, which becomes 0.
                        GuildGUI.RoutineGold -= GuildManager.UnitContributeGold;
                        if (GuildGUI.RoutineGold < 0)
                        {
                            GuildGUI.RoutineGold = 0;
                            return;
                        }
                        return;
                    case 21:
                        GuildGUI.RoutineYinYuanBao -= GuildManager.UnitContributeYinyuanbao;
                        if (GuildGUI.RoutineYinYuanBao < 0)
                        {
                            GuildGUI.RoutineYinYuanBao = 0;
                            return;
                        }
                        return;
                    case 22:
                        GuildGUI.RoutineJinYuanBao -= GuildManager.UnitContributeJinyuanbao;
                        if (GuildGUI.RoutineJinYuanBao < 0)
                        {
                            GuildGUI.RoutineJinYuanBao = 0;
                            return;
                        }
                        return;
                    case 23:
                        // Each activity code checks the stored row against the current list and
                        // skips a null entry before reading it.
                        if (this.selectActivityIndex >= 0 && this.selectActivityIndex < GuildManager.GuildActivities.Count && GuildManager.GuildActivities[this.selectActivityIndex] != null)
                        {
                            // Launch goes by activity id: a guild picker for 1, match windows for
                            // 2 and 6, a confirmation for 3 and the demesne window for 4 and 5.
                            switch (GuildManager.GuildActivities[this.selectActivityIndex].id)
                            {
                                case 1:
                                    Control.guiManager.OpenGUI(new GuildRankGUI("选择对手", new GuildRankGUI.SelectGuildCallBack(this.SelectGuildCallBack), "挑战"));
                                    break;
                                case 2:
                                    Control.guiManager.OpenGUI(new GuildMatchGUI(MatchEventType.GuildMatch));
                                    break;
                                case 3:
                                    Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText("您确定是否发起一次军团秘道活动,活动发起后若无人参加,活动次数将依旧扣除!", CommonText.textColors[0]), "军团秘道", "确定", "取消", new LaunchGuildActivityEvent(GuildManager.GuildActivities[this.selectActivityIndex], -1)));
                                    break;
                                case 4:
                                case 5:
                                    Control.guiManager.OpenGUI(new GuildDemesneGUI());
                                    break;
                                case 6:
                                    Control.guiManager.OpenGUI(new GuildMatchGUI(MatchEventType.CS_GuildMatch));
                                    break;
                            }
                            this.selectActivityIndex = -1;
                        }
                        return;
                    case 24:
                        if (this.selectActivityIndex >= 0 && this.selectActivityIndex < GuildManager.GuildActivities.Count && GuildManager.GuildActivities[this.selectActivityIndex] != null)
                        {
                            switch (GuildManager.GuildActivities[this.selectActivityIndex].id)
                            {
                                case 1:
                                case 2:
                                case 3:
                                    Control.guiManager.OpenGUI(new GuildWarGUI(GuildManager.GuildActivities[this.selectActivityIndex]));
                                    break;
                                case 4:
                                case 5:
                                    // A demesne war window opens only if none is already open, so
                                    // repeated presses do not stack windows.
                                    if (Control.guiManager.FindGUI(GUIDef.GUI_GuildDemesneWarGUI) == null)
                                    {
                                        Control.guiManager.OpenGUI(new GuildDemesneWarGUI(GuildManager.GuildActivities[this.selectActivityIndex].id));
                                    }
                                    break;
                                case 6:
                                    // Id 6 looks up the first activity with id 6 in the list and
                                    // reports lost data if none is found.
                                    GuildActivity demesneActivity = GuildManager.GuildActivities.Find((GuildActivity _activity) => _activity.id == 6);
                                    if (demesneActivity == null)
                                    {
                                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "军团活动数据丢失,无法参加", Color.red, false));
                                    }
                                    else
                                    {
                                        Control.guiManager.OpenGUI(new GuildWarGUI(demesneActivity));
                                    }
                                    break;
                            }
                            this.selectActivityIndex = -1;
                        }
                        return;
                    // Buying a run asks for confirmation showing buy_cost, and the purchase itself
                    // is left to BuyGuildActivtyEvent.
                    case 25:
                        if (this.selectActivityIndex >= 0 && this.selectActivityIndex < GuildManager.GuildActivities.Count && GuildManager.GuildActivities[this.selectActivityIndex] != null)
                        {
                            GuildActivity guildActivity3 = GuildManager.GuildActivities[this.selectActivityIndex];
                            Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText("您确定花费", CommonText.textColors[0]) + ViewBlock.ColorText(guildActivity3.buy_cost.ToString(), CommonText.textColors[3]) + ViewBlock.ColorText("金元宝的军团资金购买一次军团活动?", CommonText.textColors[0]), "购买次数", "确定", "取消", new BuyGuildActivtyEvent(guildActivity3)));
                            this.selectActivityIndex = -1;
                        }
                        return;
                    default:
                        return;
                }
            }
        }
    }
    
    /// <summary>
    /// Callback from the notice input box. A request is sent only when the text is non-null and
    /// differs from the current notice.
    /// </summary>
    private void ChangeNoticeCallBack(string content)
    {
        if (content != null && !(content == GuildManager.PlayerGuild.guildNotice))
        {
            GuildManager.ChangeGuildInfo(true, content, null);
        }
    }
    
    /// <summary>
    /// Callback from the invite input box. An empty or null name shows a tip and sends nothing.
    /// </summary>
    private void InvitePlayerCallBack(string name)
    {
        if (name == null || name.Length == 0)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请输入正确的名称", Color.red, false));
            return;
        }
        GuildManager.InvitePlayer(true, -1, name, null);
    }
    
    /// <summary>
    /// Callback from the guild picker opened for activity 1. A guildID of -1 shows an error tip;
    /// any other id asks for confirmation with HonourWarEvent.
    /// </summary>
    private void SelectGuildCallBack(int guildID, string guildName)
    {
        if (guildID == -1)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "错误的军团数据", Color.red, false));
            return;
        }
        Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText("您确定向", CommonText.textColors[0]) + ViewBlock.ColorText(guildName, CommonText.textColors[3]) + ViewBlock.ColorText("发起团战活动?", CommonText.textColors[0]), "军团活动", "确定", "取消", new HonourWarEvent(guildID)));
    }
    
    /// <summary>
    /// Focus goes to both the window and the bag view so that dragging follows the window state.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        this.guiData.isFocus = ok;
        if (this.handlePackageDrag != null)
        {
            this.handlePackageDrag.SetFoucs(ok);
        }
    }
    
    /// <summary>
    /// Builds a context menu for another member as parallel lists of event codes and labels, then
    /// opens it at the mouse.
    /// </summary>
    private void GenerateMemberMenu(GuildMember member)
    {
        // A null member or the player's own entry gets no menu, as DrawMembers also guards.
        if (member == null || member.id == PlayerManager.player.id)
        {
            return;
        }
        List<int> eventList = new List<int>();
        List<string> descList = new List<string>();
        eventList.Add(104);
        descList.Add("查    看");
        // Private chat is offered only while the target is online; view, mail and add friend are
        // always offered.
        if (member.is_online)
        {
            eventList.Add(102);
            descList.Add("私    聊");
        }
        eventList.Add(105);
        descList.Add("邮    件");
        eventList.Add(103);
        descList.Add("添加好友");
        // Role changes and expulsion need manager rights and a target whose duty value is
        // numerically greater than the player's own.
        if (GuildManager.IsManager && member.duty > GuildManager.PlayerGuild.playerDuty)
        {
            eventList.Add(117);
            descList.Add("调整职位");
            // Removing a duty is offered only when that duty's dictionary entry has alive_day
            // equal to -1.
            if (GuildManager.GuildDutyDictionary.ContainsKey(member.duty) && GuildManager.GuildDutyDictionary[member.duty].alive_day == -1)
            {
                eventList.Add(118);
                descList.Add("免除职位");
            }
            eventList.Add(119);
            descList.Add("开    除");
        }
        // Only the leader gets the transfer option, and only for members with duty 2.
        if (GuildManager.IsLeader && member.duty == 2)
        {
            eventList.Add(120);
            descList.Add("禅    让");
        }
        // Cancel, code 0, is always the last entry.
        eventList.Add(0);
        descList.Add("取    消");
        // Input.mousePosition counts y from the bottom while IMGUI counts from the top, so y is
        // flipped. For example, with a screen height of 720 and mouse y 100, the menu opens at y
        // 620.
        Control.guiManager.OpenGUI(new PlayerMenuGUI((int)Input.mousePosition.x, (int)((float)Screen.height - Input.mousePosition.y), (long)member.id, member.name, descList.ToArray(), eventList.ToArray(), null));
    }
    
    /// <summary>
    /// Moves a rect by pos and keeps its size. For example, (10, 20, 100, 30) moved by (-5, 40)
    /// gives (5, 60, 100, 30).
    /// </summary>
    private Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    /// <summary>
    /// Clears the shared queued amounts without needing an instance, the same reset SwitchTab
    /// performs.
    /// </summary>
    public static void ClearRoutineTempData()
    {
        GuildGUI.RoutineGold = 0;
        GuildGUI.RoutineYinYuanBao = 0;
        GuildGUI.RoutineJinYuanBao = 0;
    }
}
