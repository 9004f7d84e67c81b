/*
 * Shows a window listing up to two cross-server battle activities from CSBattleManager and sends a
 * click on an open activity to its configuration or matching window. Init loads the layout
 * resource, sizes the window data and builds a highlight material and a gray material. Open shows
 * the window and calls CSBattleManager.InitActivitiesList. Close destroys the materials, frees
 * each activity and drops the resource. Draw runs the window on each GUI pass, DrawWindow records
 * a clicked activity in selected_activity_index, and GUIEvent consumes that index, opening the
 * next window and closing this one.
 */
using UnityEngine;

public class CSBattleActivitiesGUI : IGUI
{
    private GuiData guiData;
    private GUIResource guiRes;
    private Material high_light_material;
    private Material gray_material;

    /// <summary>
    /// -1 means no selection. DrawWindow sets it to 0 or 1 on a click, and GUIEvent resets it after
    /// acting. If GUIEvent returns early the index stays set, so the next draw calls it again.
    /// </summary>
    private int selected_activity_index = -1;

    public CSBattleActivitiesGUI()
    {
    }

    public void Init()
    {
        guiRes = new GUIResource("CSBattleActivitiesGUI", true);
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_CSBattleActivitiesGUI;
        // The window takes its position from the layout resource's origin, truncated to int, and
        // its size from the resource's width and height.
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;

        // Shader.Find resolves these shaders by name at runtime. A new pair of materials is
        // created on each Init and destroyed in Close.
        high_light_material = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
        high_light_material.SetFloat("_LightWidth", 0.15f);
        high_light_material.SetFloat("_LightAngel", 0.2f);
        gray_material = new Material(Shader.Find("TalraLia/UI Effect/Gray"));
    }

    public void Open()
    {
        guiData.isShow = true;
        CSBattleManager.InitActivitiesList(true, null);
    }

    public void Close()
    {
        // DestroyImmediate leaves these fields pointing at destroyed objects, which Unity's bool
        // conversion reports as false, so Action's check skips the highlight afterwards.
        Object.DestroyImmediate(gray_material);
        Object.DestroyImmediate(high_light_material);

        for (int i = 0; i < CSBattleManager.CSBattleActivities.Count; i++)
        {
            CSBattleManager.CSBattleActivities[i].Free();
        }

        guiData.isShow = false;
        // Draw checks guiData for null, so a draw after Close does nothing.
        guiData = null;

        guiRes.Free();
        guiRes = null;
    }
    public void Action()
    {
        if (high_light_material)
        {
            // Feeds a value that grows by 0.5 per second of Time.time into the highlight shader.
            // For example, at 4 seconds it is 2.
            high_light_material.SetFloat("_LightPos", Time.time * 0.5f);
        }
    }

