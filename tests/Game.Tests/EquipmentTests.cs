/*
 * Drives the game's equipment features end to end against the fake server in GameFixture. Each
 * test pushes item records into the bag with PACKAGECHANGE messages, clicks through the bag's item
 * menu and the windows it opens, and reads back the request the client sent. It then sends a
 * hand-built reply and waits for PackageManager, EquipmentManager and PlayerManager to reflect it.
 * PutEquipData, PutWornEquip and the reply builders write fields in the exact order the client's
 * readers take them. WithLevel and the finally blocks undo level, windows, weapon slot and bag
 * slots, so later tests in the shared "game" collection start from the same state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Equipment (EquipmentManager and its windows): wearing and taking off, strengthening (1102 ->
/// 11102) and levelling up, driven from the bag's item menu.
/// </summary>
[Collection("game")]
public class EquipmentTests
{
    /// <summary>An equipment in PackageManager's props record: weapon (position 3) unless said.</summary>
    static void PutEquipData(Message m, int propsId, string name, short level = 1, short position = 3, short maxStreng = 10,
        short curStreng = 0, byte upLevel = 0, int attack = 30, int[] stones = null, byte quality = 3)
    {
        // Field order must match the props reader exactly, because one added or dropped Put shifts
        // every later field. position is written twice, here and again after quality.
        m.PutInt(propsId); m.PutShort(1); m.PutShort(position); m.PutShort(0);
        m.PutString(name); m.PutString("icon_" + propsId); m.PutString("wq_" + propsId); m.PutString(name + "的说明");
        // The second short here is the equipment's required level, which the wear test at level 10
        // relies on to trigger the refusal.
        m.PutShort(1); m.PutShort(level); m.PutByte(2); m.PutInt(10); m.PutInt(0);
        m.PutShort(1); m.PutShort(1); m.PutByte(quality); m.PutShort(position); m.PutInt(-1);
        m.PutShort(0); m.PutShort(0);
        m.PutInt(0); m.PutString(""); m.PutShort(0); m.PutShort(0);
        // Maximum then current strengthen level; with the defaults the worn tip reads "(0/10)".
        m.PutShort(maxStreng); m.PutShort(curStreng); m.PutByte(1);
        // Six attribute ints with attack fifth. The strengthen, reset, insert and remove replies
        // below use the same six-int, two-float, four-int attribute block.
        m.PutInt(0); m.PutInt(0); m.PutInt(0); m.PutInt(0); m.PutInt(attack); m.PutInt(0);
        m.PutFloat(0); m.PutFloat(0);
        for (int i = 0; i < 4; i++) m.PutInt(0);
        // A null stones array becomes empty, so the hole count written is 0 and no holes follow.
        stones = stones ?? new int[0];
        m.PutShort((short)stones.Length);
        // Each hole is its props id followed by a string; -1 is an empty hole, as the insert
        // test's assertion on aStones[0] shows.
        foreach (int stone in stones) { m.PutInt(stone); m.PutString(""); }
        m.PutShort(0);
        // upLevel goes near the end; the level-up test sets it to 1.
        m.PutInt(0); m.PutInt(0); m.PutByte(upLevel); m.PutFloat(0); m.PutFloat(0);
    }

    public static void PushEquip(short slot, long id, int propsId, string name, short level = 1, byte upLevel = 0, int[] stones = null,
        short curStreng = 0, byte quality = 3)
    {
        // Change message with a count of 1, then per entry a byte, a 1-based bag slot and the
        // item's guid, followed by the props record.
        Message m = new Message();
        m.PutShort(1);
        m.PutByte(1); m.PutShort(slot); m.PutLong(id);
        PutEquipData(m, propsId, name, level, curStreng: curStreng, upLevel: upLevel, stones: stones, quality: quality);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PACKAGECHANGE, m);
        // Bag slots are 1-based on the wire and 0-based in packageProps, so slot 1 lands in index
        // 0. The test fails if the id has not arrived within 60 frames.
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[slot - 1].id == id));
    }

    /// <summary>The equipment record EquipmentManager.ReadEquipmentFromMsg reads (worn items).</summary>
    static void PutWornEquip(Message m, long id, int propsId, string name, short position = 3, int attack = 30)
    {
        // Worn-item layout differs from the bag layout. Only position, guid, props id, name and
        // attack vary here, with strengthen fixed at 10 maximum and 0 current.
        m.PutShort(position); m.PutLong(id); m.PutInt(propsId); m.PutInt(0);
        m.PutString(""); m.PutShort(0); m.PutShort(0);
        m.PutShort(1); m.PutShort(position); m.PutShort(0); m.PutString(name); m.PutShort(1); m.PutShort(1);
        m.PutShort(0); m.PutShort(0);
        m.PutByte(4); m.PutString("icon_" + propsId); m.PutString("wq_" + propsId); m.PutInt(10); m.PutByte(3);
        m.PutShort(10); m.PutShort(0); m.PutByte(1);
        m.PutInt(0); m.PutInt(0); m.PutInt(0); m.PutInt(0); m.PutInt(attack); m.PutInt(0);
        m.PutFloat(0); m.PutFloat(0);
        for (int i = 0; i < 4; i++) m.PutInt(0);
        m.PutShort(0); m.PutShort(0);
        m.PutByte(0);
    }

    /// <summary>
    /// Every server reply starts with a short result; 0 is success, and the tests also use -4 for a
    /// refused wear and -3 for a failed strengthen.
    /// </summary>
    static Message Reply(short result)
    {
        Message m = new Message();
        m.PutShort(result);
        return m;
    }

    static void PutOn(long id, int propsId, string name, short fromSlot)
    {
        Message reply = Reply(0);
        // After the result come the position (3), the bag slot the item came from, and -1 for no
        // item going back to the bag, then the worn record.
        reply.PutShort(3); reply.PutShort(fromSlot); reply.PutShort(-1);
        PutWornEquip(reply, id, propsId, name);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATEEQUIPMENT, reply);
        // DressEquipment is indexed by position minus one, so the weapon at position 3 sits in
        // index 2.
        Assert.True(GameFixture.Frames(60, () => Control.equipmentManager.DressEquipment[2].id == id));
    }

    static void EmptyWeaponSlot()
    {
        // A fresh Props replaces the worn weapon; iPosition is set back to 3 so the empty slot
        // still belongs to the weapon position.
        Control.equipmentManager.DressEquipment[2] = new Props();
        Control.equipmentManager.DressEquipment[2].iPosition = 3;
    }

    /// <summary>Runs the test at that player level, then restores the level, closes the windows,
    /// empties the weapon slot and the bag slots given.</summary>
    public static void WithLevel(int level, System.Action test, params short[] bagSlots)
    {
        // The level is saved before the test and always restored in finally, even when an
        // assertion throws inside test.
        int old = PlayerManager.player.iLevel;
        PlayerManager.player.iLevel = level;
        try { test(); }
        finally
        {
            PlayerManager.player.iLevel = old;
            BagTests.CloseAll();
            EmptyWeaponSlot();
            // Recomputes the total score after the weapon slot is emptied, so the 30 from a worn
            // sword does not carry into later tests.
            Control.equipmentManager.CalCulateEquipTotalScore();
            // Each listed bag slot is reset to -1, which is how the tests empty a slot.
            foreach (short slot in bagSlots) BagTests.PushSlot(1, slot, -1);
        }
    }

    [Fact]
    public void WearingAnEquipmentFromItsMenuSendsPositionAndSlotAndTheReplyPutsItOn()
    {
        // Level 1 meets the default equipment level of 1, so the wear is not refused locally.
        WithLevel(1, () =>
        {
            // Clears bag slot 1 first so the pushed sword is the only item the menu acts on.
            BagTests.PushSlot(1, 1, -1);
            PushEquip(1, 8001, 601, "铁剑");
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            Assert.True(GameFixture.Click("装备"));
            // The wear request carries the equipment position (3) and then the bag slot (1).
            Message req = GameFixture.Server.Expect(1100);
            Assert.Equal(3, req.GetShort());
            Assert.Equal(1, req.GetShort());
            PutOn(8001, 601, "铁剑", 1);
            // The reply moved the item out of the bag, so slot 1 now reads -1.
            Assert.Equal(-1, PackageManager.packageProps[0].id);
            Assert.Equal(EnumFromWhere.Dressing, Control.equipmentManager.DressEquipment[2].iFromWhere);
            // The worn record gives attack 30 and nothing else, and the total score comes out to
            // the same 30.
            Assert.Equal(30, PlayerManager.player.iEuqipTotalScore);
            // Two idle frames let the character window redraw before its text is checked.
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Shows("30"));
        });
    }

    [Fact]
    public void AnEquipmentAboveThePlayersLevelIsRefusedWithoutARequest()
    {
        // No WithLevel here: the test relies on the current player level being below the sword's
        // level 10.
        try
        {
            PushEquip(1, 8002, 602, "玄铁剑", level: 10);
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            Assert.True(GameFixture.Click("装备"));
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Shows("等级不足，无法装备！"));
            // The level check happens in the client, so no request 1100 goes out.
            Assert.False(GameFixture.Server.Sent(1100));
        }
        finally
        {
            BagTests.CloseAll();
            BagTests.PushSlot(1, 1, -1);
        }
    }

    [Fact]
    public void AWearRefusedByTheServerShowsItsTipAndLeavesBagAndBody()
    {
        try
        {
            PushEquip(1, 8003, 603, "木剑");
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            Assert.True(GameFixture.Click("装备"));
            GameFixture.Server.Expect(1100);
            // A bare -4 reply carries nothing after the result. The bag keeps the sword and the
            // weapon slot stays empty.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATEEQUIPMENT, Reply(-4));
            Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("武将不符，无法佩戴！")));
            Assert.Equal(8003, PackageManager.packageProps[0].id);
            Assert.Equal(-1, Control.equipmentManager.DressEquipment[2].id);
        }
        finally
        {
            BagTests.CloseAll();
            BagTests.PushSlot(1, 1, -1);
        }
    }

    [Fact]
    public void TakingOffAWornEquipmentSendsItsPositionAndTheReplyPutsItInTheBag()
    {
        WithLevel(3, () =>
        {
            // Bag slot 2 is cleared so the take-off reply has a free slot to put the sword in;
            // WithLevel clears it again afterwards.
            BagTests.PushSlot(1, 2, -1);
            PutOn(8004, 604, "铜剑", 1);
            BagTests.OpenBag();
            // The worn weapon's button is the last empty-text button left of x 425. Bag items are
            // drawn at 425 and beyond.
            GUIRecord.Entry slot = GUIRecord.Entries.Last(e => e.Kind == "button" && e.Text == "" && e.Rect.x < 425);
            GUIRecord.Click(slot.Rect.x + slot.Rect.width / 2, slot.Rect.y + slot.Rect.height / 2);
            GameFixture.Frames(3, () => false);
            // The tip shows current over maximum strengthen, 0 and 10 from PutWornEquip.
            Assert.True(GameFixture.Shows("铜剑（0/10）"));
            Assert.True(GameFixture.Click("卸下"));
            Message req = GameFixture.Server.Expect(1100);
            Assert.Equal(3, req.GetShort());
            // Taking off sends the position and -1 in place of a bag slot.
            Assert.Equal(-1, req.GetShort());
            Message reply = Reply(0);
            // Position 3, -1 for no item coming from the bag, then 2 as the bag slot that receives
            // the sword.
            reply.PutShort(3); reply.PutShort(-1); reply.PutShort(2);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATEEQUIPMENT, reply);
            Assert.True(GameFixture.Frames(60, () => Control.equipmentManager.DressEquipment[2].id == -1));
            Assert.Equal(8004, PackageManager.packageProps[1].id);
            // iWeiZhi holds the 1-based bag slot, so index 1 reports 2.
            Assert.Equal(2, PackageManager.packageProps[1].iWeiZhi);
            Assert.Equal(EnumFromWhere.Package, PackageManager.packageProps[1].iFromWhere);
        }, 2);
    }

    /// <summary>Opens the strengthening window from the menu of the equipment in bag slot 1.</summary>
    static EquipStrengthenGUI OpenStrengthen()
    {
        BagTests.OpenBag();
        BagTests.ClickBagItem();
        Assert.True(GameFixture.Click("强化"));
        GameFixture.Frames(3, () => false);
        // The strengthen window is a child of the full-screen GUI. The as cast yields null if a
        // different window is there, which NotNull catches.
        EquipStrengthenGUI gui = ((FullScreenGUI)Control.guiManager.FindGUI(15)).GetGUIByID(164) as EquipStrengthenGUI;
        Assert.NotNull(gui);
        Assert.True(GameFixture.Shows("装备强化"));
        return gui;
    }

    /// <summary>The strengthen reply after the result: guid, costs, ningjing won, level, attributes.</summary>
    static Message StrengthenReply(short result, long id, int gold, short level, int attack)
    {
        // After the result come the guid and the gold cost, then four more ints, the new
        // strengthen level, and the attribute block with attack fifth.
        Message reply = Reply(result);
        reply.PutLong(id);
        reply.PutInt(gold); reply.PutInt(0); reply.PutInt(0); reply.PutInt(0);
        reply.PutInt(0);
        reply.PutShort(level);
        reply.PutInt(0); reply.PutInt(0); reply.PutInt(0); reply.PutInt(0); reply.PutInt(attack); reply.PutInt(0);
        reply.PutFloat(0); reply.PutFloat(0);
        for (int i = 0; i < 4; i++) reply.PutInt(0);
        return reply;
    }

    [Fact]
    public void StrengtheningSendsTheGuidAndTheReplyRaisesTheLevelAndTakesTheGold()
    {
        WithLevel(3, () =>
        {
            PushEquip(1, 8005, 605, "钢剑");
            OpenStrengthen();
            int gold = PlayerManager.player.iGold;
            Assert.True(BagTests.Press("强化"));
            Message req = GameFixture.Server.Expect(1102);
            // The strengthen request is the equipment's guid followed by two bytes, both 0 with
            // the window's defaults.
            Assert.Equal(8005, req.GetLong());
            Assert.Equal(0, req.GetByte());
            Assert.Equal(0, req.GetByte());
            // Success with cost 2, level 1 and attack 36. Line-by-line this gives level 0→1,
            // attack 30→36 and gold reduced by exactly 2.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STRENGTHEN, StrengthenReply(0, 8005, 2, 1, 36));
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].iCurStrengthen == 1));
            Assert.Equal(36, PackageManager.packageProps[0].iAttack);
            Assert.Equal(gold - 2, PlayerManager.player.iGold);
            // Gold is put back by hand because WithLevel does not restore it.
            PlayerManager.player.iGold = gold;
        }, 1);
    }

    [Fact]
    public void AFailedStrengtheningStillTakesTheGoldButKeepsTheLevel()
    {
        WithLevel(3, () =>
        {
            PushEquip(1, 8006, 606, "钝剑");
            OpenStrengthen();
            int gold = PlayerManager.player.iGold;
            Assert.True(BagTests.Press("强化"));
            GameFixture.Server.Expect(1102);
            // Result -3 still carries cost 2, and the client charges it while keeping level 0.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STRENGTHEN, StrengthenReply(-3, 8006, 2, 0, 30));
            Assert.True(GameFixture.Frames(60, () => PlayerManager.player.iGold == gold - 2));
            Assert.Equal(0, PackageManager.packageProps[0].iCurStrengthen);
            PlayerManager.player.iGold = gold;
        }, 1);
    }

    [Fact]
    public void TheSuccessRateIsTheTablesBaseRateAndACostLevelMoreRaisesIt()
    {
        WithLevel(3, () =>
        {
            PushEquip(1, 8009, 609, "长剑");
            OpenStrengthen();
            Assert.True(GameFixture.Shows("60%"));      // +0's base rate; 凝晶 is ticked
            // One step up raises the shown rate from 60% to 70% and the cost shown to 5; one step
            // down returns to 60%.
            Assert.True(GameFixture.Click("sys1_+_up"));
            Assert.True(GameFixture.ShowsSoon("70%") && GameFixture.Shows("5"));
            Assert.True(GameFixture.Click("sys1_-_up"));
            Assert.True(GameFixture.ShowsSoon("60%"));
        }, 1);
    }

    [Fact]
    public void StrengtheningWithoutEnoughGoldIsRefusedWithoutARequest()
    {
        WithLevel(3, () =>
        {
            PushEquip(1, 8007, 607, "重剑");
            OpenStrengthen();
            int gold = PlayerManager.player.iGold;
            // 1 gold is below the strengthen cost, so the client refuses before sending. The inner
            // finally restores gold even if an assertion fails.
            PlayerManager.player.iGold = 1;
            try
            {
                Assert.True(BagTests.Press("强化"));
                GameFixture.Frames(3, () => false);
                Assert.True(GameFixture.Shows("黄金不足！"));
                Assert.False(GameFixture.Server.Sent(1102));
            }
            finally { PlayerManager.player.iGold = gold; }
        }, 1);
    }

    [Fact]
    public void LevellingUpFetchesTheFormulaThenSendsTheGuidAndTheReplyGivesTheNewItem()
    {
        WithLevel(3, () =>
        {
            // upLevel 1 is set on the record before the bag menu is opened.
            PushEquip(1, 8008, 608, "青铜剑", upLevel: 1);
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            Assert.True(GameFixture.Click("升级"));
            // The formula request carries the props id (608), not the item's guid.
            Assert.Equal(608, GameFixture.Server.Expect(1108).GetInt());
            Message formula = Reply(0);
            // Formula reply: source props id, a short, the result's props id 609 and name, a byte
            // and its icon, then the material count (1).
            formula.PutInt(608); formula.PutShort(1); formula.PutInt(609); formula.PutString("白银剑"); formula.PutByte(4);
            formula.PutString("icon_609");
            formula.PutShort(1);
            // One material: props id, name, an int, a byte, icon and the needed count 3. With none
            // in the bag the window shows "(0/3)".
            formula.PutInt(701); formula.PutString("精铁"); formula.PutInt(0); formula.PutByte(2); formula.PutString("icon_701"); formula.PutShort(3);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITEQUIPUPLEVEL, formula);
            Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(GUIDef.GUI_EquipLevelUpGUI) != null));
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Shows("白银剑"));
            Assert.True(GameFixture.Shows("(0/3)"));
            Assert.True(GameFixture.Click("升级"));
            // The level-up itself sends the guid, unlike the formula request.
            Assert.Equal(8008, GameFixture.Server.Expect(1107).GetLong());
            Message reply = Reply(0);
            // Old guid then new guid. The client swaps the id in place, closes the window and asks
            // for the new item's details with request 1200.
            reply.PutLong(8008); reply.PutLong(8009);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_EQUIPLEVELUP, reply);
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].id == 8009));
            Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_EquipLevelUpGUI));
            Message more = GameFixture.Server.Expect(1200);
            Assert.Equal(8009, more.GetLong());
            Message details = Reply(0);
            details.PutLong(8009);
            // Details reply is the guid followed by a full bag record, which fills in the name;
            // the item stays in slot 1.
            PutEquipData(details, 609, "白银剑");
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS, details);
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].strName == "白银剑"));
            Assert.Equal(1, PackageManager.packageProps[0].iWeiZhi);
        }, 1);
    }

    [Fact]
    public void ResettingFetchesTheStoneListThenSendsTheGuidAndTheReplyChangesTheAttributesAndUsesAStone()
    {
        WithLevel(3, () =>
        {
            // Clearing the cached stone list makes the wait below see the list that this test's
            // reply fills.
            EquipmentManager.equipResetNeed = null;
            PushEquip(1, 8010, 610, "银枪");
            // Puts stone item 7201 (props 713) with a stack of 2 in bag slot 2; slot 2 is cleared
            // afterwards by WithLevel.
            BagTests.PushSlot(1, 2, 7201, 713, "洗炼石3", 2);
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            Assert.True(GameFixture.Click("洗炼"));
            GameFixture.Server.Expect(1110);
            Message stones = Reply(0);
            stones.PutShort(7);
            // Seven entries, for q from 1 to 7, with props ids 711 to 717. Entry 3 (713) is the
            // one the bag holds.
            for (byte q = 1; q <= 7; q++)
            {
                stones.PutByte(q); stones.PutInt(710 + q); stones.PutString("洗炼石" + q); stones.PutString("icon_71" + q); stones.PutByte(2);
            }
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITEQUIPRESET, stones);
            Assert.True(GameFixture.Frames(60, () => EquipmentManager.equipResetNeed != null));
            // The client fills the list's stack from the bag, so entry 713 reports the bag's 2.
            Assert.Equal(2, EquipmentManager.equipResetNeed[3].iCurStack);
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Shows("拥有:2"));
            Assert.True(GameFixture.Shows("温馨提示：洗炼后的装备将变为【<color=#ff5454>已绑定</color>】！"));
            // Dismisses the binding warning before the reset button is pressed.
            Assert.True(GameFixture.Click("确定"));
            GameFixture.Frames(2, () => false);
            Assert.True(BagTests.Press("洗炼"));
            Assert.Equal(8010, GameFixture.Server.Expect(1111).GetLong());
            Message reply = Reply(0);
            // Stone guid, equipment guid and new attribute quality 5, then attributes with hp
            // first (100) and attack fifth (40).
            reply.PutLong(7201); reply.PutLong(8010); reply.PutByte(5);
            reply.PutInt(100); reply.PutInt(0); reply.PutInt(0); reply.PutInt(0); reply.PutInt(40); reply.PutInt(0);
            reply.PutFloat(0); reply.PutFloat(0);
            for (int i = 0; i < 4; i++) reply.PutInt(0);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_RESETEQUIP, reply);
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].iAttrQuality == 5));
            Assert.Equal(40, PackageManager.packageProps[0].iAttack);
            Assert.Equal(100, PackageManager.packageProps[0].iHp);
            // One stone is used: the bag stack and the cached list both drop from 2 to 1.
            Assert.Equal(1, PackageManager.packageProps[1].iCurStack);
            Assert.Equal(1, EquipmentManager.equipResetNeed[3].iCurStack);
        }, 1, 2);
    }

    [Fact]
    public void InsertingAStoneDraggedIntoAnOpenHoleSendsHoleAndSlotAndTheReplyUsesTheStone()
    {
        // Level 16 is used for this test, and the sword has two empty holes.
        WithLevel(16, () =>
        {
            PushEquip(1, 8011, 611, "镶孔剑", stones: new[] { -1, -1 });
            Message gem = new Message();
            gem.PutShort(1);
            gem.PutByte(1); gem.PutShort(2); gem.PutLong(7401);
            // The gem goes in as a plain props record in bag slot 2, built by
            // BagTests.PutPropsData.
            BagTests.PutPropsData(gem, 721, 2, 3, 1, "攻击宝石", 3);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PACKAGECHANGE, gem);
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[1].id == 7401));
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            Assert.True(GameFixture.Click("镶嵌"));
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Shows("宝石镶嵌"));
            Assert.True(GameFixture.Frames(300, () => !GameFixture.Shows("亲，请将宝石拖入左侧孔内进行镶嵌！")));     // the window's hint passes
            // Every control must lie inside the 800x480 screen before the drag is attempted.
            Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
            // the bag now shows equipment and stones: the stone is its second item; the second hole
            GUIRecord.Entry stone = GUIRecord.Entries.Where(e => e.Kind == "button" && e.Text == "" && string.IsNullOrEmpty(e.TextureName) && e.Rect.x >= 425).ElementAt(1);
            // The hole images share one texture; the second one is hole 2.
            GUIRecord.Entry hole = GUIRecord.Entries.Where(e => e.TextureName == "UI3/EquipInsertStonesGUI_15").ElementAt(1);
            BagTests.Drag(stone.Rect, hole.Rect);
            Assert.True(GameFixture.Shows("点击取回"));
            Assert.True(BagTests.Press("镶嵌"));
            // Request: guid, then a short 1, a byte 2 and a short 2.
            Message req = GameFixture.Server.Expect(1105);
            Assert.Equal(8011, req.GetLong());
            Assert.Equal(1, req.GetShort());
            Assert.Equal(2, req.GetByte());
            Assert.Equal(2, req.GetShort());
            Message reply = Reply(0);
            // This reply has an extra short before the guid, then echoes the request's fields and
            // the attribute block with attack 45.
            reply.PutShort(0);
            reply.PutLong(8011);
            reply.PutShort(1); reply.PutByte(2); reply.PutShort(2);
            reply.PutInt(0); reply.PutInt(0); reply.PutInt(0); reply.PutInt(0); reply.PutInt(45); reply.PutInt(0);
            reply.PutFloat(0); reply.PutFloat(0);
            for (int i = 0; i < 4; i++) reply.PutInt(0);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INSERTSTONE, reply);
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].iAttack == 45));
            Assert.Equal(2, PackageManager.packageProps[1].iCurStack);
            // Holes are 0-based in aStones: the first stays -1 and the second now holds gem 721.
            Assert.Equal(-1, PackageManager.packageProps[0].aStones[0].iPropsId);
            Assert.Equal(721, PackageManager.packageProps[0].aStones[1].iPropsId);
        }, 1, 2);
    }

    [Fact]
    public void RemovingAStoneFetchesItsDescriptionThenSendsTheHoleAndTheReplyEmptiesItAndTakesTheGold()
    {
        WithLevel(1, () =>
        {
            // Hole 1 is empty and hole 2 holds gem 721, whose name is not known until its
            // description arrives.
            PushEquip(1, 8012, 612, "宝石剑", stones: new[] { -1, 721 });
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            Assert.True(GameFixture.Click("摘除"));
            GameFixture.Frames(3, () => false);
            Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
            // the equipment's button, then the stone's in the second hole
            GUIRecord.Entry hole = GUIRecord.Entries.Where(e => e.Kind == "button" && e.Text == "" && e.Rect.x < 425).ElementAt(1);
            // The first click on an unnamed stone asks for its description with request 1201 and
            // the stone's props id.
            GUIRecord.Click(hole.Rect.center.x, hole.Rect.center.y);
            GameFixture.Frames(2, () => false);
            Assert.Equal(721, GameFixture.Server.Expect(1201).GetInt());
            Message des = Reply(0);
            // Description reply: props id, name, effect text, two shorts and a byte; the client
            // copies the name onto the hole.
            des.PutInt(721); des.PutString("攻击宝石"); des.PutString("攻击+10"); des.PutShort(1); des.PutShort(1); des.PutByte(3);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETPROPSDES, des);
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].aStones[1].strName == "攻击宝石"));
            // Clicking again, once the name is known, selects the stone for removal.
            GUIRecord.Click(hole.Rect.center.x, hole.Rect.center.y);
            GameFixture.Frames(2, () => false);
            int gold = PlayerManager.player.iGold;
            Assert.True(BagTests.Press("拆除选中"));
            Message req = GameFixture.Server.Expect(1106);
            Assert.Equal(8012, req.GetLong());
            // The removal request numbers holes from 1, so aStones[1] goes out as 2.
            Assert.Equal(2, req.GetShort());
            Message reply = Reply(0);
            // Guid, hole 2 and gold cost 90, then attributes with attack back to 30. Gold drops by
            // exactly 90.
            reply.PutLong(8012); reply.PutShort(2); reply.PutInt(90);
            reply.PutInt(0); reply.PutInt(0); reply.PutInt(0); reply.PutInt(0); reply.PutInt(30); reply.PutInt(0);
            reply.PutFloat(0); reply.PutFloat(0);
            for (int i = 0; i < 4; i++) reply.PutInt(0);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REMOVESTONE, reply);
            Assert.True(GameFixture.Frames(60, () => PlayerManager.player.iGold == gold - 90));
            Assert.NotEqual(721, PackageManager.packageProps[0].aStones[1].iPropsId);
            PlayerManager.player.iGold = gold;
        }, 1);
    }

    [Fact]
    public void WearingAFashionDressSendsItsTypeAndSlotAndTheReplyPutsItOnWithTheServersModel()
    {
        WithLevel(1, () =>
        {
            Message m = new Message();
            m.PutShort(1);
            m.PutByte(1); m.PutShort(1); m.PutLong(8013);
            // Fashion items use BagTests.PutPropsData rather than PutEquipData.
            BagTests.PutPropsData(m, 613, 8, 2, 0, "赤焰刀", 1);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PACKAGECHANGE, m);
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].id == 8013));
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            Assert.True(GameFixture.Click("装备"));
            Message req = GameFixture.Server.Expect(1109);
            // The fashion request is a type byte (2) and then the bag slot (1).
            Assert.Equal(2, req.GetByte());
            Assert.Equal(1, req.GetShort());
            Message reply = Reply(0);
            // Type, slot, -1, then the model name, which the client stores as the worn fashion's
            // strModel.
            reply.PutByte(2); reply.PutShort(1); reply.PutShort(-1); reply.PutString("wq_chiyan");
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CHANGEFASHIONDRESS, reply);
            // FashionDress is indexed by type minus one, so type 2 lands in index 1.
            Assert.True(GameFixture.Frames(60, () => Control.equipmentManager.FashionDress[1].id == 8013));
            Assert.Equal("wq_chiyan", Control.equipmentManager.FashionDress[1].strModel);
            Assert.Equal(-1, PackageManager.packageProps[0].id);
        });
        // WithLevel empties only the weapon slot, so the fashion slot is reset here with its type
        // and origin put back.
        Control.equipmentManager.FashionDress[1] = new Props();
        Control.equipmentManager.FashionDress[1].iSecondType = 2;
        Control.equipmentManager.FashionDress[1].iFromWhere = EnumFromWhere.Dressing;
    }

    [Fact]
    public void ConvertingMovesTheStrengthenOfTheMenusEquipmentToADraggedOneAndTheReplySwapsTheLevels()
    {
        WithLevel(1, () =>
        {
            // The source in slot 1 has strengthen 3 and the target in slot 2 has 0.
            PushEquip(1, 8014, 614, "强化剑", curStreng: 3);
            PushEquip(2, 8015, 615, "新剑");
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            Assert.True(GameFixture.Click("转移"));
            GameFixture.Frames(3, () => false);
            GUIRecord.Entry second = GUIRecord.Entries.Where(e => e.Kind == "button" && e.Text == "" && string.IsNullOrEmpty(e.TextureName) && e.Rect.x >= 425).ElementAt(1);
            // The last image with this texture is the target box that the second bag item is
            // dragged onto.
            GUIRecord.Entry target = GUIRecord.Entries.Last(e => e.TextureName == "UI3/EquipAttrConvertGUI_15");
            BagTests.Drag(second.Rect, target.Rect);
            Assert.True(GameFixture.Shows("接受强化转移的装备将变为【<color=#ff5454>已绑定</color>】！"));
            Assert.True(GameFixture.Click("确定"));
            GameFixture.Frames(2, () => false);
            int gold = PlayerManager.player.iGold;
            Assert.True(BagTests.Press("强化转移"));
            Message req = GameFixture.Server.Expect(1104);
            // Source bag slot first, then the target's.
            Assert.Equal(1, req.GetShort());
            Assert.Equal(2, req.GetShort());
            Message reply = Reply(0);
            // Slots 1 and 2, the moved strengthen level 3 and gold cost 5. The target ends at 3,
            // the source at 0, and the target is bound.
            reply.PutShort(1); reply.PutShort(2); reply.PutByte(3); reply.PutInt(5);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_EQUIP_CONVERT, reply);
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[1].iCurStrengthen == 3));
            Assert.Equal(0, PackageManager.packageProps[0].iCurStrengthen);
            Assert.Equal(PackageManager.iEnumBinDing[4], PackageManager.packageProps[1].iBinDing);
            Assert.Equal(gold - 5, PlayerManager.player.iGold);
            PlayerManager.player.iGold = gold;
        }, 1, 2);
    }
}
