/*
 * Tests weapon forging, star feeding, unlocking and item composing through the fake server and the
 * recorded GUI. WeaponsList and PutGem write server replies in the client's read order. Open shows
 * the forge window and answers it with the list, and PutThreeGems fills three bag slots and opens
 * the compose window with every gem placed. Each class's Run saves gold, runs the test, and in
 * every case restores the gold, closes all windows and clears what it touched (the forge manager
 * or bag slots 1 to 3).
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Weapon forging (WeaponForgeManager, WeaponForgeGUI): the HUD menu's 神兵 button opens the window, which
/// asks for the weapons (6300 -> 16300); forging confirms and sends 6302, its reply 16302 marks the weapon
/// forged and takes the cost. Weapon 9001 is the row of ti_dazao_wupin.
/// </summary>
[Collection("game")]
public class WeaponForgeTests
{
    /// <summary>The 16300 reply with weapon 9001 in that state, no materials (or 2 神兵石 and 1 精铁),
    /// cost 500 gold.</summary>
    static Message WeaponsList(WeaponState.State state, bool materials = false)
    {
        Message m = new Message();
        // A leading short, then the count of weapon records, which is one.
        m.PutShort(0); m.PutShort(1);
        m.PutInt(9001); m.PutByte(0);
        // Each material is an id, an icon name, a byte and the needed count: 801 needs 2 and 802
        // needs 1, which gives the 8/2 and 4/1 labels in the star test.
        if (materials) { m.PutShort(2); m.PutInt(801); m.PutString("icon_801"); m.PutByte(2); m.PutShort(2); m.PutInt(802); m.PutString("icon_802"); m.PutByte(3); m.PutShort(1); }
        else m.PutShort(0);
        // The cost 500 feeds the confirm text and the gold check after forging.
        m.PutByte(3); m.PutInt(500);
        // The state is written as the enum's short value, and Open waits for exactly that state.
        m.PutShort((short)state); m.PutShort(0); m.PutInt(100); m.PutInt(0);
        m.PutShort(0); m.PutShort(1); m.PutInt(0);
        m.PutShort(0); m.PutShort(0); m.PutShort(0);
        return m;
    }

    /// <summary>Opens the window as the HUD menu's 神兵 button does once its module is open
    /// (FightGUI.SwitchModule; the menu is not loaded in the new role's first instance) and answers its
    /// 6300 with the list.</summary>
    public static WeaponForgeGUI Open(WeaponState.State state, bool materials = false)
    {
        BagTests.CloseAll();
        GameFixture.Server.Clear();
        // Opening sends 6300 at once; the log was cleared just before, so Expect finds it.
        Control.guiManager.OpenGUI(new WeaponForgeGUI());
        GameFixture.Server.Expect(6300);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSG, WeaponsList(state, materials));
        // Waits until the list is parsed into exactly one weapon in the requested state.
        Assert.True(GameFixture.Frames(60, () => WeaponForgeManager.WeaponsState.Count == 1
            && WeaponForgeManager.WeaponsState[0].state == state));
        GameFixture.Frames(3, () => false);
        // The as cast yields null if the GUI under that id is of another type.
        return Control.guiManager.FindGUI(2151) as WeaponForgeGUI;
    }

    static void Run(System.Action test)
    {
        // Gold is saved because the tests set their own amounts.
        int gold = PlayerManager.player.iGold;
        try { test(); }
        finally
        {
            PlayerManager.player.iGold = gold;
            BagTests.CloseAll();
            // Clears the weapon list, so the next Open starts from an empty state.
            WeaponForgeManager.Reset();
        }
    }

    [Fact]
    public void ForgingAWeaponConfirmsTheCostSendsItsIdAndTheReplyMarksItForged()
    {
        Run(() =>
        {
            // 1000 gold, so the 500 cost leaves the 500 checked after the reply.
            PlayerManager.player.iGold = 1000;
            Assert.NotNull(Open(WeaponState.State.UnLocked));
            Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.Contains("青龙刀") && e.Text.Contains("(未打造)"));
            Assert.True(GameFixture.Click("打造"));
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Shows("你确定花费500黄金打造[青龙刀]?"), GUIRecord.Print());
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("确定"));
            Assert.Equal(9001, GameFixture.Server.Expect(6302).GetInt());

            Message r = new Message();
            // The reply names weapon 9001 and its cost of 500. The shorts and the float 50 that
            // follow become curr_intensify 1 and Attack 50 below.
            r.PutShort(0); r.PutInt(9001); r.PutByte(3); r.PutInt(500);
            r.PutShort(1); r.PutShort(1);
            r.PutShort(1); r.PutByte(7); r.PutFloat(50);
            r.PutShort(0); r.PutShort(0);
            r.PutInt(0);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPSG, r);
            // The wait watches this one entry, so the reply must update it in place rather than
            // replace the list.
            WeaponState ws = WeaponForgeManager.WeaponsState[0];
            Assert.True(GameFixture.Frames(60, () => ws.state == WeaponState.State.Forged));
            Assert.Equal(1, ws.curr_intensify);
            Assert.Equal(50, WeaponForgeManager.PlayerTotalAttributes.Attack);
            // 1000 less the cost of 500.
            Assert.Equal(500, PlayerManager.player.iGold);
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Shows("打造成功！"), GUIRecord.Print());
            Assert.True(GameFixture.Shows("强化"));
            Assert.True(GameFixture.Shows("50"));
        });
    }

    /// <summary>The push of one bag slot holding a weapon star material (big type 3, kind 14), or emptied.</summary>
    static void PushMaterial(short slot, long id, int propsId, string name, short stack)
    {
        Message m = new Message();
        // One changed slot. An id of -1 empties the slot and writes no props data.
        m.PutShort(1); m.PutByte(1); m.PutShort(slot); m.PutLong(id);
        if (id != -1) BagTests.PutPropsData(m, propsId, 3, 14, 0, name, stack);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PACKAGECHANGE, m);
        // Slots are 1-based in the push but 0-based in packageProps, so slot 1 is packageProps[0].
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[slot - 1].id == id && (id == -1 || PackageManager.packageProps[slot - 1].iCurStack == stack)));
    }

    [Fact]
    public void TheForgeAndStarWindowsCountTheMaterialsAsTheBagChanges()
    {
        Run(() =>
        {
            PushMaterial(1, 8801, 801, "神兵石", 8);
            PushMaterial(2, 8802, 802, "精铁", 4);
            try
            {
                Open(WeaponState.State.Forged, true);
                // Each label reads have/need: 8 of 2 and 4 of 1.
                Assert.True(GameFixture.Shows("8/2") && GameFixture.Shows("4/1"));
                // Lowering the stack to 6 has to update the open window without reopening it.
                PushMaterial(1, 8801, 801, "神兵石", 6);
                Assert.True(GameFixture.ShowsSoon("6/2"));

                Assert.True(GameFixture.Click("升星"));
                Assert.True(GameFixture.ShowsSoon("精铁"));
                // Feeding all of 精铁 offers its whole stack of 4.
                Assert.True(BagTests.Press("全部喂养", 1));
                Assert.True(GameFixture.ShowsSoon("确定消耗4个[<color=#ffffffff>精铁</color>]来喂养神兵?"));
                Assert.True(GameFixture.Click("确定"));
                Message feed = GameFixture.Server.Expect(6303);
                Assert.Equal(9001, feed.GetInt());
                // The feed request carries the weapon id, the bag item id 8802 and the count of 4.
                Assert.Equal(8802, feed.GetLong());
                Assert.Equal(4, feed.GetShort());
                // The fed slot is emptied before the feed reply arrives.
                PushMaterial(2, -1, 0, null, 0);
                GameFixture.Server.Send(MessageStruct.ID_MESSAGE_JSSG, m =>
                {
                    // The two ints 40 and 100 come back as the 40/100 label.
                    m.PutShort(0); m.PutInt(9001); m.PutShort(0); m.PutInt(40); m.PutInt(100);
                    m.PutShort(0); m.PutShort(0); m.PutShort(0); m.PutLong(8802); m.PutShort(4);
                });
                Assert.True(GameFixture.ShowsSoon("40/100"));
                // 精铁 has gone from the window, while the remaining 6 神兵石 are still counted.
                Assert.False(GameFixture.Shows("精铁"));
                Assert.True(GameFixture.Shows("6"));
            }
            finally
            {
                // Empties both slots even when an assert fails.
                PushMaterial(1, -1, 0, null, 0);
                PushMaterial(2, -1, 0, null, 0);
            }
        });
    }

    [Fact]
    public void TheForgeButtonAndEachMaterialAnswerTheirOwnClick()
    {
        Run(() =>
        {
            Open(WeaponState.State.UnLocked, true);
            // each material (its count "have/need" on it) lies on no other control; 打造 asks, a material opens its info
            foreach (string count in new[] { "0/2", "0/1" })
            {
                // Each count label's rect must overlap exactly one control, so a click on it
                // reaches only that material.
                Rect r = GUIRecord.Entries.First(e => e.Kind == "label" && e.Text == count).Rect;
                Assert.Single(GameFixture.Overlapping(r));
            }
            Assert.True(GameFixture.Click("打造"));
            Assert.True(GameFixture.ShowsSoon("你确定花费500黄金打造[青龙刀]?"));
            Assert.True(GameFixture.Click("取消"));
            GameFixture.Frames(3, () => false);
            GameFixture.Server.Clear();
            // The bag holds none of 802, so the click asks 1200 with item id -1 and props id 802.
            Assert.True(GameFixture.Click("0/1"));
            Message req = GameFixture.Server.Expect(1200);
            Assert.Equal(-1L, req.GetLong());
            Assert.Equal(802, req.GetInt());
            // The answer fills the info window for 802.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS, m => { m.PutShort(0); m.PutLong(-1); BagTests.PutPropsData(m, 802, 3, 14, 0, "精铁", 1); });
            Assert.True(GameFixture.ShowsSoon("精铁"));
        });
    }

    [Fact]
    public void AForgeRefusedForWantOfMoneyShowsItsTipAndChangesNothing()
    {
        Run(() =>
        {
            // 100 gold is below the 500 cost, yet the client still sends 6302 and leaves the
            // refusal to the server.
            PlayerManager.player.iGold = 100;
            Open(WeaponState.State.UnLocked);
            Assert.True(GameFixture.Click("打造"));
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Click("确定"));
            Assert.Equal(9001, GameFixture.Server.Expect(6302).GetInt());
            Message r = new Message();
            // The reply is only the short -4; the state, the gold and the attack must all stay as
            // they were.
            r.PutShort(-4);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPSG, r);
            Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("您的资金不足！")));
            Assert.Equal(WeaponState.State.UnLocked, WeaponForgeManager.WeaponsState[0].state);
            Assert.Equal(100, PlayerManager.player.iGold);
            Assert.Equal(0, WeaponForgeManager.PlayerTotalAttributes.Attack);
        });
    }

    [Fact]
    public void UnlockingALockedWeaponSendsItsIdAndTheReplyTakesTheIngotsAndOffersForging()
    {
        // Ingots are saved outside Run, because Run restores only gold.
        int ingot = PlayerManager.player.iIngot;
        Run(() =>
        {
            PlayerManager.player.iIngot = 300;
            Open(WeaponState.State.Locked);
            // A locked weapon offers unlocking but no 打造 button.
            Assert.DoesNotContain(GUIRecord.Entries, e => e.Kind == "button" && e.Text == "打造");
            Assert.True(GameFixture.Click("直接解锁"));
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Shows("你确定花费100金元宝解锁[青龙刀]?"), GUIRecord.Print());
            Assert.True(GameFixture.Click("确定"));
            Message req = GameFixture.Server.Expect(6301);
            // The unlock request is a short 1, an int -1, then the weapon id.
            Assert.Equal(1, req.GetShort());
            Assert.Equal(-1, req.GetInt());
            Assert.Equal(9001, req.GetInt());

            Message r = new Message();
            // Unlocks weapon 9001 for a cost of 100, so 300 ingots fall to 200.
            r.PutShort(0); r.PutShort(1); r.PutInt(9001); r.PutInt(100);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_OPENSG, r);
            Assert.True(GameFixture.Frames(60, () => WeaponForgeManager.WeaponsState[0].state == WeaponState.State.UnLocked));
            Assert.Equal(200, PlayerManager.player.iIngot);
            GameFixture.Frames(3, () => false);
            Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.Contains("解锁了新的神兵"));
            Assert.Contains(GUIRecord.Entries, e => e.Kind == "button" && e.Text == "打造");
        });
        PlayerManager.player.iIngot = ingot;
    }
}

/// <summary>
/// Item synthesis (合成): a gem's menu in the bag opens PropsComposeGUI beside the bag (PackageManager.
/// HanlePropsQuickPut, GEM_COMPOSE) with the gem in its first slot; with three level-1 gems in place
/// (自动查找) the 合成 button sends their bag slots (1206), and the reply 11206 takes the gold, changes the slots
/// and shows the product. (ResultantManager, named in the brief, makes skill effects and has no window.)
/// </summary>
[Collection("game")]
public class ComposeTests
{
    /// <summary>
    /// One slot record of the bag change push: a byte, the slot and the item id, then props 3001 of
    /// big type 2, kind 1, at the given level.
    /// </summary>
    static void PutGem(Message m, short slot, long id, string name = "红宝石", short level = 1)
    {
        m.PutByte(1); m.PutShort(slot); m.PutLong(id);
        BagTests.PutPropsData(m, 3001, 2, 1, 0, name, 1, level: level);
    }

    /// <summary>Three level-1 gems in bag slots 1..3: the first one's menu opens the window, whose 自动查找
    /// puts all three in place.</summary>
    static PropsComposeGUI PutThreeGems()
    {
        Message m = new Message();
        // The count of the three slot records that follow.
        m.PutShort(3);
        for (short slot = 1; slot <= 3; slot++) PutGem(m, slot, 7000 + slot);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PACKAGECHANGE, m);
        // Slot 3 is index 2; all three slots arrive in one push, so this waits for the whole push.
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[2].id == 7003));
        BagTests.OpenBag();
        BagTests.ClickBagItem();
        Assert.True(GameFixture.Click("合成"), GUIRecord.Print());
        GameFixture.Frames(3, () => false);
        Assert.True(BagTests.Press("自动查找"));
        GameFixture.Frames(3, () => false);
        // Three 点击取回 entries mean that all three gems are in place.
        Assert.Equal(3, GUIRecord.Entries.Count(e => e.Text == "点击取回"));
        // No control on the 800 x 480 screen may be unreachable while both windows are open.
        Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
        // The cast throws if the GUI under that id is not a FullScreenGUI.
        FullScreenGUI full = (FullScreenGUI)Control.guiManager.FindGUI(15);
        return full.GetGUIByID(159) as PropsComposeGUI;
    }

    static void Run(System.Action test)
    {
        int gold = PlayerManager.player.iGold;
        try { test(); }
        finally
        {
            PlayerManager.player.iGold = gold;
            BagTests.CloseAll();
            // Empties slots 1 to 3 by pushing id -1 into each of them.
            for (short slot = 1; slot <= 3; slot++) BagTests.PushSlot(1, slot, -1);
        }
    }

    [Fact]
    public void ComposingThreeGemsSendsTheirSlotsAndTheReplyTakesTheGoldAndShowsTheProduct()
    {
        Run(() =>
        {
            PlayerManager.player.iGold = 1000;
            Assert.NotNull(PutThreeGems());
            // The window shows 60, which is also the cost the reply takes: 1000 - 60 = 940.
            Assert.True(GameFixture.Shows("60"), GUIRecord.Print());
            GameFixture.Server.Clear();
            Assert.True(BagTests.Press("合成"));
            Message req = GameFixture.Server.Expect(1206);
            // The request lists bag slots 1, 2 and 3 in order.
            Assert.Equal(1, req.GetShort());
            Assert.Equal(2, req.GetShort());
            Assert.Equal(3, req.GetShort());

            Message r = new Message();
            // The result 0 and the cost 60, then three slot changes: slot 1 becomes the level-2
            // gem, and slots 2 and 3 are emptied with id -1.
            r.PutShort(0); r.PutInt(60);
            r.PutShort(3);
            PutGem(r, 1, 7101, "红宝石二级", 2);
            r.PutByte(1); r.PutShort(2); r.PutLong(-1);
            r.PutByte(1); r.PutShort(3); r.PutLong(-1);
            r.PutShort(1);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_COEMPOSEPROPS, r);
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].id == 7101));
            Assert.Equal(-1, PackageManager.packageProps[1].id);
            Assert.Equal(940, PlayerManager.player.iGold);
            GameFixture.Frames(3, () => false);
            Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.Contains("【红宝石二级】"));
        });
    }

    [Fact]
    public void ComposingWithTooLittleGoldIsRefusedBeforeAnyRequestAndKeepsTheGems()
    {
        Run(() =>
        {
            // 59 gold is one below the cost of 60, so the client refuses before any request is
            // sent.
            PlayerManager.player.iGold = 59;
            PutThreeGems();
            GameFixture.Server.Clear();
            Assert.True(BagTests.Press("合成"));
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Shows("黄金不足！"), GUIRecord.Print());
            Assert.False(GameFixture.Server.Sent(1206));
            // Slot 3 still holds its gem, so nothing was consumed.
            Assert.Equal(7003, PackageManager.packageProps[2].id);
            Assert.Equal(59, PlayerManager.player.iGold);
        });
    }
}
