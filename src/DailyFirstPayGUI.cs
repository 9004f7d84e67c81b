/*
 * Shows the recharge-reward activity stored under key 4 in the recharge awards manager, as a panel
 * inside the pay activity main GUI. The panel has a headline item from the current suit, a
 * sideways-scrolling strip of that suit's other items and prizes, the activity text and time span,
 * and claim and suit-switch buttons. Init must run before Action, Draw or GUIEvent, because it
 * loads the activity, icons and layout and computes the strip's scroll width; Close releases these
 * through Free. Action feeds the slider offset that ShowArea uses to shift the strip, and every
 * button goes through GUIEvent.
 */
using UnityEngine;

public class DailyFirstPayGUI : IGUI
{
    /// <summary>
    /// Built once in Init from the activity's start and end times, and drawn under the description
    /// at the bottom of ShowArea.
    /// </summary>
    private string actTimeDes = string.Empty;

    /// <summary>
    /// Init uses the parent's window position and SonGUIRect offset to place the slider in the
    /// parent's coordinates.
    /// </summary>
    private PayActivityMainGUI pam;
    private Activity act;
    private GUIResource guiRes = null;
    private GuiData gdata = null;
    private GUIStyle labelStyle = null;
    private Texture2D image_1;
    private Texture2D image_2;
    /// <summary>
    /// Starts as the first suit of the first pack; the CHANGE_SET branch of GUIEvent replaces it,
    /// and suitId holds its index.
    /// </summary>
    private Suit suit;
    /// <summary>
    /// Horizontal step between strip cells, taken from the width of layout rect 54.
    /// </summary>
    private float widthSpace;
    private Texture2D picTexture;
    private SliderControl sliderControl;
    /// <summary>
    /// Current horizontal strip offset, returned by the slider each focused frame and used as the
    /// inner group's x in ShowArea.
    /// </summary>
    private float sliderW;
    /// <summary>
    /// Scrollable width of the strip: one cell width for each cell after the first.
    /// </summary>
    private float sideWidth;

    //活动ID，奖励包ID，套装ID
    private int act_id, pack_id, set_id;
    /// <summary>
    /// Index of the shown suit in act.packs[0].suits; ShowArea shows it one-based on the suit
    /// button.
    /// </summary>
    private int suitId = 0;
    /// <summary>
    /// Id of the last clicked item icon, set just before GUIEvent(VIEW_INFO) so that branch can
    /// open its info window.
    /// </summary>
    private int tempInt = 0;
    //名称坐标
    private float X_1, X_2;
    private float Y_1, Y_2;

    /// <summary>
    /// Offset of this panel inside the parent window, added to rect 25 to build the slider's
    /// rectangle.
    /// </summary>
    private int TEMP_X;
    private int TEMP_Y;

    #region Init Data Method
    /// <summary>
    /// Only stores the parent, because Init later reads the parent's GUI data and child rectangle.
    /// </summary>
    public DailyFirstPayGUI(PayActivityMainGUI mainGUI)
    {
        pam = mainGUI;
    }

