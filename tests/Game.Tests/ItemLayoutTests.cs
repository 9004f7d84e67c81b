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
        GUIRecord.Entry front = GUIRecord.Entries.Last(e => e.Kind == "window");
        var mine = GUIRecord.Entries.SkipWhile(e => e != front).Select(e => e.ToString()).ToList();
        return GameFixture.Unreachable(front.Rect).Where(mine.Contains).ToList();
    }

    [Fact]
    public void TheBagShowsFourColumnsWithTheirCountsAndSortsByItsButton()
    {
        for (short s = 1; s <= 4; s++) BagTests.PushSlot(1, s, 7200 + s, 520 + s, "石" + s, (short)(s + 1));
        try
        {
            BagTests.OpenBag();
            var cells = GUIRecord.Entries.Where(e => e.Kind == "button" && e.Text == "" && string.IsNullOrEmpty(e.TextureName) && e.Rect.x >= 425).ToList();
            Assert.Equal(4, cells.Select(c => c.Rect.x).Distinct().Count());
            Assert.All(cells, c => Assert.True(c.Rect.xMax <= 800 && c.Rect.width >= 40, c.ToString()));
            for (int s = 1; s <= 4; s++)
                Assert.Contains(GUIRecord.Entries, e => e.Kind == "label" && e.Text == (s + 1).ToString() && cells[s - 1].Rect.Contains(e.Rect.center));
            Assert.Empty(GameFixture.Unreachable(new Rect(425, 0, 375, 480)));

            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("整理"));
            Assert.Equal(1, GameFixture.Server.Expect(1304).GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARRANGEPACKAGE, m =>
            {
                m.PutShort(0); m.PutByte(1); m.PutShort(32); m.PutShort(90); m.PutShort(4);
                for (short s = 1; s <= 4; s++) { m.PutShort(s); m.PutLong(7200 + s); BagTests.PutPropsData(m, 520 + s, 5, 6, 0, "石" + s, (short)(s + 1)); }
            });
            Assert.True(GameFixture.ShowsSoon("10"));      // the button waits out its countdown
        }
        finally
        {
            BagTests.CloseAll();
            for (short s = 1; s <= 4; s++) BagTests.PushSlot(1, s, -1);
        }
    }

    [Fact]
    public void AnOrangeEquipmentsMenuHoldsAllTenEntriesAndItsBreakAsksWhatItGives()
    {
        EquipmentTests.WithLevel(20, () =>
        {
            EquipmentTests.PushEquip(1, 8201, 611, "金刀", upLevel: 1, stones: new[] { -1, 721 }, quality: 6);
            BagTests.OpenBag();
            BagTests.ClickBagItem();
            GUIRecord.Entry menu = GUIRecord.Entries.Last(e => e.Kind == "window");
            Assert.Equal(10, GUIRecord.Entries.SkipWhile(e => e != menu).Count(e => e.Kind == "button"));
            Assert.True(menu.Rect.yMax <= 480, menu.ToString());
            Assert.Empty(UnreachableInFront());

            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("分解"));
            Assert.Equal(8201, GameFixture.Server.Expect(1112).GetLong());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITBREAK, m =>
            {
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
            WeaponForgeTests.Open(WeaponState.State.Forged);
            Assert.True(GameFixture.Click("属性"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("当前属性")));
            GUIRecord.Entry window = GUIRecord.Entries.Last(e => e.Kind == "window");
            Assert.True(window.Rect.width < 800 && window.Rect.height < 480, window.ToString());
            foreach (byte a in new byte[] { 1, 2, 5, 6, 7, 8, 11, 12, 13, 14 })
                Assert.Contains(GUIRecord.Entries, e => e.Text == WeaponAttribute.AttributesName[a] && window.Rect.Contains(e.Rect.center));

            GUIRecord.Click(window.Rect.x / 2, window.Rect.center.y);
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(2156) == null));
        }
        finally
        {
            BagTests.CloseAll();
            WeaponForgeManager.Reset();
        }
    }

    /// <summary>The reward window opened as the HUD's 奖励 button does, its VIP data (1801) answered: the
    /// daily gift taken, levels 1 to 6 not reached; and the VIP permissions (1800).</summary>
    static void OpenVipRewards()
    {
        BagTests.CloseAll();
        VIPManager.isNeedUpdateVipReward = true;
        VIPManager.isNeedUpdateVipPermission = true;
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(new RewardMainGUI());
        GameFixture.Server.Expect(1801);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_VIPDATA, m =>
        {
            m.PutShort(0);
            m.PutShort(1); m.PutByte(1); m.PutShort(0); m.PutShort(0);
            m.PutShort(6);
            for (byte level = 1; level <= 6; level++) { m.PutByte(level); m.PutByte(0); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(100); m.PutShort(0); }
        });
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITVIP, m => { m.PutShort(0); m.PutByte(0); m.PutInt(0); m.PutInt(100); m.PutShort(0); });
        Assert.True(GameFixture.Frames(100, () => MessageHandler.isHaveReq() == 0 && !VIPManager.isNeedUpdateVipReward));
    }

    [Fact]
    public void AVipLevelsRechargeLeadsToTheCardTabWhosePayButtonSendsTheCardAndItsFaceValue()
    {
        bool enablePay = Config.enablePay, vipRewards = VIPManager.isNeedUpdateVipReward, vipPermission = VIPManager.isNeedUpdateVipPermission;
        int channel = Config.CHANNEL_PAY;
        Config.enablePay = true;                    // as config "enable_pay": "1", "channel_pay": "109"
        Config.CHANNEL_PAY = Config.CHANNEL_ANZHUOYI;
        try
        {
            OpenVipRewards();
            Assert.True(GameFixture.Click("VIP奖励"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("VIP6级礼包")));
            Assert.Empty(GameFixture.Unreachable(new Rect(160, 0, 640, 480)));
            Assert.True(GameFixture.Click("充值领取"));
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(1302) != null));
            GameFixture.Frames(2, () => false);
            Assert.Empty(UnreachableInFront());
            // a tier's button right below its caption
            Rect caption = GUIRecord.Entries.First(e => e.Text == "500金元宝").Rect;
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
            GUIRecord.Click(amount.x - 24, amount.center.y);
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("确定"));
            Assert.True(GameFixture.ShowsSoon("100元"));
            GUIRecord.Entry number = GUIRecord.Entries.First(e => e.Kind == "field");
            GUIRecord.Click(number.Rect.center.x, number.Rect.center.y);
            GUIRecord.Type("1234567890");
            GameFixture.Frames(2, () => false);
            GUIRecord.Entry password = GUIRecord.Entries.Last(e => e.Kind == "field");
            GUIRecord.Click(password.Rect.center.x, password.Rect.center.y);
            GUIRecord.Type("888");
            GameFixture.Frames(2, () => false);
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("立即付款"));
            Message order = GameFixture.Server.Expect(4108);
            Assert.Equal(3, order.GetByte());
            Assert.Equal(100f, order.GetFloat());
            Assert.Equal("1234567890", order.GetString());
            Assert.Equal("888", order.GetString());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBRECHARGE, m =>
            {
                m.PutShort(0); m.PutString("ORD-1"); m.PutFloat(10); m.PutString(""); m.PutString("SESS-1"); m.PutString("");
            });
            Assert.True(GameFixture.Frames(60, () => MessageHandler.isHaveReq() == 0));
        }
        finally
        {
            Config.enablePay = enablePay;
            Config.CHANNEL_PAY = channel;
            BagTests.CloseAll();
            VIPManager.isNeedUpdateVipReward = vipRewards;
            VIPManager.isNeedUpdateVipPermission = vipPermission;
        }
    }
}
