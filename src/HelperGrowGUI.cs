/*
 * Shows a two-list guide panel inside the helper main window. The right list holds categories from
 * Control.fightGUI.zsts; the left list holds the selected category's entries with name,
 * description, xingji slots, open level and a go button. Both lists scroll through SliderControl
 * objects: Action reads their offsets each frame, and ShowArea shifts an inner GUI group by them
 * inside a clipping group. The slider controls get screen-space rects (resource rect plus the main
 * window origin and sub-panel offset), while drawing uses panel-local coordinates. Picking a
 * category swaps zss and rescrolls the left list; the go button switches the fight module and
 * closes the main window.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelperGrowGUI : IGUI
{
    private GUIResource guiRes;

    private GuiData gdata;
    /// <summary>
    /// Owner window. Init reads its data and SonGUIRect to find this panel's screen offset, so it
    /// must already be initialized.
    /// </summary>
    private HelperMainGUI hmg;

    /// <summary>
    /// Style for the category rows; its two textures are loaded in Init and unloaded in Free.
    /// </summary>
    private GUIStyle btnStyle;

    /// <summary>
    /// 子界面滑动条
    /// </summary>
    private SliderControl sliderControl1;
    /// <summary>
    /// Slider for the right-hand category list; sliderControl1 scrolls the left-hand entry list.
    /// </summary>
    private SliderControl sliderControl2;

    /// <summary>
    /// 滑动条Y坐标
    /// </summary>
    private float sliderY1;
    /// <summary>
    /// Scroll offset of the category list, written by Action each frame.
    /// </summary>
    private float sliderY2;

    /// <summary>
    /// 滑动区域高度
    /// </summary>
    private float sideHeight1;
    /// <summary>
    /// Content height of the category list, equal to the category count times the row height.
    /// </summary>
    private float sideHeight2;

    /// <summary>
    /// 选项类型
    /// </summary>
    private int selectType;

    /// <summary>
    /// Entries of the selected category. It stays null when the player is below the first
    /// category's minLevel at Init, which leaves the left list empty until a category is picked.
    /// </summary>
    private List<FightGUI.ZhuShou> zss;

    /// <summary>
    /// Screen position of the panel origin. It is added to rects for slider input and subtracted
    /// again when slider bars are drawn.
    /// </summary>
    private int TEMP_X;
    private int TEMP_Y;

    /// <summary>
    /// Horizontal inset of the selection highlight, scaled like the rest of the UI.
    /// </summary>
    private float X_7 = 7 * Utils.scaleX;
    /// <summary>
    /// Vertical inset that centers the highlight inside a category button.
    /// </summary>
    private float Y_14;

    /// <summary>
    /// 构造
    /// </summary>
    public HelperGrowGUI(HelperMainGUI mainGUI)
    {
        hmg = mainGUI;
    }

    public void Init()
    {
        {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_HelperGrowGUI;
        guiRes = new GUIResource("HelperGrowGUI", true, 0, 0);
        // Position comes from the resource origin; the panel is placed inside the main window
        // rather than centered on screen.
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        btnStyle = new GUIStyle();
        btnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
        btnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
        btnStyle.font = CommonFont.commonFont;
        btnStyle.fontSize = CommonFont.normalSize;
        btnStyle.normal.textColor = CommonText.textColors[2];
        btnStyle.active.textColor = CommonText.textColors[2];
        btnStyle.onNormal.textColor = CommonText.textColors[2];
        btnStyle.alignment = TextAnchor.MiddleCenter;
        // Example: a 60-high button and a 40-high highlight give an inset of 10.
        Y_14 = (guiRes.rects[42].height - guiRes.rects[105].height) / 2;
        // Example: a main window at x 200 with SonGUIRect.x 30 gives TEMP_X 230, so a list rect at
        // x 10 becomes a slider rect at x 240.
        TEMP_X = hmg.GetGUIData().x + (int)hmg.SonGUIRect.x;
        TEMP_Y = hmg.GetGUIData().y + (int)hmg.SonGUIRect.y;
        sliderControl1 = new SliderControl(new Rect(guiRes.rects[15].x + TEMP_X, guiRes.rects[15].y + TEMP_Y, guiRes.rects[15].width, guiRes.rects[15].height), Control.inputManager, 12, 0);
        sliderControl2 = new SliderControl(new Rect(guiRes.rects[22].x + TEMP_X, guiRes.rects[22].y + TEMP_Y, guiRes.rects[22].width, guiRes.rects[22].height), Control.inputManager, 12, 0);

        // Example: 6 categories with a 50-high row give 300 of scrollable content.
        sideHeight2 = Control.fightGUI.zsts.Count * guiRes.rects[14].height;
        // Reads zsts[0], so the category list must not be empty. The first category is preselected
        // only if the player meets its minLevel, which matches selectType's default of 0.
        if (PlayerManager.player.iLevel >= Control.fightGUI.zsts[0].minLevel)
        {
            zss = Control.fightGUI.zsts[0].zhushou;
            sideHeight1 = zss.Count * guiRes.rects[12].height;
            sliderY1 = 0;
        }
    }
    }

    /// <summary>
    /// Releases the layout and the two button textures loaded in Init. The style is read before it
    /// is cleared so its textures can be unloaded. Afterwards Draw does nothing because gdata is
    /// null.
    /// </summary>
    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        Resources.UnloadAsset(btnStyle.normal.background);
        Resources.UnloadAsset(btnStyle.active.background);
        btnStyle = null;
        zss = null;
        sliderControl1 = null;
        sliderControl2 = null;
    }

    public void Open()
    {
        // Only sets the flag; Init must have run first, since gdata is created there.
        gdata.isShow = true;
    }

    public void Close()
    {
        Free();
    }

    public void Action()
    {
        //获得滑动判断
        sliderY1 = sliderControl1.SliderUpDown(sideHeight1, 0);
        // ShowArea uses these offsets to shift its inner groups, so Action has to run before Draw
        // each frame for scrolling to show.
        sliderY2 = sliderControl2.SliderUpDown(sideHeight2, 0);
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
        // Fixed frame layers; images[7] is drawn a second time at rects[11].
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);

        GUI.DrawTexture(guiRes.rects[11], guiRes.images[7]);

        //判断右侧滚动区域
        GUI.BeginGroup(guiRes.rects[22]);
        // The outer group clips to the visible list. This inner group moves by sliderY2 and is
        // tall enough for every row, so rows outside the visible area are cut off.
        GUI.BeginGroup(new Rect(0, sliderY2, guiRes.rects[22].width, guiRes.rects[22].height + sideHeight2));
        for (int i = 0; i < Control.fightGUI.zsts.Count; i++)
        {
            // A press selects only when the category slider's IsClick is also true at that moment.
            if (GUI.Button(new Rect(0, i * guiRes.rects[14].height, guiRes.rects[42].width, guiRes.rects[42].height), Control.fightGUI.zsts[i].name, btnStyle) && sliderControl2.IsClick)
            {
                // A locked category shows a red tip with its minLevel and leaves the current
                // selection unchanged.
                if (PlayerManager.player.iLevel < Control.fightGUI.zsts[i].minLevel)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "最低开放等级【" + Control.fightGUI.zsts[i].minLevel + "】", Color.red, false));
                }
                else
                {
                    zss = Control.fightGUI.zsts[i].zhushou;
                    selectType = i;
                    sideHeight1 = zss.Count * guiRes.rects[12].height;
                    // A newly chosen list starts at the top, since the old offset may not fit the
                    // new content height.
                    sliderControl1.SlideToTop();
                }
            }
            // The highlight follows selectType, so row 0 is marked even before any click.
            if (selectType == i)
            {
                GUI.DrawTexture(new Rect(X_7, Y_14 + i * guiRes.rects[14].height, guiRes.rects[105].width, guiRes.rects[105].height), guiRes.images[45]);
            }
        }
        GUI.EndGroup();
        GUI.EndGroup();

        //判断左侧滚动区域
        GUI.BeginGroup(guiRes.rects[15]);

        // The entry list uses the same clipping pattern, offset by sliderY1.
        GUI.BeginGroup(new Rect(0, sliderY1, guiRes.rects[15].width, guiRes.rects[15].height + sideHeight1));
        if (zss != null)
        {
            for (int i = 0; i < zss.Count; i++)
            {
                // Each element's resource rect is made relative to rects[15], then moved down one
                // row height per entry. Example: rects[18].y 220, rects[15].y 150, row height 90
                // and i = 2 give y = 70 + 180 = 250.
                float rect18x = guiRes.rects[18].x - guiRes.rects[15].x;
                GUI.DrawTexture(new Rect(rect18x, guiRes.rects[18].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[18].width, guiRes.rects[18].height), guiRes.images[18]);

                float rect19x = guiRes.rects[19].x - guiRes.rects[15].x;
                GUI.DrawTexture(new Rect(rect19x, guiRes.rects[19].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[19].width, guiRes.rects[19].height), guiRes.images[19]);

                float rect20x = guiRes.rects[20].x - guiRes.rects[15].x;
                GUI.DrawTexture(new Rect(rect20x, guiRes.rects[20].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[20].width, guiRes.rects[20].height), guiRes.images[20]);

                float rect21x = guiRes.rects[21].x - guiRes.rects[15].x;
                GUI.DrawTexture(new Rect(rect21x, guiRes.rects[21].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[21].width, guiRes.rects[21].height), guiRes.images[21]);

                float rect10x = guiRes.rects[10].x;
                GUI.DrawTexture(new Rect(rect10x - guiRes.rects[15].x, guiRes.rects[10].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[10].width, guiRes.rects[10].height), guiRes.images[10]);

                float rect16x = guiRes.rects[16].x;
                GUI.DrawTexture(new Rect(rect16x - guiRes.rects[15].x, guiRes.rects[16].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[16].width, guiRes.rects[16].height), guiRes.images[16]);

                float rect17x = guiRes.rects[17].x;
                GUI.DrawTexture(new Rect(rect17x - guiRes.rects[15].x, guiRes.rects[17].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[17].width, guiRes.rects[17].height), guiRes.images[17]);

                float rect26x = guiRes.rects[26].x;
                GUI.DrawTexture(new Rect(rect26x - guiRes.rects[15].x, guiRes.rects[26].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[26].width, guiRes.rects[26].height), guiRes.images[26]);

                float rect27x = guiRes.rects[27].x;
                GUI.DrawTexture(new Rect(rect27x - guiRes.rects[15].x, guiRes.rects[27].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[27].width, guiRes.rects[27].height), guiRes.images[27]);

                float rect28x = guiRes.rects[28].x;
                GUI.Label(new Rect(rect28x - guiRes.rects[15].x, guiRes.rects[28].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[28].width, guiRes.rects[28].height), zss[i].name, CommonText.str18leftStyles[2]);

                float rect29x = guiRes.rects[29].x;
                GUI.DrawTexture(new Rect(rect29x - guiRes.rects[15].x, guiRes.rects[29].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[29].width, guiRes.rects[29].height), guiRes.images[29]);

                // Five slots follow, tested against xingji thresholds 0 to 4. Slot k gets
                // images[30] when xingji is at least k and images[44] otherwise, so xingji 3 fills
                // the first three slots.
                if (zss[i].xingji > 0)
                {
                    float rect30x = guiRes.rects[30].x;
                    GUI.DrawTexture(new Rect(rect30x - guiRes.rects[15].x, guiRes.rects[30].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[30].width, guiRes.rects[30].height), guiRes.images[30]);
                }
                else
                {
                    float rect30x = guiRes.rects[30].x;
                    GUI.DrawTexture(new Rect(rect30x - guiRes.rects[15].x, guiRes.rects[30].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[30].width, guiRes.rects[30].height), guiRes.images[44]);
                }
                if (zss[i].xingji > 1)
                {
                    float rect41x = guiRes.rects[41].x;
                    GUI.DrawTexture(new Rect(rect41x - guiRes.rects[15].x, guiRes.rects[41].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[41].width, guiRes.rects[41].height), guiRes.images[30]);
                }
                else
                {
                    float rect41x = guiRes.rects[41].x;
                    GUI.DrawTexture(new Rect(rect41x - guiRes.rects[15].x, guiRes.rects[41].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[41].width, guiRes.rects[41].height), guiRes.images[44]);
                }
                if (zss[i].xingji > 2)
                {
                    float rect40x = guiRes.rects[40].x;
                    GUI.DrawTexture(new Rect(rect40x - guiRes.rects[15].x, guiRes.rects[40].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[40].width, guiRes.rects[40].height), guiRes.images[30]);
                }
                else
                {
                    float rect40x = guiRes.rects[40].x;
                    GUI.DrawTexture(new Rect(rect40x - guiRes.rects[15].x, guiRes.rects[40].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[40].width, guiRes.rects[40].height), guiRes.images[44]);
                }
                if (zss[i].xingji > 3)
                {
                    float rect43x = guiRes.rects[43].x;
                    GUI.DrawTexture(new Rect(rect43x - guiRes.rects[15].x, guiRes.rects[43].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[43].width, guiRes.rects[43].height), guiRes.images[30]);
                }
                else
                {
                    float rect43x = guiRes.rects[43].x;
                    GUI.DrawTexture(new Rect(rect43x - guiRes.rects[15].x, guiRes.rects[43].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[43].width, guiRes.rects[43].height), guiRes.images[44]);
                }
                if (zss[i].xingji > 4)
                {
                    float rect44x = guiRes.rects[44].x;
                    GUI.DrawTexture(new Rect(rect44x - guiRes.rects[15].x, guiRes.rects[44].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[44].width, guiRes.rects[44].height), guiRes.images[30]);
                }
                else
                {
                    float rect44x = guiRes.rects[44].x;
                    GUI.DrawTexture(new Rect(rect44x - guiRes.rects[15].x, guiRes.rects[44].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[44].width, guiRes.rects[44].height), guiRes.images[44]);
                }

                float rect45x = guiRes.rects[45].x;
                GUI.DrawTexture(new Rect(rect45x - guiRes.rects[15].x, guiRes.rects[45].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[45].width, guiRes.rects[45].height), guiRes.images[45]);

                float rect74x = guiRes.rects[74].x;
                GUI.Label(new Rect(rect74x - guiRes.rects[15].x, guiRes.rects[74].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[74].width, guiRes.rects[74].height), zss[i].des, CommonText.str18leftStyles[14]);

                // Entries without mol get only the daily label and no go button.
                if (zss[i].mol != null)
                {
                    float rect48x = guiRes.rects[48].x;
                    // Like the category buttons, this one is gated on the entry slider's IsClick.
                    if (GUI.Button(new Rect(rect48x - guiRes.rects[15].x, guiRes.rects[48].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[48].width, guiRes.rects[48].height), "立即前往", CommonStyle.buttonGreenStyle2) && sliderControl1.IsClick)
                    {
                        if (!Control.guideManager.GetState())
                        {
                            // Outside the guide this switches the fight module and closes the
                            // whole helper main window; during the guide a red tip is shown
                            // instead.
                            Control.fightGUI.SwitchModule(zss[i].mol.id);
                            Control.guiManager.CloseGUI(GUIDef.GUI_HelperMainGUI);
                        }
                        else
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "亲，先完成新手引导！", Color.red, false));
                        }
                        // Both open groups are ended before the early return, keeping
                        // GUI.BeginGroup and GUI.EndGroup balanced for the frame.
                        GUI.EndGroup();
                        GUI.EndGroup();
                        return;
                    }
                    // open_level 1 or lower shows the daily label. A level above the player's
                    // shows LV n in style 9, and a level already reached shows it in style 10.
                    if (zss[i].mol.open_level <= 1)
                    {
                        float rect50x = guiRes.rects[50].x;
                        GUI.Label(new Rect(rect50x - guiRes.rects[15].x, guiRes.rects[50].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[50].width, guiRes.rects[50].height), "日常玩法", CommonText.str18rightStyles[13]);
                    }
                    else if (zss[i].mol.open_level > PlayerManager.player.iLevel)
                    {
                        float rect50x = guiRes.rects[50].x;
                        GUI.Label(new Rect(rect50x - guiRes.rects[15].x, guiRes.rects[50].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[50].width, guiRes.rects[50].height), "LV " + zss[i].mol.open_level, CommonText.str18rightStyles[9]);
                    }
                    else
                    {
                        float rect50x = guiRes.rects[50].x;
                        GUI.Label(new Rect(rect50x - guiRes.rects[15].x, guiRes.rects[50].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[50].width, guiRes.rects[50].height), "LV " + zss[i].mol.open_level, CommonText.str18rightStyles[10]);
                    }
                }
                else
                {
                    float rect50x = guiRes.rects[50].x;
                    GUI.Label(new Rect(rect50x - guiRes.rects[15].x, guiRes.rects[50].y - guiRes.rects[15].y + (guiRes.rects[12].height) * i, guiRes.rects[50].width, guiRes.rects[50].height), "日常玩法", CommonText.str18rightStyles[13]);
                }
            }
        }

        GUI.EndGroup();
        GUI.EndGroup();

        //滑动区域参数
        if (sliderControl1.IsNeedDrawBar)
        {
            // SliderBarRect is in screen space, so the panel offset is subtracted to draw the bar
            // in this panel's coordinates.
            GUI.Label(new Rect(sliderControl1.SliderBarRect().x - TEMP_X, sliderControl1.SliderBarRect().y - TEMP_Y,
                sliderControl1.SliderBarRect().width, sliderControl1.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);
        }
        if (sliderControl2.IsNeedDrawBar)
        {
            GUI.Label(new Rect(sliderControl2.SliderBarRect().x - TEMP_X, sliderControl2.SliderBarRect().y - TEMP_Y,
                sliderControl2.SliderBarRect().width, sliderControl2.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);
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
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        // The status is recorded first; the event is then dropped when this panel lacks focus or
        // the input manager's state is false.
        if (!this.gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        // Any open tip is closed before handling the event; event 0 closes the helper main window
        // that hosts this panel.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");
        if (eventType == 0)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_HelperMainGUI);
        }
    }

    public void SetFoucs(bool ok)
    {
        this.gdata.isFocus = ok;
    }
}
