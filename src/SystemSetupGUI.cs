using System;
using UnityEngine;

/// <summary>
/// Player settings panel. Each toggle keeps a current value and a pre* copy; Config is written only
/// on the frame the two differ, not on every repaint.
/// </summary>
public class SystemSetupGUI : IGUI
{
    private GuiData gdata;

    private GUIResource guiRes;
    private GUIStyle btnStyle;
    private bool isMusic = false;
    private bool preMusic = false;
    private bool isSoundEffect = false;
    private bool preSoundEffect = false;
    private bool isVisualAngle = false;
    private bool preVisualAngle = false;
    private bool isShowNames = false;
    private bool preShowNames = false;
    private bool isShowPlayer = false;
    private bool preShowPlayer = false;
    private bool isShowRoundPlayer = false;
    private bool preShowRoundPlayer = false;
    public static string[] FIGHT_STR = { "允许切磋", "禁止切磋" };
    public static string[] TEAM_STR = { "允许组队", "禁止组队" };
    private string fightStr, teamStr;

    private Texture2D musicTextureUp, musicTextureDown;
    private Texture2D soundEffectTextureUp, soundEffectTextureDown;
    private Texture2D visualAngleTextureUp, visualAngleTextureDown;
    private Texture2D showNameTextureUp, showNameTextureDown;
    private Texture2D showPlayerTextureUp, showPlayerTextureDown;
    private Texture2D btnUp, btnDown;


    /// <summary>
    /// State is read from Config here, but gdata and the textures only exist after Init(), so Init
    /// must run before Draw, GUIEvent or SetFoucs.
    /// </summary>
    public SystemSetupGUI()
    {
        LoadConfig();
    }

    private void LoadConfig()
    {
        isMusic = preMusic = Config.GetIsMusic();
        isSoundEffect = preSoundEffect = Config.GetIsSoundEffect();
        isVisualAngle = preVisualAngle = Config.GetIsLockedVisualAngle();
        isShowNames = preShowNames = Config.GetIsShowNames();
        // The "all players" toggle holds IsHideOtherPlayerInScene directly, so a checked toggle
        // means other players are hidden. Its up/down art is drawn inverted at line 379 to match.
        isShowPlayer = preShowPlayer = Config.IsHideOtherPlayerInScene;
        // Inverted on both sides: the toggle means "show distant players", while Config stores
        // "show fewer roles". Line 404 writes the negation back.
        isShowRoundPlayer = preShowRoundPlayer = !Config.IsShowLessRoleInScene;

        fightStr = Config.IsEnableFight ? FIGHT_STR[0] : FIGHT_STR[1];
        teamStr = Config.IsEnableTeam ? TEAM_STR[0] : TEAM_STR[1];
    }

