/*
 * Shows a centered modal window with two ways to enter a target scene, a help button and a close
 * button. Init builds the GuiData, loads the layout resource and button textures, and must run
 * first, because Open only turns on visibility. Draw hosts ShowWindow inside GUI.Window. Each
 * button there, and a click outside the window caught in Action, passes an integer code to
 * GUIEvent. GUIEvent closes the tips window, then either closes this window, closes it and hands
 * iTargetSceneID to the scene manager with mode 0 or 1, or opens FieldDesGUI on top. Close calls
 * Free, which drops the resource and unloads both button textures.
 */
using UnityEngine;
using System;

public class EnterFieldGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    private Rect rectWindow;
    /// <summary>
    /// Scene passed unchanged to HandleLoginField by events 0 and 1.
    /// </summary>
    private int iTargetSceneID;

    private GUIStyle btnStyle;

    public EnterFieldGUI(int iSceneID)
    {
        iTargetSceneID = iSceneID;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        this.Free();
    }

    public void Init()
    {
        gdata = new GuiData();		//GUI的控件以及控件的数据
        gdata.isShow = false;		//是否展现GUI
        gdata.id = GUIDef.GUI_EnterFieldGUI;			//GUI的ID

        guiRes = new GUIResource("EnterFieldGUI", true, -1, -1);

        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centers the window; e.g. a 1280-wide screen and a 600-wide layout give x = 340.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        // Computed once in Init; Action tests clicks against it, so it must match the rect Draw
        // uses.
        rectWindow = new Rect((float)gdata.x, (float)gdata.y, (float)gdata.width, (float)gdata.height);

        btnStyle = new GUIStyle();
        btnStyle.normal.textColor = CommonText.textColors[0];
        btnStyle.active.textColor = CommonText.textColors[0];
        // Loaded here and unloaded in Free, so Free relies on Init having run.
        btnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_qirang_01btn_up", typeof(Texture2D));
        btnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_qirang_01btn_down", typeof(Texture2D));
        btnStyle.alignment = TextAnchor.MiddleCenter;
        btnStyle.font = CommonFont.commonFont;
        btnStyle.fontSize = CommonFont.normalSize;
    }

    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;

        Resources.UnloadAsset(btnStyle.active.background);
        Resources.UnloadAsset(btnStyle.normal.background);
        btnStyle = null;
    }

    public void Action()
    {
        // Input is ignored unless the window exists, is shown and has focus.
        if (gdata == null || !gdata.isShow || !gdata.isFocus)
        {
            return;
        }

        Vector2 point = Control.inputManager.GetPosition();
        // A press outside the window is handled like the close button, as event 100.
        if (Control.inputManager.GetMouseButtonDown(0) && !(rectWindow.Contains(point)))
        {
            GUIEvent(100);
            return;
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            // An empty title with GUIStyle.none leaves no window frame, so only what ShowWindow
            // draws is visible.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void ShowWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[1], this.guiRes.images[1]);
        // A transparent button over the image just drawn makes that image clickable; returning
        // skips the rest of the frame once the window may have closed.
        if (GUI.Button(guiRes.rects[1], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent(0);
            return;
        }
        GUI.DrawTexture(guiRes.rects[2], this.guiRes.images[2]);
        if (GUI.Button(guiRes.rects[2], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent(1);
            return;
        }

        GUI.DrawTexture(guiRes.rects[5], this.guiRes.images[5]);

        GUI.Label(this.guiRes.rects[3], "野外消耗较大，请留出足够手机内存空间！", CommonText.str18middleStyles[10]);

        GUI.Label(this.guiRes.rects[7], "野外是仙魔乱舞之地，需要依附势力才能进入！", CommonText.str14middleStyles[9]);
        GUI.Label(this.guiRes.rects[8], "我们不能完全保证你的人身安全，请谨慎进入！", CommonText.str14middleStyles[9]);
        // There is no return here, because event 3 opens another GUI and leaves this one open.
        if (GUI.Button(guiRes.rects[4], "?", btnStyle))
        {
            this.GUIEvent(3);
        }

        // 关闭按钮
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            this.GUIEvent(100);
            return;
        }
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
        return;
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
        // The status is recorded before the focus check, so even ignored events update the
        // manager.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        // Every accepted event closes the tips window first.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);        
        
        if (eventType == 100)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_EnterFieldGUI);
        }
        else if (eventType == 0)
        {
            Control.audioManager.PlayUISound("ui/sg_yx_jinru", false);
            Control.guiManager.CloseGUI(GUIDef.GUI_EnterFieldGUI);
            // Events 0 and 1 differ only in the third argument to HandleLoginField, and both close
            // this window before the scene call.
            Control.sceneManager.HandleLoginField(true, iTargetSceneID, 0, null);
        }
        else if (eventType == 1)
        {
            Control.audioManager.PlayUISound("ui/sg_yx_jinru", false);
            Control.guiManager.CloseGUI(GUIDef.GUI_EnterFieldGUI);
            Control.sceneManager.HandleLoginField(true, iTargetSceneID, 1, null);
        }      
        else if (eventType == 3)
        {
            Control.guiManager.OpenGUI(new FieldDesGUI());
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
}
