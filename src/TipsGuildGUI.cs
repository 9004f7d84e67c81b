/*
 * Shows a centred tips window in one of two layouts, chosen by the tips type. The huodewupin
 * layout draws a props icon with its quality frame, a message and two buttons. The kaiqixitong
 * layout draws a highlighted picture with a message and tries to close itself every fTipsTime
 * seconds. Action builds and animates the highlight material that Window draws with. Open stamps
 * the start time that the auto-close measures from. Both buttons and the auto-close go through
 * GUIEvent. Close releases the resource, quality textures and material, then calls the tips
 * manager's CheckNeedDraw.
 */
using System;
using UnityEngine;

public class TipsGuildGUI : IGUI
{
    private GuiData gdata = null;
    private GUIResource guiRes;
    /// <summary>
    /// Created on the first Action call, so Window skips the highlighted picture until Action has
    /// run once. Close destroys it.
    /// </summary>
    Material material = null;

    TipsGuildManager.TipsType eventType;
    string strTips;
    string strBtn;
    Props showProps;
    TipsGuildManager.PropsType propsType;
    /// <summary>
    /// Time.time at Open. It is reset on each auto-close attempt in Action.
    /// </summary>
    float fStoreOpenGUITime;
    /// <summary>
    /// Seconds a kaiqixitong tip waits before Action fires the close event.
    /// </summary>
    float fTipsTime = 3f;

    public TipsGuildGUI(TipsGuildManager.TipsType type, string tips, string btnName, Props props, 
        TipsGuildManager.PropsType pType, bool isCanClose)
    {
        eventType = type;
        strTips = tips;
        strBtn = btnName;
        showProps = props;
        propsType = pType;
    }

    public void Init()
    {
        this.gdata = new GuiData();
        this.gdata.id = GUIDef.GUI_TipsGuildGUI;
        this.guiRes = new GUIResource("TipsGuildGUI", true, -1, -1);
        this.gdata.x = (Screen.width - this.guiRes.width) / 2;
        this.gdata.y = (Screen.height - this.guiRes.height) / 2;
        this.gdata.width = this.guiRes.width;
        this.gdata.height = this.guiRes.height;

        // Loads the quality frame squares that Window indexes by quality. Close unloads them by
        // passing false.
        CommonTexture2.LoadPropsColorBGSquare(true);
    }

    public void Open()
    {
        this.gdata.isShow = true;
        Control.audioManager.PlayUISound("ui/sg_yx_xinxi", false);
        // The auto-close in Action counts from this moment.
        fStoreOpenGUITime = Time.time;
    }
    public void Close()
    {
        if (this.guiRes != null)
        {
            this.guiRes.Free();
            this.guiRes = null;
        }
        this.gdata = null;

        CommonTexture2.LoadPropsColorBGSquare(false);
        if (material != null)
        {
            UnityEngine.Object.DestroyImmediate(material);
        }

        // Called last, after this window's resource, textures and material are released.
        Control.tipsGuildManager.CheckNeedDraw();
    }
    public void Action() 
    {
        if (material == null)
        {
            material = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
            material.SetFloat("_LightWidth", 0.1f);
            material.SetFloat("_LightPower", 1.5f);
            material.SetFloat("_LightAngel", 0.2f);
        }
        else
        {
            // Moves the highlight with game time. For example, at Time.time 10 the _LightPos is 5,
            // so the band keeps sweeping.
            material.SetFloat("_LightPos", Time.time * 0.5f);
        }

        if (eventType == TipsGuildManager.TipsType.kaiqixitong)
        {
            if (Time.time - fStoreOpenGUITime >= fTipsTime)
            {
                // The timer restarts before the event because GUIEvent returns early without focus
                // or input. In that case the close is retried a full interval later: opened at
                // 12.0, attempts at 15.0, 18.0 and so on.
                fStoreOpenGUITime = Time.time;
                // 点击关闭ui
                this.GUIEvent(0);
            }
        }
    }
    public void Draw()
    {
        if (this.gdata != null && this.gdata.isShow)
        {
            GUI.Window(this.gdata.id,
                new Rect(this.gdata.x, this.gdata.y, this.gdata.width, this.gdata.height),
                this.Window, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(this.gdata.id);
        }
    }
    void Window(int windowID)
    {
        if (eventType == TipsGuildManager.TipsType.huodewupin)
        {
            if (material != null)
            {
                Graphics.DrawTexture(this.guiRes.rects[1], 
                    (Texture)this.guiRes.images[1], material);
            }

            if (showProps != null)
            {
                // A missing icon is loaded in this frame and drawn from the next one. The first
                // frame therefore shows only the quality frame.
                if (showProps.texPicture == null)
                    showProps.texPicture = Resource.GetIcon(showProps.strPictureName, 1, 1, false, false);
                else
                    GUI.DrawTexture(guiRes.rects[49], (Texture)showProps.texPicture);
                // Only qualities 1 to 7 have a frame. It is drawn after the icon so it sits on top
                // of it.
                if (showProps.iQuality >= 1 && showProps.iQuality <= 7)
                {
                    GUI.DrawTexture(guiRes.rects[49], (Texture)CommonTexture2.PropsColorBGSquare[showProps.iQuality]);
                }
            }

            GUI.Label(guiRes.rects[53], strTips, CommonText.str18middleStyles[2]);
            // Because of the else-if, a frame where the main button fires does not lay out the
            // close button.
            if (GUI.Button(this.guiRes.rects[75], strBtn, CommonStyle.buttonGreenStyle2))
            {
                // Event 1 closes every window and passes the shown props and its type to the tips
                // manager.
                GUIEvent(1);
            }
            else if (GUI.Button(this.guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
            {
                GUIEvent(0);
            }
        }
        else if (eventType == TipsGuildManager.TipsType.kaiqixitong)
        {
            // Same lazily created material as the other layout, so nothing is drawn here before
            // the first Action.
            if (material != null)
            {
                Graphics.DrawTexture(this.guiRes.rects[163], (Texture)this.guiRes.images[163], material);
            }

            GUI.Label(guiRes.rects[164], strTips, CommonText.str18middleStyles[2]);
        }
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
        return this.gdata;
    }
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        // The status type is recorded even without focus or input. Only the click sound and the
        // close or use action are skipped.
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        switch (eventType)
        {
            case 0:
                Control.guiManager.CloseGUI(GUIDef.GUI_TipsGuildGUI);
                break;
            case 1:
                {
                    Control.guiManager.CloseAllGUI();
                    Control.tipsGuildManager.HandleUseProps(showProps, propsType);
                }
                break;
        }
    }
    public void SetFoucs(bool ok)
    {
        this.gdata.isFocus = ok;
    }
}