    #region IGUI 成员

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_SystemSetupGUI;
        // The layout comes from the named GUI resource. Window() indexes rects/images up to 49, so
        // the resource must supply at least 50 entries.
        guiRes = new GUIResource("SystemSetupGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        musicTextureUp = (Texture2D)Resources.Load("UI3/sys1_system_yinyue", typeof(Texture2D));
        musicTextureDown = (Texture2D)Resources.Load("UI3/sys1_system_yinyuedingzhi", typeof(Texture2D));
        soundEffectTextureUp = (Texture2D)Resources.Load("UI3/sys1_system_yinxiao", typeof(Texture2D));
        soundEffectTextureDown = (Texture2D)Resources.Load("UI3/sys1_system_yinxiaodingzhi", typeof(Texture2D));
        visualAngleTextureUp = (Texture2D)Resources.Load("UI3/sys1_system_shijiao", typeof(Texture2D));
        visualAngleTextureDown = (Texture2D)Resources.Load("UI3/sys1_system_shijiaodingzhi", typeof(Texture2D));
        showNameTextureUp = (Texture2D)Resources.Load("UI3/sys1_system_mingcheng", typeof(Texture2D));
        showNameTextureDown = (Texture2D)Resources.Load("UI3/sys1_system_mingchengdingzhi", typeof(Texture2D));
        showPlayerTextureUp = (Texture2D)Resources.Load("UI3/sys1_system_wanjia", typeof(Texture2D));
        showPlayerTextureDown = (Texture2D)Resources.Load("UI3/sys1_system_wanjiadingzhi", typeof(Texture2D));
        btnUp = (Texture2D)Resources.Load("UI3/sys1_shurukuang", typeof(Texture2D));
        btnDown = (Texture2D)Resources.Load("UI3/sys1_shurukuang_down", typeof(Texture2D));

        btnStyle = new GUIStyle();
        btnStyle.normal.background = btnUp;
        btnStyle.active.background = btnDown;
        btnStyle.normal.textColor = CommonText.textColors[2];
        btnStyle.active.textColor = CommonText.textColors[2];
        btnStyle.font = CommonFont.commonFont;
        btnStyle.fontSize = CommonFont.normalSize;
        btnStyle.alignment = TextAnchor.MiddleCenter;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        // Close drops gdata, which makes Draw a no-op. After Close the textures are unloaded, so
        // the panel needs Init again before it can be reused.
        gdata = null;
        btnStyle = null;

        if (guiRes != null) {
            guiRes.Free();
            guiRes = null;
        }

        Resources.UnloadAsset(musicTextureUp);
        musicTextureUp = null;
        Resources.UnloadAsset(musicTextureDown);
        musicTextureDown = null;
        Resources.UnloadAsset(soundEffectTextureUp);
        soundEffectTextureUp = null;
        Resources.UnloadAsset(soundEffectTextureDown);
        soundEffectTextureDown = null;
        Resources.UnloadAsset(visualAngleTextureUp);
        visualAngleTextureUp = null;
        Resources.UnloadAsset(visualAngleTextureDown);
        visualAngleTextureDown = null;
        Resources.UnloadAsset(showNameTextureUp);
        showNameTextureUp = null;
        Resources.UnloadAsset(showNameTextureDown);
        showNameTextureDown = null;
        Resources.UnloadAsset(showPlayerTextureUp);
        showPlayerTextureUp = null;
        Resources.UnloadAsset(showPlayerTextureDown);
        showPlayerTextureDown = null;
        Resources.UnloadAsset(btnUp);
        btnUp = null;
        Resources.UnloadAsset(btnDown);
        btnDown = null;
    }

