/*
 * Exercises the wing window and the wing summon against the fake server. Helpers write replies in
 * the order WingManager reads them. Tests open the window, which asks for the data once it has
 * been freed, then click or drag on recorded GUI entries, check the outgoing request's fields,
 * answer it and wait for manager state and drawn text. Request ids are reply ids minus 10000 (6000
 * for 16000, 2311 for 12311), a rule one test writes out when it derives an id. Every test closes
 * all windows in finally so the next one starts clean.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The wings: the wing window (WingMainGUI) and the wing data it asks for, putting a wing on, the
/// wing following the player when summoned, the attribute view, inlaying and taking off crystals, the
/// card flop and discarding. Replies are laid out as WingManager reads them.
/// </summary>
[Collection("game")]
public class WingTests : IDisposable
{
    /// <summary>
    /// Created with each test instance and disposed after it, so it spans the whole test.
    /// </summary>
    readonly ExceptionWatch watch = new ExceptionWatch();

    public void Dispose()
    {
        watch.Dispose();
    }

    /// <summary>A wing as HandleInitWingInfo reads it (model chibang, bone Back).</summary>
    static void Wing(Message m, int id, string name, bool battle = false, int time = -1)
    {
        m.PutInt(id); m.PutString(name); m.PutString("cb_icon"); m.PutString("chibang");
        // time defaults to -1, while 0 makes the wing expired, as the discard test relies on;
        // battle 1 marks the wing in use, and the float 6 is the value the window shows as 6.
        m.PutInt(time); m.PutByte((byte)(battle ? 1 : 0)); m.PutFloat(6f);
        m.PutByte(1); m.PutFloat(1f); m.PutString("Back");
        m.PutFloat(0f); m.PutFloat(0.2f); m.PutFloat(0f); m.PutFloat(0f); m.PutFloat(0f); m.PutFloat(0f);
    }

    /// <summary>A crystal hole: position, open, and its crystal (template -1: none).</summary>
    static void Crystal(Message m, byte pos, bool open, long template = -1, string name = "")
    {
        // Template -1 leaves the hole empty; a closed hole is read as locked, as
        // currCrystal[2].isLocked shows for hole 3.
        m.PutByte(pos); m.PutByte((byte)(open ? 1 : 0)); m.PutLong(template);
        m.PutByte(10); m.PutByte(1); m.PutByte(1); m.PutString(name); m.PutString("sj_icon"); m.PutByte(3); m.PutShort(2);
    }

    /// <summary>The init reply (16000): the wings, three holes (a crystal in the first, the third
    /// locked) and the stats.</summary>
    static void InitReply(params Action<Message>[] wings)
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITBEAST, m =>
        {
            m.PutShort(0);
            m.PutShort((short)wings.Length);
            foreach (Action<Message> w in wings) w(m);
            m.PutShort(3);
            Crystal(m, 1, true, 5001, "红水晶"); Crystal(m, 2, true); Crystal(m, 3, false);
            // Ten stats 10, 20 … 100: i 2 gives 30, the value read as iCurrAttack.
            for (int i = 0; i < 10; i++) m.PutInt(10 * (i + 1));
        });
    }

    /// <summary>Opens the wing window as the HUD menu does; with the data forgotten it asks for it
    /// (6000), answered with 天使之翼 in use and 恶魔之翼.</summary>
    static WingMainGUI Open(params Action<Message>[] wings)
    {
        // The wing data is freed so opening the window sends the 6000 request, and the queue is
        // cleared so Expect finds that request.
        PlayerManager.wingManager.FreeData();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(WingMainGUI.Instance());
        GameFixture.Server.Expect(6000);
        // With no wings passed, the default pair is used: 天使之翼 in use and 恶魔之翼.
        InitReply(wings.Length > 0 ? wings : new Action<Message>[] { m => Wing(m, 1, "天使之翼", battle: true), m => Wing(m, 2, "恶魔之翼") });
        Assert.True(GameFixture.Frames(60, () => WingManager.hadGetInfo && Control.guiManager.FindGUI(GUIDef.GUI_WingGUI) != null));
        GameFixture.Frames(3, () => false);
        return (WingMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_WingGUI);
    }

    static void Close()
    {
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(3, () => false);
        // Waits up to 150 frames for the tips window to go; the result is not asserted.
        GameFixture.Frames(150, () => !Control.guiManager.isShowTipsInfoGUI);
    }

    static Wing Find(int id)
    {
        // Returns null when no wing has that id, which the discard test waits for.
        return PlayerManager.wingManager.allHadWings.Find(w => w.iRealId == id);
    }

    static GUIRecord.Entry Entry(Predicate<GUIRecord.Entry> match)
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (match(e)) return e;
        Assert.Fail("not shown");
        return null;
    }

    static void ClickAt(GUIRecord.Entry e)
    {
        GUIRecord.Click(e.Rect.center.x, e.Rect.center.y);
        GameFixture.Frames(3, () => false);
    }

    /// <summary>Clicks the n-th wing of the window's list: its icon buttons come before 查看属性.</summary>
    static void ClickWing(int n)
    {
        // Starts at the 镶嵌水晶 entry and moves on to its button, then counts the buttons with empty
        // text and no texture, with n 0 being the first wing.
        var es = GUIRecord.Entries;
        int i = 0;
        while (es[i].Text != "镶嵌水晶") i++;
        while (es[i].Kind != "button") i++;      // the crystal tab's own button
        for (i++; i < es.Count; i++)
            if (es[i].Kind == "button" && es[i].Text == "" && string.IsNullOrEmpty(es[i].TextureName) && n-- == 0)
            {
                ClickAt(es[i]);
                return;
            }
        Assert.Fail("wing not shown");
    }

    [Fact]
    public void OpeningTheWingWindowShowsTheWingsCrystalsAndStats()
    {
        Open();
        try
        {
            Assert.Equal(2, PlayerManager.wingManager.allHadWings.Count);
            Assert.Equal(3, PlayerManager.wingManager.currCrystal.Length);
            Assert.Equal("红水晶", PlayerManager.wingManager.currCrystal[0].strName);
            Assert.True(PlayerManager.wingManager.currCrystal[2].isLocked);
            // 30 is the third stat of the init reply.
            Assert.Equal(30, PlayerManager.wingManager.iCurrAttack);
            Assert.True(GameFixture.Shows("天使之翼"));      // the wing in use is the one chosen
            Assert.True(GameFixture.Shows("6"));
            Assert.True(GameFixture.Shows(PlayerManager.wingManager.iFighting.ToString()));
        }
        finally { Close(); }
    }

    [Fact]
    public void PuttingOnAnotherWingTakesOffTheOneInUse()
    {
        Open();
        try
        {
            ClickWing(1);
            Assert.True(GameFixture.ShowsSoon("恶魔之翼"));
            Assert.True(GameFixture.Click("穿戴"));
            // The put-on request carries the wing id, 2, and a byte 1.
            Message req = GameFixture.Server.Expect(6005);
            Assert.Equal(2, req.GetInt());
            Assert.Equal(1, req.GetByte());
            // A -4 reply shows the expired tip and leaves wing 2 out of use.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEASTCHANGE, m => m.PutShort(-4));
            Assert.True(GameFixture.ShowsSoon("选择的翅膀已经过期,无法使用"));
            Assert.False(Find(2).isBattle);

            // A success reply carrying wing 2 and 1 moves the in-use flag from wing 1 to wing 2.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEASTCHANGE, m => { m.PutShort(0); m.PutInt(2); m.PutByte(1); });
            Assert.True(GameFixture.Frames(30, () => Find(2).isBattle));
            Assert.False(Find(1).isBattle);
            Assert.True(GameFixture.ShowsSoon("使用成功"));
        }
        finally { Close(); }
    }

    [Fact]
    public void ViewingAWingsAttributesShowsThemUnderItsName()
    {
        Open();
        try
        {
            Assert.True(GameFixture.Click("查看属性"));
            // The view request carries the id of the wing shown, 1.
            Assert.Equal(1, GameFixture.Server.Expect(6013).GetInt());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEASTATTRINFO, m => { m.PutShort(0); m.PutInt(1); for (int i = 0; i < 10; i++) m.PutInt(100 + i); });
            // The reply's ten values are 100 … 109; attack shows +102, the third value, the same
            // slot as iCurrAttack in the init reply, and life shows the first.
            Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("攻击：+102")));
            Assert.True(GameFixture.Shows("生命：+100") && GameFixture.Shows("天使之翼"));
        }
        finally { Close(); }
    }

    [Fact]
    public void ACrystalDroppedOnAHoleIsInlaidAndOneTakenOffEmptiesIt()
    {
        WingMainGUI gui = Open();
        try
        {
            Assert.True(GameFixture.Click("镶嵌水晶"));
            Assert.True(GameFixture.ShowsSoon("红水晶"));

            // dropping a crystal of the bag on the second hole
            Props crystal = new Props { id = 7001, strName = "蓝水晶" };
            // The hole rects are a private field, read by reflection so the drop lands on the
            // second hole's centre.
            Rect[] holes = (Rect[])typeof(WingMainGUI).GetField("cryStalRects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gui);
            gui.ReceiveDragProps(crystal, holes[1].center);
            Assert.True(GameFixture.ShowsSoon("确定镶嵌蓝水晶到这个孔上?"));
            Assert.True(GameFixture.Click("确定"));
            Message req = GameFixture.Server.Expect(6001);
            // The inlay request carries the bag item's id, then hole 2; positions start at 1, as
            // Crystal writes them.
            Assert.Equal(7001, req.GetLong());
            Assert.Equal(2, req.GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEASTDEFINE, m =>
            {
                m.PutShort(0); m.PutByte(2); m.PutLong(5002); m.PutByte(10); m.PutByte(1); m.PutByte(1);
                m.PutString("蓝水晶"); m.PutString("sj_icon"); m.PutByte(4); m.PutShort(1);
            });
            // The reply's hole byte 2 lands in currCrystal index 1.
            Assert.True(GameFixture.Frames(30, () => PlayerManager.wingManager.currCrystal[1].lTemplateId == 5002));
            Assert.True(GameFixture.ShowsSoon("蓝水晶"));

            // the first crystal's menu: 摘除, then the confirmation
            var es = GUIRecord.Entries;
            int at = 0;
            while (es[at].Text != "红水晶") at++;
            while (es[at].Kind != "button") at--;
            ClickAt(es[at]);
            // The item-details request id is the reply id minus 10000, and it carries the
            // crystal's template 5001.
            Assert.Equal(5001, GameFixture.Server.Expect((short)(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS - 10000)).GetLong());
            // The item details let the crystal's menu show 摘除.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS, m => { m.PutShort(0); GeneralTests.Item(m, 5001, "红水晶", bigType: 10); });
            Assert.True(GameFixture.ShowsSoon("摘除"));
            Assert.True(GameFixture.Click("摘除"));
            Assert.True(GameFixture.ShowsSoon("确定卸下该水晶?"));
            Assert.True(GameFixture.Click("确定"));
            // The take-off request carries hole 1, and the reply empties index 0 back to template
            // -1.
            Assert.Equal(1, GameFixture.Server.Expect(6002).GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEASTSTUDY, m => { m.PutShort(0); m.PutByte(1); });
            Assert.True(GameFixture.Frames(30, () => PlayerManager.wingManager.currCrystal[0].lTemplateId == -1));
            Assert.False(GameFixture.Shows("红水晶"));
        }
        finally { Close(); }
    }

    [Fact]
    public void TheHandbookListsTheWingsOfItsTableWithTheChosenOnesSpeed()
    {
        Open();
        try
        {
            Assert.True(GameFixture.Click("图鉴"));
            Assert.True(GameFixture.ShowsSoon("凤羽之翼") && GameFixture.Shows("青鸾之翼"));
            // With the first handbook wing chosen, 7 and 商城购买 are shown.
            Assert.True(GameFixture.Shows("7") && GameFixture.Shows("商城购买"));     // the first wing chosen
            // Unreachable must report nothing for an 800 by 480 rect.
            Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
            // the second wing's icon: the button drawn before its name
            var es = GUIRecord.Entries;
            int at = 0;
            while (es[at].Text != "青鸾之翼") at++;
            while (es[at].Kind != "button") at--;
            ClickAt(es[at]);
            // Choosing the second wing changes the shown values to 8.5 and 活动获得.
            Assert.True(GameFixture.ShowsSoon("8.5") && GameFixture.Shows("活动获得"));
        }
        finally { Close(); }
    }

    [Fact]
    public void AnExpiredWingCanBeDiscarded()
    {
        // Wing 3 is written with time 0, so the window shows it as expired.
        Open(m => Wing(m, 1, "天使之翼", battle: true), m => Wing(m, 3, "旧翼", time: 0));
        try
        {
            ClickWing(1);
            Assert.True(GameFixture.ShowsSoon("已经过期无法穿戴"));
            Assert.True(GameFixture.Click("舍弃"));
            // The discard request carries the wing id.
            Assert.Equal(3, GameFixture.Server.Expect(6012).GetInt());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEASTDISCARD, m => { m.PutShort(0); m.PutInt(3); });
            Assert.True(GameFixture.Frames(30, () => Find(3) == null));
            Assert.True(GameFixture.ShowsSoon("天使之翼"));
            Assert.False(GameFixture.Shows("旧翼"));
        }
        finally { Close(); }
    }

    /// <summary>The summon reply (12311) as HandleSummon reads it.</summary>
    static void SummonReply(byte type)
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_WINGUSECARD, m =>
        {
            // The type byte is 1 to summon and 0 to put away; the player's id follows, so the
            // reply is taken as the player's own.
            m.PutShort(0); m.PutByte(type);
            m.PutInt((int)PlayerManager.player.id); m.PutInt(0); m.PutInt(1); m.PutString("chibang");
            m.PutFloat(6f); m.PutByte(1); m.PutFloat(1f); m.PutString("Back");
            m.PutFloat(0f); m.PutFloat(0.2f); m.PutFloat(0f); m.PutFloat(0f); m.PutFloat(0f); m.PutFloat(0f);
        });
    }

    [Fact]
    public void SummoningTheWingShowsItOnThePlayerUntilItIsPutAway()
    {
        Open();
        Close();
        GameFixture.Server.Clear();
        // The HUD summon button sends 2311 with 1; the window was opened and closed first only so
        // the wing data is loaded.
        Assert.True(GameFixture.Click("sys1_zjm_chibang_up"));
        Assert.Equal(1, GameFixture.Server.Expect(2311).GetByte());
        SummonReply(1);
        try
        {
            Assert.True(GameFixture.Frames(60, () => PlayerManager.wingManager.iSummonWing == 1));
            Assert.True(Find(1).hasSummon);
        }
        finally
        {
            GameFixture.Server.Clear();
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("sys1_zjm_chibang_down"));
            Assert.Equal(0, GameFixture.Server.Expect(2311).GetByte());
            SummonReply(0);
            // iSummonWing returns to -1 and the wing's hasSummon is cleared once the put-away
            // reply is read.
            Assert.True(GameFixture.Frames(60, () => PlayerManager.wingManager.iSummonWing == -1));
            Assert.False(Find(1).hasSummon);
        }
    }
}
