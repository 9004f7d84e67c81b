/*
 * Shows the recharge reward activity stored under key 6 in the recharge awards manager, as a panel
 * inside a parent pay activity window. The first pack gets a fixed strip at the top, and each suit
 * of the later packs becomes one row in a vertically sliding list. Init must run before Draw,
 * because it reads the activity, sizes the list, allocates per-row scroll positions and loads
 * textures. Close calls Free, which releases all of that, so Init is needed again before reuse.
 * Item taps and claim buttons store ids in fields and hand off to GUIEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiDayPayGUI : IGUI
{
    private GUIResource guiRes = null;
    private GuiData gdata = null;

    /// <summary>
    /// pam is the parent used for positioning; parentGUI holds the same parent but Free never
    /// clears it, so Init can restore pam after a Close.
    /// </summary>
    private PayActivityMainGUI pam = null;
    private PayActivityMainGUI parentGUI = null;
    private SliderControl sliderControl = null;
    /// <summary>
    /// Vertical offset of the sliding list, written by Action and applied to the inner group in
    /// ShowArea.
    /// </summary>
    private float sliderY = 0;
    /// <summary>
    /// Scrollable height of the list: the number of suits across every pack times one row height;
    /// stays 0 when the activity has no packs.
    /// </summary>
    private float sideHeight = 0;

    private Activity act = null;
    private string actTimeDes = string.Empty;
    private GUIStyle labelStyle = null;

    private Texture2D picTexture = null;

    public int selectType = 0;
    public int tempSelectType = 0;

    /// <summary>
    /// heightSpace is the height of one list row and widthSpace the width of one item cell; both
    /// are read from the layout in Init.
    /// </summary>
    private float heightSpace = 0.0f;
    private float widthSpace = 0.0f;
    /// <summary>
    /// rect_3, rect_4 and rect_5 are stored relative to rects[14], because they are drawn inside an
    /// area that starts at rect_7.
    /// </summary>
    private Rect rect_2;
    private Rect rect_3;
    private Rect rect_4;
    private Rect rect_5;
    private Rect rect_7;
    private Rect rect_8;

    /// <summary>
    /// Screen origin of this panel, taken from the parent window in Init.
    /// </summary>
    private int TEMP_X = 0;
    private int TEMP_Y = 0;

    /// <summary>
    /// Target of the next claim, filled in just before GUIEvent(1) reads it.
    /// </summary>
    private int act_id = 0;
    private int pack_id = 0;
    private int set_id = 0;

    public MultiDayPayGUI(PayActivityMainGUI mainGUI){
        pam = mainGUI;
        parentGUI = mainGUI;
    }
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_MultiDayPayGUI;

        guiRes = new GUIResource("MultiDayPayGUI", true);
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        labelStyle = new GUIStyle();
        labelStyle.richText = true;
        labelStyle.wordWrap = true;
        labelStyle.normal.textColor = Color.white;
        labelStyle.alignment = TextAnchor.MiddleLeft;
        labelStyle.font = CommonFont.commonFont;
        labelStyle.fontSize = CommonFont.smallSize;

        Dictionary<int, Activity> _acs = Control.rechargeAwardsManager.acts;
        // If key 6 is missing, act stays null, vects is not allocated and sideHeight stays 0.
        if (_acs.TryGetValue(6, out act))
        {
                int _count = 0;
                if (act.packs != null)
                {
                    // Uses rich-text colour tags, which labelStyle can render because richText is
                    // on.
                    actTimeDes = string.Format("活动时间：<color=lime>{0}</color> 至 <color=lime>{1}</color>",act.start_time,act.end_time);
                    foreach (Pack _p in act.packs)
                    {
                        _count += _p.suits.Count;
                    }
                    // Example: packs with 1, 2 and 3 suits give _count 6, so sideHeight is six row
                    // heights.
                    sideHeight = _count * guiRes.rects[3].height;
                    
                    // One horizontal scroll position per suit; ShowArea indexes this array with a
                    // running suit counter.
                    vects = new Vector2[_count];
                    for (int i = 0; i < vects.Length; i++)
                    {
                        vects[i] = Vector2.zero;
                    }
                }
                else
                {
                    actTimeDes = string.Empty;
                    sideHeight = 0;
                }
        }


        picTexture = Resources.Load("UI3/sys1_cz_libao", typeof(Texture2D)) as Texture2D;

        heightSpace = guiRes.rects[3].height;
        widthSpace = guiRes.rects[54].width;
        rect_2 = new Rect(guiRes.rects[2].x, guiRes.rects[2].y, guiRes.rects[2].width, guiRes.rects[2].height);
        // Subtracting rects[14] turns absolute layout positions into positions inside the item
        // area.
        rect_3 = new Rect(guiRes.rects[49].x - guiRes.rects[14].x, guiRes.rects[49].y - guiRes.rects[14].y, guiRes.rects[49].width, guiRes.rects[49].height);
        rect_4 = new Rect(guiRes.rects[16].x - guiRes.rects[14].x, guiRes.rects[16].y - guiRes.rects[14].y, guiRes.rects[16].width, guiRes.rects[16].height);
        rect_5 = new Rect(guiRes.rects[56].x - guiRes.rects[14].x, guiRes.rects[56].y - guiRes.rects[14].y, guiRes.rects[56].width, guiRes.rects[56].height);
        rect_7 = new Rect(guiRes.rects[14].x, guiRes.rects[14].y, guiRes.rects[14].width, guiRes.rects[14].height);
        rect_8 = new Rect(guiRes.rects[95].x, guiRes.rects[95].y, guiRes.rects[95].width, guiRes.rects[95].height);

        // Free nulls pam, so it is restored here for a reopened panel.
        pam = parentGUI;
        // The parent's window position plus its child-area offset. The slider's rect is shifted by
        // this origin, while ShowArea draws rects[1] without it.
        TEMP_X = pam.GetGUIData().x + (int)pam.SonGUIRect.x;
        TEMP_Y = pam.GetGUIData().y + (int)pam.SonGUIRect.y;

        sliderControl = new SliderControl(new Rect(guiRes.rects[1].x + TEMP_X, guiRes.rects[1].y + TEMP_Y, guiRes.rects[1].width, guiRes.rects[1].height), Control.inputManager);

        // Loads the shared item background textures; Free passes false to release them, so the two
        // calls stay paired.
        CommonTexture2.LoadPropsColorBGSquare(true);
        CommonTexture2.LoadPropsBGSquare(true);

        sliderControl.SlideToTop();
    }

    /// <summary>
    /// Reverses Init. After Free, Draw and Action do nothing because gdata is null.
    /// </summary>
    private void Free()
    {
        pam = null;

        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }

        gdata = null;
        act = null;
        labelStyle = null;

        // Releases the texture loaded through Resources.Load in Init.
        Resources.UnloadAsset(picTexture);
        picTexture = null;

        sliderControl = null;

        CommonTexture2.LoadPropsColorBGSquare(false);
        CommonTexture2.LoadPropsBGSquare(false);

        actTimeDes = null;
        vects = null;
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
        // The list only moves while this panel has focus.
        if (sliderControl != null && gdata != null && gdata.isFocus)
        {
            sliderY = sliderControl.SliderUpDown(sideHeight, 0, false);
        }
    }
    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            ShowArea();
        }
    }

    /// <summary>
    /// Draws the sliding list first, then the fixed top strip for pack 0, then the description
    /// footer.
    /// </summary>
    private void ShowArea()
    {
        GUI.DrawTexture(guiRes.rects[126], guiRes.images[126]);

        // The outer group clips to rects[1]. The inner group is shifted by sliderY and is
        // sideHeight taller, so rows below the visible part still fall inside it.
        GUI.BeginGroup(guiRes.rects[1]);

        GUI.BeginGroup(new Rect(0, sliderY, guiRes.rects[1].width, guiRes.rects[1].height + sideHeight));

        float _allHeight = 0.0f;
        if (act.packs != null)
        {
            int _vectIndex = 0;
            // Starts at pack 1 because pack 0 is drawn in the top strip. _vectIndex counts suits
            // across these packs in order.
            for (int i = 1; i < act.packs.Length; i++)
            {
                for (int j = 0; j < act.packs[i].suits.Count; j++)
                {
                    GUI.DrawTexture(new Rect(rect_2.x, rect_2.y + _allHeight, rect_2.width, rect_2.height), guiRes.images[29]);
                    // When a pack has several suits, each row gets a numbered optional-set tag,
                    // counting from 1.
                    if (act.packs[i].suits.Count > 1)
                        GUI.Label(new Rect(rect_2.x, rect_2.y + _allHeight, rect_2.width, rect_2.height), act.packs[i].name + "<color=lime>[可选套餐" + (j + 1) + "]</color>", CommonText.str22middleStyles[0]);
                    else
                        GUI.Label(new Rect(rect_2.x, rect_2.y + _allHeight, rect_2.width, rect_2.height), act.packs[i].name, CommonText.str22middleStyles[0]);

                    // The area is moved down by the current row offset, so the rects stored
                    // relative to rects[14] land in the right row.
                    GUILayout.BeginArea(new Rect(rect_7.x, rect_7.y + _allHeight, rect_7.width, rect_7.height));

                    int _len = 0;
                    float _scorllWidth = 0;
                    if (act.packs[i].suits[j].pas != null)
                    {
                        // Content width is one cell per item plus one per prize. Example: 3 items,
                        // 2 prizes and widthSpace 80 give 400, with the prizes at 240 and 320.
                        _scorllWidth += act.packs[i].suits[j].pas.Length * widthSpace;
                    }
                    if (act.packs[i].suits[j].prizes != null)
                    {
                        _scorllWidth += act.packs[i].suits[j].prizes.Length * widthSpace;
                    }

                    // The returned position is written back into vects so each row keeps its own
                    // horizontal scroll between frames.
                    vects[_vectIndex] = GUI.BeginScrollView(new Rect(0, 0, rect_7.width, guiRes.rects[54].height), vects[_vectIndex], new Rect(0, 0, _scorllWidth, rect_7.height), false, false);

                    if (act.packs[i].suits[j].pas != null)
                    {
                        for (int k = 0; k < act.packs[i].suits[j].pas.Length; k++)
                        {
                            Rect rect_3_temp = new Rect(k * widthSpace, 0, rect_3.width, rect_3.height);
                            Rect rect_5_temp = new Rect(rect_5.x + k * widthSpace, rect_5.y, rect_5.width, rect_5.height);

                            GUI.DrawTexture(rect_3_temp, CommonTexture2.PropsBGSquare);
                            GUI.DrawTexture(rect_3_temp, act.packs[i].suits[j].pas[k].propsTexture);
                            // Only a quality of 1 to 7 draws a coloured frame, using the value as
                            // the index into PropsColorBGSquare.
                            if (act.packs[i].suits[j].pas[k].pinzhi > 0 && act.packs[i].suits[j].pas[k].pinzhi <= 7)
                            {
                                if (act.packs[i].suits[j].pas[k].pinzhi < 5)
                                    GUI.DrawTexture(rect_3_temp, CommonTexture2.PropsColorBGSquare[act.packs[i].suits[j].pas[k].pinzhi]);
                                else
                                    GUI.DrawTexture(rect_3_temp, CommonTexture2.PropsColorBGSquare[act.packs[i].suits[j].pas[k].pinzhi]);
                            }
                            // A tap counts only when the slider also reports IsClick. The item id
                            // goes into tempInt before GUIEvent(5) reads it.
                            if (GUI.Button(rect_3_temp, string.Empty, GUIStyle.none) && sliderControl.IsClick)
                            {
                                tempInt = act.packs[i].suits[j].pas[k].id;
                                GUIEvent(5);
                            }
                            GUI.DrawTexture(rect_5_temp, guiRes.images[29]);
                            // The count is drawn once with style 11 shifted by one pixel, then
                            // with style 2 on top, giving a shadow.
                            GUI.Label(new Rect(rect_5_temp.x + 1.0f, rect_5_temp.y + 1.0f, rect_5_temp.width, rect_5_temp.height), "" + act.packs[i].suits[j].pas[k].count, CommonText.str14rightStyles[11]);
                            GUI.Label(rect_5_temp, "" + act.packs[i].suits[j].pas[k].count, CommonText.str14rightStyles[2]);
                        }
                        _len = act.packs[i].suits[j].pas.Length;
                    }
                    if (act.packs[i].suits[j].prizes != null)
                    {
                        for (int k = 0; k < act.packs[i].suits[j].prizes.Length; k++)
                        {
                            // Prize cells continue after the item cells, so their column is offset
                            // by _len.
                            Rect rect_3_temp = new Rect((_len + k) * widthSpace, 0, rect_3.width, rect_3.height);
                            Rect rect_5_temp = new Rect(rect_5.x + (_len + k) * widthSpace, rect_5.y, rect_5.width, rect_5.height);
                            Rect rect_4_temp = new Rect(rect_4.x + (_len + k) * widthSpace, rect_4.y, rect_4.width, rect_4.height);

                            GUI.DrawTexture(rect_3_temp, CommonTexture2.PropsBGSquare);
                            GUI.DrawTexture(rect_3_temp, picTexture);
                            // The reward name is drawn at +1 and −1 offsets in style 11, then in
                            // style 7 on top, giving an outlined label.
                            GUI.Label(new Rect(rect_4_temp.x + 1.0f, rect_4_temp.y + 1.0f, rect_4_temp.width, rect_4_temp.height), PackageManager.strEnumReward[(int)act.packs[i].suits[j].prizes[k].type], CommonText.str18middleStyles[11]);
                            GUI.Label(new Rect(rect_4_temp.x - 1.0f, rect_4_temp.y - 1.0f, rect_4_temp.width, rect_4_temp.height), PackageManager.strEnumReward[(int)act.packs[i].suits[j].prizes[k].type], CommonText.str18middleStyles[11]);
                            GUI.Label(rect_4_temp, PackageManager.strEnumReward[(int)act.packs[i].suits[j].prizes[k].type], CommonText.str18middleStyles[7]);
                            GUI.DrawTexture(rect_5_temp, guiRes.images[29]);
                            GUI.Label(rect_5_temp, "" + act.packs[i].suits[j].prizes[k].count, CommonText.str14rightStyles[2]);
                        }
                    }
                    GUI.EndScrollView();
                    GUILayout.EndArea();

                    // times 0 shows a grey claim button and a negative value a grey "claimed"
                    // button; neither result is checked. Only a positive value shows an active
                    // button with the remaining count.
                    if (act.packs[i].times == 0)
                    {
                        GUI.Button(new Rect(rect_8.x, rect_8.y + _allHeight, rect_8.width, rect_8.height), "领取", CommonStyle.buttonGrayStyle2);
                    }
                    else if (act.packs[i].times < 0) {
                        GUI.Button(new Rect(rect_8.x, rect_8.y + _allHeight, rect_8.width, rect_8.height), "已领取", CommonStyle.buttonGrayStyle2);
                    }
                    else if (GUI.Button(new Rect(rect_8.x, rect_8.y + _allHeight, rect_8.width, rect_8.height), "领取(" + act.packs[i].times + ")", CommonStyle.buttonStyle2))
                    {
                        // The ids are stored first because GUIEvent(1) takes them from these
                        // fields.
                        act_id = act.id;
                        pack_id = act.packs[i].id;
                        set_id = act.packs[i].suits[j].id;
                        GUIEvent(1);
                    }
                    // Move to the next row and the next scroll slot.
                    _allHeight += heightSpace;
                    _vectIndex++;
                }
            }
        }

        GUI.EndGroup();

        if (sliderControl != null)
        {
            // Drawn after the inner group ends, so the arrow does not move with the list.
            sliderControl.DrawFlashingArrow(false);
        }

        GUI.EndGroup();

        GUI.DrawTexture(guiRes.rects[4], guiRes.images[29]);

        GUI.DrawTexture(guiRes.rects[12], guiRes.images[29]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[20]);


        // The top strip shows only the first suit of pack 0.
        if (act.packs != null && act.packs.Length > 0)
        {
            GUI.Label(guiRes.rects[12], act.packs[0].name, CommonText.str22middleStyles[0]);

            float _w = 0;
            if (act.packs[0].suits[0].pas != null)
            {
                _w += act.packs[0].suits[0].pas.Length * widthSpace;
            }
            if (act.packs[0].suits[0].prizes != null)
            {
                _w += act.packs[0].suits[0].prizes.Length * widthSpace;
            }

            // vect_1 keeps the horizontal scroll of the top strip between frames.
            vect_1 = GUI.BeginScrollView(guiRes.rects[8], vect_1, new Rect(0, 0, _w, guiRes.rects[8].height), false, false);

            int _len = 0;
            if (act.packs[0].suits[0].pas != null)
            {
                for (int i = 0; i < act.packs[0].suits[0].pas.Length; i++)
                {
                    Rect rect_l = new Rect(i * widthSpace, 0, guiRes.rects[5].width, guiRes.rects[5].height);
                    // The y is relative to rects[8] because the cell is drawn inside the scroll
                    // view placed there.
                    Rect rect_r = new Rect(i * widthSpace, guiRes.rects[7].y - guiRes.rects[8].y, guiRes.rects[7].width, guiRes.rects[7].height);

                    GUI.DrawTexture(rect_l, CommonTexture2.PropsBGSquare);
                    GUI.DrawTexture(rect_l, act.packs[0].suits[0].pas[i].propsTexture);
                    if (act.packs[0].suits[0].pas[i].pinzhi > 0 && act.packs[0].suits[0].pas[i].pinzhi <= 7)
                    {
                        if (act.packs[0].suits[0].pas[i].pinzhi < 5)
                            GUI.DrawTexture(rect_l, CommonTexture2.PropsColorBGSquare[act.packs[0].suits[0].pas[i].pinzhi]);
                        else
                            GUI.DrawTexture(rect_l, CommonTexture2.PropsColorBGSquare[act.packs[0].suits[0].pas[i].pinzhi]);
                    }
                    // Unlike list rows, this tap is not gated on the slider's IsClick; the strip
                    // lies outside the sliding group.
                    if (GUI.Button(rect_l, string.Empty, GUIStyle.none))
                    {
                        tempInt = act.packs[0].suits[0].pas[i].id;
                        GUIEvent(5);
                    }
                    GUI.DrawTexture(rect_r, guiRes.images[29]);
                    GUI.Label(new Rect(rect_r.x + 1.0f, rect_r.y + 1.0f, rect_r.width, rect_r.height), "" + act.packs[0].suits[0].pas[i].count, CommonText.str14rightStyles[11]);
                    GUI.Label(rect_r, "" + act.packs[0].suits[0].pas[i].count, CommonText.str14rightStyles[2]);
                }

                _len  = act.packs[0].suits[0].pas.Length;
            }
            if (act.packs[0].suits[0].prizes != null)
            {
                for (int i = 0; i < act.packs[0].suits[0].prizes.Length; i++)
                {
                    Rect rect_l = new Rect((_len + i) * widthSpace, 0, guiRes.rects[5].width, guiRes.rects[5].height);
                    Rect rect_r = new Rect((_len + i) * widthSpace, guiRes.rects[7].y - guiRes.rects[8].y, guiRes.rects[7].width, guiRes.rects[7].height);
                    Rect rect_rs = new Rect((_len + i) * widthSpace, guiRes.rects[9].y - guiRes.rects[8].y, guiRes.rects[9].width, guiRes.rects[9].height);

                    GUI.DrawTexture(rect_l, CommonTexture2.PropsBGSquare);
                    GUI.DrawTexture(rect_l, picTexture);
                    GUI.Label(new Rect(rect_rs.x + 1.0f, rect_rs.y + 1.0f, rect_rs.width, rect_rs.height), PackageManager.strEnumReward[(int)act.packs[0].suits[0].prizes[i].type], CommonText.str18middleStyles[11]);
                    GUI.Label(new Rect(rect_rs.x - 1.0f, rect_rs.y - 1.0f, rect_rs.width, rect_rs.height), PackageManager.strEnumReward[(int)act.packs[0].suits[0].prizes[i].type], CommonText.str18middleStyles[11]);
                    GUI.Label(rect_rs, PackageManager.strEnumReward[(int)act.packs[0].suits[0].prizes[i].type], CommonText.str18middleStyles[7]);
                    GUI.DrawTexture(rect_r, guiRes.images[29]);
                    GUI.Label(rect_r, "" + act.packs[0].suits[0].prizes[i].count, CommonText.str14rightStyles[2]);
                }
            }
            GUI.EndScrollView();

            // Same button rules as the list rows, using pack 0 and its first suit.
            if (act.packs[0].times == 0)
            {
                GUI.Button(guiRes.rects[10], "领取", CommonStyle.buttonGrayStyle2);
            }
            else if(act.packs[0].times < 0)
            {
                GUI.Button(guiRes.rects[10], "已领取", CommonStyle.buttonGrayStyle2);
            }
            else if (GUI.Button(guiRes.rects[10], "领取(" + act.packs[0].times + ")", CommonStyle.buttonStyle2))
            {
                act_id = act.id;
                pack_id = act.packs[0].id;
                set_id = act.packs[0].suits[0].id;
                GUIEvent(1);
            }
        }


        GUI.DrawTexture(guiRes.rects[29], guiRes.images[29]);
        // The activity description in orange, then the time line, which is empty when the activity
        // has no packs.
        GUI.Label(guiRes.rects[29], "<color=orange>" + act.des + "</color>\n" + actTimeDes, labelStyle);
    }

    public int CurrentClickButton()
    {
        // Always 0.
        return 0;
    }
    public void DrawHintBox(Rect targetposition, bool showme, HintType type) { }
    public GuiData GetGUIData()
    {
        return gdata;
    }
    //事件类型   1表示点击领取按钮
    public void GUIEvent(int eventType)
    {
        // The event type is recorded even when the checks below drop the event. Event 1 claims
        // with the stored ids, and event 5 opens item info for tempInt.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;

        switch (eventType)
        {
            case 1:
                Control.rechargeAwardsManager.GetAwards(true, act_id, pack_id, set_id);
                break;
            case 5:
                Control.guiManager.OpenGUI(new PropsInfoGUI(tempInt,false));
                break;
            default:
                break;
        }
    }
    public void SetFoucs(bool ok)
    {
        // Passes focus on to the slider as well, so the list only slides while this panel is
        // focused.
        gdata.isFocus = ok;
        if (sliderControl != null)
        {
            sliderControl.SetFoucs(ok);
        }
    }

    /// <summary>
    /// Allocated in Init only when the activity has packs; Free sets it back to null.
    /// </summary>
    public Vector2[] vects = null;
    /// <summary>
    /// Id of the last tapped item, read by event 5.
    /// </summary>
    private int tempInt = 0;

    public Vector2 vect_1;
}
