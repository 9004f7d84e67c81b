/*
 * Draws the reward bags held by Control.lotteryManager as a stack of rows. Each row's button state
 * depends on the player's level, the bag's remaining time and today's remaining tacks. Init builds
 * the layout and asks the manager for data. Action runs each frame and ages the remaining times,
 * and Draw paints the window. The manager owns all the shared state: this class only reads it,
 * counts it down and forwards clicks to SpeedUPLottery and OperateLottery.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 锦囊妙计界面: the timed reward bags of LotteryManager, one row each, with their rewards. A bag
/// whose time has come is opened (采纳) while tacks remain today; one still waiting shows its
/// countdown and can be sped up. The data is asked for again every time the window opens, and the
/// countdowns run while it is open.
/// Layout "LotteryGUI": 0 background, 1 title, 2 close button, 3 today's tacks, 4 first row (each
/// next row one row height lower), 5 icon, 6 name, 7 description, 8 rewards, 9 time or open level,
/// 10 row button; 5 to 10 lie inside the first row.
/// </summary>
public class LotteryGUI : IGUI
{
    private GuiData gdata;
    private GUIResource guiRes;

    public LotteryGUI()
    {
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_LotteryGUI;
        guiRes = new GUIResource("LotteryGUI", true, -1, -1);
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.isSingleUI = true;

        // Until the manager reports IsInited, Action does nothing and the window draws only its
        // frame, title and close button.
        Control.lotteryManager.GetLotteriesData(true, null);
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        // Setting gdata to null is what stops Draw and Action, because both return when it is
        // null. The null check on guiRes makes a second Close skip Free.
        gdata = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
    }

    /// <summary>
    /// Counts every waiting bag down; a bag reaches 0 and can then be opened.
    /// </summary>
    public void Action()
    {
        if (gdata == null || !Control.lotteryManager.IsInited)
        {
            return;
        }
        foreach (Lottery lottery in Control.lotteryManager.LotteryList)
        {
            if (lottery.remain_time > 0)
            {
                // The clamp stops a finished bag at exactly 0, the value the row drawing tests to
                // show the open button. For example, 0.3 s left with a 0.5 s frame gives 0, not
                // -0.2.
                lottery.remain_time = Mathf.Max(0f, lottery.remain_time - Time.deltaTime);
            }
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), LotteryWindow, string.Empty, GUIStyle.none);
        }
    }

    void LotteryWindow(int windowId)
    {
        GUI.enabled = gdata.isFocus;
        GUI.DrawTexture(guiRes.rects[0], guiRes.images[0]);
        GUI.Label(guiRes.rects[1], "锦囊妙计", CommonText.str22middleStyles[0]);
        if (GUI.Button(guiRes.rects[2], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            return;
        }

        if (!Control.lotteryManager.IsInited)
        {
            return;
        }
        GUI.Label(guiRes.rects[3], string.Format("今日剩余采纳次数：{0}/{1}", Control.lotteryManager.TackRemain, Control.lotteryManager.TackCount), CommonText.str18leftStyles[2]);

        List<Lottery> lotteries = Control.lotteryManager.LotteryList;
        // Rows are spaced by the first row's own height. Row i uses rects 4 to 10 moved down by i
        // times that height, so with a height of 80 the third row (i = 2) sits 160 lower.
        float rowHeight = guiRes.rects[4].height;
        for (int i = 0; i < lotteries.Count; i++)
        {
            Lottery lottery = lotteries[i];
            float dy = rowHeight * i;
            GUI.DrawTexture(Offset(guiRes.rects[4], dy), guiRes.images[4]);
            Texture icon;
            // If a bag has no icon name, or its texture is not yet in the shared cache, the row is
            // drawn without an icon.
            if (lottery.icon != null && Lottery.iconTextures.TryGetValue(lottery.icon, out icon) && icon != null)
            {
                GUI.DrawTexture(Offset(guiRes.rects[5], dy), icon);
            }
            // Quality selects the name style. It is clamped to the style array, so an out-of-range
            // quality uses the style at the nearest end.
            GUI.Label(Offset(guiRes.rects[6], dy), lottery.name, CommonText.str18leftStyles[Mathf.Clamp(lottery.quality, 0, CommonText.str18leftStyles.Length - 1)]);
            GUI.Label(Offset(guiRes.rects[7], dy), lottery.describe, CommonText.str14leftStyles[8]);
            GUI.Label(Offset(guiRes.rects[8], dy), GetRewardString(lottery), CommonText.str14leftStyles[2]);

            // The button state is chosen in this order: level lock, then a running countdown, then
            // remaining tacks. A locked bag shows its open level even after its time has run out.
            if (PlayerManager.player.iLevel < lottery.openLevel)
            {
                GUI.Label(Offset(guiRes.rects[9], dy), string.Format("{0}级开放", lottery.openLevel), CommonText.str18middleStyles[2]);
                GUI.Button(Offset(guiRes.rects[10], dy), "采纳", CommonStyle.buttonGrayStyle2);
            }
            else if (lottery.remain_time > 0)
            {
                GUI.Label(Offset(guiRes.rects[9], dy), Utils.TimeFormateToSMH((int)lottery.remain_time), CommonText.str18middleStyles[2]);
                if (GUI.Button(Offset(guiRes.rects[10], dy), "加速", CommonStyle.buttonStyle2))
                {
                    Control.lotteryManager.SpeedUPLottery(true, lottery.type, null);
                }
            }
            else if (Control.lotteryManager.TackRemain > 0)
            {
                if (GUI.Button(Offset(guiRes.rects[10], dy), "采纳", CommonStyle.buttonGreenStyle2))
                {
                    Control.lotteryManager.OperateLottery(true, 1, lottery.type, null);
                }
            }
            else
            {
                GUI.Button(Offset(guiRes.rects[10], dy), "采纳", CommonStyle.buttonGrayStyle2);
            }
        }
    }

    /// <summary>
    /// 奖励：货币和道具
    /// </summary>
    string GetRewardString(Lottery lottery)
    {
        string str = string.Empty;
        foreach (LotteryItem li in lottery.lotteryItems)
        {
            // Currency rewards come first. Each one is its strEnumReward name, looked up by the
            // type cast to byte, then "+" and the value; for example a value of 50 reads name+50
            // followed by a space.
            str += PackageManager.strEnumReward[(byte)li.type] + "+" + li.value + " ";
        }
        foreach (Props p in lottery.lotteryProps)
        {
            // Items come next: the name in brackets, colored by its quality, then "x" and the
            // stack count. The string always ends with a space when anything was added.
            str += ViewBlock.ColorText("[" + p.strName + "]", CommonText.textColors[p.iQuality]) + "x" + p.iCurStack + " ";
        }
        return str;
    }

    Rect Offset(Rect r, float dy)
    {
        return new Rect(r.x, r.y + dy, r.width, r.height);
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
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
        // The event code is stored before the focus and input checks, so it is recorded even when
        // the event is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        if (eventType == 0)
        {
            Control.guiManager.CloseGUI();
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
}
