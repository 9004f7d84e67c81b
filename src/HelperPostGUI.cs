/*
 * Shows the announcement tab: a scrolling list of DailyLoginManager.listPostContents strings, one
 * row each, clipped to the area at rects[1]. Init measures the list and builds a slider at the
 * panel's screen position. Action reads the scroll offset on focused frames, and ShowArea shifts
 * the rows by that offset.
 */
using UnityEngine;

public class HelperPostGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    /// <summary>
    /// The owning helper window; its position and SonGUIRect are needed to place the slider in
    /// screen space.
    /// </summary>
    private HelperMainGUI mainGUI;

    private SliderControl sliderControl;
    private Rect rectSlider;
    private float fSliderY;
    /// <summary>
    /// fTotalHeight is the entry count times the row height of rects[74]; for 5 entries at 30 each,
    /// it is 150. fSliderY is the offset applied to the rows.
    /// </summary>
    private float fTotalHeight;

    public HelperPostGUI(HelperMainGUI mainGUI)
    {
        this.mainGUI = mainGUI;
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_HelperPostGUI;

        guiRes = new GUIResource("HelperPostGUI", true, 0, 0);

        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // When the list is null, the height stays 0 and ShowArea draws no rows.
        if (DailyLoginManager.listPostContents != null)
        {
            fTotalHeight = DailyLoginManager.listPostContents.Count * guiRes.rects[74].height;
        }
        // The slider works in screen coordinates while the list is drawn inside nested groups. So
        // the main window origin, the child area offset and the list rect are added together,
        // which needs the main window's gdata to be set already.
        rectSlider = new Rect(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[1].x
            , mainGUI.GetGUIData().y + mainGUI.SonGUIRect.y + guiRes.rects[1].y
            , guiRes.rects[1].width, guiRes.rects[1].height);
        sliderControl = new SliderControl(rectSlider, Control.inputManager);
    }

    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;

        sliderControl = null;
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
        if (gdata != null && gdata.isShow && gdata.isFocus)
        {
            // The offset updates only while the panel is shown and focused; otherwise the last
            // value is kept.
            fSliderY = sliderControl.SliderUpDown(fTotalHeight, 0, false);
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            ShowArea();
        }
    }

    private void ShowArea()
    {
        //背景
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
        GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);

        //分割线
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);

        GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);

        GUI.Label(guiRes.rects[56], "公告：", CommonText.str18middleStyles[2]);

        GUI.BeginGroup(guiRes.rects[1]);

        // The inner group moves the whole list by fSliderY, and the outer group clips rows outside
        // the visible rect.
        GUI.BeginGroup(new Rect(0, fSliderY, guiRes.rects[1].width, fTotalHeight));
        if (DailyLoginManager.listPostContents != null)
        {
            for (int i = 0; i < DailyLoginManager.listPostContents.Count; i++)
            {
                // Row i starts at i times the row height, which matches how fTotalHeight was
                // computed.
                GUI.Label(new Rect(0, i * guiRes.rects[74].height, guiRes.rects[74].width, guiRes.rects[74].height)
                          , DailyLoginManager.listPostContents[i], CommonText.str18upperleftStyles[2]);
            }
        }
        GUI.EndGroup();

        if (sliderControl != null)
        {
            sliderControl.DrawFlashingArrow(false);
        }

        GUI.EndGroup();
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

    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        // Event 0 closes the whole helper window, not just this panel.
        if (eventType == 0)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_HelperMainGUI);
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
}
