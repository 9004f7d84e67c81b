/*
 * A modal question box with OK and cancel that the GUI manager drives. Init builds the window data
 * and centres it, Open makes it visible, and Draw renders it each GUI pass through QuestionWindow.
 * Action counts down an optional time limit. Button clicks become event codes 0 (close), 1 (OK)
 * and 2 (cancel) in GUIEvent, which passes OK and cancel on to the supplied IGUIEvent handler.
 * Close calls Free, which drops the resource and the window data, after which Draw skips drawing
 * because gdata is null.
 */
using UnityEngine;

public class QuestionGUI : IGUI {

    #region 基础数据
    private GUIResource guiRes;
    private GuiData gdata;

    private IGUIEvent guievent;

    private string question;        //提问
    private int currentclientbtnIndex = -1;
    private string strCancelBtn;
    private string strOKBtn;
    /// <summary>
    /// Seconds left before the dialog closes itself; -1 means no time limit, and Action then leaves
    /// it untouched.
    /// </summary>
    private float limitTime = -1;
    /// <summary>
    /// Stays null when no style is passed, and Init then fills in a default, so a style given to a
    /// constructor takes precedence over Init's default.
    /// </summary>
    private GUIStyle strQuestionStyle;
    #endregion

    #region 公有方法
    /// <summary>
    /// Uses fixed captions for the two buttons; strStyle and limitTime work as in the other
    /// constructor.
    /// </summary>
    public QuestionGUI(string question, IGUIEvent guievent, GUIStyle strStyle = null, float limitTime = -1)
    {
        this.question = question;
        this.guievent = guievent;
        this.strCancelBtn = "取消";
        this.strOKBtn = "确定";
        if (strStyle != null)
        {
            strQuestionStyle = strStyle;
        }
        this.limitTime = limitTime;
    }

    /// <summary>
    /// Lets the caller choose the OK and cancel captions.
    /// </summary>
    public QuestionGUI(string question, string title, string okBtnName, string cancelBtnName, IGUIEvent guievent, GUIStyle strStyle = null, float limitTime = -1)
    {
        this.question = question;
        this.guievent = guievent;
        this.strCancelBtn = cancelBtnName;
        this.strOKBtn = okBtnName;
        if (strStyle != null)
        {
            strQuestionStyle = strStyle;
        }
        this.limitTime = limitTime;
    }
    #endregion

    #region IGUI 成员

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_QuestionGUI;

        guiRes = new GUIResource("QuestionGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // Centres the window on screen, e.g. a 400-wide window on a 1280-wide screen gets x =
        // (1280 - 400) / 2 = 440.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
        if (strQuestionStyle == null)
        {
            strQuestionStyle = CommonText.str18middleStyles[2];
        }
    }

    void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        question = null;
        gdata = null;

        guievent = null;

        strQuestionStyle = null;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        Free();
    }

    public void Action()
    {
        // Only a dialog built with a limit counts down; -1 is the default from both constructors.
        if (limitTime != -1)
        {
            limitTime -= Time.deltaTime;
            // When the time runs out, the dialog is closed through the manager and neither handler
            // method is called.
            if (limitTime <= 0)
            {
                Control.guiManager.CloseGUI(this);
            }
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            // The window id is GUIDef.GUI_QuestionGUI, the same id GUIEvent passes to CloseGUI,
            // and BringWindowToFront keeps the prompt above other windows on every pass.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), QuestionWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    void QuestionWindow(int windowId)
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        // While a limit is running, the whole seconds left are appended, e.g. 4.7 seconds left
        // shows the question followed by "(4)"; with no limit (-1), nothing is appended.
        GUI.Label(guiRes.rects[22], question + (limitTime > 0 ? "(" + (int)limitTime + ")" : string.Empty), strQuestionStyle);
        // The else-if chain reports at most one button per pass: cancel maps to event 2, OK to 1
        // and the close button to 0.
        if (GUI.Button(guiRes.rects[52], strCancelBtn, CommonStyle.buttonStyle2))
        {
            GUIEvent(2);
        }
        else if (GUI.Button(guiRes.rects[5], strOKBtn, CommonStyle.buttonGreenStyle2))
        {
            GUIEvent(1);
        }
        else if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
        }
    }

    public int CurrentClickButton()
    {
        return currentclientbtnIndex;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
        
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// 自己处理
    /// </summary>
    /// <param name="eventType"></param>
    public void GUIEvent(int eventType)
    {
        // A filterEvent of -1 lets every event through; any other value lets only that one event
        // code pass.
        if (gdata.filterEvent != -1 && gdata.filterEvent != eventType)
        {
            return;
        }
        // The status type is recorded before the focus check, so an unfocused dialog still updates
        // it but does nothing else.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus)
        {
            return;
        }
        if (eventType == 0)
        {
            // Closing with the close button goes through the manager by window id and calls
            // neither handler method.
            Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
        }
        else if (eventType == 1)
        {
            // OK and cancel only notify the handler; the dialog does not close itself here.
            if (guievent != null)
            {
                guievent.ProcessOK();
            }
        }
        else if (eventType == 2)
        {
            if (guievent != null)
            {
                guievent.ProcessCancel();
            }
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
    #endregion
}