    public void Action()
    {
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow) {
            // The window is centred on every draw from the current screen size, unlike
            // SystemInformationGUI, which computes its position once.
            GUI.Window(gdata.id, new Rect((Screen.width - gdata.width) / 2, (Screen.height - gdata.height) / 2, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
            // Keeps this panel above other IMGUI windows while it is shown.
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void Window(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.Label(guiRes.rects[11], "系统设置", CommonText.str22middleStyles[0]);

        // Closing returns at once so that nothing else is drawn or handled after the GUI is closed
        // in the same frame.
        if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2)) {
            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
            GUIEvent(1);
            return;
        }
        //减少视野范围
        if (Config.GetFieldOfView() <= 30) {
            GUI.Button(guiRes.rects[23], string.Empty, CommonStyle.reduceButtonGrayStyle2);
        } else {
            if (GUI.Button(guiRes.rects[23], string.Empty, CommonStyle.reduceButtonStyle2)) {
                GUIEvent(12);
            }
        }
        //增加视野范围
        if (Config.GetFieldOfView() >= 45) {
            GUI.Button(guiRes.rects[17], string.Empty, CommonStyle.addButtonGrayStyle2);
        } else {
            if (GUI.Button(guiRes.rects[17], string.Empty, CommonStyle.addButtonStyle2)) {
                GUIEvent(13);
            }
        }
        GUI.Label(guiRes.rects[21], "视野范围", CommonText.str18middleStyles[2]);
        //音乐
        if (isMusic) {
            GUI.DrawTexture(guiRes.rects[4], btnUp);
            GUI.DrawTexture(guiRes.rects[26], musicTextureUp);
        } else {
            GUI.DrawTexture(guiRes.rects[4], btnDown);
            GUI.DrawTexture(guiRes.rects[26], musicTextureDown);
        }
        GUI.Label(guiRes.rects[18], "音乐", CommonText.str18rightStyles[2]);
        // The toggle is an invisible hit area over the textures drawn above it; the textures
        // reflect the value from before this frame's click.
        isMusic = GUI.Toggle(guiRes.rects[4], isMusic, string.Empty, GUIStyle.none);
        if (isMusic != preMusic) {
            preMusic = isMusic;
            Config.SetIsMusic(isMusic);
            // The audio manager reloads its volumes after Config changes, so the write must come
            // first.
            Control.audioManager.LoadSoundValue();
        }
        //音效
        if (isSoundEffect) {
            GUI.DrawTexture(guiRes.rects[5], btnUp);
            GUI.DrawTexture(guiRes.rects[25], soundEffectTextureUp);
        } else {
            GUI.DrawTexture(guiRes.rects[5], btnDown);
            GUI.DrawTexture(guiRes.rects[25], soundEffectTextureDown);
        }
        GUI.Label(guiRes.rects[19], "音效", CommonText.str18rightStyles[2]);
        isSoundEffect = GUI.Toggle(guiRes.rects[5], isSoundEffect, string.Empty, GUIStyle.none);
        if (isSoundEffect != preSoundEffect) {
            preSoundEffect = isSoundEffect;
            Config.SetIsSoundEffect(isSoundEffect);
            Control.audioManager.LoadSoundValue();
        }
        //视角
        if (!isVisualAngle) {
            GUI.DrawTexture(guiRes.rects[8], btnUp);
            GUI.DrawTexture(guiRes.rects[24], visualAngleTextureUp);
        } else {
            GUI.DrawTexture(guiRes.rects[8], btnDown);
            GUI.DrawTexture(guiRes.rects[24], visualAngleTextureDown);
        }
        GUI.Label(guiRes.rects[20], "视角", CommonText.str18rightStyles[2]);
        isVisualAngle = GUI.Toggle(guiRes.rects[8], isVisualAngle, string.Empty, GUIStyle.none);
        if (isVisualAngle != preVisualAngle) {
            preVisualAngle = isVisualAngle;
            Config.SetIsLockedVisualAngle(isVisualAngle);
            // Applies the new lock state to the camera after it has been stored.
            Config.setVisualAngle();
        }
        //玩家名称
        if (isShowNames) {
            GUI.DrawTexture(guiRes.rects[2], btnUp);
            GUI.DrawTexture(guiRes.rects[31], showNameTextureUp);
        } else {
            GUI.DrawTexture(guiRes.rects[2], btnDown);
            GUI.DrawTexture(guiRes.rects[31], showNameTextureDown);
        }
        GUI.Label(guiRes.rects[32], "名字", CommonText.str18rightStyles[2]);
        isShowNames = GUI.Toggle(guiRes.rects[2], isShowNames, string.Empty, GUIStyle.none);
        if (isShowNames != preShowNames) {
            preShowNames = isShowNames;
            Config.SetIsShowNames(isShowNames);
            // Only actors that are MilitaryState refresh their name display; other actor scripts
            // are skipped.
            if (Control.actorManager.allActorScript != null) {
                foreach (IMonoBehaviour imonoBehaviour in Control.actorManager.allActorScript.Values) {
                    if (imonoBehaviour is MilitaryState && imonoBehaviour != null) {
                        ((MilitaryState)(object)imonoBehaviour).ResetIsShowName();
                    }
                }
            }
        }
        //显示所有玩家
        if (!isShowPlayer) {
            GUI.DrawTexture(guiRes.rects[41], btnUp);
            GUI.DrawTexture(guiRes.rects[42], showPlayerTextureUp);
        } else {
            GUI.DrawTexture(guiRes.rects[41], btnDown);
            GUI.DrawTexture(guiRes.rects[42], showPlayerTextureDown);
        }
        GUI.Label(guiRes.rects[43], "所有玩家", CommonText.str18rightStyles[2]);
        isShowPlayer = GUI.Toggle(guiRes.rects[41], isShowPlayer, string.Empty, GUIStyle.none);
        if (isShowPlayer != preShowPlayer) {
            preShowPlayer = isShowPlayer;
            Config.IsHideOtherPlayerInScene = isShowPlayer;
        }
        //显示远处玩家
        if (isShowRoundPlayer) {
            GUI.DrawTexture(guiRes.rects[44], btnUp);
            GUI.DrawTexture(guiRes.rects[46], showPlayerTextureUp);
        } else {
            GUI.DrawTexture(guiRes.rects[44], btnDown);
            GUI.DrawTexture(guiRes.rects[46], showPlayerTextureDown);
        }
        GUI.Label(guiRes.rects[45], "远处玩家", CommonText.str18rightStyles[2]);
        isShowRoundPlayer = GUI.Toggle(guiRes.rects[44], isShowRoundPlayer, string.Empty, GUIStyle.none);
        if (isShowRoundPlayer != preShowRoundPlayer) {
            preShowRoundPlayer = isShowRoundPlayer;
            Config.IsShowLessRoleInScene = !isShowRoundPlayer;
        }

        // Actions that close or leave the panel return so that no further controls run after
        // CloseGUI.
        if (GUI.Button(guiRes.rects[3], "返回角色", btnStyle)) {
            GUIEvent(6);
            return;
        }
        if (GUI.Button(guiRes.rects[6], "脱离卡死", btnStyle)) {
            GUIEvent(4);
            return;
        }
        //切磋
        if (GUI.Button(guiRes.rects[28], fightStr, btnStyle)) {
            GUIEvent(10);
        }
        //组队
        if (GUI.Button(guiRes.rects[47], teamStr, btnStyle)) {
            GUIEvent(11);
        }
        if (GUI.Button(guiRes.rects[9], "联系客服", btnStyle)) {
            GUIEvent(3);
            return;
        }
        // The homepage button is active only on that pay channel; elsewhere it is drawn gray and
        // inert.
        if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA) {
            if (GUI.Button(guiRes.rects[49], "跳转主页", btnStyle)) {
                GUIEvent(7);
                return;
            }
        } else {
            GUI.Button(guiRes.rects[49], "跳转主页", CommonStyle.buttonGrayStyle2);
        }
        if (GUI.Button(guiRes.rects[27], "返回登录", btnStyle)) {
            GUIEvent(5);
            return;
        }
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public int CurrentClickButton()
    {
        return -1;
    }

    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        // The status type is recorded even without focus, but the sound and the action run only
        // when gdata.isFocus is true.
        if (!gdata.isFocus) {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        if (eventType == 1) {
            Control.guiManager.CloseGUI();
        } else if (eventType == 2) {
            Control.guiManager.CloseGUI();
            BindingAccountGUI gui = new BindingAccountGUI();
            Control.guiManager.OpenGUI(gui);
        } else if (eventType == 3) {
            Control.guiManager.CloseGUI();
            // On that channel support opens the "mm" URL through the device; other channels open
            // the in-game feedback panel.
            if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA) {
                DeviceInterface.CallURL("mm");
            } else {
                Control.guiManager.OpenGUI(new FeedbackGUI());
            }
        } else if (eventType == 4) {
            Control.guiManager.CloseGUI();
            Control.playerManager.HandleDivorceStuck(true, null);
        } else if (eventType == 5) {
            // Returning to login does not call CloseGUI here, unlike the other actions.
            Control.actorManager.QuitAccountFreeData();
        } else if (eventType == 6) {
            Control.guiManager.CloseGUI();
            Control.playerManager.RoleExitGame(true, null);
        } else if (eventType == 7) {
            Control.guiManager.CloseGUI();
            DeviceInterface.CallURL("home");
        } else if (eventType == 10) {
            Config.IsEnableFight = !Config.IsEnableFight;
            fightStr = Config.IsEnableFight ? FIGHT_STR[0] : FIGHT_STR[1];
        } else if (eventType == 11) {
            Config.IsEnableTeam = !Config.IsEnableTeam;
            teamStr = Config.IsEnableTeam ? TEAM_STR[0] : TEAM_STR[1];
        } else if (eventType == 12) {
            // No bound is checked here; the range 30–45 is held only by the gray buttons in
            // Window().
            Config.SaveFieldOfView(Config.GetFieldOfView() - 5);
        } else if (eventType == 13) {
            Config.SaveFieldOfView(Config.GetFieldOfView() + 5);
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    #endregion
}