    public void Init()
    {
        // The panel starts hidden; Open sets isShow, and Draw checks it.
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_DailyFirstPayGUI;

        guiRes = new GUIResource("DailyFirstPayGUI");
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

        //装载
        if (Control.rechargeAwardsManager.acts.TryGetValue(4, out act))
        {
            // The icons and the first suit are loaded only when the activity is found.
            image_1 = Resource.GetIcon(act.image_1);
            image_2 = Resource.GetIcon(act.image_2);

            if (act.packs.Length > 0)
            {
                // Requires the first pack to hold at least one suit, since index 0 is read
                // directly.
                suit = act.packs[0].suits[0];
            }
        }

        picTexture = (Texture2D)Resources.Load("UI3/sys1_cz_libao", typeof(Texture2D));
        widthSpace = guiRes.rects[54].width;
        // Parent window origin plus its child rectangle offset gives this panel's origin. The
        // slider gets rect 25 shifted by it, while ShowArea draws with rect 25 unshifted.
        TEMP_X = pam.GetGUIData().x + (int)pam.SonGUIRect.x;
        TEMP_Y = pam.GetGUIData().y + (int)pam.SonGUIRect.y;
        sliderControl = new SliderControl(new Rect(guiRes.rects[25].x + TEMP_X,
                                            guiRes.rects[25].y + TEMP_Y,
                                            guiRes.rects[25].width,
                                            guiRes.rects[25].height), Control.inputManager);

        //计算显示的数量
        if (suit.prizes != null)
        {
            // pas[0] is drawn apart as the headline, so the count drops one. With 4 items and 2
            // prizes the strip holds 5 cells, which gives 5 * width to scroll.
            sideWidth = (suit.pas.Length + suit.prizes.Length - 1) * guiRes.rects[54].width;
        }
        else
        {
            sideWidth = (suit.pas.Length - 1) * guiRes.rects[54].width;
        }
        // The strip starts unscrolled at offset 0.
        sliderW = 0;

        // The color tags take effect only because labelStyle enables rich text.
        actTimeDes = string.Format("活动时间：<color=lime>{0}</color> 至 <color=lime>{1}</color>", act.start_time, act.end_time);

        //名称
        X_1 = guiRes.rects[56].x - guiRes.rects[25].x;
        // The count label (rect 56) and name label (rect 24) are stored relative to rect 25,
        // because strip labels are drawn inside groups whose origin is rect 25.
        X_2 = guiRes.rects[24].x - guiRes.rects[25].x;
        Y_1 = guiRes.rects[56].y - guiRes.rects[25].y;
        Y_2 = guiRes.rects[24].y - guiRes.rects[25].y;

        // These calls load the shared square backgrounds used under item icons; Free passes false
        // to the same two calls.
        CommonTexture2.LoadPropsColorBGSquare(true);
        CommonTexture2.LoadPropsBGSquare(true);
    }

    //释放数据
    private void Free()
    {
        // Nulling gdata here makes Draw skip drawing, because Draw checks gdata for null.
        pam = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        labelStyle = null;
        Resource.FreeIcon(act.image_1);
        Resource.FreeIcon(act.image_2);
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
    #endregion

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        Free();
    }

    /// <summary>
    /// The slider moves only while the panel has focus; the returned offset is read by ShowArea on
    /// the next Draw.
    /// </summary>
    public void Action()
    {
        if (sliderControl != null && gdata != null && gdata.isFocus)
        {
            sliderW = sliderControl.SliderLeftRight(sideWidth ,
                                                         0, false);
        }
    }

    public void Draw()
    {
        // Free nulls gdata, so this guard stops drawing after Close.
        if (gdata != null && gdata.isShow)
        {
            ShowArea();
        }
    }

