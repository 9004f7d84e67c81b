/*
 * Runs a static state machine and overlay for PvP prompts, shared through public static fields.
 * SetState picks a state with a 2-second display time and seeds a countdown from the same
 * parameter. Update decrements three timers by Time.deltaTime: the display timer advances Starting
 * to Fighting and Ending to None outside Athletics mode, the countdown runs to zero, and a
 * 10-second grace timer then forces an Athletics match still Readying into Fighting. DrawDuel
 * reads the same fields to choose a label or texture for each state and type, and needs Init to
 * have created the resource and style. A scrollable terms window in the same file loads its text
 * from a resource and scrolls it with a SliderControl.
 */
using UnityEngine;
using System;

public class PvpPromptGUI
{
    /// <summary>
    /// Layout resource whose rects and images indices the draw methods use; it is null after Free.
    /// </summary>
    static GUIResource statusRes;
    public static EPvpType pvpType =EPvpType.None; //pvp类型
    public static EPvpState iStatus = EPvpState.None; //pvp状态
    public static float fDuration = 0; //状态持续时间
    public static float fCountDown = 0; //倒计时计数
    /// <summary>
    /// Holds the same value passed to SetState; DrawEnding distinguishes 0, 1 and any other value.
    /// </summary>
    public static int iResult = 0; //结果
    public static string strAthleticsInfo; //竞技倒计时信息
    
    private static Rect countDownBgRect;
    private static GUIStyle countDownStyle;
    /// <summary>
    /// -1 means idle; Update sets it to 10 when fCountDown reaches zero.
    /// </summary>
    private static float fOtherCountDown = -1; //倒计时结束后，双方状态比对的倒计时

    /// <summary>
    /// PVP提示框初始化
    /// </summary>
    public static void Init()
    {        
        statusRes = new GUIResource("DuelPromptGUI", true, 0, 0);
        // Base layout scaled to the screen; e.g. with scaleX 1.5 the box starts at x 264 and is
        // 672 wide.
        countDownBgRect = new Rect(176 * Utils.scaleX, 79 * Utils.scaleY, 448 * Utils.scaleX, 44 * Utils.scaleY);
        countDownStyle = new GUIStyle();
        countDownStyle.normal.textColor = new Color(0.3960784f, 0.9882353f, 0.003921569f);
        countDownStyle.alignment = TextAnchor.MiddleCenter;
        countDownStyle.font = CommonFont.commonFont;
        countDownStyle.fontSize = CommonFont.normalSize;
    }

    public static void Free()
    {
        if (statusRes != null)
        {
            statusRes.Free();
            statusRes = null;
        }

        countDownStyle = null;
        // State and type return to None, so DrawDuel draws no state texture afterwards.
        iStatus = EPvpState.None;
        pvpType = EPvpType.None;
    }

    public static void SetState(EPvpState state, int parm)
    {
        iStatus = state;
        // parm both seeds the countdown and becomes the result; e.g. parm 30 gives fCountDown 28
        // and iResult 30. A parm of 2 or less leaves a countdown that Update never runs.
        fCountDown = parm - 2;
        fDuration = 2f;
        iResult = parm;
    }

