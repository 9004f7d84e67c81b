/*
 * Draws a two-column schedule panel inside the child area that HelperMainGUI reserves. The left
 * column is a scrollable list of schedule-type buttons, and the right column is a scrollable list
 * of the selected type's schedules, each with a name, time range, description and an optional jump
 * button. Init lays everything out from the HelperGrowGUI resource and places both SliderControls
 * in screen space, using the parent window origin plus SonGUIRect. Each frame, Action advances the
 * sliders and dismisses the description popup on clicks outside it. Draw reads the slider offsets
 * and the shared isShowDes, tempInt and schedules fields. Close calls Free, which nulls gdata, so
 * Draw renders nothing afterwards.
 */
using UnityEngine;

public class HelperScheduleGUI : IGUI
{
    /// <summary>
    /// Horizontal offset of the selection marker inside the left column, scaled by Utils.scaleX so
    /// it follows the screen scale.
    /// </summary>
    private float X_7 = 7 * Utils.scaleX;
    private GUIResource guiRes;
    private GuiData gdata;
    private HelperMainGUI hmg;
    private GUIStyle btnStyle;
    private GUIStyle textStyle;
    /// <summary>
    /// A description shorter than 58 characters is drawn in full as a label. One of 58 or more is
    /// cut to its first 58 characters plus an arrow and drawn as a button that opens the popup.
    /// </summary>
    private static int DES_LENGTH = 58;
    //滚动条
    private SliderControl sliderControl1;
    /// <summary>
    /// sliderControl1 scrolls the right-hand schedule list (guiRes.rects[15]) and sliderControl2
    /// scrolls the left-hand type list (guiRes.rects[22]).
    /// </summary>
    private SliderControl sliderControl2;
    /// <summary>
    /// Vertical offsets returned by the sliders in Action and used as the y of the inner scrolled
    /// groups in ShowArea; sliderY1 belongs to the right list and sliderY2 to the left.
    /// </summary>
    private float sliderY1, sliderY2;
    /// <summary>
    /// Total content heights passed to SliderUpDown, each a row count times a row height; for
    /// example, 5 schedules with a rects[ResEnum.ID12] height of 80 give sideHeight1 = 400.
    /// </summary>
    private float sideHeight1, sideHeight2;
    //类型
    private int selectType;
    //数据
    private ScheduleHelperManager.ScheduleP[] schedules;
    //XY偏移量；
    private int TEMP_X;
    /// <summary>
    /// TEMP_X and TEMP_Y are the screen position of the child area. The sliders are built with them
    /// added, and the slider bars subtract them again when drawn.
    /// </summary>
    private int TEMP_Y;

    /// <summary>
    /// Vertical offset that centres the selection marker (rects[105] height) inside a type button
    /// (rects[42] height); for example, 60 and 40 give 10.
    /// </summary>
    private float Y_14;
    //描述窗口
    private bool isShowDes = false;
    /// <summary>
    /// Index into schedules of the row whose description the popup shows; it is set together with
    /// isShowDes.
    /// </summary>
    private int tempInt;
    /// <summary>
    /// Screen-space bounds of the description popup, which Action uses to tell clicks inside it
    /// from clicks outside.
    /// </summary>
    private Rect tempRect;

    /// <summary>
    /// Only stores the parent, because all layout depends on the parent's GuiData and SonGUIRect
    /// and is computed later in Init.
    /// </summary>
    public HelperScheduleGUI(HelperMainGUI mainGUI)
    {
        this.hmg = mainGUI;
    }

