using System;
using UnityEngine;
using Xunit;

/// <summary>Helpers the treasure tests share: replies built as the managers read them.</summary>
static class Treasure
{

    public static void Close()
    {
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(3, () => false);
    }
}

/// <summary>
/// Prayer (祈禳): BlessGUI asks for the prayer data (4700) when it opens, the 祈禳 button sends a
/// prayer (4701) after the local cost check, the reply lights the stars and charges the price.
/// </summary>
[Collection("game")]
public class BlessTests : IDisposable
{
    readonly ExceptionWatch watch = new ExceptionWatch();
    readonly int gold = PlayerManager.player.iGold;

    public void Dispose()
    {
        Treasure.Close();
        PlayerManager.player.iGold = gold;
        watch.Dispose();
    }

    /// <summary>Opens the window as the HUD does and answers 4700: progress 2, normal prayer 100
    /// gold, strong prayer 10 ingots, 5 prayers left, 30 points, two one-click levels.</summary>
    static void Open()
    {
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(new BlessGUI());
        GameFixture.Server.Expect(4700);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITBLESS, m =>
        {
            m.PutShort(0);
            m.PutInt(2);
            m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(100);
            m.PutByte((byte)PlayerManager.EnumPlayerValue.JinYuanBao); m.PutInt(10);
            m.PutInt(5); m.PutInt(30);
            m.PutByte((byte)PlayerManager.EnumPlayerValue.JinYuanBao); m.PutInt(20); m.PutInt(5);
            m.PutInt(3);
            m.PutShort(2);
            m.PutByte(1); m.PutShort(50); m.PutFloat(2f);
            m.PutByte(2); m.PutShort(90); m.PutFloat(4f);
        });
        Assert.True(GameFixture.Frames(30, () => BlessManager.PrayProgress == 2 && BlessManager.PrayRemainCount == 5));
        Assert.True(GameFixture.ShowsSoon("祈禳"));
    }

    [Fact]
    public void PrayLightsAStarAndChargesTheNormalPrice()
    {
        PlayerManager.player.iGold = 500;
        Open();
        Assert.Equal(2, BlessManager.OneKeyPrayList.Length);
        Assert.Equal(90, BlessManager.OneKeyPrayList[1].price);

        Assert.True(GameFixture.Click("祈禳"));
        Message req = GameFixture.Server.Expect(4701);
        Assert.Equal(0, req.GetByte());

        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BLESSBUYLHWEX, m =>
        {
            m.PutShort(0); m.PutByte(0); m.PutInt(3); m.PutInt(4); m.PutInt(45);
        });
        Assert.True(GameFixture.Frames(30, () => BlessManager.PrayProgress == 3));
        Assert.Equal(4, BlessManager.PrayRemainCount);
        Assert.Equal(45, BlessManager.BlessPoint);
        Assert.Equal(400, PlayerManager.player.iGold);
    }

    [Fact]
    public void PrayWithoutTheGoldIsRefusedBeforeTheWire()
    {
        PlayerManager.player.iGold = 50;
        Open();
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("祈禳"));
        Assert.True(GameFixture.ShowsSoon("您的" + PackageManager.strEnumReward[3] + "不足100 ,无法祈禳"));
        GameFixture.Frames(5, () => false);
        Assert.False(GameFixture.Server.Sent(4701));
        Assert.Equal(50, PlayerManager.player.iGold);
    }

    [Fact]
    public void FailedPrayShowsItsTipAndChangesNothing()
    {
        PlayerManager.player.iGold = 500;
        Open();
        Assert.True(GameFixture.Click("祈禳"));
        GameFixture.Server.Expect(4701);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BLESSBUYLHWEX, m => m.PutShort(-4));
        Assert.True(GameFixture.ShowsSoon("祈禳失败,祈禳进度已满!"));
        Assert.Equal(2, BlessManager.PrayProgress);
        Assert.Equal(5, BlessManager.PrayRemainCount);
        Assert.Equal(500, PlayerManager.player.iGold);
    }
}

/// <summary>
/// The 乾坤袋 grab bag: the bag table (16500, asked for on entering the world), the draw window
/// the weapon forge opens with bags 1 and 2, a draw (6501) and its reply with the prizes.
/// </summary>
[Collection("game")]
public class GrabBagTests : IDisposable
{
    readonly ExceptionWatch watch = new ExceptionWatch();
    readonly int gold = PlayerManager.player.iGold;

    public void Dispose()
    {
        Treasure.Close();
        PlayerManager.player.iGold = gold;
        watch.Dispose();
    }