    public void Draw()
    {
        if (guiData != null && guiData.isShow == true)
        {
            bool backupEnable = GUI.enabled;
            // Controls in the window respond only while this GUI has focus. The previous
            // GUI.enabled is restored afterwards so windows drawn later are unaffected.
            GUI.enabled = guiData.isFocus;

            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty, GUIStyle.none);

            GUI.enabled = backupEnable;
            // Raised on every pass so it stays above other windows.
            GUI.BringWindowToFront(guiData.id);
        }
    }
    private void DrawWindow(int id)
    {
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_BACK_GROUND], guiRes.images[(int)CBAG.CSBA_BACK_GROUND]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_MAINBG], guiRes.images[(int)CBAG.CSBA_MAINBG]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_LEFT_TOP], guiRes.images[(int)CBAG.CSBA_LEFT_TOP]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_LEFT_DOWN], guiRes.images[(int)CBAG.CSBA_LEFT_DOWN]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_PLAYER], guiRes.images[(int)CBAG.CSBA_PLAYER]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_RECORDT], guiRes.images[(int)CBAG.CSBA_RECORDT]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_RECORDB], guiRes.images[(int)CBAG.CSBA_RECORDB]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_BUTTON], guiRes.images[(int)CBAG.CSBA_MAINBG]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_TIPSBG], guiRes.images[(int)CBAG.CSBA_TIPSBG]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_TILETIP], guiRes.images[(int)CBAG.CSBA_TILETIP]);
        GUI.DrawTexture(guiRes.rects[(int)CBAG.CSBA_TITLE], guiRes.images[(int)CBAG.CSBA_TITLE]);
        GUI.Label(guiRes.rects[(int)CBAG.CSBA_ACTIVITY_NAME], "跨服活动", CommonText.str18middleStyles[13]);

        // 绘制两个活动信息，然后等到点击活动入口进去
        Rect[] rects = { guiRes.rects[(int)CBAG.CSBA_PlAYERTXT], guiRes.rects[(int)CBAG.CSBA_PlAYERTXT2] };
        // Index i pairs each activity slot's icon rect with its status rect.
        Rect[] status_rects = { guiRes.rects[(int)CBAG.CSBA_PLAYERSTATE], guiRes.rects[(int)CBAG.CSBA_PLAYERSTATE2] };
        string description = string.Empty;
        // Shows at most two activities, fewer if the list is shorter. Descriptions are joined with
        // a newline between them, so two activities give desc0 + "\n" + desc1.
        for (int i = 0; i < 2 && i < CSBattleManager.CSBattleActivities.Count; ++i)
        {
            if (i != 0)
            {
                description += "\n"; 
            }
            CSBattleActivity dump = CSBattleManager.CSBattleActivities[i];

            // 活动开启
            if (  dump.state != CSBattleActivity.STATE_CLOSED )
            {
                if (dump.Icon)
                    Graphics.DrawTexture(rects[i], dump.Icon, high_light_material);
                // Only activities not in STATE_CLOSED get a clickable area, and a click is taken
                // only while the window has focus.
                if (GUI.Button(rects[i], string.Empty, GUIStyle.none) && guiData.isFocus)
                {
                    selected_activity_index = i;
                }
            }
            else
            {
                if (dump.Icon)
                    Graphics.DrawTexture(rects[i], dump.Icon, gray_material);
            }
            GUI.Label(status_rects[i], dump.state_tip, CommonText.str18middleStyles[2]);
            description += dump.desc;
        }
        GUI.Label(guiRes.rects[(int)CBAG.CSBA_RECORDTEXT], description, CommonText.str14leftStyles[12]); 

        // A pending selection is handled in the same pass that made it. The close button is drawn
        // only when nothing is selected.
        if (selected_activity_index != -1)
            GUIEvent(1);
        else if (GUI.Button(guiRes.rects[(int)CBAG.CSBA_CLOSE], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)BUTTONS.CLOSE);
        }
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
        // The status type is recorded before the focus and input checks, so it is set even when
        // the event is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        switch (eventType)
        {
            case (int)BUTTONS.CLOSE:
                Control.guiManager.CloseGUI(this);
                break;
            case 1:
                // The bounds check keeps a stale index from reading past the list.
                if ( selected_activity_index > -1 && selected_activity_index < CSBattleManager.CSBattleActivities.Count)
                {
                    switch ( CSBattleManager.CSBattleActivities[selected_activity_index].state )
                    {
                        case CSBattleActivity.STATE_AVAIABLE:
                        case CSBattleActivity.STATE_MATCHING:
                            // PVP activities lead to the configuration window and other types to
                            // the matching window. In both cases this window then closes.
                            if ( CSBattleManager.CSBattleActivities[selected_activity_index].type == CSBattleActivity.PVP)
                            {
                                // 如果配置界面没有打开，则打开配置界面，然后关闭当前界面
                                if (Control.guiManager.FindGUI(GUIDef.GUI_CSBattleConfigGUI) == null)
                                    Control.guiManager.OpenGUI(new CSBattleConfigGUI(CSBattleManager.CSBattleActivities[selected_activity_index], CSBattleMode.None));
                                Control.guiManager.CloseGUI(this);
                            }
                            else
                            {
                                if (Control.guiManager.FindGUI(GUIDef.GUI_CSMatchGUI) == null)
                                    Control.guiManager.OpenGUI(new CSMatchGUI(CSBattleManager.CSBattleActivities[selected_activity_index]));
                                Control.guiManager.CloseGUI(this);
                            }
                            break;
                        case CSBattleActivity.STATE_ENDED:
                            break;
                        case CSBattleActivity.STATE_CLOSED: // 关闭
                            // Shows a tip and keeps this window open.
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "尚未开放,敬请期待", false));
                            break;
                    }
                }
                // Cleared whatever the state, so one click triggers at most one action.
                selected_activity_index = -1;
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        // Focus gates both the clicks in DrawWindow and the handling in GUIEvent.
        guiData.isFocus = ok;
    }
}
