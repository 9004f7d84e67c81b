/*
 * Shows the guild territory window: a horizontal strip of territory cards paged three at a time, a
 * detail panel with two tabs for the selected territory, and a list of territories with claimable
 * rewards. Init loads styles and builds five Slide scrollers from the GUIResource layout, and it
 * must run before Open, Action or Draw because they use those objects. Open asks GuildManager for
 * territory and bidding data and shows the window. Each frame Action advances the scrollers and
 * Draw renders DrawWindow inside a GUI.Window. Buttons route through GUIEvent codes, which change
 * the shared state: selected card, current page, active tab and reward target.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildDemesneGUI : IGUI
{
    private GuiData guiData;
    private GUIResource guiRes;
    private Rect demesnes_Rect;
    /// <summary>
    /// Scrolls the territory strip sideways. The four slides below scroll the vertical lists of the
    /// detail panel and of the reward list.
    /// </summary>
    private Slide demesnes_Slide;
    private Slide guild_profit_slide;
    private Slide member_profit_slide;
    private Slide rob_events_slide;
    private Slide rewards_slider;
    private int curr_demesnes_page;
    private GUIStyle tab_btn_style;
    private GUIStyle selection_style;
    /// <summary>
    /// Territory whose details fill the lower panel and which the bid, give-up and rob buttons act
    /// on. It stays null until a card is clicked, and the buttons stay grayed until then.
    /// </summary>
    private GuildDemesne selected_demesne;
    /// <summary>
    /// Time of the last page change. DrawWindow waits one second after it before drawing card icons
    /// again.
    /// </summary>
    private float last_turn_page_time;
    /// <summary>
    /// Selects the detail tab: 0 shows the daily profit lists and 1 shows the rob records. GUIEvent
    /// codes 3 and 4 set it.
    /// </summary>
    private byte demesne_info_tab;
    /// <summary>
    /// Replaced in Init and again on every draw by the page count worked out from the territory
    /// list.
    /// </summary>
    private int max_demesnes_page = 10;
    /// <summary>
    /// Id of the territory whose reward button was pressed, and -1 when there is none. It is set
    /// just before GUIEvent(5) reads it.
    /// </summary>
    private int reward_demesne_id = -1;

    public GuildDemesneGUI()
    {
    }

    public void Init()
    {
        this.guiRes = new GUIResource("GuildDemesneGUI", true, -1, -1);
        this.guiData = new GuiData();
        this.guiData.isShow = false;
        this.guiData.id = GUIDef.GUI_GuildDemesneGUI;
        this.guiData.x = (int) this.guiRes.ox;
        this.guiData.y = (int) this.guiRes.oy;
        this.guiData.width = this.guiRes.width;
        this.guiData.height = this.guiRes.height;
        this.tab_btn_style = new GUIStyle();
        this.tab_btn_style.normal.background = (Texture2D) Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
        this.tab_btn_style.onNormal.background = (Texture2D) Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
        this.tab_btn_style.font = CommonFont.commonFont;
        this.tab_btn_style.fontSize = CommonFont.normalSize;
        this.tab_btn_style.alignment = TextAnchor.MiddleCenter;
        this.tab_btn_style.normal.textColor = CommonText.textColors[2];
        this.tab_btn_style.onNormal.textColor = CommonText.textColors[3];
        // Copying the onNormal background into normal makes a plain Label show the pressed look.
        // DrawWindow relies on this to mark the selected card without a toggle.
        this.selection_style = new GUIStyle(CommonStyle.rectEmptyButtonStyle);
        this.selection_style.normal.background = this.selection_style.onNormal.background;
        // One card advances the strip by rects[0x80].width, so tripling that width makes a
        // viewport that shows exactly three cards.
        this.demesnes_Rect = new Rect(this.guiRes.rects[0x80].x, this.guiRes.rects[0x80].y, this.guiRes.rects[0x80].width * 3f, this.guiRes.rects[0x80].height);
        // The slide rect is in screen coordinates, so the window origin is added to the layout
        // rect. Its scroll length starts at the viewport width, and DrawWindow resets MaxLength
        // each frame once it has counted the cards.
        this.demesnes_Slide = new Slide(new Rect(this.guiData.x + this.demesnes_Rect.x, this.guiData.y + this.demesnes_Rect.y, 0f, 0f), Control.inputManager, this.demesnes_Rect.width, SlideType.LeftRight, 5000f);
        this.guild_profit_slide = new Slide(new Rect(this.guiData.x + this.guiRes.rects[0x9d].x, this.guiData.y + this.guiRes.rects[0x9d].y, this.guiRes.rects[0x9d].width, this.guiRes.rects[0x7e].height), Control.inputManager, this.guiRes.rects[0x9d].height, SlideType.UpDown, 1000f);
        this.member_profit_slide = new Slide(new Rect(this.guiData.x + this.guiRes.rects[0x9e].x, this.guiData.y + this.guiRes.rects[0x9e].y, this.guiRes.rects[0x9e].width, this.guiRes.rects[0x7e].height), Control.inputManager, this.guiRes.rects[0x9e].height, SlideType.UpDown, 1000f);
        this.rob_events_slide = new Slide(new Rect(this.guiData.x + this.guiRes.rects[0x7e].x, this.guiData.y + this.guiRes.rects[0x7e].y, this.guiRes.rects[0x7e].width, this.guiRes.rects[0x9d].height), Control.inputManager, this.guiRes.rects[0x9d].height, SlideType.UpDown, 1000f);
        this.rewards_slider = new Slide(new Rect(this.guiData.x + this.guiRes.rects[0x7f].x, this.guiData.y + this.guiRes.rects[0x7f].y, this.guiRes.rects[0x7f].width, this.guiRes.rects[0x7f].height), Control.inputManager, this.guiRes.rects[0x7d].height, SlideType.UpDown, 1000f);
        // This is the page count, rounded up to whole pages of three cards and never less than 1.
        // For example, 7 territories give 2 + 1 = 3 pages and 0 territories give 1 page. It is
        // computed again on each draw, so it follows a list that grows or shrinks after Init.
        this.max_demesnes_page = Mathf.Max(1, GuildManager.AllGuildDemesnes.Count / 3 + ((GuildManager.AllGuildDemesnes.Count % 3) <= 0 ? 0 : 1));
    }

    public void Open()
    {
        // Data is requested first, then bidding data for each territory currently in
        // AllGuildDemesnes. The window is shown only after all these calls have been made.
        GuildManager.GetDemesneData(true, null);
        using (List<GuildDemesne>.Enumerator enumerator = GuildManager.AllGuildDemesnes.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                GuildManager.GetDemesneBidingData(true, enumerator.Current.id, null);
            }
        }
        this.guiData.isShow = true;
    }

    public void Close()
    {
        // Close releases the layout resource and both tab textures loaded in Init. Selection_style
        // is dropped, so Init has to run again before the window is drawn after this.
        this.selection_style = null;
        this.guiData.isShow = false;
        this.guiRes.Free();
        Resources.UnloadAsset(this.tab_btn_style.normal.background);
        Resources.UnloadAsset(this.tab_btn_style.onNormal.background);
    }

    public void Action()
    {
        // Scrollers react only while the window has focus. Of the detail scrollers, only those on
        // the visible tab are updated, so the hidden tab keeps its scroll position.
        this.demesnes_Slide.Enable = this.guiData.isFocus;
        this.demesnes_Slide.Update();
        if (this.demesne_info_tab == 0)
        {
            this.guild_profit_slide.Enable = this.guiData.isFocus;
            this.guild_profit_slide.Update();
            this.member_profit_slide.Enable = this.guiData.isFocus;
            this.member_profit_slide.Update();
        }
        else
        {
            this.rob_events_slide.Enable = this.guiData.isFocus;
            this.rob_events_slide.Update();
        }
        this.rewards_slider.Enable = this.guiData.isFocus;
        this.rewards_slider.Update();
    }

    public void Draw()
    {
        if ((this.guiData != null) && this.guiData.isShow)
        {
            // GUI.enabled is saved, turned off while the window lacks focus so its controls ignore
            // input, and restored afterward so other GUIs are not affected.
            bool enabled = GUI.enabled;
            GUI.enabled = this.guiData.isFocus;
            GUI.Window(this.guiData.id, new Rect((float) this.guiData.x, (float) this.guiData.y, (float) this.guiData.width, (float) this.guiData.height), new GUI.WindowFunction(this.DrawWindow), string.Empty);
            GUI.enabled = enabled;
            GUI.BringWindowToFront(this.guiData.id);
        }
    }

    private void DrawWindow(int id)
    {
        Rect rect4;
        // Input.mousePosition has its origin at the bottom left, so y is flipped to match GUI
        // coordinates. Those are used below to test the mouse against the page buttons.
        Vector2 vector = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        Graphics.DrawUIGB(0);
        GUI.DrawTexture(this.guiRes.rects[0x68], this.guiRes.images[0x68]);
        GUI.Label(this.guiRes.rects[0x69], "军团领地", CommonText.str22middleStyles[0]);
        GUI.BeginGroup(this.demesnes_Rect);
        // The card rects are in window coordinates, and the group starts at rects[0x80].
        // Subtracting that origin and adding the slide position places the first card in group
        // space, and each card then moves pos right by one card width.
        Vector2 pos = new Vector2(this.demesnes_Slide.CurrSlidePos - this.guiRes.rects[0x80].x, -this.guiRes.rects[0x80].y);
        int num = 0;
        foreach (GuildDemesne demesne2 in GuildManager.AllGuildDemesnes)
        {
            // An icon is drawn only for cards on the current page (index / 3 equals the page) and
            // only once a second has passed since the last page turn. Every other card frees its
            // icon, so only about three icons stay loaded at a time.
            if (((Time.time - this.last_turn_page_time) > 1f) && ((num / 3) == this.curr_demesnes_page))
            {
                GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x45], pos), demesne2.icon);
            }
            else
            {
                demesne2.FreeIcon();
            }
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x47], pos), this.guiRes.images[0x47]);
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x48], pos), this.guiRes.images[0x48]);
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x49], pos), this.guiRes.images[0x49]);
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x4a], pos), this.guiRes.images[0x4a]);
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x4b], pos), this.guiRes.images[0x4b]);
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x4c], pos), this.guiRes.images[0x4c]);
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x4d], pos), this.guiRes.images[0x4d]);
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x4e], pos), this.guiRes.images[0x4e]);
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x4f], pos), this.guiRes.images[0x4f]);
            // The required level is colored with textColors[9] when it is above the player guild's
            // level, and with textColors[3] otherwise.
            Color c = (demesne2.require_level > GuildManager.PlayerGuild.guildLevel) ? CommonText.textColors[9] : CommonText.textColors[3];
            GUI.Label(this.OffsetRect(this.guiRes.rects[80], pos), "[" + demesne2.name + "]" + ViewBlock.ColorText(string.Format("(需求军团等级:" + demesne2.require_level + ")", new object[0]), c), CommonText.str16middleStyles[2]);
            // Remaining bid seconds are the server value minus the seconds since it was fetched,
            // floored at 0. For example, 120 remaining, fetched 30 s ago, gives 90, and fetched
            // 200 s ago gives 0.
            int num2 = Mathf.Max(0, demesne2.biding_remain_time - ((int) (Time.time - demesne2.get_biding_data_time)));
            // The bidding row reuses the owner-row rects, moved up by one row height so it sits
            // directly above the owner row.
            Rect rect = new Rect(this.guiRes.rects[0x51]);
            rect.y -= this.guiRes.rects[0x51].height;
            // The bidding guild's name shows only when a bidder exists (not -1) and it is not the
            // current owner. Otherwise the in-progress label shows while bid time remains, and
            // nothing shows once it reaches 0.
            if ((demesne2.biding_guild_id != -1) && (demesne2.biding_guild_id != demesne2.belong_guild_id))
            {
                GUI.DrawTexture(this.OffsetRect(rect, pos), this.guiRes.images[0x51]);
                rect = new Rect(this.guiRes.rects[0x52]);
                rect.y -= this.guiRes.rects[0x51].height;
                GUI.Label(this.OffsetRect(rect, pos), "竞价军团：", CommonText.str18leftStyles[14]);
                rect = new Rect(this.guiRes.rects[0x53]);
                rect.y -= this.guiRes.rects[0x51].height;
                // The player's own guild gets style 3 and any other guild gets style 9. The same
                // rule is used for the owner name below.
                if (demesne2.biding_guild_id == GuildManager.PlayerGuild.guildID)
                {
                    GUI.Label(this.OffsetRect(rect, pos), demesne2.biding_guild_name, CommonText.str18leftStyles[3]);
                }
                else
                {
                    GUI.Label(this.OffsetRect(rect, pos), demesne2.biding_guild_name, CommonText.str18leftStyles[9]);
                }
            }
            else if (num2 > 0)
            {
                GUI.DrawTexture(this.OffsetRect(rect, pos), this.guiRes.images[0x51]);
                rect = new Rect(this.guiRes.rects[0x52]);
                rect.y -= this.guiRes.rects[0x51].height;
                GUI.Label(this.OffsetRect(rect, pos), "竞价中...", CommonText.str18middleStyles[9]);
            }
            GUI.DrawTexture(this.OffsetRect(this.guiRes.rects[0x51], pos), this.guiRes.images[0x51]);
            GUI.Label(this.OffsetRect(this.guiRes.rects[0x52], pos), "占领军团：", CommonText.str18leftStyles[14]);
            if (demesne2.belong_guild_id == GuildManager.PlayerGuild.guildID)
            {
                GUI.Label(this.OffsetRect(this.guiRes.rects[0x53], pos), demesne2.belong_guild_name, CommonText.str18leftStyles[3]);
            }
            else
            {
                GUI.Label(this.OffsetRect(this.guiRes.rects[0x53], pos), demesne2.belong_guild_name, CommonText.str18leftStyles[9]);
            }
            if (this.selected_demesne == demesne2)
            {
                GUI.Label(this.OffsetRect(this.guiRes.rects[0x45], pos), string.Empty, this.selection_style);
            }
            // A card click counts only when the mouse is outside both page-turn buttons, which
            // overlap the strip. Without this check, pressing a page button would also select the
            // card under it.
            if (!new Rect((float) (this.guiData.x + this.guiRes.rects[0x63].x), (float) (this.guiData.y + this.guiRes.rects[0x63].y), (float) this.guiRes.rects[0x63].width, (float) this.guiRes.rects[0x63].height).Contains(vector) && (!new Rect((float) (this.guiData.x + this.guiRes.rects[100].x), (float) (this.guiData.y + this.guiRes.rects[100].y), (float) this.guiRes.rects[100].width, (float) this.guiRes.rects[100].height).Contains(vector) && GUI.Button(this.OffsetRect(this.guiRes.rects[0x45], pos), string.Empty, CommonStyle.rectEmptyButtonStyle)))
            {
                this.selected_demesne = demesne2;
            }
            pos.x += this.guiRes.rects[0x80].width;
            num++;
        }
        GUI.EndGroup();
        // The scroll range covers every card, and the page count is refreshed from the same count.
        // So pages and the indicator dots follow any change in the list size.
        this.demesnes_Slide.MaxLength = num * this.guiRes.rects[0x80].width;
        this.max_demesnes_page = Mathf.Max(1, num / 3 + ((num % 3) <= 0 ? 0 : 1));
        GUI.DrawTexture(this.guiRes.rects[0x91], this.guiRes.images[0x91]);
        GUI.DrawTexture(this.guiRes.rects[0x92], this.guiRes.images[0x91]);
        if (GUI.Button(this.guiRes.rects[0x63], string.Empty, CommonStyle.leftPageButtonStyle2))
        {
            this.GUIEvent(1);
        }
        if (GUI.Button(this.guiRes.rects[100], string.Empty, CommonStyle.rightPageButtonStyle2))
        {
            this.GUIEvent(2);
        }
        // The page dots are centered in the window. For example, a window 800 wide with 20-wide
        // dots and 3 pages gives a 60-wide row that starts at x = 370.
        float num3 = this.guiRes.rects[0x65].width * this.max_demesnes_page;
        Rect rect3 = new Rect((this.guiData.width - num3) * 0.5f, this.guiRes.rects[0x65].y, this.guiRes.rects[0x65].width, this.guiRes.rects[0x65].height);
        for (num = 0; num < this.max_demesnes_page; num++)
        {
            if (this.curr_demesnes_page == num)
            {
                GUI.DrawTexture(rect3, this.guiRes.images[0x66]);
            }
            else
            {
                GUI.DrawTexture(rect3, this.guiRes.images[0x65]);
            }
            rect3.x += this.guiRes.rects[0x65].width;
        }
        GUI.DrawTexture(this.guiRes.rects[0x67], this.guiRes.images[0x67]);
        GUI.DrawTexture(this.guiRes.rects[0x6b], this.guiRes.images[0x47]);
        GUI.DrawTexture(this.guiRes.rects[0x6a], this.guiRes.images[0x48]);
        GUI.DrawTexture(this.guiRes.rects[0x6c], this.guiRes.images[0x48]);
        GUI.DrawTexture(this.guiRes.rects[0x6d], this.guiRes.images[0x49]);
        GUI.DrawTexture(this.guiRes.rects[110], this.guiRes.images[0x4a]);
        GUI.DrawTexture(this.guiRes.rects[0x6f], this.guiRes.images[0x4b]);
        GUI.DrawTexture(this.guiRes.rects[0x70], this.guiRes.images[0x4c]);
        GUI.DrawTexture(this.guiRes.rects[0x71], this.guiRes.images[0x4d]);
        GUI.DrawTexture(this.guiRes.rects[0x72], this.guiRes.images[0x4e]);
        // GUI.Toggle returns its current state, so while a tab is on, its event fires on each GUI
        // pass and sets the same tab again. Clicking the other toggle switches tabs.
        if (GUI.Toggle(this.guiRes.rects[0x75], this.demesne_info_tab == 0, "每日产出", this.tab_btn_style))
        {
            this.GUIEvent(3);
        }
        if (GUI.Toggle(this.guiRes.rects[0x98], this.demesne_info_tab == 1, "掠夺记录", this.tab_btn_style))
        {
            this.GUIEvent(4);
        }
        if (this.selected_demesne != null)
        {
            // If the player's guild owns the selected territory, the button raises the give-up
            // event (8). Otherwise it raises the bid event (7). With no selection it is drawn as
            // an inert gray label.
            if (this.selected_demesne.belong_guild_id == GuildManager.PlayerGuild.guildID)
            {
                if (GUI.Button(this.guiRes.rects[0x7a], "放弃领地", CommonStyle.buttonGreenStyle2))
                {
                    this.GUIEvent(8);
                }
            }
            else if (GUI.Button(this.guiRes.rects[0x7a], "领地竞价", CommonStyle.buttonGreenStyle2))
            {
                this.GUIEvent(7);
            }
        }
        else
        {
            GUI.Label(this.guiRes.rects[0x7a], "领地竞价", CommonStyle.buttonGrayStyle2);
        }
        // Robbing is offered only for a territory that has an owner (belong_guild_id not -1) and
        // whose owner is not the player's guild.
        if (((this.selected_demesne != null) && (this.selected_demesne.belong_guild_id != -1)) && (this.selected_demesne.belong_guild_id != GuildManager.PlayerGuild.guildID))
        {
            if (GUI.Button(this.guiRes.rects[150], "发起掠夺", CommonStyle.buttonStyle2))
            {
                this.GUIEvent(6);
            }
        }
        else
        {
            GUI.Label(this.guiRes.rects[150], "发起掠夺", CommonStyle.buttonGrayStyle2);
        }
        GUI.DrawTexture(this.guiRes.rects[0x77], this.guiRes.images[0x77]);
        if (this.demesne_info_tab == 0)
        {
            GUI.DrawTexture(this.guiRes.rects[0x87], this.guiRes.images[0x87]);
            GUI.DrawTexture(this.guiRes.rects[0x7c], this.guiRes.images[0x87]);
            GUI.Label(this.guiRes.rects[0x81], "军团每日收益：", CommonText.str18leftStyles[0]);
            GUI.Label(this.guiRes.rects[130], "成员每日收益：", CommonText.str18leftStyles[0]);
            if (this.selected_demesne != null)
            {
                GUI.BeginGroup(this.guiRes.rects[0x7e]);
                // Both profit lists share group 0x7e and use the same x offset. Each list takes
                // its y offset from its own slide, so the two lists scroll independently.
                pos = new Vector2(-this.guiRes.rects[0x7e].x, this.guild_profit_slide.CurrSlidePos - this.guiRes.rects[0x7e].y);
                foreach (GuildDemesne.DemsesneValueProfit profit in this.selected_demesne.guild_profit)
                {
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x83], pos), PackageManager.strEnumReward[(int) profit.value_type], CommonText.str18leftStyles[14]);
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x85], pos), profit.value_count.ToString(), CommonText.str18rightStyles[2]);
                    pos.y += this.guiRes.rects[0x9d].height;
                }
                pos = new Vector2(-this.guiRes.rects[0x7e].x, this.member_profit_slide.CurrSlidePos - this.guiRes.rects[0x7e].y);
                foreach (GuildDemesne.DemsesneValueProfit profit2 in this.selected_demesne.member_value_profit)
                {
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x84], pos), PackageManager.strEnumReward[(int) profit2.value_type], CommonText.str18leftStyles[14]);
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x86], pos), profit2.value_count.ToString(), CommonText.str18rightStyles[2]);
                    pos.y += this.guiRes.rects[0x9e].height;
                }
                // Prop rewards continue the member column after the value rewards with the same
                // row step. This is why the member slide's length below counts both lists
                // together.
                foreach (GuildDemesne.DemsesnePropProfit profit3 in this.selected_demesne.member_props_profit)
                {
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x84], pos), ViewBlock.ColorText("[" + profit3.name + "]", CommonText.textColors[profit3.quality]), CommonText.str18leftStyles[2]);
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x86], pos), "x" + profit3.count, CommonText.str18rightStyles[2]);
                    // The invisible button that opens prop details is made only when the window
                    // has focus and the member slide reports IsClick. This keeps a drag on the
                    // list from opening the details.
                    if (this.guiData.isFocus && this.member_profit_slide.IsClick)
                    {
                        rect4 = this.OffsetRect(this.guiRes.rects[0x84], pos);
                        if (GUI.Button(rect4, string.Empty, GUIStyle.none))
                        {
                            Control.guiManager.OpenGUI(new PropsInfoGUI(profit3.id, false));
                        }
                    }
                    pos.y += this.guiRes.rects[0x9e].height;
                }
                GUI.EndGroup();
                this.guild_profit_slide.MaxLength = this.selected_demesne.guild_profit.Count * this.guiRes.rects[0x9d].height;
                this.member_profit_slide.MaxLength = (this.selected_demesne.member_value_profit.Count + this.selected_demesne.member_props_profit.Count) * this.guiRes.rects[0x9e].height;
            }
        }
        else if (this.demesne_info_tab == 1)
        {
            // These defaults stay when no rob record matches the last robber. Then the summary
            // shows "--" and its name is not clickable, since num4 stays -1.
            int num4 = -1;
            string text = "--";
            string text2 = "--";
            GUI.DrawTexture(this.guiRes.rects[0x87], this.guiRes.images[0x87]);
            GUI.DrawTexture(this.guiRes.rects[0x7c], this.guiRes.images[0x87]);
            if ((this.selected_demesne != null) && (this.selected_demesne.rob_events != null))
            {
                GUI.BeginGroup(this.guiRes.rects[0x7e]);
                pos = new Vector2(-this.guiRes.rects[0x7e].x, this.rob_events_slide.CurrSlidePos - this.guiRes.rects[0x7e].y);
                foreach (GuildDemesne.RobEvent event2 in this.selected_demesne.rob_events)
                {
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x83], pos), "掠夺军团:", CommonText.str18leftStyles[14]);
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x85], pos), event2.guild_name, CommonText.str18rightStyles[2]);
                    // The robber name opens that guild's info only for a real guild id and only
                    // when the window has focus.
                    if ((event2.guild_id != -1) && (GUI.Button(this.OffsetRect(this.guiRes.rects[0x85], pos), string.Empty, GUIStyle.none) && this.guiData.isFocus))
                    {
                        Control.guiManager.OpenGUI(new GuildInfoGUI(event2.guild_id));
                    }
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x84], pos), "掠夺次数:", CommonText.str18leftStyles[14]);
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x86], pos), event2.rob_count.ToString(), CommonText.str18rightStyles[2]);
                    // The last robber is found by matching guild ids in the record list. If
                    // several records match, the last one wins.
                    if (event2.guild_id == this.selected_demesne.last_rob_guild_id)
                    {
                        num4 = event2.guild_id;
                        text = event2.guild_name;
                        text2 = this.selected_demesne.last_rob_time;
                    }
                    pos.y += this.guiRes.rects[0x9d].height;
                }
                // The scroll bar is 10 units wide, scaled by Utils.scaleX, and placed against the
                // right edge of the group in group coordinates.
                this.rob_events_slide.DrawSlideBar(new Rect((this.guiRes.rects[0x7e].width - (10f * Utils.scaleX)), 0f, 10f * Utils.scaleX, this.guiRes.rects[0x7e].height), null);
                GUI.EndGroup();
                this.rob_events_slide.MaxLength = this.selected_demesne.rob_events.Count * this.guiRes.rects[0x9d].height;
            }
            GUI.Label(this.guiRes.rects[0x81], string.Format("最近掠夺 :    {0}", text), CommonText.str18leftStyles[0]);
            if ((num4 != -1) && (GUI.Button(this.guiRes.rects[0x81], string.Empty, GUIStyle.none) && this.guiData.isFocus))
            {
                Control.guiManager.OpenGUI(new GuildInfoGUI(num4));
            }
            GUI.Label(this.guiRes.rects[130], string.Format("掠夺时间:{0}", text2), CommonText.str18leftStyles[0]);
        }
        GUI.DrawTexture(this.guiRes.rects[0x78], this.guiRes.images[0x87]);
        GUI.Label(this.guiRes.rects[0x35], "已占领/掠夺领地", CommonText.str18middleStyles[0]);
        GUI.BeginGroup(this.guiRes.rects[0x7f]);
        num = 0;
        pos = new Vector2(-this.guiRes.rects[0x7f].x, this.rewards_slider.CurrSlidePos - this.guiRes.rects[0x7f].y);
        foreach (GuildDemesne demesne3 in GuildManager.AllGuildDemesnes)
        {
            // Only territories with a nonzero reward_get_flat are listed. The claim button is live
            // only when the flag is 2 and the territory has at least one member profit entry;
            // otherwise it is a gray label.
            if (demesne3.reward_get_flat != 0)
            {
                // The suffix character depends on whether the player's guild owns the territory.
                // Listed territories that it does not own get the other character.
                GUI.Label(this.OffsetRect(this.guiRes.rects[12], pos), string.Format("[{0}].{1}", demesne3.name, (demesne3.belong_guild_id == GuildManager.PlayerGuild.guildID) ? "占" : "掠"), CommonText.str18leftStyles[14]);
                if (((demesne3.member_props_profit.Count <= 0) && (demesne3.member_value_profit.Count <= 0)) || (demesne3.reward_get_flat != 2))
                {
                    GUI.Label(this.OffsetRect(this.guiRes.rects[0x24], pos), "领取", CommonStyle.buttonGrayStyle2);
                }
                else if (GUI.Button(this.OffsetRect(this.guiRes.rects[0x24], pos), "领取", CommonStyle.buttonStyle2))
                {
                    // The id is stored before the event because GUIEvent(5) reads
                    // reward_demesne_id and does not receive the territory as an argument.
                    this.reward_demesne_id = demesne3.id;
                    this.GUIEvent(5);
                }
                pos.y += this.guiRes.rects[0x7d].height;
                num++;
            }
        }
        GUI.EndGroup();
        // Counts only listed rows, so the scroll range matches the rewards that are shown, not the
        // whole territory list.
        this.rewards_slider.MaxLength = num * this.guiRes.rects[0x7d].height;
        GUI.DrawTexture(this.guiRes.rects[0x79], this.guiRes.images[0x87]);
        GUI.Label(this.guiRes.rects[0x34], "入团且活跃2天以上才可以领取", CommonText.str14middleStyles[3]);
        Graphics.DrawUIGBElement(0, this.guiData.width, this.guiData.height);
        if (GUI.Button(this.guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            this.GUIEvent(0);
        }
    }

    /// <summary>
    /// Moves a rect by pos and keeps its size. It maps the layout rects onto a card or list row in
    /// the current group.
    /// </summary>
    private Rect OffsetRect(Rect rect, Vector2 pos) => 
        new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);

    public int CurrentClickButton() => 
        -1;

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData() => 
        this.guiData;

    /// <summary>
    /// Every event code is written to currentGUIStatusType. An action runs only when the window has
    /// focus and the input manager's GetState returns true.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (this.guiData.isFocus && Control.inputManager.GetState())
        {
            // The page before the action is kept so a real page change can be spotted after the
            // switch.
            int previous_page = this.curr_demesnes_page;
            switch (eventType)
            {
                case 0:
                    Control.guiManager.CloseGUI(this.guiData.id);
                    break;

                case 1:
                    // The decrement is clamped to the valid range. With 3 pages, left from page 0
                    // gives -1 and is clamped back to 0. The strip then slides to -page × viewport
                    // width, so page 2 moves it six card widths left.
                    this.curr_demesnes_page = Mathf.Clamp(--this.curr_demesnes_page, 0, this.max_demesnes_page - 1);
                    this.demesnes_Slide.SlideTo((float) (-this.curr_demesnes_page * this.demesnes_Rect.width));
                    break;

                case 2:
                    this.curr_demesnes_page = Mathf.Clamp(++this.curr_demesnes_page, 0, this.max_demesnes_page - 1);
                    this.demesnes_Slide.SlideTo((float) (-this.curr_demesnes_page * this.demesnes_Rect.width));
                    break;

                case 3:
                    this.demesne_info_tab = 0;
                    break;

                case 4:
                    this.demesne_info_tab = 1;
                    break;

                case 5:
                    if (this.reward_demesne_id != -1)
                    {
                        GuildManager.GetDemesneRewards(true, this.reward_demesne_id, null);
                    }
                    break;

                case 6:
                    if (this.selected_demesne != null)
                    {
                        // The confirmation text names the prop used for robbing, colored by its
                        // quality, along with the owner guild and territory. RobGuildDemesneEvent
                        // carries only the territory id to the dialog.
                        string message = ViewBlock.ColorText("是否使用一个", CommonText.textColors[0]) + ViewBlock.ColorText("[" + GuildDemesne.rob_require_prop.name + "]", CommonText.textColors[GuildDemesne.rob_require_prop.quality]) + ViewBlock.ColorText("向", CommonText.textColors[0]) + ViewBlock.ColorText("[" + this.selected_demesne.belong_guild_name + "]", CommonText.textColors[3]) + ViewBlock.ColorText("军团的", CommonText.textColors[0]) + ViewBlock.ColorText("[" + this.selected_demesne.name + "]", CommonText.textColors[14]) + ViewBlock.ColorText("发起掠夺?", CommonText.textColors[0]);
                        Control.guiManager.OpenGUI(new QuestionGUI(message, new RobGuildDemesneEvent(this.selected_demesne.id), null, -1f));
                    }
                    break;

                case 7:
                    if (this.selected_demesne != null)
                    {
                        // Bidding opens its own window for the selected territory instead of
                        // acting here.
                        Control.guiManager.OpenGUI(new GuildDemesneBiddingGUI(this.selected_demesne));
                    }
                    break;

                case 8:
                    if (this.selected_demesne != null)
                    {
                        string str2 = ViewBlock.ColorText("放弃后将无法获取该领地收益,", CommonText.textColors[0]) + ViewBlock.ColorText("您确定放弃", CommonText.textColors[0]) + ViewBlock.ColorText("[" + this.selected_demesne.name + "]", CommonText.textColors[14]) + ViewBlock.ColorText("?", CommonText.textColors[0]);
                        // Giving up also goes through a QuestionGUI. GiveUpDemesneEvent gets the
                        // id and runs only if the player confirms.
                        Control.guiManager.OpenGUI(new QuestionGUI(str2, new GiveUpDemesneEvent(this.selected_demesne.id), null, -1f));
                    }
                    break;
            }
            // Only a real change restarts the one-second icon delay. Clamped presses at either end
            // leave the icons showing.
            if (previous_page != this.curr_demesnes_page)
            {
                this.last_turn_page_time = Time.time;
            }
        }
    }

    /// <summary>
    /// The GUI manager calls this to set focus. Draw, Action, card clicks and GUIEvent all read
    /// isFocus.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        this.guiData.isFocus = ok;
    }
}
