/*
 * Shows the accumulated-recharge reward list inside a PayActivityMainGUI. Each suit of each pack
 * is a row in a vertically slid area; the row has a horizontally scrolling strip of prop and prize
 * cells and a claim button. Init finds the activity in Control.rechargeAwardsManager.acts, sizes
 * the slide height and the per-row scroll positions from the total suit count, and places the
 * SliderControl from the parent's origin, so the parent must be set up first. Action moves the
 * slider each frame while focused, and ShowArea offsets the content by sliderY. A claim click
 * stores the act, pack and suit ids in fields, then GUIEvent sends them to
 * rechargeAwardsManager.GetAwards.
 */
using UnityEngine;
using System.Collections;                  //ArrayList头文件
using System.Collections.Generic;      //List相关类头文件;

/// <summary>
/// 累充活动领取大礼界面
/// </summary>
public class DailyAccumulatedPayGUI : IGUI
{
    //************int值************
    public int selectType;
    public int tempSelectType;
    //************其他************
    private GUIResource guiRes;  //自定义资源
    private GuiData gdata;        //窗口基本信息
    /// <summary>
    /// The parent window; its origin and SonGUIRect place the slider in Init.
    /// </summary>
    private PayActivityMainGUI pam;
    //***********slider----Begin************
    private SliderControl sliderControl;
    /// <summary>
    /// sliderY is the vertical offset returned by the slider; sideHeight is the total content
    /// height, equal to the suit count times the row height.
    /// </summary>
    private float sliderY, sideHeight;
    /// <summary>
    /// The row height used to step down from row to row and to size sideHeight.
    /// </summary>
    private float heightSpace;
    /// <summary>
    /// The width of one reward cell, taken from rects[54].
    /// </summary>
    private float widthSpace;
    //***********slider----End************

    private string actTimeDes            = string.Empty;
    private Activity act;
    private GUIStyle labelStyle;
    private Texture2D picTexture;

    /// <summary>
    /// rect_2, rect_7 and rect_8 are the title, strip area and claim button of the first row. The
    /// rows below add tempHeightSpace to them.
    /// </summary>
    private Rect rect_2;
    /// <summary>
    /// rect_3, rect_4 and rect_5 are taken relative to rects[14], because they are drawn inside the
    /// row's BeginArea, which starts at rect_7, a copy of rects[14].
    /// </summary>
    private Rect rect_3;
    private Rect rect_4;
    private Rect rect_5;
    private Rect rect_7;
    private Rect rect_8;
    /// <summary>
    /// One horizontal scroll position per suit row, indexed by the running counter n in ShowArea;
    /// its length must match the suit count built in Init.
    /// </summary>
    public Vector2[] vects;

    /// <summary>
    /// The screen origin of this child view, used only to place the slider rect.
    /// </summary>
    private int TEMP_X;
    private int TEMP_Y;

