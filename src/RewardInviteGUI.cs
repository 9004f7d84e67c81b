/*
 * Draws the invite-reward page inside RewardMainGUI, using the rewards in
 * DailyLoginManager.aInviteReward and the player's invite data. Init lays out one row per reward
 * by shifting template rects down by a row height (rect 153) and right by an item width (rect
 * 151). It also places a SliderControl in screen coordinates worked out from the main GUI's
 * position. Each frame, Action reads the scroll offset while the page has focus, and ShowArea
 * draws the header, buttons and the scrolled list, loading item icons lazily. A click first stores
 * the selection (SelectReward, iSelectPropsID or strSelectValueTips) and then calls GUIEvent,
 * which either asks to claim the reward or opens a follow-up GUI. Free releases the layout
 * resource and any icons that ShowArea loaded.
 */
using UnityEngine;
using System;

//邀请
public class RewardInviteGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;

    /// <summary>
    /// The owning panel; its position and SonGUIRect are needed to turn the list area into screen
    /// coordinates for the slider.
    /// </summary>
    private RewardMainGUI mainGUI;
    private SliderControl sliderControl;
    private Rect rectSlider;
    /// <summary>
    /// The current scroll offset from the slider; Action writes it and ShowArea reads it to shift
    /// the inner list group.
    /// </summary>
    private float fSliderY;
    /// <summary>
    /// The height of the whole list content: rows times the row height, plus the list area's top
    /// offset.
    /// </summary>
    private float fTotalHeight;
    /// <summary>
    /// These are per-reward rects indexed by row; the jagged arrays hold one rect per reward item
    /// in that row.
    /// </summary>
    private Rect[] rectTitleBG1;
    private Rect[] rectTitleBG2;
    private Rect[] rectTitle;
    private Rect[] rectBtn;
    private Rect[][] rectIcon;
    private Rect[][] rectNumber;
    private Rect[][] rectName;

    /// <summary>
    /// A hex colour used in rich-text color tags to highlight the values in the header labels.
    /// </summary>
    private string strColor;
    /// <summary>
    /// Selection state is set by a click in ShowArea just before GUIEvent runs, and GUIEvent reads
    /// it to decide what to open or claim.
    /// </summary>
    private int iSelectPropsID;
    private string strSelectValueTips;
    private Reward SelectReward;

    //邀请界面
    public RewardInviteGUI(RewardMainGUI main)
        : base()
    {
        mainGUI = main;
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_RewardInviteGUI;
        guiRes = new GUIResource(@"RewardInviteGUI", true, 0, 0);
        // The position comes from the resource's ox/oy instead of being centred, because the page
        // sits inside the main reward panel.
        gdata.x = (int)(guiRes.ox);
        gdata.y = (int)(guiRes.oy);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // The colour is converted once here so the header labels do not convert it every frame.
        strColor = Utils.ColorToHex(CommonText.textColors[3]);

        // If the reward list is null at this point, no row rects or slider are built; Action then
        // skips scrolling because sliderControl stays null.
        if (DailyLoginManager.aInviteReward != null)
        {
            int iRewardNum = DailyLoginManager.aInviteReward.Length;
            rectIcon = new Rect[iRewardNum][];
            rectNumber = new Rect[iRewardNum][];
            rectName = new Rect[iRewardNum][];
            rectTitleBG1 = new Rect[iRewardNum];
            rectTitleBG2 = new Rect[iRewardNum];
            rectTitle = new Rect[iRewardNum];
            rectBtn = new Rect[iRewardNum];
            for (int i = 0; i < iRewardNum; i++)
            {
                // Row i starts i row-heights down, e.g. with a row height of 100, row 2 is offset
                // by 200.
                float fTmpY = i * guiRes.rects[153].height;
                int iItemNum = 0;
                int iProps = 0;
                int iValues = 0;
                if (DailyLoginManager.aInviteReward[i] != null)
                {
                    if (DailyLoginManager.aInviteReward[i].aAwardProps != null)
                    {
                        iProps = DailyLoginManager.aInviteReward[i].aAwardProps.Length;
                    }
                    if (DailyLoginManager.aInviteReward[i].lAwardValues != null)
                    {
                        iValues = DailyLoginManager.aInviteReward[i].lAwardValues.Count;
                    }
                    // Props come first and value rewards follow them in the same row, so the row
                    // needs props plus values slots.
                    iItemNum = iProps + iValues;
                }
                // A null reward, or a reward with no items, still gets 5 slots.
                if (iItemNum == 0)
                {
                    iItemNum = 5;
                }
                rectIcon[i] = new Rect[iItemNum];
                rectNumber[i] = new Rect[iItemNum];
                rectName[i] = new Rect[iItemNum];
                for (int j = 0; j < iItemNum; j++)
                {
                    // Item j moves right by j item-widths, e.g. with a width of 80, item 3 is
                    // offset by 240.
                    float fTmpX = j * guiRes.rects[151].width;
                    rectIcon[i][j] = new Rect(guiRes.rects[30].x + fTmpX, guiRes.rects[30].y + fTmpY, guiRes.rects[30].width, guiRes.rects[30].height);
                    rectNumber[i][j] = new Rect(guiRes.rects[29].x + fTmpX, guiRes.rects[29].y + fTmpY, guiRes.rects[29].width, guiRes.rects[29].height);
                    rectName[i][j] = new Rect(guiRes.rects[5].x + fTmpX, guiRes.rects[5].y + fTmpY, guiRes.rects[5].width, guiRes.rects[5].height);
                }
                rectTitleBG1[i] = new Rect(guiRes.rects[15].x, guiRes.rects[15].y + fTmpY, guiRes.rects[15].width, guiRes.rects[15].height);
                rectTitleBG2[i] = new Rect(guiRes.rects[2].x, guiRes.rects[2].y + fTmpY, guiRes.rects[2].width, guiRes.rects[2].height);
                rectTitle[i] = new Rect(guiRes.rects[18].x, guiRes.rects[18].y + fTmpY, guiRes.rects[18].width, guiRes.rects[18].height);
                rectBtn[i] = new Rect(guiRes.rects[16].x, guiRes.rects[16].y + fTmpY, guiRes.rects[16].width, guiRes.rects[16].height);
            }
            // e.g. 4 rows of 100 with a list area at y 50 gives 450; ShowArea subtracts that same
            // 50 when it positions the inner group.
            fTotalHeight = (float)(iRewardNum) * guiRes.rects[153].height + guiRes.rects[19].y;
            // The slider works in screen space, so the main panel position, the child area offset
            // and the list area offset are all added together.
            rectSlider = new Rect(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[19].x, mainGUI.GetGUIData().y + mainGUI.SonGUIRect.y + guiRes.rects[19].y, guiRes.rects[19].width, guiRes.rects[19].height);
            sliderControl = new SliderControl(rectSlider, Control.inputManager);
        }
    }

    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        // Clearing gdata stops Draw and Action, since both check it for null first.
        gdata = null;
        // Icons are released only for props whose texIcon was loaded by ShowArea. texIcon itself
        // is cleared here so ShowArea loads it again on the next open.
        if (DailyLoginManager.aInviteReward != null)
        {
            for (int i = 0; i < DailyLoginManager.aInviteReward.Length; i++)
            {
                if (DailyLoginManager.aInviteReward[i] != null && DailyLoginManager.aInviteReward[i].aAwardProps != null)
                {
                    for (int j = 0; j < DailyLoginManager.aInviteReward[i].aAwardProps.Length; j++)
                    {
                        if (DailyLoginManager.aInviteReward[i].aAwardProps[j] != null && DailyLoginManager.aInviteReward[i].aAwardProps[j].texIcon != null)
                        {
                            Resource.FreeIcon(DailyLoginManager.aInviteReward[i].aAwardProps[j].strIcon);
                            DailyLoginManager.aInviteReward[i].aAwardProps[j].texIcon = null;
                        }
                    }
                }
            }
        }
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
        if (gdata != null && gdata.isShow == true && gdata.isFocus && sliderControl != null)
        {
            // The offset is updated only while the page is shown and focused; ShowArea uses the
            // stored value on the next draw.
            fSliderY = sliderControl.SliderUpDown(fTotalHeight, guiRes.rects[153].height, true);
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow == true)
        {
            ShowArea();
        }
    }
    private void ShowArea()
    {
        // These background textures are drawn on every frame, even when no reward list exists.
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
        GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
        GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
        GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);

        if (DailyLoginManager.aInviteReward != null)
        {
            // The header, the buttons and the list are all drawn only when the reward list is
            // loaded.
            GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
            GUI.Label(guiRes.rects[6], "我的创建时间：<color=" + strColor + ">" + DailyLoginManager.strCreatRoleTime + "</color>", CommonText.str18leftStyles[2]);
            GUI.DrawTexture(guiRes.rects[7], guiRes.images[3]);
            GUI.Label(guiRes.rects[8], "我的邀请码：<color=" + strColor + ">" + DailyLoginManager.strMyInviteCode + "</color>", CommonText.str18leftStyles[2]);
            GUI.DrawTexture(guiRes.rects[9], guiRes.images[3]);
            GUI.Label(guiRes.rects[10], "已邀请好友：<color=" + strColor + ">" + DailyLoginManager.iInviteFriendNum + "</color>", CommonText.str18leftStyles[2]);
            if (GUI.Button(guiRes.rects[11], "?", CommonStyle.buttonStyle2))
            {
                GUIEvent(GUIEventType.OPEN_HELP_DESVIEW);
            }
            // Sharing is offered only once the player's own code is known.
            if (DailyLoginManager.strMyInviteCode != null)
            {
                if (GUI.Button(guiRes.rects[95], "分享邀请码", CommonStyle.buttonStyle2))
                {
                    GUIEvent(GUIEventType.CLICK_SHARED_CODE);
                    // Returning ends this frame's drawing, since sharing closes every GUI; the
                    // return comes before BeginGroup, so no group is left open.
                    return;
                }
            }
            // The input button is hidden once the flag says that entering a code is no longer
            // allowed.
            if (DailyLoginManager.isEnableInputInvite == true)
            {
                if (GUI.Button(guiRes.rects[12], "输入邀请码", CommonStyle.buttonGreenStyle2))
                {
                    GUIEvent(GUIEventType.CLICK_INPUT_TEXT);
                }
            }
            GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
            //绘制邀请奖励项
            GUI.BeginGroup(guiRes.rects[19]);
            // Subtracting the list area's y cancels the outer group's vertical origin, so rows
            // appear at their template y when fSliderY is 0 and fSliderY moves them all together.
            GUI.BeginGroup(new Rect(0, fSliderY - guiRes.rects[19].y, guiRes.rects[19].width, fTotalHeight));
            for (int i = 0; i < DailyLoginManager.aInviteReward.Length; i++)
            {
                if (DailyLoginManager.aInviteReward[i] != null)
                {
                    GUI.DrawTexture(rectTitleBG1[i], guiRes.images[15]);
                    GUI.DrawTexture(rectTitleBG2[i], guiRes.images[2]);
                    GUI.Label(rectTitle[i], DailyLoginManager.aInviteReward[i].strRewardTitle, CommonText.str18leftStyles[0]);
                    // iFlag decides the row's right-hand control: 0 draws a grey button whose
                    // result is ignored, 1 draws a claim button, and 2 shows progress.
                    if (DailyLoginManager.aInviteReward[i].iFlag == 0)
                    {
                        //已领取
                        GUI.Button(rectBtn[i], "已领取", CommonStyle.buttonGrayStyle2);
                    }
                    else if (DailyLoginManager.aInviteReward[i].iFlag == 1)
                    {
                        //已完成领取
                        if (DailyLoginManager.aInviteReward[i].iNeedComplete > 0)
                        {
                            // The claim button appears only when the reward has a completion
                            // target above zero.
                            if (GUI.Button(rectBtn[i], "领取", CommonStyle.buttonStyle2))
                            {
                                // A press counts only when the slider reports IsClick, so presses
                                // inside the scrolled list are filtered by the slider's state.
                                if (sliderControl.IsClick == true)
                                {
                                    // Stored before GUIEvent runs; FlyGetRewardString later reads
                                    // it to show what was claimed.
                                    SelectReward = DailyLoginManager.aInviteReward[i];
                                    GUIEvent(GUIEventType.CLICK_GET_BUTTON);
                                }
                            }
                        }
                    }
                    else if (DailyLoginManager.aInviteReward[i].iFlag == 2)
                    {
                        //未达成
                        if (DailyLoginManager.aInviteReward[i].iNeedComplete > 0)
                        {
                            // Shows progress such as 3/5 from the current and needed completion
                            // counts.
                            GUI.Label(rectBtn[i], "进度：" + DailyLoginManager.aInviteReward[i].iCurComplete + "/" + DailyLoginManager.aInviteReward[i].iNeedComplete, CommonText.str18middleStyles[2]);
                        }
                    }
                    // The number of props also marks the first slot index that the value rewards
                    // use.
                    int iPropsNum = 0;
                    if (DailyLoginManager.aInviteReward[i].aAwardProps != null)
                    {
                        iPropsNum = DailyLoginManager.aInviteReward[i].aAwardProps.Length;
                        for (int j = 0; j < DailyLoginManager.aInviteReward[i].aAwardProps.Length; j++)
                        {
                            if (DailyLoginManager.aInviteReward[i].aAwardProps[j] != null)
                            {
                                GUI.DrawTexture(rectIcon[i][j], guiRes.images[30]);
                                // On the first frame only the slot background is drawn while the
                                // icon loads; the icon appears from the next frame, and Free
                                // releases it.
                                if (DailyLoginManager.aInviteReward[i].aAwardProps[j].texIcon == null)
                                {
                                    DailyLoginManager.aInviteReward[i].aAwardProps[j].texIcon = Resource.GetIcon(DailyLoginManager.aInviteReward[i].aAwardProps[j].strIcon, 1, 1, false, false);
                                }
                                else
                                {
                                    GUI.DrawTexture(rectIcon[i][j], DailyLoginManager.aInviteReward[i].aAwardProps[j].texIcon);
                                }
                                int iQuality = DailyLoginManager.aInviteReward[i].aAwardProps[j].iQuality;
                                // Only qualities 1 to 7 get a coloured frame; any other value
                                // draws none.
                                if (iQuality >= 1 && iQuality <= 7)
                                {
                                    GUI.DrawTexture(rectIcon[i][j], CommonTexture2.PropsColorBGSquare[iQuality]);
                                }
                                string strtmp = string.Empty + DailyLoginManager.aInviteReward[i].aAwardProps[j].iNum;
                                GUI.DrawTexture(rectNumber[i][j], guiRes.images[29]);
                                // A copy offset by one pixel in a different style is drawn first,
                                // so it shows as a shadow under the number.
                                GUI.Label(new Rect(rectNumber[i][j].x + 1, rectNumber[i][j].y + 1, rectNumber[i][j].width, rectNumber[i][j].height), strtmp, CommonText.str14rightStyles[11]);
                                GUI.Label(rectNumber[i][j], strtmp, CommonText.str14rightStyles[2]);

                                if (GUI.Button(rectIcon[i][j], string.Empty, CommonStyle.rectEmptyButtonStyle))
                                {
                                    if (sliderControl.IsClick == true)
                                    {
                                        iSelectPropsID = DailyLoginManager.aInviteReward[i].aAwardProps[j].iPropsId;
                                        GUIEvent(GUIEventType.CLICK_SELECT_PROPS_ICON);
                                    }
                                }
                            }
                        }
                    }
                    if (DailyLoginManager.aInviteReward[i].lAwardValues != null)
                    {
                        // j keeps counting from iPropsNum, so value rewards take the slots after
                        // the props, e.g. 2 props and 1 value put the value in slot 2.
                        for (int j = iPropsNum; j < iPropsNum + DailyLoginManager.aInviteReward[i].lAwardValues.Count; j++)
                        {
                            int iTmp = j - iPropsNum;
                            if (DailyLoginManager.aInviteReward[i].lAwardValues[iTmp] != null)
                            {
                                GUI.DrawTexture(rectIcon[i][j], guiRes.images[30]);
                                GUI.DrawTexture(rectIcon[i][j], guiRes.images[4]);
                                // The display name comes from PackageManager.strEnumReward,
                                // indexed by the value's type.
                                string strtmp = PackageManager.strEnumReward[DailyLoginManager.aInviteReward[i].lAwardValues[iTmp].iType];
                                // Copies drawn at -1 and +1 offsets in style 11 outline the name
                                // drawn in style 7 on top.
                                GUI.Label(new Rect(rectName[i][j].x - 1, rectName[i][j].y - 1, rectName[i][j].width, rectName[i][j].height), strtmp, CommonText.str18middleStyles[11]);
                                GUI.Label(new Rect(rectName[i][j].x + 1, rectName[i][j].y + 1, rectName[i][j].width, rectName[i][j].height), strtmp, CommonText.str18middleStyles[11]);
                                GUI.Label(rectName[i][j], strtmp, CommonText.str18middleStyles[7]);
                                string strValue = string.Empty + DailyLoginManager.aInviteReward[i].lAwardValues[iTmp].iValue;
                                GUI.DrawTexture(rectNumber[i][j], guiRes.images[29]);
                                GUI.Label(new Rect(rectNumber[i][j].x + 1, rectNumber[i][j].y + 1, rectNumber[i][j].width, rectNumber[i][j].height), strValue, CommonText.str14rightStyles[11]);
                                GUI.Label(rectNumber[i][j], strValue, CommonText.str14rightStyles[2]);
                                if (GUI.Button(rectIcon[i][j], string.Empty, CommonStyle.rectEmptyButtonStyle))
                                {
                                    if (sliderControl.IsClick == true)
                                    {
                                        // The tip shows the reward name and its amount on separate
                                        // lines.
                                        strSelectValueTips = strtmp + "\n" + strValue;
                                        GUIEvent(GUIEventType.CLICK_SELECT_PROPS_ICON2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // This closes the inner scrolled group, so the arrow below is drawn in the outer,
            // fixed list area.
            GUI.EndGroup();
            if (sliderControl != null)
            {
                sliderControl.DrawFlashingArrow(false);
            }
            GUI.EndGroup();
        }
        // Floating strings, such as those queued by FlyGetRewardString, are drawn every frame
        // whether or not the list exists.
        Graphics.DrawFlyString();
    }

    public int CurrentClickButton()
    { return 0; }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
        // The status type is recorded even when the checks below reject the event.
        Control.guiManager.currentGUIStatusType = eventType;
        if (gdata.isFocus && Control.inputManager.GetState())
        {
            // Every accepted event first closes the reward info tip, as the other reward panels
            // do, and only then does the switch open the follow-up GUI.
            Control.guiManager.CloseGUI(GUIDef.GUI_RewardInfoGUI);
            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
            switch (eventType)
            {
                case GUIEventType.CLICK_GET_BUTTON:
                    {
                        if (SelectReward != null)
                        {
                            // The claim request sends only the id of the selected reward.
                            Control.dailyLoginManager.GetInviteReward(true, SelectReward.iRewardID, null);
                        }
                        break;
                    }
                case GUIEventType.CLICK_SELECT_PROPS_ICON:
                    {
                        Control.guiManager.OpenGUI(new PropsInfoGUI(iSelectPropsID, false));
                        break;
                    }
                case GUIEventType.CLICK_SELECT_PROPS_ICON2:
                    {
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, strSelectValueTips, string.Empty, null));
                        break;
                    }
                case GUIEventType.OPEN_HELP_DESVIEW:
                    {
                        Control.guiManager.OpenGUI(new RewardInviteDesGUI());
                        break;
                    }
                case GUIEventType.CLICK_SHARED_CODE:
                    {
                        // Every GUI is closed first, then the chat input is filled with a share
                        // message that includes the code, and the chat main window is opened.
                        Control.guiManager.CloseAllGUI();
                        string _str = string.Format(@"我的游戏邀请码是：{0}，打开奖励界面，输入邀请码就能领奖励，快来一起玩吧！"
                            , DailyLoginManager.strMyInviteCode);
                        ChatSystemGUI.InputContent = _str;
                        ChatSystemGUI.ShowMainWindow = true;
                        break;
                    }
                case GUIEventType.CLICK_INPUT_TEXT:
                    {
                        InputInviteCode input = new InputInviteCode();
                        // The InputInviteCode instance is handed to the input box together with
                        // its title, hint and description text.
                        InputBoxGUI inputBox = new InputBoxGUI(input, "输入邀请码", 9, false, "请输入好友的邀请码...", "输入他人的邀请码，可立刻获得一份奖励！（仅限一次）");
                        Control.guiManager.OpenGUI(inputBox);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// The focus is passed on to the slider so that it only reacts while this page has focus.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        if (sliderControl != null)
        {
            sliderControl.SetFoucs(ok);
        }
    }

    //飘出领取的奖励文字
    public void FlyGetRewardString()
    {
        // SelectReward must already have been set by a claim click, since its tips are shown
        // floating over the page's rect.
        Rect temp = new Rect(gdata.x, gdata.y, gdata.width, gdata.height);
        Graphics.AddStringReadyToFly(SelectReward.TipsForPerLine(), gdata, temp, 2, (int)HintType.HINT_NORMAL, CommonText.str18middleStyles[(int)TextColor.WHITE]);
    }

    /// <summary>
    /// Returns true at the first reward whose iFlag is 1; returns false when the list is null or no
    /// reward has that flag.
    /// </summary>
    public bool IsHaveRewardToGet()
    {
        if (DailyLoginManager.aInviteReward != null)
        {
            for (int i = 0; i < DailyLoginManager.aInviteReward.Length; i++)
            {
                if (DailyLoginManager.aInviteReward[i] != null)
                {
                    if (DailyLoginManager.aInviteReward[i].iFlag == 1)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