    /// <summary>Sends the bag table (bag 1 乾坤袋 with bundles of 1 for 100 gold and 10 for 900,
    /// bag 2 with one bundle) and opens the window as WeaponForgeGUI does.</summary>
    static GrabBagGUI Open()
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITRPDW, m =>
        {
            m.PutShort(0);
            m.PutShort(2);
            m.PutInt(1); m.PutString("乾坤袋"); m.PutByte(2);
            m.PutShort(2);
            m.PutByte(10); m.PutString("十个"); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(900); m.PutFloat(0.9f); m.PutInt(0); m.PutInt(0);
            m.PutByte(1); m.PutString("一个"); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(100); m.PutFloat(1f); m.PutInt(0); m.PutInt(0);
            m.PutInt(2); m.PutString("乾坤宝袋"); m.PutByte(3);
            m.PutShort(1);
            m.PutByte(1); m.PutString("一个"); m.PutByte((byte)PlayerManager.EnumPlayerValue.JinYuanBao); m.PutInt(10); m.PutFloat(1f); m.PutInt(1); m.PutInt(0);
        });
        Assert.True(GameFixture.Frames(30, () => GrabBagManager.IsInited && GrabBagManager.GrabBagTable.Count == 2));
        Control.guiManager.OpenGUI(new GrabBagGUI(new int[] { 1, 2 }));
        Assert.True(GameFixture.ShowsSoon("乾坤宝袋"));
        return (GrabBagGUI)Control.guiManager.FindGUI(GUIDef.GUI_GrabBagGUI);
    }

    /// <summary>Clicks the n-th button with the caption (the bags are drawn left to right).</summary>
    static void ClickNth(string caption, int n)
    {
        GUIRecord.Entry found = null;
        int i = 0;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Text == caption && ++i == n) found = e;
        Assert.NotNull(found);
        GUIRecord.Click(found.Rect.center.x, found.Rect.center.y);
        Host.Frame();
    }

    [Fact]
    public void BuyingABagChargesAndShowsThePrizes()
    {
        PlayerManager.player.iGold = 1000;
        Open();
        Assert.Equal(1, GrabBagManager.GrabBagTable[1].bundles[0].count);
        GameFixture.Server.Clear();
        ClickNth("买1个", 1);
        Message req = GameFixture.Server.Expect(6501);
        Assert.Equal(1, req.GetInt());
        Assert.Equal(1, req.GetByte());
        Assert.Equal(0, req.GetByte());

        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_OPENRPDW, m =>
        {
            m.PutShort(0);
            m.PutInt(1); m.PutByte(1); m.PutByte(0);
            m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(100); m.PutInt(0); m.PutInt(0);
            m.PutShort(1);
            m.PutInt(3001); m.PutString("玄铁"); m.PutByte(3); m.PutString("xt_icon"); m.PutShort(2);
        });
        Assert.True(GameFixture.ShowsSoon("乾坤袋成功,赠送:"));
        Assert.True(GameFixture.Frames(120, () => GameFixture.Shows("玄铁")));
        Assert.Equal(900, PlayerManager.player.iGold);

        Assert.True(GameFixture.Click("确定"));
        Assert.True(GameFixture.ShowsSoon("乾坤宝袋"));
    }

    [Fact]
    public void AFreeDrawGoesAsFreeAndAFailureShowsItsTip()
    {
        PlayerManager.player.iGold = 1000;
        Open();
        GameFixture.Server.Clear();
        // Bag 2's bundle has a free draw left with its timer run out: the request says free.
        ClickNth("买1个", 2);
        Message req = GameFixture.Server.Expect(6501);
        Assert.Equal(2, req.GetInt());
        Assert.Equal(1, req.GetByte());
        Assert.Equal(1, req.GetByte());

        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_OPENRPDW, m => m.PutShort(-5));
        Assert.True(GameFixture.ShowsSoon("购买失败,免费次数已用完"));
        Assert.Equal(1, GrabBagManager.GrabBagTable[2].bundles[0].free_grab_remain);
        Assert.Equal(1000, PlayerManager.player.iGold);
        Assert.False(GameFixture.Shows("乾坤宝袋成功,赠送:"));
    }
}

/// <summary>
/// Relic digging (遗迹挖宝), the panel 9 of the pay activity window: it asks for the dig state
/// (2700) when it opens, a free dig (2702) adds the own record and uses the free try, a paid dig
/// goes through the RelicDigQuestion confirmation.
/// </summary>
[Collection("game")]
public class RelicDiggerTests : IDisposable
{
    readonly ExceptionWatch watch = new ExceptionWatch();
    readonly System.Collections.Generic.List<ActBtn> buttons = new System.Collections.Generic.List<ActBtn>(Control.rechargeAwardsManager.actBtnList);
    readonly string[] titles = Control.rechargeAwardsManager.strTitles;

