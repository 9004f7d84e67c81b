/*
 * These tests drive the general-card slot window and its dialogs against a scripted server. Card,
 * Item and Package write replies field by field in the order GeneralManager and PackageManager
 * read them, so a change to a reader's layout needs the same change here. Open runs the whole
 * start-up chain: InitSecondaryGeneral sends 1500, the four-slot reply opens window 126, and the
 * general package (4) is then answered. Every test closes in finally, which resets generalManager
 * and generalPackageProps; tests that change iJiangLing restore it. ExceptionWatch fails a test
 * whose frames logged an exception.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The general cards: the slot window (GeneralSystemGUI) that the query of all generals opens, taking
/// a card off and putting one on, recruiting, swallowing, quality and star up, feeding and the skill
/// replies. Requests and replies are laid out as GeneralManager writes and reads them.
/// </summary>
[Collection("game")]
public class GeneralTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own watch, disposed when
    /// that test ends.
    /// </summary>
    readonly ExceptionWatch watch = new ExceptionWatch();

    public void Dispose()
    {
        watch.Dispose();
    }

    /// <summary>One card as GeneralManager.ReadGeneralCardFromMsg reads it (attribute 3, life); id -1 is
    /// an empty slot, -2 a locked one.</summary>
    public static void Card(Message m, long id, string name = "", int quality = 6, int level = 1, int exp = 10, int skillId = -1)
    {
        // Apart from id, name, level, exp and quality, every value here is fixed filler that the
        // reader only has to find in place.
        m.PutLong(id); m.PutInt(100); m.PutShort(7); m.PutShort(1); m.PutShort(3); m.PutString(name);
        m.PutShort((short)level); m.PutInt(exp); m.PutInt(100); m.PutShort(1); m.PutByte(4);
        m.PutString("wj1"); m.PutString("m"); m.PutString("des"); m.PutInt(5); m.PutByte((byte)quality); m.PutByte(2);
        m.PutInt(300); m.PutInt(3); m.PutInt(40); m.PutInt(4); m.PutInt(50); m.PutInt(60);
        m.PutFloat(1f); m.PutFloat(2f);
        m.PutInt(7); m.PutInt(8); m.PutInt(9); m.PutInt(10);
        // A count of 1 followed by one skill record whose id is skillId (-1 by default).
        m.PutShort(1); m.PutInt(skillId); m.PutString(""); m.PutByte(0); m.PutString(""); m.PutString("");
    }

    /// <summary>A bag item as PackageManager.ReadPropsData reads it (after its position and id).</summary>
    public static void Item(Message m, long id, string name, int bigType = 7, int quality = 6, int level = 1, int binding = 4, int secondType = 1, int propsId = 100, int count = 1, int holes = 0)
    {
        m.PutLong(id); m.PutInt(propsId); m.PutShort((short)bigType); m.PutShort((short)secondType); m.PutShort(3);
        m.PutString(name); m.PutString("wj1"); m.PutString("m"); m.PutString("des");
        m.PutShort(1); m.PutShort((short)level); m.PutByte((byte)binding); m.PutInt(5); m.PutInt(0);
        m.PutShort((short)count); m.PutShort(99); m.PutByte((byte)quality); m.PutShort(0); m.PutInt(-1);
        m.PutShort(0); m.PutShort(0); m.PutInt(0); m.PutString(""); m.PutShort(0); m.PutShort(0);
        m.PutShort(0); m.PutShort(0); m.PutByte(2);
        m.PutInt(300); m.PutInt(3); m.PutInt(40); m.PutInt(4); m.PutInt(50); m.PutInt(60);
        m.PutFloat(1f); m.PutFloat(2f);
        m.PutInt(7); m.PutInt(8); m.PutInt(9); m.PutInt(10);
        // The hole count is written twice: once ahead of the book list and once ahead of the
        // skill-hole list. Each list has exactly holes records.
        m.PutShort((short)holes);
        for (int i = 0; i < holes; i++) { m.PutInt(0); m.PutString(""); }                                  // no book in the hole
        m.PutShort((short)holes);
        for (int i = 0; i < holes; i++) { m.PutInt(-2); m.PutString(""); m.PutByte(0); m.PutString(""); m.PutString(""); }   // an open skill hole
        m.PutInt(20); m.PutInt(100); m.PutByte(1); m.PutFloat(0f); m.PutFloat(0f);
    }

    /// <summary>The package reply (11300) for a package of 12 slots holding the items at positions 1, 2...</summary>
    public static void Package(int package, params Action<Message>[] items)
    {
        Message m = new Message();
        // Header: result 0, package number, 12 slots, 48, then the item count. Each item is
        // preceded by its position i + 1, and position p lands at index p − 1. For example, the
        // first item ends up in generalPackageProps[0].
        m.PutShort(0); m.PutByte((byte)package); m.PutShort(12); m.PutShort(48); m.PutShort((short)items.Length);
        for (int i = 0; i < items.Length; i++)
        {
            m.PutShort((short)(i + 1));
            items[i](m);
        }
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATEPACKAGE, m);
        // Gives the reply 20 frames to be read before the test goes on.
        GameFixture.Frames(20, () => false);
    }

    /// <summary>Queries all generals (1500) and answers with 张飞 in slot 1, an empty slot 2 and locked
    /// slots 3 and 4; the window opens and asks for the general package, answered with the items.</summary>
    static GeneralSystemGUI Open(params Action<Message>[] bag)
    {
        // Reset and Clear keep an earlier test's cards or recorded requests from satisfying this
        // test's checks.
        Control.generalManager.Reset();
        GameFixture.Server.Clear();
        Control.generalManager.InitSecondaryGeneral();
        GameFixture.Server.Expect(1500);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_QUERYALLGENERAL, m =>
        {
            // Result 0 and four slots: 张飞 (id 501) in slot 1, slot 2 empty (-1), slots 3 and 4
            // locked (-2).
            m.PutShort(0); m.PutShort(4);
            Card(m, 501, "张飞"); Card(m, -1); Card(m, -2); Card(m, -2);
        });
        Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(126) != null));
        // The package request is checked only if it was sent. The package reply follows either
        // way, so the bag is always filled.
        if (GameFixture.Server.Sent(1300))
            Assert.Equal(4, GameFixture.Server.Expect(1300).GetByte());
        Package(4, bag);
        return (GeneralSystemGUI)Control.guiManager.FindGUI(126);
    }

    static void Close()
    {
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(3, () => false);
        // Waits up to 150 frames for the last tip to go, so a later ShowsSoon cannot match a tip
        // left by this test.
        GameFixture.Frames(150, () => !Control.guiManager.isShowTipsInfoGUI);    // the last tip gone
        Control.generalManager.Reset();
        // Dropping the general bag makes the next Open start from its own package reply.
        PackageManager.generalPackageProps = null;
    }

    /// <summary>Clicks the last button drawn before the entry with that caption (a card's slot or bag cell).</summary>
    static void ClickButtonBefore(string caption)
    {
        // Finds the last entry with the caption, then walks back to the nearest button at or
        // before it and clicks that button's centre. It fails if the caption is not drawn.
        var es = GUIRecord.Entries;
        int at = -1;
        for (int i = 0; i < es.Count; i++)
            if (es[i].Text == caption) at = i;
        Assert.True(at >= 0, caption + " not shown");
        for (int i = at; i >= 0; i--)
            if (es[i].Kind == "button")
            {
                GUIRecord.Click(es[i].Rect.x + es[i].Rect.width / 2, es[i].Rect.y + es[i].Rect.height / 2);
                GameFixture.Frames(3, () => false);
                return;
            }
    }

    [Fact]
    public void QueryingAllGeneralsOpensTheWindowWithEverySlot()
    {
        Open();
        try
        {
            // Slot 1 comes from the reply marked as worn (Dressing), and slot 2 keeps the empty id
            // -1.
            Props[] slots = Control.generalManager.SecondaryGeneralCard;
            Assert.Equal(4, slots.Length);
            Assert.Equal(501, slots[0].id);
            Assert.Equal(EnumFromWhere.Dressing, slots[0].iFromWhere);
            Assert.Equal(-1, slots[1].id);
            Assert.True(GameFixture.ShowsSoon("张飞.Lv1"));

            // a locked slot tells the level it opens at, from the slot table
            ClickAt(Entry(e => e.TextureName != null && e.TextureName.EndsWith("sys1_tiaozhan_tiaozhan5")));
            Assert.True(GameFixture.ShowsSoon("30级开启"));
        }
        finally { Close(); }
    }

    /// <summary>
    /// Returns the first recorded entry that matches. Assert.Fail throws, so the return null after
    /// it is never reached.
    /// </summary>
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

    /// <summary>Clicks the first cell of the bag page, which opens the card's popup.</summary>
    static void ClickFirstBagCell()
    {
        // Clicks the first entry drawn with the bag-cell texture.
        ClickAt(Entry(e => e.TextureName != null && e.TextureName.EndsWith("sys1_wupinkuang")));
    }

    [Fact]
    public void AFailedQueryOnlyShowsItsTip()
    {
        Control.generalManager.Reset();
        Control.generalManager.InitSecondaryGeneral();
        GameFixture.Server.Expect(1500);
        // Result -2 only raises the error tip. No window opens and the slot array stays null.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_QUERYALLGENERAL, m => m.PutShort(-2));
        Assert.True(GameFixture.ShowsSoon("初始化武将数据，服务器出错！"));
        Assert.Null(Control.guiManager.FindGUI(126));
        Assert.Null(Control.generalManager.SecondaryGeneralCard);
        Close();
    }

    [Fact]
    public void TakingACardOffSendsItsSlotAndPutsItInTheBag()
    {
        Open();
        try
        {
            ClickButtonBefore("张飞.Lv1");
            Assert.True(GameFixture.Click("卸下"));
            Message req = GameFixture.Server.Expect(1501);
            // Take-off request: slot 1 and -1.
            Assert.Equal(1, req.GetShort());
            Assert.Equal(-1, req.GetShort());

            // Reply: result 0, slot 1, -1 and bag position 2. Position 2 maps to index 1, and the
            // card moved there is the one from the slot, since the reply carries no card data.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GENERALEQUIP, m => { m.PutShort(0); m.PutShort(1); m.PutShort(-1); m.PutShort(2); });
            Assert.True(GameFixture.Frames(30, () => Control.generalManager.SecondaryGeneralCard[0].id == -1));
            Assert.Equal(501, PackageManager.generalPackageProps[1].id);
            Assert.Equal("张飞", PackageManager.generalPackageProps[1].strName);
            Assert.Equal(EnumFromWhere.GeneralPackage, PackageManager.generalPackageProps[1].iFromWhere);
            Assert.False(GameFixture.Shows("张飞.Lv1"));
        }
        finally { Close(); }
    }

    [Fact]
    public void PuttingABagCardOnFillsTheFirstEmptySlot()
    {
        Open(m => Item(m, 601, "马超"));
        try
        {
            ClickFirstBagCell();
            Assert.True(GameFixture.Click("装备"));    // the popup's, left of the bag cell
            Message req = GameFixture.Server.Expect(1501);
            // Equip request: slot 2, the first empty one, and bag position 1.
            Assert.Equal(2, req.GetShort());
            Assert.Equal(1, req.GetShort());

            // The reply ends with the card as worn; that card replaces slot 2, and bag position 1
            // is emptied to -1.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GENERALEQUIP, m => { m.PutShort(0); m.PutShort(2); m.PutShort(1); m.PutShort(-1); Card(m, 601, "马超"); });
            Assert.True(GameFixture.Frames(30, () => Control.generalManager.SecondaryGeneralCard[1].id == 601));
            Assert.Equal(EnumFromWhere.Dressing, Control.generalManager.SecondaryGeneralCard[1].iFromWhere);
            Assert.Equal(-1, PackageManager.generalPackageProps[0].id);
            Assert.True(GameFixture.ShowsSoon("马超.Lv1"));
        }
        finally { Close(); }
    }

    [Fact]
    public void AnUnboundCardAsksBeforeItIsPutOnAndATooHighOneIsRefused()
    {
        // A level 50 card is refused by the client alone: only a tip, and no 1501 is sent.
        Open(m => Item(m, 602, "黄忠", level: 50));
        try
        {
            ClickFirstBagCell();
            Assert.True(GameFixture.Click("装备"));
            Assert.True(GameFixture.ShowsSoon("等级不足，无法携带！"));
            Assert.False(GameFixture.Server.Sent(1501));
            Control.guiManager.CloseGUI();

            // Refills the bag with a card whose binding is 1 instead of the default 4. That makes
            // the client ask before equipping, and it sends only after 确定.
            Package(4, m => Item(m, 601, "马超", binding: 1));
            ClickFirstBagCell();
            Assert.True(GameFixture.Click("装备"));
            Assert.True(GameFixture.ShowsSoon("装备后将绑定该武将？"));
            Assert.False(GameFixture.Server.Sent(1501));
            Assert.True(GameFixture.Click("确定"));
            Message req = GameFixture.Server.Expect(1501);
            Assert.Equal(2, req.GetShort());
            Assert.Equal(1, req.GetShort());

            // a refusal changes nothing
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GENERALEQUIP, m => m.PutShort(-5));
            Assert.True(GameFixture.ShowsSoon("角色等级不足，无法携带该武将！"));
            Assert.Equal(-1, Control.generalManager.SecondaryGeneralCard[1].id);
            Assert.Equal(601, PackageManager.generalPackageProps[0].id);
        }
        finally { Close(); }
    }

    [Fact]
    public void RecruitingSpendsTheJiangLingTheReplyNames()
    {
        int jiangLing = PlayerManager.player.iJiangLing;
        // 将令 is set to a known 20 and restored in finally.
        PlayerManager.player.iJiangLing = 20;
        Open();
        try
        {
            Assert.True(GameFixture.Click("招募"));
            Assert.True(GameFixture.Frames(30, () => Control.guiManager.FindGUI(127) != null));
            Assert.True(GameFixture.ShowsSoon("关羽 LV.1"));
            Assert.True(GameFixture.Shows("赵云 LV.1"));
            // The first row's button is the one clicked; it recruits 关羽.
            Assert.True(GameFixture.Click("招募"));     // the first row: 关羽, the highest quality
            Assert.True(GameFixture.ShowsSoon("确定"));
            Assert.True(GameFixture.Click("确定"));
            // The recruit request carries only the recruit id.
            Assert.Equal(3001, GameFixture.Server.Expect(1504).GetInt());

            // A -4 refusal leaves 将令 at 20.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SECONDARYRECRUIT, m => m.PutShort(-4));
            Assert.True(GameFixture.ShowsSoon("将令不足，无法招募！"));
            Assert.Equal(20, PlayerManager.player.iJiangLing);

            // Success reply: result, id 3002 and 10. The client takes the 10 off, so 20 − 10 = 10.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SECONDARYRECRUIT, m => { m.PutShort(0); m.PutInt(3002); m.PutInt(10); });
            Assert.True(GameFixture.Frames(30, () => PlayerManager.player.iJiangLing == 10));
        }
        finally
        {
            Close();
            PlayerManager.player.iJiangLing = jiangLing;
        }
    }

    [Fact]
    public void SwallowingABagCardReplacesTheSlotCardAndDeletesTheEatenOne()
    {
        GeneralSystemGUI gui = Open(m => Item(m, 601, "马超", quality: 3));
        try
        {
            // Uses the button drawn before 张飞's label as the drop point and calls ReceiveDragProps
            // directly instead of dragging.
            var slot = GUIRecord.Entries[IndexOfLabelButton("张飞.Lv1")].Rect;
            gui.ReceiveDragProps(PackageManager.generalPackageProps[0], slot.center);
            // 马超's 20 exp and the 30 a green card gives, 张飞 going from level 1 to 1 (100 needed)
            Assert.True(GameFixture.ShowsSoon("确定"));
            Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.Contains("生平所学") && e.Text.Contains("<color=green>50</color>"));
            Assert.True(GameFixture.Click("确定"));
            Message req = GameFixture.Server.Expect(1502);
            // Swallow request: the bag card 601, the slot card 501, then a byte 1.
            Assert.Equal(601, req.GetLong());
            Assert.Equal(501, req.GetLong());
            Assert.Equal(1, req.GetByte());

            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SECONDARYSWALLOW, m =>
            {
                // The reply echoes the three fields and then brings 张飞 at level 2 with 50 exp,
                // which replaces slot 1's card.
                m.PutShort(0); m.PutLong(601); m.PutLong(501); m.PutByte(1);
                Card(m, 501, "张飞", level: 2, exp: 50);
            });
            Assert.True(GameFixture.Frames(30, () => Control.generalManager.SecondaryGeneralCard[0].iPropsLevel == 2));
            Assert.Equal(EnumFromWhere.Dressing, Control.generalManager.SecondaryGeneralCard[0].iFromWhere);
            // The swallowed bag card is gone from index 0.
            Assert.Equal(-1, PackageManager.generalPackageProps[0].id);
            Assert.True(GameFixture.ShowsSoon("张飞.Lv2"));
        }
        finally { Close(); }
    }

    [Fact]
    public void TheSwallowPreviewCountsTheSurvivorsExpOnlyOnce()
    {
        Control.generalManager.Reset();
        GameFixture.Server.Clear();
        // Repeats Open's chain by hand, because this test needs 张飞 at quality 3 with 240 exp in
        // slot 1.
        Control.generalManager.InitSecondaryGeneral();
        GameFixture.Server.Expect(1500);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_QUERYALLGENERAL, m =>
        {
            m.PutShort(0); m.PutShort(4);
            Card(m, 501, "张飞", quality: 3, exp: 240); Card(m, -1); Card(m, -2); Card(m, -2);
        });
        Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(126) != null));
        if (GameFixture.Server.Sent(1300))
            Assert.Equal(4, GameFixture.Server.Expect(1300).GetByte());
        Package(4, m => Item(m, 601, "马超", quality: 6));
        GeneralSystemGUI gui = (GeneralSystemGUI)Control.guiManager.FindGUI(126);
        try
        {
            var slot = GUIRecord.Entries[IndexOfLabelButton("张飞.Lv1")].Rect;
            gui.ReceiveDragProps(PackageManager.generalPackageProps[0], slot.center);
            // 马超 (20 exp) swallows 张飞: 240 + 30 exp; 80 take him to level 2, the 190 left fall
            // short of the 200 that level 2 needs
            Assert.True(GameFixture.ShowsSoon("确定"));
            // The preview shows 270 in total and the level reached, which checks that the
            // survivor's exp is counted once.
            Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.Contains("<color=green>270</color>") && e.Text.Contains("等级提升至2级"));
        }
        finally { Close(); }
    }

    static int IndexOfLabelButton(string caption)
    {
        var es = GUIRecord.Entries;
        int at = -1;
        // Last entry with the caption, then the nearest button at or before it. If the caption is
        // missing, at stays -1, the walk is skipped and the test fails.
        for (int i = 0; i < es.Count; i++)
            if (es[i].Text == caption) at = i;
        for (int i = at; i >= 0; i--)
            if (es[i].Kind == "button") return i;
        Assert.Fail(caption + " not shown");
        return -1;
    }

    [Fact]
    public void AnOrangeCardTurnsGoldForJiangLing()
    {
        int jiangLing = PlayerManager.player.iJiangLing;
        PlayerManager.player.iJiangLing = 100;
        Open();
        try
        {
            ClickButtonBefore("张飞.Lv1");
            Assert.True(GameFixture.Click("升金"));   // the popup's, beside the card
            // The gold-up query carries only the card's guid.
            Assert.Equal(501, GameFixture.Server.Expect(1513).GetLong());
            // Reply: result, guid, a 30 将令 cost, the new name, then two zeros. The dialog shows
            // the new name.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSTARUPGENERAL, m => { m.PutShort(0); m.PutLong(501); m.PutInt(30); m.PutString("金张飞"); m.PutInt(0); m.PutInt(0); });
            Assert.True(GameFixture.ShowsSoon("橙将升金"));
            Assert.True(GameFixture.Shows("金张飞"));
            Assert.True(GameFixture.Click("升金"));
            Assert.Equal(501, GameFixture.Server.Expect(1514).GetLong());

            // The quality-up reply gives the new guid 502 and the cost of 30, leaving 100 − 30 =
            // 70.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GENERALQUALITYUP, m => { m.PutShort(0); m.PutLong(501); m.PutLong(502); m.PutInt(30); });
            Assert.True(GameFixture.Frames(30, () => PlayerManager.player.iJiangLing == 70));
            Assert.True(GameFixture.ShowsSoon("升金成功！"));
            // the card is asked for again under its new guid
            Message info = GameFixture.Server.Expect((short)(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS - 10000));
            Assert.Equal(502, info.GetLong());
            // The selected-card reply uses the bag item layout, so Item writes it.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS, m => { m.PutShort(0); Item(m, 502, "金张飞", quality: 7); });
            Assert.True(GameFixture.Frames(30, () => Control.packageManager.SelectProps.strName == "金张飞"));
        }
        finally
        {
            Close();
            PlayerManager.player.iJiangLing = jiangLing;
        }
    }

    [Fact]
    public void AGoldCardRaisesItsStarAndAFullOneIsRefused()
    {
        int jiangLing = PlayerManager.player.iJiangLing;
        PlayerManager.player.iJiangLing = 100;
        Open();
        try
        {
            ClickButtonBefore("张飞.Lv1");
            Assert.True(GameFixture.Click("升金"));
            GameFixture.Server.Expect(1513);
            // Result -4 means full stars: a tip, and the star-up window 132 stays closed.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSTARUPGENERAL, m => m.PutShort(-4));
            Assert.True(GameFixture.ShowsSoon("该武将已升至满星！"));
            Assert.Null(Control.guiManager.FindGUI(132));

            ClickButtonBefore("张飞.Lv1");
            Assert.True(GameFixture.Click("升金"));
            GameFixture.Server.Expect(1513);
            // no fragment cost, 40 将令: the star-up dialog with life 300 now and 360 after
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSTARUPGENERAL, m => { m.PutShort(0); m.PutLong(501); m.PutInt(0); m.PutString(""); m.PutInt(360); m.PutInt(40); });
            Assert.True(GameFixture.ShowsSoon("武将升星"));
            // 300 is the life that Card writes, and 360 comes from the reply.
            Assert.True(GameFixture.Shows("300") && GameFixture.Shows("360"));
            Assert.True(GameFixture.Click("升星"));
            Assert.Equal(501, GameFixture.Server.Expect(1515).GetLong());
            // A cost of 40 takes 将令 from 100 to 60.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GENERALSTARUP, m => { m.PutShort(0); m.PutLong(501); m.PutInt(40); });
            Assert.True(GameFixture.Frames(30, () => PlayerManager.player.iJiangLing == 60));
            Assert.True(GameFixture.ShowsSoon("升星成功！"));
            // The card keeps guid 501 here, and it is fetched again under it.
            Assert.Equal(501, GameFixture.Server.Expect((short)(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS - 10000)).GetLong());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS, m => { m.PutShort(0); Item(m, 501, "张飞", quality: 7); });
            Assert.True(GameFixture.Frames(30, () => Control.packageManager.SelectProps.iQuality == 7));
        }
        finally
        {
            Close();
            PlayerManager.player.iJiangLing = jiangLing;
        }
    }

    [Fact]
    public void FeedingAnEquippedCardUpdatesItsLevelAndStats()
    {
        Open();
        try
        {
            // Called directly without any UI: food 701 goes into card 501, sent as two longs.
            Control.generalManager.FeedGeneral(true, 701, 501);
            Message req = GameFixture.Server.Expect(1512);
            Assert.Equal(701, req.GetLong());
            Assert.Equal(501, req.GetLong());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_FEEDGENERAL, m =>
            {
                m.PutShort(0); m.PutLong(701); m.PutLong(501);
                // Level 3, two ints, then the stats in the order the card takes them. The test
                // reads iHp 400, iHpAdd 4, iMp 50 and iCrit 11 from the last int.
                m.PutShort(3); m.PutInt(5); m.PutInt(300);
                m.PutInt(400); m.PutInt(4); m.PutInt(50); m.PutInt(5); m.PutInt(60); m.PutInt(70);
                m.PutFloat(1f); m.PutFloat(2f); m.PutInt(8); m.PutInt(9); m.PutInt(10); m.PutInt(11);
            });
            Assert.True(GameFixture.Frames(30, () => Control.generalManager.SecondaryGeneralCard[0].iPropsLevel == 3));
            Props card = Control.generalManager.SecondaryGeneralCard[0];
            Assert.Equal(400, card.iHp);
            Assert.Equal(4, card.iHpAdd);
            Assert.Equal(50, card.iMp);
            Assert.Equal(11, card.iCrit);
            Assert.True(GameFixture.ShowsSoon("武将【张飞】成功获得经验！"));
        }
        finally { Close(); }
    }

    /// <summary>The skill window's first bag cell (the bag window lies under it).</summary>
    static Rect FirstCell()
    {
        // Skips everything drawn before the 技能装配 caption, so the first bag-cell image found
        // belongs to the skill window and not the bag beneath it.
        return GUIRecord.Entries.SkipWhile(e => e.Text != "技能装配").First(e => e.TextureName == "UI3/sys1_wupinkuang").Rect;
    }

    [Fact]
    public void ASkillBookIsLearntThroughTheSkillWindowAndTheSkillRemoved()
    {
        // The main bag is saved here and put back in finally, because this test replaces it.
        Props[] bag = PackageManager.packageProps;
        try
        {
            // Bag 1 gets 许褚 with two skill holes and a skill book (bigType 3, secondType 3, props
            // id 9001).
            Package(1, m => Item(m, 801, "许褚", holes: 2), m => Item(m, 802, "猛击书", bigType: 3, secondType: 3, quality: 2, propsId: 9001));
            BagTests.OpenBag();
            BagTests.ClickBagItem(1);
            Assert.True(GameFixture.Click("学习"));
            Assert.True(GameFixture.ShowsSoon("技能装配"));

            // The card onto the main slot (its 武将卡 caption), the book into the first skill hole (the
            // button after that caption once the card is in), then 装配.
            BagTests.Drag(FirstCell(), GUIRecord.Entries.SkipWhile(e => e.Text != "技能装配").First(e => e.Text == "武将卡").Rect);
            // The hole's button is found right after the card lands, before the click that follows
            // changes what is drawn.
            GUIRecord.Entry hole = GUIRecord.Entries.SkipWhile(e => e.Text != "武将卡").First(e => e.Kind == "button");
            // After this click the first cell holds the book, as the 802 in the learn request
            // shows.
            ClickButtonBefore("技能书");
            BagTests.Drag(FirstCell(), hole.Rect);
            // Clearing first lets Expect(1508) match only the request that 装配 sends.
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("装配"));
            Message req = GameFixture.Server.Expect(1508);
            Assert.Equal(801, req.GetLong());
            Assert.Equal(802, req.GetLong());
            // Request: card 801, book 802, hole 1.
            Assert.Equal(1, req.GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GENERALLEARN, m =>
            {
                m.PutShort(0); m.PutLong(801); m.PutLong(802); m.PutByte(1);
                // The reply echoes those three fields and then sends the skill record: book id
                // 9001, skill id 77, then its texts.
                m.PutInt(9001); m.PutInt(77); m.PutString("jn77"); m.PutByte(1); m.PutString("猛击"); m.PutString("重击");
            });
            // The card is looked up by guid in bag 1, so the wait below sees the same object the
            // reply updates.
            Props card = Control.packageManager.FoundPropsByGuid(801, PackageManager.iEnumPackage[1]);
            Assert.True(GameFixture.Frames(30, () => card.aSkills[0].iSkillId == 77));
            Assert.True(GameFixture.ShowsSoon("成功学习该技能！"));

            // The learnt skill clicked: its removal cost, asked, then removed.
            LoginFlow.ClickControlAfter("武将卡");
            // Clicking the learnt skill asks for its removal cost by book id.
            Assert.Equal(9001, GameFixture.Server.Expect(1509).GetInt());
            // The cost reply names the item and a count of 1; both appear in the confirm prompt.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GENERALREMOVESKILLCOST, m => { m.PutShort(0); m.PutInt(0); m.PutInt(0); m.PutString("洗髓丹"); m.PutByte(1); });
            Assert.True(GameFixture.ShowsSoon("移除该技能需要消耗1个[洗髓丹]，是否移除？"));
            Assert.True(GameFixture.Click("确定"));
            // Removal request: the card guid and hole 1. The reply empties that hole to null.
            req = GameFixture.Server.Expect(1510);
            Assert.Equal(801, req.GetLong());
            Assert.Equal(1, req.GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GENERALREMOVESKILL, m => { m.PutShort(0); m.PutLong(801); m.PutByte(1); });
            Assert.True(GameFixture.Frames(30, () => card.aSkills[0] == null));
        }
        finally
        {
            PackageManager.packageProps = bag;
            Control.guiManager.CloseAllGUI();
        }
    }
}

/// <summary>Collects what the engine stand-in logs to stderr during a test; an exception the game's
/// code threw there (the frame going on) fails the test when it ends.</summary>
public class ExceptionWatch : IDisposable
{
    /// <summary>
    /// Stderr is kept so Dispose can restore it. The constructor sends stderr to log until then.
    /// </summary>
    readonly System.IO.TextWriter old = Console.Error;
    readonly System.IO.StringWriter log = new System.IO.StringWriter();

    public ExceptionWatch()
    {
        Console.SetError(log);
    }

    public void Dispose()
    {
        // Stderr is restored and the log echoed before the assert, so a failing check still leaves
        // stderr as it was and the log visible.
        Console.SetError(old);
        old.Write(log.ToString());
        Assert.False(log.ToString().Contains("Exception: "), log.ToString());
    }
}
