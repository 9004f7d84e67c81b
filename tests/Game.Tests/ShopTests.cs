/*
 * Plays the server side of each shop exchange. A test opens a window, takes the request it sends
 * from GameFixture.Server, checks its fields, then answers with a Message built by the Put helpers
 * and waits frames until the client has applied it. Every helper writes fields in the exact order
 * the client reads them, after the short result from Reply, so one field out of place shifts every
 * later read. Tests share live player state, so each one restores the gold, ingots, tickets or
 * activity buttons it changes and closes all windows through BagTests.CloseAll.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shops (BusinessManager and its windows): the NPC shop (buy, sell, buy back), the store, the
/// auction, the mystery shop.
/// </summary>
[Collection("game")]
public class ShopTests
{
    /// <summary>
    /// Every reply starts with this short result. 0 is success, and the negative codes used here
    /// select the client's error messages.
    /// </summary>
    static Message Reply(short result)
    {
        Message m = new Message();
        m.PutShort(result);
        return m;
    }

    /// <summary>One entry of the NPC sell list (BusinessManager.RequestNPCSellList).</summary>
    static void PutNPCGoods(Message m, int bianHao, int propsId, string name, byte moneyType, int price, short maxStack = 1)
    {
        // Only the goods number, props id, name, max stack, money type and price vary; the icon
        // name is built from the props id and every other field is fixed.
        m.PutInt(bianHao); m.PutInt(propsId); m.PutString("icon_" + propsId); m.PutString(name); m.PutByte(2);
        m.PutShort(1); m.PutShort(1); m.PutShort(maxStack);
        m.PutByte(0); m.PutShort(0); m.PutShort(0); m.PutShort(0);
        m.PutByte(moneyType); m.PutInt(price);
        m.PutInt(0); m.PutInt(0); m.PutString(""); m.PutString("");
        m.PutShort(0); m.PutShort(0);
    }

    /// <summary>The NPC buy reply: result, error code, old stack, guid and id got, count, money type, cost,
    /// gold ingots, tickets used and left.</summary>
    static Message BuyReply(short result, long guid, int propsId, byte moneyType, int cost)
    {
        Message m = Reply(result);
        // After the result, the fields follow the order in the summary; the last three ints are
        // zero.
        m.PutInt(0); m.PutShort(1); m.PutLong(guid); m.PutInt(propsId); m.PutShort(1);
        m.PutByte(moneyType); m.PutInt(cost); m.PutInt(0); m.PutInt(0); m.PutInt(0);
        return m;
    }

    /// <summary>Opens the NPC shop as an NPC's function does and answers its list request.</summary>
    static void OpenNPCShop()
    {
        // Closing windows and nulling the sell list let the wait below see only the list this
        // reply delivers. Clearing the server queue makes Expect take this opening's request
        // rather than an older one.
        BagTests.CloseAll();
        BusinessManager.NPCSellList = null;
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(GUIDef.GUI_NPCBusinessGUI);
        // The list request carries the current NPC's id, which the reply echoes.
        Assert.Equal(Control.npcManager.GetCurrentNPCID(), GameFixture.Server.Expect(3400).GetInt());
        Message list = Reply(0);
        list.PutInt(Control.npcManager.GetCurrentNPCID());
        // Two goods: number 11 sells for 50 in money type 1, and number 12 for 20 in money type 2.
        // The closing zero short is an empty buy-back section, which the buy-back-tab test fills
        // instead.
        list.PutShort(2);
        PutNPCGoods(list, 11, 801, "金疮药", 1, 50);
        PutNPCGoods(list, 12, 802, "大还丹", 2, 20);
        list.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STORE, list);
        Assert.True(GameFixture.Frames(60, () => BusinessManager.NPCSellList != null));
        // Three more frames let the window draw the list before tests look for captions.
        GameFixture.Frames(3, () => false);
    }

    [Fact]
    public void BuyingFromTheNPCShopAsksThePriceSendsTheGoodsNumberAndTheReplyTakesTheGold()
    {
        OpenNPCShop();
        Assert.True(GameFixture.Shows("金疮药"));
        Assert.True(GameFixture.Shows("大还丹"));
        // Gold is read before buying so the expected balance is gold minus the price of 50; it is
        // set back at the end.
        int gold = PlayerManager.player.iGold;
        Assert.True(BagTests.Press("购买 x1"));
        GameFixture.Frames(3, () => false);
        Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.StartsWith("是否花费 <color=green>50</color> 黄金"));
        Assert.True(GameFixture.Click("确定"));
        // A new purchase sends goods number 11, a count of 1 and -1 in the guid slot. Buy-back
        // uses the same message with -1 as the number and the sold item's guid.
        Message req = GameFixture.Server.Expect(3401);
        Assert.Equal(11, req.GetInt());
        Assert.Equal(1, req.GetShort());
        Assert.Equal(-1, req.GetLong());
        // The reply reports a cost of 50 in money type 1, which the client takes off the player's
        // gold.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BUYFROMSTORE, BuyReply(0, 9001, 801, 1, 50));
        Assert.True(GameFixture.Frames(60, () => PlayerManager.player.iGold == gold - 50));
        PlayerManager.player.iGold = gold;
        BagTests.CloseAll();
    }

    [Fact]
    public void BuyingForIngotsWithoutIngotsAsksForARechargeAndSendsNothing()
    {
        OpenNPCShop();
        // Index 1 presses the second goods' button, the one priced in money type 2. The client
        // must offer a recharge and must not send the 3401 buy request.
        Assert.True(BagTests.Press("购买 x1", 1));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Shows("您的元宝数量不足，是否马上充值？"));
        Assert.False(GameFixture.Server.Sent(3401));
        BagTests.CloseAll();
    }

    [Fact]
    public void SellingABagItemSendsItsGuidTheReplyPaysAndTheItemCanBeBoughtBack()
    {
        // PushSlot puts the item with guid 7301 into the bag before the shop opens, so the sell
        // tab lists it; its slot is later checked through packageProps[0].
        BagTests.PushSlot(1, 1, 7301, 803, "兽皮", 3);
        OpenNPCShop();
        Assert.True(GameFixture.Click("出售"));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Shows("兽皮"));
        int gold = PlayerManager.player.iGold;
        Assert.True(BagTests.Press("出售 x3"));
        // The sell request names the bag item by its guid, followed by a byte of 1.
        Message req = GameFixture.Server.Expect(3402);
        Assert.Equal(7301, req.GetLong());
        Assert.Equal(1, req.GetByte());
        Message reply = Reply(0);
        // The reply repeats the guid and pays 30. The slot is emptied, gold rises by 30, and the
        // item heads the buy-back list at that same price.
        reply.PutByte(1); reply.PutLong(7301); reply.PutInt(30);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SELLTOSTORE, reply);
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].id == -1));
        Assert.Equal(gold + 30, PlayerManager.player.iGold);
        Assert.Equal(7301, BusinessManager.NPCGetBackList[0].id);
        Assert.Equal(30, BusinessManager.NPCGetBackList[0].BizAttr.iBuyPrice);

        Assert.True(GameFixture.Click("回购"));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Shows("兽皮"));
        Assert.True(BagTests.Press("回购 x3"));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("确定"));
        // Buy-back reuses request 3401, with -1 where the goods number goes and the sold guid
        // where a new purchase sends -1.
        Message back = GameFixture.Server.Expect(3401);
        Assert.Equal(-1, back.GetInt());
        Assert.Equal(1, back.GetShort());
        Assert.Equal(7301, back.GetLong());
        // A result of -4 must show the client's missing buy-back item message.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BUYFROMSTORE, BuyReply(-4, -1, 0, 1, 0));
        Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("回购物品不存在！")));
        PlayerManager.player.iGold = gold;
        BagTests.CloseAll();
    }

    [Fact]
    public void AListArrivingWhileTheBuyBackTabIsOpenShowsTheBuyBackGoodsThere()
    {
        OpenNPCShop();
        Assert.True(GameFixture.Click("回购"));
        GameFixture.Frames(2, () => false);
        Message list = Reply(0);
        list.PutInt(Control.npcManager.GetCurrentNPCID());
        list.PutShort(1);
        PutNPCGoods(list, 11, 801, "金疮药", 1, 50);
        // This count of 1 starts the buy-back section. Its entry has its own layout, led by a long
        // guid (7302) instead of an int goods number, and carries a price of 20.
        list.PutShort(1);
        list.PutLong(7302); list.PutInt(804); list.PutString("icon_804"); list.PutString("铁矿"); list.PutByte(2); list.PutByte(0);
        list.PutShort(1); list.PutShort(1); list.PutInt(20); list.PutShort(0); list.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STORE, list);
        Assert.True(GameFixture.Frames(60, () => BusinessManager.NPCGetBackList != null));
        GameFixture.Frames(3, () => false);
        // With the buy-back tab open, only the buy-back entry may be drawn, even though the reply
        // also carried a sell entry.
        Assert.True(GameFixture.Shows("铁矿"));
        Assert.False(GameFixture.Shows("金疮药"));
        BagTests.CloseAll();
    }

    /// <summary>One entry of the store list (BusinessManager.RequestStoreSellList).</summary>
    static void PutStoreGoods(Message m, int bianHao, int propsId, string name, byte moneyType, int price)
    {
        // Store entries differ from NPC ones: they lead with a short, write the price twice, and
        // end with two more ints and a byte of 1.
        m.PutShort(0); m.PutInt(bianHao); m.PutInt(propsId); m.PutString("icon_" + propsId); m.PutString(name); m.PutByte(3);
        m.PutShort(1); m.PutShort(1); m.PutShort(1);
        m.PutByte(0); m.PutShort(0); m.PutShort(0);
        m.PutByte(moneyType); m.PutInt(price); m.PutInt(price);
        m.PutInt(0); m.PutInt(0); m.PutString(""); m.PutString("");
        m.PutShort(0); m.PutShort(0); m.PutInt(0); m.PutInt(0); m.PutByte(1);
    }

    [Fact]
    public void TheBagsStoreButtonOpensTheStoreWhoseBuyButtonSendsTheGoodsNumberAndTheReplyTakesTheIngots()
    {
        // Clearing entry 0 of StoreSellList lets the wait below tell when the reply has arrived.
        BusinessManager.StoreSellList[0] = null;
        BagTests.OpenBag();
        Assert.True(BagTests.Press("商城"));
        // The store request carries two shorts, 0 and 1, which the reply sends back ahead of its
        // count of 2.
        Message req = GameFixture.Server.Expect(3418);
        Assert.Equal(0, req.GetShort());
        Assert.Equal(1, req.GetShort());
        Message list = Reply(0);
        list.PutShort(0); list.PutShort(1);
        list.PutShort(2);
        PutStoreGoods(list, 21, 901, "红宝石", 3, 80);
        PutStoreGoods(list, 22, 902, "蓝宝石", 3, 90);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REQUESTSTORESELL, list);
        Assert.True(GameFixture.Frames(60, () => BusinessManager.StoreSellList[0] != null && BusinessManager.StoreSellList[0].Count == 2));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Shows("红宝石"));
        Assert.True(GameFixture.Shows("蓝宝石"));

        int yinPiao = PlayerManager.player.iYinPiao;
        // Tickets are raised by 100 so the purchase can be paid. The reply charges 80 in money
        // type 3, leaving 100 - 80 = 20 above the start; the value is put back at the end.
        PlayerManager.player.iYinPiao += 100;
        Assert.True(BagTests.Press("购买 x1"));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("确定"));
        Message buy = GameFixture.Server.Expect(3419);
        // The buy request carries goods number 21, the first entry listed, and a count of 1.
        Assert.Equal(21, buy.GetInt());
        Assert.Equal(1, buy.GetShort());
        Message reply = Reply(0);
        reply.PutInt(0); reply.PutShort(1); reply.PutByte(3); reply.PutInt(80); reply.PutInt(0); reply.PutInt(0); reply.PutInt(0);
        reply.PutShort(0); reply.PutByte(0); reply.PutLong(9101);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STORESELLBUY, reply);
        Assert.True(GameFixture.Frames(60, () => PlayerManager.player.iYinPiao == yinPiao + 20));
        PlayerManager.player.iYinPiao = yinPiao;
        BagTests.CloseAll();
    }

    /// <summary>One listing of the auction list: guid, id, icon, name, level, count, quality, strengthen,
    /// price, seconds left, seller, buyer name and id.</summary>
    static void PutListing(Message m, long id, int propsId, string name, int price, string seller)
    {
        m.PutLong(id); m.PutInt(propsId); m.PutString("icon_" + propsId); m.PutString(name); m.PutShort(1); m.PutShort(1);
        m.PutByte(3); m.PutByte(0); m.PutInt(price); m.PutInt(3600); m.PutString(seller); m.PutString(""); m.PutInt(0);
    }

    /// <summary>Opens the auction as the HUD does and answers its first list request with two
    /// listings.</summary>
    static void OpenAuction()
    {
        BagTests.CloseAll();
        // The queue is cleared so Expect(5100) takes the request the window sends on opening,
        // which must carry exactly these values.
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(new AuctionMainGUI());
        Message req = GameFixture.Server.Expect(5100);
        Assert.Equal(1, req.GetByte());
        Assert.Equal(0, req.GetByte());
        Assert.Equal(0, req.GetByte());
        Assert.Equal(-1, req.GetShort());
        Assert.Equal(-1, req.GetShort());
        Assert.Equal("", req.GetString());
        Assert.Equal(5, req.GetByte());
        Assert.Equal(1, req.GetInt());
        Message list = Reply(0);
        // The reply's two leading ints are both 1. The wait below checks that the client stored
        // these listings under key 1 in AuctionDicList.
        list.PutInt(1); list.PutInt(1);
        list.PutShort(2);
        PutListing(list, 9201, 611, "青钢剑", 30, "张三");
        PutListing(list, 9202, 612, "紫金冠", 40, "李四");
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_QUERYBOOTHGOODS, list);
        Assert.True(GameFixture.Frames(60, () => BusinessManager.AuctionDicList.ContainsKey(1)));
        GameFixture.Frames(3, () => false);
    }

    [Fact]
    public void TheAuctionListsEveryListingAndBuyingOneSendsItsGuidAndTheReplyTakesTheIngots()
    {
        OpenAuction();
        Assert.True(GameFixture.Shows("青钢剑"));
        Assert.True(GameFixture.Shows("紫金冠"));
        Assert.True(GameFixture.Shows("01:00:00"));      // each listing's 3600 s left
        int ingot = PlayerManager.player.iIngot;
        // Ingots are set to 100 so buying the second listing at 40 must leave 60. The finally
        // block restores the real count even if the wait fails.
        PlayerManager.player.iIngot = 100;
        try
        {
            // Index 1 presses the buy button of the second listing, guid 9202.
            Assert.True(BagTests.Press("购买", 1));
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("确定"));
            Assert.Equal(9202, GameFixture.Server.Expect(5103).GetLong());
            Message reply = Reply(0);
            reply.PutLong(9202); reply.PutInt(40);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BUYBOOTHGOODS, reply);
            Assert.True(GameFixture.Frames(60, () => PlayerManager.player.iIngot == 60));
        }
        finally { PlayerManager.player.iIngot = ingot; }
        BagTests.CloseAll();
    }

    [Fact]
    public void BuyingAtTheAuctionWithoutIngotsShowsTheTipAndSendsNothing()
    {
        OpenAuction();
        // Ingots are left as the player holds them, so this relies on them being fewer than the 30
        // the first listing asks. No 5103 buy request may be sent.
        Assert.True(BagTests.Press("购买"));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Shows("您的金元宝不足！"));
        Assert.False(GameFixture.Server.Sent(5103));
        BagTests.CloseAll();
    }

    [Fact]
    public void PuttingABagItemOnTheShelfSendsItsGuidAndPriceThenMyListingsFetchAndTakeItDown()
    {
        BagTests.PushSlot(1, 1, 7501, 811, "虎皮", 2);
        OpenAuction();
        BusinessManager.MyAuctionList = null;   // as after the auction was closed once
        Assert.True(GameFixture.Click("我要寄售"));
        GameFixture.Frames(3, () => false);

        GUIRecord.Entry item = GUIRecord.Entries.First(e => e.TextureName == "UI3/sys1_wupinkuang");   // the bag's first cell
        GUIRecord.Entry slot = GUIRecord.Entries.First(e => e.TextureName == "UI3/PutOnTheShelfGUI_58");
        // Dragging the bag cell onto the shelf slot loads the item, after which the slot offers to
        // take it back.
        BagTests.Drag(item.Rect, slot.Rect);
        Assert.True(GameFixture.Shows("点击取回"));
        // the price box (rect 48) is drawn after the buyer box that shares its image
        GUIRecord.Entry price = GUIRecord.Entries.Last(e => e.TextureName == "UI3/PutOnTheShelfGUI_48");
        // Clicking the price box opens the number pad. Pressing 5 then 0 enters a price of 50,
        // which the shelf request must carry.
        GUIRecord.Click(price.Rect.center.x, price.Rect.center.y);
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Click("5"));
        Assert.True(GameFixture.Click("0"));
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Frames(2, () => false);
        Assert.True(BagTests.Press("寄售"));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("确定"));
        Message req = GameFixture.Server.Expect(5101);
        // The shelf request sends the bag guid 7501 and the price. The reply maps it to listing id
        // 9301, which the later requests use instead of the bag guid.
        Assert.Equal(7501, req.GetLong());
        Assert.Equal(50, req.GetInt());
        Message reply = Reply(0);
        reply.PutLong(7501); reply.PutLong(9301); reply.PutString(""); reply.PutInt(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SHELFGOODS, reply);
        // Success empties the bag slot and shows the note that the listing will refresh later.
        Assert.True(GameFixture.Frames(60, () => PackageManager.packageProps[0].id == -1));
        Assert.True(GameFixture.Shows("寄售成功，寄售列表稍后将进行刷新！"));

        Assert.True(GameFixture.Click("寄售管理"));
        // Listing management fetches the player's own listings with request 5104. The reply holds
        // one listing, 9301 at price 50 with 86400 seconds left, and MyAuctionList, nulled above,
        // is rebuilt from it.
        GameFixture.Server.Expect(5104);
        Message mine = Reply(0);
        mine.PutShort(1);
        mine.PutLong(9301); mine.PutInt(811); mine.PutString("icon_811"); mine.PutString("虎皮"); mine.PutShort(1); mine.PutShort(2);
        mine.PutByte(2); mine.PutByte(0); mine.PutInt(50); mine.PutInt(86400); mine.PutString(""); mine.PutInt(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_QUERYMYBOOTHGOODS, mine);
        Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("虎皮")));
        Assert.Equal(50, BusinessManager.MyAuctionList[0].BizAttr.iBuyPrice);
        Assert.True(BagTests.Press("下架"));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("确定"));
        // Taking it down sends the listing id 9301, not the bag guid. The reply removes it, so the
        // list is empty and its name leaves the screen.
        Assert.Equal(9301, GameFixture.Server.Expect(5102).GetLong());
        Message down = Reply(0);
        down.PutLong(9301);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UNPUTONSHELF, down);
        Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("下架成功！")));
        Assert.Empty(BusinessManager.MyAuctionList);
        Assert.False(GameFixture.Shows("虎皮"));
        BagTests.CloseAll();
    }

    /// <summary>One item of the mystery shop's refresh: id, template id, count, name, icon, quality,
    /// shown only (1) or for sale (0), bought, cost type (PlayerManager.EnumPlayerValue) and cost.</summary>
    static void PutShopItem(Message m, int id, int itemId, string name, byte showOnly, int cost)
    {
        m.PutInt(id); m.PutInt(itemId); m.PutShort(1); m.PutString(name); m.PutString("icon_" + itemId); m.PutByte(3);
        // The cost type is always written as 3 and the bought byte as 0, so every item starts
        // unbought.
        m.PutByte(showOnly); m.PutByte(0); m.PutByte(3); m.PutInt(cost);
    }

    [Fact]
    public void TheMysteryShopRefreshesForItsPriceThenBuyingSendsTheItemAndMarksItBought()
    {
        BagTests.CloseAll();
        GameFixture.Server.Clear();
        // the server lists the mystery shop (activity 11) among the recharge activities; the HUD's
        // activity button opens the first one
        var buttons = new System.Collections.Generic.List<ActBtn>(Control.rechargeAwardsManager.actBtnList);
        string[] titles = Control.rechargeAwardsManager.strTitles;
        Control.rechargeAwardsManager.ResetActBtns();
        Message acts = Reply(0);
        acts.PutShort(1);
        // One activity of type 11 with the mystery shop's title; the wait below ends once the
        // client has built that single button.
        acts.PutByte(11); acts.PutString("神秘商店"); acts.PutByte(1);
        acts.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBAWARDSYN, acts);
        Assert.True(GameFixture.Frames(60, () => Control.rechargeAwardsManager.actBtnList.Count == 1));
        // Init opens the first activity, which sends 6400. The third int of the init reply, 5, is
        // the refresh count the wait checks, and the 10 in its second cost pair matches the price
        // the refresh confirmation asks.
        Control.rechargeAwardsManager.Init();
        GameFixture.Server.Expect(6400);
        Message init = Reply(0);
        init.PutInt(3600); init.PutInt(0); init.PutInt(5);
        init.PutByte(3); init.PutInt(20); init.PutInt(1); init.PutByte(3); init.PutInt(10); init.PutString("神秘商店");
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITMYSTERYSHOP, init);
        Assert.True(GameFixture.Frames(60, () => MysteryShopManager.refreshCount == 5));
        GameFixture.Frames(2, () => false);

        int gold = PlayerManager.player.iGold;
        Assert.True(BagTests.Press("刷新"));
        GameFixture.Frames(2, () => false);
        Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.StartsWith("是否花费【<color=lime>10</color>】"));
        Assert.True(GameFixture.Click("确定"));
        // Refresh sends 6401 with an int of 0. The flush reply lists one shown-only item and two
        // for sale. The client splits them into showItemList (one) and buyItemList (two) and takes
        // the refresh's 10 from the gold.
        Assert.Equal(0, GameFixture.Server.Expect(6401).GetInt());
        Message list = Reply(0);
        list.PutInt(3600); list.PutInt(1); list.PutByte(3); list.PutInt(10);
        list.PutShort(3);
        PutShopItem(list, 1, 951, "神兵图", 1, 0);
        PutShopItem(list, 2, 952, "灵芝", 0, 30);
        PutShopItem(list, 3, 953, "人参", 0, 40);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_FLUSHMYSTERYSHOP, list);
        Assert.True(GameFixture.Frames(60, () => Control.mysteryShopManager.buyItemList != null));
        Assert.Equal(gold - 10, PlayerManager.player.iGold);
        Assert.Single(Control.mysteryShopManager.showItemList);
        Assert.Equal(2, Control.mysteryShopManager.buyItemList.Count);
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Shows("灵芝"));
        Assert.True(GameFixture.Shows("人参"));

        Assert.True(BagTests.Press("购买", 1));
        // Index 1 presses the second for-sale item, id 3, which costs 40. The reply marks only
        // that entry bought and takes 40 more, so gold ends at the start minus 10 minus 40, that
        // is minus 50.
        Assert.Equal(3, GameFixture.Server.Expect(6402).GetInt());
        Message bought = Reply(0);
        bought.PutInt(3); bought.PutByte(3); bought.PutInt(40);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_EXCHANGE, bought);
        Assert.True(GameFixture.Frames(60, () => Control.mysteryShopManager.buyItemList[1].buyFlag == 1));
        Assert.Equal(0, Control.mysteryShopManager.buyItemList[0].buyFlag);
        Assert.Equal(gold - 50, PlayerManager.player.iGold);
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Shows("已购买"));
        // Gold is restored. Each saved button is re-added to both actBtnList and actBtnDic under
        // its act_type, and the saved titles are put back.
        PlayerManager.player.iGold = gold;
        BagTests.CloseAll();
        Control.rechargeAwardsManager.ResetActBtns();
        foreach (ActBtn b in buttons) { Control.rechargeAwardsManager.actBtnList.Add(b); Control.rechargeAwardsManager.actBtnDic[b.act_type] = b; }
        Control.rechargeAwardsManager.strTitles = titles;
    }

    [Fact]
    public void TheShopsRechargeButtonOnlySaysRechargeIsClosedAndCreditsNothing()
    {
        OpenNPCShop();
        int ingot = PlayerManager.player.iIngot;
        // Cleared right before the click so the check below looks only at what the recharge button
        // sends.
        GameFixture.Server.Clear();
        // The caption begins with a full-width space, so Click must be given it exactly for the
        // button to be found.
        Assert.True(GameFixture.Click("　充值"));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Shows("亲，充值功能暂未开放！"));
        Assert.Equal(ingot, PlayerManager.player.iIngot);
        Assert.False(GameFixture.Server.Sent(4106));   // no pay order (MessageEvents.PayOrder)
        BagTests.CloseAll();
    }
}
