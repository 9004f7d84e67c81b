/*
 * Shows a guild territory-war window with two horizontally sliding lists, one of territories the
 * player's guild is attacking and one of territories it holds and must defend. Init builds the
 * layout rectangles and one Slide per list, Action feeds input into the slides each frame, and
 * DrawWindow reads each slide's position to place three entries per page. Page and join buttons
 * call GUIEvent, which moves the current page, moves the slide to match and records when the page
 * changed. Icons are drawn only for the current page, and only after a short delay following a
 * page turn. Open requests fresh fight data and Close frees the loaded resources.
 */
using UnityEngine;

//军团领地战界面
public class GuildDemesneWarGUI : IGUI {
    GuiData guiData;
    GUIResource guiRes;

    /// <summary>
    /// Each slide tracks the horizontal scroll position of one list; DrawWindow reads CurrSlidePos
    /// to shift the entries and GUIEvent calls SlideTo when the page changes.
    /// </summary>
    Slide attack_slide;
    Slide defense_slide;

    //当前页
    int curr_attack_page = 0;
    int curr_defense_page = 0;

    //最后翻页时间点，超过一定时间前不加载新图片，避免快速转页导致资源加载不停
    float last_turn_attack_page_time = 0;
    float last_turn_defense_page_time = 0;

    //前往领地战按钮风格
    GUIStyle enter_btn_style;
    GUIStyle enter_btn_gray_style;

    /// <summary>
    /// Recomputed on every DrawWindow pass from the number of listed entries, so the page buttons
    /// clamp against the count from the most recent draw.
    /// </summary>
    int max_attack_page = 20;
    int max_defense_page = 20;

    /// <summary>
    /// 点击参与的领地战ID
    /// </summary>
    int select_demesne_id = -1;

    /// <summary>
    /// The group rectangles for the two lists, each three entry widths wide, so one page holds
    /// exactly three entries.
    /// </summary>
    Rect attack_list_rect;
    Rect defense_list_rect;

    public GuildDemesneWarGUI(byte activity_id) {
    }

    public void Init() {
        // The window's position and size come from the loaded layout resource, and every later
        // rects/images index refers to that same resource.
        guiRes = new GUIResource("GuildDemesneWarGUI");
        guiData = new GuiData();
        guiData.isShow = false;

        guiData.id = GUIDef.GUI_GuildDemesneWarGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;

        // The normal join button style, swapping textures and text color when pressed; its
        // textures are unloaded again in Close.
        enter_btn_style = new GUIStyle();
        enter_btn_style.font = CommonFont.commonFont;
        enter_btn_style.fontSize = CommonFont.normalSize;
        enter_btn_style.clipping = TextClipping.Overflow;
        enter_btn_style.wordWrap = true;
        enter_btn_style.normal.textColor = CommonText.textColors[0];
        enter_btn_style.active.textColor = CommonText.textColors[13];
        enter_btn_style.normal.background = Resources.Load("UI3/sys1_qirang_01btn_up", typeof(Texture2D)) as Texture2D;
        enter_btn_style.active.background = Resources.Load("UI3/sys1_qirang_01btn_down", typeof(Texture2D)) as Texture2D;
        enter_btn_style.alignment = TextAnchor.MiddleCenter;

        // The gray style is used for join buttons that cannot be used; it only has a normal-state
        // texture, so pressing it shows no down image.
        enter_btn_gray_style = new GUIStyle();
        enter_btn_gray_style.font = CommonFont.commonFont;
        enter_btn_gray_style.fontSize = CommonFont.normalSize;
        enter_btn_gray_style.clipping = TextClipping.Overflow;
        enter_btn_gray_style.wordWrap = true;
        enter_btn_gray_style.normal.textColor = new Color(0xd1 / 255f, 0xa3 / 255f, 0x56 / 255f);
        enter_btn_gray_style.active.textColor = new Color(0xff / 255f, 0xfe / 255f, 0xbe / 255f);
        enter_btn_gray_style.normal.background = Resources.Load("UI3/sys1_qirang_01btn_dis", typeof(Texture2D)) as Texture2D;
        enter_btn_gray_style.alignment = TextAnchor.MiddleCenter;

        attack_list_rect = new Rect(guiRes.rects[23].x, guiRes.rects[23].y, guiRes.rects[23].width * 3, guiRes.rects[23].height);
        defense_list_rect = new Rect(guiRes.rects[8].x, guiRes.rects[8].y, guiRes.rects[8].width * 3, guiRes.rects[8].height);

        // The slide rect is given in screen space by adding the window origin to the list origin,
        // and its step is a single entry width.
        attack_slide = new Slide(new Rect(attack_list_rect.x + guiData.x, attack_list_rect.y + guiData.y, 0, 0), Control.inputManager, guiRes.rects[23].width, SlideType.LeftRight, 5000f);
        defense_slide = new Slide(new Rect(defense_list_rect.x + guiData.x, defense_list_rect.y + guiData.y, 0, 0), Control.inputManager, guiRes.rects[8].width, SlideType.LeftRight, 5000f);
    }

