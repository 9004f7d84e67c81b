/*
 * Shows the cross-server battle setup window with Unity's immediate-mode GUI: it renders the
 * player's team, the opposing team, the match or invitation-room controls, and a four-tab panel of
 * reports, ranking, rewards and rules. Nearly all displayed state is read each frame from the
 * static CSBattleManager, so the window keeps little of its own besides the selected tab, the four
 * scroll sliders and the last clicked player or room. Every button press is turned into an integer
 * code and sent through GUIEvent, which calls a manager request or opens another dialog. The
 * expected order is constructor, Init, Open, then Draw and Action every frame, and finally Close,
 * which frees textures and nulls guiData so that Draw stops rendering.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSBattleConfigGUI : IGUI
{
    private GuiData guiData;
    private GUIResource guiRes;
    private GUIStyle personal_mode_btn;
    private GUIStyle team_mode_btn;
    /// <summary>
    /// Tab captions in the order the Toolbar shows them; the index chosen there becomes select_tab,
    /// which drives Action, the lazy data requests and the panel switch in DrawWindow.
    /// </summary>
    private static string[] tab_tips = new string[]{"战报","排行","奖励","规则"};
    /// <summary>
    /// Labels for the teammate popup menu, kept parallel with menu_item by index; GUIEvent copies
    /// both before removing entries, so these arrays are never changed.
    /// </summary>
    private string[] menu_str = {"查看玩家","发送消息","踢出队伍","取    消"};
    /// <summary>
    /// Command ids matching menu_str entry by entry; the last entry pairs the cancel label with 0.
    /// </summary>
    private int[] menu_item = {104,102,123,0};
    private int select_tab = 0;
    private Slide battle_report_slider;
    private Slide battle_invitation_slider;
    private Slide battle_rank_slider;
    private Slide battle_award_slider;
    /// <summary>
    /// Room id taken from an invitation row just before event 3 fires; GUIEvent resets it to -1
    /// once the join request has been sent.
    /// </summary>
    private int select_room_id = -1;
    /// <summary>
    /// Id of the teammate whose icon was last clicked, used by the popup menu (event 13) and the
    /// kick request (event 14); -1 means nobody is selected.
    /// </summary>
    private int selected_player_id = -1;
    private string selected_player_name = string.Empty;
    private CSBattleActivity cs_battle_activity;
    /// <summary>
    /// Screen x of the icon slot that was clicked last, passed to the contact picker so that it
    /// opens beside that slot.
    /// </summary>
    private int new_gui_x = 0;
    /// <summary>
    /// Stores the activity, and asks the manager to create a team only when the mode's integer
    /// value is not -1; with the default argument the mode is passed as CSBattleMode.None.
    /// </summary>
    public CSBattleConfigGUI(CSBattleActivity activity,CSBattleMode create_team = CSBattleMode.None){
        this.cs_battle_activity = activity;
        if((int)create_team != -1){
            CSBattleManager.CreateTeam(true,(byte)create_team,null);
        }
    }
    /// <summary>
    /// Must run before Open, Draw, Action or SetFoucs, because it creates guiData, the layout
    /// resource and the four sliders that those methods use without null checks.
    /// </summary>
    public void Init(){
        this.guiRes = new GUIResource("CSBattleConfigGUI");
        this.guiData = new GuiData();
		this.guiData.isShow = false;
		this.guiData.id = GUIDef.GUI_CSBattleConfigGUI;
        // The window origin comes from the layout resource; every slider rectangle below adds this
        // origin to a layout rect, so the sliders work in screen space while the drawing code
        // works in window space.
        this.guiData.x = (int)this.guiRes.ox;
        this.guiData.y = (int)this.guiRes.oy;
        this.guiData.width = this.guiRes.width;
        this.guiData.height = this.guiRes.height;
        // The two mode buttons use styles that swap between the up and down textures when pressed;
        // Close unloads these same textures.
        this.personal_mode_btn = new GUIStyle();
        this.personal_mode_btn.normal.background = Resources.Load("UI3/sys1_kuafu_geren_up",typeof(Texture2D)) as Texture2D;
        this.personal_mode_btn.active.background = Resources.Load("UI3/sys1_kuafu_geren_down",typeof(Texture2D)) as Texture2D;
        this.team_mode_btn = new GUIStyle();
        this.team_mode_btn.normal.background = Resources.Load("UI3/sys1_kuafu_zudui_up",typeof(Texture2D)) as Texture2D;
        this.team_mode_btn.active.background = Resources.Load("UI3/sys1_kuafu_zudui_down",typeof(Texture2D)) as Texture2D;
        // Each slider covers the layout rect of its scroll area, and the same rect is used as the
        // GUI group in the matching Draw method, so the touch area and the clipped drawing area
        // line up.
        this.battle_report_slider = new Slide(new Rect(this.guiData.x + this.guiRes.rects[53].x,this.guiData.y + this.guiRes.rects[53].y,this.guiRes.rects[53].width,this.guiRes.rects[53].height),
        Control.inputManager,-1f,SlideType.UpDown,1000f);
        this.battle_invitation_slider = new Slide(new Rect(this.guiData.x + this.guiRes.rects[76].x,this.guiData.y + this.guiRes.rects[76].y,this.guiRes.rects[76].width,this.guiRes.rects[76].height),
        Control.inputManager,-1f,SlideType.UpDown,1000f);
        this.battle_rank_slider = new Slide(new Rect(this.guiData.x + this.guiRes.rects[49].x,this.guiData.y + this.guiRes.rects[49].y,this.guiRes.rects[49].width,this.guiRes.rects[49].height),
        Control.inputManager,-1f,SlideType.UpDown,1000f);
        this.battle_award_slider = new Slide(new Rect(this.guiData.x + this.guiRes.rects[66].x,this.guiData.y + this.guiRes.rects[66].y,this.guiRes.rects[66].width,this.guiRes.rects[66].height),
        Control.inputManager,-1f,SlideType.UpDown,1000f);
        // Loads the quality frame textures that DrawAward indexes by item quality; Close releases
        // them again with false.
        CommonTexture2.LoadPropsColorBGSquare(true);
    }
    public void Open(){
        // Requests battle reports for this activity's type as the window becomes visible, because
        // the reports tab is selected first.
        CSBattleManager.GetBattleReports(true,this.cs_battle_activity.type,null);
        this.guiData.isShow = true;
    }
    /// <summary>
    /// Frees the resources gathered while the window was open: reward icons, the players' resources
    /// and the four mode button textures. It then nulls guiData and guiRes, so Draw's null check
    /// stops any later frame from drawing.
    /// </summary>
    public void Close(){
        CommonTexture2.LoadPropsColorBGSquare(false);
        // The reward icons were loaded lazily in DrawAward by picture name, so they are freed here
        // by that same name for every item of every reward row.
        CSActivityRewards rewards = CSBattleManager.FreeMatchRewards;
        if(rewards != null){
            for(int i = 0;i < rewards.Count;i++){
                if(rewards[i].props != null){
                    for(int j = 0;j < rewards[i].props.Length;j++){
                        Resource.FreeIcon(rewards[i].props[j].strPictureName);
                    }
                }
            }
        }
        foreach(CSBattlePlayer player in CSBattleManager.PlayerTeam){
            player.Free();
        }
        foreach(CSBattlePlayer player2 in CSBattleManager.EnemyTeam){
            player2.Free();
        }
        if(this.team_mode_btn != null){
            // A Texture2D used as a condition is Unity's implicit existence check, so a texture
            // that failed to load is not passed to UnloadAsset.
            if(team_mode_btn.active.background){
                Resources.UnloadAsset(team_mode_btn.active.background);
            }
            if(team_mode_btn.normal.background){
                Resources.UnloadAsset(team_mode_btn.normal.background);
            }
        }
        if(this.personal_mode_btn != null){
            if(this.personal_mode_btn.active.background){
                Resources.UnloadAsset(personal_mode_btn.active.background);
            }
            if(this.personal_mode_btn.normal.background){
                Resources.UnloadAsset(personal_mode_btn.normal.background);
            }
        }
        // isShow is cleared before guiData is dropped; once guiData is null, GUIEvent and SetFoucs
        // would fail, so neither may be called after Close.
        this.guiData.isShow = false;
        this.guiData = null;
        this.guiRes.Free();
        this.guiRes = null;
    }
    /// <summary>
    /// Updates only the slider that belongs to the visible tab, so hidden lists do not react to
    /// input; the rules tab (3) has no slider, and the invitation slider is never updated here.
    /// </summary>
    public void Action(){
        switch(this.select_tab){
            case 0:
                battle_report_slider.Update();
                break;
            case 1:
                battle_rank_slider.Update();
                break;
            case 2:
                battle_award_slider.Update();
                break;
        }
    }
    public void Draw(){
        if(this.guiData != null && this.guiData.isShow){
            // GUI.enabled is saved, set to the focus flag so the controls go inactive while
            // another window holds focus, and restored afterwards so later GUI code is not
            // affected.
            bool oenable = GUI.enabled;
            GUI.enabled = this.guiData.isFocus;
            GUI.Window(this.guiData.id,new Rect(this.guiData.x,this.guiData.y,this.guiData.width,this.guiData.height),this.DrawWindow,string.Empty,GUIStyle.none);
            GUI.enabled = oenable;
            // Called every frame, which keeps this window above the other windows for as long as
            // it is shown.
            GUI.BringWindowToFront(this.guiData.id);
        }
    }
    /// <summary>
    /// Draws the whole window in window-local coordinates: the frame, then either the mode picker
    /// or the two team rows with the match controls, then the tab panel and the close or return
    /// button. Every control reports its action by calling GUIEvent with a code.
    /// </summary>
    private void DrawWindow(int id){
        Graphics.DrawUIGB(0);
        GUI.DrawTexture(this.guiRes.rects[31],this.guiRes.images[31]);
        GUI.DrawTexture(this.guiRes.rects[52],this.guiRes.images[52]);
        GUI.DrawTexture(this.guiRes.rects[51],this.guiRes.images[51]);
        GUI.DrawTexture(this.guiRes.rects[50],this.guiRes.images[50]);
        GUI.DrawTexture(this.guiRes.rects[33],this.guiRes.images[50]);
        GUI.DrawTexture(this.guiRes.rects[32],this.guiRes.images[32]);
        GUI.DrawTexture(this.guiRes.rects[29],this.guiRes.images[29]);
        GUI.DrawTexture(this.guiRes.rects[34],this.guiRes.images[34]);
        GUI.DrawTexture(this.guiRes.rects[35],this.guiRes.images[35]);
        GUI.DrawTexture(this.guiRes.rects[36],this.guiRes.images[36]);
        GUI.DrawTexture(this.guiRes.rects[37],this.guiRes.images[50]);
        GUI.DrawTexture(this.guiRes.rects[38],this.guiRes.images[38]);
        GUI.DrawTexture(this.guiRes.rects[39],this.guiRes.images[39]);
        GUI.DrawTexture(this.guiRes.rects[82],this.guiRes.images[82]);
        GUI.Label(this.guiRes.rects[83],"跨服竞技",CommonText.str18middleStyles[0]);
        // A team id of -1 means the player has no team yet, so only the personal and team mode
        // buttons (events 1 and 2) are offered instead of the team rows.
        if(CSBattleManager.PlayerTeamID == -1){
            GUI.DrawTexture(this.guiRes.rects[8],this.guiRes.images[8]);
            GUI.DrawTexture(this.guiRes.rects[9],this.guiRes.images[8]);
            if(GUI.Button(this.guiRes.rects[7],string.Empty,this.personal_mode_btn)){
                this.GUIEvent(1);
            }
            if(GUI.Button(this.guiRes.rects[6],string.Empty,this.team_mode_btn)){
                this.GUIEvent(2);
            }
        }
        else{
            // Team mode shows three slots per side and every other mode shows one. The row is
            // centred around the base slot rect: with a rect width of 100 and three slots, pos_x
            // starts at (100 - 300) / 2 = -100, giving offsets of -100, 0 and 100; with one slot
            // the offset is 0.
            int num = CSBattleManager.PlayerTeamMode == CSBattleMode.Team ? 3 : 1;
            float num_width = this.guiRes.rects[46].width * num;
            float pos_x = (this.guiRes.rects[46].width - num_width) * 0.5f;
            for(int i = 0;i < num;i++){//己方玩家
                GUI.DrawTexture(OffsetRect(this.guiRes.rects[19],pos_x,0),this.guiRes.images[19]);
                Rect icon_rect = OffsetRect(this.guiRes.rects[18],pos_x,0);
                // A slot with a player shows that player's icon, name, captain badge and level; an
                // empty slot shows an add button, and only the captain sees it.
                if(CSBattleManager.PlayerTeam.Count > i){
                    GUI.DrawTexture(OffsetRect(this.guiRes.rects[17],pos_x,0),this.guiRes.images[17]);
                    if(CSBattleManager.PlayerTeam[i].Icon){
                            GUI.DrawTexture(OffsetRect(this.guiRes.rects[18],pos_x,0),CSBattleManager.PlayerTeam[i].Icon);
                    }
                    GUI.Label(OffsetRect(this.guiRes.rects[20],pos_x,0),CSBattleManager.PlayerTeam[i].name,CommonText.str14middleStyles[2]);
                    if(CSBattleManager.PlayerTeam[i].is_captain){
                        GUI.DrawTexture(OffsetRect(this.guiRes.rects[15],pos_x,0),this.guiRes.images[15]);
                    }
                    GUI.Label(OffsetRect(this.guiRes.rects[84],pos_x,0),string.Format("Lv{0}",CSBattleManager.PlayerTeam[i].level),CommonText.str14middleStyles[2]);
                    // Only icons of other players are clickable; the click stores that player's
                    // id, name and slot x, then opens the player menu through event 13.
                    if(CSBattleManager.PlayerTeam[i].id != PlayerManager.player.id){
                        if(GUI.Button(icon_rect,string.Empty,GUIStyle.none)){
                            selected_player_id = CSBattleManager.PlayerTeam[i].id;
                            selected_player_name = CSBattleManager.PlayerTeam[i].name;
                            new_gui_x = (int)icon_rect.x;
                            this.GUIEvent(13);
                        }
                    }
                }
                else if(CSBattleManager.PlayerIsTeamCaptain){
                    // Makes the add button square by setting its width to the rect's height.
                    icon_rect.width = icon_rect.height;
                    // Inviting is blocked while matching, while in an invitation room or after the
                    // battle is confirmed, and a gray, non-clickable label is drawn instead of the
                    // button.
                    if(CSBattleManager.IsInMatching || CSBattleManager.CurrentInvitationRoomID != -1 || CSBattleManager.IsBattleConfirmed){
                        GUI.Label(icon_rect,string.Empty,CommonStyle.addButtonGrayStyle2);
                    }
                    else{
                        if(GUI.Button(icon_rect,string.Empty,CommonStyle.addButtonStyle2)){
                            new_gui_x = (int)icon_rect.x;
                            this.GUIEvent(11);
                        }
                    }
                }
                // Moves to the next slot by one slot width, which produces the -100, 0, 100
                // sequence shown above.
                pos_x += this.guiRes.rects[46].width;
            }
            // The enemy row repeats the same centring with its own base rect, but its slots are
            // display only: they have no buttons and no add slot.
            num_width = this.guiRes.rects[10].width * num;
            pos_x = (this.guiRes.rects[10].width - num_width) * 0.5f;
            for(int i = 0;i < num;i++){//敌方玩家
                GUI.DrawTexture(OffsetRect(this.guiRes.rects[11],pos_x,0),this.guiRes.images[17]);
                GUI.DrawTexture(OffsetRect(this.guiRes.rects[13],pos_x,0),this.guiRes.images[19]);
                if(CSBattleManager.EnemyTeam.Count > i){
                    if(CSBattleManager.EnemyTeam[i].Icon){
                            GUI.DrawTexture(OffsetRect(this.guiRes.rects[12],pos_x,0),CSBattleManager.EnemyTeam[i].Icon);
                    }
                    GUI.Label(OffsetRect(this.guiRes.rects[14],pos_x,0),CSBattleManager.EnemyTeam[i].name,CommonText.str14middleStyles[2]);
                    if(CSBattleManager.EnemyTeam[i].is_captain){
                        GUI.DrawTexture(OffsetRect(this.guiRes.rects[16],pos_x,0),this.guiRes.images[15]);
                    }
                    GUI.Label(OffsetRect(this.guiRes.rects[85],pos_x,0),string.Format("Lv{0}",CSBattleManager.EnemyTeam[i].level),CommonText.str14middleStyles[2]);
                }
                pos_x += this.guiRes.rects[10].width;
            }
            GUI.DrawTexture(this.guiRes.rects[26],this.guiRes.images[26]);
            // The left server label always shows the server the player is logged in to; the right
            // one is filled only when an enemy server id is known and the server list can resolve
            // it.
            GUI.Label(this.guiRes.rects[28],Control.messageHandler.GetServerList().GetCurLoginSever().name,CommonText.str14middleStyles[7]);
            GUI.DrawTexture(this.guiRes.rects[25],this.guiRes.images[26]);
            if(CSBattleManager.EnemyServerID != -1){
                ServerInfo info = Control.messageHandler.GetServerList().GetServerByID(CSBattleManager.EnemyServerID);
                if(info != null){
                    GUI.Label(this.guiRes.rects[27],info.name,CommonText.str14middleStyles[7]);
                }
            }
            // A current invitation room id of -1 means the player is on the automatic matching
            // path; any other value selects the room controls further down.
            if(CSBattleManager.CurrentInvitationRoomID == -1){
                if(CSBattleManager.IsInMatching){
                    // Elapsed matching time in seconds since the manager recorded the start time,
                    // truncated to whole seconds before formatting; for example 75.8 seconds is
                    // passed as 75.
                    float match_time = Time.time - CSBattleManager.StartMatchTime;
                    GUI.Label(this.guiRes.rects[2],string.Format("正在寻找对手...\n{0}\n\n",Utils.TimeFormate((int)match_time,false)),CommonText.str18middleStyles[0]);
                    // Only the captain can stop matching (event 9); other members see the same
                    // caption as a gray label.
                    if(CSBattleManager.PlayerIsTeamCaptain){
                        if(GUI.Button(this.guiRes.rects[3],"停止匹配",CommonStyle.buttonStyle2)){
                            this.GUIEvent(9);
                        }
                    }
                    else{
                        GUI.Label(this.guiRes.rects[3],"停止匹配",CommonStyle.buttonGrayStyle2);
                    }
                   
                }
                else if(CSBattleManager.IsBattleConfirmed){
                    GUI.DrawTexture(this.guiRes.rects[2],this.guiRes.images[2]);
                }
                else {
                    if(CSBattleManager.PlayerIsTeamCaptain){
                        if(GUI.Button(this.guiRes.rects[136],"跨服邀请",CommonStyle.buttonStyle2)){
                           this.GUIEvent(6);
                        }
                        // The activity state must be 1 for automatic matching (event 8) to be
                        // available; in any other state a gray label is drawn.
                        if(cs_battle_activity.state == 1){
                            if(GUI.Button(this.guiRes.rects[3],"自动匹配",CommonStyle.buttonGreenStyle2)){
                                this.GUIEvent(8);
                            }
                        }
                        else{
                            GUI.Label(this.guiRes.rects[3],"自动匹配",CommonStyle.buttonGrayStyle2);
                            // An invisible button laid over the gray label, active only while the
                            // window has focus, opens a tip that the activity cannot be joined at
                            // this time.
                            if(this.guiData.isFocus){
                                if(GUI.Button(this.guiRes.rects[3],string.Empty,GUIStyle.none)){
                                    Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"当前时段无法参加,请留意公告"));
                                }
                            }
                        }
                    }
                }
            }
            else {
                if(CSBattleManager.IsBattleConfirmed){
                    GUI.DrawTexture(this.guiRes.rects[2],this.guiRes.images[2]);
                }
                else if(CSBattleManager.PlayerIsRoomMaster){//房主
                    if(CSBattleManager.EnemyTeam.Count > 0 && CSBattleManager.PlayerIsTeamCaptain){
                        if(GUI.Button(this.guiRes.rects[136],"开始战斗",CommonStyle.buttonGreenStyle2)){
                            this.GUIEvent(8);
                        }
                        if(GUI.Button(this.guiRes.rects[3],"踢出对手",CommonStyle.buttonStyle2)){
                           // The id is reset to -1 before the kick event, so KickPlayer receives
                           // -1 rather than a teammate's id when this button is used.
                           selected_player_id = -1;
                           this.GUIEvent(14);
                        }
                    }
                    else{
                        GUI.Label(this.guiRes.rects[2],string.Format("等待对手加入...\n\n"),CommonText.str18middleStyles[0]);
                        if(GUI.Button(this.guiRes.rects[3],"离开房间",CommonStyle.buttonStyle2)){
                            this.GUIEvent(7);
                        }
                    }
                }
                else{//客人
                    GUI.Label(this.guiRes.rects[136],string.Format("等待房主开战..."),CommonText.str18middleStyles[0]);
                    if(GUI.Button(this.guiRes.rects[3],"离开房间",CommonStyle.buttonStyle2)){
                        this.GUIEvent(7);
                    }
                }
            }
        }
        // Opens the main chat window through event 20.
        if(GUI.Button(this.guiRes.rects[149],string.Empty,ChatSystemGUI.hideButtonStyle)){
            this.GUIEvent(20);
        }
        // The Toolbar returns the clicked index every frame, but the change is accepted only while
        // the window has focus. When the tab changes, its data is requested: reports every time,
        // ranks only while the rank list is empty, rewards only while they are null, and the rule
        // only while it is null or empty.
        int tab = GUI.Toolbar(this.guiRes.rects[5],this.select_tab,tab_tips,CommonStyle.selectionGridStyle2);
        if(this.guiData.isFocus && this.select_tab != tab){
            this.select_tab = tab;
            switch(this.select_tab){
                case 0:
                    CSBattleManager.GetBattleReports(true,this.cs_battle_activity.type);
                    break;
                case 1:
                    if(CSBattleManager.CSBattleRankPlayers.Count < 1){
                        CSBattleManager.GetBattleRanks(true,1);
                    }
                    break;
                case 2:
                    if(CSBattleManager.FreeMatchRewards == null){
                        CSBattleManager.GetActivityRewards(true,0);
                    }
                    break;
                case 3:
                    if(this.cs_battle_activity.rule == null || this.cs_battle_activity.rule.Length < 1){
                        CSBattleManager.GetActivityRule(true,this.cs_battle_activity.type);
                    }
                    break;
            }
        }
        switch(this.select_tab){
            case 0:
                DrawBattleReport();
                break;
            case 1:
                DrawRank();
                break;
            case 2:
                DrawAward();
                break;
            case 3:
                DrawRule();
                break;
            default:
                break;
        }
        // Without a team the corner button closes the window (event 0); in a team it becomes a
        // return button that leaves the team (event 10); while matching or after confirmation
        // neither button is drawn, so the player cannot leave at those points.
        if(CSBattleManager.PlayerTeamID == -1){
            if(GUI.Button(this.guiRes.rects[30],string.Empty,CommonStyle.closeButtonStyle2)){
                    this.GUIEvent(0);
            }
        }
        else if(!CSBattleManager.IsInMatching && !CSBattleManager.IsBattleConfirmed){
                if(GUI.Button(this.guiRes.rects[30],string.Empty,CommonStyle.returnButtonStyle2)){
                    this.GUIEvent(10);
                }
        }
        // While another window has focus and the GUI manager's mask flag is set, a full-screen
        // dimming overlay is drawn over this window.
        if(this.guiData != null && !this.guiData.isFocus && Control.guiManager.maskFlag){
            FadeInOut.DrawAlpha(new Rect(0,0,Screen.width,Screen.height));
        }
    }
    /// <summary>
    /// Lists the reports as a vertical scroll inside a clipped group. Each entry's height is
    /// measured from its text and the total height is written back to the slider's MaxLength, so
    /// the slider always knows how far it can scroll.
    /// </summary>
    private void DrawBattleReport(){
        if(CSBattleManager.CSBattleReports.Count > 0){
            // Inside BeginGroup, coordinates are relative to the group. Subtracting the group's x
            // converts the layout rects to local space, and subtracting the entry rect's y makes
            // the first entry land at y = CurrSlidePos. If CurrSlidePos is -40, the first report
            // starts 40 pixels above the visible top edge.
            Vector2 pos = new Vector2(-guiRes.rects[53].x,battle_report_slider.CurrSlidePos - guiRes.rects[44].y);
            // MaxLength is rebuilt from zero on every draw, so it follows the current number and
            // size of the reports.
            battle_report_slider.MaxLength = 0;
            GUI.BeginGroup(guiRes.rects[53]);
            for(int i = 0;i < CSBattleManager.CSBattleReports.Count;i++){
                Rect text_rect = new Rect(guiRes.rects[44]);
                // The height needed for the wrapped text at the rect's width, plus 8 scaled pixels
                // of spacing, is used both to place the next entry and to extend MaxLength.
                text_rect.height = CommonText.str18leftStyles[2].CalcHeight(new GUIContent(CSBattleManager.CSBattleReports[i].report_content),guiRes.rects[44].width) + Utils.scaleY * 8;
                GUI.Label(OffsetRect(text_rect,pos),CSBattleManager.CSBattleReports[i].report_content,CommonText.str18leftStyles[2]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[74],pos),guiRes.images[74]);
                pos.y += text_rect.height;
                battle_report_slider.MaxLength += text_rect.height;
            }
            GUI.EndGroup();
        }
        else{
            GUI.Label(guiRes.rects[53],"暂无战报数据!",CommonText.str22middleStyles[2]);
        }
    }
    /// <summary>
    /// Same scrolling pattern as the report list, but with fixed-height rows. Joining a room
    /// requires focus and a room team mode equal to the player's own: a mismatch opens an error
    /// tip, and a match stores the room id and fires event 3.
    /// </summary>
    private void DrawInvitationRooms(){
        if(CSBattleManager.CSBattleInvitationRooms.Count > 0){
            Vector2 pos = new Vector2(-guiRes.rects[76].x,battle_invitation_slider.CurrSlidePos - guiRes.rects[76].y);
            battle_invitation_slider.MaxLength = 0;
            GUI.BeginGroup(guiRes.rects[76]);
            for(int i = 0;i < CSBattleManager.CSBattleInvitationRooms.Count;i++){
                GUI.Label(OffsetRect(guiRes.rects[79],pos),CSBattleManager.CSBattleInvitationRooms[i].invitation_content,CommonText.str18leftStyles[2]);
                if(GUI.Button(OffsetRect(guiRes.rects[78],pos),"进入邀战",CommonStyle.buttonGreenStyle2)){
                    if(guiData.isFocus){
                        if(CSBattleManager.CSBattleInvitationRooms[i].team_mode != CSBattleManager.PlayerTeamMode){
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"战斗模式不一致!",Color.red));
                        }
                        else{
                            select_room_id = CSBattleManager.CSBattleInvitationRooms[i].room_id;
                            this.GUIEvent(3);
                        }
                    }
                }
                pos.y += guiRes.rects[77].height;
                battle_invitation_slider.MaxLength += guiRes.rects[77].height;
            }
            GUI.EndGroup();
        }
        else{
            GUI.Label(guiRes.rects[76],"暂无邀战数据!",CommonText.str22middleStyles[2]);
        }
    }
    /// <summary>
    /// Draws the column headers outside the scroll group at their absolute layout rects, then draws
    /// each row inside the group by shifting the same column rects, so the rows stay aligned under
    /// the headers. The row number (i + 1) is the rank shown.
    /// </summary>
    private void DrawRank(){
        GUI.DrawTexture(guiRes.rects[24],guiRes.images[50]);
        GUI.DrawTexture(guiRes.rects[40],guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[42],guiRes.images[19]);
        GUI.DrawTexture(guiRes.rects[45],guiRes.images[19]);
        GUI.DrawTexture(guiRes.rects[47],guiRes.images[19]);
        GUI.DrawTexture(guiRes.rects[48],guiRes.images[19]);
        GUI.Label(guiRes.rects[75],"排名",CommonText.str18middleStyles[14]);
        GUI.Label(guiRes.rects[21],"服务器",CommonText.str18middleStyles[14]);
        GUI.Label(guiRes.rects[23],"角色名",CommonText.str18middleStyles[14]);
        GUI.Label(guiRes.rects[22],"积分",CommonText.str18middleStyles[14]);
        // The row rect's y is subtracted so that the first row sits at its column rect's y plus
        // CurrSlidePos; each following row moves down by one row height.
        Vector2 pos = new Vector2(-guiRes.rects[49].x,battle_rank_slider.CurrSlidePos - guiRes.rects[73].y);
        battle_rank_slider.MaxLength = 0;
        GUI.BeginGroup(guiRes.rects[49]);
        for(int i = 0;i < CSBattleManager.CSBattleRankPlayers.Count;i++){
            GUI.Label(OffsetRect(guiRes.rects[75],pos),(i + 1).ToString(),CommonText.str18middleStyles[2]);
            GUI.Label(OffsetRect(guiRes.rects[21],pos),CSBattleManager.CSBattleRankPlayers[i].server_name,CommonText.str18middleStyles[2]);
            GUI.Label(OffsetRect(guiRes.rects[23],pos),CSBattleManager.CSBattleRankPlayers[i].name,CommonText.str18middleStyles[2]);
            GUI.Label(OffsetRect(guiRes.rects[22],pos),CSBattleManager.CSBattleRankPlayers[i].score.ToString(),CommonText.str18middleStyles[2]);
            pos.y += guiRes.rects[73].height;
            battle_rank_slider.MaxLength += guiRes.rects[73].height;
        }
        GUI.EndGroup();

        // A slide position of exactly 0 is treated as being at the top: the button then offers the
        // bottom entries and scrolls to the bottom (event 4); at any other position it offers the
        // top entries and scrolls back (event 5).
        if(battle_rank_slider.CurrSlidePos == 0){
            if(GUI.Button(guiRes.rects[54],"排行榜后五名",CommonStyle.buttonStyle2)){
               this.GUIEvent(4);
            }
        }
        else{
            if(GUI.Button(guiRes.rects[54],"排行榜前五名",CommonStyle.buttonStyle2)){
               this.GUIEvent(5);
            }
        }
        // A rank above 0 counts as ranked. A rank of -1 is shown as "--", so an unranked player
        // sees the not-ranked message and no number.
        string rank_result = CSBattleManager.PlayerRank > 0 ? "*恭喜您已上榜\n" : "*您尚未上榜\n";
        rank_result += string.Format("\n\n*排名: {0}\n",CSBattleManager.PlayerRank != -1 ? CSBattleManager.PlayerRank.ToString() : "--");
        rank_result += string.Format("\n\n*积分: {0}\n",CSBattleManager.PlayerScore);
        GUI.Label(guiRes.rects[55],rank_result,CommonText.str18upperleftStyles[2]);
    }
    /// <summary>
    /// Draws one row per reward bracket: the rank range, up to three item icons and an honor title,
    /// then the reward description below the list. Item icons are loaded on first use and freed
    /// again in Close.
    /// </summary>
    private void DrawAward(){
        GUI.DrawTexture(guiRes.rects[64],guiRes.images[50]);
        GUI.DrawTexture(guiRes.rects[65],guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[56],guiRes.images[19]);
        GUI.DrawTexture(guiRes.rects[58],guiRes.images[19]);
        GUI.DrawTexture(guiRes.rects[59],guiRes.images[19]);
        GUI.Label(guiRes.rects[60],"排名",CommonText.str18middleStyles[14]);
        GUI.Label(guiRes.rects[61],"周榜奖励",CommonText.str18middleStyles[14]);
        GUI.Label(guiRes.rects[62],"每日称号",CommonText.str18middleStyles[14]);
        // The same group-local offset as the other lists; here the first row's y is taken relative
        // to the group rect itself.
        Vector2 pos = new Vector2(-guiRes.rects[66].x,battle_award_slider.CurrSlidePos - guiRes.rects[66].y);
        battle_award_slider.MaxLength = 0;
        if(CSBattleManager.FreeMatchRewards != null && CSBattleManager.FreeMatchRewards.Count > 0){
            GUI.BeginGroup(guiRes.rects[66]);
            for(int i = 0;i < CSBattleManager.FreeMatchRewards.Count;i++){
                CSActivityRewards.RewardData data = CSBattleManager.FreeMatchRewards[i];
                GUI.DrawTexture(OffsetRect(guiRes.rects[80],pos),guiRes.images[50]);
                // The upper bound is exclusive, so one is subtracted for display: min 1 and max 2
                // show "1", while min 4 and max 11 show "4-10".
                int lowr_rank = data.min_rank;
                int upper_rank = data.max_rank - 1;
                string rank_title = lowr_rank == upper_rank ? lowr_rank.ToString() : string.Format("{0}-{1}",lowr_rank,upper_rank);
                GUI.Label(OffsetRect(guiRes.rects[67],pos),rank_title,CommonText.str18middleStyles[2]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[68],pos),guiRes.images[68]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[69],pos),guiRes.images[68]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[70],pos),guiRes.images[68]);
                // Only the first three items of a bracket are drawn, in three fixed slots; any
                // further items in the array are not shown.
                if(data.props != null){
                    if(data.props.Length > 0){
                        // When the icon is not loaded yet, this frame starts the load and skips
                        // drawing the icon, and later frames draw it; the quality frame and the
                        // stack count are drawn in both cases.
                        if(!data.props[0].texPicture){
                            data.props[0].texPicture = Resource.GetIcon(data.props[0].strPictureName,1,1,false);
                        }
                        else{
                            GUI.DrawTexture(OffsetRect(guiRes.rects[68],pos),data.props[0].texPicture);
                        }
                        // The quality value is used directly as an index into the frame textures
                        // loaded in Init, so it must be within that array's range.
                        GUI.DrawTexture(OffsetRect(guiRes.rects[68],pos),CommonTexture2.PropsColorBGSquare[data.props[0].iQuality]);
                        // Darkens the bottom quarter of the slot behind the stack count: for an
                        // 80-pixel slot the strip starts 60 pixels down and is 20 pixels tall,
                        // drawn at 0.7 alpha.
                        Rect cutoff_rect = new Rect(guiRes.rects[68]);
                        cutoff_rect.y = cutoff_rect.y + cutoff_rect.height * 0.75f;
                        cutoff_rect.height = cutoff_rect.height * 0.25f; 
                        Color oldColor = GUI.color;
                        GUI.color = new Color(1,1,1,0.7f);
                        GUI.DrawTexture(OffsetRect(cutoff_rect,pos),FadeInOut.fadeOutTexture);
                        // GUI.color is global to all later GUI calls, so it is restored straight
                        // away to keep the count label and the following rows from being tinted.
                        GUI.color = oldColor;
                        GUI.Label(OffsetRect(guiRes.rects[68],pos),data.props[0].iCurStack.ToString(),CommonText.str14lowerrightStyles[2]);
                        if(guiData.isFocus){
                            if(GUI.Button(OffsetRect(guiRes.rects[68],pos),string.Empty,GUIStyle.none)){
                               // Item details open only when the button fires while focused and
                               // the award slider also reports IsClick.
                               if(this.battle_award_slider.IsClick){
                                    Control.guiManager.OpenGUI(new PropsInfoGUI(data.props[0].iPropsId));
                               }
                            }
                        }
                    }
                    // The second and third slots repeat the first slot's steps with their own
                    // layout rects and item indexes.
                    if(data.props.Length > 1){
                        if(!data.props[1].texPicture){
                            data.props[1].texPicture = Resource.GetIcon(data.props[1].strPictureName,1,1,false);
                        }
                        else{
                            GUI.DrawTexture(OffsetRect(guiRes.rects[69],pos),data.props[1].texPicture);
                        }
                        GUI.DrawTexture(OffsetRect(guiRes.rects[69],pos),CommonTexture2.PropsColorBGSquare[data.props[1].iQuality]);
                        Rect cutoff_rect = new Rect(guiRes.rects[69]);
                        cutoff_rect.y = cutoff_rect.y + cutoff_rect.height * 0.75f;
                        cutoff_rect.height = cutoff_rect.height * 0.25f; 
                        Color oldColor = GUI.color;
                        GUI.color = new Color(1,1,1,0.7f);
                        GUI.DrawTexture(OffsetRect(cutoff_rect,pos),FadeInOut.fadeOutTexture);
                        GUI.color = oldColor;
                        GUI.Label(OffsetRect(guiRes.rects[69],pos),data.props[1].iCurStack.ToString(),CommonText.str14lowerrightStyles[2]);
                        if(guiData.isFocus){
                            if(GUI.Button(OffsetRect(guiRes.rects[69],pos),string.Empty,GUIStyle.none)){
                                if(this.battle_award_slider.IsClick){
                                    Control.guiManager.OpenGUI(new PropsInfoGUI(data.props[1].iPropsId));
                                }
                            }
                        }
                    }
                    if(data.props.Length > 2){
                        if(!data.props[2].texPicture){
                            data.props[2].texPicture = Resource.GetIcon(data.props[2].strPictureName,1,1,false);
                        }
                        else{
                            GUI.DrawTexture(OffsetRect(guiRes.rects[70],pos),data.props[2].texPicture);
                        }
                        GUI.DrawTexture(OffsetRect(guiRes.rects[70],pos),CommonTexture2.PropsColorBGSquare[data.props[2].iQuality]);
                        Rect cutoff_rect = new Rect(guiRes.rects[70]);
                        cutoff_rect.y = cutoff_rect.y + cutoff_rect.height * 0.75f;
                        cutoff_rect.height = cutoff_rect.height * 0.25f; 
                        Color oldColor = GUI.color;
                        GUI.color = new Color(1,1,1,0.7f);
                        GUI.DrawTexture(OffsetRect(cutoff_rect,pos),FadeInOut.fadeOutTexture);
                        GUI.color = oldColor;
                        GUI.Label(OffsetRect(guiRes.rects[70],pos),data.props[2].iCurStack.ToString(),CommonText.str14lowerrightStyles[2]);
                        if(guiData.isFocus){
                            if(GUI.Button(OffsetRect(guiRes.rects[70],pos),string.Empty,GUIStyle.none)){
                                if(this.battle_award_slider.IsClick){
                                    Control.guiManager.OpenGUI(new PropsInfoGUI(data.props[2].iPropsId));
                                }
                            }
                        }
                    }
                }
                if(data.honor != null){
                    GUI.Label(OffsetRect(guiRes.rects[71],pos),data.honor,CommonText.str18middleStyles[2]);
                }
                pos.y += guiRes.rects[63].height;
                battle_award_slider.MaxLength += guiRes.rects[63].height;
            }
            GUI.EndGroup();
        }
        // The description is drawn whenever rewards exist, even when the list has no rows.
        if(CSBattleManager.FreeMatchRewards != null){
            GUI.Label(guiRes.rects[72],CSBattleManager.FreeMatchRewards.reward_desc,CommonText.str18upperleftStyles[2]);
        }
    }
    /// <summary>
    /// Shows the rule text once it exists; the text is requested when the rules tab is selected and
    /// the rule is null or empty.
    /// </summary>
    private void DrawRule(){
        if(cs_battle_activity.rule != null){
            GUI.Label(guiRes.rects[81],cs_battle_activity.rule,CommonText.str18upperleftStyles[2]);
        }
    }
    /// <summary>
    /// Returns a copy of the rect moved by the given amounts; the size is kept and the original
    /// rect is not changed.
    /// </summary>
    private Rect OffsetRect(Rect rect,float x,float y){
        return new Rect(rect.x + x,rect.y + y,rect.width,rect.height);
    }
    private Rect OffsetRect(Rect rect,Vector2 pos){
        return new Rect(rect.x + pos.x,rect.y + pos.y,rect.width,rect.height);
    }
    /// <summary>
    /// Always returns -1.
    /// </summary>
    public int CurrentClickButton(){
        return -1;
    }
    public void DrawHintBox(Rect targetposition,bool showme,HintType type){}
    public GuiData GetGUIData(){
        return this.guiData;
    }
    /// <summary>
    /// Handles every action code produced by the drawing methods. The code is recorded on the GUI
    /// manager first, even when it is then ignored, and nothing else happens unless the window has
    /// focus and the input manager's state allows input. The codes are fixed by the calls in
    /// DrawWindow and the list methods, so a code must be changed in both places.
    /// </summary>
    public void GUIEvent(int eventType){
        Control.guiManager.currentGUIStatusType = eventType;
        if(!this.guiData.isFocus || !Control.inputManager.GetState()){
            return;
        }
        switch(eventType){
            case 0:
                Control.guiManager.CloseGUI(this);
                break;
            case 1://创建一个人模式邀战
                CSBattleManager.CreateTeam(true,(byte)CSBattleMode.Personal);
                break;
            case 2:
                CSBattleManager.CreateTeam(true,(byte)CSBattleMode.Team);
                break;
            // Joining a room needs a team first, so without one the player is told to choose a
            // battle mode.
            case 3:
                if(CSBattleManager.PlayerTeamID == -1){
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"请先选择战斗模式!",Color.red));
                }
                else{
                    CSBattleManager.JoinInvitationRoom(true,select_room_id);
                    select_room_id = -1;
                }
                break;
            case 4:
                battle_rank_slider.SlideToBottom();
                break;
            case 5:
                battle_rank_slider.SlideToTop();
                break;
            // Builds a colored confirmation text from the invitation cost count and the cost
            // type's name; the cost type's integer value is the index into the reward name table.
            // The room is created only by the event object if the player confirms.
            case 6:
                string desc = ViewBlock.ColorText("您确定花费",CommonText.textColors[0]) + ViewBlock.ColorText(CSBattleManager.CSBattleInvitaionCostCount.ToString(),CommonText.textColors[3]) +
                ViewBlock.ColorText(PackageManager.strEnumReward[(int)CSBattleManager.CSBattleInvitationCostType],CommonText.textColors[7]) + 
                ViewBlock.ColorText("创建邀战房间?",CommonText.textColors[0]) + 
                ViewBlock.ColorText("\n注意:战斗结果将不会产生积分收益",CommonText.textColors[4]);
                Control.guiManager.OpenGUI(new QuestionGUI(desc,new CreateBattleInvitationEvent()));              
                break;
            case 7://离开邀战房间
                Control.guiManager.OpenGUI(new QuestionGUI(string.Format("您确定离开邀战房间?"),new LeaveBattleInvitationEvent()));
                break;
            case 8://开始匹配
                CSBattleManager.StartMatch(true);
                break;
            case 9://取消匹配
                CSBattleManager.LeaveMatchingList(true);
                break;
            case 10://离开队伍
                // Leaving a team-mode team asks for confirmation and adds a warning for captains;
                // other modes leave at once. desc was declared in case 6 but belongs to the whole
                // switch block, so it is reused here after being assigned.
                if(CSBattleManager.PlayerTeamMode == CSBattleMode.Team){
                    desc = ViewBlock.ColorText("您确定离开队伍?",CommonText.textColors[0]) + (CSBattleManager.PlayerIsTeamCaptain ? ViewBlock.ColorText("\n注意:你当前是队长,离开将解散队伍!",CommonText.textColors[4]) : string.Empty);
                    Control.guiManager.OpenGUI(new QuestionGUI(desc,new LeaveCSBattleTeamEvent()));
                }
                else{
                    CSBattleManager.LeaveTeam(true);
                }
                break;
            case 11:
                // Opens the contact picker at the clicked slot's x; the choice is passed back to
                // OnSelectInvitee.
                Control.guiManager.OpenGUI(new MailContactGUI(new_gui_x,0,OnSelectInvitee));
                break;
            case 12:
                break;
            case 13:
                // Builds the popup menu from copies of the label and id arrays, removing the kick
                // entry when the player is not captain so that the two lists stay aligned by
                // index.
                if(selected_player_id != -1){
                    List<string> rltList = new List<string>(this.menu_str);
                        List<int> rlistItem = new List<int>(this.menu_item);
                        if(!GuildManager.IsManager){
                            rltList.Remove("邀请军团");
                            rlistItem.Remove(107);
                        }
                        if(!CSBattleManager.PlayerIsTeamCaptain){
                            rltList.Remove("踢出队伍");
                            rlistItem.Remove(123);
                        }
                        // Input.mousePosition has its origin at the bottom left, while GUI
                        // coordinates start at the top left, so y is flipped before the menu is
                        // placed at the cursor.
                        Vector3 pos = Input.mousePosition;
                        pos.y = Screen.height - pos.y;
                        Control.guiManager.OpenGUI(new PlayerMenuGUI((int)pos.x,(int)pos.y,selected_player_id,selected_player_name,rltList.ToArray(),rlistItem.ToArray()));
                }
                break;
            case 14://踢出队伍
                CSBattleManager.KickPlayer(true,selected_player_id,null);
                break;
            case 20:
                ChatSystemGUI.ShowMainWindow = true;
                break;
        }
    }
    /// <summary>
    /// Callback from the contact picker; only the chosen player's id is used to send the team
    /// invitation, and the other arguments are ignored.
    /// </summary>
    private void OnSelectInvitee(string strPlayerName, int iPlayerID, int iInviteNeedType, int iInviteNeedValue){
        CSBattleManager.InviteTeam(true,iPlayerID,null);
    }
    /// <summary>
    /// The chained assignment gives one value to the enable flag of all four sliders and to the
    /// window's focus flag, so the lists stop scrolling whenever the window loses focus.
    /// </summary>
    public void SetFoucs(bool ok){
        battle_report_slider.Enable = battle_invitation_slider.Enable = battle_rank_slider.Enable = battle_award_slider.Enable = guiData.isFocus = ok;
    }
}
