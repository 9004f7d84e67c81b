/*
 * Shows a repeated-battle (sweep) window that is fed by server messages. InitAttribute reads the
 * per-round stamina cost, the round length, a speed-up price table and the monster list.
 * InitAwardInfo runs once per finished round: it applies currency changes, adds the round to
 * awardList and reads a status code that either restarts the round timer or stops the run. Init
 * must run before messages or drawing, because it creates awardList, both Slide scrollers and the
 * layout. ShowWindow sends button presses through GUIEvent, which checks stamina and bag space
 * before asking the player manager to start. Free resets the shared static round count and stamina
 * text to 1 and 5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挂机界面
/// </summary>
public class OnHookGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData guiData;
    /// <summary>
    /// Stamina cost of one round, read in InitAttribute. It is multiplied by the round count for
    /// the label and for the start checks.
    /// </summary>
    private int iPerTili;
    /// <summary>
    /// Length of one round in seconds. It seeds the fSuprTime countdown and is passed to each
    /// GetOnHookAwardTimer.
    /// </summary>
    private int iPerTime;
    /// <summary>
    /// Parallel to fAcceMoney: each entry is a remaining-time threshold, and the matching
    /// fAcceMoney entry is the silver price to finish the round at once.
    /// </summary>
    private float[] fAcceTime;
    private int[] fAcceMoney;
    /// <summary>
    /// Changed only through the IsOnHook setter, so the countdown and history stay in step with it.
    /// </summary>
    private bool isOnHooking;

    /// <summary>
    /// Built by appending one "nameXcount" line per monster. It starts null, and appending to null
    /// simply yields the new text.
    /// </summary>
    private string strMonsters;

    private Slide slide;
    /// <summary>
    /// Seconds left in the current round. Zero means no round is counting, which greys out the
    /// speed-up button.
    /// </summary>
    private float fSuprTime;
    /// <summary>
    /// Rounds still to go, shown next to the speed-up button.
    /// </summary>
    private int iSuprRound;

    private Rect monsterRect;
    private string strColor;

    /// <summary>
    /// Selected round count. It is static, so it is shared with other code and survives between
    /// instances until Free resets it.
    /// </summary>
    public static int iOnHookTime = 1;
    /// <summary>
    /// Stamina text shown for the selection. It is normally iOnHookTime * iPerTili.
    /// </summary>
    public static int iOnHookTiLi = 5;
    private List<Award> awardList;
    private Slide monsterSlide;

    private bool isSellAfterPackageFull;
    private bool isAutoSellAll;
    int iScene;
    /// <summary>
    /// When true, starting uses as many rounds as current stamina allows instead of iOnHookTime.
    /// </summary>
    private bool isDeplete;
    /// <summary>
    /// Round count actually requested at start. Later rounds are counted down from it.
    /// </summary>
    private int iRealRounds;

    public OnHookGUI(int scene)
    {
        iScene = scene;
    }

    public OnHookGUI()
    {
    }


    /// <summary>
    /// Reads, in this fixed order: scene id, per-round stamina, round seconds, the speed-up table
    /// text and the monster text. The reads must match the message layout exactly.
    /// </summary>
    public void InitAttribute(Message reMsg)
    {
        iScene = reMsg.GetInt();
        iPerTili = reMsg.GetShort();
        iPerTime = reMsg.GetInt();
        string strAcceTime = reMsg.GetString();
        string strMonstersTemp = reMsg.GetString();
        // Refreshes the stamina label now that the per-round cost is known.
        iOnHookTiLi = iOnHookTime * iPerTili;
        string[] acce = strAcceTime.Split('|');

        if (acce != null)
        {
            fAcceTime = new float[acce.Length];
            fAcceMoney = new int[acce.Length];

            int acceIndex = 0;
            // Parses "time,price|time,price": for example "60,10|300,30" gives fAcceTime {60,300}
            // and fAcceMoney {10,30}. A malformed entry is skipped without advancing acceIndex, so
            // later entries shift down and unused tail slots stay 0.
            for (int i = 0; i < acce.Length; i++)
            {
                try
                {
                    string[] values = acce[i].Split(new char[] { ',' });
                    fAcceTime[acceIndex] = int.Parse(values[0]);
                    fAcceMoney[acceIndex] = int.Parse(values[1]);

                    acceIndex++;
                }
                catch (Exception e)
                {
                }
            }
        }

        string[] arr = strMonstersTemp.Split('|');

        if (arr != null)
        {
            for (int i = 0; i < arr.Length; ++i)
            {
                try
                {
                    string[] values = arr[i].Split(new char[] { ',' });
                    // For example "A,3|B,2" appends "AX3\n" and then "BX2\n". Entries whose count
                    // does not parse are dropped.
                    strMonsters += (values[0] + "X" + int.Parse(values[1]) + "\n");

                }
                catch (Exception e)
                {
                }
            }
        }

       
        // Sizes the monster label to its rendered text height, so every line sits inside the
        // scrolling group.
        Vector2 tempSize = CommonText.str18leftStyles[2].CalcSize(new GUIContent(strMonsters));
        monsterRect.height = tempSize.y ;
    }


    /// <summary>
    /// Handles one finished round. It reads the round number, the speed-up currency spent, a flag,
    /// the currency rewards, the item rewards and finally a status code, all in message order. It
    /// charges the spent currency and one round of stamina locally and adds the round to the
    /// history list.
    /// </summary>
    public void InitAwardInfo(Message reMsg)
    {
        Award award = new Award();

        award.iRound = reMsg.GetByte();

        //物品价格
        int iPrice = reMsg.GetInt();
        int iNeedYuanBao = reMsg.GetByte();
        int iNeedJinYuanBao = reMsg.GetByte();

        // Spent currency and the round's stamina are subtracted locally, since the message reports
        // them as amounts to deduct.
        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -iNeedYuanBao);
        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iNeedJinYuanBao);
        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.TiLi, -iPerTili);
        if (iNeedYuanBao > 0)
        {
            Statistics.UseCoins("副本扫荡-重置CD", 1, "银元宝", iNeedYuanBao);
        }

        if (iNeedJinYuanBao > 0)
        {
            Statistics.UseCoins("副本扫荡-重置CD", 1, "金元宝", iNeedJinYuanBao);
        }

        Statistics.UseCoins("副本扫荡", 1, "体力", iPerTili);

        //是否设置奖励
        bool bit = reMsg.GetByte() == 1;

        //玩家资源个数
        int playerValueSize = reMsg.GetShort();

        // Each entry is a type byte plus an int amount. It always appears in the history text, but
        // when the flag byte was 1, silver entries are shown without being added to the player.
        for (int i = 0; i < playerValueSize; i++)
        {
            byte type = reMsg.GetByte();
            int value = reMsg.GetInt();
            award.strValue += PackageManager.strEnumReward[type] + " X" + value + "  ";
            if (bit && type == (int)PlayerManager.EnumPlayerValue.YinYuanBao)
                continue;
            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)type, value);
            Statistics.OnReward(value, "扫荡>" + PackageManager.strEnumReward[type]);
        }

        //道具数量
        int itemCount = reMsg.GetShort();
        // Each item carries a name, a colour index, a count and a sell amount. A positive sell
        // amount marks it "(已售)" (sold) and credits that gold.
        for (int i = 0; i < itemCount; i++)
        {
            string itemName = reMsg.GetString();
            string strColor = Utils.ColorToHex(CommonText.textColors[reMsg.GetByte()]);
            int iCount = reMsg.GetByte();

            int SellMoney = reMsg.GetInt();
            // The colour tag is opened here and closed after the sold marker, so the marker takes
            // the item's colour.
            award.strProps += string.Format("<color={0}>{1}X{2}", strColor, itemName, iCount);
            if (SellMoney > 0)
            {
                award.strProps += "(已售)";
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, SellMoney, 1);
                Statistics.OnReward(SellMoney, "扫荡>黄金");
            }
            award.strProps += "</color> ";
        }

        awardList.Add(award);

        // Once the rows' total height reaches the list area height, the scroll range grows and
        // jumps to the newest row. For example, with 80-high rows and a 240-high area, the third
        // award gives 240 ≥ 240 and scrolls.
        if (guiRes.rects[66].height * awardList.Count >= guiRes.rects[65].height)
        {
            slide.MaxLength = guiRes.rects[66].height * awardList.Count;
            slide.MoveToBottom();
        }

        // The countdown is cleared first, and only status 0 below restarts it.
        fSuprTime = 0;

        int type1 = reMsg.GetShort();
        string strTip = string.Empty;
        // 0 starts the next round: for example, 5 requested rounds with round 2 done leaves 3. 1,
        // -1 and -2 stop the run through IsOnHook, which also zeroes the countdown. Any other code
        // leaves the state unchanged and shows no tip.
        switch (type1)
        {
            //加速
            case 0:
                fSuprTime = iPerTime;
                iSuprRound = iRealRounds - award.iRound;
                GetOnHookAwardTimer ontimer = new GetOnHookAwardTimer(iPerTime, true);
                Control.eventTimerManager.Add(ontimer);
                break;
            //结束
            case 1:
                strTip = "扫荡结束";
                IsOnHook = false;
                break;
            //提示体力不足
            case -1:
                strTip = "体力值不足";
                IsOnHook = false;
                break;
            case -2:
                strTip = "背包空间不足,扫荡结束";
                IsOnHook = false;
                break;
        }

        // A tip opens only for the stop cases, since only they set strTip.
        if (strTip != string.Empty)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTip, false));
        }
    }


    public void Open()
    {
        guiData.isShow = true;
    }

    /// <summary>
    /// After Free, guiData is null, so Draw returns early.
    /// </summary>
    public void Close()
    {
        Free();
    }

    /// <summary>
    /// Creates the hidden window data and layout. Open later only flips isShow.
    /// </summary>
    public void Init()
    {
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_OnHookGUI;

        guiRes = new GUIResource("OnHookGUI");

        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        isDeplete = false;

        // The monster text is inset by 10 scaled units on each side of its box.
        monsterRect.x = guiRes.rects[68].x + 10 * Utils.scaleX;
        monsterRect.y = guiRes.rects[68].y + 10 * Utils.scaleY;
        monsterRect.width = guiRes.rects[68].width - 20 * Utils.scaleX;
        strColor = Utils.ColorToHex(CommonText.textColors[3]);
        // Slides take screen-space rects, so the layout rects are shifted by the same centred
        // origin that Draw uses for the window.
        slide = new Slide(OffsetRect(guiRes.rects[65], new Vector2((Screen.width - guiData.width) / 2, (Screen.height - guiData.height) / 2)), Control.inputManager, -1f, SlideType.UpDown);

        monsterSlide = new Slide(OffsetRect(guiRes.rects[68], new Vector2((Screen.width - guiData.width) / 2, (Screen.height - guiData.height) / 2)), Control.inputManager, -1f, SlideType.UpDown);
        monsterSlide.MaxLength = monsterRect.height;

        awardList = new List<Award>();
        isAutoSellAll = false;
        isSellAfterPackageFull = false;
    }

    /// <summary>
    /// Restores the static selection, so the next window starts at 1 round and 5 stamina.
    /// </summary>
    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        guiData = null;
        iOnHookTime = 1;
        iOnHookTiLi = 5;
        Graphics.FreeFlyIconAndString();
    }

    /// <summary>
    /// Runs each frame and counts fSuprTime down, clamping it at 0 so the speed-up button greys
    /// out. The history scroll length is recomputed from the row count.
    /// </summary>
    public void Action()
    {
        if (fSuprTime > 0f)
        {
            fSuprTime -= Time.deltaTime;
            if (fSuprTime <= 0f)
            {
                fSuprTime = 0;
            }
        }

        if (awardList != null && awardList.Count > 0)
        {
            slide.MaxLength = awardList.Count * guiRes.rects[66].height;
            slide.Update();
        }

        monsterSlide.Update();
    }

    public void Draw()
    {
        if (guiData == null || guiData.isShow == false)
            return;
        // Input follows focus, so a dialog opened on top blocks this window's buttons.
        GUI.enabled = guiData.isFocus;

        //窗口
        GUI.Window(guiData.id, new Rect((Screen.width - guiData.width) / 2, (Screen.height - guiData.height) / 2,
            guiData.width, guiData.height), ShowWindow, string.Empty, string.Empty);

        GUI.BringWindowToFront(guiData.id);
        GUI.enabled = true;
    }

    /// <summary>
    /// All rects here are relative to the window, not the screen.
    /// </summary>
    private void ShowWindow(int windowID)
    {
        //外框
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);

        //圈圈
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);




        GUI.DrawTexture(guiRes.rects[22], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);

        GUI.DrawTexture(guiRes.rects[41], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[42], guiRes.images[7]);
        GUI.DrawTexture(guiRes.rects[43], guiRes.images[11]);
        GUI.DrawTexture(guiRes.rects[44], guiRes.images[12]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[14]);
        GUI.DrawTexture(guiRes.rects[47], guiRes.images[16]);
        GUI.DrawTexture(guiRes.rects[48], guiRes.images[17]);
        GUI.DrawTexture(guiRes.rects[49], guiRes.images[18]);



        //怪物标题
        GUI.Box(guiRes.rects[68], string.Empty);
        //历史标题
        GUI.Box(guiRes.rects[65], string.Empty);

        GUI.Label(guiRes.rects[23], "扫荡", CommonText.str18middleStyles[12]);

        GUI.DrawTexture(guiRes.rects[8], guiRes.images[25]);
        if (isOnHooking)
            GUI.Label(guiRes.rects[1], "正在努力杀怪中……", CommonText.str18leftStyles[2]);
        else
            GUI.Label(guiRes.rects[1], "背包满了的话会影响扫荡", CommonText.str18leftStyles[2]);

        //绘制历史列表
        if (awardList.Count > 0)
        {
            // Moves the row rects from their layout position (relative to rects[66]) to the group
            // origin, then applies the scroll. Each row is placed one rects[66].height lower.
            Vector2 listOffset = new Vector2(-guiRes.rects[66].x, slide.CurrSlidePos - guiRes.rects[66].y);

            GUI.BeginGroup(guiRes.rects[65]);
            for (int i = 0; i < awardList.Count; i++)
            {
                GUI.DrawTexture(OffsetRect(guiRes.rects[25], listOffset), guiRes.images[25]);
                GUI.Label(OffsetRect(guiRes.rects[3], listOffset), string.Format("完成第{0}轮扫荡", awardList[i].iRound), CommonText.str18leftStyles[12]);
                GUI.Label(OffsetRect(guiRes.rects[4], listOffset), "奖励：", CommonText.str18leftStyles[14]);
                GUI.Label(OffsetRect(guiRes.rects[5], listOffset), awardList[i].strValue, CommonText.str18leftStyles[2]);
                GUI.Label(OffsetRect(guiRes.rects[6], listOffset), awardList[i].strProps, CommonText.str18leftStyles[2]);
                listOffset.y += guiRes.rects[66].height;
            }
            GUI.EndGroup();
        }

        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.DrawTexture(guiRes.rects[50], guiRes.images[50]);

        GUI.Label(guiRes.rects[26], "扫荡选择", CommonText.str18middleStyles[12]);

        // While running, the bottom button turns into speed-up and is active only while time
        // remains.
        if (isOnHooking)
        {
            if (fSuprTime > 0f)
            {
                if (GUI.Button(guiRes.rects[62], "加速", CommonStyle.buttonStyle2))
                    GUIEvent(2);
            }
            else
            {
                GUI.Button(guiRes.rects[62], "加速", CommonStyle.buttonGrayStyle2);
            }
            GUI.DrawTexture(guiRes.rects[73], guiRes.images[73]);

            GUI.Label(guiRes.rects[74], string.Empty + iSuprRound, CommonText.str22middleStyles[3]);
        }
        else
        {
            // In use-all-stamina mode, the round count display is drawn disabled and the number
            // pad cannot be opened.
            if (isDeplete)
            {
                GUI.DrawTexture(guiRes.rects[70], guiRes.images[70]);
                GUI.Label(guiRes.rects[27], "消耗完剩余体力", CommonText.str18leftStyles[2]);

                GUI.enabled = false;
                GUI.DrawTexture(guiRes.rects[71], guiRes.images[71]);
                GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
                GUI.Label(guiRes.rects[29], string.Empty + iOnHookTime, CommonText.str18middleStyles[2]);
                GUI.Label(guiRes.rects[40], string.Format("轮需<color={0}>{1}</Color>体力", strColor, iOnHookTiLi), CommonText.str18leftStyles[2]);
                GUI.enabled = true;

            }
            else
            {
                GUI.DrawTexture(guiRes.rects[70], guiRes.images[71]);
                //设定轮回数值
                if (GUI.Button(guiRes.rects[29], string.Empty, GUIStyle.none))
                {
                    // The number pad gets the per-round cost through InputOnHookNum.
                    NumberPadGUI gui = new NumberPadGUI(new InputOnHookNum(iPerTili), "输入次数");
                    Control.guiManager.OpenGUI(gui);
                }

                GUI.Label(guiRes.rects[27], "消耗完剩余体力", CommonText.str18leftStyles[2]);
                GUI.DrawTexture(guiRes.rects[71], guiRes.images[70]);
                GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
                GUI.Label(guiRes.rects[29], string.Empty + iOnHookTime, CommonText.str18middleStyles[2]);
                GUI.Label(guiRes.rects[40], string.Format("轮需<color={0}>{1}</Color>体力", strColor, iOnHookTiLi), CommonText.str18leftStyles[2]);
            }

            //选择打完所有体力
            if (GUI.Button(guiRes.rects[10], string.Empty, GUIStyle.none))
            {
                isDeplete = true;
            }

            // Leaving use-all-stamina mode recomputes the stamina text from the chosen count.
            if (GUI.Button(guiRes.rects[67], string.Empty, GUIStyle.none))
            {
                isDeplete = false;
                iOnHookTiLi = iOnHookTime * iPerTili;
            }

            if (GUI.Button(guiRes.rects[62], "扫荡", CommonStyle.buttonStyle2))
            {
                GUIEvent(1);
            }

        }

        // The monster text scrolls the same way the history list does.
        Vector2 monsterOffset = new Vector2(-guiRes.rects[68].x, monsterSlide.CurrSlidePos - guiRes.rects[68].y);
        GUI.BeginGroup(guiRes.rects[68]);
        GUI.Label(OffsetRect(monsterRect, monsterOffset), string.Empty + strMonsters, CommonText.str18leftStyles[2]);
        GUI.EndGroup();

        // With auto-sell-all on, the bag-full option is drawn disabled and has no toggle button,
        // so it can only change while auto-sell-all is off.
        if (isAutoSellAll)
        {

            GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
            GUI.DrawTexture(guiRes.rects[56], guiRes.images[56]);
            GUI.Label(guiRes.rects[57], "自动出售所有物品", CommonText.str18leftStyles[2]);
            if (GUI.Button(guiRes.rects[69], string.Empty, GUIStyle.none))
            {
                isAutoSellAll = !isAutoSellAll;
            }

            GUI.enabled = false;
            GUI.DrawTexture(guiRes.rects[58], guiRes.images[55]);
            if (isSellAfterPackageFull)
                  GUI.DrawTexture(guiRes.rects[64], guiRes.images[56]);

            GUI.Label(guiRes.rects[59], "背包满后自动出售扫荡物品", CommonText.str18leftStyles[2]);
            GUI.enabled = true;

        }
        else
        {
            GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
            GUI.Label(guiRes.rects[57], "自动出售所有物品", CommonText.str18leftStyles[2]);
            if (GUI.Button(guiRes.rects[69], string.Empty, GUIStyle.none))
            {
                isAutoSellAll = !isAutoSellAll;
            }

            if (GUI.Button(guiRes.rects[72], string.Empty, GUIStyle.none))
            {
                isSellAfterPackageFull = !isSellAfterPackageFull;
            }

            GUI.DrawTexture(guiRes.rects[58], guiRes.images[55]);
            if(isSellAfterPackageFull)
                    GUI.DrawTexture(guiRes.rects[58], guiRes.images[56]);

            GUI.Label(guiRes.rects[59], "背包满后自动出售扫荡物品", CommonText.str18leftStyles[2]);

        }



        GUI.Label(guiRes.rects[60], "本轮时间：", CommonText.str18leftStyles[14]);
        string strTime = Utils.GetTimeFormat(fSuprTime);
        GUI.Label(guiRes.rects[61], strTime, CommonText.str18leftStyles[8]);

        GUI.DrawTexture(guiRes.rects[54], guiRes.images[2]);

        // Uses the rect's width for both sides, so the chat button is square.
        if (GUI.Button(new Rect(guiRes.rects[149].x, guiRes.rects[149].y, guiRes.rects[149].width, guiRes.rects[149].width),
            string.Empty, ChatSystemGUI.hideButtonStyle))
        {
            GUIEvent(3);
        }


        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
        }

        Graphics.DrawFlyString();
    }
    /// <summary>
    /// Returns a copy moved by pos, with its size unchanged.
    /// </summary>
    Rect OffsetRect(Rect rect, Vector2 pos)
    {
        return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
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
        return guiData;
    }


    public void GUIEvent(int eventType)
    {
        //为按钮安装过滤器
        if ((guiData.filterEvent != -1) && (guiData.filterEvent != eventType))
        {
            return;
        }

        //通知gui管家，谁被点细啦
        Control.guiManager.currentGUIStatusType = eventType;
        //没焦点就不执行，主要用于模态对话框
        if (!guiData.isFocus)
        {
            return;
        }

        //关闭弹出窗口
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

        switch (eventType)
        {
            //关闭
            case 0:
                // Closing during a run asks for confirmation instead of closing right away.
                if (this.isOnHooking)
                {
                    var gui = new QuestionGUI("确定取消扫荡?", new CancelOnHookQuestion());

                    Control.guiManager.OpenGUI(gui);
                }
                else
                {
                    Control.guiManager.CloseGUI(this.guiData.id);
                }
                break;

            //开始
            case 1:

                // With no free bag slot, an active guide is turned off.
                if (Control.packageManager.PackageEmptyCount(1) < 1 && Control.guideManager.GetState())
                {
                    Control.guideManager.Disable();
                }


                iRealRounds = iOnHookTime;
                if (isDeplete)
                {
                    // Integer division rounds down: 23 stamina at 5 per round gives 4 rounds.
                    iRealRounds = PlayerManager.player.iTiLi / this.iPerTili;//剩余次数
                    //当需要体力不足1次扫藏时，不扫藏
                    if (iRealRounds == 0)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "体力不足!请稍侯再试", false));
                        return;
                    }
                }
                // Catches a typed count whose total cost exceeds current stamina, for example 5
                // rounds × 5 against 23.
                if (iRealRounds * this.iPerTili > PlayerManager.player.iTiLi)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "体力不足!请稍侯再试", false));
                    return;
                }


                if (iRealRounds <= 0)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "无效扫荡次数,请重新输入", false));
                    return;
                }

                byte isSel = (byte)(isSellAfterPackageFull == true ? 1 : 0);
                byte isAll = (byte)(isAutoSellAll == true ? 1 : 0);

                // Blocks the start only when neither sell option is set and the bag has no free
                // slot.
                if (!isSellAfterPackageFull && !isAutoSellAll && Control.packageManager.PackageEmptyCount(1) < 1)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "背包已满,无法进行扫荡!", false));
                    return;
                }

                // Only sends the start request. The running state and countdown begin when the
                // IsOnHook setter receives true.
                Control.playerManager.HandleOnHookStart(true, iScene, (byte)iRealRounds,
                    isAll, isSel);
                break;

            //加速
            case 2:
                // Price is the first entry whose threshold is at least the whole seconds left. For
                // example, with thresholds {60,300}, prices {10,30} and 150.7 seconds left, 300 ≥
                // 150 gives 30. If no threshold is reached, the price stays 0.
                int count = 0;
                if (fAcceTime != null)
                {
                    for (int i = 0; i < fAcceTime.Length; i++)
                    {
                        if (fAcceTime[i] >= (int)fSuprTime)
                        {
                            count = fAcceMoney[i];
                            break;
                        }
                    }
                }

                // The dialog text says any shortfall in silver is paid with gold.
                QuestionGUI gui2 = new QuestionGUI(string.Format("花费{0}银元宝立刻完成本轮扫荡?\n\n<color=red>银元宝不足的部分，将用金元宝代替</color>", count), new AcceOnHookAwarkQuestion(count));

                Control.guiManager.OpenGUI(gui2);
                break;

            //显示聊天消息框
            case 3:
                ChatSystemGUI.ShowMainWindow = true;
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// Setting true clears the history, restarts the countdown at iPerTime, sets remaining rounds
    /// from iRealRounds (which the start event set beforehand) and schedules the round timer.
    /// Setting false only zeroes the countdown.
    /// </summary>
    public bool IsOnHook
    {
        get
        {
            return isOnHooking;
        }
        set
        {
            isOnHooking = value;
            if (isOnHooking)
            {
                awardList.Clear();

                fSuprTime = iPerTime;
                iSuprRound = iRealRounds;

                GetOnHookAwardTimer awardTimer = new GetOnHookAwardTimer(iPerTime, true);
                Control.eventTimerManager.Add(awardTimer);
            }
            else
            {
                fSuprTime = 0f;
            }
        }
    }

    /// <summary>
    /// One history row. strValue and strProps start null and are built by concatenation in
    /// InitAwardInfo.
    /// </summary>
    private class Award
    {
        public int iRound;
        public string strValue;
        public string strProps;
    }
}
