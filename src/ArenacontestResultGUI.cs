/*
 * Shows the result of one arena bout in a centred window. InitAttribute reads the win flag, win
 * streak, gold and prestige from a server message, credits the rewards straight away and keeps the
 * values for display. Once Open sets the window visible, Draw paints it each frame while Action
 * runs a five-second countdown. Either the countdown or the close button (through GUIEvent) ends
 * in CloseSelf, which sets the PvP prompt state by outcome and asks the arena manager to reopen
 * its GUI. Init must run before Draw, Action or CloseSelf use gdata.
 */
using UnityEngine;

public class ArenacontestResultGUI : IGUI
{
    private GuiData gdata = null;
    private int iWinCount;
    private int iMoney;
    private int iPrestige;
    GUIResource guiRes;
    private static ArenacontestResultGUI arenacontestResultGUI;
    /// <summary>
    /// Seconds left before the window closes itself. The value -1 marks that the countdown has
    /// already fired.
    /// </summary>
    private float fAutoClose;

    private bool isWin;
    private ArenacontestResultGUI()
    {
    }
    public static ArenacontestResultGUI Instance()
    {
        if (arenacontestResultGUI == null)
        {
            arenacontestResultGUI = new ArenacontestResultGUI();
        }
        return arenacontestResultGUI;
    }

    public ArenacontestResultGUI InitAttribute(Message msg)
    {
        // Fields are read in a fixed order: a byte win flag (1 means win, any other value a loss),
        // a byte streak, then int gold and int prestige. This order must match the sender.
        isWin = msg.GetByte() == 1 ? true : false;
        
        iWinCount = msg.GetByte();
        iMoney = msg.GetInt();
        iPrestige = msg.GetInt();
        // Rewards are credited when the message is parsed, not when the window closes.
        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.ShengWang, iPrestige, 1);
        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, iMoney, 1);

        Statistics.OnReward(iPrestige, "擂台>声望");
        Statistics.OnReward(iMoney, "擂台>黄金");

        Control.actorManager.PvpReady(false, false);/// 攻击速度恢复正常。

        // Returns the shared static instance rather than this, so the result is null if Free ran
        // after Instance().
        return arenacontestResultGUI;
    }

    public void Init()
    {
        gdata = new GuiData();        
        gdata.isShow = false;       
        gdata.id = GUIDef.GUI_ArenacontestResultGUI;   
		gdata.isSingleUI = true;
        guiRes = new GUIResource("ArenacontestResultGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centres the window, e.g. a screen 960 wide and a window 400 wide give x = 280.
        gdata.x = (UnityEngine.Screen.width - gdata.width) / 2;
        gdata.y = (UnityEngine.Screen.height - gdata.height) / 2;
        fAutoClose = 5;
	}

    /// <summary>
    /// Clearing the static field makes the next Instance() build a new object. Nulling gdata makes
    /// Draw skip this one.
    /// </summary>
    private void Free()
    {
        this.gdata = null;
        guiRes.Free();
        arenacontestResultGUI = null;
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
        // The -1 sentinel stops CloseSelf from running more than once.
        if (fAutoClose != -1)
        {
            fAutoClose -= Time.deltaTime;
            // Starting at 5, frames subtract deltaTime until the value reaches 0 or less.
            if (fAutoClose <= 0)
            {
                fAutoClose = -1;
                CloseSelf(); 
            }
        }
    }

    public void Draw()
    {
        if (gdata != null)
        {
            if (gdata.isShow)
            {
                gdata.OnStatus();
                GUI.Window(gdata.id, new Rect((float)gdata.x, (float)gdata.y,
                    (float)gdata.width, (float)gdata.height), QuestionWindow, string.Empty, GUIStyle.none);
                GUI.BringWindowToFront(gdata.id);
            }
        }
    }

    void QuestionWindow(int windowId)
    {

		GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
		GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
		GUI.DrawTexture(guiRes.rects[8], guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[9], guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[11], guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[4]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[4]);

        if (isWin)
        {
            GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
        }
        else 
        {
            GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
        }
        
        
		GUI.Label(guiRes.rects[14], "连擂次数", CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[16], "" + iWinCount, CommonText.str18rightStyles[2]);  
		GUI.Label(guiRes.rects[18], "金币", CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[19], "" + iMoney, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[36], "声望", CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[37], "" + iPrestige, CommonText.str18rightStyles[2]);   


        GUI.Label(guiRes.rects[25], "倒计时：", CommonText.str18leftStyles[3]);
        // The cast truncates, so 4.7 seconds left displays as 4.
        GUI.Label(guiRes.rects[26], "" + (int)fAutoClose, CommonText.str18leftStyles[2]);
		if (GUI.Button(guiRes.rects[15], "关闭", CommonStyle.buttonGreenStyle2))
        {
            // The click goes through GUIEvent, which ignores it unless the window has focus.
            GUIEvent(0);
            return;
        }
    }

    void CloseSelf()
    {
        Control.guiManager.CloseGUI(gdata.id);
        if (!isWin)
        {
            // After a loss, restart the fight countdown at 5 seconds only if it is not already
            // running.
            if (Control.fightGUI.fFubenCountDownTime <= 0)
            {
                Control.fightGUI.fFubenCountDownTime = 5;
            }
            PvpPromptGUI.iStatus = EPvpState.None;
        }
        else 
        {
            PvpPromptGUI.iStatus = EPvpState.Readying;
        }
        ArenacontestManager.isNeedToOpenGUI = true;
    }


    public int CurrentClickButton()
    {
        // No button is tracked here, so the result is always -1.
        return -1;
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
		// The status type is recorded before the focus check, so it is stored even when the event
		// is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
        if (gdata.isFocus == false)
        {
            return;
        }
        switch (eventType)
        {
            case 0: //关闭
                CloseSelf();
                break;
        }
        return;
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
}
