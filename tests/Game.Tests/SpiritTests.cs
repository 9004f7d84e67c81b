/*
 * Drives the spirit (元神) and holy-beast (星宿) windows end to end against the fixture's fake server.
 * Each test lets a manager send its data request, answers it with a reply built by hand, clicks
 * controls found in the GUIRecord of the last drawn screen, and then checks the request the client
 * sent, the manager's fields, the player's currencies and the text shown. The usual order is
 * Server.Clear, then the action, then Expect for the request, then Send for the reply. Clear must
 * come first whenever a test later asserts with Sent that nothing was sent. SpiritTests copies the
 * player's currencies when each test instance is built and writes them back in Restore from every
 * finally; AlphardTests does the same in Dispose.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The spirits (元神, SpiritManager and SpiritGUI: init, training, level up, strengthening, cool down)
/// and the holy beasts with their spirits (AlphardSystemManager and AlphardSystemGUI).
/// </summary>
[Collection("game")]
public class SpiritTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this watch covers exactly one test and is
    /// disposed in Dispose.
    /// </summary>
    readonly ExceptionWatch watch = new ExceptionWatch();

    public void Dispose()
    {
        watch.Dispose();
    }

    /// <summary>A spirit as SpiritManager.GetSpiritFromMsg reads it.</summary>
    public static void Spirit(Message m, short id, string name, short state = 1, short pinzhi = 1, short level = 1, int total = 100, int current = 20, int gold = 50)
    {
        // Writes the fields in the order the reader consumes them; one missing or extra Put shifts
        // every later field of this spirit and of the spirits after it. total and current become
        // the bar's current/total, for example 20/100, and gold is the strengthening cost: 49 gold
        // is refused while 100 gold is charged 50.
        m.PutShort(id); m.PutShort(1); m.PutShort(state); m.PutString(name); m.PutString("ys_pic");
        m.PutShort(pinzhi); m.PutShort(level); m.PutShort(1); m.PutInt(total); m.PutInt(current);
        m.PutInt(1); m.PutInt(gold); m.PutFloat(0.5f); m.PutInt(7); m.PutInt(30);
    }

    /// <summary>The init reply (14300): 500 将魂, cool-down costs 20 silver, the cool-down and its lock
    /// as given, and the eight spirits the window draws: 青龙 open (bar 20/100, strengthening costs 50
    /// gold), the other seven still locked.</summary>
    internal static void SpiritInitReply(int jianghun = 500, int current = 20, int coolDown = 0, short coolLock = 0)
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITLHW, m =>
        {
            // The leading short is the result code; a reply of -3 with no body is the
            // closed-system case. jianghun becomes iJiangHun, the int 20 is the cool-down price
            // quoted in the reset confirmation, and 1.5f is shown as "X1.50".
            m.PutShort(0); m.PutInt(jianghun); m.PutInt(0); m.PutInt(20); m.PutInt(coolDown); m.PutShort(coolLock); m.PutFloat(1.5f);
            // This count must match the eight spirits written below it, or the trailing force int
            // is read from the wrong bytes.
            m.PutShort(8);
            Spirit(m, 1, "青龙", current: current);
            // Spirits 2 to 8 get state 0, which makes them the locked slots that the layout test
            // clicks.
            for (short i = 2; i <= 8; i++) Spirit(m, i, "元神" + i, state: 0);
            // Read as spiritManager.force after the spirits and shown as "+1200".
            m.PutInt(1200);
        });
    }

    /// <summary>Opens the spirit window as the HUD menu (元神) does (the menu itself is not loaded in the
    /// new role's first instance): with no data it asks for it (4300) and the reply opens the window.</summary>
    static SpiritGUI OpenSpirits(int jianghun = 500, int current = 20, int coolDown = 0, short coolLock = 0)
    {
        // Clears older traffic so the Expect(4300) below matches the request made by this opening
        // and not one left from an earlier test.
        GameFixture.Server.Clear();
        MenuOpensSpirits();
        GameFixture.Server.Expect(4300);
        SpiritInitReply(jianghun, current, coolDown, coolLock);
        // Waits up to 60 frames for the window. The three extra frames always run their full
        // length, because the predicate is never true, and they make sure GUIRecord holds a screen
        // the window has actually drawn.
        Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(GUIDef.GUI_SpiritGUI) != null));
        GameFixture.Frames(3, () => false);
        return (SpiritGUI)Control.guiManager.FindGUI(GUIDef.GUI_SpiritGUI);
    }

    static void MenuOpensSpirits()
    {
        // The flag is set before Init so that the reply opens the window; the closed-system test
        // clears it again in its own finally.
        SpiritManager.isNeedOpenGUI = true;
        Control.spiritManager.Init();
    }

    static void Close()
    {
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(3, () => false);
        // Waits up to 150 frames for any tip to go, so the next opening or ShowsSoon does not
        // match a tip left over from this test.
        GameFixture.Frames(150, () => !Control.guiManager.isShowTipsInfoGUI);
    }

    /// <summary>The last screen's button (not the tab) with that caption.</summary>
    static GUIRecord.Entry Button(string caption)
    {
        // Returns the first match in drawn order. Checking Kind skips the tab that shares the
        // caption, such as the 修炼 tab next to the 修炼 button. Returns null when there is no match,
        // and ClickButton turns that into a failure that prints the record.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "button" && e.Text == caption) return e;
        return null;
    }

    static void ClickButton(string caption)
    {
        GUIRecord.Entry b = Button(caption);
        Assert.True(b != null, caption + "\n" + GUIRecord.Print());
        GUIRecord.Click(b.Rect.x + b.Rect.width / 2, b.Rect.y + b.Rect.height / 2);
        GameFixture.Frames(2, () => false);
    }

    /// <summary>Opens the training tab and holds the train button down for some frames, then lets go:
    /// the window trains on the release.</summary>
    static void HoldTrain()
    {
        // The first click matches the 修炼 tab by caption, and the button is looked up only after
        // two frames have redrawn the screen.
        Assert.True(GameFixture.Click("修炼"));
        GameFixture.Frames(2, () => false);
        GUIRecord.Entry b = Button("修炼");
        Assert.True(b != null, GUIRecord.Print());
        float x = b.Rect.x + b.Rect.width / 2, y = b.Rect.y + b.Rect.height / 2;
        // The press and the release go to the same point; five held frames let the bar grow before
        // the release, which is when the request is sent.
        GUIRecord.Press(x, y);
        GameFixture.Frames(5, () => false);
        GUIRecord.Release(x, y);
        GameFixture.Frames(3, () => false);
    }

    /// <summary>
    /// spirits[0] is the first spirit in the init reply, id 1, named 青龙.
    /// </summary>
    static Spirit QingLong { get { return Control.spiritManager.spirits[0]; } }

    /// <summary>
    /// These initializers run when xUnit constructs the instance, before the test changes any
    /// currency, and Restore writes them back.
    /// </summary>
    readonly int jianghun = PlayerManager.player.iJiangHun, gold = PlayerManager.player.iGold, zhufu = PlayerManager.player.iZhuFu,
        ingot = PlayerManager.player.iIngot, silver = PlayerManager.player.iYinPiao;

    void Restore()
    {
        Close();
        // The holy-beast manager is reset here too, so no beast data cached by a test survives
        // into the next one.
        Control.alphardSystemManager.Reset();
        PlayerManager.player.iJiangHun = jianghun; PlayerManager.player.iGold = gold; PlayerManager.player.iZhuFu = zhufu;
        PlayerManager.player.iIngot = ingot; PlayerManager.player.iYinPiao = silver;
    }

    [Fact]
    public void Init_MenuAsksForSpiritsAndReplyOpensWindow()
    {
        try
        {
            OpenSpirits();
            Assert.Equal(8, Control.spiritManager.spirits.Length);
            // iJiangHun comes straight from the reply's jianghun field, which defaults to 500.
            Assert.Equal(500, PlayerManager.player.iJiangHun);
            Assert.Equal(1200, Control.spiritManager.force);
            Assert.True(GameFixture.Shows("青龙"));
            Assert.True(GameFixture.Shows("<color=lime>+1200</color>"));
            Assert.True(GameFixture.Shows("<color=lime>X1.50</color>"));
        }
        finally { Restore(); }
    }

    /// <summary>The controls of the last screen whose rect shares area with another control's.</summary>
    static string[] OnAnother()
    {
        // Counts as overlapping any control for which Overlapping returns more than one entry,
        // meaning at least one entry besides itself.
        return GUIRecord.Entries.Where(a => GUIRecord.IsControl(a) && GameFixture.Overlapping(a.Rect).Count > 1).Select(e => e.ToString()).ToArray();
    }

    [Fact]
    public void Layout_NoControlOfEitherPanelLiesOnAnotherAndTheRingsLockedSlotsAnswer()
    {
        try
        {
            OpenSpirits();
            // Checked once on the default panel and once after switching to the training tab, so
            // both panels are covered.
            Assert.Empty(OnAnother());
            Assert.True(GameFixture.Click("修炼"));
            GameFixture.Frames(2, () => false);
            Assert.Empty(OnAnother());
            // each locked slot of the ring tells the level it opens at
            foreach (GUIRecord.Entry slot in GUIRecord.Entries.Where(e => e.TextureName == "UI3/sys1_zhuangbei_suo").ToList())
            {
                GUIRecord.Click(slot.Rect.center.x, slot.Rect.center.y);
                Assert.True(GameFixture.ShowsSoon("1级开放！"), GUIRecord.Print());
                // The tip must clear before the next slot is clicked, or that slot's ShowsSoon
                // would match the previous tip.
                Assert.True(GameFixture.Frames(150, () => !Control.guiManager.isShowTipsInfoGUI));
            }
        }
        finally { Restore(); }
    }

    [Fact]
    public void Init_ClosedSystemShowsTipAndOpensNothing()
    {
        try
        {
            MenuOpensSpirits();
            GameFixture.Server.Expect(4300);
            // Only the result code -3 is sent; the client shows the tip, opens no window and
            // leaves spirits null.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITLHW, m => m.PutShort(-3));
            Assert.True(GameFixture.ShowsSoon("当前等级，未开放元神系统！"));
            Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_SpiritGUI));
            Assert.Null(Control.spiritManager.spirits);
        }
        finally { SpiritManager.isNeedOpenGUI = false; Restore(); }
    }

    [Fact]
    public void Training_HoldAndReleaseSendsJianghunAndReplyAddsIt()
    {
        try
        {
            OpenSpirits();
            Assert.True(GameFixture.Click("修炼"));
            GameFixture.Frames(2, () => false);
            // The button is found only after the tab switch has redrawn the screen; its rect
            // center is where the press and the release land.
            Vector2 at = Button("修炼").Rect.center;
            // held, the bar grows frame by frame up to the 80 still needed; nothing is sent yet
            GUIRecord.Press(at.x, at.y);
            GameFixture.Frames(3, () => false);
            int early = Control.spiritManager.tempCurrentJianghun;
            GameFixture.Frames(5, () => false);
            // early is sampled after 3 of the 8 held frames and must already lie between 71 and
            // 99. That shows the bar rises across frames toward 100 instead of jumping, and that
            // it has not yet reached 100.
            Assert.InRange(early, 71, 99);
            Assert.True(GameFixture.Shows("100<color=yellow>/100</color>"), GUIRecord.Print());
            // While the button is held, the bar shows 100/100 but no 4301 request has gone out.
            Assert.False(GameFixture.Server.Sent(4301));
            GUIRecord.Release(at.x, at.y);
            Message req = GameFixture.Server.Expect(4301);
            Assert.Equal(1, req.GetShort());
            // The request carries spirit 1 and the amount still needed, 100 - 20 = 80.
            Assert.Equal(80, req.GetInt());
            // The reply's int is what gets added and charged, not the 80 asked for: current
            // becomes 20 + 60 = 80 and iJiangHun becomes 500 - 60 = 440.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_LHWGETSPIRIT, m => { m.PutShort(0); m.PutShort(1); m.PutInt(60); });
            Assert.True(GameFixture.ShowsSoon("80<color=yellow>/100</color>"), GUIRecord.Print());
            Assert.Equal(80, QingLong.current_jianghun);
            Assert.Equal(440, PlayerManager.player.iJiangHun);
            Assert.True(Control.spiritManager.isTrainBtnEnable);
        }
        finally { Restore(); }
    }

    [Fact]
    public void Training_NotEnoughJianghunRefusesWithoutRequest()
    {
        try
        {
            // With only 30 将魂 against the 80 needed, the client refuses by itself.
            OpenSpirits(jianghun: 30);
            GameFixture.Server.Clear();
            HoldTrain();
            Assert.True(GameFixture.ShowsSoon("将魂不足！"));
            Assert.False(GameFixture.Server.Sent(4301));
            // Neither the bar nor the 将魂 changes, because no reply ever arrives.
            Assert.Equal(20, QingLong.current_jianghun);
            Assert.Equal(30, PlayerManager.player.iJiangHun);
        }
        finally { Restore(); }
    }

    [Fact]
    public void Training_ReplyFillingTheBarAsksForLevelUpAtOnce()
    {
        try
        {
            OpenSpirits();
            HoldTrain();
            GameFixture.Server.Expect(4301);
            // A reply of 80 brings 20 + 80 up to the total of 100. That alone makes the client
            // send the level-up request 4302 for spirit 1, without any click.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_LHWGETSPIRIT, m => { m.PutShort(0); m.PutShort(1); m.PutInt(80); });
            Message req = GameFixture.Server.Expect(4302);
            Assert.Equal(1, req.GetShort());
            Assert.Equal(100, QingLong.current_jianghun);
            // The train button stays disabled while the level-up request is pending; the -2 error
            // reply below enables it again.
            Assert.False(Control.spiritManager.isTrainBtnEnable);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPGRADE, m => m.PutShort(-2));
            Assert.True(GameFixture.ShowsSoon("服务器错误！"));
            Assert.True(Control.spiritManager.isTrainBtnEnable);
        }
        finally { Restore(); }
    }

    [Fact]
    public void Training_ARefusedTrainingLeavesTheButtonToTrainAgain()
    {
        try
        {
            OpenSpirits();
            HoldTrain();
            GameFixture.Server.Expect(4301);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_LHWGETSPIRIT, m => m.PutShort(-2));
            Assert.True(GameFixture.ShowsSoon("服务器错误！"));
            // The error tip has to fade before the second hold, or the training tab's button could
            // be hidden behind it.
            Assert.True(GameFixture.Frames(150, () => !Control.guiManager.isShowTipsInfoGUI));
            GameFixture.Server.Clear();
            HoldTrain();
            Assert.Equal(1, GameFixture.Server.Expect(4301).GetShort());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_LHWGETSPIRIT, m => m.PutShort(-2));
            // Even a second refusal in a row must leave the button enabled.
            Assert.True(GameFixture.Frames(30, () => Control.spiritManager.isTrainBtnEnable));
        }
        finally { Restore(); }
    }

    [Fact]
    public void LevelUp_FullBarButtonSendsSpiritAndReplyRaisesItsTier()
    {
        try
        {
            // Opening with current 100 fills the bar, so the training tab shows the 升级 button.
            OpenSpirits(current: 100);
            Assert.True(GameFixture.Click("修炼"));
            GameFixture.Frames(2, () => false);
            ClickButton("升级");
            Message req = GameFixture.Server.Expect(4302);
            Assert.Equal(1, req.GetShort());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPGRADE, m =>
            {
                // A result code, a float and a count of 1 come before the single updated spirit,
                // which has tier 2, a bar total of 200 and current 0.
                m.PutShort(0); m.PutFloat(0f); m.PutShort(1);
                Spirit(m, 1, "青龙", pinzhi: 2, total: 200, current: 0);
            });
            Assert.True(GameFixture.ShowsSoon("二阶"), GUIRecord.Print());
            Assert.Equal(2, QingLong.pinzhi);
            Assert.Equal(2, Control.spiritManager.totalPinzhi);
            Assert.Equal(24, Control.spiritManager.totalLevel);
            // The bar now shows the new total: 0/200.
            Assert.True(GameFixture.Shows("0<color=yellow>/200</color>"));
        }
        finally { Restore(); }
    }

    [Fact]
    public void Strengthen_ClickSendsSpiritAndReplyRaisesLevelAndCharges()
    {
        try
        {
            OpenSpirits();
            // The gold is set after opening, so only the 50 charged by the reply changes it: 100 -
            // 50 = 50.
            PlayerManager.player.iGold = 100;
            ClickButton("强化");
            Message req = GameFixture.Server.Expect(4303);
            Assert.Equal(1, req.GetShort());
            // The int after the spirit id is the blessing level, 0 here with no blessing.
            Assert.Equal(0, req.GetInt());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_LHWADDPROGRESS, m =>
            {
                // The int after the result code is the blessing charged, 0 here. The 10 in the
                // blessing test brings iZhuFu from 100 down to 90.
                m.PutShort(0); m.PutInt(0); m.PutShort(1);
                // The body's values come back as level 2, a next strengthening cost
                // (qianghua_jinbi) of 60, a rate of 0.4 shown as 40%, and a trailing 45 that the
                // window shows.
                m.PutShort(2); m.PutShort(1); m.PutInt(1); m.PutInt(60); m.PutFloat(0.4f);
                m.PutInt(0); m.PutShort(0); m.PutInt(7); m.PutInt(45);
            });
            Assert.True(GameFixture.ShowsSoon("45"), GUIRecord.Print());
            Assert.Equal(2, QingLong.level);
            Assert.Equal(2, Control.spiritManager.currentLevel);
            Assert.Equal(60, QingLong.qianghua_jinbi);
            Assert.Equal(50, PlayerManager.player.iGold);
            Assert.True(GameFixture.Shows("40%"));
        }
        finally { Restore(); }
    }

    [Fact]
    public void Strengthen_WithBlessingSendsItsLevelRefusesTooLittleAndTheReplyChargesIt()
    {
        try
        {
            OpenSpirits();
            PlayerManager.player.iGold = 100;
            PlayerManager.player.iZhuFu = 5;
            // The second entry drawn with this texture is the blessing toggle; once it is on, the
            // window shows 花费祝福：.
            GUIRecord.Entry toggle = GUIRecord.Entries.Where(e => e.TextureName == "UI3/SpiritQianghuaGUI_40").ElementAt(1);
            GUIRecord.Click(toggle.Rect.x + toggle.Rect.width / 2, toggle.Rect.y + toggle.Rect.height / 2);
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("花费祝福：")), GUIRecord.Print());
            // Raising the blessing by one step shows a rate of 60% and a blessing cost of 10.
            Assert.True(GameFixture.Click("sys1_+_up"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("60%")), GUIRecord.Print());
            Assert.True(GameFixture.Shows("10"));
            GameFixture.Server.Clear();
            ClickButton("强化");
            // 5 blessing against the cost of 10 is refused on the client, with no 4303 sent.
            Assert.True(GameFixture.ShowsSoon("祝福值不足！"));
            Assert.False(GameFixture.Server.Sent(4303));
            // Closing and reopening the window gives a fresh one, so the toggle and the + step are
            // set again from scratch.
            Close();

            OpenSpirits();
            PlayerManager.player.iGold = 100;
            PlayerManager.player.iZhuFu = 100;
            toggle = GUIRecord.Entries.Where(e => e.TextureName == "UI3/SpiritQianghuaGUI_40").ElementAt(1);
            GUIRecord.Click(toggle.Rect.x + toggle.Rect.width / 2, toggle.Rect.y + toggle.Rect.height / 2);
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("sys1_+_up"));
            GameFixture.Frames(2, () => false);
            ClickButton("强化");
            Message req = GameFixture.Server.Expect(4303);
            Assert.Equal(1, req.GetShort());
            // This time the request carries blessing level 1 in place of 0.
            Assert.Equal(1, req.GetInt());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_LHWADDPROGRESS, m =>
            {
                m.PutShort(0); m.PutInt(10); m.PutShort(1);
                m.PutShort(2); m.PutShort(1); m.PutInt(1); m.PutInt(60); m.PutFloat(0.4f);
                m.PutInt(0); m.PutShort(0); m.PutInt(7); m.PutInt(45);
            });
            Assert.True(GameFixture.ShowsSoon("50%"), GUIRecord.Print());
            // The reply charges the 10 blessing (100 - 10 = 90) as well as the old gold cost of 50
            // (100 - 50 = 50).
            Assert.Equal(90, PlayerManager.player.iZhuFu);
            Assert.Equal(50, PlayerManager.player.iGold);
            Assert.Equal(2, QingLong.level);
        }
        finally { Restore(); }
    }

    [Fact]
    public void Strengthen_NotEnoughGoldRefusesWithoutRequest()
    {
        try
        {
            OpenSpirits();
            // 49 is one short of the cost of 50 from the init reply, so the client refuses.
            PlayerManager.player.iGold = 49;
            GameFixture.Server.Clear();
            ClickButton("强化");
            Assert.True(GameFixture.ShowsSoon("金币不足！"));
            Assert.False(GameFixture.Server.Sent(4303));
            Assert.Equal(49, PlayerManager.player.iGold);
        }
        finally { Restore(); }
    }

    [Fact]
    public void Strengthen_FailureResultShowsTipAndChangesNothing()
    {
        try
        {
            OpenSpirits();
            PlayerManager.player.iGold = 100;
            ClickButton("强化");
            GameFixture.Server.Expect(4303);
            // The strengthen button stays disabled while the request is pending; the failure reply
            // enables it again.
            Assert.False(Control.spiritManager.isStrengthBtnEnable);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_LHWADDPROGRESS, m => m.PutShort(-4));
            Assert.True(GameFixture.ShowsSoon("冷却期间不能强化！"));
            Assert.Equal(1, QingLong.level);
            // With result -4 nothing is charged and the level stays at 1.
            Assert.Equal(100, PlayerManager.player.iGold);
            Assert.True(Control.spiritManager.isStrengthBtnEnable);
        }
        finally { Restore(); }
    }

    [Fact]
    public void CoolDown_ResetAsksThenSendsAndReplyUnlocksStrengthen()
    {
        try
        {
            // coolDown 300 with lock 1 starts the timer and hides the strengthen button; the
            // button only shows up again once the lock is cleared.
            OpenSpirits(coolDown: 300, coolLock: 1);
            PlayerManager.player.iYinPiao = 30;
            Assert.NotNull(Control.spiritManager.timer);
            ClickButton("重置");
            Assert.True(GameFixture.ShowsSoon("快速冷却将花费20银元宝！如不足，扣除相应金元宝。"));
            Assert.True(GameFixture.Click("确定"));
            GameFixture.Server.Expect(4304);
            // The reply charges its int: 30 - 20 = 10 silver. It also zeroes both the lock and the
            // time, so the clock reads 00:00.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CLEARLHWCD, m => { m.PutShort(0); m.PutInt(20); m.PutInt(0); });
            Assert.True(GameFixture.Frames(30, () => Button("强化") != null), GUIRecord.Print());
            Assert.Equal(0, Control.spiritManager.cool_down_lock);
            Assert.Equal(0, Control.spiritManager.cool_down_time);
            Assert.Equal(10, PlayerManager.player.iYinPiao);
            Assert.True(GameFixture.Shows("00:00"));
        }
        finally { Restore(); }
    }

    [Fact]
    public void CoolDown_NotEnoughIngotsRefusesWithoutAsking()
    {
        try
        {
            OpenSpirits(coolDown: 300, coolLock: 1);
            // With 5 silver and 5 gold ingots, neither amount alone nor the two together reaches
            // the price of 20, so the client refuses before it shows any confirmation.
            PlayerManager.player.iYinPiao = 5; PlayerManager.player.iIngot = 5;
            GameFixture.Server.Clear();
            ClickButton("重置");
            Assert.True(GameFixture.ShowsSoon("元宝不足！"));
            Assert.False(GameFixture.Shows("确定"));
            Assert.False(GameFixture.Server.Sent(4304));
            Assert.Equal(1, Control.spiritManager.cool_down_lock);
        }
        finally { Restore(); }
    }
}

/// <summary>The holy beasts and their spirits (星宿: AlphardSystemManager and AlphardSystemGUI).</summary>
[Collection("game")]
public class AlphardTests : IDisposable
{
    readonly ExceptionWatch watch = new ExceptionWatch();
    /// <summary>
    /// The beast tests have no try/finally, so Dispose does all the cleanup: it closes the windows,
    /// waits out any tip, resets the manager and restores these two currencies.
    /// </summary>
    readonly int ingot = PlayerManager.player.iIngot, silver = PlayerManager.player.iYinPiao;

    public void Dispose()
    {
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(3, () => false);
        GameFixture.Frames(150, () => !Control.guiManager.isShowTipsInfoGUI);
        Control.alphardSystemManager.Reset();
        PlayerManager.player.iIngot = ingot; PlayerManager.player.iYinPiao = silver;
        watch.Dispose();
    }

    /// <summary>The init reply (15600): no five-element data or costs, clearing the cool-down costs 10
    /// silver, a call cools down 60 s; four beasts, 青龙 open with the given calls left and a running
    /// cool-down, each with five empty equip slots and six empty unpicked slots.</summary>
    static void InitReply(short leftCalls, short continueCalls, int cooling)
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITFQ, m =>
        {
            // The result code comes first. Per the summary, the 10 on the next line is the price
            // for clearing the cool-down and the 60 is the cool-down of a call.
            m.PutShort(0); m.PutInt(0); m.PutShort(0); m.PutShort(0);
            m.PutInt(10); m.PutInt(5); m.PutInt(60); m.PutInt(0); m.PutInt(0);
            // Four beasts follow, each with the same layout; the count must match the loop.
            m.PutShort(4);
            string[] names = { "青龙", "白虎", "朱雀", "玄武" };
            for (int b = 0; b < 4; b++)
            {
                // The beast id is written as a byte (1 to 4). The short after it is 1 for 青龙 and
                // -1 for the others, and only 青龙 gets the cooling time passed in.
                m.PutByte((byte)(b + 1)); m.PutShort(1); m.PutShort(b == 0 ? (short)1 : (short)-1); m.PutInt(0); m.PutInt(100);
                m.PutInt(b == 0 ? cooling : 0); m.PutShort(leftCalls); m.PutInt(continueCalls); m.PutString(names[b]); m.PutString("精灵");
                // Ten ints of 10 fill the fixed block between the names and the slot lists.
                for (int k = 0; k < 10; k++) m.PutInt(10);
                // Five equip slots, each a zeroed record that ends with two floats.
                m.PutShort(5);
                for (int j = 0; j < 5; j++)
                {
                    m.PutLong(0); m.PutInt(0); m.PutByte(0); m.PutByte(0); m.PutByte(0); m.PutString(""); m.PutString("");
                    m.PutByte(0); m.PutShort(0); m.PutInt(0); m.PutInt(0); m.PutFloat(0f); m.PutFloat(0f);
                }
                // Six unpicked slots use the same record without the two trailing floats; a wrong
                // field count here would misread every beast after the first.
                m.PutShort(6);
                for (int j = 0; j < 6; j++)
                {
                    m.PutLong(0); m.PutInt(0); m.PutByte(0); m.PutByte(0); m.PutByte(0); m.PutString(""); m.PutString("");
                    m.PutByte(0); m.PutShort(0); m.PutInt(0); m.PutInt(0);
                }
            }
        });
    }

    /// <summary>Opens the holy beasts as the HUD menu (星宿) does: with no data it asks for it (5600) and
    /// the reply opens the window.</summary>
    static void OpenBeasts(short leftCalls = 3, short continueCalls = 0, int cooling = 0)
    {
        GameFixture.Server.Clear();
        // With no data loaded yet, opening sends request 5600, and the window appears only once
        // InitReply arrives.
        Control.alphardSystemManager.OpenAlphardSystemGUI();
        GameFixture.Server.Expect(5600);
        InitReply(leftCalls, continueCalls, cooling);
        Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(GUIDef.GUI_AlphardSystemGUI) != null));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Shows("青龙"), GUIRecord.Print());
    }

    /// <summary>
    /// aHolyBeast is static; index 0 is beast id 1, 青龙.
    /// </summary>
    static HolyBeast QingLong { get { return AlphardSystemManager.aHolyBeast[0]; } }

    [Fact]
    public void CallSpirit_ClickSendsBeastAndReplyCountsDownAndCools()
    {
        OpenBeasts();
        // The button caption includes the calls left, 3 here.
        Assert.True(GameFixture.Click("召唤精灵(3)"));
        Message req = GameFixture.Server.Expect(5604);
        // The request carries only the beast id, as a byte.
        Assert.Equal(1, req.GetByte());
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CALLLHW, m =>
        {
            // In the reply, the short after the beast byte is the new number of calls left, which
            // sets iLeftCallTime to 2 and starts the cool-down event.
            m.PutShort(0); m.PutByte(1); m.PutShort(2); m.PutShort(0); m.PutByte(1); m.PutInt(0); m.PutByte(0);
        });
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("召唤成功！")));
        Assert.Equal(2, QingLong.iLeftCallTime);
        Assert.NotNull(QingLong.callSpiritCoolTimeEvent);
        // A running cool-down swaps the call button for a 清除CD: button.
        Assert.True(GameFixture.Frames(30, () => GUIRecord.Entries.Any(e => e.Text != null && e.Text.StartsWith("清除CD:"))), GUIRecord.Print());
    }

    [Fact]
    public void CallSpirit_FailureShowsTipAndChangesNothing()
    {
        OpenBeasts();
        Assert.True(GameFixture.Click("召唤精灵(3)"));
        GameFixture.Server.Expect(5604);
        // Result -3 shows that the spirit slots are full; the call count and the cool-down are
        // left untouched.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CALLLHW, m => m.PutShort(-3));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("精灵格子已满！")));
        Assert.Equal(3, QingLong.iLeftCallTime);
        Assert.Null(QingLong.callSpiritCoolTimeEvent);
    }

    [Fact]
    public void CallSpirit_NoCallsLeftRefusesWithoutRequest()
    {
        OpenBeasts(leftCalls: 0);
        GameFixture.Server.Clear();
        // With no calls left, the button reads 继续召唤; clicking it shows the VIP tip, and no 5604 is
        // sent.
        Assert.True(GameFixture.Click("继续召唤"));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("亲，今日召唤次数已用完，提高VIP等级可以增加次数！")));
        Assert.False(GameFixture.Server.Sent(5604));
    }

    [Fact]
    public void ClearCallCooling_AsksThenSendsBeastAndReplyEndsCoolDown()
    {
        // A cooling value of 50 starts 青龙 with a running cool-down, so the 清除CD: button is there
        // from the start.
        OpenBeasts(cooling: 50);
        PlayerManager.player.iYinPiao = 30;
        Assert.NotNull(QingLong.callSpiritCoolTimeEvent);
        GUIRecord.Entry b = GUIRecord.Entries.First(e => e.Text != null && e.Text.StartsWith("清除CD:"));
        GUIRecord.Click(b.Rect.x + b.Rect.width / 2, b.Rect.y + b.Rect.height / 2);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("确定")));
        Assert.True(GameFixture.Click("确定"));
        Message req = GameFixture.Server.Expect(5605);
        Assert.Equal(1, req.GetByte());
        // The reply charges its int: 30 - 10 = 20 silver. It ends the cool-down, and the call
        // button comes back with its three calls.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CLEARFQCD, m => { m.PutShort(0); m.PutByte(1); m.PutInt(10); m.PutInt(0); });
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("召唤精灵(3)")), GUIRecord.Print());
        Assert.Null(QingLong.callSpiritCoolTimeEvent);
        Assert.Equal(20, PlayerManager.player.iYinPiao);
    }
}