    /// <summary>
    /// Filled in ShowArea just before the ReceviceAwards event, which reads them.
    /// </summary>
    int act_id;
    int pack_id;
    int set_id;
    /// <summary>
    /// The prop id of the last clicked cell, read by the ShowPropsInfo event.
    /// </summary>
    private int tempInt;
    public DailyAccumulatedPayGUI(PayActivityMainGUI mainGUI)
    {
        pam = mainGUI;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_DailyAccumulatedPayGUI;
        guiRes = new GUIResource("DailyAccumulatedPayGUI", true, 0, 0);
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
        //累充活动领取大礼ID id:5
        if (Control.rechargeAwardsManager.acts.TryGetValue((int)ACTIVITY_TYPE.DailyAccumulatedPayMainGUI, out act))
        {
            // Example: two packs with 1 and 3 suits give count 4, sideHeight = 4 × row height, and
            // four zeroed scroll positions.
            int count = 0;
            if (act.packs!=null)
            {
                // The start and end times are shown in lime rich text below the list.
                actTimeDes = string.Format("活动时间：<color=lime>{0}</color> 至 <color=lime>{1}</color>", act.start_time, act.end_time);
                foreach (Pack item in act.packs)
                {
                    count += item.suits.Count;
                }
                sideHeight = count * guiRes.rects[3].height;
                vects = new Vector2[count];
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
        
        picTexture= (Texture2D)Resources.Load("UI3/sys1_cz_libao", typeof(Texture2D));

        heightSpace = guiRes.rects[3].height;
        widthSpace = guiRes.rects[54].width;

        rect_2 = new Rect(guiRes.rects[2].x, guiRes.rects[2].y, guiRes.rects[2].width, guiRes.rects[2].height);
        // Example: with rects[49] at (120,300) and rects[14] at (100,280), rect_3 sits at (20,20)
        // inside the row area.
        rect_3 = new Rect(guiRes.rects[49].x - guiRes.rects[14].x, guiRes.rects[49].y - guiRes.rects[14].y, guiRes.rects[49].width, guiRes.rects[49].height);
        rect_4 = new Rect(guiRes.rects[16].x - guiRes.rects[14].x, guiRes.rects[16].y - guiRes.rects[14].y, guiRes.rects[16].width, guiRes.rects[16].height);
        rect_5 = new Rect(guiRes.rects[56].x - guiRes.rects[14].x, guiRes.rects[56].y - guiRes.rects[14].y, guiRes.rects[56].width, guiRes.rects[56].height);
        rect_7 = new Rect(guiRes.rects[14].x, guiRes.rects[14].y, guiRes.rects[14].width, guiRes.rects[14].height);
        rect_8 = new Rect(guiRes.rects[95].x, guiRes.rects[95].y, guiRes.rects[95].width, guiRes.rects[95].height);

        // The parent's window origin plus its SonGUIRect gives this view's screen origin. The
        // slider rect is built in those screen coordinates, while drawing uses rects[1] directly
        // as a group.
        TEMP_X = pam.GetGUIData().x + (int)pam.SonGUIRect.x;
        TEMP_Y = pam.GetGUIData().y + (int)pam.SonGUIRect.y;
        //--滚动条--begin--
        sliderControl = new SliderControl(new Rect(guiRes.rects[1].x + TEMP_X, guiRes.rects[1].y + TEMP_Y, guiRes.rects[1].width, guiRes.rects[1].height), Control.inputManager);

        //--滚动条--end--

        //装载方形品质框资源
        CommonTexture2.LoadPropsColorBGSquare(true);
        CommonTexture2.LoadPropsBGSquare(true);
        // Starts the list at the top each time Init runs.
        sliderControl.SlideToTop();
    }
    /// <summary>
    /// 释放资源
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
        //释放礼包框资源
        Resources.UnloadAsset(picTexture);
        picTexture = null;
        //--滚动条--begin--
        sliderControl = null;
        //--滚动条--end--

        //卸载方形品质框资源
        CommonTexture2.LoadPropsColorBGSquare(false);
        CommonTexture2.LoadPropsBGSquare(false);

        actTimeDes = null;
        vects = null;
    }
    /// <summary>
    /// 打开界面
    /// </summary>
    public void Open()
    {
        gdata.isShow = true;
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Close()
    {
        //清空数据
        Free();
    }
    /// <summary>
    /// 动作
    /// </summary>
    public void Action()
    {
        //更新拖动条的位置
        if (sliderControl != null && gdata != null && gdata.isFocus)
        {
            // The offset is recomputed only while focused, so an unfocused window keeps its last
            // scroll position.
            sliderY = sliderControl.SliderUpDown(sideHeight, 0, false);
        }
    }
    /// <summary>
    /// 画界面
    /// </summary>
    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            ShowArea();
        }
    }
    /// <summary>
    /// 界面显示
    /// </summary>
    private void ShowArea()
    {
        //绘制返回按钮下面的背景
        GUI.DrawTexture(guiRes.rects[126], guiRes.images[126]);

        //滚动条--begin--
        GUI.BeginGroup(guiRes.rects[1]);
        // The inner group is shifted by sliderY and made taller by sideHeight, so rows below the
        // visible area can slide into view while the outer group clips them.
        GUI.BeginGroup(new Rect(0, sliderY, guiRes.rects[1].width, guiRes.rects[1].height + sideHeight));

        if (act.packs!=null)
        {
            // tempHeightSpace steps down one row height per suit; n counts suits across all packs
            // to pick each row's entry in vects.
            float tempHeightSpace = 0;
            int n = 0;
            for (int i = 0; i < act.packs.Length; i++)
            {
                for (int j = 0; j < act.packs[i].suits.Count; j++)
                {
                    GUI.DrawTexture(new Rect(rect_2.x, rect_2.y + tempHeightSpace, rect_2.width, rect_2.height), guiRes.images[29]);
                    // A pack with several suits labels each row with a one-based option number; a
                    // pack with one suit shows just its name.
                    if (act.packs[i].suits.Count > 1)
                    {
                        GUI.Label(new Rect(rect_2.x, rect_2.y + tempHeightSpace, rect_2.width, rect_2.height), act.packs[i].name + "<color=lime>[可选套餐" + (j + 1) + "]</color>", CommonText.str22middleStyles[0]);
                    }
                    else
                    {
                        GUI.Label(new Rect(rect_2.x, rect_2.y + tempHeightSpace, rect_2.width, rect_2.height), act.packs[i].name, CommonText.str22middleStyles[0]);
                    }


                    GUILayout.BeginArea(new Rect(rect_7.x, rect_7.y + tempHeightSpace, rect_7.width, rect_7.height));
                    float tempWidthSpace = 0;
                    if (act.packs[i].suits[j].pas != null)
                    {
                        // The scroll content width is (props + prizes) × widthSpace. Example: 3
                        // props and 2 prizes with a width of 70 give 350.
                        tempWidthSpace += act.packs[i].suits[j].pas.Length * widthSpace;
                    }
                    if (act.packs[i].suits[j].prizes != null)
                    {
                        tempWidthSpace += act.packs[i].suits[j].prizes.Length * widthSpace;
                    }
                    vects[n] = GUI.BeginScrollView(new Rect(0, 0, rect_7.width, guiRes.rects[54].height), vects[n], new Rect(0, 0, tempWidthSpace, rect_7.height), false, false);
                    int m = 0;
                    if (act.packs[i].suits[j].pas != null)
                    {
                        for (int k = 0; k < act.packs[i].suits[j].pas.Length; k++)
                        {
                            Rect rect_tempBGTexture = new Rect(k * widthSpace, 0, rect_3.width, rect_3.height);
                            Rect rect_tempNumberBGTexture = new Rect(rect_5.x + k * widthSpace, rect_5.y, rect_5.width, rect_5.height);
                            GUI.DrawTexture(rect_tempBGTexture,CommonTexture2.PropsBGSquare);
                            GUI.DrawTexture(rect_tempBGTexture, act.packs[i].suits[j].pas[k].propsTexture);

                            // Only qualities between NONE (exclusive) and NU (inclusive) are used
                            // to index PropsColorBGSquare.
                            if (act.packs[i].suits[j].pas[k].pinzhi > (int)PROPS_QUALITY_DEFINE.PROPS_QUALITY_NONE
                                && act.packs[i].suits[j].pas[k].pinzhi <= (int)PROPS_QUALITY_DEFINE.PROPS_QUALITY_NU)
                            {
                                if (act.packs[i].suits[j].pas[k].pinzhi < (int)PROPS_QUALITY_DEFINE.PROPS_QUALITY_ORANGE)
                                {
                                    GUI.DrawTexture(rect_tempBGTexture, CommonTexture2.PropsColorBGSquare[act.packs[i].suits[j].pas[k].pinzhi]);
                                }
                                else
                                {
                                    GUI.DrawTexture(rect_tempBGTexture, CommonTexture2.PropsColorBGSquare[act.packs[i].suits[j].pas[k].pinzhi]);
                                }
                            }

                            //道具详情
                            if (GUI.Button(rect_tempBGTexture, string.Empty, GUIStyle.none))
                            {
                                // The prop info event fires only when sliderControl.IsClick is
                                // true.
                                if (sliderControl.IsClick)
                                {
                                    tempInt = act.packs[i].suits[j].pas[k].id;
                                    GUIEvent((int)EventTypes.ShowPropsInfo);
                                }

                            }
                            GUI.DrawTexture(rect_tempNumberBGTexture, guiRes.images[29]);
                            // The count is drawn one unit down and right in style 11, then drawn
                            // again in style 2 on top.
                            GUI.Label(new Rect(rect_tempNumberBGTexture.x+1, rect_tempNumberBGTexture.y+1, rect_tempNumberBGTexture.width, rect_tempNumberBGTexture.height),
                            "" + act.packs[i].suits[j].pas[k].count, CommonText.str14rightStyles[11]);
                            GUI.Label(rect_tempNumberBGTexture, "" + act.packs[i].suits[j].pas[k].count, CommonText.str14rightStyles[2]);

                        }
                        // m moves the prize cells after the prop cells in the same strip.
                        m = act.packs[i].suits[j].pas.Length;
                    }
                    if (act.packs[i].suits[j].prizes != null)
                    {
                        for (int k = 0; k < act.packs[i].suits[j].prizes.Length; k++)
                        {
                            Rect rect_tempBGTexture = new Rect((m + k) * widthSpace, 0, rect_3.width, rect_3.height);
                            Rect rect_tempNumberBGTexture = new Rect(rect_5.x + (m + k) * widthSpace, rect_5.y, rect_5.width, rect_5.height);
                            Rect rect_tempTextProTexture = new Rect(rect_4.x + (m + k) * widthSpace, rect_4.y, rect_4.width, rect_4.height);
                            GUI.DrawTexture(rect_tempBGTexture, CommonTexture2.PropsBGSquare);
                            GUI.DrawTexture(rect_tempBGTexture, picTexture);
                            // The reward type name is drawn at +1 and −1 offsets in style 11, then
                            // in style 7 on top.
                            GUI.Label(new Rect(rect_tempTextProTexture.x+1, rect_tempTextProTexture.y+1, rect_tempTextProTexture.width, rect_tempTextProTexture.height),
                                PackageManager.strEnumReward[(int)act.packs[i].suits[j].prizes[k].type], CommonText.str18middleStyles[11]);
                            GUI.Label(new Rect(rect_tempTextProTexture.x-1, rect_tempTextProTexture.y-1, rect_tempTextProTexture.width, rect_tempTextProTexture.height),
                                PackageManager.strEnumReward[(int)act.packs[i].suits[j].prizes[k].type], CommonText.str18middleStyles[11]);
                            GUI.Label(rect_tempTextProTexture, PackageManager.strEnumReward[(int)act.packs[i].suits[j].prizes[k].type], CommonText.str18middleStyles[7]);
                            GUI.DrawTexture(rect_tempNumberBGTexture, guiRes.images[29]);
                            GUI.Label(rect_tempNumberBGTexture, "" + act.packs[i].suits[j].prizes[k].count, CommonText.str14rightStyles[2]);

                        }

                    }

                    GUI.EndScrollView();
                    GUILayout.EndArea();
                    // The claim state comes from the pack, so every suit row of a pack shows the
                    // same state: 0 is a gray claim button, a negative value is gray and marked
                    // claimed, and a positive value is an active button showing the count.
                    if (act.packs[i].times == 0)
                    {
                        GUI.Button(new Rect(rect_8.x, rect_8.y + tempHeightSpace, rect_8.width, rect_8.height), "领取", CommonStyle.buttonGrayStyle2);
                    }
                    else if (act.packs[i].times < 0)
                    {
                        GUI.Button(new Rect(rect_8.x, rect_8.y + tempHeightSpace, rect_8.width, rect_8.height), "已领取", CommonStyle.buttonGrayStyle2);
                    }

                    else
                    {
                        if (GUI.Button(new Rect(rect_8.x, rect_8.y + tempHeightSpace, rect_8.width, rect_8.height), "领取(" + act.packs[i].times + ")", CommonStyle.buttonStyle2))
                        {
                            //礼包ID
                            act_id = act.id;
                            pack_id = act.packs[i].id;
                            set_id = act.packs[i].suits[j].id;
                            GUIEvent((int)EventTypes.ReceviceAwards);
                        }
                    }
                    tempHeightSpace += heightSpace;

                    n++;
                }
            }


        }



        GUI.EndGroup();
        if (sliderControl != null)
        {
            // Drawn after the inner group ends, so the arrow is not moved by sliderY.
            sliderControl.DrawFlashingArrow(false);
        }
        GUI.EndGroup();
        //滚动条--end--
        GUI.DrawTexture(guiRes.rects[29], guiRes.images[29]);
        // Shows the activity description in orange above the activity time text.
        GUI.Label(guiRes.rects[29], "<color=orange>" + act.des + "</color>\n" + actTimeDes, labelStyle);
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    /// <summary>
    /// 获得界面基本数据
    /// </summary>
    public GuiData GetGUIData()
    {
        return gdata;
    }
    /// <summary>
    /// 界面事件
    /// </summary>
    /// <param name="eventType"></param>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        // Clicks are dropped unless this view has focus and the input manager allows input.
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;
        //*************事件编写*************
        //领取奖励
        if (eventType == (int)EventTypes.ReceviceAwards)
        {
            // Sends the ids stored by the last claim click.
            Control.rechargeAwardsManager.GetAwards(true, act_id, pack_id, set_id);
        }
        else if (eventType == (int)EventTypes.ShowPropsInfo)
        {
            Control.guiManager.OpenGUI(new PropsInfoGUI(tempInt, false));
        }
        //*************事件编写*************
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        if (sliderControl != null)
        {
            // The slider receives the same focus state, so it follows this view's focus.
            sliderControl.SetFoucs(ok);
        }
    }


}
