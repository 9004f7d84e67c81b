/*
 * Drives the bag windows end to end against a scripted server. Each test seeds slots with
 * PushSlot, opens the bag through OpenBag, clicks or drags recorded GUI controls, checks the
 * request the client sent, then sends a hand-built reply and waits frame by frame for its effect
 * on PackageManager's arrays. The Put helpers write records in the exact field order the client
 * reads them, so changing that order means changing it in both places. The tests share global bag
 * state, so each one closes every window and empties the slots it filled before returning.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The bag (PackageManager, PackageGUI, WareHouseGUI, PropsInfoGUI and its menu): items come in by
/// pushes and replies in the layouts PackageManager's summary gives; the tests drive the windows.
/// </summary>
[Collection("game")]
public class BagTests
{
    /// <summary>The props record PackageManager reads after the guid.</summary>
    public static void PutPropsData(Message m, int propsId, short big, short second, short third, string name,
        short stack, short maxStack = 99, int limitTime = -1, byte binding = 2, short level = 1, byte quality = 2, short position = 0)
    {
        // The record is read by position, so inserting, dropping or reordering any Put shifts
        // every later field. The three type shorts come first, then four strings: the name, an
        // icon name built from the id (501 gives "icon_501"), an empty string and a description.
        m.PutInt(propsId); m.PutShort(big); m.PutShort(second); m.PutShort(third);
        m.PutString(name); m.PutString("icon_" + propsId); m.PutString(""); m.PutString(name + "的说明");
        m.PutShort(1); m.PutShort(level); m.PutByte(binding); m.PutInt(10); m.PutInt(0);
        // Stack, max stack, quality, position and limit time come from the parameters. The default
        // limitTime of -1 gives an untimed item; tests pass a positive value to make an item
        // timed.
        m.PutShort(stack); m.PutShort(maxStack); m.PutByte(quality); m.PutShort(position); m.PutInt(limitTime);
        m.PutShort(0); m.PutShort(0);                           // fit generals, general types
        m.PutInt(0); m.PutString(""); m.PutShort(0); m.PutShort(0);   // set
        m.PutShort(0); m.PutShort(0); m.PutByte(0);             // strengthen, attribute quality
        for (int i = 0; i < 6; i++) m.PutInt(0);                // hp .. defense
        m.PutFloat(0); m.PutFloat(0);
        for (int i = 0; i < 4; i++) m.PutInt(0);                // pofang .. crit
        m.PutShort(0); m.PutShort(0);                           // stones, skills
        // The trailing zeros complete the record, so the next slot in the same message starts
        // where the reader expects it.
        m.PutInt(0); m.PutInt(0); m.PutByte(0); m.PutFloat(0); m.PutFloat(0);
    }

    /// <summary>A slot change: an item (stack above 0) or an emptied slot.</summary>
    public static void PutSlot(Message m, byte package, short slot, long id, int propsId = 0, string name = null, short stack = 0,
        short second = 6, int limitTime = -1)
    {
        // A guid of -1 marks an emptied slot and is written with no props record. Any other guid
        // is followed by a record with big type 5 and third type 0.
        m.PutByte(package); m.PutShort(slot); m.PutLong(id);
        if (id != -1) PutPropsData(m, propsId, 5, second, 0, name, stack, limitTime: limitTime);
    }

    /// <summary>The server's push of slot changes (11307).</summary>
    public static void PushSlot(byte package, short slot, long id, int propsId = 0, string name = null, short stack = 0, int limitTime = -1)
    {
        Message m = new Message();
        // This short is the number of slot records that follow; PushSlot always sends one.
        m.PutShort(1);
        PutSlot(m, package, slot, id, propsId, name, stack, limitTime: limitTime);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PACKAGECHANGE, m);
        // Package 1 maps to packageProps and every other value maps to warehouseProps. The wait
        // reads slot - 1 because slots are one-based in messages.
        Props[] bag = package == 1 ? PackageManager.packageProps : PackageManager.warehouseProps;
        // Waits up to 60 frames for the guid to land, so callers can read the array straight
        // afterwards. An emptying push passes once the id reads -1.
        Assert.True(GameFixture.Frames(60, () => bag[slot - 1].id == id));
    }

    /// <summary>Opens the bag as the HUD does; the store bag is fetched the first time.</summary>
    public static void OpenBag()
    {
        CloseAll();
        GameFixture.Server.Clear();
        // This is worked out before opening, because opening the bag is what sends request 1300
        // when the store bag is missing or marked stale.
        bool asksStore = PackageManager.storePackageProps == null || PackageManager.isNeedUpdateStorePackage;
        Control.guiManager.OpenGUI(new FullScreenGUI(new PlayerEquipGUI(0, 0), new PackageGUI(true)));
        if (asksStore)
        {
            // The request's single byte is the package number, 3 for the store bag.
            Assert.Equal(3, GameFixture.Server.Expect(1300).GetByte());
            Message r = new Message();
            // The reply holds result 0, package 3, two sizes of 30 and an item count of 0, so the
            // store bag arrives empty but non-null.
            r.PutShort(0); r.PutByte(3); r.PutShort(30); r.PutShort(30); r.PutShort(0);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATEPACKAGE, r);
            Assert.True(GameFixture.Frames(60, () => PackageManager.storePackageProps != null));
        }
        // Extra frames let the windows lay out and record their controls before the test searches
        // them.
        GameFixture.Frames(3, () => false);
    }

    public static void CloseAll()
    {
        Control.guiManager.CloseAllGUI();
        // The tips flag is reset along with the windows, so the next test starts with none shown.
        Control.guiManager.isShowTipsInfoGUI = false;
        GameFixture.Frames(3, () => false);
    }

    /// <summary>Clicks the n-th item shown in the bag (right half of the screen).</summary>
    public static void ClickBagItem(int n = 0)
    {
        // An item cell is a button with no text and no texture at x 425 or more, in the right half
        // where the bag is drawn. n counts cells in record order, and ElementAt throws if fewer
        // than n + 1 are shown.
        GUIRecord.Entry cell = GUIRecord.Entries.Where(e => e.Kind == "button" && e.Text == "" && string.IsNullOrEmpty(e.TextureName)
            && e.Rect.x >= 425).ElementAt(n);
        // Clicks the centre of the cell.
        GUIRecord.Click(cell.Rect.x + cell.Rect.width / 2, cell.Rect.y + cell.Rect.height / 2);
        GameFixture.Frames(3, () => false);
    }

    /// <summary>Clicks the n-th control with that caption at a point of it no other control covers
    /// (the generated layouts let a grid of cells run over the buttons beside it), then runs a frame.</summary>
    public static bool Press(string caption, int n = 0)
    {
        // Buttons, toggles and grids all count as controls that can cover the target.
        var controls = GUIRecord.Entries.Where(e => e.Kind == "button" || e.Kind == "toggle" || e.Kind == "grid").ToList();
        // Skip(n).Take(1) picks the n-th control with the caption. The loops then scan it in
        // 2-pixel steps from 1 pixel inside its corner and click the first point no other control
        // contains. If no control matches, the body never runs.
        foreach (GUIRecord.Entry c in controls.Where(e => e.Text == caption).Skip(n).Take(1))
            for (float y = c.Rect.y + 1; y < c.Rect.yMax; y += 2)
                for (float x = c.Rect.x + 1; x < c.Rect.xMax; x += 2)
                    if (!controls.Any(o => o != c && o.Rect.Contains(new Vector2(x, y))))
                    {
                        GUIRecord.Click(x, y);
                        // Only one frame runs after the click; callers wait longer themselves when
                        // they need to.
                        Host.Frame();
                        return true;
                    }
        // False means the caption is missing or every scanned point of it is covered.
        return false;
    }

    /// <summary>
    /// Every reply starts with a short result, 0 for success; callers append the body after it.
    /// </summary>
    static Message Reply(short result)
    {
        Message m = new Message();
        m.PutShort(result);
        return m;
    }

    [Fact]
    public void UsingAnItemFromItsMenuSendsItsGuidAndTheReplyUpdatesTheSlot()
    {
        // Seeds slot 1 with three of item 501 before the bag opens, so the first cell holds it.
        PushSlot(1, 1, 7001, 501, "宝箱", 3);
        OpenBag();
        ClickBagItem();
        Assert.True(GameFixture.Shows("宝箱"));
        Assert.True(GameFixture.Click("使用"));

        Message req = GameFixture.Server.Expect(1203);
        // The use request carries the guid, then a count of 1.
        Assert.Equal(7001, req.GetLong());
        Assert.Equal(1, req.GetShort());
        Message reply = Reply(0);
        // The reply body is a slot count, then slot 1 with its stack down from 3 to 2.
        reply.PutShort(1);
        PutSlot(reply, 1, 1, 7001, 501, "宝箱", 2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_USEPROPS, reply);
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].iCurStack == 2));
        GameFixture.Frames(2, () => false);
        // The new stack is drawn as the text "2" on the cell.
        Assert.True(GameFixture.Shows("2"));

        CloseAll();
        // Empties the slot again, so other tests find the bag as they expect.
        PushSlot(1, 1, -1);
    }

    [Fact]
    public void AFailedUseShowsItsTipAndKeepsTheItem()
    {
        PushSlot(1, 1, 7002, 501, "宝箱", 3);
        OpenBag();
        ClickBagItem();
        Assert.True(GameFixture.Click("使用"));
        GameFixture.Server.Expect(1203);
        // Result -3 comes with no body. The test expects the tip "角色等级不足，无法使用！" and the stack
        // still at 3.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_USEPROPS, Reply(-3));
        Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("角色等级不足，无法使用！")));
        Assert.Equal(3, PackageManager.packageProps[0].iCurStack);

        CloseAll();
        PushSlot(1, 1, -1);
    }

    [Fact]
    public void SplittingTakesTheTypedCountAndTheReplyFillsBothSlots()
    {
        PushSlot(1, 1, 7003, 502, "药草", 5);
        OpenBag();
        ClickBagItem();
        Assert.True(GameFixture.Click("拆分"));
        GameFixture.Frames(3, () => false);
        // The count is entered by clicking the control captioned "2".
        Assert.True(GameFixture.Click("2"));
        Assert.True(GameFixture.Click("确定"));

        Message req = GameFixture.Server.Expect(1302);
        // The split request is package 1, slot 1, count 2.
        Assert.Equal(1, req.GetByte());
        Assert.Equal(1, req.GetShort());
        Assert.Equal(2, req.GetShort());
        Message reply = Reply(0);
        reply.PutShort(2);
        // The reply rewrites both slots: slot 1 keeps 3 of the 5, and slot 2 gets the new guid
        // 7004 with 2.
        PutSlot(reply, 1, 1, 7003, 502, "药草", 3);
        PutSlot(reply, 1, 2, 7004, 502, "药草", 2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SPLITPROPS, reply);
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[1].id == 7004));
        Assert.Equal(3, PackageManager.packageProps[0].iCurStack);
        Assert.Equal(2, PackageManager.packageProps[1].iCurStack);
        // iWeiZhi follows the one-based slot, so array index 1 reads 2.
        Assert.Equal(2, PackageManager.packageProps[1].iWeiZhi);

        CloseAll();
        PushSlot(1, 1, -1);
        PushSlot(1, 2, -1);
    }

    [Fact]
    public void ArrangingSendsTheBagAndTheReplyReordersItThenTheButtonWaits()
    {
        PushSlot(1, 3, 7005, 503, "铁矿", 4);
        OpenBag();
        // Press is used because the cell grid's rect runs over this button.
        Assert.True(Press("整理"));
        Assert.Equal(1, GameFixture.Server.Expect(1304).GetByte());
        Message reply = Reply(0);
        reply.PutByte(1);
        // After the package byte come the array length 32, a second size of 90 and an item count
        // of 1.
        reply.PutShort(32); reply.PutShort(90); reply.PutShort(1);
        // Each item is a slot short, a guid and a props record; the item that sat in slot 3 comes
        // back in slot 1.
        reply.PutShort(1); reply.PutLong(7005); PutPropsData(reply, 503, 5, 6, 0, "铁矿", 4);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARRANGEPACKAGE, reply);
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].id == 7005));
        // Slot 3 reads empty afterwards, so the reply rebuilds the whole array instead of patching
        // single slots.
        Assert.Equal(-1, PackageManager.packageProps[2].id);
        Assert.Equal(1, PackageManager.packageProps[0].iWeiZhi);
        GameFixture.Server.Clear();
        Press("整理");
        GameFixture.Frames(3, () => false);
        // A second press straight after the reply sends no 1304, because the button waits before
        // it will arrange again.
        Assert.False(GameFixture.Server.Sent(1304));

        CloseAll();
        PushSlot(1, 1, -1);
    }

    [Fact]
    public void ThrowingAwayATimedItemAsksThenSendsItsSlotAndEmptiesIt()
    {
        // A timed item (limitTime 3600) in slot 2; throwing it away asks for confirmation first.
        PushSlot(1, 2, 7006, 504, "限时礼包", 1, limitTime: 3600);
        OpenBag();
        ClickBagItem();
        Assert.True(GameFixture.Click("销毁"));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Click("确定"));
        // The throw request names package 1 and slot 2, with no guid.
        Message req = GameFixture.Server.Expect(1202);
        Assert.Equal(1, req.GetByte());
        Assert.Equal(2, req.GetShort());
        Message reply = Reply(0);
        reply.PutShort(1);
        // The reply empties slot 2 with guid -1.
        PutSlot(reply, 1, 2, -1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_THROWPROPS, reply);
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[1].id == -1));
        CloseAll();
    }

    /// <summary>Opens the bag on its third page, where the locked rows start (32 cells unlocked), and
    /// clicks the first locked row.</summary>
    static void ClickFirstLockedRow()
    {
        OpenBag();
        // Two clicks on the page arrow move from page 1 to page 3 of 6.
        Assert.True(GameFixture.Click("sys1_youfanye_up"));
        Assert.True(GameFixture.Click("sys1_youfanye_up"));
        Assert.True(GameFixture.Shows("3 / 6"));
        // A locked row is told apart from the item cells by a width over 100.
        GUIRecord.Entry row = GUIRecord.Entries.First(e => e.Kind == "button" && e.Text == "" && e.Rect.x >= 425 && e.Rect.width > 100);
        // Clicks 2 pixels inside the row's corner.
        GUIRecord.Click(row.Rect.x + 2, row.Rect.y + 2);
        GameFixture.Frames(3, () => false);
    }

    [Fact]
    public void ExpandingTheBagWithoutIngotsAsksForARechargeAndSendsNothing()
    {
        ClickFirstLockedRow();
        // This relies on the shared player holding fewer ingots than the row's price; the next
        // test adds 10 to get past the check.
        Assert.True(GameFixture.Shows("您的元宝数量不足，是否马上充值？"));
        Assert.False(GameFixture.Server.Sent(1301));
        CloseAll();
    }

    [Fact]
    public void ExpandingTheBagAsksThePriceSendsTheRowAndTheReplyUnlocksItAndTakesTheIngots()
    {
        // The count is saved because the reply should take the added 10 back, leaving the original
        // amount.
        int yinPiao = PlayerManager.player.iYinPiao;
        PlayerManager.player.iYinPiao += 10;
        ClickFirstLockedRow();
        // The price 10 shows inside a marked-up caption, so the test matches ">10<".
        Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.Contains(">10<"));
        Assert.True(GameFixture.Click("确定"));
        Message req = GameFixture.Server.Expect(1301);
        Assert.Equal(1, req.GetByte());
        // Row 9 is the first row after the 32 unlocked cells: 8 rows of 4, as the growth from 32
        // to 36 shows.
        Assert.Equal(9, req.GetShort());
        Message reply = Reply(0);
        // The reply gives package 1, the new length 36, then ints 10 and 0. The test then expects
        // the player's ingots to be 10 lower.
        reply.PutByte(1); reply.PutShort(36); reply.PutInt(10); reply.PutInt(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_EXPANDPACKAGE, reply);
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps.Length == 36));
        Assert.Equal(36, PackageManager.packageProps[35].iWeiZhi);
        // The added cells take positions up to 36 and hold no item.
        Assert.Equal(-1, PackageManager.packageProps[35].id);
        Assert.Equal(yinPiao, PlayerManager.player.iYinPiao);

        // back to the 32 cells of the start
        Message body = Reply(0);
        // Resets the bag to 32 cells with no items, so later tests see the starting layout.
        body.PutByte(1); body.PutShort(32); body.PutShort(90); body.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATEPACKAGE, body);
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps.Length == 32));
        CloseAll();
    }

    /// <summary>The VIP permissions the server sends (11800), one allowed (the warehouse, 10020, by
    /// default). The game still asks for them where it did before (the VIP windows).</summary>
    internal static void AllowVip(short permission = 10020)
    {
        Message m = Reply(0);
        m.PutByte(0); m.PutInt(0); m.PutInt(0);
        m.PutShort(1);
        // A single permission entry: the permission id, followed by fixed values.
        m.PutShort(permission); m.PutByte(1); m.PutShort(0); m.PutShort(0); m.PutByte(0); m.PutShort(0); m.PutByte(1); m.PutInt(0);
        // The flag is saved and restored, so this push does not change whether the VIP windows ask
        // again later.
        bool needUpdate = VIPManager.isNeedUpdateVipPermission;
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITVIP, m);
        GameFixture.Frames(10, () => false);
        VIPManager.isNeedUpdateVipPermission = needUpdate;
    }

    [Fact]
    public void TheWarehouseButtonFetchesTheWarehouseAndOpensItWithEveryItemOfTheReply()
    {
        // Clearing the array forces the warehouse button to fetch it.
        PackageManager.warehouseProps = null;
        AllowVip();
        OpenBag();
        Assert.True(Press("仓库"));
        // The fetch asks for package 2.
        Assert.Equal(2, GameFixture.Server.Expect(1300).GetByte());
        Message reply = Reply(0);
        reply.PutByte(2);
        // Length 16, max size 48 and 2 items, in slots 2 and 5, which become indexes 1 and 4.
        reply.PutShort(16); reply.PutShort(48); reply.PutShort(2);
        reply.PutShort(2); reply.PutLong(7101); PutPropsData(reply, 505, 5, 6, 0, "木材", 7);
        reply.PutShort(5); reply.PutLong(7102); PutPropsData(reply, 506, 5, 6, 0, "石料", 9);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATEPACKAGE, reply);
        Assert.True(GameFixture.Frames(60, () => PackageManager.warehouseProps != null));
        // The window opens on the click after the data has come.
        GameFixture.Frames(2, () => false);
        // The first press only fetched the data; this second press opens the window.
        Assert.True(Press("仓库"));
        Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(15) is FullScreenGUI f && f.GetGUIByID(GUIDef.GUI_WareHouseGUI) != null));
        Assert.Equal(16, PackageManager.warehouseProps.Length);
        Assert.Equal(48, PackageManager.WarehouseMaxSize);
        Assert.Equal(7101, PackageManager.warehouseProps[1].id);
        Assert.Equal(7102, PackageManager.warehouseProps[4].id);
        Assert.Equal(EnumFromWhere.WareHouse, PackageManager.warehouseProps[4].iFromWhere);
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Shows("仓库"));
        Assert.True(GameFixture.Shows("7") && GameFixture.Shows("9"));
        // The "7" stack label sits over a button in the left half, which is the item's warehouse
        // cell.
        Assert.Contains(GUIRecord.Entries, c => c.Kind == "button" && c.Rect.x < 425 && c.Rect.Contains(GUIRecord.Entries.Last(e => e.Text == "7").Rect.center));
        // Every control in the left half, where the warehouse is drawn, can be reached by a click.
        Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 425, 480)));
        CloseAll();
    }

    [Fact]
    public void ATimedItemAsksAtItsEndAndTheReplyMarksItExpired()
    {
        OpenBag();
        // A limit time of 1 while the bag is open makes the client send request 1208 when the time
        // ends.
        PushSlot(1, 4, 7007, 507, "限时药", 1, limitTime: 1);
        Message req = GameFixture.Server.Expect(1208, 200);
        Assert.Equal(7007, req.GetLong());
        Message reply = Reply(0);
        reply.PutShort(1);
        // The reply lists one guid, and the test expects that item's iLimitTime set to 0.
        reply.PutLong(7007);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PROPSTIMEOUT, reply);
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[3].iLimitTime == 0));
        GameFixture.Frames(2, () => false);
        // An item with limit time 0 is drawn with "已过期".
        Assert.True(GameFixture.Shows("已过期"));
        CloseAll();
        PushSlot(1, 4, -1);
    }

    /// <summary>Drags from one screen point to another: press, hold for the frames the bag takes to
    /// start a drag, release.</summary>
    public static void Drag(Rect from, Rect to)
    {
        GUIRecord.Press(from.center.x, from.center.y);
        // The press is held 8 frames before release so the bag registers a drag instead of a
        // click.
        GameFixture.Frames(8, () => false);
        GUIRecord.Release(to.center.x, to.center.y);
        GameFixture.Frames(3, () => false);
    }

    [Fact]
    public void DraggingABagItemOntoAWarehouseCellSendsBothSlotsAndTheReplyChangesBothPackages()
    {
        AllowVip();
        PushSlot(1, 1, 7008, 508, "绳索", 2);
        OpenBag();
        Assert.True(Press("仓库"));
        // The warehouse may already be loaded from an earlier test, so the fetch is answered only
        // if it was sent or the array is still null.
        if (GameFixture.Server.Sent(1300) || PackageManager.warehouseProps == null)
        {
            GameFixture.Server.Expect(1300);
            Message body = Reply(0);
            body.PutByte(2); body.PutShort(16); body.PutShort(48); body.PutShort(0);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATEPACKAGE, body);
            Assert.True(GameFixture.Frames(60, () => PackageManager.warehouseProps != null));
            GameFixture.Frames(2, () => false);
            Assert.True(Press("仓库"));
        }
        Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(15) is FullScreenGUI f && f.GetGUIByID(GUIDef.GUI_WareHouseGUI) != null));
        GameFixture.Frames(2, () => false);
        GUIRecord.Entry item = GUIRecord.Entries.First(e => e.Kind == "button" && e.Text == "" && string.IsNullOrEmpty(e.TextureName) && e.Rect.x >= 425);
        // The third warehouse frame texture in the left half is the target cell, warehouse slot 3.
        GUIRecord.Entry third = GUIRecord.Entries.Where(e => e.TextureName == "UI3/sys1_wupinkuang" && e.Rect.x < 425).ElementAt(2);
        // Clearing the server log means Expect sees only the drag's request.
        GameFixture.Server.Clear();
        Drag(item.Rect, third.Rect);

        Message req = GameFixture.Server.Expect(1303);
        // A byte of 3, then bag slot 1, then warehouse slot 3.
        Assert.Equal(3, req.GetByte());
        Assert.Equal(1, req.GetShort());
        Assert.Equal(3, req.GetShort());
        Message reply = Reply(0);
        reply.PutShort(2);
        // The reply empties bag slot 1 and puts the same guid into warehouse slot 3.
        PutSlot(reply, 1, 1, -1);
        PutSlot(reply, 2, 3, 7008, 508, "绳索", 2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STACKPROPS, reply);
        Assert.True(GameFixture.Frames(60, () => PackageManager.warehouseProps[2].id == 7008));
        Assert.Equal(-1, PackageManager.packageProps[0].id);
        Assert.Equal(EnumFromWhere.WareHouse, PackageManager.warehouseProps[2].iFromWhere);
        // The warehouse shows it in that cell: an item's button there.
        Assert.True(GameFixture.Frames(5, () => GUIRecord.Entries.Any(e => e.Kind == "button" && third.Rect.Contains(e.Rect.center))));
        CloseAll();
        PushSlot(2, 3, -1);
    }

    [Fact]
    public void AChangePushWithSeveralSlotsChangesEveryOneAndIgnoresAPackageNotLoaded()
    {
        // Package 4 is not loaded, so its record has nowhere to go.
        PackageManager.generalPackageProps = null;
        PushSlot(1, 6, 7009, 509, "旧物", 1);
        Message m = new Message();
        // Three slot records arrive in one push.
        m.PutShort(3);
        PutSlot(m, 1, 5, 7010, 510, "新物", 4);
        // The package 4 record must still be read to its end, or the third record, which empties
        // slot 6, would be misread.
        PutSlot(m, 4, 1, 7011, 511, "武将卡", 1);
        PutSlot(m, 1, 6, -1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PACKAGECHANGE, m);
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[4].id == 7010));
        Assert.Equal(4, PackageManager.packageProps[4].iCurStack);
        Assert.Equal(-1, PackageManager.packageProps[5].id);
        // The unloaded package stays null instead of being created by the push.
        Assert.Null(PackageManager.generalPackageProps);
        PushSlot(1, 5, -1);
    }
}