    public static void Update()
    {
        // The display timer is clamped to 0, so the state transition below fires once per
        // SetState.
        if (fDuration > 0)
        {
            fDuration -= Time.deltaTime;
            if (fDuration <= 0)
            {
                fDuration = 0;
                // Athletics states are not advanced by the display timer; the grace-timer branch
                // below switches them.
                if (pvpType != EPvpType.Athletics)
                {
                    if (iStatus == EPvpState.Starting) //开始PVP              
                    {
                        iStatus = EPvpState.Fighting;
                    }
                    else if (iStatus == EPvpState.Ending) //结束PVP 
                    {
                        iStatus = EPvpState.None;
                    }
                }
            }
        }
        if (fCountDown > 0)
        {
            fCountDown -= Time.deltaTime;
            if (fCountDown <= 0)
            {
                // The countdown rests at 0 instead of going negative, and the grace timer starts.
                fCountDown = 0;
                fOtherCountDown = 10; //倒计时结束后10秒，如果对方状态还没有切换，强行切换                
            }
        }
        if (fOtherCountDown > 0)
        {
            fOtherCountDown -= Time.deltaTime;
            // E.g. a 28-second countdown ends, then 10 more seconds pass; only an Athletics match
            // still in Readying is switched.
            if (fOtherCountDown <= 0) //CS防范，如果对方状态还是准备状态
            {
                fOtherCountDown = -1;
                if (pvpType == EPvpType.Athletics && iStatus == EPvpState.Readying)
                {
                    iStatus = EPvpState.Fighting;
                    // Actors start the fight and walls open before the start tip is shown.
                    Control.actorManager.PvpBegin();
                    Control.sceneManager.OpenAllWall();
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "竞技开始", false));
                    // Setting -1 makes DrawDuel fall through to state drawing instead of the
                    // Athletics label.
                    fCountDown = -1; //倒计时只是状态提示，其他比对是该文件内做的，这里清理
                    // These arguments go to AthleticsTipsTimer unchanged, and the timer manager
                    // runs it from here on.
                    AthleticsTipsTimer t = new AthleticsTipsTimer(2, true, "竞技剩余:", 118);
                    Control.eventTimerManager.Add(t);
                }
            }
        }
    }

    public static void DrawDuel()
    {        
        // Because fCountDown rests at 0 after expiring, the Athletics label shows 0 through the
        // grace period until the forced switch sets -1. The int cast truncates, so 7.8 seconds
        // shows as 7.
        if (pvpType == EPvpType.Athletics && fCountDown>=0)
        {
            GUI.Label(countDownBgRect, strAthleticsInfo + (int)Mathf.Abs(fCountDown), countDownStyle);
            return;
        }
        // States without a case, such as None, draw nothing.
        switch (iStatus)
        {
            case EPvpState.Readying:
                {
                    DrawReady();
                    break;
                }
            case EPvpState.Starting:
                {
                    DrawStart();
                    break;
                }
            case EPvpState.Fighting:
                {
                    DrawFighting();
                    break;
                }
            case EPvpState.Ending:
                {
                    DrawEnding();
                    break;
                }
        }
    }

    private static void DrawReady()
    {
        switch (pvpType)
        {
            case EPvpType.Duel:
            case EPvpType.Arenacontest:
                    // Time.time modulo 2 cycles through four half-second phases: one, two, three
                    // dots, then none; e.g. 3.2 s gives 1.2, so three dots.
                    if (Time.time % 2f < 0.5)
                    {
                        // Each text is drawn twice in the same rect, style 11 first and style 10
                        // on top.
                        GUI.Label(countDownBgRect, "等待.", CommonText.str22middleStyles[11]);
                        GUI.Label(countDownBgRect, "等待.", CommonText.str22middleStyles[10]);
                    }
                    else if (Time.time % 2f >= 0.5 && Time.time % 2f < 1f)
                    {
                        GUI.Label(countDownBgRect, "等待..", CommonText.str22middleStyles[11]);
                        GUI.Label(countDownBgRect, "等待..", CommonText.str22middleStyles[10]);
                    }
                    else if (Time.time % 2f >= 1f && Time.time % 2f < 1.5f)
                    {
                        GUI.Label(countDownBgRect, "等待...", CommonText.str22middleStyles[11]);
                        GUI.Label(countDownBgRect, "等待...", CommonText.str22middleStyles[10]);
                    }
                    else
                    {
                        GUI.Label(countDownBgRect, "等待", CommonText.str22middleStyles[11]);
                        GUI.Label(countDownBgRect, "等待", CommonText.str22middleStyles[10]);
                    }
                break;
        }
    }

    private static void DrawStart()
    {
        switch (pvpType)
        {
            case EPvpType.Duel:
            case EPvpType.Arenacontest:
                GUI.DrawTexture(statusRes.rects[1], statusRes.images[1]);
                GUI.DrawTexture(statusRes.rects[2], statusRes.images[2]);
                break;
        }
    }

    private static void DrawEnding()
    {
        switch (pvpType)
        {
            // Arenacontest draws nothing while ending.
            case EPvpType.Arenacontest:
                break;
            case EPvpType.Duel:
                GUI.DrawTexture(statusRes.rects[1], statusRes.images[1]);

                // Result 0 shows image 15, 1 shows image 16, and any other value shows image 21.
                if (iResult == 0)
                {
                    GUI.DrawTexture(statusRes.rects[15], statusRes.images[15]);
                }
                else if (iResult == 1)
                {
                    GUI.DrawTexture(statusRes.rects[16], statusRes.images[16]);
                }
                else
                {
                    GUI.DrawTexture(statusRes.rects[21], statusRes.images[21]);
                }
                break;
        }
    }

    private static void DrawFighting()
    {
        switch (pvpType)
        {
            case EPvpType.Arenacontest:
                // Remaining time is fCountDown from SetState, formatted by Utils.GetTime; it stops
                // at 0.
                GUI.Label(countDownBgRect, "剩余时间:" + Utils.GetTime(Mathf.Abs(fCountDown)), countDownStyle);
                break;
            case EPvpType.Duel:
                GUI.Label(countDownBgRect, "切磋剩余时间:" + Utils.GetTime(Mathf.Abs(fCountDown)), countDownStyle);
                break;
        }
    }
}
//QuabeVelServiceGUI
public class QuabeVelServiceGUI : IGUI
{//简逸服务条款
    private GUIResource guiRes; //本GUI的资源
    private GuiData gdata; //本GUI的控件以及控件的数据
    /// <summary>
    /// The whole text is loaded by SetEZPlayerServive and drawn as a single label.
    /// </summary>
    private string strQuabeVelService;
    //滑动条
    private SliderControl sliderControl;
    private Rect rectSlider;
    /// <summary>
    /// Vertical offset of the text inside the clipping group, refreshed from the slider in Action.
    /// </summary>
    private float fSliderY;
    /// <summary>
    /// Estimated text height, used as the slider's range and the label's height.
    /// </summary>
    private float fTotalHeight;

