/*
 * Shows a popup that compares a weapon's current attributes with those at its next enhancement or
 * star step, one row per attribute id in a fixed list. The constructor picks the title and the
 * next-step attribute from the show type. Init places the window from the layout, Draw renders it
 * as a window, and Action closes it on a click outside. Close only hides it and keeps its
 * resources.
 */
using System;
using UnityEngine;

/// <summary>
/// 武器属性二级展示界面
/// </summary>
public class WeaponAttributesGUI : IGUI
{
    /// <summary>
    /// 当前属性
    /// </summary>
	private WeaponAttribute curr_attribute;
    /// <summary>
    /// 下级属性
    /// </summary>
    private WeaponAttribute next_attribute;

    /// <summary>
    /// 显示的属性类型
    /// </summary>
    private byte[] attributes_to_show = new byte[] { 1, 2, 5, 6, 7, 8, 11, 12, 13, 14 };

    private GuiData guiData;             // GUI基本数据
    private GUIResource guiRes;          // 贴图与矩形区域描述

    private Rect window_rect;

    /// <summary>
    /// Show type 1 uses the next enhancement attribute and 2 the next star one. Any other value
    /// keeps the default title and leaves next_attribute null, so the right column shows "-" and
    /// the header shows the maximum-reached text.
    /// </summary>
    public WeaponAttributesGUI(WeaponState weapon_state, byte show_type)
    {
        this.curr_attribute = weapon_state.curr_attribute;
        switch (show_type)
        {
            case 1:
                title = "强化";
                next_attribute = weapon_state.next_intensify_att;
                break;
            case 2:
                title = "星级";
                next_attribute = weapon_state.next_star_att;
                break;
        }
    }

    public void Init()
    {
        guiRes = new GUIResource("WeaponAttributesGUI", true, -1, -1);

        guiData = new GuiData();
		guiData.isShow = false;
        guiData.id = GUIDef.GUI_WeaponAttributesGUI;

        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;

        guiData.width = guiRes.width;
        guiData.height = guiRes.height;

        // Fixed here and used both for drawing and for the outside-click test in Action.
        window_rect = new Rect(guiData.x, guiData.y, guiData.width, guiData.height);
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    public void Close()
    {
        guiData.isShow = false;
    }

    public void Action()
    {
        if (!guiData.isFocus)
        {
            return;
        }
        // Input.mousePosition counts y from the bottom while GUI rects count from the top, so y is
        // flipped before the hit test. A press outside marks the touch as taken by the GUI and
        // closes the popup.
        if (Control.inputManager.GetMouseButtonDown(0) &&
                                                    (!window_rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))))
        {
            SceneManager.isTouchGUIButton = true;
            Control.guiManager.CloseGUI(this);
            return;
        }
    }

    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            bool enable_backup = UnityEngine.GUI.enabled;
            // Disables controls while unfocused, then restores the previous enabled state so later
            // GUI code is not affected.
            UnityEngine.GUI.enabled = guiData.isFocus;
            UnityEngine.GUI.Window(guiData.id, window_rect, DrawWindow, string.Empty, UnityEngine.GUIStyle.none);
            UnityEngine.GUI.enabled = enable_backup;

            UnityEngine.GUI.BringWindowToFront(guiData.id);
        }
    }

    private string title = "强化";

    private void DrawWindow(int id)
    {
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[71], guiRes.images[71]);
        GUI.DrawTexture(guiRes.rects[75], guiRes.images[75]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);

        GUI.Label(guiRes.rects[56], string.Format("{0}属性", title), CommonText.str18middleStyles[0]);

        GUI.Label(guiRes.rects[107], "当前属性", CommonText.str14middleStyles[2]);
        // A null next attribute means there is no further step, so the header shows the
        // maximum-reached text.
        if (next_attribute == null)
        {
            GUI.Label(guiRes.rects[108], string.Format("已达最高{0}", title), CommonText.str16middleStyles[9]);
        }
        else
        {
            GUI.Label(guiRes.rects[108], string.Format("下一{0}属性",title), CommonText.str16middleStyles[2]);
        }

        // Each attribute is a row with two mirrored columns, current on the left and next on the
        // right, moved down by rect 1's height per row. With a height of 24, the tenth row sits
        // 216 px below the first.
        float offset = 0;
        for (int i = 0; i < attributes_to_show.Length; i++)
        {
            GUI.Label(OffsetRect(guiRes.rects[101], 0, offset), WeaponAttribute.AttributesName[attributes_to_show[i]], CommonText.str16leftStyles[14]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[102], 0, offset), guiRes.images[102]);
            // A missing attribute set shows "-" instead of a value.
            GUI.Label(OffsetRect(guiRes.rects[103], 0, offset), curr_attribute == null ? "-":curr_attribute.GetAttributeStr(attributes_to_show[i]), CommonText.str16rightStyles[2]);
            
            
            GUI.Label(OffsetRect(guiRes.rects[104], 0, offset), WeaponAttribute.AttributesName[attributes_to_show[i]], CommonText.str16leftStyles[14]);
            GUI.DrawTexture(OffsetRect(guiRes.rects[105], 0, offset), guiRes.images[102]);
            GUI.Label(OffsetRect(guiRes.rects[106], 0, offset), next_attribute == null ? "-":next_attribute.GetAttributeStr(attributes_to_show[i]), CommonText.str16rightStyles[2]);
            offset += guiRes.rects[1].height;
        }

		GUI.DrawTexture(guiRes.rects[89], guiRes.images[89]);
    }

    /// <summary>
    /// Returns a copy moved by x and y, keeping the size.
    /// </summary>
    private Rect OffsetRect(Rect rect, float x, float y)
    {
        return new Rect(rect.x + x, rect.y + y, rect.width, rect.height);
    }

    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    public void GUIEvent(int eventType)
    {

    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

}
