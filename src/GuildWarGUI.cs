/*
 * Shows a guild-war preparation window for one GuildActivity. It lists our teams and the enemy
 * teams in scrolling grids of three players per row, with a countdown or battle-state line, rule
 * text and action buttons. Init must run before Open or Draw, since it creates guiRes, guiData and
 * both sliders. Open starts the GuildManager battlefield feed and Close stops it and frees
 * resources. Action runs the countdown and closes the window once the activity state is 0. Clicks
 * in DrawWindow store the target in the selection fields and then call GUIEvent with a numeric
 * code.
 */
using System.Collections.Generic;
using UnityEngine;
public class GuildWarGUI : IGUI
{
    
    private GuiData guiData;
    private GUIResource guiRes;
    /// <summary>
    /// Shared with GuildManager and other code: this class reads its team dictionaries and also
    /// writes battle_ready_time, get_ready_time and battle_state during the countdown.
    /// </summary>
    private GuildActivity guildActivity;

    public GuildActivity Guild_Activity
    {
        get
        {
            return guildActivity;
        }
    }

    private Slide our_team_slider;
    private Slide em_team_slider;

    /// <summary>
    /// Fallback title, replaced by the activity's own title when the constructor receives a
    /// non-null activity.
    /// </summary>
    private string title = "战斗准备";

    /// <summary>
    /// -1 means no team was chosen; clicking a join slot sets it to that team's dictionary key, and
    /// GUIEvent(5) sends it as a short.
    /// </summary>
    private int selected_team_id = -1;

    public GuildWarGUI(GuildActivity guildActivity)
    {
        this.guildActivity = guildActivity;
        if (this.guildActivity != null)
        {
            title = this.guildActivity.title;
        }
    }

    public void Init()
    {
        guiRes = new GUIResource("GuildWarGUI");
        guiData = new GuiData();

        guiData.isShow = false;
        guiData.id = GUIDef.GUI_GuildWarGUI;
        guiData.x = (int)(guiRes.ox);
        guiData.y = (int)(guiRes.oy);
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;

        // Slider rects add the window origin to rects[21] and rects[24], while DrawWindow uses the
        // window-local rects for its drawing groups; the scroll step is one grid row height
        // (rects[33] or rects[93]).
        our_team_slider = new Slide(new Rect(guiData.x + guiRes.rects[21].x, guiData.y + guiRes.rects[21].y, guiRes.rects[21].width, guiRes.rects[21].height), Control.inputManager, guiRes.rects[33].height, SlideType.UpDown, 1000);
        em_team_slider = new Slide(new Rect(guiData.x + guiRes.rects[24].x, guiData.y + guiRes.rects[24].y, guiRes.rects[24].width, guiRes.rects[24].height), Control.inputManager, guiRes.rects[93].height, SlideType.UpDown, 1000);
    }

    public void Open()
    {
        // Guild chat flashing is switched on here and switched off again in Close.
        GuildManager.GetBattleFieldInfo(true, guildActivity.id, null);
        ChatSystemGUI.SetFlashChannel(ChatMessageChannel.EMSGTYPE_GUILD, true);

        guiData.isShow = true;
    }