    public QuabeVelServiceGUI()
    {//构造函数
    }
    public void Init()
    {//根据gui资源文件初始化该GUI（如果资源文件需要的话）
        gdata = new GuiData();		//GUI的控件以及控件的数据
        gdata.isShow = false;		//是否展现GUI
        gdata.id = GUIDef.GUI_QuabeVelServiceGUI;			//GUI的ID
        guiRes = new GUIResource("QuabeVelServiceGUI", true, -1, -1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = (Screen.width - gdata.width) / 2;
        // gdata.x and y must be set before SetEZPlayerServive, which offsets the slider rect by
        // them.
        gdata.y = (Screen.height - gdata.height) / 2;

        //初始化条款窗口
        SetEZPlayerServive();
    }
    private void Free()
    {//释放该GUI管理的资源
        if (guiRes != null) { guiRes.Free(); guiRes = null; }
        gdata = null;
        strQuabeVelService = null;
    }
    public void Open()
    {//打开该GUI
        gdata.isShow = true;
    }
    public void Close()
    {//关闭该GUI
        this.Free();
    }
    public void Action()
    {
        if (gdata != null && gdata.isShow && gdata.isFocus)
        {
            if (sliderControl != null)
            {
                // The slider is only polled while the window is shown and focused.
                fSliderY = sliderControl.SliderUpDown(fTotalHeight, 000.0f, false);
            }
        }
    }
    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), QuestionWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }
    private void QuestionWindow(int windowId)
    {//绘制GUI(GUI类型的核心绘制部分）
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.Label(guiRes.rects[17], "《简逸服务条款》", CommonText.str22middleStyles[0]);
        
        // The group clips the label to rects[2], so shifting its y by fSliderY scrolls the text.
        GUI.BeginGroup(guiRes.rects[2]);
        GUI.Label(new Rect(0f, fSliderY, guiRes.rects[2].width, fTotalHeight), strQuabeVelService, CommonText.str14upperleftStyles[2]);
        GUI.EndGroup();

        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            this.GUIEvent(0);
            return;
        } //关闭窗口按钮
    }
    public int CurrentClickButton()
    {//返回最近一次被点击按钮的类型
        return 0;
    }
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {//提示框
    }
    public GuiData GetGUIData()
    {//得到本GUI的控件信息以及控件数据
        return gdata;
    }
    public void GUIEvent(int eventType)
    {//GUI的事件处理入口
        // The status is recorded before the focus check, so even ignored events update the
        // manager.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        if (eventType == 0)
        {//关闭ez简逸服务条款界面
            Control.guiManager.CloseGUI(GUIDef.GUI_QuabeVelServiceGUI);
        }
    }
    public void SetFoucs(bool ok)
    {//设置/取消该GUI的焦点
        gdata.isFocus = ok;

        //滑动条
        if (sliderControl != null)
        {
            // Focus is forwarded so the slider follows the window's focus state.
            sliderControl.SetFoucs(ok);
        }
    }
    /*设置ez简逸服务条款窗口*/
    private void SetEZPlayerServive()
    {
        strQuabeVelService = string.Empty;

        TextAsset asset = (TextAsset)Resources.Load("QuabeVelService", typeof(TextAsset));
        strQuabeVelService = asset.text;
        // The text stays in a field, so the asset itself is unloaded at once.
        Resources.UnloadAsset(asset); asset = null;

        var total = strQuabeVelService.Length;
        var height = CommonFont.smallSize;
        var width = (int)guiRes.rects[2].width;
        // The height estimate treats each character as one font size wide; e.g. width 400 and size
        // 20 give 20 per line, 1000 characters give 50 lines, and 20 × 50 × 1.75 = 1750 pixels.
        var perline = width / height;//单行显示字数
        var lines = total / perline;//显示行数

        var space = 1.75f;//行间距离
        fTotalHeight = height * lines * space;

        // Slider rect in screen space: the text area's position inside the window plus the window
        // origin.
        rectSlider = new Rect(gdata.x + guiRes.rects[2].x, gdata.y + guiRes.rects[2].y, guiRes.rects[2].width, guiRes.rects[2].height);
        sliderControl = new SliderControl(rectSlider, Control.inputManager);
    }
}
