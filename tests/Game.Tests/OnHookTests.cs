using System;
using UnityEngine;
using Xunit;

/// <summary>
/// On-hook (扫荡): a cleared stage's 扫荡 button asks for its terms, the window starts a run of
/// rounds, each round's award arrives when its timer ends or is bought early, and closing cancels.
/// </summary>
[Collection("game")]
public class OnHookTests : IDisposable
{
    int gold = PlayerManager.player.iGold, ingot = PlayerManager.player.iIngot, silver = PlayerManager.player.iYinPiao;
    int tili = PlayerManager.player.iTiLi;

    public void Dispose()
    {
        OnHookGUI gui = (OnHookGUI)Control.guiManager.FindGUI(GUIDef.GUI_OnHookGUI);
        if (gui != null) gui.IsOnHook = false;
        Control.guiManager.CloseAllGUI();
        PlayerManager.player.iGold = gold;
        PlayerManager.player.iIngot = ingot;
        PlayerManager.player.iYinPiao = silver;
        PlayerManager.player.iTiLi = tili;
        GameFixture.Frames(90, () => false);    // a round timer left armed runs out with no window
        Assert.True(MessageHandler.isHaveReq() == 0, "waiting for " + MessageHandler.GetReqProtocol());
    }

    /// <summary>The stage list (S_2_C_FUBEN) as DungeonTests sends it: stage 101 cleared, 102 open.</summary>
    internal static Message FubenInfo()
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutByte(1); m.PutInt(20); m.PutByte(1);
        m.PutShort(1);
        m.PutString("黄巾精英"); m.PutInt(201); m.PutString(""); m.PutByte(1);
        m.PutShort(-1); m.PutShort(3); m.PutShort(2); m.PutShort(10); m.PutInt(0);
        m.PutShort(0);
        m.PutShort(2);
        m.PutString("黄巾之乱"); m.PutInt(101); m.PutString(""); m.PutInt(0); m.PutByte(1); m.PutInt(0); m.PutInt(201); m.PutShort(5); m.PutInt(0);
        m.PutShort(1); m.PutInt(3001); m.PutString("铜钱"); m.PutString("icon_money"); m.PutInt(1); m.PutString("钱");
        m.PutString("讨伐张角"); m.PutInt(102); m.PutString(""); m.PutInt(0); m.PutByte(1); m.PutInt(101); m.PutInt(0); m.PutShort(5); m.PutInt(0);
        m.PutShort(0);
        m.PutShort(1);
        m.PutInt(1); m.PutString("第一章"); m.PutInt(0); m.PutString("序"); m.PutInt(5); m.PutByte(1); m.PutString("");
        m.PutShort(1);
        m.PutInt(11); m.PutString("涿郡"); m.PutInt(0); m.PutString("涿郡之战"); m.PutString("101|102");
        m.PutInt(102);
        m.PutShort(1); m.PutInt(101); m.PutShort(3);
        m.PutShort(10); m.PutShort(20); m.PutShort(30); m.PutFloat(1f);
        return m;
    }

    /// <summary>The terms of stage 101: 6 stamina and 2 seconds a round, speed-up 30 silver up to 1 s
    /// left and 50 up to 2 s, two monsters.</summary>
    internal static Message Terms()
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutInt(101); m.PutShort(6); m.PutInt(2);
        m.PutString("1,30|2,50");
        m.PutString("黄巾兵,3|张角,1");
        return m;
    }

    /// <summary>A round's award: round number, the speed-up silver, 120 gold and one item; then the next state.</summary>
    internal static Message Award(byte round, byte silverSpent, short next)
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutByte(round); m.PutInt(0); m.PutByte(silverSpent); m.PutByte(0); m.PutByte(0);
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(120);
        m.PutShort(1); m.PutString("铜钱"); m.PutByte(1); m.PutByte(2); m.PutInt(0);
        m.PutShort(next);
        return m;
    }

    /// <summary>Opens the stage choice with stage 101 selected and clicks its 扫荡: the window opens
    /// with the server's terms.</summary>
    static OnHookGUI OpenOnHook()
    {
        FubenMapGUI.ClearFubenInfo();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(FubenMapGUI.Instance());
        GameFixture.Server.Expect(MessageType.C_2_S_FUBEN);
        GameFixture.Server.Send(MessageType.S_2_C_FUBEN, FubenInfo());
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("第一章")));
        Assert.True(GameFixture.Click("sys1_fuben_guanka01_up"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("黄巾之乱(5体力)")));
        DungeonTests.ClickButtonBefore("黄巾之乱(5体力)");
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("扫荡"));
        Assert.Equal(101, GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_INIT).GetInt());
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITONHOOK, Terms());
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("扫荡选择")));
        return (OnHookGUI)Control.guiManager.FindGUI(GUIDef.GUI_OnHookGUI);
    }

    /// <summary>Clicks the topmost button drawn with that caption or texture (the stage choice under
    /// the window has a 扫荡 and a close button too).</summary>
    static void ClickButton(string caption)
    {
        GUIRecord.Entry button = null;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "button" && (e.Text == caption || e.TextureName == caption)) button = e;
        Assert.NotNull(button);
        GUIRecord.Click(button.Rect.x + button.Rect.width / 2, button.Rect.y + button.Rect.height / 2);
        Host.Frame();
    }

    [Fact]
    public void AClearedStageRunsRoundsOfAwardsAndEndsWhenTheServerSays()
    {
        PlayerManager.player.iTiLi = 20;
        OnHookGUI gui = OpenOnHook();
        Assert.True(GameFixture.Shows("黄巾兵X3\n张角X1\n"));

        // Two rounds typed on the number pad: 12 stamina; neither selling option.
        DungeonTests.ClickButtonBefore("消耗完剩余体力");
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("输入次数")));
        ClickButton("2");
        ClickButton("确定");
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("轮需<color=#a0ff00ff>12</Color>体力")));
        GameFixture.Server.Clear();
        ClickButton("扫荡");
        Message start = GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_START);
        Assert.Equal(101, start.GetInt());
        Assert.Equal(2, start.GetByte());
        Assert.Equal(0, start.GetByte());
        Assert.Equal(0, start.GetByte());
        Message ok = new Message();
        ok.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STARTONHOOK, ok);
        Assert.True(GameFixture.Frames(30, () => gui.IsOnHook));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("正在努力杀怪中……")));

        // The round's timer asks for its award (not bought: 0).
        Assert.Equal(0, GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_AWD, 200).GetByte());
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_FETCHONHOOK, Award(1, 0, 0));
        Assert.True(GameFixture.Frames(30, () => PlayerManager.player.iGold == gold + 120));
        Assert.Equal(14, PlayerManager.player.iTiLi);

        Assert.Equal(0, GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_AWD, 200).GetByte());
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_FETCHONHOOK, Award(2, 0, 1));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("扫荡结束")));
        Assert.False(gui.IsOnHook);
        Assert.Equal(8, PlayerManager.player.iTiLi);
    }

    /// <summary>Starts a run of one round from the open window, the server agreeing.</summary>
    static void Start(OnHookGUI gui)
    {
        GameFixture.Server.Clear();
        ClickButton("扫荡");
        GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_START);
        Message ok = new Message();
        ok.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STARTONHOOK, ok);
        Assert.True(GameFixture.Frames(30, () => gui.IsOnHook));
    }

    [Fact]
    public void SpeedingUpBuysTheRoundAtItsTierAndClosingCancelsTheRun()
    {
        PlayerManager.player.iTiLi = 20;
        PlayerManager.player.iYinPiao = 100;
        OnHookGUI gui = OpenOnHook();
        Start(gui);

        // Under 2 s left: the 1 s tier is the first that covers it, 30 silver.
        ClickButton("加速");
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("花费30银元宝立刻完成本轮扫荡?\n\n<color=red>银元宝不足的部分，将用金元宝代替</color>")));
        Assert.True(GameFixture.Click("确定"));
        Assert.Equal(1, GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_AWD).GetByte());
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_FETCHONHOOK, Award(1, 30, 0));
        Assert.True(GameFixture.Frames(30, () => PlayerManager.player.iYinPiao == 70));
        Assert.Equal(14, PlayerManager.player.iTiLi);
        Assert.True(gui.IsOnHook);

        // Closing during the run asks first, then cancels it on the server and closes the window.
        GameFixture.Server.Clear();
        ClickButton("UI3/sys1_guanbi_up");
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("确定取消扫荡?")));
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_CANCEL);
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_OnHookGUI));
    }

    [Fact]
    public void SpendingAllStaminaCountsWholeRoundsRefusesNoneAndShowsTheServersRefusal()
    {
        // Spending all stamina: 5 does not cover one round of 6.
        PlayerManager.player.iTiLi = 5;
        OnHookGUI gui = OpenOnHook();
        DungeonTests.ClickButtonAfter("轮需<color=#a0ff00ff>6</Color>体力");
        GameFixture.Server.Clear();
        ClickButton("扫荡");
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("体力不足!请稍侯再试")));
        Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_ONHOOK_START));

        // 13 covers two whole rounds.
        PlayerManager.player.iTiLi = 13;
        GameFixture.Frames(60, () => false);
        ClickButton("扫荡");
        Message start = GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_START);
        Assert.Equal(101, start.GetInt());
        Assert.Equal(2, start.GetByte());
        Message refused = new Message();
        refused.PutShort(-2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STARTONHOOK, refused);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("关卡未通关")));
        Assert.False(gui.IsOnHook);
        Assert.Equal(13, PlayerManager.player.iTiLi);
    }
}
