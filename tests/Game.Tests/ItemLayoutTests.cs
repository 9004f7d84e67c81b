/*
 * Each test drives one game window the way a player would. It seeds the game's state, often by
 * sending replies through GameFixture.Server, opens the window and reads the GUIRecord entries of
 * the last frame for places and texts. It then clicks by screen coordinates and checks the request
 * the client sends through Server.Expect. Every reply is written field by field, so the order of
 * the Put calls must match the order the client reads them in. Whatever a test changes is put back
 * in its finally block, so the next test in the "game" collection finds the same world.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The layouts of the item and companion windows (make_layouts.py, "items and companions"): each test
/// opens a window as its button does and goes through its job by clicks on the screen record, with no
/// control of the window out of a click's reach.
/// </summary>
[Collection("game")]
public class ItemLayoutTests
{
    /// <summary>The controls of the front window (the last drawn) that no click can use.</summary>
    static System.Collections.Generic.List<string> UnreachableInFront()
    {
        // Entries are in draw order, so the last entry of kind "window" belongs to the window
        // drawn on top.
        GUIRecord.Entry front = GUIRecord.Entries.Last(e => e.Kind == "window");
        // The entries from that window's own entry onward are its controls, compared by their
        // ToString text. A control of a window behind it that sits inside its rect is therefore
        // left out of the result.
        var mine = GUIRecord.Entries.SkipWhile(e => e != front).Select(e => e.ToString()).ToList();
        // Unreachable is limited to the front window's rect, and the filter keeps only that
        // window's own entries, so the result is empty when every control of the front window can
        // take a click.
        return GameFixture.Unreachable(front.Rect).Where(mine.Contains).ToList();
    }

    /// <summary>
    /// Bag slots 1 to 4 are filled, and the grid is checked for columns, sizes, count labels and
    /// reach. The sort button's request and the server's rearranged answer are then exercised.
    /// </summary>
    [Fact]
    public void TheBagShowsFourColumnsWithTheirCountsAndSortsByItsButton()
    {
        // Slot s gets id 7200+s, template 520+s, name 石s and count s+1, so slot 1 shows "2" and
        // slot 4 shows "5". Those labels are looked up below.
        for (short s = 1; s <= 4; s++) BagTests.PushSlot(1, s, 7200 + s, 520 + s, "石" + s, (short)(s + 1));
        try
        {
            BagTests.OpenBag();
            // The bag's cells are buttons with empty text and no texture from x 425 onward, the
            // right part of the 800-wide screen that the checks below treat as the bag.
            var cells = GUIRecord.Entries.Where(e => e.Kind == "button" && e.Text == "" && string.IsNullOrEmpty(e.TextureName) && e.Rect.x >= 425).ToList();
            // Four distinct x positions mean the four cells sit in four columns, not stacked in
            // fewer.
            Assert.Equal(4, cells.Select(c => c.Rect.x).Distinct().Count());
            // Each cell must stay inside the 800-pixel screen width and be at least 40 pixels
            // wide.
            Assert.All(cells, c => Assert.True(c.Rect.xMax <= 800 && c.Rect.width >= 40, c.ToString()));
            // This relies on cells being in slot order: cells[0] must contain the "2" label of
            // slot 1, and cells[3] the "5" of slot 4.
            for (int s = 1; s <= 4; s++)
                Assert.Contains(GUIRecord.Entries, e => e.Kind == "label" && e.Text == (s + 1).ToString() && cells[s - 1].Rect.Contains(e.Rect.center));
            // The whole bag half, x 425 to 800 by the 480-pixel height, must leave no control out
            // of a click's reach.
            Assert.Empty(GameFixture.Unreachable(new Rect(425, 0, 375, 480)));

            // Clear drops earlier traffic, so that Expect sees the sort request and not something
            // sent while opening.
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("整理"));
            // The first byte of request 1304 is 1, the same bag number PushSlot filled.
            Assert.Equal(1, GameFixture.Server.Expect(1304).GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARRANGEPACKAGE, m =>
            {
                // The reply is result 0 and bag 1, then three shorts (32, 90, 4), then four slot
                // records. The 4 matches the number of records the loop writes.
                m.PutShort(0); m.PutByte(1); m.PutShort(32); m.PutShort(90); m.PutShort(4);
                // Each record repeats the seeded slot, id and props, so the bag reads back the
                // same four items after sorting.
                for (short s = 1; s <= 4; s++) { m.PutShort(s); m.PutLong(7200 + s); BagTests.PutPropsData(m, 520 + s, 5, 6, 0, "石" + s, (short)(s + 1)); }
            });
            Assert.True(GameFixture.ShowsSoon("10"));      // the button waits out its countdown
        }
        finally
        {
            // CloseAll comes before the slots are emptied, so no open bag draws slots while they
            // change.
            BagTests.CloseAll();
            // PushSlot with -1 empties each slot, restoring the bag the fixture started with.
            for (short s = 1; s <= 4; s++) BagTests.PushSlot(1, s, -1);
        }
    }

    [Fact]
    public void AnOrangeEquipmentsMenuHoldsAllTenEntriesAndItsBreakAsksWhatItGives()
    {
        // The equipment is given quality 6 and a stone list of -1 then 721. Its item menu must fit
        // on the screen with ten buttons, and its 分解 entry must send the item and show the
        // server's answer.
        EquipmentTests.WithLevel(20, () =>
        {
            EquipmentTests.PushEquip(1, 8201, 611, "金刀", upLevel: 1, stones: new[] { -1, 721 }, quality: 6);
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            // The menu is whichever window was drawn last after the bag item's click.
            GUIRecord.Entry menu = GUIRecord.Entries.Last(e => e.Kind == "window");
            // Buttons are counted from the menu's own entry to the end of the record, so buttons
            // of the bag behind it are not counted.
            Assert.Equal(10, GUIRecord.Entries.SkipWhile(e => e != menu).Count(e => e.Kind == "button"));
            // The menu's bottom must not pass the screen height of 480, or its lowest entries
            // could not be clicked.
            Assert.True(menu.Rect.yMax <= 480, menu.ToString());
            Assert.Empty(UnreachableInFront());

            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("分解"));
            // The break request carries the clicked item's id, 8201 as pushed above.
            Assert.Equal(8201, GameFixture.Server.Expect(1112).GetLong());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITBREAK, m =>
            {
                // The reply starts with result 0, then the strings 玄玉 and icon_801 and five
                // numbers. Only the first string is waited for below as the sign that the answer
                // was drawn.
                m.PutShort(0); m.PutString("玄玉"); m.PutString("icon_801"); m.PutByte(4); m.PutInt(200); m.PutShort(3); m.PutInt(20); m.PutShort(6);
            });
            Assert.True(GameFixture.ShowsSoon("玄玉"));
        }, 1);
    }

    [Fact]
    public void TheWeaponAttributesListEveryRowAndAClickBesideThemClosesThem()
    {
        try
        {
            // The forge is opened in its forged state, where the 属性 button is shown.
            WeaponForgeTests.Open(WeaponState.State.Forged);
            Assert.True(GameFixture.Click("属性"));
            // Frames runs up to 10 frames and succeeds once the condition holds, so the window may
            // take a few frames to appear.
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("当前属性")));
            GUIRecord.Entry window = GUIRecord.Entries.Last(e => e.Kind == "window");
            // The window must be smaller than the 800 by 480 screen in both directions, so that
            // there is room beside it to click.
            Assert.True(window.Rect.width < 800 && window.Rect.height < 480, window.ToString());
            // Each listed index must have its name from AttributesName drawn with its centre
            // inside the window. Only these ten indices are checked.
            foreach (byte a in new byte[] { 1, 2, 5, 6, 7, 8, 11, 12, 13, 14 })
                Assert.Contains(GUIRecord.Entries, e => e.Text == WeaponAttribute.AttributesName[a] && window.Rect.Contains(e.Rect.center));

            // The click lands at half the window's left edge, level with its middle, which is
            // beside the window when its x is above 0.
            GUIRecord.Click(window.Rect.x / 2, window.Rect.center.y);
            // A click beside the window must close it, so GUI 2156 is no longer found.
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(2156) == null));
        }
        finally
        {
            BagTests.CloseAll();
            // Reset clears the forge state Open set, so later tests start with a fresh forge.
            WeaponForgeManager.Reset();
        }
    }

    /// <summary>The reward window opened as the HUD's 奖励 button does, its VIP data (1801) answered: the
    /// daily gift taken, levels 1 to 6 not reached; and the VIP permissions (1800).</summary>
    static void OpenVipRewards()
    {
        // Whatever is open is closed first, so the reward window is opened alone and is the one
        // asking.
        BagTests.CloseAll();
        // Both flags are raised so that the opened window asks for its VIP data instead of drawing
        // what it already holds.
        VIPManager.isNeedUpdateVipReward = true;
        VIPManager.isNeedUpdateVipPermission = true;
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(new RewardMainGUI());
        // The data request is awaited before answering, so the reply meets the request it belongs
        // to.
        GameFixture.Server.Expect(1801);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_VIPDATA, m =>
        {
            m.PutShort(0);
            // The data is result 0, then a short 1, a byte 1 and two shorts of 0, then a count of
            // six level records.
            m.PutShort(1); m.PutByte(1); m.PutShort(0); m.PutShort(0);
            m.PutShort(6);
            // Each record is the level, a 0 byte, a reward count of 1, a Huangjin reward of 100
            // and a trailing short 0.
            for (byte level = 1; level <= 6; level++) { m.PutByte(level); m.PutByte(0); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(100); m.PutShort(0); }
        });
        // The permissions reply is result 0 and four more fields, with 100 among them.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITVIP, m => { m.PutShort(0); m.PutByte(0); m.PutInt(0); m.PutInt(100); m.PutShort(0); });
        // Setup is done only when no request is pending and the window has cleared the reward flag
        // by reading the data.
        Assert.True(GameFixture.Frames(100, () => MessageHandler.isHaveReq() == 0 && !VIPManager.isNeedUpdateVipReward));
    }

    [Fact]
    public void AVipLevelsRechargeLeadsToTheCardTabWhosePayButtonSendsTheCardAndItsFaceValue()
    {
        // The pay switch, the pay channel and both VIP flags are saved here, so the finally block
        // puts the config back however the test ends.
        bool enablePay = Config.enablePay, vipRewards = VIPManager.isNeedUpdateVipReward, vipPermission = VIPManager.isNeedUpdateVipPermission;
        int channel = Config.CHANNEL_PAY;
        Config.enablePay = true;                    // as config "enable_pay": "1", "channel_pay": "109"
        Config.CHANNEL_PAY = Config.CHANNEL_ANZHUOYI;
        try
        {
            OpenVipRewards();
            Assert.True(GameFixture.Click("VIP奖励"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("VIP6级礼包")));
            // The reward window covers x 160 to 800 of the screen, and all of it must stay within
            // a click's reach.
            Assert.Empty(GameFixture.Unreachable(new Rect(160, 0, 640, 480)));
            Assert.True(GameFixture.Click("充值领取"));
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(1302) != null));
            // Two more frames let the opened pay window lay out before its reach is checked.
            GameFixture.Frames(2, () => false);
            Assert.Empty(UnreachableInFront());
            // a tier's button right below its caption
            Rect caption = GUIRecord.Entries.First(e => e.Text == "500金元宝").Rect;
            // The click lands 10 pixels below the caption's bottom edge, in the middle of the
            // caption's width.
            GUIRecord.Click(caption.center.x, caption.yMax + 10);
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("简逸支付")));
            Assert.True(GameFixture.Shows("50"));
            Assert.Empty(UnreachableInFront());      // the alipay tab

            Assert.True(GameFixture.Click("充值卡"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("请输入卡号")));
            Assert.Empty(UnreachableInFront());
            // the face value: the tick box in the row of its amount
            Assert.True(GameFixture.Click("UI3/dropdown_normal_up"));
            Assert.True(GameFixture.ShowsSoon("请选择充值面值"));
            Assert.Empty(UnreachableInFront());
            Rect amount = GUIRecord.Entries.First(e => e.Text == "100元").Rect;
            // The click lands 24 pixels left of the "100元" label, level with its middle.
            GUIRecord.Click(amount.x - 24, amount.center.y);
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("确定"));
            // After 确定 the chosen face value is shown in the card tab.
            Assert.True(GameFixture.ShowsSoon("100元"));
            // The first field drawn is taken as the card number and the last as the password, by
            // their order in the record.
            GUIRecord.Entry number = GUIRecord.Entries.First(e => e.Kind == "field");
            GUIRecord.Click(number.Rect.center.x, number.Rect.center.y);
            GUIRecord.Type("1234567890");
            // A few frames let the typed text reach the field before the next field takes focus.
            GameFixture.Frames(2, () => false);
            GUIRecord.Entry password = GUIRecord.Entries.Last(e => e.Kind == "field");
            GUIRecord.Click(password.Rect.center.x, password.Rect.center.y);
            GUIRecord.Type("888");
            GameFixture.Frames(2, () => false);
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("立即付款"));
            Message order = GameFixture.Server.Expect(4108);
            // The order fields are read in the order the client writes them: byte 3, the face
            // value 100 as a float, the card number, then the password.
            Assert.Equal(3, order.GetByte());
            Assert.Equal(100f, order.GetFloat());
            Assert.Equal("1234567890", order.GetString());
            Assert.Equal("888", order.GetString());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBRECHARGE, m =>
            {
                // The answer is result 0, an order id, the float 10, an empty string, a session
                // string and another empty string.
                m.PutShort(0); m.PutString("ORD-1"); m.PutFloat(10); m.PutString(""); m.PutString("SESS-1"); m.PutString("");
            });
            // The test ends only once no request is pending, so the next test does not meet a
            // waiting client.
            Assert.True(GameFixture.Frames(60, () => MessageHandler.isHaveReq() == 0));
        }
        finally
        {
            // Each saved value is restored after the window is closed and before the next test
            // reads the config.
            Config.enablePay = enablePay;
            Config.CHANNEL_PAY = channel;
            BagTests.CloseAll();
            VIPManager.isNeedUpdateVipReward = vipRewards;
            VIPManager.isNeedUpdateVipPermission = vipPermission;
        }
    }

    /// <summary>Fashions (big type 8, three alike) or crystals (10, two of a level) in bag slots 1..3: the
    /// first one's menu 合成 opens its composing beside the bag, 自动查找 fills the slots, 合成 sends them
    /// and the server's refusal (-1) shows its tip.</summary>
    [Theory]
    [InlineData(8, 3, 1114, "合成时装，操作失败！")]
    [InlineData(10, 2, 6003, "合成失败！")]
    public void ComposingBesideTheBagFindsItsItemsAndSendsThem(short bigType, int count, short request, string refused)
    {
        // The three items go in through one package change, as the server would send them, instead
        // of one PushSlot per slot.
        try
        {
            Message m = new Message();
            // The count of 3 must match the three records the loop writes.
            m.PutShort(3);
            for (short slot = 1; slot <= 3; slot++)
            {
                // Each record is bag byte 1, the slot number and the item id 7300+slot. Its props
                // use template 7300+bigType and the given big type.
                m.PutByte(1); m.PutShort(slot); m.PutLong(7300 + slot);
                BagTests.PutPropsData(m, 7300 + bigType, bigType, 1, 0, "合成物" + slot, 1);
            }
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PACKAGECHANGE, m);
            // packageProps[2] holds 7303 only after the change was applied, since 7303 is the id
            // written last.
            Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[2].id == 7303));
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            // On failure the message prints the whole screen record, to show what was drawn in
            // place of 合成.
            Assert.True(GameFixture.Click("合成"), GUIRecord.Print());
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Click("自动查找"));
            GameFixture.Frames(3, () => false);
            // The composing slots are empty, textureless buttons ending left of x 425, beside the
            // bag. Three fill for fashions (8) and two for crystals (10).
            Assert.Equal(count, GUIRecord.Entries.Count(e => e.Kind == "button" && e.Text == "" && string.IsNullOrEmpty(e.TextureName) && e.Rect.xMax <= 425));
            Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("合成"));
            Message sent = GameFixture.Server.Expect(request);
            // The ids are read back in slot order, 7301 first. For crystals only 7301 and 7302 are
            // read, since two items are sent.
            for (int i = 1; i <= count; i++) Assert.Equal(7300 + i, sent.GetLong());
            // The answer's message id is the request's plus 10000, for example 1114 gives 11114,
            // and its result -1 is the refusal.
            GameFixture.Server.Send((short)(request + 10000), r => r.PutShort(-1));
            Assert.True(GameFixture.ShowsSoon(refused));
        }
        finally
        {
            BagTests.CloseAll();
            // The three slots are emptied again, so later bag tests start from an empty first row.
            for (short slot = 1; slot <= 3; slot++) BagTests.PushSlot(1, slot, -1);
        }
    }

    [Fact]
    public void TheSecondLotteryBagIsSpedUpByItsButton()
    {
        // The ingot count is saved because the test sets it to 10 and the reply changes it.
        int ingot = PlayerManager.player.iIngot;
        try
        {
            GameFixture.Server.Clear();
            // The bag event makes the client ask for its lottery bags, and the next line waits for
            // that request.
            Control.fightGUI.GUIEvent((int)Control.EventType.EVENT_BAG);
            GameFixture.Server.Expect(MessageInfo4.C2S_REQUEST_LOTTERIES);
            Message bags = new Message();
            // Result 0 and a count of 2, matching the two Bag records written next.
            bags.PutShort(0); bags.PutShort(2);
            RewardTests.Bag(bags, 1, "上策", 100, 0);
            RewardTests.Bag(bags, 2, "中策", 50, 1800);
            // The trailing fields after the bag records are the bytes 5, 3 and 0 and the int 0.
            bags.PutByte(5); bags.PutByte(3); bags.PutByte(0); bags.PutInt(0);
            GameFixture.Server.Send(MessageInfo4.S2C_RESPONSE_LOTTERIES, bags);
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("加速")));
            Assert.Empty(UnreachableInFront());
            PlayerManager.player.iIngot = 10;
            Assert.True(GameFixture.Click("加速"));
            // The speed-up request's byte is 2, the bag whose button was clicked.
            Assert.Equal(2, GameFixture.Server.Expect(MessageInfo4.C2S_SPEEDUP_LOTTERIES).GetByte());
            GameFixture.Server.Send(MessageInfo4.S2C_RESPONSE_SPEEDUP, m =>
            {
                // The reply is result 0, bag 2, one entry of type JinYuanBao with value 5, which
                // the assert on iIngot then expects to see.
                m.PutShort(0); m.PutByte(2); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.JinYuanBao); m.PutInt(5);
            });
            // The speed-up is applied when lottery bag 2's remaining time reaches 0.
            Assert.True(GameFixture.Frames(100, () => Control.lotteryManager.GetLottery(2).remain_time == 0));
            Assert.Equal(5, PlayerManager.player.iIngot);
        }
        finally
        {
            PlayerManager.player.iIngot = ingot;
            BagTests.CloseAll();
        }
    }

    /// <summary>The hero challenge's result pushed in the city (14604): won, three rewards.</summary>
    [Fact]
    public void AChallengeResultWithThreeRewardsIsClosedByItsButton()
    {
        DungeonTests.EnterCity();
        // Gold, renown and insight are saved because the rewards change them.
        int gold = PlayerManager.player.iGold, renown = PlayerManager.player.iShengWang, insight = PlayerManager.player.iYueLi;
        // The reports are copied, since the pushed result adds one to the live list.
        var reports = new System.Collections.Generic.List<ChallengeReport>(ChallengeManager.ChallengeReports);
        try
        {
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SUBMITCHALLENGE, m =>
            {
                // The result names the current scene id, two ids with their names, a won byte 1
                // and an int 11.
                m.PutLong(SceneManager.sceneID); m.PutInt(1001); m.PutString("无名侠客"); m.PutInt(2001); m.PutString("张飞"); m.PutByte(1); m.PutInt(11);
                m.PutShort(3);
                // Three rewards, of types 3, 2 and 6, each worth 10.
                foreach (byte type in new byte[] { 3, 2, 6 }) { m.PutByte(type); m.PutInt(10); }
            });
            // The wait is for the reward line 阅历, and the other two reward names must be drawn in
            // the same frame.
            Assert.True(GameFixture.ShowsSoon("阅历"));
            Assert.True(GameFixture.Shows("黄金") && GameFixture.Shows("声望"));
            Assert.Empty(UnreachableInFront());
            Assert.True(GameFixture.Click("确定"));
            // The 确定 button must close window 1110.
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(1110) == null));
        }
        finally
        {
            PlayerManager.player.iGold = gold; PlayerManager.player.iShengWang = renown; PlayerManager.player.iYueLi = insight;
            ChallengeManager.ChallengeReports.Clear();      // the result's report is kept in the list the challenge window shows
            ChallengeManager.ChallengeReports.AddRange(reports);
            // The auto-open choice for the next scene is cleared, so going back to the guide does
            // not reopen a window.
            SceneManager.NextSceneAutoOpenGUI = null;
            BagTests.CloseAll();
            // The test began in the city and goes back to the guide where the other tests start.
            DungeonTests.BackToGuide();
        }
    }

    /// <summary>消费有礼 announced (14902) and opened by the HUD's 充值奖励: one pack of 800 gold to take.</summary>
    [Fact]
    public void TheConsumptionGiftsPackIsTakenByItsRowsButton()
    {
        DungeonTests.EnterCity();
        // Gold is saved because the claimed pack adds 800 to it.
        int gold = PlayerManager.player.iGold;
        try
        {
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBAWARDSYN, m =>
            {
                // The announcement is one activity of type 7 named 消费有礼 with its button data,
                // which fills actBtnList.
                m.PutShort(0); m.PutShort(1); m.PutByte(7); m.PutString("消费有礼"); m.PutByte(1); m.PutShort(1); m.PutShort(7); m.PutShort(1);
            });
            Assert.True(GameFixture.Frames(100, () => Control.rechargeAwardsManager.actBtnList.Count > 0));      // the HUD button is always drawn: wait for the notify itself
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("UI3/sys1_zjm_czjl"));
            // The HUD button asks with byte 7, the activity type the announcement gave.
            Assert.Equal(7, GameFixture.Server.Expect(4900).GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITYBAWARD, m =>
            {
                m.PutShort(0);
                // The activity record is id 701, its name, type 7, a text and two time strings.
                m.PutInt(701); m.PutString("消费有礼"); m.PutByte(7); m.PutString("消费即可领取"); m.PutString("2024-01-01"); m.PutString("2030-01-01");
                m.PutShort(1);
                // One item, id 71, with its name, picture, text and times, followed by one
                // condition text "100".
                m.PutInt(71); m.PutString("消费100"); m.PutString("pic_xf100"); m.PutString("累计消费100"); m.PutString("2024-01-01"); m.PutString("2030-01-01");
                m.PutInt(1); m.PutString("100");
                m.PutShort(1);
                // One reward for item 71, index 1: a Huangjin amount of 800, the sum the last
                // assert expects added to gold.
                m.PutInt(71); m.PutInt(1); m.PutShort(0); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(800);
                m.PutInt(0); m.PutString(""); m.PutString("");
            });
            // Once the activity is drawn the client asks 4905. It is answered with the amounts 120
            // and 380 before the row's button is enabled.
            GameFixture.Server.Expect(4905);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CONSUMEYB, m => { m.PutShort(0); m.PutInt(120); m.PutInt(380); });
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("消费100") && GameFixture.Shows("领取(1)")));
            // The activity window is checked over the whole 800 by 480 screen.
            Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
            Assert.True(GameFixture.Click("领取(1)"));
            Message claim = GameFixture.Server.Expect(4901);
            // The claim names the activity 701, the item 71 and the reward index 1, in that order.
            Assert.Equal(new[] { 701, 71, 1 }, new[] { claim.GetInt(), claim.GetInt(), claim.GetInt() });
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETYBAWARD, m => { m.PutShort(0); m.PutInt(701); m.PutInt(71); m.PutInt(1); });
            // Gold rises by exactly the reward's 800 once the claim's answer is handled.
            Assert.True(GameFixture.Frames(100, () => PlayerManager.player.iGold == gold + 800));
        }
        finally
        {
            PlayerManager.player.iGold = gold;
            // The activity buttons added by the announcement are removed, so the HUD's list starts
            // empty for the next test.
            Control.rechargeAwardsManager.ResetActBtns();
            BagTests.CloseAll();
            DungeonTests.BackToGuide();
        }
    }

    /// <summary>The settings' 联系客服: an empty text is refused by the window, which closes by its
    /// button; opened again, the typed text is sent (4102) and the window closes.</summary>
    [Fact]
    public void FeedbackIsCheckedForTextSentAndItsWindowCloses()
    {
        try
        {
            LoginFlow.OpenSettings();
            Assert.True(GameFixture.Click("联系客服"));
            Assert.True(GameFixture.ShowsSoon("联系GM"));
            Assert.Empty(UnreachableInFront());
            // Clear comes before the first 发送, so the Sent check below sees only what this click
            // might send.
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("发送"));
            Assert.True(GameFixture.ShowsSoon("请输入内容！"));
            Assert.True(GameFixture.Click("确定"));
            GameFixture.Frames(2, () => false);
            // After the tip is dismissed and two frames run, nothing was sent for the empty text.
            Assert.False(GameFixture.Server.Sent(4102));
            // The last close texture drawn belongs to the front window, the feedback one.
            GUIRecord.Entry close = GUIRecord.Entries.Last(e => e.TextureName == "UI3/sys1_guanbi_up");
            GUIRecord.Click(close.Rect.center.x, close.Rect.center.y);
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(GUIDef.GUI_FeedbackGUI) == null));

            LoginFlow.OpenSettings();
            Assert.True(GameFixture.Click("联系客服"));
            Assert.True(GameFixture.ShowsSoon("联系GM"));
            // The feedback window's only text field is taken as the first field on the screen.
            GUIRecord.Entry field = GUIRecord.Entries.First(e => e.Kind == "field");
            GUIRecord.Click(field.Rect.center.x, field.Rect.center.y);
            GUIRecord.Type("任务无法提交");
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("发送"));
            Message sent = GameFixture.Server.Expect(4102);
            // The feedback request carries a short 1 before the typed text.
            Assert.Equal(1, sent.GetShort());
            Assert.Equal("任务无法提交", sent.GetString());
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(GUIDef.GUI_FeedbackGUI) == null));
        }
        finally
        {
            BagTests.CloseAll();
        }
    }

    /// <summary>甲's view from his rank board row's 查    看 (1005): his equipment with an item in slot 1
    /// on the left, all his attributes beside the role's on the right, closed by that side's button.</summary>
    [Fact]
    public void AnotherPlayersViewShowsAllHisAttributesAndClosesWithAnItemInHisFirstSlot()
    {
        try
        {
            PeopleLayoutTests.OpenRankBoards();
            // The click goes to the first button drawn after the "900" label, the 查    看 button of
            // that board row.
            LoginFlow.ClickControlAfter("900");
            Assert.True(GameFixture.ShowsSoon("查    看"));
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("查    看"));
            // The view request carries the other player's id 2001.
            Assert.Equal(2001, GameFixture.Server.Expect(MessageType.C_2_S_SEE_OTHERPLAYER_DATA).GetLong());
            GameFixture.Server.Send(MessageType.S_2_C_SEE_OTHERPLAYER_DATA, m =>
            {
                // Result 0, then the equipment: a count 1 record for slot 1 with the item's id,
                // template, icon and two bytes.
                m.PutShort(0); m.PutShort(8); m.PutShort(1);
                m.PutShort(1); m.PutLong(7001); m.PutInt(4101); m.PutString("icon_jian"); m.PutByte(5); m.PutByte(0);
                m.PutByte(2); m.PutShort(0); m.PutShort(0);
                // The name, head, and the level and power numbers shown, 860 among them.
                m.PutString("甲"); m.PutString("head_mengjiang"); m.PutByte(3); m.PutInt(860); m.PutShort(22); m.PutInt(500); m.PutInt(2000);
                // The eight attribute values are followed by two floats and four more ints. Most
                // of them are then looked for on the right side.
                foreach (int v in new[] { 3001, 3002, 31, 801, 802, 9, 321, 151 }) m.PutInt(v);
                m.PutFloat(1); m.PutFloat(5);
                foreach (int v in new[] { 41, 201, 51, 61 }) m.PutInt(v);
                m.PutString("东吴");
            });
            Assert.True(GameFixture.ShowsSoon("属性对比"));
            // Each value must be drawn fully inside x 425 to 800, the right half of the screen,
            // with the value as the failure message.
            foreach (string value in new[] { "3002", "802", "321", "151", "201", "51", "61", "41", "31", "9", "860" })
                Assert.True(GUIRecord.Entries.Any(e => e.Text == value && e.Rect.x >= 425 && e.Rect.xMax <= 800), value);
            Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
            GUIRecord.Entry close = GUIRecord.Entries.Last(e => e.TextureName == "UI3/sys1_guanbi_up");
            GUIRecord.Click(close.Rect.center.x, close.Rect.center.y);
            // The right side's close button must close window 15.
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(15) == null));
        }
        finally
        {
            PeopleLayoutTests.CloseRankBoards();
        }
    }

    [Fact]
    public void TheRaisePowerWindowsSpiritsLinkOpensTheSpirits()
    {
        try
        {
            Control.fightGUI.GUIEvent((int)Control.EventType.EVENT_RAISE_ZHANLI);
            // the links slide in; the spirits' icon (image 7) with its button below it
            Assert.True(GameFixture.Frames(100, () => GUIRecord.Entries.SkipWhile(e => e.TextureName != "UI3/RaiseZhanLiGUI_7").Skip(1).FirstOrDefault()?.Kind == "button"));
            Assert.Empty(UnreachableInFront());
            // ElementAt(1) is the entry right after the spirits' icon texture, the button the wait
            // above found.
            GUIRecord.Entry link = GUIRecord.Entries.SkipWhile(e => e.TextureName != "UI3/RaiseZhanLiGUI_7").ElementAt(1);
            GameFixture.Server.Clear();
            GUIRecord.Click(link.Rect.center.x, link.Rect.center.y);
            // The click either opens the spirits at once or first sends 4300, and the wait ends on
            // whichever happens.
            Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(GUIDef.GUI_SpiritGUI) != null || GameFixture.Server.Sent(4300)));
            if (GameFixture.Server.Sent(4300)) SpiritTests.SpiritInitReply();       // the spirits not loaded yet: asked first
            Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(GUIDef.GUI_SpiritGUI) != null));
        }
        finally
        {
            BagTests.CloseAll();
        }
    }
}
