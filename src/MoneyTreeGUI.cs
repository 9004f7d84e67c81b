/*
 * Shows the money-tree window, where the player spends silver or gold ingots to get gold, and
 * applies the server's shake results to the player's values. One shared instance comes from
 * Instance(), and Close clears that static so the next Instance() builds a fresh window. Init
 * calls HandleInitMoneyTree, and InitAttribute fills the cost, reward and shake counts from a
 * Message. The shake button calls HandleShakeMoneyTree, and Modify applies the reply: it adjusts
 * ingots and gold, refreshes the counts and FightGUI's yaoqianshu twinkler, and posts a flying
 * text and statistics.
 */
using System;
using UnityEngine;

public class MoneyTreeGUI : IGUI
{
    private GuiData guiData;
    private GUIResource guiRes;
    /// <summary>
    /// The shared instance is created on first use and reset to null in Close.
    /// </summary>
    private static MoneyTreeGUI moneyTreeGUI;
    // 摇一次钱树需要的银元宝
    private int iShakeNeed;
    // 摇钱树一次可获得的金币
    private int iGoldenGet;
    //摇钱树剩余次数
    private int iSurplusTime;
    // 摇钱树最大次数
    private int iMaxTime;

    private MoneyTreeGUI()
    {

    }

    public static MoneyTreeGUI Instance()
    {
        if (moneyTreeGUI == null)
        {
            moneyTreeGUI = new MoneyTreeGUI();
        }
        return moneyTreeGUI;
    }

    /// <summary>
    /// Reads four ints in a fixed order that must match the message: reward per shake, cost per
    /// shake, shakes left, maximum shakes.
    /// </summary>
    public void InitAttribute(Message reMsg)
    {
        iGoldenGet = reMsg.GetInt();  // 单次获得的金币数
        iShakeNeed = reMsg.GetInt();  // 单次花费的银元宝数
        iSurplusTime = reMsg.GetInt();  // 摇钱树剩余次数
        iMaxTime = reMsg.GetInt();   // 摇钱树最大次数
    }