    public void Init()
    {
        //窗口数据
        this.gdata = new GuiData();
        this.gdata.isShow = false;
        this.gdata.id = GUIDef.GUI_HelperScheduleGUI;
        //图纹资源
        this.guiRes = new GUIResource("HelperGrowGUI", true, 0, 0);

        // The window takes its position and size directly from the resource's own origin and
        // dimensions.
        this.gdata.x = (int)this.guiRes.ox;
        this.gdata.y = (int)this.guiRes.oy;
        this.gdata.width = this.guiRes.width;
        this.gdata.height = this.guiRes.height;
        //样式
        this.btnStyle = new GUIStyle();
        this.btnStyle.normal.background = Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D)) as Texture2D;
        this.btnStyle.active.background = Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D)) as Texture2D;
        this.btnStyle.font = CommonFont.commonFont; ;
        this.btnStyle.fontSize = CommonFont.normalSize;
        this.btnStyle.normal.textColor = CommonText.textColors[2];
        this.btnStyle.active.textColor = CommonText.textColors[2];
        this.btnStyle.onNormal.textColor = CommonText.textColors[2];
        this.btnStyle.alignment = TextAnchor.MiddleCenter;

        this.textStyle = new GUIStyle();
        this.textStyle.font = CommonFont.commonFont;
        this.textStyle.fontSize = CommonFont.normalSize;
        this.textStyle.normal.textColor = CommonText.textColors[2];
        this.textStyle.wordWrap = true;

        //计算坐标
        this.Y_14 = (guiRes.rects[42].height - guiRes.rects[105].height) / 2;
        // Reads the parent's GuiData, so the parent must have been initialised before this Init
        // runs.
        this.TEMP_X = hmg.GetGUIData().x + (int)hmg.SonGUIRect.x;
        this.TEMP_Y = hmg.GetGUIData().y + (int)hmg.SonGUIRect.y;
        //初始化滚动条数据
        this.sliderControl1 = new SliderControl(new Rect(guiRes.rects[15].x + TEMP_X, guiRes.rects[15].y + TEMP_Y, guiRes.rects[15].width, guiRes.rects[15].height), Control.inputManager, 12, 0);
        this.sliderControl2 = new SliderControl(new Rect(guiRes.rects[22].x + TEMP_X, guiRes.rects[22].y + TEMP_Y, guiRes.rects[22].width, guiRes.rects[22].height), Control.inputManager, 12, 0);

        //侧栏高
        this.sideHeight2 = Control.scheduleHelperManager.scheduleTypes.Count * guiRes.rects[ResEnum.ID14].height;
        //默认数据;
        if (PlayerManager.player.iLevel >= Control.fightGUI.zsts[0].minLevel)
        {
            // Below the zsts[0] level threshold, schedules stays null and the right column draws
            // empty until a type is clicked. selectType still defaults to 0, so the first type is
            // highlighted either way.
            this.schedules = Control.scheduleHelperManager.scheduleTypes[0].schedules;
            this.sideHeight1 = this.schedules.Length * guiRes.rects[ResEnum.ID12].height;
            this.sliderY1 = 0;
        }
        // The popup rect is shifted to screen space here because Action compares it with raw input
        // positions.
        this.tempRect = new Rect(guiRes.rects[46].x + TEMP_X, guiRes.rects[46].y + TEMP_Y, guiRes.rects[46].width, guiRes.rects[46].height);
    }
    /// <summary>
    /// Releases the layout resource and the two button textures, then drops references. Afterwards
    /// gdata is null, so Draw skips everything and GetGUIData returns null.
    /// </summary>
    private void Free()
    {
        if (this.guiRes != null)
        {
            this.guiRes.Free();
            this.guiRes = null;
        }
        this.gdata = null;

        // These textures came from Resources.Load in Init, so they are unloaded explicitly rather
        // than left to the GUIStyle.
        Resources.UnloadAsset(this.btnStyle.normal.background);
        Resources.UnloadAsset(this.btnStyle.active.background);
        this.btnStyle = null;
        this.textStyle = null;

        this.schedules = null;
        this.sliderControl1 = null;
        this.sliderControl2 = null;
    }

    public void Open()
    {
        this.gdata.isShow = true;
    }

    /// <summary>
    /// Close frees the resources instead of just hiding them, so this instance needs Init again
    /// before it can be opened.
    /// </summary>
    public void Close()
    {
        Free();
    }

    public void Action()
    {
        // Scrolling is frozen while the description popup is open, so both lists keep their
        // offsets underneath it.
        if (!isShowDes)
        {
            sliderY1 = sliderControl1.SliderUpDown(sideHeight1, 0, false);
            sliderY2 = sliderControl2.SliderUpDown(sideHeight2, 0, false);
        }

        //按描述窗口外的区域关闭窗口
        if (gdata != null && gdata.isFocus && Control.inputManager.GetMouseButtonDown(0))
        {
            Vector2 p = Control.inputManager.GetPosition();
            // Any left click outside the popup closes it, and clicks inside leave it open. Because
            // isShowDes is still true when the sliders are checked earlier in the same Action,
            // that closing click does not scroll either list.
            if (!tempRect.Contains(p))
            {
                if (isShowDes)
                    isShowDes = !isShowDes;
            }
        }
    }

    public void Draw()
    {
        if (this.gdata != null && this.gdata.isShow)
        {
            ShowArea();
        }
     
    }

    private void ShowArea()
    {
        // Frame pieces are drawn in absolute resource rects; rects[11] reuses image 7.
        GUI.DrawTexture(this.guiRes.rects[1], this.guiRes.images[1]);
        GUI.DrawTexture(this.guiRes.rects[2], this.guiRes.images[2]);
        GUI.DrawTexture(this.guiRes.rects[3], this.guiRes.images[3]);
        GUI.DrawTexture(this.guiRes.rects[4], this.guiRes.images[4]);

        GUI.DrawTexture(this.guiRes.rects[5], this.guiRes.images[5]);
        GUI.DrawTexture(this.guiRes.rects[6], this.guiRes.images[6]);
        GUI.DrawTexture(this.guiRes.rects[7], this.guiRes.images[7]);
        GUI.DrawTexture(this.guiRes.rects[8], this.guiRes.images[8]);
        GUI.DrawTexture(this.guiRes.rects[9], this.guiRes.images[9]);
        GUI.DrawTexture(this.guiRes.rects[11], this.guiRes.images[7]);

        //---------------------左边
        GUI.BeginGroup(this.guiRes.rects[22]);

        // The outer group clips to the visible column. The inner group is moved by sliderY2 and
        // made tall enough for every row, so rows sit at i times the row height and scroll as the
        // group moves.
        GUI.BeginGroup(new Rect(0, sliderY2, guiRes.rects[22].width, guiRes.rects[22].height + sideHeight2));
        for (int i = 0; i < Control.scheduleHelperManager.scheduleTypes.Count; i++)
        {
            // A click counts only when sliderControl2 reports IsClick and no popup is open.
            // Selecting a type swaps the right-hand list and recomputes its height.
            if (GUI.Button(new Rect(0, i * guiRes.rects[ResEnum.ID14].height, guiRes.rects[ResEnum.ID42].width, guiRes.rects[ResEnum.ID42].height), Control.scheduleHelperManager.scheduleTypes[i].name, btnStyle)
                && sliderControl2.IsClick && !isShowDes)
            {
                this.schedules = Control.scheduleHelperManager.scheduleTypes[i].schedules;
                this.selectType = i;
                this.sideHeight1 = this.schedules.Length * guiRes.rects[ResEnum.ID12].height;
                // Resets the right list's offset so the newly selected list starts at its first
                // row.
                sliderControl1.SlideToTop();
            }

            if (selectType == i)
            {
                // Marker for the selected type; for example, row 2 with a row height of 60 and
                // Y_14 of 5 is drawn at y = 125.
                GUI.DrawTexture(new Rect(this.X_7, Y_14 + i * guiRes.rects[ResEnum.ID14].height, guiRes.rects[ResEnum.ID105].width, guiRes.rects[ResEnum.ID105].height), this.guiRes.images[ResEnum.ID45]);
            }
        }
        GUI.EndGroup();

        GUI.EndGroup();
        

        //---------------------右边
        GUI.BeginGroup(this.guiRes.rects[15]);

        // Same clip-then-shift scheme as the left column, driven by sliderY1 and sideHeight1.
        GUI.BeginGroup(new Rect(0, sliderY1, guiRes.rects[15].width, guiRes.rects[15].height + sideHeight1));
        if (schedules != null)
        {
            for (int i = 0; i < schedules.Length; i++)
            {
                // Every row part is placed at its template rect minus the column origin rects[15],
                // plus i times the row height rects[ResEnum.ID12]. This repeats the resource's
                // single-row layout down the list.
                GUI.DrawTexture(new Rect(guiRes.rects[18].x - guiRes.rects[15].x, guiRes.rects[18].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[18].width, guiRes.rects[18].height), this.guiRes.images[18]);
                GUI.DrawTexture(new Rect(guiRes.rects[19].x - guiRes.rects[15].x, guiRes.rects[19].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[19].width, guiRes.rects[19].height), this.guiRes.images[19]);
                GUI.DrawTexture(new Rect(guiRes.rects[20].x - guiRes.rects[15].x, guiRes.rects[20].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[20].width, guiRes.rects[20].height), this.guiRes.images[20]);
                GUI.DrawTexture(new Rect(guiRes.rects[21].x - guiRes.rects[15].x, guiRes.rects[21].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[21].width, guiRes.rects[21].height), this.guiRes.images[21]);

                GUI.DrawTexture(new Rect(guiRes.rects[10].x - guiRes.rects[15].x, guiRes.rects[10].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[10].width, guiRes.rects[10].height), this.guiRes.images[10]);

                GUI.DrawTexture(new Rect(guiRes.rects[16].x - guiRes.rects[15].x, guiRes.rects[16].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[16].width, guiRes.rects[16].height), this.guiRes.images[16]);
                GUI.DrawTexture(new Rect(guiRes.rects[17].x - guiRes.rects[15].x, guiRes.rects[17].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[17].width, guiRes.rects[17].height), this.guiRes.images[17]);

                GUI.DrawTexture(new Rect(guiRes.rects[26].x - guiRes.rects[15].x, guiRes.rects[26].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[26].width, guiRes.rects[26].height), this.guiRes.images[26]);
                GUI.DrawTexture(new Rect(guiRes.rects[27].x - guiRes.rects[15].x, guiRes.rects[27].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[27].width, guiRes.rects[27].height), this.guiRes.images[27]);


                GUI.Label(new Rect(guiRes.rects[28].x - guiRes.rects[15].x, guiRes.rects[28].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[28].width, guiRes.rects[28].height), schedules[i].name, CommonText.str18leftStyles[2]);

                GUI.DrawTexture(new Rect(guiRes.rects[29].x - guiRes.rects[15].x, guiRes.rects[29].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[29].width, guiRes.rects[29].height), this.guiRes.images[29]);
                // The time range is drawn as start_time, a tilde and end_time over the rects[29]
                // background.
                GUI.Label(new Rect(guiRes.rects[29].x - guiRes.rects[15].x, guiRes.rects[29].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[29].width, guiRes.rects[29].height), schedules[i].start_time + " ~ " + schedules[i].end_time, CommonText.str18middleStyles[7]);

                GUI.DrawTexture(new Rect(guiRes.rects[45].x - guiRes.rects[15].x, guiRes.rects[45].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[45].width, guiRes.rects[45].height), this.guiRes.images[45]);
                if (DES_LENGTH > schedules[i].des.Length)
                {
                    // The whole description fits, so it is drawn as a plain label and cannot open
                    // the popup.
                    GUI.Label(new Rect(guiRes.rects[74].x - guiRes.rects[15].x, guiRes.rects[74].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[ResEnum.ID74].width, guiRes.rects[ResEnum.ID74].height), schedules[i].des.Substring(0, schedules[i].des.Length), CommonText.str18leftStyles[14]);
                }
                else
                {
                    if (GUI.Button(new Rect(guiRes.rects[74].x - guiRes.rects[15].x, guiRes.rects[74].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[ResEnum.ID74].width, guiRes.rects[ResEnum.ID74].height),
                        schedules[i].des.Substring(0, DES_LENGTH) + "<color=lime>--></color>", CommonText.str18leftStyles[14])
                        && !isShowDes && sliderControl1.IsClick)
                    {
                        // Remembers which row to show; the popup is drawn at the end of ShowArea
                        // from schedules[tempInt].
                        tempInt = i;
                        isShowDes = true;
                    }
                }

                // A kaifang_id of -1 means the row has no module to jump to, so it shows only the
                // 日常玩法 label.
                if (schedules[i].kaifang_id != -1)
                {
                    if (GUI.Button(new Rect(guiRes.rects[48].x - guiRes.rects[15].x, guiRes.rects[48].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[48].width, guiRes.rects[48].height), "立即前往", CommonStyle.buttonGreenStyle2)
                        && !isShowDes && sliderControl1.IsClick)
                    {
                        // While the guide manager's state is set, the jump is refused and a red
                        // tip opens. Otherwise the module is switched and the whole helper window
                        // is closed.
                        if (!Control.guideManager.GetState())
                        {
                            Control.fightGUI.SwitchModule(schedules[i].kaifang_id);
                            Control.guiManager.CloseGUI(GUIDef.GUI_HelperMainGUI);
                        }
                        else
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "亲，先完成新手引导！", Color.red, false));
                        }
                        // Leaves the draw pass at once because the window was just closed or a tip
                        // opened. Both groups are closed first, as the end of the draw does.
                        GUI.EndGroup();
                        GUI.EndGroup();
                        return;
                    }

                    // Level label: an open_level of 1 or less shows 日常玩法. A level above the
                    // player's uses style 9, and a reached level uses style 10; for example,
                    // open_level 30 with player level 25 uses style 9.
                    if (Control.fightGUI.mols[schedules[i].kaifang_id].open_level <= 1)
                    {
                        GUI.Label(new Rect(guiRes.rects[50].x - guiRes.rects[15].x, guiRes.rects[50].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[50].width, guiRes.rects[50].height), "日常玩法", CommonText.str18rightStyles[13]);
                    }
                    else if (Control.fightGUI.mols[schedules[i].kaifang_id].open_level > PlayerManager.player.iLevel)
                    {
                        GUI.Label(new Rect(guiRes.rects[50].x - guiRes.rects[15].x, guiRes.rects[50].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[50].width, guiRes.rects[50].height), "LV " + Control.fightGUI.mols[schedules[i].kaifang_id].open_level, CommonText.str18rightStyles[9]);
                    }
                    else
                    {
                        GUI.Label(new Rect(guiRes.rects[50].x - guiRes.rects[15].x, guiRes.rects[50].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[50].width, guiRes.rects[50].height), "LV " + Control.fightGUI.mols[schedules[i].kaifang_id].open_level, CommonText.str18rightStyles[10]);
                    }
                }
                else
                {
                    GUI.Label(new Rect(guiRes.rects[50].x - guiRes.rects[15].x, guiRes.rects[50].y - guiRes.rects[15].y + guiRes.rects[ResEnum.ID12].height * i, guiRes.rects[50].width, guiRes.rects[50].height), "日常玩法", CommonText.str18rightStyles[13]);
                }
            }
        }
        GUI.EndGroup();

        GUI.EndGroup();

        // Slider bar rects are in screen space, so TEMP_X and TEMP_Y are subtracted. The bars are
        // drawn after the groups, which places them over the rows.
        if (sliderControl1.IsNeedDrawBar)
            GUI.Label(new Rect(sliderControl1.SliderBarRect().x - TEMP_X, sliderControl1.SliderBarRect().y - TEMP_Y, sliderControl1.SliderBarRect().width, sliderControl1.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);

        if (sliderControl2.IsNeedDrawBar)
            GUI.Label(new Rect(sliderControl2.SliderBarRect().x - TEMP_X, sliderControl2.SliderBarRect().y - TEMP_Y, sliderControl2.SliderBarRect().width, sliderControl2.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);

        //-----------描述窗口
        if (isShowDes)
        {
            // The popup is drawn last so it covers both columns. schedules cannot change while it
            // is open, because the type buttons ignore clicks when isShowDes is true.
            GUI.DrawTexture(this.guiRes.rects[46], this.guiRes.images[1]);
            GUI.DrawTexture(this.guiRes.rects[47], this.guiRes.images[2]);
            GUI.DrawTexture(this.guiRes.rects[49], this.guiRes.images[3]);
            GUI.DrawTexture(this.guiRes.rects[13], this.guiRes.images[ResEnum.ID4]);

            GUI.DrawTexture(this.guiRes.rects[52], this.guiRes.images[5]);
            GUI.DrawTexture(this.guiRes.rects[53], this.guiRes.images[6]);
            GUI.DrawTexture(this.guiRes.rects[54], this.guiRes.images[7]);
            GUI.DrawTexture(this.guiRes.rects[55], this.guiRes.images[8]);
            GUI.DrawTexture(this.guiRes.rects[57], this.guiRes.images[9]);
            GUI.DrawTexture(this.guiRes.rects[ResEnum.ID23], this.guiRes.images[23]);

            GUI.Label(this.guiRes.rects[56], this.schedules[tempInt].name, CommonText.str18middleStyles[2]);
            GUI.Label(this.guiRes.rects[25], this.schedules[tempInt].des, textStyle);
        }
    }

    public int CurrentClickButton()
    {
        // Returns 0 regardless of state.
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
        // Records eventType as the manager's status even when unfocused. When focused and the
        // input state holds, it closes any tip and plays the click sound, and event 0 closes the
        // whole helper window.
        Control.guiManager.currentGUIStatusType = eventType;
        if (this.gdata.isFocus && Control.inputManager.GetState())
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
            switch (eventType)
            {
                case 0:
                    Control.guiManager.CloseGUI(GUIDef.GUI_HelperMainGUI);
                    break;
            }
        }
    }

    public void SetFoucs(bool ok)
    {
        // Writes through gdata, so it must not be called after Close has nulled it.
        this.gdata.isFocus = ok;
    }
}
