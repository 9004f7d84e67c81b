/*
 * Shows the system settings window opened from the login screen's settings, with toggles for
 * music, sound effects and view lock, field-of-view buttons, and buttons leading to the
 * forgot-password and change-password windows. The constructor reads the saved settings, Init
 * builds the window data and loads the textures, and Close releases them all. Draw centers the
 * window each frame, and Window renders it and handles input. Clicks go through GUIEvent, which
 * acts only while the window has focus. Each toggle keeps a current value and a last-saved value,
 * so Config is written only on the frame where the two differ.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 外部系统设置界面（点登录界面的设置时）
/// </summary>
public class OutSystemSetupGUI : IGUI
{
    /// <summary>
    /// Created in Init and set to null in Close; Draw checks it for null and GUIEvent and SetFoucs
    /// read it directly, so Init must run before those.
    /// </summary>
    GuiData gdata;//窗体数据
    GUIResource guiRes;//资源

    GUIStyle btnStyle;
    /// <summary>
    /// Each setting has a pair: the value the toggle shows now and the value last written to
    /// Config. Comparing the two in Window spots a user change.
    /// </summary>
    bool isMusic;//是否开启音乐
    bool preMusic;//上次的音乐状态
    bool isSoundEffect;//是否开启音效
    bool preSoundEffect;//上次的音效状态
    bool isVisualAngle;//是否锁定视角
    bool preVisualAngle;//上次的视角状态

    Texture2D musicTextureUp;//音乐的纹理向上
    Texture2D musicTextureDown;//音乐的纹理向下

    Texture2D soundEffectTextureUp;//音效的纹理向上
    Texture2D soundEffectTextureDown;//音效的纹理向下

    Texture2D visualAngleTextureUp;//视角的纹理向上
    Texture2D visualAngleTextureDown;//视角的纹理向下

    Texture2D btnUp;//按钮的纹理向上
    Texture2D btnDown;//按钮的纹理向下
    /// <summary>
    /// 初始化
    /// </summary>
    public OutSystemSetupGUI()
    {
        // Loads the saved settings in the constructor, so the toggles start out matching Config
        // before Init or Open runs.
        LoadConfig();
    }
    /// <summary>
    /// 载入配置数据
    /// </summary>
    void LoadConfig()
    {
        //音乐
        isMusic = preMusic = Config.GetIsMusic();
        //音效
        isSoundEffect = preSoundEffect = Config.GetIsSoundEffect();
        //视角
        isVisualAngle = preVisualAngle = Config.GetIsLockedVisualAngle();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //窗体数据
        gdata = new GuiData();
        // Starts hidden; Draw renders nothing until Open sets isShow.
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_OutSystemSetupGUI;

        //资源
        guiRes = new GUIResource("OutSystemSetupGUI", true, 0, 0);
        // The window size comes from the layout resource and is used by Draw to center the window.
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        #region 音乐
        // Each setting gets an Up texture for one state and a Down texture for the other; Window
        // picks between them from the current toggle value.
        musicTextureUp = (Texture2D)Resources.Load("UI3/sys1_system_yinyue", typeof(Texture2D));
        musicTextureDown = (Texture2D)Resources.Load("UI3/sys1_system_yinyuedingzhi", typeof(Texture2D));

        #endregion

        #region 音效
        soundEffectTextureUp = (Texture2D)Resources.Load("UI3/sys1_system_yinxiao", typeof(Texture2D));
        soundEffectTextureDown = (Texture2D)Resources.Load("UI3/sys1_system_yinxiaodingzhi", typeof(Texture2D));

        #endregion

        #region 视角
        visualAngleTextureUp = (Texture2D)Resources.Load("UI3/sys1_system_shijiao", typeof(Texture2D));
        visualAngleTextureDown = (Texture2D)Resources.Load("UI3/sys1_system_shijiaodingzhi", typeof(Texture2D));

        #endregion

        #region 按钮
        btnUp = (Texture2D)Resources.Load("UI3/sys1_shurukuang", typeof(Texture2D));
        btnDown = (Texture2D)Resources.Load("UI3/sys1_shurukuang_down", typeof(Texture2D));
        // The password buttons share this style: the background swaps from btnUp to btnDown while
        // a button is pressed, and the text is centered in the common font.
        btnStyle = new GUIStyle();
        btnStyle.normal.background = btnUp;
        btnStyle.active.background = btnDown;
        btnStyle.normal.textColor = CommonText.textColors[2];
        btnStyle.active.textColor = CommonText.textColors[2];
        btnStyle.font = CommonFont.commonFont;
        btnStyle.fontSize = CommonFont.normalSize;
        btnStyle.alignment = TextAnchor.MiddleCenter;
        #endregion

    }
    /// <summary>
    /// 打开
    /// </summary>
    public void Open()
    {
        //打开界面
        gdata.isShow = true;
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Releases the window data, the layout resource and all eight textures loaded in Init.
        // After this, Draw renders nothing because gdata is null, so Init must run again before
        // the window can be reopened.
        gdata = null;
        btnStyle = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        // Each texture is unloaded and its field cleared, matching the eight Resources.Load calls
        // in Init.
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
        Resources.UnloadAsset(btnUp);
        btnUp = null;
        Resources.UnloadAsset(btnDown);
        btnDown = null;
    }
    /// <summary>
    /// 操作
    /// </summary>
    public void Action()
    {

    }
    /// <summary>
    /// 绘制
    /// </summary>
    public void Draw()
    {
        //打开状态下则绘制
        if (gdata != null && gdata.isShow)
        {
            //绘制窗体
            GUI.Window(gdata.id, new Rect((Screen.width - gdata.width) / 2, (Screen.height - gdata.height) / 2, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
            // The window above is centered on screen; for example, a 1280-wide screen and a
            // 600-wide window give x = (1280 - 600) / 2 = 340. It is then raised to the front
            // every frame so other windows cannot cover it.
            GUI.BringWindowToFront(gdata.id);//将具有指定的ID的窗口提到最前方；
        }
    }
    /// <summary>
    /// Window方法
    /// </summary>
    void Window(int windowID)
    {
        // Draws the static background pieces in this order; later textures paint over earlier ones
        // where they overlap.
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        //设置视角
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        //系统设置
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.Label(guiRes.rects[11], "系统设置", CommonText.str22middleStyles[0]);
        #region 关闭按钮
        if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2))
        {
            // Plays the click sound and raises event 1, then stops drawing the rest of the window
            // for this frame.
            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
            GUIEvent(1);
            return;
        }
        #endregion
        #region 视野范围
        // Field of view runs from 30 to 45. At 30 or below the reduce button is drawn gray and its
        // click is ignored; above that, a click raises event 10, which lowers the value by 5.
        if (Config.GetFieldOfView() <= 30)
        { GUI.Button(guiRes.rects[23], string.Empty, CommonStyle.reduceButtonGrayStyle2); }
        else if (GUI.Button(guiRes.rects[23], string.Empty, CommonStyle.reduceButtonStyle2))
        { GUIEvent(10); }

        // At 45 or above the add button is grayed; otherwise event 11 adds 5. For example, from 40
        // one click saves 45, and on the next frame the add button turns gray.
        if (Config.GetFieldOfView() >= 45)
        { GUI.Button(guiRes.rects[17], string.Empty, CommonStyle.addButtonGrayStyle2); }
        else if (GUI.Button(guiRes.rects[17], string.Empty, CommonStyle.addButtonStyle2))
        { GUIEvent(11); }

        GUI.Label(guiRes.rects[21], "视野范围", CommonText.str18middleStyles[2]);
        #endregion
        #region 音乐
        // When music is on, the Up button and icon are drawn; when it is off, the Down pair is
        // drawn.
        if (isMusic)
        {
            GUI.DrawTexture(guiRes.rects[4], btnUp);
            GUI.DrawTexture(guiRes.rects[26], musicTextureUp);
        }
        else
        {
            GUI.DrawTexture(guiRes.rects[4], btnDown);
            GUI.DrawTexture(guiRes.rects[26], musicTextureDown);
        }
        GUI.Label(guiRes.rects[18], "音乐", CommonText.str18leftStyles[2]);
        // An invisible toggle over the same rect takes the click, so the textures drawn above act
        // as the toggle's look.
        isMusic = GUI.Toggle(guiRes.rects[4], isMusic, string.Empty, GUIStyle.none);
        // Config is written and the volumes reloaded only on the frame the value changes, not on
        // every repaint.
        if (isMusic != preMusic)
        {
            preMusic = isMusic;
            Config.SetIsMusic(isMusic);
            // Has the audio manager reload its sound levels so the new music setting takes effect.
            Control.audioManager.LoadSoundValue();
        }
        #endregion


        #region 音效
        {
            if (isSoundEffect)
            {
                GUI.DrawTexture(guiRes.rects[5], btnUp);
                GUI.DrawTexture(guiRes.rects[25], soundEffectTextureUp);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[5], btnDown);
                GUI.DrawTexture(guiRes.rects[25], soundEffectTextureDown);
            }
            GUI.Label(guiRes.rects[19], "音效", CommonText.str18leftStyles[2]);
            isSoundEffect = GUI.Toggle(guiRes.rects[5], isSoundEffect, string.Empty, GUIStyle.none);
            // Same change check as music: on a change, the new sound-effect value is saved and the
            // audio manager reloads its levels.
            if (isSoundEffect != preSoundEffect)
            {
                preSoundEffect = isSoundEffect;
                Config.SetIsSoundEffect(isSoundEffect);
                Control.audioManager.LoadSoundValue();
            }
        }
        #endregion

        #region 视角
        {
            // The textures here are reversed compared with music and sound: the Up pair shows
            // while the view is unlocked, and the Down pair shows while it is locked.
            if (!isVisualAngle)
            {
                GUI.DrawTexture(guiRes.rects[8], btnUp);
                GUI.DrawTexture(guiRes.rects[24], visualAngleTextureUp);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[8], btnDown);
                GUI.DrawTexture(guiRes.rects[24], visualAngleTextureDown);

            }
            GUI.Label(guiRes.rects[20], "视角", CommonText.str18leftStyles[2]);
            isVisualAngle = GUI.Toggle(guiRes.rects[8], isVisualAngle, string.Empty, GUIStyle.none);
            if (isVisualAngle != preVisualAngle)
            {
                preVisualAngle = isVisualAngle;
                Config.SetIsLockedVisualAngle(isVisualAngle);
                // After the lock state is saved, Config.setVisualAngle is called so the saved
                // state is applied.
                Config.setVisualAngle();
            }
        }
        #endregion

        //请求
        #region 忘记密码
        if (GUI.Button(guiRes.rects[3], "忘记密码", btnStyle))
        {
            // Event 7 closes this window and opens the forgot-password window; the return skips
            // the rest of this frame's drawing.
            GUIEvent(7);
            return;
        }
        #endregion

        #region 修改密码
        if (GUI.Button(guiRes.rects[6], "更改密码", btnStyle))
        {
            // Event 8 closes this window and opens the change-password window.
            GUIEvent(8);
            return;
        }
        #endregion
    }

    /// <summary>
    /// 绘制提示
    /// </summary>
    /// <param name="targetposition">目标位置</param>
    /// <param name="showme">是否显示</param>
    /// <param name="type">类型</param>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
        
    }
    /// <summary>
    /// 获取GUI数据
    /// </summary>
    /// <returns></returns>
    public GuiData GetGUIData()
    { return gdata; }
    /// <summary>
    /// 当前响应的按键
    /// </summary>
    /// <returns></returns>
    public int CurrentClickButton()
    { return -1; }
    /// <summary>
    /// 界面事件
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // The status type is recorded before the focus check, so it is updated even when the event
        // is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        //未获得焦点则不处理
        if (gdata.isFocus == false) { return; }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        switch (eventType)
        {
            //关闭
            case 1: Control.guiManager.CloseGUI(this); break;
            //忘记密码
            case 7: Control.guiManager.CloseGUI(this); Control.guiManager.OpenGUI(new FoundPwdGUI()); break;
            //更改密码
            case 8: Control.guiManager.CloseGUI(this); Control.guiManager.OpenGUI(new ModifyPasswordGUI()); break;
            //视野范围
            case 9:
                break;
            // Saves the field of view 5 lower (event 10) or 5 higher (event 11). The 30 and 45
            // limits are kept only by Window graying the buttons, not by this code.
            case 10: Config.SaveFieldOfView(Config.GetFieldOfView() - 5); break;
            case 11: Config.SaveFieldOfView(Config.GetFieldOfView() + 5); break;
        }
    }
    /// <summary>
    /// 设置焦点
    /// </summary>
    public void SetFoucs(bool ok)
    {
        // Focus is set by the GUI manager; while it is false, GUIEvent ignores all clicks.
        gdata.isFocus = ok;
    }
}