    public void Init()
    {
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_MoneyTreeGUI;
        guiData.isSingleUI = true;
        guiRes = new GUIResource("MoneyTreeGUI", true, 0, 0);
        guiData.width = guiRes.width;
        guiData.height = guiRes.height - 1;
        guiData.x = (Screen.width - guiData.width) / 2;
        guiData.y = (Screen.height - guiData.height) / 2;

        //打开摇钱树界面
        Control.playerManager.HandleInitMoneyTree(true);
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    public void Close()
    {
        guiData.isShow = false;
        // Dropping the static instance means later Instance() calls create a new window, which
        // needs Init again.
        moneyTreeGUI = null;
        guiData = null;
        guiRes.Free();
        // Pending flying icons and strings are cleared along with the window.
        Graphics.FreeFlyIconAndString();
    }
    public void Action()
    {
        if (guiData == null || !guiData.isShow)
        {
            return;
        }
    }
    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            guiData.OnStatus();
            // GUI.enabled follows the input manager's state, so the controls drawn after this line
            // are disabled while input is blocked.
            GUI.enabled = Control.inputManager.GetState();
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), Window, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(guiData.id);
        }

        // When the window lacks focus, a full-screen alpha layer is drawn over it.
        if (guiData != null && guiData.isShow && !guiData.isFocus)
        {
            FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height));
        }
    }

    private void Window(int windowId)
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);

        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[43], guiRes.images[43]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        GUI.DrawTexture(guiRes.rects[73], guiRes.images[73]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[73]);

        GUI.Label(guiRes.rects[2], "花费元宝:", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[25], "" + iShakeNeed, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[1], "" + iGoldenGet, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[8], "获得金币:", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[5], "" + PlayerManager.player.iGold, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[10], "当前金币:", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[3], "剩余次数：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[4], iSurplusTime + "/" + iMaxTime, CommonText.str18leftStyles[2]);

        // The shake button is grey when neither balance covers the cost or no shakes remain. With
        // a cost of 10, 5 silver ingots and 20 gold ingots, it stays active because either balance
        // is enough.
        if ((PlayerManager.player.iYinPiao < iShakeNeed && PlayerManager.player.iIngot < iShakeNeed) || iSurplusTime <= 0)
        {
            GUI.Button(guiRes.rects[6], "摇钱一次", CommonStyle.buttonGrayStyle2);
        }
        else if (GUI.Button(guiRes.rects[6], "摇钱一次", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent((int)Events.Sure);
        }
        GUI.DrawTexture(guiRes.rects[90], guiRes.images[90]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
        GUI.Label(guiRes.rects[14], "" + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[12]);
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
        GUI.Label(guiRes.rects[17], "" + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[18], "<color=red>温馨提示：</color>银元宝不足时，会用金元宝替代。", CommonText.str18middleStyles[2]);
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)Events.Close);
        }
        // Flying strings queued by Modify are drawn inside this window each frame.
        Graphics.DrawFlyString();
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
        return guiData;
    }

    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        // Marked before the focus check, so the touch is recorded even when the click is then
        // ignored.
        SceneManager.isTouchGUIButton = true;
        if (guiData.isFocus == false || !Control.inputManager.GetState())
        {
            return;
        }
        switch ((Events)eventType)
        {
            case Events.Close:
                Control.guiManager.CloseGUI(guiData.id);
                break;
            case Events.Sure:
                Control.playerManager.HandleShakeMoneyTree(true);
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;

    }

    /// <summary>
    /// Reads six ints in a fixed order: silver ingots spent, gold ingots spent, gold gained, shakes
    /// left, then the new reward per shake and the new cost per shake.
    /// </summary>
    public void Modify(Message reMsg)
    {
        // 第一个int:消耗掉的银元宝
        int consumeYin = reMsg.GetInt();
        // 第二个int:规定消耗的金元宝
        int consumeJin = reMsg.GetInt();
        // 从服务器返回的客服端修改玩家身上钱数的信息方法
        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -consumeYin, 1);
        // Costs are applied as negative amounts; spending 0 silver and 10 gold ingots leaves
        // silver unchanged and lowers gold ingots by 10.
        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -consumeJin, 1);
        // 第三个int:获得的黄金
        int GodlenGot = reMsg.GetInt();
        // 修改玩家身上的金币数
        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, GodlenGot, 1);

        // 第四个int:剩余摇摆次数
        iSurplusTime = reMsg.GetInt();
        // 更新免费次数
        Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.yaoqianshu);
        // The twinkler is reset before being set again with the new number of shakes left.
        Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.yaoqianshu, true, iSurplusTime);

        // 第五个int:单次获得的金币数
        iGoldenGet = reMsg.GetInt();
        // 第六个int:单次花费的元宝数
        iShakeNeed = reMsg.GetInt();

        // Queues the gain as a flying string, which Graphics.DrawFlyString in Window later draws.
        Graphics.AddStringReadyToFly("获得黄金 x" + GodlenGot, guiData, new Rect(), 2f, 0, CommonText.str18middleStyles[7]);

        // 数据统计
        // 获得黄金
        if (GodlenGot > 0)
        {
            // Only a positive gain is logged, and the two spending checks below also skip zero
            // amounts, so a shake paid fully in silver logs no gold-ingot use.
            Statistics.OnReward(GodlenGot, "摇钱树>黄金");
        }

        if (consumeJin > 0)
        {
            //消耗元宝 摇钱树 金元宝 多少笔  
            Statistics.UseCoins("摇钱树", 1, "金元宝", consumeJin);
        }

        if (consumeYin > 0)
        {
            //消耗元宝 摇钱树 银元宝 多少笔  
            Statistics.UseCoins("摇钱树", 1, "银元宝", consumeYin);
        }
    }
}      
