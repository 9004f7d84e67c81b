/*
 * Shows a scrollable four-column grid of daily activities next to a scrollable description pane,
 * and turns clicks into either a new selection or the opening of an activity. Init reads each
 * entry's unlock level, description and reward from Control.fightGUI.mols, sorts the entries by
 * level, and stores one template cell relative to the grid area. It then selects the first entry.
 * Each frame, Action reads both slider offsets and Draw renders through Window, which scrolls the
 * grid and the text by those offsets. Most clicks end in GUIEvent: values 0–13 are list indices
 * that change the selection, 101 closes, and the other handled values are entry ids that open that
 * activity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActivityGUI : IGUI
{
    private GuiData gdata = null;
    private GUIResource guiRes = null;
    /// <summary>
    /// One grid entry. Its ordering puts entries with level -1, which Window labels as not open,
    /// after all others and otherwise sorts by ascending level, so List.Sort in Init moves them to
    /// the end.
    /// </summary>
    private class MenuItem:IComparer<MenuItem>,System.IComparable<MenuItem>
    {
        public int id;
        public Texture2D icon;
        public string name;
        public int level;
        public string content;
        public string prize;
        public FightGUI.Func func;
        /// <summary>
        /// Returns 1 whenever s1.level is -1, else -1 when only s2.level is -1, else compares
        /// levels; e.g. levels 30 and 15 return 1, so the level-15 entry sorts first.
        /// </summary>
        public int Compare(MenuItem s1, MenuItem s2)
        {
            if (s1.level == -1)
                return 1;
            else if (s2.level == -1)
                return -1;
            else if (s1.level > s2.level)
                return 1;
            else if (s1.level < s2.level)
                return -1;
            else
                return 0;
        }
        public int CompareTo(MenuItem s)
        {
            return Compare(this, s);
        }
    }
    /// <summary>
    /// Indices into this list are the selection values 0–13 handled by GUIEvent, while MenuItem.id
    /// values (21–27 and 34–40) pick the activity to open; the two ranges do not overlap.
    /// </summary>
    private List<MenuItem> items = null;
    /// <summary>
    /// Holds a list index, not a MenuItem.id; Window compares it with its loop index to decide
    /// which cell is highlighted.
    /// </summary>
    private int selectedItemId;           //当前内容id
    private string selectedString=null;     //当前内容文字
    private Texture2D activeBG;
    private Texture2D iconBG;
    private Texture2D line;
    private Rect iconRect;
    private Rect nameRect;
    private Rect notifyRect;
    private Rect levelRect;
    private Rect lineRect;
    /// <summary>
    /// Column pitch and row pitch of the grid, set once in Init and multiplied by column and row in
    /// Window.
    /// </summary>
    private float rectWidthSpace;
    private float rectHeightSpace;
    private GUIStyle contentStyle;
    private SliderControl sliderControl_1;
    private SliderControl sliderControl_2;
    /// <summary>
    /// Vertical offsets returned by the sliders in Action and used as the y of the inner scrolled
    /// groups in Window.
    /// </summary>
    private float slider_1 = 0f;
    private float slider_2 = 0f;
    /// <summary>
    /// Content heights: sideHeight_1 is the whole grid (rows times row pitch), sideHeight_2 is the
    /// measured description text set by UpdateSelectedString.
    /// </summary>
    private float sideHeight_1 = 0;
    private float sideHeight_2 = 0;
    /// <summary>
    /// Gap between the icon and the name button below it, scaled with the screen.
    /// </summary>
    private float Y_2 = 2 * Utils.scaleY;
	
	/// <summary>
	/// Only ever -1 in this class; CurrentClickButton returns it.
	/// </summary>
	private int currentclientbtnIndex=-1;

    public ActivityGUI()
    { }
    public void Init()
    {
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_ActivityGUI;
        guiRes = new GUIResource("ActivityGUI", true, -1, -1);
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        items = new List<MenuItem>();
        // Sorting must follow InitMenuBtn so that index 0 holds the lowest unlock level, which
        // becomes the default selection further down.
        InitMenuBtn();
        items.Sort();
        activeBG = guiRes.images[20];
        iconBG = guiRes.images[15];
        line = guiRes.images[19];
        // Cell rectangles are made relative to rects[21], the grid area, because Window draws them
        // inside GUI.BeginGroup(rects[21]); only the first cell is kept and Window shifts it by
        // column and row.
        iconRect = new Rect(guiRes.rects[3].x - guiRes.rects[21].x, guiRes.rects[3].y - guiRes.rects[21].y, guiRes.rects[3].width, guiRes.rects[3].height);
        nameRect = new Rect(iconRect.x, iconRect.y + iconRect.height + Y_2, guiRes.rects[96].width, guiRes.rects[96].height);
        // The badge is centered horizontally on the icon's right edge and raised by a third of its
        // own height, so it overlaps the icon's top-right corner.
        notifyRect = new Rect(iconRect.x + iconRect.width - guiRes.rects[65].width / 2, iconRect.y - guiRes.rects[65].height / 3, guiRes.rects[65].width, guiRes.rects[65].height);
        levelRect = new Rect(guiRes.rects[1].x - guiRes.rects[21].x, guiRes.rects[1].y - guiRes.rects[21].y, guiRes.rects[1].width, guiRes.rects[1].height);
        lineRect = new Rect(guiRes.rects[19].x - guiRes.rects[21].x, guiRes.rects[19].y - guiRes.rects[21].y, guiRes.rects[19].width, guiRes.rects[19].height);
        // Column pitch is the x distance between two template cells, rects[3] and rects[7]; row
        // pitch is the bottom of the separator line measured from the grid top, so each row spans
        // a cell plus its line.
        rectWidthSpace = guiRes.rects[7].x - guiRes.rects[3].x;
        rectHeightSpace = lineRect.y + guiRes.rects[19].height;
        contentStyle = new GUIStyle();
        contentStyle.richText = true;
        contentStyle.wordWrap = true;
        contentStyle.normal.textColor = Color.white;
        contentStyle.alignment = TextAnchor.MiddleLeft;
        contentStyle.font = CommonFont.commonFont;
        contentStyle.fontSize = CommonFont.normalSize;
        // Left and top padding of 16 units, scaled on each axis, keep the description off the pane
        // edge.
        contentStyle.padding = new RectOffset((int)(16 * Utils.scaleX), 0, (int)(16*Utils.scaleY), 0);
        // Runs after contentStyle is configured because UpdateSelectedString measures the text
        // with that style to set sideHeight_2.
        if (items[0] != null)
        {
            selectedItemId = 0;
            UpdateSelectedString();
        }

        // Slider areas are in screen coordinates (pane rect plus window origin), unlike the cell
        // rects; Window subtracts gdata.x and gdata.y again when drawing their bars.
        sliderControl_1 = new SliderControl(new Rect(guiRes.rects[21].x + gdata.x, guiRes.rects[21].y + gdata.y, guiRes.rects[21].width, guiRes.rects[21].height),
                                                            Control.inputManager, 12, 0);
        sliderControl_2 = new SliderControl(new Rect(guiRes.rects[24].x + gdata.x, guiRes.rects[24].y + gdata.y, guiRes.rects[24].width, guiRes.rects[24].height),
                                                            Control.inputManager, 12, 0);
        // Integer division rounds up to whole rows: the 14 entries give (14 + 3) / 4 = 4 rows, so
        // the grid content is 4 * rectHeightSpace tall.
        sideHeight_1 = ((items.Count + 3) / 4) * rectHeightSpace;
    }
    /// <summary>
    /// Adds 14 entries in a fixed order. Ids 21–27 read mols slots 25–31, and ids 34–40 read the
    /// slot equal to their id. Each func is the key Window uses in the twinkler tables.
    /// </summary>
    private void InitMenuBtn()
    {
        MenuItem item_1 = new MenuItem();
        item_1.id = 21;
        item_1.icon = guiRes.images[3];
        item_1.name = "挑战";
        item_1.level = Control.fightGUI.mols[25].open_level;
        item_1.content = Control.fightGUI.mols[25].des;
        item_1.prize = Control.fightGUI.mols[25].jiangli_des;
        item_1.func = FightGUI.Func.tiaozhan;
        items.Add(item_1);
        MenuItem item_2 = new MenuItem();
        item_2.id = 22;
        item_2.icon = guiRes.images[7];
        item_2.name = "锦囊";
        item_2.level = Control.fightGUI.mols[26].open_level;
        item_2.content = Control.fightGUI.mols[26].des;
        item_2.prize = Control.fightGUI.mols[26].jiangli_des;
        item_2.func = FightGUI.Func.jinnang;
        items.Add(item_2);
        MenuItem item_3 = new MenuItem();
        item_3.id = 23;
        item_3.icon = guiRes.images[13];
        item_3.name = "祈禳";
        item_3.level = Control.fightGUI.mols[27].open_level;
        item_3.content = Control.fightGUI.mols[27].des;
        item_3.prize = Control.fightGUI.mols[27].jiangli_des;
        item_3.func = FightGUI.Func.qirang;
        items.Add(item_3);
        MenuItem item_4 = new MenuItem();
        item_4.id = 24;
        item_4.icon = guiRes.images[18];
        item_4.name = "塔防";
        item_4.level = Control.fightGUI.mols[28].open_level;
        item_4.content = Control.fightGUI.mols[28].des;
        item_4.prize = Control.fightGUI.mols[28].jiangli_des;
        item_4.func = FightGUI.Func.tafang;
        items.Add(item_4);
        MenuItem item_5 = new MenuItem();
        item_5.id = 25;
        item_5.icon = guiRes.images[27];
        item_5.name = "答题";
        item_5.level = Control.fightGUI.mols[29].open_level;
        item_5.content = Control.fightGUI.mols[29].des;
        item_5.prize = Control.fightGUI.mols[29].jiangli_des;
        item_5.func = FightGUI.Func.dati;
        items.Add(item_5);
        MenuItem item_6 = new MenuItem();
        item_6.id = 26;
        item_6.icon = guiRes.images[63];
        item_6.name = "无尽塔";
        item_6.level = Control.fightGUI.mols[30].open_level;
        item_6.content = Control.fightGUI.mols[30].des;
        item_6.prize = Control.fightGUI.mols[30].jiangli_des;
        item_6.func = FightGUI.Func.wujinta;
        items.Add(item_6);

        MenuItem item_7 = new MenuItem();
        item_7.id = 27;
        item_7.icon = guiRes.images[40];
        item_7.name = "竞技";
        item_7.level = Control.fightGUI.mols[31].open_level;
        item_7.content = Control.fightGUI.mols[31].des;
        item_7.prize = Control.fightGUI.mols[31].jiangli_des;
        item_7.func = FightGUI.Func.jingji;
        items.Add(item_7);

        MenuItem item_34 = new MenuItem();
        item_34.id = 34;
        item_34.icon = guiRes.images[42];
        item_34.name = "夺宝奇兵";
        item_34.level = Control.fightGUI.mols[34].open_level;
        item_34.content = Control.fightGUI.mols[34].des;
        item_34.prize = Control.fightGUI.mols[34].jiangli_des;
        item_34.func = FightGUI.Func.duobaoqibing;
        items.Add(item_34);
        MenuItem item_35 = new MenuItem();
        item_35.id = 35;
        item_35.icon = guiRes.images[45];
        item_35.name = "摇钱树";
        item_35.level = Control.fightGUI.mols[35].open_level;
        item_35.content = Control.fightGUI.mols[35].des;
        item_35.prize = Control.fightGUI.mols[35].jiangli_des;
        item_35.func = FightGUI.Func.yaoqianshu;
        items.Add(item_35);
        MenuItem item_36 = new MenuItem();
        item_36.id = 36;
        item_36.icon = guiRes.images[50];
        item_36.name = "擂台";
        item_36.level = Control.fightGUI.mols[36].open_level;
        item_36.content = Control.fightGUI.mols[36].des;
        item_36.prize = Control.fightGUI.mols[36].jiangli_des;
        item_36.func = FightGUI.Func.leitai;
        items.Add(item_36);
        MenuItem item_37 = new MenuItem();
        item_37.id = 37;
        item_37.icon = guiRes.images[58];
        item_37.name = "祭祀";
        item_37.level = Control.fightGUI.mols[37].open_level;
        item_37.content = Control.fightGUI.mols[37].des;
        item_37.prize = Control.fightGUI.mols[37].jiangli_des;
        item_37.func = FightGUI.Func.jisi;
        items.Add(item_37);
        MenuItem item_38 = new MenuItem();
        item_38.id = 38;
        item_38.icon = guiRes.images[60];
        item_38.name = "龙争虎斗";
        item_38.level = Control.fightGUI.mols[38].open_level;
        item_38.content = Control.fightGUI.mols[38].des;
        item_38.prize = Control.fightGUI.mols[38].jiangli_des;
        item_38.func = FightGUI.Func.longzhenghudou;
        items.Add(item_38);

        MenuItem item_39 = new MenuItem();
        item_39.id = 39;
        item_39.icon = guiRes.images[61];
        item_39.name = "极限塔";
        item_39.level = Control.fightGUI.mols[39].open_level;
        item_39.content = Control.fightGUI.mols[39].des;
        item_39.prize = Control.fightGUI.mols[39].jiangli_des;
        item_39.func = FightGUI.Func.jixianta;
        items.Add(item_39);

        MenuItem item_40 = new MenuItem();
        item_40.id = 40;
        item_40.icon = guiRes.images[68];
        item_40.name = "仙魔试炼";
        item_40.level = Control.fightGUI.mols[40].open_level;
        item_40.content = Control.fightGUI.mols[40].des;
        item_40.prize = Control.fightGUI.mols[40].jiangli_des;
        item_40.func = FightGUI.Func.xianmoshilian;
        items.Add(item_40);
    }
    public void Open()
    {
        // Requires Init to have run, since gdata is created there.
        gdata.isShow = true;
    }
    public void Close()
    {
        // Drops every reference and frees the resource; with gdata null, later Action and Draw
        // calls return at their first check.
        gdata = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        if (items != null)
        {
            items.Clear();
            items = null;
        }
        selectedString = null;
        activeBG = null;
        iconBG = null;
        line = null;
        contentStyle = null;
        sliderControl_1 = null;
        sliderControl_2 = null;
    }
    public void Action()
    {
        if (gdata == null || !gdata.isShow)
            return;
        // Polled here rather than in Draw; each slider gets its pane's content height and the
        // offsets are read by the next Window call.
        slider_1 = sliderControl_1.SliderUpDown(sideHeight_1, 0, false);
        slider_2 = sliderControl_2.SliderUpDown(sideHeight_2, 0, false);
    }
    public void Draw()
    {
        if (gdata == null || !gdata.isShow)
            return;
        GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);

    }
    private void Window(int windowID)
    {
        // Frame and background pieces, then the title, drawn in window-local coordinates.
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[100], "日常", CommonText.str22middleStyles[0]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
        GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
        GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
        GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
        //------------------------------------------------------------
        GUI.BeginGroup(guiRes.rects[21]);
        // The outer group clips to the grid area; the inner group is shifted by slider_1 and made
        // taller by sideHeight_1 so scrolled rows still fall inside it.
        GUI.BeginGroup(new Rect(0, slider_1, guiRes.rects[21].width, guiRes.rects[21].height + sideHeight_1));
        // i walks the list, j is the column 0–3 and row is i / 4; e.g. i = 6 gives row 1 and j =
        // 2, so the cell moves two column pitches right and one row pitch down.
        for (int i = 0, j = 0; i < items.Count; i++)
        {
            int row = i / 4;          
            Rect rectIcon = new Rect(iconRect.x + j * rectWidthSpace, iconRect.y + row * rectHeightSpace, iconRect.width, iconRect.height);
            Rect rectName = new Rect(nameRect.x + j * rectWidthSpace, nameRect.y + row * rectHeightSpace, nameRect.width, nameRect.height);
            Rect rectLevel = new Rect(levelRect.x + j * rectWidthSpace, levelRect.y + row * rectHeightSpace, levelRect.width, levelRect.height);
            Rect rectNotify = new Rect(notifyRect.x + j * rectWidthSpace, notifyRect.y + row * rectHeightSpace, notifyRect.width, notifyRect.width);
            GUI.DrawTexture(rectIcon, iconBG);
            GUI.DrawTexture(rectIcon, items[i].icon);
            // Only the selected cell swaps its name label for an enter button and gets the active
            // overlay.
            if (i == selectedItemId)
            {
                GUI.DrawTexture(rectIcon, activeBG);
                // Three states for the selected entry: level -1 gives a gray button that only
                // shows a not-open tip, a level at or below the player's iLevel gives a live
                // button, and a higher level gives a gray button whose result is ignored.
                if (items[i].level == -1)
                {
                    if (GUI.Button(rectName, "进入", CommonStyle.buttonGrayStyle2))
                    {
                        // The press acts only while sliderControl_1.IsClick is true.
                        if (sliderControl_1.IsClick)
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "系统暂未开放！", Color.green, false));
                    }
                }
                else if (items[i].level <= PlayerManager.player.iLevel)
                {
                    if (GUI.Button(rectName, "进入", CommonStyle.buttonStyle2))
                    {
                        if (sliderControl_1.IsClick)
                        {
                            // Sends the entry's MenuItem.id, not the list index, so GUIEvent opens
                            // the activity instead of changing the selection.
                            GUIEvent(items[i].id);
                            // Closes both groups and stops drawing for this frame, because
                            // GUIEvent has just closed this GUI and its state may now be null.
                            GUI.EndGroup();
                            GUI.EndGroup();
                            return;
                        }
                    }
                }
                else
                {
                    GUI.Button(rectName, "进入", CommonStyle.buttonGrayStyle2);
                }
            }
            else
            {
                // Unselected cells show the entry name as a colored label in place of the button.
                GUI.Label(rectName, "<color=#debd5c>" + items[i].name + "</color>", CommonText.str18middleStyles[2]);
            }
            // Badges come from FightGUI tables keyed by the entry's func: a true singleTwinklers
            // flag draws the plain badge, and a positive multiTwinklers count draws the badge with
            // the count on top.
            if (Control.fightGUI.singleTwinklers[items[i].func])
            {
                GUI.DrawTexture(rectNotify, guiRes.images[65]);
            }
            if (Control.fightGUI.multiTwinklers[items[i].func] > 0)
            {
                GUI.DrawTexture(rectNotify, guiRes.images[65]);
                // Inside this branch the count is already positive, so the label always shows the
                // count itself.
                GUI.Label(rectNotify, Control.fightGUI.multiTwinklers[items[i].func] > 0 ? Control.fightGUI.multiTwinklers[items[i].func].ToString() : "0", CommonText.str14middleStyles[2]);
            }
            // Invisible button over the icon, drawn after the icon and badge; it passes the list
            // index i, which GUIEvent treats as a selection.
            if (GUI.Button(rectIcon, string.Empty, GUIStyle.none))
            {
                GUIEvent(i);
            }
            // Each level text is drawn twice in style 11, offset one pixel up-left and one
            // down-right, then once on top to give an outline; the top style is 9 for not-open or
            // too-high levels and 3 for reachable ones.
            if (items[i].level == -1)
            {
                GUI.Label(new Rect(rectLevel.x - 1, rectLevel.y-1, rectLevel.width, rectLevel.height), "未开放", CommonText.str14rightStyles[11]);
                GUI.Label(new Rect(rectLevel.x +1, rectLevel.y+1, rectLevel.width, rectLevel.height), "未开放", CommonText.str14rightStyles[11]);
                GUI.Label(rectLevel, "未开放", CommonText.str14rightStyles[9]);
            }
            else if (items[i].level > PlayerManager.player.iLevel)
            {
                GUI.Label(new Rect(rectLevel.x - 1, rectLevel.y - 1, rectLevel.width, rectLevel.height), "LV" + items[i].level, CommonText.str14rightStyles[11]);
                GUI.Label(new Rect(rectLevel.x + 1, rectLevel.y + 1, rectLevel.width, rectLevel.height), "LV" + items[i].level, CommonText.str14rightStyles[11]);
                GUI.Label(rectLevel, "LV" + items[i].level, CommonText.str14rightStyles[9]);
            }
            else
            {
                GUI.Label(new Rect(rectLevel.x - 1, rectLevel.y - 1, rectLevel.width, rectLevel.height), "LV" + items[i].level, CommonText.str14rightStyles[11]);
                GUI.Label(new Rect(rectLevel.x + 1, rectLevel.y + 1, rectLevel.width, rectLevel.height), "LV" + items[i].level, CommonText.str14rightStyles[11]);
                GUI.Label(rectLevel, "LV" + items[i].level, CommonText.str14rightStyles[3]);
            }
            // After the fourth column j resets and a separator is drawn under that row; a final
            // row with fewer than four entries, like the last two of the 14, gets no line.
            if (j == 3)
            {
                j = 0;
                Rect rectLine = new Rect(lineRect.x, lineRect.y + row * rectHeightSpace, lineRect.width, lineRect.height);

                GUI.DrawTexture(rectLine, line);
            }
            else
                j++;
        }
        // Both groups opened for the grid must be closed before drawing the description pane.
        GUI.EndGroup();
        GUI.EndGroup();
        //------------------------------------------------------------
        GUI.BeginGroup(guiRes.rects[24]);
        // The description label is sideHeight_2 tall, the full measured text height, and slider_2
        // scrolls it inside the clipped pane.
        GUI.BeginGroup(new Rect(0, slider_2, guiRes.rects[24].width, guiRes.rects[24].height + sideHeight_2));
        GUI.Label(new Rect(0, 0, guiRes.rects[24].width, sideHeight_2), selectedString, contentStyle);
        GUI.EndGroup();
        GUI.EndGroup();
        //------------------------------------------------------------
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            // Returns right after the close event so nothing else is drawn or clicked in this
            // frame.
            GUIEvent(101);
            return;
        }
        // Bar rects come back in screen coordinates, so the window origin is subtracted to draw
        // them inside this window.
        if (sliderControl_1.IsNeedDrawBar)
        {
            GUI.Label(new Rect(sliderControl_1.SliderBarRect().x - gdata.x, sliderControl_1.SliderBarRect().y - gdata.y, sliderControl_1.SliderBarRect().width, sliderControl_1.SliderBarRect().height), "", CommonStyle.sliderBarStyle2);
        }
        if (sliderControl_2.IsNeedDrawBar)
        {
            GUI.Label(new Rect(sliderControl_2.SliderBarRect().x - gdata.x, sliderControl_2.SliderBarRect().y - gdata.y, sliderControl_2.SliderBarRect().width, sliderControl_2.SliderBarRect().height), "", CommonStyle.sliderBarStyle2);
        }
    }
    /// <summary>
    /// Builds rich text for the selected entry (description, blank line, reward heading, reward)
    /// and measures it at the pane width. This keeps sideHeight_2, and with it the scroll range,
    /// matched to the text Window draws.
    /// </summary>
    private void UpdateSelectedString()
    {
        selectedString = "<color=#9fa5c7>" + items[selectedItemId].content + "\n\n[奖励]: </color><color=white>" + items[selectedItemId].prize + "</color>";
        sideHeight_2 = contentStyle.CalcHeight(new GUIContent(selectedString), guiRes.rects[24].width);
    }
	public int CurrentClickButton()
	{
		return currentclientbtnIndex;
	}
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    { }
    public GuiData GetGUIData()
    {
        return gdata;
    }
    public void GUIEvent(int eventType)
    {
        // A filterEvent other than -1 lets through only that one event; every other event is
        // dropped before anything else happens.
        if (gdata.filterEvent != -1 && gdata.filterEvent != eventType)
            return;
        // The status type is recorded even for a window without focus, which returns just below
        // without sound or action.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus)
            return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        if (eventType == 101)
        {
            Control.guiManager.CloseGUI();
            return;
        }
        switch (eventType)
        {
            // List indices: only the selection and description change, and the GUI stays open.
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
                selectedItemId = eventType;
                UpdateSelectedString();
                break;
            // Entry ids: each of these except 36 closes this GUI before opening the activity
            // screen or calling that activity's manager.
            case 21:
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(new ChallengeGUI(0));
                break;
            case 22:
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(new LotteryGUI());
                break;
            case 23:
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(new BlessGUI());
                break;
            case 24:
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(ChooseTowerGUI.Instance());
                break;
            case 25:
                Control.guiManager.CloseGUI();
                Control.dailyAnswerManager.InitPlayerAnswer(true, null);
                break;
            case 26:
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(ChooseTrialsGUI.Instance());
                break;
            case 27:
                // Entering an activity with a single badge flag clears that flag so Window stops
                // drawing its badge.
                if (Control.fightGUI.singleTwinklers[FightGUI.Func.jingji] == true)
                {
                    Control.fightGUI.singleTwinklers[FightGUI.Func.jingji] = false;
                }
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(new AthleticsMainGUI());
                break;
            case 34:
                if (Control.fightGUI.singleTwinklers[FightGUI.Func.duobaoqibing] == true)
                {
                    Control.fightGUI.singleTwinklers[FightGUI.Func.duobaoqibing] = false;
                }
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(new ShowInfoGUI(true, Control.fightGUI.mols[34].des + "\n" + Control.fightGUI.mols[34].jiangli_des, "提示：", null));
                break;
            case 35:
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(MoneyTreeGUI.Instance());
                break;
            case 36:
                if (Control.fightGUI.singleTwinklers[FightGUI.Func.leitai] == true)
                {
                    Control.fightGUI.singleTwinklers[FightGUI.Func.leitai] = false;
                }
                // This case leaves the GUI open and only hands the request to the arena contest
                // manager.
                Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
                break;
            case 37:
                if (Control.fightGUI.singleTwinklers[FightGUI.Func.jisi] == true)
                    {
                        Control.fightGUI.singleTwinklers[FightGUI.Func.jisi] = false;
                    }
                Control.guiManager.CloseGUI();
                FeteManager.TrackFeteNPC(0);
                break;
            case 38:
                if (Control.fightGUI.singleTwinklers[FightGUI.Func.longzhenghudou] == true)
                {
                    Control.fightGUI.singleTwinklers[FightGUI.Func.longzhenghudou] = false;
                }
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(new GuildMatchGUI(MatchEventType.GuildMatch));
                break;
            case 39:
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(ChooseLimitTowerGUI.Instance());
                break;
            case 40:
                Control.guiManager.CloseGUI();
                Control.dailyLoginManager.InitTrials(true, null);
                break;
        }
    }
    public void SetFoucs(bool ok)
    {
        // Focus is passed on to both sliders so they follow this window's focus state.
        gdata.isFocus = ok;
        sliderControl_1.SetFoucs(ok);
        sliderControl_2.SetFoucs(ok);
    }
}
