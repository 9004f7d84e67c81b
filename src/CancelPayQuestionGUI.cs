/*
 * Shows a centred modal asking whether to abandon an unfinished payment, with a cancel button and
 * a confirm button. Init builds the window data, the layout resource and two button styles. Open
 * only sets the show flag, and Draw, called each GUI pass, renders Window while that flag is set.
 * Close unloads the button textures and drops everything, so Init must run before the other
 * methods and again before the dialog is reused. Clicks go through GUIEvent, which acts only when
 * this window has focus and the input manager allows it.
 */
using System;
using UnityEngine;

public class CancelPayQuestionGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    private GUIStyle okButtonStyle;
    private GUIStyle cancelButtonStyle;

    public CancelPayQuestionGUI()
    { 
    }

    #region IGUI 成员

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_CancelPayQuestionGUI;
        guiRes = new GUIResource("CancelPayQuestionGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centred once, from the screen size at Init time: a 960-wide screen and a 400-wide layout
        // give x = 280, and a later resize does not move the window.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        this.okButtonStyle = new GUIStyle();
        this.okButtonStyle.normal.textColor = CommonText.textColors[2];
        this.okButtonStyle.normal.background = (Texture2D)Resources.Load("UI3/btn_1_up", typeof(Texture2D));
        this.okButtonStyle.active.textColor = CommonText.textColors[2];
        this.okButtonStyle.active.background = (Texture2D)Resources.Load("UI3/btn_1_down", typeof(Texture2D));
        this.okButtonStyle.alignment = TextAnchor.MiddleCenter;
        this.okButtonStyle.font = CommonFont.commonFont;
        this.okButtonStyle.fontSize = CommonFont.normalSize;

        this.cancelButtonStyle = new GUIStyle();
        this.cancelButtonStyle.normal.textColor = CommonText.textColors[11];
        this.cancelButtonStyle.normal.background = (Texture2D)Resources.Load("UI3/btn_2_up", typeof(Texture2D));
        this.cancelButtonStyle.active.textColor = CommonText.textColors[11];
        this.cancelButtonStyle.active.background = (Texture2D)Resources.Load("UI3/btn_2_down", typeof(Texture2D));
        this.cancelButtonStyle.alignment = TextAnchor.MiddleCenter;
        this.cancelButtonStyle.font = CommonFont.commonFont;
        this.cancelButtonStyle.fontSize = CommonFont.normalSize;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        // The styles are dereferenced without null checks, so Close is valid only after Init and
        // not twice in a row. Nulling gdata afterwards makes Draw and Window draw nothing.
        Resources.UnloadAsset(this.okButtonStyle.normal.background);
        Resources.UnloadAsset(this.okButtonStyle.active.background);
        Resources.UnloadAsset(this.cancelButtonStyle.normal.background);
        Resources.UnloadAsset(this.cancelButtonStyle.active.background);

        this.okButtonStyle = null;
        this.cancelButtonStyle = null;

        if (guiRes != null)
        {
            this.guiRes.Free();
            guiRes = null;
        }
        gdata = null;
    }

    public void Action()
    {

    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            // With an empty title and GUIStyle.none the window has no frame of its own, so only
            // what Window draws is visible. Bringing it to the front on every pass keeps it above
            // the other windows.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void Window(int windowID)
    {
        if (gdata == null) return;
        
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.Label(guiRes.rects[20], "简逸支付", CommonText.str18leftStyles[11]);

        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[3], "支付尚未完成，您确定放弃此次支付？", CommonText.str18middleStyles[11]);
        if (GUI.Button(guiRes.rects[4], "取消", this.okButtonStyle))
        {
            GUIEvent(1);
            return;
        }
        if (GUI.Button(guiRes.rects[6], "确定", this.cancelButtonStyle))
        {
            GUIEvent(2);
            return;
        }
    }

    public void GUIEvent(int eventType)
    {
        // The status type is recorded before the focus and input check, so it is set even when the
        // click is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState()) return;
        if (eventType == 1)
        { 
            Control.guiManager.CloseGUI();
        }
        else if (eventType == 2)
        {
            // Confirming the abandonment calls CloseGUI twice, where the cancel path calls it
            // once.
            Control.guiManager.CloseGUI();
            Control.guiManager.CloseGUI();
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    #endregion
}