    public void Open() {
        // Asks the guild manager for fresh territory fight data, which supplies the entries and
        // the get_fight_data_time used for the countdowns.
        GuildManager.GetDemesnesFightData(true);
        guiData.isShow = true;
    }

    public void Close() {
        guiData.isShow = false;
        // Frees the layout resource and unloads the three button textures loaded in Init.
        guiRes.Free();

        Resources.UnloadAsset(enter_btn_gray_style.normal.background);
        Resources.UnloadAsset(enter_btn_style.normal.background);
        Resources.UnloadAsset(enter_btn_style.active.background);
    }


    public void Action() {
        // Slides react to input only while the window has focus; they are updated every frame so
        // their positions are current for the next draw.
        attack_slide.Enable = guiData.isFocus;
        attack_slide.Update();

        defense_slide.Enable = guiData.isFocus;
        defense_slide.Update();
    }

    public void Draw() {
        if (guiData != null && guiData.isShow) {
            // Turns GUI controls off while the window lacks focus, then restores the previous
            // state so other windows are not affected.
            bool oldGuiState = GUI.enabled;
            GUI.enabled = guiData.isFocus;
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty, GUIStyle.none);
            GUI.enabled = oldGuiState;
            // Brought to the front on every draw while shown, so it stays above other windows.
            GUI.BringWindowToFront(guiData.id);
        }
    }

    void DrawWindow(int id) {
        Graphics.DrawUIGB(0);
        GUI.DrawTexture(guiRes.rects[235], guiRes.images[235]);

        //魔改滑动列表
        GUI.DrawTexture(guiRes.rects[236], guiRes.images[236]);
        GUI.DrawTexture(guiRes.rects[237], guiRes.images[236]);
        GUI.Label(guiRes.rects[180], "我军进攻领地", CommonText.str14middleStyles[0]);

        //进攻领地列表
        GUI.BeginGroup(attack_list_rect);

        // The slide position minus the group origin gives a group-local offset for the first
        // entry; later entries add one entry width each, so sliding by -3 widths moves one page to
        // the left.
        Vector2 offset = new Vector2(attack_slide.CurrSlidePos - attack_list_rect.x, -attack_list_rect.y); //临时列表偏移值

        int i = 0;///已显示的领地数量
        foreach (GuildDemesne demesne in GuildManager.AllGuildDemesnes) {
            //只显示涉及到玩家军团的领地
            if (demesne.attacking_guild_id != GuildManager.PlayerGuild.guildID) {
                continue;
            }

            //加载进攻方军团徽章图标（每当到了新页的时候才会加载）
            if (Time.time - last_turn_attack_page_time > 1f && i / 3 == curr_attack_page)
                GUI.DrawTexture(OffsetRect(guiRes.rects[70], offset), demesne.icon);
            else
                demesne.FreeIcon(); //直接释放

            GUI.DrawTexture(OffsetRect(guiRes.rects[81], offset), guiRes.images[235]);

            GUI.DrawTexture(OffsetRect(guiRes.rects[71], offset), guiRes.images[71]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[72], offset), guiRes.images[72]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[73], offset), guiRes.images[73]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[74], offset), guiRes.images[74]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[75], offset), guiRes.images[75]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[76], offset), guiRes.images[76]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[77], offset), guiRes.images[77]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[78], offset), guiRes.images[78]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[79], offset), guiRes.images[79]);

            // The level requirement text is white if the player's guild level meets it and red if
            // not.
            Color demesne_name_color = demesne.require_level <= GuildManager.PlayerGuild.guildLevel ? CommonText.textColors[(byte)TextColorType.White] : CommonText.textColors[(byte)TextColorType.Red];
            GUI.Label(OffsetRect(guiRes.rects[80], offset), "[" + demesne.name + "]" + ViewBlock.ColorText("(需求军团等级:" + demesne.require_level + ")", demesne_name_color), CommonText.str18middleStyles[2]);

            GUI.DrawTexture(OffsetRect(guiRes.rects[187], offset), guiRes.images[187]);
            // The same limit value is shown on both sides of "vs".
            GUI.Label(OffsetRect(guiRes.rects[13], offset), string.Format("{0} vs {0}", demesne.fight_player_limit), CommonText.str18rightStyles[3]);
            GUI.Label(OffsetRect(guiRes.rects[82], offset), "占领军团：", CommonText.str14leftStyles[(byte)TextColorType.Yellow]);

            // The occupying guild's name is white if it is the player's guild and red otherwise.
            if (demesne.belong_guild_id == GuildManager.PlayerGuild.guildID) {
                GUI.Label(OffsetRect(guiRes.rects[83], offset), demesne.belong_guild_name, CommonText.str14leftStyles[(byte)TextColorType.White]);
            } else {
                GUI.Label(OffsetRect(guiRes.rects[83], offset), demesne.belong_guild_name, CommonText.str14leftStyles[(byte)TextColorType.Red]);
            }


            GUI.Label(OffsetRect(guiRes.rects[5], offset), "剩余时间：", CommonText.str14leftStyles[(byte)TextColorType.Yellow]);
            // The countdown is the server's remaining seconds minus the time passed since the data
            // was fetched, floored at 0; e.g. 300 remaining fetched at 100s and read at 160s gives
            // 240.
            int time_remain = Mathf.Max(0, demesne.attacking_time_remain - (int)(Time.time - demesne.get_fight_data_time));
            if (time_remain > 0) {
                GUI.Label(OffsetRect(guiRes.rects[6], offset), Utils.TimeFormate(time_remain, false), CommonText.str14leftStyles[(byte)TextColorType.White]);
            } else {
                GUI.Label(OffsetRect(guiRes.rects[6], offset), "已结束", CommonText.str14leftStyles[(byte)TextColorType.Red]);
            }

            // Joining is possible only while time remains; otherwise a gray button is drawn and
            // its click result is ignored.
            if (time_remain > 0) {
                if (GUI.Button(OffsetRect(guiRes.rects[2], offset), "参与\n进攻", enter_btn_style)) {
                    select_demesne_id = demesne.id;
                    GUIEvent((byte)DemesneButtonID.Join);
                }
            } else {
                GUI.Button(OffsetRect(guiRes.rects[2], offset), "参与\n进攻", enter_btn_gray_style);
            }


            //偏移坐标
            offset.x += guiRes.rects[23].width;
            i++;
        }

        //计算进攻领地页数
        max_attack_page = Mathf.Max(1, i / 3 + (i % 3 > 0 ? 1 : 0));

        GUI.EndGroup();

        //绘制空文字
        if (i == 0) {
            // Drawn after EndGroup, so the message fills the whole list area in window
            // coordinates.
            GUI.Label(attack_list_rect, "贵军团当前没有领地进攻事件", CommonText.str22middleStyles[(byte)CommonColor.GuildDemesneText1]);
        }

        //绘制进攻列表的页码图标
        float page_width = max_attack_page * guiRes.rects[7].width;
        // The page dots are centered in the window; e.g. a width of 800 with 3 dots of 20 starts
        // at (800 - 60) / 2 = 370.
        Rect page_point_rect = new Rect((guiData.width - page_width) * 0.5f, guiRes.rects[7].y, guiRes.rects[7].width, guiRes.rects[7].height);
        for (int j = 0; j < max_attack_page; j++) {
            // The current page uses one image and every other page a different one.
            if (curr_attack_page == j) {
                GUI.DrawTexture(page_point_rect, guiRes.images[7]);
            } else {
                GUI.DrawTexture(page_point_rect, guiRes.images[10]);
            }

            page_point_rect.x += guiRes.rects[7].width;
        }

        //魔改滑动列表
        GUI.DrawTexture(guiRes.rects[56], guiRes.images[235]);
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[236]);
        GUI.DrawTexture(guiRes.rects[58], guiRes.images[236]);
        GUI.Label(guiRes.rects[59], "我军防守领地", CommonText.str14middleStyles[0]);

        //防守领地列表
        GUI.BeginGroup(defense_list_rect);

        // The same offset scheme as the attack list, driven by the defense slide.
        offset = new Vector2(defense_slide.CurrSlidePos - defense_list_rect.x, -defense_list_rect.y); //临时列表偏移值

        i = 0;///已显示的领地数量
        foreach (GuildDemesne demesne in GuildManager.AllGuildDemesnes) {
            //只显示涉及到玩家军团的领地
            if (demesne.belong_guild_id != GuildManager.PlayerGuild.guildID) {
                continue;
            }

            // The same deferred icon rule as the attack list, tied to the defense page and its
            // page-turn time.
            if (Time.time - last_turn_defense_page_time > 1f && i / 3 == curr_defense_page)
                GUI.DrawTexture(OffsetRect(guiRes.rects[63], offset), demesne.icon);
            else
                demesne.FreeIcon();

            GUI.DrawTexture(OffsetRect(guiRes.rects[64], offset), guiRes.images[235]);

            GUI.DrawTexture(OffsetRect(guiRes.rects[65], offset), guiRes.images[71]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[66], offset), guiRes.images[72]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[67], offset), guiRes.images[73]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[68], offset), guiRes.images[74]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[84], offset), guiRes.images[75]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[85], offset), guiRes.images[76]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[86], offset), guiRes.images[77]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[87], offset), guiRes.images[78]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[88], offset), guiRes.images[79]);

            Color demesne_name_color = demesne.require_level <= GuildManager.PlayerGuild.guildLevel ? CommonText.textColors[(byte)TextColorType.White] : CommonText.textColors[(byte)TextColorType.Red];
            GUI.Label(OffsetRect(guiRes.rects[89], offset), "[" + demesne.name + "]" + ViewBlock.ColorText("(需求军团等级:" + demesne.require_level + ")", demesne_name_color), CommonText.str18middleStyles[2]);

            GUI.DrawTexture(OffsetRect(guiRes.rects[90], offset), guiRes.images[187]);
            GUI.Label(OffsetRect(guiRes.rects[14], offset), string.Format("{0} vs {0}", demesne.fight_player_limit), CommonText.str18rightStyles[3]);
            GUI.Label(OffsetRect(guiRes.rects[94], offset), "进攻军团：", CommonText.str14leftStyles[(byte)TextColorType.Yellow]);

            if (demesne.belong_guild_id == GuildManager.PlayerGuild.guildID) {
                GUI.Label(OffsetRect(guiRes.rects[95], offset), demesne.attacking_guild_name, CommonText.str14leftStyles[(byte)TextColorType.White]);
            } else {
                GUI.Label(OffsetRect(guiRes.rects[95], offset), demesne.attacking_guild_name, CommonText.str14leftStyles[(byte)TextColorType.Red]);
            }


            GUI.Label(OffsetRect(guiRes.rects[96], offset), "剩余时间：", CommonText.str14leftStyles[(byte)TextColorType.Yellow]);
            // Uses the same countdown formula as the attack list, but always prints the formatted
            // time, with no ended text.
            int time_remain = Mathf.Max(0, demesne.attacking_time_remain - (int)(Time.time - demesne.get_fight_data_time));
            GUI.Label(OffsetRect(guiRes.rects[97], offset), Utils.TimeFormate(time_remain, false), CommonText.str14leftStyles[(byte)TextColorType.White]);

            // Defending is possible only while time remains and an attacking guild is set, meaning
            // attacking_guild_id is not -1.
            if (time_remain > 0 && demesne.attacking_guild_id != -1) {
                if (GUI.Button(OffsetRect(guiRes.rects[91], offset), "参与\n防守", enter_btn_style)) {
                    select_demesne_id = demesne.id;
                    GUIEvent((byte)DemesneButtonID.Join);
                }

            } else {
                GUI.Button(OffsetRect(guiRes.rects[91], offset), "参与\n防守", enter_btn_gray_style);
            }


            //偏移坐标
            offset.x += guiRes.rects[8].width;
            i++;
        }

        //计算防守领地页数
        max_defense_page = Mathf.Max(1, i / 3 + (i % 3 > 0 ? 1 : 0));

        GUI.EndGroup();

        //绘制空文字
        if (i == 0) {
            GUI.Label(defense_list_rect, "贵军团当前没有领地防守事件", CommonText.str22middleStyles[(byte)CommonColor.GuildDemesneText1]);
        }

        //绘制防守列表的页码图标
        page_width = max_defense_page * guiRes.rects[11].width;
        page_point_rect = new Rect((guiData.width - page_width) * 0.5f, guiRes.rects[11].y, guiRes.rects[11].width, guiRes.rects[11].height);
        for (int j = 0; j < max_defense_page; j++) {
            if (curr_defense_page == j) {
                GUI.DrawTexture(page_point_rect, guiRes.images[7]);
            } else {
                GUI.DrawTexture(page_point_rect, guiRes.images[10]);
            }

            page_point_rect.x += guiRes.rects[11].width;
        }

        //页码
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[25], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[26], guiRes.images[3]);
        // The four page buttons only raise events; GUIEvent changes the page and moves the slide.
        if (GUI.Button(guiRes.rects[99], string.Empty, CommonStyle.leftPageButtonStyle2)) {
            GUIEvent((byte)DemesneButtonID.AtkPrev);
        }
        if (GUI.Button(guiRes.rects[100], string.Empty, CommonStyle.rightPageButtonStyle2)) {
            GUIEvent((byte)DemesneButtonID.AtkNext);
        }

        if (GUI.Button(guiRes.rects[149], string.Empty, CommonStyle.leftPageButtonStyle2)) {
            GUIEvent((byte)DemesneButtonID.DefPrev);
        }
        if (GUI.Button(guiRes.rects[150], string.Empty, CommonStyle.rightPageButtonStyle2)) {
            GUIEvent((byte)DemesneButtonID.DefNext);
        }
        
        //标题
        GUI.DrawTexture(guiRes.rects[104], guiRes.images[104]);
        GUI.Label(guiRes.rects[105], "领地之战", CommonText.str22middleStyles[(byte)CommonColor.GuildDemesneHead]);

        // Drawn after the content so the frame element sits over the lists, and before the close
        // button, so the button is drawn last.
        Graphics.DrawUIGBElement(0, guiData.width, guiData.height);
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2)) {
            GUIEvent((int)DemesneButtonID.Close);
        }
    }

    Rect OffsetRect(Rect rect, Vector2 pos) {
        // Moves a layout rectangle by the list offset and keeps its size.
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    public int CurrentClickButton() {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type) {
    }

    public GuiData GetGUIData() {
        return guiData;
    }

    public void GUIEvent(int eventType) {
        // The event type is recorded with the GUI manager before the focus and input checks, so it
        // is stored even when the event is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus || !Control.inputManager.GetState()) {
            return;
        }

        if (eventType == (int)DemesneButtonID.Close) {
            Control.guiManager.CloseGUI(guiData.id);
        }
        else {
            // The old pages are kept so the page-turn times are updated only when a page really
            // changed, not when Clamp keeps it at an edge.
            int last_attack_page = curr_attack_page;
            int last_defense_page = curr_defense_page;

            switch (eventType) {
                case (int)DemesneButtonID.AtkPrev:
                    // The index is changed in place and then clamped; with a single page, max
                    // minus one is 0, so the index stays at 0.
                    curr_attack_page = Mathf.Clamp(curr_attack_page -= 1, 0, max_attack_page - 1);
                    // The slide moves by a whole list width, three entries, per page, and to a
                    // negative position for later pages; e.g. page 2 goes to -6 entry widths.
                    attack_slide.SlideTo(-curr_attack_page * attack_list_rect.width);
                    break;
                case (int)DemesneButtonID.AtkNext:
                    curr_attack_page = Mathf.Clamp(curr_attack_page += 1, 0, max_attack_page - 1);
                    attack_slide.SlideTo(-curr_attack_page * attack_list_rect.width);
                    break;
                case (int)DemesneButtonID.DefPrev:
                    curr_defense_page = Mathf.Clamp(curr_defense_page -= 1, 0, max_defense_page - 1);
                    defense_slide.SlideTo(-curr_defense_page * defense_list_rect.width);
                    break;
                case (int)DemesneButtonID.DefNext:
                    curr_defense_page = Mathf.Clamp(curr_defense_page += 1, 0, max_defense_page - 1);
                    defense_slide.SlideTo(-curr_defense_page * defense_list_rect.width);
                    break;
                case (int)DemesneButtonID.Join:
                    // The selected id comes from the last join button pressed during DrawWindow.
                    if (select_demesne_id != -1)
                        GuildManager.EnterGuildDemesne(true, select_demesne_id);
                    break;
            }

            //记录允许翻页的时间点
            if (last_attack_page != curr_attack_page) last_turn_attack_page_time = Time.time;
            if (last_defense_page != curr_defense_page) last_turn_defense_page_time = Time.time;
        }
    }

    public void SetFoucs(bool ok) {
        // The focus flag set here controls GUI.enabled in Draw, the slides in Action and whether
        // GUIEvent acts.
        guiData.isFocus = ok;
    }
}
