/*
 * Shows the first-recharge activity panel: the headline item of the selected suit, a horizontally
 * sliding strip of that suit's other items and prizes, the activity text, and claim and suit
 * buttons. Init must run first, because it builds gdata, the layout, the slider and the activity
 * with key 1 and its first suit; Open then lets Draw render. Each frame Action stores the slider's
 * value in sliderW, and Draw shifts the strip by it. Clicks store ids in fields and go through
 * GUIEvent, which acts only while the panel has focus. Close frees everything and nulls gdata, so
 * Draw and Action then do nothing.
 */
using System;
using UnityEngine;

public class FirstPayGUI : IGUI
{
    PayActivityMainGUI pam;
    Activity act;

    GUIResource guiRes;
    GuiData gdata;
    GUIStyle labelStyle;

    Texture2D image_1;
    Texture2D image_2;

    Suit suit;

    /// <summary>
    /// Horizontal step between strip cells, taken from the width of layout rect 54.
    /// </summary>
    float widthSpace;

    Texture2D picTexture;
    SliderControl sliderControl;

    /// <summary>
    /// Horizontal offset of the inner scroll group, refreshed in Action from the slider and
    /// starting at 0.
    /// </summary>
    float sliderW;
    /// <summary>
    /// Total width the strip content spans, computed once in Init from the initial suit.
    /// </summary>
    float sideWidth;
    string actTimeDes = string.Empty;

    public FirstPayGUI(PayActivityMainGUI mainGUI)
    {
        pam = mainGUI;
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_FirstPayGUI;

        guiRes = new GUIResource("FirstPayGUI");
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

        // If activity key 1 is missing, act and suit stay null, and Draw returns early because
        // suit is null.
        if (Control.rechargeAwardsManager.acts.TryGetValue(1, out act))
        {
            image_1 = Resource.GetIcon(act.image_1);
            image_2 = Resource.GetIcon(act.image_2);

            if (act.packs != null && act.packs.Length > 0)
            {
                // The panel starts on the first pack's first suit, matching suitId's initial 0.
                suit = act.packs[0].suits[0];
            }
        }
        picTexture = Resources.Load("UI3/sys1_cz_libao", typeof(Texture2D)) as Texture2D;

        widthSpace = guiRes.rects[54].width;

        // The slider works in screen coordinates, so the parent panel's position and its
        // SonGUIRect offset are added to strip rect 25, which is panel-relative.
        int TEMP_X = pam.GetGUIData().x + (int)pam.SonGUIRect.x;
        int TEMP_Y = pam.GetGUIData().y + (int)pam.SonGUIRect.y;
        sliderControl = new SliderControl(new Rect(guiRes.rects[25].x + TEMP_X, guiRes.rects[25].y + TEMP_Y, guiRes.rects[25].width, guiRes.rects[25].height), Control.inputManager);

        // Counts strip cells: for example, 4 pas and 2 prizes give (4 + 2 - 1) * w = 5w, because
        // pas[0] is shown separately as the headline.
        if (suit == null)
        {
            sideWidth = 0;
        }
        else if (suit.prizes != null)
        {
            sideWidth = (suit.pas.Length + suit.prizes.Length - 1) * guiRes.rects[54].width;
        }
        else
        {
            sideWidth = (suit.pas.Length - 1) * guiRes.rects[54].width;
        }
        sliderW = 0;

        if (act != null)
        {
            actTimeDes = string.Format("活动时间：<color=lime>{0}</color> 至 <color=lime>{1}</color>", act.start_time, act.end_time);
        }

        // Offsets of the count badge (rect 56) and prize label (rect 24) from the strip origin
        // (rect 25), so each cell places them by adding its own x.
        X_1 = guiRes.rects[56].x - guiRes.rects[25].x;
        X_2 = guiRes.rects[24].x - guiRes.rects[25].x;
        Y_1 = guiRes.rects[56].y - guiRes.rects[25].y;
        Y_2 = guiRes.rects[24].y - guiRes.rects[25].y;

        //需要道具的颜色，和方块背景
        CommonTexture2.LoadPropsColorBGSquare(true);
        CommonTexture2.LoadPropsBGSquare(true);
    }