    public void Refresh(byte activity_id)
    {
        // Only a refresh for this window's own activity id re-requests battlefield data and shows
        // the notice.
        if (activity_id == guildActivity.id)
        {
            GuildManager.GetBattleFieldInfo(true, guildActivity.id, null);
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "新的活动已开始,刷新战场数据...", false));
           
        }
    }

    public void Close()
    {
        guiData.isShow = false;

        // A battle_state of 3 is the ended state shown by DrawWindow, and only then is the battle
        // data cleared before the feed is stopped.
        if(guildActivity.battle_state==3)
        {
            guildActivity.ClearBattle();
        }

        GuildManager.StopBattleInfo(true, guildActivity.id, null);

        guiRes.Free();
        if (guildActivity != null)
        {
            guildActivity.FreeIcons();
        }
        ChatSystemGUI.SetFlashChannel(ChatMessageChannel.EMSGTYPE_GUILD, false);
    }

    public void Action()
    {
        if (guildActivity == null)
        {
            return;
        }
        // A state of 0 closes the window through the GUI manager instead of drawing stale data.
        if(guildActivity.state==0)
        {
            Control.guiManager.CloseGUI(guiData.id);
            return;
        }

        // Sliders take input only while this window has focus.
        our_team_slider.Enable = guiData.isFocus;
        our_team_slider.Update();
        em_team_slider.Enable = guiData.isFocus;
        em_team_slider.Update();

        
        

        if (guildActivity.battle_state == 0)
        {
            
            // The countdown subtracts the time since the last stamp, then re-stamps. Example:
            // battle_ready_time 30, get_ready_time 100, Time.time 100.5 gives 29.5 with the stamp
            // now at 100.5. Reaching 0 or less moves the activity to state 1.
            guildActivity.battle_ready_time -= Time.time - guildActivity.get_ready_time;
            guildActivity.get_ready_time = Time.time;
            if (guildActivity.battle_ready_time <= 0)
            {
                guildActivity.battle_state = 1;
            }
        }


	}

    public void Draw()
    {
        
        // With no activity, every Draw call shows an error tip and asks the manager to close the
        // window.
        if(guildActivity==null)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "错误的军团活动数据!", Color.red, false));
            Control.guiManager.CloseGUI(guiData.id);
            return;
        }

		
		if (guiData!=null && guiData.isShow)
        {
            // GUI.enabled is saved and restored so that disabling controls for an unfocused window
            // does not leak into other GUIs.
            bool state = GUI.enabled;
            GUI.enabled = guiData.isFocus;
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y,guiData.width, guiData.height),DrawWindow, string.Empty);
            GUI.enabled = state;

            GUI.BringWindowToFront(guiData.id);
        }
    }
    void DrawWindow(int id)
    {
        Graphics.DrawUIGB(0);
		
		GUI.DrawTexture(guiRes.rects[235], guiRes.images[235]);
		GUI.DrawTexture(guiRes.rects[236], guiRes.images[236]);
		GUI.DrawTexture(guiRes.rects[237], guiRes.images[236]);
		//标题
		GUI.Label(guiRes.rects[180], this.title, CommonText.str22middleStyles[0]);

		// The default text is the countdown, truncated to whole seconds; states 1, 2 and 3 replace
		// it with fixed messages.
		string tips = ViewBlock.ColorText("离战斗打响还有：", CommonText.textColors[14]) + ViewBlock.ColorText(Utils.TimeFormate((int)guildActivity.battle_ready_time,false), CommonText.textColors[0]);
		if (guildActivity.battle_state == 1)
		{
			tips = "系统准备中,战斗即将开始...";
		}
		else if (guildActivity.battle_state == 2)
		{
			tips = "正在战斗中...";
		}else if (guildActivity.battle_state == 3)
		{
			tips = "战斗已结束";
		}
		
		GUI.Label(guiRes.rects[23],tips, CommonText.str18leftStyles[2]);


		GUI.DrawTexture(guiRes.rects[181], guiRes.images[181]);
		GUI.DrawTexture(guiRes.rects[204], guiRes.images[204]);
		GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
		
		
        GUI.DrawTexture(guiRes.rects[197], guiRes.images[197]);
        GUI.DrawTexture(guiRes.rects[198], guiRes.images[198]);
        GUI.DrawTexture(guiRes.rects[199], guiRes.images[199]);
        GUI.DrawTexture(guiRes.rects[200], guiRes.images[200]);
        GUI.DrawTexture(guiRes.rects[201], guiRes.images[201]);
        GUI.DrawTexture(guiRes.rects[202], guiRes.images[202]);
        GUI.DrawTexture(guiRes.rects[203], guiRes.images[203]);
        
		GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);
		GUI.DrawTexture(guiRes.rects[91], guiRes.images[181]);
		GUI.DrawTexture(guiRes.rects[173], guiRes.images[181]);
		
		GUI.Label(guiRes.rects[2],"规则说明：",CommonText.str14leftStyles[14]);
        GUI.Label(guiRes.rects[3], guildActivity.rule_desc,CommonText.str14upperleftStyles[14]);
		GUI.DrawTexture(guiRes.rects[187], guiRes.images[187]);

        //我方部队
        GUI.DrawTexture(guiRes.rects[174], guiRes.images[174]);
        GUI.Label(guiRes.rects[100], GuildManager.PlayerGuild.guildName,CommonText.str18leftStyles[2]);

        // The cell rects are window-local, but drawing happens inside a group that starts at
        // rects[21], so its position is subtracted and the slider's scroll position is added.
        Vector2 pos = new Vector2(-guiRes.rects[21].x, our_team_slider.CurrSlidePos - guiRes.rects[21].y);

        // Height of one team block: rows times row height, using integer division, so max_player 9
        // gives 3 rows.
        float lineHeight = (guildActivity.max_player / 3) * (guiRes.rects[33].height);

        GUI.BeginGroup(guiRes.rects[21]);
        foreach(int key in guildActivity.our_teams.Keys)
        {
            List<GuildWarPlayer> temp = guildActivity.our_teams[key];
            for (int i = 0; i < guildActivity.max_player; i++)
            {
                int row = i / 3;
                int col = i % 3;
                // Example: i = 4 gives row 1, col 1, so the cell shifts right by one cell-plus-gap
                // width and down by one row height.
                Vector2 temp_pos = new Vector2(col * (guiRes.rects[4].width + guiRes.rects[59].width), row * guiRes.rects[33].height) + pos;
                // The row background is drawn once per row, at its first column.
                if (col == 0)
                {
                    GUI.DrawTexture(OffsetRect(guiRes.rects[33], temp_pos), guiRes.images[181]);
                }
                GUI.DrawTexture(OffsetRect(guiRes.rects[59], temp_pos), guiRes.images[59]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[78], temp_pos), guiRes.images[78]);
                // Slots below Count show a player. The slot at exactly Count is the single join
                // button, shown only in state 0 while the player has no team (self_team_id -1).
                // Later slots show only an empty frame.
                if (temp.Count > i)
                {
                    if(temp[i].Icon)
                    GUI.DrawTexture(OffsetRect(guiRes.rects[151], temp_pos), temp[i].Icon);

                    // Teams whose key is below our_fighting_team get a fade overlay over their
                    // portraits.
                    if (key < guildActivity.our_fighting_team)
                    {
                        GUI.DrawTexture(OffsetRect(guiRes.rects[151], temp_pos), FadeInOut.fadeOutTexture);
                    }

                    GUI.Label(OffsetRect(guiRes.rects[17], temp_pos), temp[i].name, CommonText.str14middleStyles[2]);
                    if (GUI.Button(OffsetRect(guiRes.rects[151], temp_pos), string.Empty, CommonStyle.rectEmptyButtonStyle))
                    {
                        // A button press counts only when the slider reports IsClick.
                        if (our_team_slider.IsClick)
                        {
                            // The selection is stored before GUIEvent(6), which builds the player
                            // menu from it and then clears it.
                            is_selected_enemy = false;
                            selected_player = temp[i];
                            GUIEvent(6);
                        }
                    }
                }
                else if(temp.Count == i)
                {
                    if (guildActivity.battle_state == 0 && guildActivity.self_team_id == -1)
                    {
                        if (GUI.Button(OffsetRect(guiRes.rects[151], temp_pos), string.Empty, CommonStyle.addButtonStyle2))
                        {
                            if (our_team_slider.IsClick)
                            {
                                selected_team_id = key;
                                GUIEvent(5);
                            }
                        }
                    }
                }
               
                
            }

            // Team labels appear only when there is more than one team; the label is key + 1, so
            // key 0 shows "1队".
            if (guildActivity.our_teams.Keys.Count > 1)
            {
                //绘制team_id
                Rect group_id = new Rect(guiRes.rects[207]);
                group_id.height = (guildActivity.max_player / 3) * guiRes.rects[33].height;
                GUI.DrawTexture(OffsetRect(group_id, pos), guiRes.images[78]);
                GUI.Label(OffsetRect(group_id, pos), string.Format("{0}队", key + 1), CommonText.str18middleStyles[14]);
            }
            
            // Each following team block starts one lineHeight lower.
            pos.y += lineHeight;


        }

        //绘制滑动条
        our_team_slider.DrawSlideBar(new Rect(guiRes.rects[21].width - 10 * Utils.scaleX, 0, 10 * Utils.scaleX, guiRes.rects[21].height), null);
        GUI.EndGroup();
        // MaxLength is set after drawing, so it takes effect on the next frame. Example: 2 teams
        // with lineHeight 150 give 300.
        our_team_slider.MaxLength = guildActivity.our_teams.Keys.Count * lineHeight;
  




        //敌方部队
        GUI.DrawTexture(guiRes.rects[178], guiRes.images[174]);
        string serverName = string.Empty;
        // The enemy server name is appended in yellow brackets only when it is non-empty.
        if (guildActivity.enemy_serverName != null && guildActivity.enemy_serverName.Length > 0)
        {
            serverName = ViewBlock.ColorText(string.Format("[{0}]", guildActivity.enemy_serverName), Color.yellow);
        }
        GUI.Label(guiRes.rects[92], guildActivity.enemy_guildName +serverName, CommonText.str18leftStyles[2]);
        // Without enemy teams, placeholder textures are drawn instead of the grid.
        if (guildActivity.enemy_teams.Count > 0)
        {
            GUI.BeginGroup(guiRes.rects[24]);

            pos = new Vector2(-guiRes.rects[24].x, em_team_slider.CurrSlidePos - guiRes.rects[24].y);


            
            
            foreach(int key in guildActivity.enemy_teams.Keys)
            {
                List<GuildWarPlayer> temp = guildActivity.enemy_teams[key];
                for (int i =0;i<guildActivity.max_player;i++)
                {
                    int row = i / 3;
                    int col = i % 3;
                    // Same layout as our grid, but with enemy rects; the block step still uses
                    // lineHeight computed from rects[33].
                    Vector2 temp_pos = new Vector2(col * (guiRes.rects[4].width + guiRes.rects[94].width), row*guiRes.rects[93].height)+pos;
                    if (col == 0)
                    {
                        GUI.DrawTexture(OffsetRect(guiRes.rects[93], temp_pos), guiRes.images[181]);
                    }
                    GUI.DrawTexture(OffsetRect(guiRes.rects[94], temp_pos), guiRes.images[59]);
                    GUI.DrawTexture(OffsetRect(guiRes.rects[97], temp_pos), guiRes.images[78]);
                    if (temp.Count > i)
                    {
                        if(temp[i].Icon)
                        GUI.DrawTexture(OffsetRect(guiRes.rects[95], temp_pos), temp[i].Icon);

                        // Enemy grids never show a join button; only teams below
                        // enemy_fighting_team are dimmed.
                        if (key < guildActivity.enemy_fighting_team)
                        {
                            //禁用队伍
                            GUI.DrawTexture(OffsetRect(guiRes.rects[95], temp_pos), FadeInOut.fadeOutTexture);
                        }


                        GUI.Label(OffsetRect(guiRes.rects[98], temp_pos), temp[i].name, CommonText.str14middleStyles[2]);
                        if (GUI.Button(OffsetRect(guiRes.rects[95], temp_pos), string.Empty, CommonStyle.rectEmptyButtonStyle))
                        {
                            if (em_team_slider.IsClick)
                            {
                                // Marking the target as an enemy lets GeneratePlayerMenu drop the
                                // kick entry and refuse enemies from another server.
                                is_selected_enemy = true;
                                selected_player = temp[i];
                                GUIEvent(6);
                            }
                        }
                    }
                    
                }
                if (guildActivity.enemy_teams.Keys.Count > 1)
                {
                    //绘制team_id
                    Rect group_id = new Rect(guiRes.rects[220]);
                    group_id.height = (guildActivity.max_player / 3) * guiRes.rects[33].height;
                    GUI.DrawTexture(OffsetRect(group_id, pos), guiRes.images[78]);
                    GUI.Label(OffsetRect(group_id, pos), string.Format("{0}队", key + 1), CommonText.str18middleStyles[14]);
                }
                pos.y += lineHeight;


            }

            em_team_slider.DrawSlideBar(new Rect(guiRes.rects[24].width - 10 * Utils.scaleX, 0, 10 * Utils.scaleX, guiRes.rects[24].height), null);
            GUI.EndGroup();
            em_team_slider.MaxLength = guildActivity.enemy_teams.Keys.Count * lineHeight;
        }
        else
        {
            //尚未获取对方信息
            GUI.DrawTexture(guiRes.rects[238], guiRes.images[8]);
            GUI.DrawTexture(guiRes.rects[25], guiRes.images[25]);
        }
		
		//底图
		GUI.DrawTexture(guiRes.rects[188], guiRes.images[188]);
        GUI.DrawTexture(guiRes.rects[189], guiRes.images[189]);
		GUI.DrawTexture(guiRes.rects[190], guiRes.images[190]);
        GUI.DrawTexture(guiRes.rects[191], guiRes.images[191]);
		GUI.DrawTexture(guiRes.rects[193], guiRes.images[193]);
		
		
        GUI.DrawTexture(guiRes.rects[195], guiRes.images[195]);



		//退出队伍
        if (guildActivity.self_team_id > -1&&guildActivity.battle_state==0)
        {
            if (GUI.Button(guiRes.rects[182], "离开队伍", CommonStyle.buttonStyle2))
			{
				GUIEvent(3);
			}
        }
        else
        {
            GUI.Button(guiRes.rects[182], "离开队伍", CommonStyle.buttonGrayStyle2);
        }

        
        //收起/展开
		if(GUI.Button(guiRes.rects[186],string.Empty,ChatSystemGUI.hideButtonStyle))
		{
            GUIEvent(2);
		}

        // The frame element is drawn after the content so that it sits on top.
        Graphics.DrawUIGBElement(0, guiData.width, guiData.height);
		
        //关闭按钮
        if (GUI.Button(guiRes.rects[13], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
        }

        //遮罩
       
        if (guiData != null && (!guiData.isFocus) && Control.guiManager.maskFlag)
        {
            FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height), -1);
        }


    }

    /// <summary>
    /// Fixed at -1; DrawHintBox below likewise does nothing.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
        return;
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    public void GUIEvent(int eventType)
    {
        // The status type is recorded before the focus and input checks, so it changes even when
        // the event is ignored.
        Control.guiManager.currentGUIStatusType = eventType;

        // Events are ignored unless this window has focus and the input manager's state allows it.
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        if (eventType == 0)
        {
            // Closing while in a team in state 0 asks for confirmation and, through
            // LeaveTeamEvent, leaves the team. In state 1 it is refused. In any other case it
            // closes. Event 0 returns before the selection reset.
            if (guildActivity.battle_state == 0 && guildActivity.self_team_id > -1)
            {
                Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText("您当前正在备战队伍中,关闭界面将离开队伍,您确认离开?", CommonText.textColors[0]), "警告", "确定", "取消", new LeaveTeamEvent(guildActivity.id)));
            }
            else if (guildActivity.battle_state == 1 && guildActivity.self_team_id > -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前正在战斗队伍中,战斗已在开始中,不能离开战斗!", false));
            }
            else
            {
                Control.guiManager.CloseGUI(guiData.id);
            }
            return;
        }
        if (eventType == 2)
        {
            ChatSystemGUI.ShowMainWindow = true;
        }
        else if (eventType == 3)
        {
            GuildManager.LeaveGuildTeam(true, guildActivity.id, null);
        }
        else if (eventType == 4)
        {
            GuildManager.EnterBattle(true, guildActivity.id, null);
        }
        else if (eventType == 5)
        {
            // With no selection this sends -1.
            GuildManager.JoinGuildTeam(true, guildActivity.id, (short) selected_team_id, null);
        }
        else if (eventType == 6)
        {
            GeneratePlayerMenu(selected_player);
        }

       
        // The selection is cleared after events 2 to 6 so that a stale target is not reused by a
        // later click.
        is_selected_enemy = false;
        selected_player = null;
        selected_team_id = -1;


    }


    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    private Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
    }

    /// <summary>
    /// Set in DrawWindow just before GUIEvent(6) and read by GeneratePlayerMenu.
    /// </summary>
    bool is_selected_enemy = false;
    GuildWarPlayer selected_player = null;

    private void GeneratePlayerMenu(GuildWarPlayer player)
    {
        // No menu for a missing player, for the current player, for a missing activity or activity
        // id 0, or for an enemy while enemy_serverID is positive.
        if (player == null || player.id == PlayerManager.player.id || guildActivity==null || guildActivity.id==0 || (guildActivity.enemy_serverID>0 && this.is_selected_enemy))
        {
            return;
        }

        GameMenuItem.targetID = player.id;
        GameMenuItem.guild_activity_id = this.guildActivity.id;

        List<int> cmds = new List<int>();
        List<string> strings = new List<string>();

        // Commands and labels are kept in two parallel lists in the same order; 121 (kick) is
        // added only for guild managers and only for our own teams.
        cmds.Add(104);
        strings.Add("查    看");
        if(GuildManager.IsManager && !is_selected_enemy)
        {
            cmds.Add(121);
            strings.Add("踢出队伍");
        }
       
        cmds.Add(0);
        strings.Add("取    消");

        // Input.mousePosition counts y from the bottom of the screen, so it is flipped to place
        // the menu in GUI coordinates.
        Control.guiManager.OpenGUI(new PlayerMenuGUI((int)Input.mousePosition.x, (int)(Screen.height - Input.mousePosition.y), player.id, player.name, strings.ToArray(), cmds.ToArray()));

    }
}