    private void ShowArea()
    {
        //物品展示区
        GUI.DrawTexture(guiRes.rects[126], guiRes.images[126]);
        GUI.DrawTexture(guiRes.rects[129], guiRes.images[129]);
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);
        GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[28]);

        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);

        //物品图片
        if (act != null)
        {
            // The headline block is drawn only when the activity loaded.
            GUI.DrawTexture(guiRes.rects[1], image_1);
            GUI.DrawTexture(guiRes.rects[6], image_2);

            //第一个为价钱显示
            GUI.DrawTexture(guiRes.rects[7], CommonTexture2.PropsBGSquare);
            GUI.DrawTexture(guiRes.rects[7], suit.pas[0].propsTexture);
            // Quality values 1 to 7 index the coloured frame array; values outside that range get
            // no frame.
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
            // An empty, unstyled button over the icon makes it clickable without drawing anything.
            // The item id is stored first so GUIEvent can read it.
            if (GUI.Button(guiRes.rects[7], string.Empty, GUIStyle.none))
            {
                tempInt = suit.pas[0].id;
                GUIEvent((int)DailyFirstPayStatus.VIEW_INFO);//查看物品详细
            }
            GUI.DrawTexture(guiRes.rects[26], guiRes.images[129]);
            
            // The count is drawn twice, one pixel down-right in style 11 and then in place in
            // style 2, which gives a drop shadow.
            GUI.Label(new Rect(guiRes.rects[26].x + 1, guiRes.rects[26].y + 1, guiRes.rects[26].width, guiRes.rects[26].height),
                "" + suit.pas[0].count, CommonText.str18rightStyles[11]);
            GUI.Label(guiRes.rects[26], "" + suit.pas[0].count, CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[14], suit.pas[0].name,
           CommonText.str18middleStyles[0]);
            GUI.Label(guiRes.rects[8], act.packs[0].pack_value, CommonText.str22middleStyles[2]);
        }


        //底部
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);

        // The outer group clips to the strip viewport, rect 25. The inner group moves by sliderW
        // and is wide enough for every cell plus one viewport, so it can scroll across the whole
        // strip.
        GUI.BeginGroup(guiRes.rects[25]);
        GUI.BeginGroup(new Rect(sliderW, 0, sideWidth + guiRes.rects[25].width, guiRes.rects[25].height));

        //展示道具
        int temp = 0;
        // temp counts the cells placed so far, so prizes continue after the items.
        if (suit.pas != null)
        {
            for (int i = 1; i < suit.pas.Length; i++)
            {
                // Cells are spaced one step apart: with a step of 80, items 1, 2 and 3 land at x
                // 0, 80 and 160.
                Rect iconRect = new Rect(temp * widthSpace, 0, guiRes.rects[5].width, guiRes.rects[5].height);
                Rect label_1 = new Rect(X_1 + temp * widthSpace, Y_1, guiRes.rects[56].width, guiRes.rects[56].height);
                GUI.DrawTexture(iconRect, CommonTexture2.PropsBGSquare);
                GUI.DrawTexture(iconRect, suit.pas[i].propsTexture);
                if (suit.pas[i].pinzhi > 0 && suit.pas[i].pinzhi <= 7)
                {
                    if (suit.pas[i].pinzhi < 5)
                    {
                        GUI.DrawTexture(iconRect, CommonTexture2.PropsColorBGSquare[suit.pas[i].pinzhi]);
                    }
                    else
                    {
                        GUI.DrawTexture(iconRect, CommonTexture2.PropsColorBGSquare[suit.pas[i].pinzhi]);
                    }
                }
                if (GUI.Button(iconRect, string.Empty, GUIStyle.none))
                {
                    tempInt = suit.pas[i].id;
                    GUIEvent((int)DailyFirstPayStatus.VIEW_INFO);//查看物品详细
                }
                GUI.DrawTexture(label_1, guiRes.images[129]);
                GUI.Label(new Rect(label_1.x + 1, label_1.y + 1, label_1.width, label_1.height),
                    "" + suit.pas[i].count, CommonText.str14rightStyles[11]);
                GUI.Label(label_1, "" + suit.pas[i].count, CommonText.str14rightStyles[2]);
                temp++;
            }
        }
        if (suit.prizes != null)
        {
            for (int i = 0; i < suit.prizes.Length; i++)
            {
                // temp is fixed after the item loop, so prize i sits at cell temp + i. With 3
                // items drawn, prize 0 is at 3 * widthSpace.
                Rect iconRect = new Rect((temp + i) * widthSpace, 0, guiRes.rects[5].width, guiRes.rects[5].height);
                Rect label_1 = new Rect(X_1 + (temp + i) * widthSpace, Y_1, guiRes.rects[56].width, guiRes.rects[56].height);
                Rect label_2 = new Rect(X_2 + (temp + i) * widthSpace, Y_2, guiRes.rects[24].width, guiRes.rects[24].height);

                GUI.DrawTexture(iconRect, CommonTexture2.PropsBGSquare);
                // Prizes all use the same pack picture; their name comes from strEnumReward,
                // indexed by the prize type.
                GUI.DrawTexture(iconRect, picTexture);
                // Copies offset by +1 and -1 pixels in style 11 under the style 7 text give the
                // name an outline.
                GUI.Label(new Rect(label_2.x + 1, label_2.y + 1, label_2.width, label_2.height),
                    PackageManager.strEnumReward[(int)suit.prizes[i].type], CommonText.str18middleStyles[11]);
                GUI.Label(new Rect(label_2.x - 1, label_2.y - 1, label_2.width, label_2.height),
                    PackageManager.strEnumReward[(int)suit.prizes[i].type], CommonText.str18middleStyles[11]);
                GUI.Label(label_2, PackageManager.strEnumReward[(int)suit.prizes[i].type],
                    CommonText.str18middleStyles[7]);
                GUI.DrawTexture(label_1, guiRes.images[129]);
                GUI.Label(label_1, "" + suit.prizes[i].count, CommonText.str14rightStyles[2]);
            }
        }

        // The inner group closes before the arrow is drawn, so the arrow stays fixed in the
        // viewport and does not scroll.
        GUI.EndGroup();
        if (sliderControl != null)
        {
            sliderControl.DrawFlashingArrow(true);
        }
        GUI.EndGroup();

        //底部
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);

        GUI.DrawTexture(guiRes.rects[9], guiRes.images[129]);
        GUI.Label(guiRes.rects[9], "<color=orange>" + act.des + "</color>\n" + actTimeDes, labelStyle);

        // times picks the claim button. At 0 or below it is a grey button whose click is ignored;
        // below 0 it reads as already claimed. Above 0 it shows the remaining count and is the
        // only state that claims.
        if (act.packs[0].times == 0)
        {
            GUI.Button(guiRes.rects[95], "领取", CommonStyle.buttonGrayStyle2);
        }
        else if (act.packs[0].times < 0)
        {
            GUI.Button(guiRes.rects[95], "已领取", CommonStyle.buttonGrayStyle2);
        }
        else
        {
            if (GUI.Button(guiRes.rects[95], "领取(" + act.packs[0].times + ")", CommonStyle.buttonStyle2))
            {
                // The ids are copied into fields because GUIEvent takes only the event type.
                act_id = act.id;
                pack_id = act.packs[0].id;
                set_id = act.packs[0].suits[suitId].id;
                GUIEvent((int)DailyFirstPayStatus.GET_DAILY_BENEFITS);
            }
        }

        // Switching suits is offered only when the first pack holds more than one suit.
        if (act.packs[0].suits.Count <= 1)
        {
            GUI.Button(guiRes.rects[12], "套餐", CommonStyle.buttonGrayStyle2);
        }
        else
        {
            if (GUI.Button(guiRes.rects[12], "套餐(" + (suitId + 1) + ")", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)DailyFirstPayStatus.CHANGE_SET);
            }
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

    /// <summary>
    /// The status type is recorded before the focus and input check, so ignored events still update
    /// currentGUIStatusType.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState()) return;
        if (eventType == (int)DailyFirstPayStatus.GET_DAILY_BENEFITS)
        {
            Control.rechargeAwardsManager.GetAwards(true, act_id, pack_id , set_id, null);
        }
        else if (eventType == (int)DailyFirstPayStatus.CHANGE_SET)
        {
            // Steps through the suits cyclically: with 3 suits, 0 goes to 1, then 2, then back to
            // 0. With one suit the index goes back to 0, equal to suitId, so nothing changes.
            int tempI = suitId;
            if ((tempI + 1) < act.packs[0].suits.Count)
            {
                ++tempI;
            }
            else if ((tempI + 1) == act.packs[0].suits.Count)
            {
                tempI = 0;
            }
            if (tempI != suitId)
            {
                suitId = tempI;
                suit = act.packs[0].suits[tempI];
            }
        }
        else if (eventType == (int)DailyFirstPayStatus.VIEW_INFO)
        {
            Control.guiManager.OpenGUI(new PropsInfoGUI(tempInt, false));
        }
    }

    /// <summary>
    /// Focus is passed on to the slider so scrolling follows the panel's focus.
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