    /// <summary>
    /// Undoes Init: it releases the activity icons and the loaded texture, and passes false to the
    /// CommonTexture2 loaders that Init called with true.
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

        labelStyle = null;

        // The icons are freed by the activity's image keys, so this must happen before act is
        // cleared.
        if (act != null)
        {
            Resource.FreeIcon(act.image_1);
            Resource.FreeIcon(act.image_2);
        }
        image_1 = null;
        image_2 = null;

        act = null;

        Resources.UnloadAsset(picTexture);
        picTexture = null;

        actTimeDes = null;

        sliderControl = null;

        CommonTexture2.LoadPropsColorBGSquare(false);
        CommonTexture2.LoadPropsBGSquare(false);
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        // After this gdata is null, so Init must run again before Open can be used.
        Free();
    }

    public void Action()
    {
        // The strip slides only while the panel has focus; sideWidth and 0 are passed as the
        // slider's bounds.
        if (sliderControl != null && gdata != null && gdata.isFocus)
        {
            sliderW = sliderControl.SliderLeftRight(sideWidth, 0);
        }
    }

    public void Draw()
    {
        // Drawing is skipped after Close, which sets gdata to null, before Open, and when the
        // activity has no suit to show.
        if (gdata == null || gdata.isShow == false || suit == null) return;

        ShowArea();
    }

    void ShowArea()
    {
        GUI.DrawTexture(guiRes.rects[126], guiRes.images[126]);

        GUI.DrawTexture(guiRes.rects[129], guiRes.images[129]);
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);

        GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
        // Rect 30 reuses image 28.
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[28]);

        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        if (act != null)
        {
            GUI.DrawTexture(guiRes.rects[1], image_1);
            GUI.DrawTexture(guiRes.rects[6], image_2);

            // The headline item pas[0] is drawn outside the strip as layers: background square,
            // item icon, then a quality frame.
            GUI.DrawTexture(guiRes.rects[7], CommonTexture2.PropsBGSquare);
            GUI.DrawTexture(guiRes.rects[7], suit.pas[0].propsTexture);
            // A quality frame is drawn only for pinzhi 1 to 7, which indexes PropsColorBGSquare;
            // both branches draw the same thing.
            if (suit.pas[0].pinzhi > 0 && suit.pas[0].pinzhi <= 7)
            {
                if (suit.pas[0].pinzhi < 5)
                {
                    GUI.DrawTexture(guiRes.rects[7], CommonTexture2.PropsColorBGSquare[suit.pas[0].pinzhi]);
                }
                else
                {
                    GUI.DrawTexture(guiRes.rects[7], CommonTexture2.PropsColorBGSquare[suit.pas[0].pinzhi]);
                }
            }

            // An invisible button over the icon; the item id goes into tempInt because GUIEvent
            // takes only the event type.
            if (GUI.Button(guiRes.rects[7], string.Empty, GUIStyle.none))
            {
                tempInt = suit.pas[0].id;
                GUIEvent((int)GameStatus.GameType_PropsInfo_Open);
            }

            GUI.DrawTexture(guiRes.rects[26], guiRes.images[129]);
            // The count is drawn twice: once shifted by one pixel in style 11 and then in style 2
            // on top, which gives it a shadow.
            GUI.Label(new Rect(guiRes.rects[26].x + 1, guiRes.rects[26].y + 1, guiRes.rects[26].width, guiRes.rects[26].height), string.Empty + suit.pas[0].count, CommonText.str18rightStyles[11]);
            GUI.Label(guiRes.rects[26], string.Empty + suit.pas[0].count, CommonText.str18rightStyles[2]);

            GUI.Label(guiRes.rects[14], suit.pas[0].name, CommonText.str18middleStyles[0]);
            GUI.Label(guiRes.rects[8], act.packs[0].pack_value, CommonText.str22middleStyles[2]);
        }

        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);

        // The outer group clips to strip rect 25; the inner group is shifted by sliderW and is
        // wide enough for every cell plus the visible width.
        GUI.BeginGroup(guiRes.rects[25]);
        GUI.BeginGroup(new Rect(sliderW, 0, sideWidth + guiRes.rects[25].width, guiRes.rects[25].height));
        int startIndex = 0;

        if (suit.pas != null)
        {
            // Starts at 1 because pas[0] is the headline; startIndex counts the cells drawn so
            // prizes follow the items, e.g. 4 pas fill cells 0 to 2 and prizes start at cell 3.
            for (int i = 1; i < suit.pas.Length; ++i)
            {
                Rect r = new Rect(startIndex * widthSpace, 0, guiRes.rects[5].width, guiRes.rects[5].height);
                Rect r1 = new Rect(X_1 + startIndex * widthSpace, Y_1, guiRes.rects[56].width, guiRes.rects[56].height);
                GUI.DrawTexture(r, CommonTexture2.PropsBGSquare);
                GUI.DrawTexture(r, suit.pas[i].propsTexture);
                if (suit.pas[i].pinzhi > 0 && suit.pas[i].pinzhi <= 7)
                {
                    if (suit.pas[i].pinzhi < 5)
                    {
                        GUI.DrawTexture(r, CommonTexture2.PropsColorBGSquare[suit.pas[i].pinzhi]);
                    }
                    else
                    {
                        GUI.DrawTexture(r, CommonTexture2.PropsColorBGSquare[suit.pas[i].pinzhi]);
                    }
                }

                if (GUI.Button(r, string.Empty, GUIStyle.none))
                {
                    tempInt = suit.pas[i].id;
                    GUIEvent((int)GameStatus.GameType_PropsInfo_Open);
                }

                GUI.DrawTexture(r1, guiRes.images[129]);
                GUI.Label(new Rect(r1.x + 1, r1.y + 1, r1.width, r1.height), string.Empty + suit.pas[i].count, CommonText.str14rightStyles[11]);
                GUI.Label(r1, string.Empty + suit.pas[i].count, CommonText.str14rightStyles[2]);

                startIndex++;
            }
        }

        if (suit.prizes != null)
        {
            for (int i = 0; i < suit.prizes.Length; ++i)
            {
                // Prize cells show the shared picTexture and the reward type's name rather than an
                // item icon.
                Rect r = new Rect((startIndex + i) * widthSpace, 0, guiRes.rects[5].width, guiRes.rects[5].height);
                Rect r1 = new Rect(X_1 + (startIndex + i) * widthSpace, Y_1, guiRes.rects[56].width, guiRes.rects[56].height);
                Rect r2 = new Rect(X_2 + (startIndex + i) * widthSpace, Y_2, guiRes.rects[24].width, guiRes.rects[24].height);
                GUI.DrawTexture(r, CommonTexture2.PropsBGSquare);
                GUI.DrawTexture(r, picTexture);
                // The name is drawn at +1 and -1 pixel offsets in style 11 under style 7, which
                // outlines the text.
                GUI.Label(new Rect(r2.x + 1, r2.y + 1, r2.width, r2.height), PackageManager.strEnumReward[suit.prizes[i].type], CommonText.str18middleStyles[11]);
                GUI.Label(new Rect(r2.x - 1, r2.y - 1, r2.width, r2.height), PackageManager.strEnumReward[suit.prizes[i].type], CommonText.str18middleStyles[11]);
                GUI.Label(r2, PackageManager.strEnumReward[suit.prizes[i].type], CommonText.str18middleStyles[7]);

                GUI.DrawTexture(r1, guiRes.images[129]);
                GUI.Label(r1, string.Empty + suit.prizes[i].count, CommonText.str14rightStyles[2]);
            }
        }

        GUI.EndGroup();

        // The arrow is drawn inside the outer group, so it is clipped to the strip.
        if (sliderControl != null)
        {
            sliderControl.DrawFlashingArrow(true);
        }

        GUI.EndGroup();

        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);

        GUI.DrawTexture(guiRes.rects[9], guiRes.images[129]);
        // act is used here without a check; suit is set only when act was found, and Draw has
        // already returned on a null suit.
        GUI.Label(guiRes.rects[9], "<color=orange>" + act.des + "</color>\n" + actTimeDes, labelStyle);

        // times 0 shows a disabled claim button, a negative value shows it as claimed, and a
        // positive value shows the remaining count and is clickable.
        if (act.packs[0].times == 0)
        {
            GUI.Button(guiRes.rects[95], "领取", CommonStyle.buttonGrayStyle2);
        }
        else if (act.packs[0].times < 0)
        {
            GUI.Button(guiRes.rects[95], "已领取", CommonStyle.buttonGrayStyle2);
        }
        else if (GUI.Button(guiRes.rects[95], "领取(" + act.packs[0].times + ")", CommonStyle.buttonStyle2))
        {
            // The ids are stored for GUIEvent; the set id comes from the currently selected suit
            // index.
            act_id = act.id;
            pack_id = act.packs[0].id;
            set_id = act.packs[0].suits[suitId].id;
            GUIEvent((int)GameStatus.GameType_FirstPayGUI_Award);
        }

        // The suit button is disabled when there is only one suit; its label shows suitId as a
        // 1-based number.
        if (act.packs[0].suits.Count <= 1)
        {
            GUI.Button(guiRes.rects[12], "套餐", CommonStyle.buttonGrayStyle2);
        }
        else if (GUI.Button(guiRes.rects[12], "套餐(" + (suitId + 1) + ")", CommonStyle.buttonStyle2))
        {
            GUIEvent((int)GameStatus.GameType_FirstPayGUI_Suit);
        }
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type) { }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// Filled just before the award event is raised and read by GUIEvent.
    /// </summary>
    int act_id;
    int pack_id;
    int set_id;

    /// <summary>
    /// suitId indexes act.packs[0].suits for the shown suit; tempInt holds the item id for the
    /// props info window.
    /// </summary>
    int suitId = 0;
    int tempInt = 0;

    float X_1;
    float X_2;
    float Y_1;
    float Y_2;

    public void GUIEvent(int eventType)
    {
        // The status type is recorded even when the focus and input check below fails.
        Control.guiManager.currentGUIStatusType = eventType;
        if (gdata.isFocus == true && Control.inputManager.GetState())
        {
            switch (eventType)
            {
                case (int)GameStatus.GameType_FirstPayGUI_Award:
                    Control.rechargeAwardsManager.GetAwards(true, act_id, pack_id, set_id);
                    break;
                case (int)GameStatus.GameType_FirstPayGUI_Suit:
                    int temp = suitId;
                    // Cycles through the suits: with 3 suits it goes 0, 1, 2, then back to 0; with
                    // one suit temp stays 0, so nothing changes.
                    if (temp + 1 < act.packs[0].suits.Count)
                    {
                        temp++;
                    }
                    else if (temp + 1 == act.packs[0].suits.Count)
                    {
                        temp = 0;
                    }

                    if (temp != suitId)
                    {
                        suitId = temp;
                        suit = act.packs[0].suits[temp];
                    }
                    break;
                case (int)GameStatus.GameType_PropsInfo_Open:
                    Control.guiManager.OpenGUI(new PropsInfoGUI(tempInt));
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Focus is passed on to the slider so that it reacts only while this panel has focus.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        if (sliderControl != null)
        {
            sliderControl.SetFoucs(ok);
        }
    }
}
