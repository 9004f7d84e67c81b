/*
 * Checks the mount feature end to end. Each test opens or triggers a screen, expects the request
 * the game sends on the shared test server, and answers with a reply built here in the order
 * MountManager reads it. The init reply sets a known riding state, and later replies change single
 * parts of it, so the asserted numbers can be traced from the builders below. Tests that need
 * items swap the bag and put it back in finally. Every test closes its windows and waits out the
 * tips, so the next one starts on a clear screen.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The mounts: the mount window (MountGUI) and the riding data it asks for, sending a mount out,
/// the riding training, battle training and speed-up that cost items, the appearance (wear), discarding,
/// riding and dismounting in the world (MountState) and the riding card that gives a new mount.
/// Replies are laid out as MountManager reads them.
/// </summary>
[Collection("game")]
public class MountTests : IDisposable
{
    /// <summary>
    /// The watch is disposed after each test. It is meant to catch what the game throws during the
    /// test.
    /// </summary>
    readonly ExceptionWatch watch = new ExceptionWatch();

    public void Dispose()
    {
        watch.Dispose();
    }

    static void Stats(Message m, int k)
    {
        // With k = 10 this writes 10, 20, 30 up to 100, so attack, the third stat, is 30. With k =
        // 20 it becomes 60.
        for (int i = 0; i < 10; i++) m.PutInt(k * (i + 1));     // hp, mp, attack, defense, hit, dodge, crit, pofang, recoveries
    }

    static void Coefficients(Message m, float v)
    {
        // Writes ten equal floats, one per stat: 0.5 fills the caps and 0.2 the current values.
        // Together they show as "20%/50%".
        for (int i = 0; i < 10; i++) m.PutFloat(v);
    }

    /// <summary>A mount as MountManager.ReadMount reads it; two appearances, the second with one
    /// attachment.</summary>
    public static void Mount(Message m, int id, string name, bool battle = false, int time = -1)
    {
        m.PutInt(id); m.PutInt(100 + id); m.PutString(name); m.PutString("zq_icon"); m.PutString("zuoqi");
        // The time defaults to -1. The discard test passes 0 to make a mount that has expired.
        m.PutFloat(5f); m.PutFloat(8f); m.PutFloat(1.5f); m.PutByte((byte)(battle ? 1 : 0)); m.PutInt(time); m.PutFloat(1f);
        m.PutByte(2);
        // The first appearance has no skin name and no attachments. The second has one attachment,
        // type 3, named "zq_wing", which the ride test expects to add child transforms.
        m.PutString(""); m.PutByte(0);
        m.PutString("zq_skin2"); m.PutByte(1); m.PutByte(3); m.PutString("zq_wing");
        m.PutByte(0);
    }

    /// <summary>The init reply (15700): riding 25 (level 2, 5 stars), 30/100 exp, speed 5 of 8,
    /// stats, caps 0.5 and coefficients 0.2; the normal training costs 2 saddles (9201), the strengthened
    /// one 50 silver; battle training costs one 9202, speed-up one 9203; then the mounts.</summary>
    static void InitReply(params Action<Message>[] mounts)
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITMOUNT, m =>
        {
            m.PutShort(0);
            // A riding value of 25 is read as level 2 with 5 stars, as the first test asserts. The
            // experience is 30 of 100.
            m.PutShort(25); m.PutInt(30); m.PutInt(100);
            m.PutFloat(5f); m.PutFloat(8f);
            Stats(m, 10);
            Coefficients(m, 0.5f);
            Coefficients(m, 0.2f);
            // Two normal-training rows follow, then two action rows. Each item id here must match
            // the bag items the tests add: 9201, 9202 and 9203.
            m.PutShort(2);
            m.PutByte((byte)ERidingTrain.ENormal); m.PutString("马鞍"); m.PutString("i1"); m.PutInt(9201); m.PutInt(2); m.PutInt(0); m.PutInt(0);
            m.PutByte((byte)ERidingTrain.EStrengthen); m.PutString("加强"); m.PutString("i2"); m.PutInt(0); m.PutInt(0); m.PutInt(50); m.PutInt(5);
            m.PutShort(2);
            m.PutByte((byte)ERidingAction.ECulture); m.PutString("培养丹"); m.PutInt(9202); m.PutInt(1); m.PutInt(0);
            m.PutByte((byte)ERidingAction.EIncreaseSpeed); m.PutString("提速丹"); m.PutInt(9203); m.PutInt(1); m.PutInt(0);
            m.PutShort((short)mounts.Length);
            foreach (Action<Message> mount in mounts) mount(m);
        });
    }

    /// <summary>Opens the mount window as the HUD menu does; with the data forgotten it asks for it
    /// (5700), answered with 赤兔 in battle and 的卢.</summary>
    static MountGUI Open(params Action<Message>[] mounts)
    {
        PlayerManager.mountManager.FreeData();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(MountGUI.Instance());
        GameFixture.Server.Expect(5700);
        // With no mounts given, 赤兔 (id 1, in battle) and 的卢 (id 2) are used. Most tests rely on
        // that default.
        InitReply(mounts.Length > 0 ? mounts : new Action<Message>[] { m => Mount(m, 1, "赤兔", battle: true), m => Mount(m, 2, "的卢") });
        // The experience text "30/100" appears only once the window has drawn the reply, so
        // waiting for it also waits for the first draw.
        Assert.True(GameFixture.Frames(60, () => MountManager.hadGetInfo && GameFixture.Shows("30/100")));
        // 1851 is the mount window's id, the same one the riding-card and guide tests look for.
        return (MountGUI)Control.guiManager.FindGUI(1851);
    }

    static void Close()
    {
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(3, () => false);
        // Closing windows leaves the tips showing until they fade. Waiting up to 150 frames keeps
        // their text out of the next test's searches.
        GameFixture.Frames(150, () => !Control.guiManager.isShowTipsInfoGUI);
    }

    static Mount Find(int id)
    {
        return PlayerManager.mountManager.AllMount.Find(x => x.iRealId == id);
    }

    /// <summary>Clicks the n-th mount of the window's list (the icon buttons after the list's title).</summary>
    static void ClickMount(int n)
    {
        // The list's icon buttons carry no texture name of their own. Counting starts only after
        // the "坐骑" title, and n counts from 0, so ClickMount(1) picks the second mount.
        var es = GUIRecord.Entries;
        int i = 0;
        while (i < es.Count && es[i].Text != "坐骑") i++;
        for (; i < es.Count; i++)
            if (es[i].Kind == "button" && string.IsNullOrEmpty(es[i].TextureName) && n-- == 0)
            {
                GUIRecord.Click(es[i].Rect.center.x, es[i].Rect.center.y);
                GameFixture.Frames(3, () => false);
                return;
            }
        Assert.Fail("mount not shown");
    }

    static void Confirm()
    {
        Assert.True(GameFixture.ShowsSoon("确定"));
        Assert.True(GameFixture.Click("确定"));
    }

    [Fact]
    public void OpeningTheMountWindowShowsTheRidingAndTheBattleMount()
    {
        Open();
        try
        {
            Riding riding = PlayerManager.mountManager.Riding;
            Assert.Equal(2, riding.Level);
            Assert.Equal(5, riding.Star);
            Assert.Equal(2, PlayerManager.mountManager.AllMount.Count);
            Assert.True(riding.canTrain);
            Assert.True(GameFixture.Shows("5/8"));
            // The coefficients show as current/cap percentages: 0.2 and 0.5 from the init reply.
            Assert.True(GameFixture.Shows("20%/50%"));
            Assert.True(GameFixture.Shows("30"));         // attack, the third stat
            Assert.True(GameFixture.Shows("休息"));       // 赤兔, in battle, is the one chosen
            Assert.True(GameFixture.Shows("获取马鞍"));   // no saddles in the bag
        }
        finally { Close(); }
    }

    [Fact]
    public void AFailedInitOnlyShowsItsTip()
    {
        PlayerManager.mountManager.FreeData();
        Control.guiManager.OpenGUI(MountGUI.Instance());
        GameFixture.Server.Expect(5700);
        // Result -2 fails the init. The window keeps no riding data and shows empty percentages.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITMOUNT, m => m.PutShort(-2));
        Assert.True(GameFixture.ShowsSoon("服务器错误"));
        Assert.False(MountManager.hadGetInfo);
        Assert.Null(PlayerManager.mountManager.Riding);
        Assert.True(GameFixture.Shows("0%/0%"));
        Close();
    }

    [Fact]
    public void SendingAMountOutRestsTheOneInBattle()
    {
        Open();
        try
        {
            ClickMount(1);
            Assert.True(GameFixture.Click("出征"));
            Message req = GameFixture.Server.Expect(5706);
            // The request carries the mount id and the byte 1 for sending it out.
            Assert.Equal(2, req.GetInt());
            Assert.Equal(1, req.GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_MOUNTINIT, m => { m.PutShort(0); m.PutInt(2); m.PutByte(1); });
            Assert.True(GameFixture.Frames(30, () => Find(2).isBattle));
            // Only one mount is in battle: sending 的卢 out rests 赤兔.
            Assert.False(Find(1).isBattle);
            Assert.True(GameFixture.ShowsSoon("出征成功"));
            Assert.True(GameFixture.ShowsSoon("休息"));
        }
        finally { Close(); }
    }

    [Fact]
    public void NormalTrainingNeedsSaddlesAndRaisesTheRidingStar()
    {
        Props[] bag = PackageManager.packageProps;
        // An empty bag. The button then only tips where saddles come from, and no training request
        // may go out.
        GeneralTests.Package(1);
        Open();
        try
        {
            Assert.True(GameFixture.Click("获取马鞍"));
            Assert.True(GameFixture.ShowsSoon("可通过军团领地或者商城获得马鞍"));
            Assert.False(GameFixture.Server.Sent(5703));
            Control.guiManager.CloseGUI();
            Close();

            // Two saddles with item id 9201 exactly cover the normal training cost of 2, so the
            // training is offered.
            GeneralTests.Package(1, m => GeneralTests.Item(m, 8001, "马鞍", bigType: 5, propsId: 9201, count: 2));
            Open();
            Assert.True(GameFixture.Click("普通训练"));
            Assert.True(GameFixture.ShowsSoon("消耗<color=yellow>马鞍X2</color>进行1次普通训练？"));
            Assert.True(GameFixture.Click("确定"));
            Message req = GameFixture.Server.Expect(5703);
            Assert.Equal((int)ERidingTrain.ENormal, req.GetByte());
            // The request carries the training type and a count of 1, as the "1次" in the prompt
            // says.
            Assert.Equal(1, req.GetShort());

            // A riding value of 26 gives star 6. The experience becomes 10 of 120, and Stats(m,
            // 20) makes attack 60.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_TRAININGRIDING, m => { m.PutShort(0); m.PutShort(26); m.PutInt(10); m.PutInt(120); Stats(m, 20); });
            Assert.True(GameFixture.Frames(30, () => PlayerManager.mountManager.Riding.Star == 6));
            Assert.True(GameFixture.ShowsSoon("10/120"));
            Assert.True(GameFixture.Shows("60"));       // attack now
            Assert.True(GameFixture.ShowsSoon("训练成功"));
        }
        finally
        {
            Close();
            PackageManager.packageProps = bag;
        }
    }

    [Fact]
    public void BattleTrainingAsksOnceThenRaisesTheCoefficients()
    {
        Props[] bag = PackageManager.packageProps;
        GeneralTests.Package(1, m => GeneralTests.Item(m, 8001, "培养丹", bigType: 5, propsId: 9202, count: 5));
        Open();
        try
        {
            Assert.True(GameFixture.Click("战斗训练"));
            Assert.True(GameFixture.ShowsSoon("战斗训练将消耗<color=yellow>培养丹X1</color>，是否继续？"));
            Assert.True(GameFixture.Click("确定"));
            GameFixture.Server.Expect(5701);
            // Coefficients of 0.3 against the 0.5 caps show as "30%/50%".
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GROWTRAINING, m => { m.PutShort(0); Coefficients(m, 0.3f); Stats(m, 11); });
            Assert.True(GameFixture.ShowsSoon("30%/50%"));
            Assert.True(GameFixture.ShowsSoon("训练成功"));

            // confirmed once in this window: the next one goes straight out
            Assert.True(GameFixture.Click("战斗训练"));
            GameFixture.Server.Expect(5701);
            // The prompt was confirmed once in this window, so the second training sends at once
            // with no 确定 dialog.
            Assert.False(GameFixture.Shows("确定"));
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GROWTRAINING, m => { m.PutShort(0); Coefficients(m, 0.5f); Stats(m, 12); });
            // At 0.5 each coefficient reaches its cap, so the riding can no longer be trained and
            // the coefficients count as full.
            Assert.True(GameFixture.Frames(30, () => !PlayerManager.mountManager.Riding.canTrain));
            Assert.True(GameFixture.ShowsSoon("50%/50%"));
            Assert.True(PlayerManager.mountManager.IsRideCoefficientFull());
        }
        finally
        {
            Close();
            PackageManager.packageProps = bag;
        }
    }

    [Fact]
    public void SpeedUpRaisesTheSpeedAndACappedOneOnlyTips()
    {
        Props[] bag = PackageManager.packageProps;
        GeneralTests.Package(1, m => GeneralTests.Item(m, 8001, "提速丹", bigType: 5, propsId: 9203));
        Open();
        try
        {
            Assert.True(GameFixture.Click("提升速度"));
            Confirm();
            GameFixture.Server.Expect(5702);
            // Result -4 is answered with the cap tip, and the speed stays at the init value of 5.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INCREASESPEED, m => m.PutShort(-4));
            Assert.True(GameFixture.ShowsSoon("速度已达上限"));
            Assert.Equal(5f, PlayerManager.mountManager.Riding.fCurrSpeed);

            // This second reply comes with no new request. It alone raises the speed to 6 of the
            // cap 8.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INCREASESPEED, m => { m.PutShort(0); m.PutFloat(6f); m.PutFloat(8f); });
            Assert.True(GameFixture.ShowsSoon("6/8"));
            Assert.True(GameFixture.ShowsSoon("提速成功"));
        }
        finally
        {
            Close();
            PackageManager.packageProps = bag;
        }
    }

    [Fact]
    public void WearingAnotherAppearanceSendsItAndTheReplyMakesItCurrent()
    {
        Open();
        try
        {
            Assert.Equal(0, Find(1).iCurrVisualize);
            // the arrow to the next appearance, then 幻化
            ClickAt(Entry(e => e.Kind == "button" && e.Text == "" && e.TextureName == null && e.Rect.Equals(Entry(t => t.TextureName != null && t.TextureName.EndsWith("MountGUI_167")).Rect)));
            // The arrow only selects the next appearance. The worn one stays 0 until the server's
            // reply.
            Assert.Equal(1, Find(1).iSelectedVisualize);
            Assert.True(GameFixture.Click("幻化"));
            Message req = GameFixture.Server.Expect(5708);
            Assert.Equal(1, req.GetInt());
            // The request names the mount id, then the appearance index.
            Assert.Equal(1, req.GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_WEAR, m => { m.PutShort(0); m.PutInt(1); m.PutByte(1); });
            Assert.True(GameFixture.Frames(30, () => Find(1).iCurrVisualize == 1));
            Assert.True(GameFixture.ShowsSoon("幻化成功"));
            // Once the selected appearance is the worn one, its 幻化 button is drawn disabled.
            Assert.Contains(GUIRecord.Entries, e => e.Kind == "button" && e.Text == "幻化" && e.ToString().EndsWith("disabled"));
        }
        finally { Close(); }
    }

    static GUIRecord.Entry Entry(Predicate<GUIRecord.Entry> match)
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (match(e)) return e;
        // Assert.Fail throws, so the return after it is only there to satisfy the compiler.
        Assert.Fail("not shown");
        return null;
    }

    static void ClickAt(GUIRecord.Entry e)
    {
        GUIRecord.Click(e.Rect.center.x, e.Rect.center.y);
        GameFixture.Frames(3, () => false);
    }

    [Fact]
    public void AnExpiredMountCanBeDiscarded()
    {
        // 绝影 has time 0, which the window treats as expired, and it is second in the list.
        Open(m => Mount(m, 1, "赤兔", battle: true), m => Mount(m, 3, "绝影", time: 0));
        try
        {
            ClickMount(1);
            Assert.True(GameFixture.ShowsSoon("已经过期无法骑乘"));
            Assert.True(GameFixture.Click("舍弃"));
            Assert.Equal(3, GameFixture.Server.Expect(5711).GetInt());
            // Result -3 is answered with the rest-first tip, and the mount is kept.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_DELETERIDING, m => m.PutShort(-3));
            Assert.True(GameFixture.ShowsSoon("请先让该坐骑休息"));
            Assert.NotNull(Find(3));

            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_DELETERIDING, m => { m.PutShort(0); m.PutInt(3); });
            Assert.True(GameFixture.Frames(30, () => Find(3) == null));
            Assert.Single(PlayerManager.mountManager.AllMount);
            // With the discarded mount gone, the window selects the mount in battle again, whose
            // button reads 休息.
            Assert.True(GameFixture.ShowsSoon("休息"));     // back on the mount in battle
        }
        finally { Close(); }
    }

    /// <summary>The ride reply (12310) as HandleSummon reads it: the rider, the mount 1 (赤兔, model
    /// zuoqi) and the Saddle bone the rider sits on.</summary>
    internal static void SummonReply(byte type)
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_RIDING, m =>
        {
            // The type byte is 1 for riding and 0 for dismounting, matching the byte the ride
            // button sent.
            m.PutShort(0); m.PutByte(type);
            m.PutInt((int)PlayerManager.player.id); m.PutInt(1); m.PutString("赤兔"); m.PutString("zuoqi");
            // "Saddle" names the bone on the mount model that the rider is placed under.
            m.PutFloat(7f); m.PutFloat(1f); m.PutString(""); m.PutByte(0); m.PutString("Saddle");
            m.PutFloat(0f); m.PutFloat(0.5f); m.PutFloat(0f); m.PutFloat(0f); m.PutFloat(0f); m.PutFloat(0f);
        });
    }

    [Fact]
    public void RidingPutsThePlayerOnTheMountAndDismountingTakesHimOff()
    {
        GameFixture.Server.Clear();
        // The ride button is found by its texture name. Its request holds 1, and the dismount
        // button's request holds 0.
        Assert.True(GameFixture.Click("sys1_zjm_shangqi_up"));
        Assert.Equal(1, GameFixture.Server.Expect(2310).GetByte());
        SummonReply(1);
        try
        {
            Assert.True(GameFixture.Frames(60, () => PlayerManager.mountManager.currMountState != null));
            MountState mount = PlayerManager.mountManager.currMountState;
            Assert.True(mount.isLocalPlayer);
            Assert.Equal("Saddle", PlayerManager.playerPos.parent.name);
            // The player sits two levels below the mount: under the Saddle bone, which is itself a
            // child of the mount's transform.
            Assert.Same(mount.transform, PlayerManager.playerPos.parent.parent);

            // an appearance change seen by everyone (15705) dresses the ridden mount
            int before = mount.GetComponentsInChildren<Transform>().Length;
            // An appearance change pushed for mount 1 adds the "zq_wing" attachment, which shows
            // up as more child transforms on the ridden mount.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CHANGERIDING, m => { m.PutInt(1); m.PutString(""); m.PutByte(1); m.PutByte(3); m.PutString("zq_wing"); });
            Assert.True(GameFixture.Frames(30, () => mount.GetComponentsInChildren<Transform>().Length > before));
        }
        finally
        {
            // Dismounting runs in finally, so later tests start on foot even when an assert above
            // fails.
            GameFixture.Server.Clear();
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("sys1_zjm_shangqi_down"));
            Assert.Equal(0, GameFixture.Server.Expect(2310).GetByte());
            SummonReply(0);
            Assert.True(GameFixture.Frames(60, () => PlayerManager.mountManager.currMountState == null));
            Assert.Null(PlayerManager.playerPos.parent);
        }
    }

    [Fact]
    public void ARidingCardAddsTheMountAndOpensTheWindowOnIt()
    {
        // Opening and closing once loads the two default mounts before the cards arrive.
        Open();
        Close();
        try
        {
            // Result -3 means the mount is already owned. The list stays at 2.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_RIDINGCARD, m => m.PutShort(-3));
            Assert.True(GameFixture.ShowsSoon("你已经拥有这种坐骑了"));
            Assert.Equal(2, PlayerManager.mountManager.AllMount.Count);

            // A successful card reads one mount in the same layout as the init reply, adds it and
            // opens the mount window.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_RIDINGCARD, m => { m.PutShort(0); Mount(m, 5, "爪黄"); });
            Assert.True(GameFixture.Frames(30, () => Control.guiManager.FindGUI(1851) != null));
            Assert.Equal(3, PlayerManager.mountManager.AllMount.Count);
            Assert.True(GameFixture.ShowsSoon("恭喜获得新坐骑<color=yellow>爪黄</color>\n坐骑总战斗系数上限得到提升!\n点击<color=" + CommonText.strTextColors[3] + ">出征</color>按钮,让它随你征战天下吧!"));
            // 爪黄 is not in battle, so the chosen mount's button reads 出征.
            Assert.True(GameFixture.Shows("出征"));      // 爪黄 is the one chosen
        }
        finally { Close(); }
    }

    [Fact]
    public void TheIllustratedGuideListsEveryMountAndShowsTheChosenOne()
    {
        Open();
        try
        {
            Assert.True(GameFixture.Click("图鉴"));
            // The guide, 1852, replaces the mount window, 1851, rather than opening over it.
            Assert.True(GameFixture.Frames(30, () => Control.guiManager.FindGUI(1852) != null && Control.guiManager.FindGUI(1851) == null));
            Assert.True(GameFixture.ShowsSoon("坐骑图鉴"));
            Assert.True(GameFixture.Shows("赤兔") && GameFixture.Shows("的卢"));
            Assert.True(GameFixture.Shows("1/1"));
            // the second mount's button, drawn after its name
            var es = GUIRecord.Entries;
            int at = 0;
            while (es[at].Text != "的卢") at++;
            while (es[at].Kind != "button") at++;
            // Each mount's button is drawn after its name, so the scan goes from 的卢's name to the
            // next button.
            ClickAt(es[at]);
            Assert.True(GameFixture.ShowsSoon("军团商店"));
            Assert.True(GameFixture.Shows("7") && GameFixture.Shows("1.2") && GameFixture.Shows("不可幻化"));
        }
        finally { Close(); }
    }
}