    public void Dispose()
    {
        Treasure.Close();
        Control.rechargeAwardsManager.ResetActBtns();
        foreach (ActBtn b in buttons) { Control.rechargeAwardsManager.actBtnList.Add(b); Control.rechargeAwardsManager.actBtnDic[b.act_type] = b; }
        Control.rechargeAwardsManager.strTitles = titles;
        watch.Dispose();
    }

    /// <summary>The server lists the dig (activity 9) as the one recharge activity; the HUD's 充值大礼
    /// button opens it; the panel asks for the dig state (2700), answered with 1 free try, 20 tries,
    /// 10/90 ingots, round 3, one other player's record and a two-prop pool.</summary>
    static void Open()
    {
        GameFixture.Server.Clear();
        Control.rechargeAwardsManager.ResetActBtns();
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBAWARDSYN, m =>
        {
            m.PutShort(0); m.PutShort(1); m.PutByte(9); m.PutString("遗迹挖宝"); m.PutByte(1); m.PutShort(0);
        });
        Assert.True(GameFixture.Frames(60, () => Control.rechargeAwardsManager.actBtnList.Count == 1));
        Control.rechargeAwardsManager.Init();
        Message req = GameFixture.Server.Expect(MessageInfo2.C2S_DIGTREASURE_INIT);
        Assert.Equal(0, req.GetByte());
        GameFixture.Server.Send(MessageInfo2.S2C_DIGTREASURE_INIT, m =>
        {
            m.PutShort(0);
            m.PutByte(0); m.PutShort(1); m.PutShort(20); m.PutShort(10); m.PutShort(90); m.PutInt(3); m.PutInt(600);
            m.PutShort(1);
            m.PutInt(2002); m.PutString("路人甲"); m.PutByte(1); m.PutShort(1); m.PutInt(3001); m.PutString("玄铁"); m.PutByte(3);
            m.PutShort(0);
            m.PutShort(2);
            m.PutInt(3001); m.PutString("玄铁"); m.PutString("xt_icon"); m.PutByte(3); m.PutByte(0);
            m.PutInt(3002); m.PutString("乌金"); m.PutString("wj_icon"); m.PutByte(4); m.PutByte(1);
        });
        Assert.True(GameFixture.ShowsSoon("免费挖宝"));
        Assert.True(GameFixture.Shows("乌金"));
    }

    [Fact]
    public void FreeDigUsesTheFreeTryAndLogsTheFind()
    {
        Open();
        Assert.True(GameFixture.Click("免费挖宝"));
        Message req = GameFixture.Server.Expect(MessageInfo2.C2S_DIGTREASURE_DIG);
        Assert.Equal(3, req.GetInt());
        Assert.Equal(0, req.GetByte());

        GameFixture.Server.Send(MessageInfo2.S2C_DIGTREASURE_DIG, m =>
        {
            m.PutShort(0);
            m.PutInt((int)PlayerManager.player.id); m.PutString("无名侠客"); m.PutByte(0);
            m.PutShort(1); m.PutInt(3002); m.PutString("乌金"); m.PutByte(4);
        });
        Assert.True(GameFixture.Frames(30, () => !GameFixture.Shows("免费挖宝") && GameFixture.Shows("挖宝一次")));
    }

    [Fact]
    public void PaidDigIsConfirmedAndARoundMismatchReloads()
    {
        int ingot = PlayerManager.player.iIngot;
        Open();
        Assert.True(GameFixture.Click("挖宝十次"));
        Assert.True(GameFixture.Frames(30, () => Control.guiManager.FindGUI(GUIDef.GUI_QuestionGUI) != null));
        GameFixture.Frames(2, () => false);
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("确定"));
        Message req = GameFixture.Server.Expect(MessageInfo2.C2S_DIGTREASURE_DIG);
        Assert.Equal(3, req.GetInt());
        Assert.Equal(2, req.GetByte());

        GameFixture.Server.Send(MessageInfo2.S2C_DIGTREASURE_DIG, m => m.PutShort(-6));
        Assert.True(GameFixture.ShowsSoon("轮次不匹配"));
        Message again = GameFixture.Server.Expect(MessageInfo2.C2S_DIGTREASURE_INIT);
        Assert.Equal(1, again.GetByte());
        Assert.Equal(ingot, PlayerManager.player.iIngot);
    }
}
