/*
 * Exercises the reward features end to end from the city. Each test pushes or answers server data
 * with hand-built Messages, clicks what the windows draw, and checks both the request the client
 * sends and the reply's effect on the managers and on the role's gold, ingots and silver. The
 * constructor enters the city and lets frames pass. Dispose first asserts that no request is still
 * waiting for a reply, then closes windows, restores the three currencies read at construction,
 * and returns the role when it left scene 1. OpenRewards is the shared way into the reward window;
 * a test pushes any data it wants shown before calling it. Tests that announce pay activities or
 * festivals reset that manager in a finally block, so a failed assert leaves no button or festival
 * behind for later tests.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewards: the reward window's tabs (online time, daily, VIP, ranking, invitation, activity
/// codes), signing in, the seven-day reward, the lottery bags, the festival activities and the
/// pay activities as far as they give rewards (no payment succeeds). The server pushes most of
/// this data after login; the tests push it as the server does, in the city.
/// </summary>
[Collection("game")]
public class RewardTests : IDisposable
{
    /// <summary>
    /// Read as each test instance is built; assertions compare against them and Dispose writes them
    /// back.
    /// </summary>
    int gold = PlayerManager.player.iGold, ingot = PlayerManager.player.iIngot, silver = PlayerManager.player.iYinPiao;

    public RewardTests()
    {
        DungeonTests.EnterCity();
        GameFixture.Frames(5, () => false);
    }

    public void Dispose()
    {
        // Checked before the windows close, so a test that left a request unanswered fails with
        // that request's protocol in the message.
        Assert.True(MessageHandler.isHaveReq() == 0, "waiting for " + MessageHandler.GetReqProtocol());
        Control.guiManager.CloseAllGUI();
        PlayerManager.player.iGold = gold;
        PlayerManager.player.iIngot = ingot;
        PlayerManager.player.iYinPiao = silver;
        // Only a test that moved the role to another server scene pays for BackToGuide.
        if (SceneManager.serverSceneID != 1) DungeonTests.BackToGuide();
        GameFixture.Frames(3, () => false);
    }

    /// <summary>Clicks the first button with that caption (a list draws one a row).</summary>
    static bool ClickFirst(string caption)
    {
        // Entries are searched in recorded order and the text must match exactly; returns false
        // when no such button was drawn.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "button" && e.Text == caption)
            {
                // Clicks the centre of the rect: a button at x 100 and width 80 is clicked at x
                // 140. The frame that follows lets the click be handled before returning.
                GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
                Host.Frame();
                return true;
            }
        return false;
    }

    static bool HasTexture(string name)
    {
        // Compared by suffix, so any prefix on the recorded texture name is ignored.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.TextureName != null && e.TextureName.EndsWith(name)) return true;
        return false;
    }

    /// <summary>The online-time rewards the server pushes (13900): 100 s online so far; round 1
    /// (60 s, 100 gold) is due, round 2 (600 s, 200 gold) is not.</summary>
    static Message OnlineRewards()
    {
        Message m = new Message();
        // Result 0, 100 seconds online, and 2 rounds. Each round is its number, an int, a byte,
        // its wait in seconds and a one-entry currency list; an empty list closes the message.
        // Round 1's 60 s is under 100 s, so it is due; round 2's 600 s is not.
        m.PutShort(0); m.PutInt(100); m.PutShort(2);
        m.PutByte(1); m.PutInt(11); m.PutByte(3); m.PutInt(60); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(100);
        m.PutByte(2); m.PutInt(12); m.PutByte(3); m.PutInt(600); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(200);
        m.PutShort(0);
        return m;
    }

    /// <summary>The VIP rewards (1801's reply): a daily reward of 50 silver ingots to claim, and
    /// 100 gold a level for VIP levels 1 to 12, which the role has not reached.</summary>
    static Message VipRewards()
    {
        Message m = new Message();
        m.PutShort(0);
        // The daily gift is a count of 1, a flag byte of 0, one silver-ingot entry of 50 and no
        // items. Then 12 levels follow, each with flag 0 and 100 × level gold, for example level 3
        // gives 300.
        m.PutShort(1); m.PutByte(0); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.YinYuanBao); m.PutInt(50); m.PutShort(0);
        m.PutShort(12);
        for (byte level = 1; level <= 12; level++)
        {
            m.PutByte(level); m.PutByte(0); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(100 * level); m.PutShort(0);
        }
        return m;
    }

    /// <summary>Opens the reward window from its HUD button, the server having pushed the online
    /// rewards; the window asks for the VIP data it lacks, and the server sends them.</summary>
    internal static void OpenRewards()
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITONLINEAWARD, OnlineRewards());
        Assert.True(GameFixture.Frames(100, () => OnLineAwardManager.aOnLineRewards != null && OnLineAwardManager.aOnLineRewards.Length == 2));
        // The HUD button exists only once its texture is drawn; the log is then cleared so the
        // window's own requests are the only ones seen.
        Assert.True(GameFixture.Frames(10, () => HasTexture("sys1_zjm_jiangli")));
        GameFixture.Server.Clear();
        // Both flags are forced, so the window always asks for the VIP data when it opens,
        // whatever an earlier test loaded, and every test takes the same 1801 path.
        VIPManager.isNeedUpdateVipReward = true;
        VIPManager.isNeedUpdateVipPermission = true;
        Assert.True(GameFixture.Click("sys1_zjm_jiangli"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("在线奖励")));
        GameFixture.Server.Expect(1801);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_VIPDATA, VipRewards());
        Message permissions = new Message();
        // Result 0, VIP level 0, two ints (0 and 100) and an empty list; level 0 leaves all 12
        // level rewards unreached.
        permissions.PutShort(0); permissions.PutByte(0); permissions.PutInt(0); permissions.PutInt(100); permissions.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITVIP, permissions);
        // Waits until nothing is outstanding and the reward reply has cleared the update flag, so
        // the tabs are filled and Dispose's check holds.
        Assert.True(GameFixture.Frames(100, () => MessageHandler.isHaveReq() == 0 && !VIPManager.isNeedUpdateVipReward));
    }

    [Fact]
    public void TheOnlineRewardThatIsDueIsClaimedAndTheNextWaits()
    {
        OpenRewards();
        // Flag 1 marks the due round and 2 the round not yet reached, which draws "等待".
        Assert.Equal(1, OnLineAwardManager.aOnLineRewards[0].iFlag);
        Assert.Equal(2, OnLineAwardManager.aOnLineRewards[1].iFlag);
        Assert.True(GameFixture.Shows("等待"));
        Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));     // the tabs, the close button and each round's chest
        Assert.True(GameFixture.Click("领取"));
        // The claim carries the round number.
        Assert.Equal(1, GameFixture.Server.Expect(MessageInfo1.C2S_GET_ONLINE_AWARD).GetByte());
        Message got = new Message();
        // Result, round 1 and an int of 100: the round's flag becomes 0, it draws "已领取", and its
        // 100 gold is credited.
        got.PutShort(0); got.PutByte(1); got.PutInt(100);
        GameFixture.Server.Send(MessageInfo1.S2C_GET_ONLINE_AWARD, got);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("已领取")));
        Assert.Equal(0, OnLineAwardManager.aOnLineRewards[0].iFlag);
        Assert.Equal(gold + 100, PlayerManager.player.iGold);
    }

    [Fact]
    public void AnOnlineRewardClaimedTooEarlyRestartsTheCountdownsFromTheServersTime()
    {
        OpenRewards();
        Assert.True(GameFixture.Click("领取"));
        GameFixture.Server.Expect(MessageInfo1.C2S_GET_ONLINE_AWARD);
        Message later = new Message();
        // The too-early result carries round 1 and the server's own count of 30 s online, which
        // replaces the 100 s the client started from.
        later.PutShort(RequestResultId.OnLineAwardLater); later.PutByte(1); later.PutInt(30);
        Control.guiManager.isShowTipsInfoGUI = false;
        GameFixture.Server.Send(MessageInfo1.S2C_GET_ONLINE_AWARD, later);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("本轮领取时间未到！")));
        // Only 30 s count: round 1 waits 30 s more, round 2 its whole 600 s.
        Assert.Equal(2, OnLineAwardManager.aOnLineRewards[0].iFlag);
        Assert.Equal(30, OnLineAwardManager.aOnLineRewards[0].iOnLineLeftTime);
        Assert.Equal(600, OnLineAwardManager.aOnLineRewards[1].iOnLineLeftTime);
        // A refused claim credits nothing.
        Assert.Equal(gold, PlayerManager.player.iGold);
    }

    [Fact]
    public void TheVipDailyGiftIsClaimedButALevelNotReachedOnlyOffersRecharge()
    {
        OpenRewards();
        Assert.True(GameFixture.Click("VIP奖励"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("VIP每日礼包")));
        // An unreached level keeps flag 2 and draws only the recharge button, not a claim.
        Assert.Equal(2, VIPManager.aVipLevelRewards[1].iFlag);
        Assert.True(GameFixture.Shows("充值领取"));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("领取"));
        // The claim for the daily gift carries 0.
        Assert.Equal(0, GameFixture.Server.Expect(1802).GetByte());
        Message got = new Message();
        got.PutShort(0); got.PutByte(0);
        // Result and 0: the daily gift's flag becomes 0 and the 50 silver ingots go to iYinPiao.
        // The level rewards and the gold are untouched.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETVIPREWARD, got);
        Assert.True(GameFixture.Frames(100, () => VIPManager.vipDailyReward.iFlag == 0));
        Assert.Equal(silver + 50, PlayerManager.player.iYinPiao);
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("已领取")));
        Assert.Equal(2, VIPManager.aVipLevelRewards[1].iFlag);
        Assert.Equal(gold, PlayerManager.player.iGold);
    }

    [Fact]
    public void TheHeroChallengeRankRewardIsClaimedOnTheDailyTab()
    {
        // The server tells the role's rank reward: 300 gold for rank 12, not yet claimed.
        Message award = new Message();
        // Result, a byte of 0, rank 12, one gold entry of 300 and no items. The wait below shows
        // that the client stores this as iFlag 1, which draws a claim button.
        award.PutShort(0); award.PutByte(0); award.PutInt(12);
        award.PutShort(1); award.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); award.PutInt(300);
        award.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITCHALLENGEAWARDS, award);
        // Pushed before OpenRewards, so the daily tab already has it when drawn.
        Assert.True(GameFixture.Frames(100, () => ChallengeManager.ChallengeRewards != null && ChallengeManager.ChallengeRewards.iFlag == 1));
        OpenRewards();
        Assert.True(GameFixture.Click("每日奖励"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("挑战奖励")));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("领取"));
        GameFixture.Server.Expect(MessageID.ChallengeGetAwardReq);
        Message got = new Message();
        got.PutShort(0);
        // The reply is only a result of 0: the flag drops to 0 and the 300 gold of the pushed
        // reward is credited.
        GameFixture.Server.Send(MessageID.ChallengeGetAwardRes, got);
        Assert.True(GameFixture.Frames(100, () => ChallengeManager.ChallengeRewards.iFlag == 0));
        Assert.Equal(gold + 300, PlayerManager.player.iGold);
    }

    [Fact]
    public void AChallengeRewardOfItemsOnlyPaysNoGoldOfTheRewardBefore()
    {
        // A rank reward of 300 gold, already claimed; then the next one: 3 回春丹 and no currency, not yet claimed.
        Message before = new Message();
        // Flag byte 1 and rank 12. The wait keys on the rank, since it is the rank that tells the
        // two pushes apart.
        before.PutShort(0); before.PutByte(1); before.PutInt(12);
        before.PutShort(1); before.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); before.PutInt(300);
        before.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITCHALLENGEAWARDS, before);
        Assert.True(GameFixture.Frames(100, () => ChallengeManager.ChallengeRewards != null && ChallengeManager.ChallengeRewards.iChallengeRank == 12));
        Message award = new Message();
        // The second push replaces the first: rank 15, an empty currency list, and one item (id,
        // name, a byte, icon, count 3).
        award.PutShort(0); award.PutByte(0); award.PutInt(15);
        award.PutShort(0);
        award.PutShort(1); award.PutInt(7101); award.PutString("回春丹"); award.PutByte(2); award.PutString("icon_dan"); award.PutShort(3);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITCHALLENGEAWARDS, award);
        Assert.True(GameFixture.Frames(100, () => ChallengeManager.ChallengeRewards.iChallengeRank == 15 && ChallengeManager.ChallengeRewards.iFlag == 1));
        OpenRewards();
        Assert.True(GameFixture.Click("每日奖励"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("挑战奖励")));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("领取"));
        GameFixture.Server.Expect(MessageID.ChallengeGetAwardReq);
        Message got = new Message();
        got.PutShort(0);
        GameFixture.Server.Send(MessageID.ChallengeGetAwardRes, got);
        Assert.True(GameFixture.Frames(100, () => ChallengeManager.ChallengeRewards.iFlag == 0));
        // Gold is unchanged: the claim pays only the current reward's currencies, of which there
        // are none, not the replaced reward's 300.
        Assert.Equal(gold, PlayerManager.player.iGold);
    }

    [Fact]
    public void VisitsAreExchangedForTheRewardTheyReach()
    {
        // The server's visit data (14500): 3 visits this week, none exchanged; 2 visits give 100
        // gold, 5 visits 250 gold, and so on for 20 tiers.
        Message data = new Message();
        // The header fields are written in the order the client reads them; only the visit counts
        // and the tier list matter here.
        data.PutShort(0); data.PutInt(3); data.PutInt(0); data.PutInt(3); data.PutString("");
        data.PutShort(1); data.PutShort(1); data.PutInt(5);
        data.PutShort(20);
        foreach (int visits in new[] { 2, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95 })
        {
            // Each tier is its visit count, two shorts and one gold entry of 50 × visits: 2 gives
            // 100 and 5 gives 250.
            data.PutInt(visits); data.PutShort(1); data.PutShort(1); data.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); data.PutInt(visits * 50); data.PutShort(0);
        }
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITRQ, data);
        Assert.True(GameFixture.Frames(100, () => Control.signInManager.rewards != null && Control.signInManager.rewards.Length == 20));
        // With 3 visits, tier 0 (2 visits) is reached and tier 1 (5) is not.
        Assert.True(Control.signInManager.rewards[0].isSignInFlag);
        Assert.False(Control.signInManager.rewards[1].isSignInFlag);

        // This event opens the window that holds the "领取奖励" button.
        Control.fightGUI.GUIEvent((int)Control.EventType.EVENT_SHIFT_NPC);
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("领取奖励")));
        Assert.True(GameFixture.Click("领取奖励"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("兑换")));
        GameFixture.Server.Clear();
        // The first exchange button is tier 0's.
        Assert.True(ClickFirst("兑换"));
        // The exchange request carries the tier's visit count.
        Assert.Equal(2, GameFixture.Server.Expect(4502).GetInt());
        Message got = new Message();
        // Result and 2: the tier's 100 gold is credited and 2 visits are used, leaving 3 − 2 = 1.
        got.PutShort(0); got.PutInt(2);
        // Set before the reply, as in the other tests that look for a tip's text.
        Control.guiManager.isShowTipsInfoGUI = false;
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_RQFETCH, got);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("领取奖励成功!")));
        Assert.Equal(gold + 100, PlayerManager.player.iGold);
        // One visit left to exchange: neither reward is reached now.
        Assert.False(Control.signInManager.rewards[0].isSignInFlag);
        Assert.False(Control.signInManager.rewards[1].isSignInFlag);
    }

    /// <summary>The daily-login data the server pushes at login (14550): the 3rd of a 30-day month,
    /// nothing signed yet; rewards for 1 and 3 signed days; the seven-day rewards (金疮药): day
    /// 1's to claim, the later ones not yet.</summary>
    static Message DailyLogin()
    {
        Message m = new Message();
        // Among the bytes after the result are the month's 30 days and today, the 3rd; the two
        // strings are empty.
        m.PutShort(0); m.PutByte(6); m.PutByte(30); m.PutByte(1); m.PutByte(3);
        m.PutString(""); m.PutString("");
        m.PutShort(2);                                        // month rewards: 1 day signed 80 gold, 3 days 300
        m.PutByte(1); m.PutByte(1); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(80); m.PutShort(0);
        m.PutByte(3); m.PutByte(1); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(300); m.PutShort(0);
        // An empty list between the month rewards and the seven-day rewards.
        m.PutShort(0);
        m.PutShort(7);
        for (byte day = 1; day <= 7; day++)
        {
            // Day 1 gets flag 1 (claimable) and the others flag 2. Day n gives n 金疮药 with id 4000
            // + n, so day 3 is id 4003, count 3.
            m.PutByte(day); m.PutByte((byte)(day == 1 ? 1 : 2)); m.PutString("第" + day + "天");
            m.PutShort(1); m.PutInt(4000 + day); m.PutString("金疮药"); m.PutByte(2); m.PutString("icon_yao"); m.PutShort(day);
        }
        return m;
    }

    [Fact]
    public void TheSevenDayGiftOfTheDayReachedIsClaimed()
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITDAILYLG, DailyLogin());
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.aSevenDayRewards != null && DailyLoginManager.aSevenDayRewards.Length == 7));
        // Today is not signed yet: the daily login window opens by itself; it is closed first.
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("每日登录")));
        Control.guiManager.CloseAllGUI();
        // After the closing, the HUD button for the seven-day gift has to be drawn before it can
        // be clicked.
        Assert.True(GameFixture.Frames(10, () => HasTexture("sys1_zjm_tiangongcifu")));
        Assert.True(GameFixture.Click("sys1_zjm_tiangongcifu"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("领取")));
        GameFixture.Server.Clear();
        Assert.True(ClickFirst("领取"));
        // The claim carries the day, 1.
        Assert.Equal(1, GameFixture.Server.Expect(4554).GetByte());
        Message got = new Message();
        got.PutShort(0); got.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REWARDAWARD, got);
        // Only day 1 turns to flag 0; day 2 stays unreached.
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.aSevenDayRewards[0].iFlag == 0));
        Assert.Equal(2, DailyLoginManager.aSevenDayRewards[1].iFlag);
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("已领取")));
    }

    [Fact]
    public void SigningInTodayUnlocksTheMonthRewardForOneDaySigned()
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITDAILYLG, DailyLogin());
        // Today is not signed: the daily login page opens by itself.
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("每日登录") && GameFixture.Shows("签到")));
        // Nothing is signed yet, so even the 1-day reward starts at flag 2.
        Assert.Equal(2, DailyLoginManager.aMonthLoginRewards[0].iFlag);
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("签到"));
        GameFixture.Server.Expect(4551);
        Message signed = new Message();
        // Result, day 3 and a byte of 0. Day 3 is index 2 of aLoginDays. With one day signed, the
        // 1-day reward becomes claimable (1), while the 3-day one stays at 2.
        signed.PutShort(0); signed.PutByte(3); signed.PutByte(0);
        Control.guiManager.isShowTipsInfoGUI = false;
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETDILG, signed);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("签到成功！")));
        Assert.True(DailyLoginManager.aLoginDays[2].isSign);
        Assert.Equal(1, DailyLoginManager.aMonthLoginRewards[0].iFlag);
        Assert.Equal(2, DailyLoginManager.aMonthLoginRewards[1].iFlag);

        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("领取")));
        GameFixture.Server.Clear();
        Assert.True(ClickFirst("领取"));
        // The claim carries the reward's signed-day count, 1.
        Assert.Equal(1, GameFixture.Server.Expect(4552).GetByte());
        Message got = new Message();
        got.PutShort(0); got.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REQUESTAWARD, got);
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.aMonthLoginRewards[0].iFlag == 0));
        // The 1-day reward pays 80 gold.
        Assert.Equal(gold + 80, PlayerManager.player.iGold);
    }

    /// <summary>A lottery bag as the server writes it (4400's reply, and 4401's after the type).</summary>
    internal static void Bag(Message m, byte type, string name, int gold, int remain, bool icon = true)
    {
        // The 4400 reply puts the type first; the 4401 reply writes the type itself before the
        // bag, so it passes icon false.
        if (icon) m.PutByte(type);
        m.PutString("icon_bag"); m.PutString(name); m.PutString(name + "的锦囊"); m.PutInt(1); m.PutByte(2);
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(gold);
        m.PutShort(0);
        // After the gold entry and an empty list come 3600, the gold-ingot currency, 10 and the
        // seconds still to wait; 0 means the bag can be taken now.
        m.PutInt(3600); m.PutByte((byte)PlayerManager.EnumPlayerValue.JinYuanBao); m.PutInt(10); m.PutInt(remain);
    }

    [Fact]
    public void AReadyLotteryBagIsTakenForItsGoldAndCountsAgainstTheDay()
    {
        GameFixture.Server.Clear();
        // The bag event opens the window and asks with a byte of 0.
        Control.fightGUI.GUIEvent((int)Control.EventType.EVENT_BAG);
        Assert.Equal(0, GameFixture.Server.Expect(MessageInfo4.C2S_REQUEST_LOTTERIES).GetByte());
        Message bags = new Message();
        bags.PutShort(0); bags.PutShort(2);
        // 上策 waits 0 s and draws "采纳"; 中策 waits 1800 s, so "加速" is drawn too.
        Bag(bags, 1, "上策", 100, 0);
        Bag(bags, 2, "中策", 50, 1800);
        // The trailing bytes 5 and 3 give the drawn "3/5".
        bags.PutByte(5); bags.PutByte(3); bags.PutByte(0); bags.PutInt(0);
        GameFixture.Server.Send(MessageInfo4.S2C_RESPONSE_LOTTERIES, bags);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("今日剩余采纳次数：3/5")));
        Assert.True(GameFixture.Shows("加速"));

        GameFixture.Server.Clear();
        Assert.True(ClickFirst("采纳"));
        Message take = GameFixture.Server.Expect(4401);
        Assert.Equal(1, take.GetByte());
        // Both bytes of the take request are 1 for the first bag.
        Assert.Equal(1, take.GetByte());
        Message taken = new Message();
        taken.PutShort(0); taken.PutByte(1);
        // Result and type 1, then the bag again with a fresh 3600 s wait, then 5 and 2 for "2/5".
        // The bag's 100 gold is credited.
        Bag(taken, 1, "上策", 100, 3600, false);
        taken.PutByte(5); taken.PutByte(2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STARTLOTTERY, taken);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("今日剩余采纳次数：2/5")));
        Assert.Equal(gold + 100, PlayerManager.player.iGold);
        // A range, because the countdown may run a few frames after the reply.
        Assert.InRange(Control.lotteryManager.GetLottery(1).remain_time, 3590, 3600);
    }

    [Fact]
    public void AFestivalListedByTheServerIsShownAndItsJoinButtonLeadsToItsModule()
    {
        // The festival list (16200): 端午挑战, which leads to the hero challenge, and 中秋赏月.
        Message fests = new Message();
        // Result 0, the icon name, and 2 festivals. Each has an id, the event its join button
        // raises, a title, an image, a subtitle, a text of which the test expects "挑战英雄" to be
        // drawn, an item list and a currency list.
        fests.PutShort(0); fests.PutString("icon_festival"); fests.PutShort(2);
        fests.PutInt(1); fests.PutInt((int)Control.EventType.EVENT_CHALLENGE); fests.PutString("端午挑战"); fests.PutString("img_duanwu"); fests.PutString("端午节挑战");
        fests.PutString("挑战英雄|赢取粽子");
        fests.PutShort(1); fests.PutInt(5001); fests.PutShort(3); fests.PutString("icon_zongzi"); fests.PutShort(2); fests.PutString("粽子");
        fests.PutShort(1); fests.PutShort((short)PlayerManager.EnumPlayerValue.Huangjin); fests.PutInt(500);
        fests.PutInt(2); fests.PutInt((int)Control.EventType.EVENT_BAG); fests.PutString("中秋赏月"); fests.PutString("img_zhongqiu"); fests.PutString("中秋节");
        fests.PutString("");
        fests.PutShort(0); fests.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITJDACTIVITY, fests);
        // Both festivals and the icon name are stored.
        Assert.True(GameFixture.Frames(100, () => Control.festEventsManger.fests.Count == 2));
        Assert.Equal("icon_festival", Control.festEventsManger.icon_name);
        try
        {
            // (The icon has no picture here; its HUD button raises this event.)
            Control.fightGUI.GUIEvent((int)Control.EventType.EVENT_FESTIVAL_ACTIVITY);
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("节日活动")));
            Assert.True(GameFixture.Shows("端午挑战"));
            Assert.True(GameFixture.Shows("中秋赏月"));
            Assert.True(GameFixture.Shows("挑战英雄"));
            GameFixture.Server.Clear();
            // The first festival's event is EVENT_CHALLENGE, so joining it asks for the challenge
            // data, which is answered with the dungeon tests' data.
            Assert.True(GameFixture.Click("参与活动"));
            GameFixture.Server.Expect(MessageID.ChallengeDataReq);
            GameFixture.Server.Send(MessageID.ChallengeDataRes, DungeonTests.ChallengeData());
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("英雄挑战台") && GameFixture.Shows("张飞")));
        }
        finally
        {
            // In finally, so the festival list never outlives the test, even when an assert fails.
            Control.festEventsManger.Reset();
        }
    }

    /// <summary>The first-recharge activity (4900's reply for type 1): one gift pack (11) with one
    /// set (1) of 1000 gold and a 坐骑, claimable the given number of times.</summary>
    static Message FirstPayActivity(int times)
    {
        Message m = new Message();
        m.PutShort(0);
        // Activity 101, with type byte 1, a description and a date range.
        m.PutInt(101); m.PutString("首充礼包"); m.PutByte(1); m.PutString("首次充值即可领取"); m.PutString("2024-01-01"); m.PutString("2030-01-01");
        m.PutShort(1);
        // Gift pack 11; times is how often it may be claimed, and a string of "6" follows.
        m.PutInt(11); m.PutString("首充"); m.PutString("pic_shouchong"); m.PutString("首充礼包"); m.PutString("2024-01-01"); m.PutString("2030-01-01"); m.PutInt(times); m.PutString("6");
        m.PutShort(1);
        // Set 1 of pack 11: one item (白马) and one gold entry of 1000, then an int of 0 and two
        // empty strings.
        m.PutInt(11); m.PutInt(1);
        m.PutShort(1); m.PutInt(6001); m.PutShort(1); m.PutString("icon_zuoqi"); m.PutByte(4); m.PutString("白马");
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(1000);
        m.PutInt(0); m.PutString(""); m.PutString("");
        return m;
    }

    /// <summary>The pay activities the server announces (14902): the first recharge.</summary>
    static void AnnounceFirstPay()
    {
        Message notify = new Message();
        // One pay activity of type 1 named 首充礼包, followed by its counts; once it is stored, the
        // HUD button list is no longer empty.
        notify.PutShort(0); notify.PutShort(1); notify.PutByte(1); notify.PutString("首充礼包"); notify.PutByte(1);
        notify.PutShort(1); notify.PutShort(1); notify.PutShort(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBAWARDSYN, notify);
        Assert.True(GameFixture.Frames(100, () => Control.rechargeAwardsManager.actBtnList.Count > 0));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void TheFirstRechargeGiftIsClaimedOnlyAfterTheServerCountsARecharge(int times)
    {
        AnnounceFirstPay();
        try
        {
            Assert.True(GameFixture.Frames(10, () => HasTexture("sys1_zjm_czjl")));
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("sys1_zjm_czjl"));
            // Opening the window asks with the activity type, 1.
            Assert.Equal(1, GameFixture.Server.Expect(4900).GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITYBAWARD, FirstPayActivity(times));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("精彩活动") && GameFixture.Shows("白马")));
            GameFixture.Server.Clear();
            if (times == 0)
            {
                // Nothing paid: the gift's button is grey and asks nothing.
                Assert.True(GameFixture.Click("领取"));
                GameFixture.Frames(10, () => false);
                Assert.False(GameFixture.Server.Sent(4901));
                Assert.Equal(gold, PlayerManager.player.iGold);
                return;
            }
            // With one claim left, the button caption carries the count.
            Assert.True(GameFixture.Click("领取(1)"));
            Message claim = GameFixture.Server.Expect(4901);
            Assert.Equal(101, claim.GetInt());
            Assert.Equal(11, claim.GetInt());
            // The claim carries the activity, pack and set ids written by FirstPayActivity: 101,
            // 11, 1.
            Assert.Equal(1, claim.GetInt());
            Message got = new Message();
            got.PutShort(0); got.PutInt(101); got.PutInt(11); got.PutInt(1);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETYBAWARD, got);
            Assert.True(GameFixture.Frames(100, () => PlayerManager.player.iGold == gold + 1000));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("领取")));
            // The button's claim count drops from 1 to 0 and the plain "领取" is drawn again.
            Assert.Equal(0, Control.rechargeAwardsManager.actBtnDic[1].times);
        }
        finally
        {
            // Removes the announced activity buttons even when an assert fails.
            Control.rechargeAwardsManager.ResetActBtns();
        }
    }

    [Fact]
    public void AFirstRechargeActivityWithoutGiftPacksStillOpensItsWindow()
    {
        AnnounceFirstPay();
        try
        {
            Assert.True(GameFixture.Frames(10, () => HasTexture("sys1_zjm_czjl")));
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("sys1_zjm_czjl"));
            Assert.Equal(1, GameFixture.Server.Expect(4900).GetByte());
            Message m = new Message();
            m.PutShort(0);
            m.PutInt(101); m.PutString("首充礼包"); m.PutByte(1); m.PutString("首次充值即可领取"); m.PutString("2024-01-01"); m.PutString("2030-01-01");
            m.PutShort(0);               // no gift packs
            m.PutShort(0);               // no sets
            m.PutInt(0); m.PutString(""); m.PutString("");
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITYBAWARD, m);
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("精彩活动")));
        }
        finally
        {
            Control.rechargeAwardsManager.ResetActBtns();
        }
    }

    [Fact]
    public void VipPrivilegesShowTheLevelsRowsAndPageToTheNextLevel()
    {
        AnnounceFirstPay();
        try
        {
            Assert.True(GameFixture.Frames(10, () => HasTexture("sys1_zjm_czjl")));
            Assert.True(GameFixture.Click("sys1_zjm_czjl"));
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITYBAWARD, FirstPayActivity(0));
            // The tab caption begins with a full-width space, so it is matched and clicked with
            // it.
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("　VIP特权")));
            VIPManager.isNeedUpdateVipReward = true;
            VIPManager.isNeedUpdateVipPermission = true;
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("　VIP特权"));
            GameFixture.Server.Expect(1801);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_VIPDATA, VipRewards());
            Message permissions = new Message();
            // VIP level 1, then ints of 50 and 100 and an empty list.
            permissions.PutShort(0); permissions.PutByte(1); permissions.PutInt(50); permissions.PutInt(100); permissions.PutShort(0);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITVIP, permissions);
            // A role of VIP 1 sees his level's privileges from ti_vip, then level 2's.
            Assert.True(GameFixture.Frames(100, () => MessageHandler.isHaveReq() == 0 && GameFixture.Shows("每日领取VIP1礼包")));
            Assert.True(GameFixture.Shows("温馨提示：累计充值10金元宝可升级为VIP1"));
            Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
            // The paging button moves the privilege page from level 1 to level 2.
            Assert.True(GameFixture.Click("sys1_youfanye_up"));
            Assert.True(GameFixture.ShowsSoon("每日领取VIP2礼包"));
        }
        finally
        {
            // Puts back the level the permissions reply set, so later tests start at VIP 0.
            VIPManager.iPlayerVIPLevel = 0;
            Control.rechargeAwardsManager.ResetActBtns();
        }
    }

    /// <summary>A dig result the server sends (12702): the role's own dig of that type, which found 宝石.</summary>
    static Message Dug(byte type)
    {
        Message m = new Message();
        // Result, role id and name, the dig type, and one found item (宝石, with a byte).
        m.PutShort(0); m.PutInt(1001); m.PutString("无名侠客"); m.PutByte(type); m.PutShort(1); m.PutInt(7001); m.PutString("宝石"); m.PutByte(3);
        return m;
    }

    [Fact]
    public void TheTreasureDigIsFreeWhileFreeDigsLastAndThenCostsIngots()
    {
        Message notify = new Message();
        // Pay activity type 9 named 夺宝奇兵, with an empty list after it; its HUD button opens the
        // dig window.
        notify.PutShort(0); notify.PutShort(1); notify.PutByte(9); notify.PutString("夺宝奇兵"); notify.PutByte(1);
        notify.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBAWARDSYN, notify);
        Assert.True(GameFixture.Frames(100, () => Control.rechargeAwardsManager.actBtnList.Count > 0));
        try
        {
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("sys1_zjm_czjl"));
            // The dig window's init request carries 0.
            Assert.Equal(0, GameFixture.Server.Expect(MessageInfo2.C2S_DIGTREASURE_INIT).GetByte());
            // The round: 1 free dig and 5 digs in all, 10 gold ingots a dig; a pool of two prizes.
            Message state = new Message();
            // Result, a byte, 1 free dig, 5 in all, 10 per dig, then a short of 90, the round id 3
            // that dig requests send back, and 3600.
            state.PutShort(0); state.PutByte(0); state.PutShort(1); state.PutShort(5); state.PutShort(10); state.PutShort(90); state.PutInt(3); state.PutInt(3600);
            state.PutShort(0); state.PutShort(0);
            state.PutShort(2);
            state.PutInt(7001); state.PutString("宝石"); state.PutString("icon_baoshi"); state.PutByte(3); state.PutByte(0);
            state.PutInt(7002); state.PutString("神兵"); state.PutString("icon_shenbing"); state.PutByte(5); state.PutByte(1);
            GameFixture.Server.Send(MessageInfo2.S2C_DIGTREASURE_INIT, state);
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("免费挖宝")), GUIRecord.Print());

            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("免费挖宝"));
            Message free = GameFixture.Server.Expect(MessageInfo2.C2S_DIGTREASURE_DIG);
            // A free dig sends the round id and 0.
            Assert.Equal(3, free.GetInt());
            Assert.Equal(0, free.GetByte());
            GameFixture.Server.Send(MessageInfo2.S2C_DIGTREASURE_DIG, Dug(0));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("挖宝一次")));
            // The free dig costs no ingots.
            Assert.Equal(ingot, PlayerManager.player.iIngot);

            // 50 ingots are enough for a paid dig; after it, 50 − 10 leaves 40.
            PlayerManager.player.iIngot = 50;
            Assert.True(GameFixture.Click("挖宝一次"));
            // A paid dig asks for confirmation before sending.
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("确定")));
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("确定"));
            Message paid = GameFixture.Server.Expect(MessageInfo2.C2S_DIGTREASURE_DIG);
            Assert.Equal(3, paid.GetInt());
            // The paid dig sends 1.
            Assert.Equal(1, paid.GetByte());
            GameFixture.Server.Send(MessageInfo2.S2C_DIGTREASURE_DIG, Dug(1));
            Assert.True(GameFixture.Frames(100, () => PlayerManager.player.iIngot == 40));
        }
        finally
        {
            Control.rechargeAwardsManager.ResetActBtns();
        }
    }

    [Fact]
    public void AnActivityCodeOfTenLettersIsSentInLowerCaseAndAShortOneRefused()
    {
        OpenRewards();
        Assert.True(GameFixture.Click("活动奖励"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("点击输入CD-KEY兑换码")));

        Assert.True(GameFixture.Click("点击输入CD-KEY兑换码"));
        // Five characters are refused with a tip and nothing is sent.
        GUIRecord.Type("ABC12");
        Host.Frame();
        GameFixture.Server.Clear();
        Control.guiManager.isShowTipsInfoGUI = false;
        Assert.True(GameFixture.Click("兑换"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("请输入正确的CD-KEY")));
        Assert.False(GameFixture.Server.Sent(4107));

        // The field keeps "ABC12", so it then holds 12 characters. The request shows that only the
        // first ten are sent, in lower case: "abc12de678".
        GUIRecord.Type("DE67890");
        Host.Frame();
        Assert.True(GameFixture.Click("兑换"));
        Assert.Equal("abc12de678", GameFixture.Server.Expect(4107).GetString());
        Message got = new Message();
        // Result and one reward entry; the test only waits for the request to be answered.
        got.PutShort(0); got.PutShort(1); got.PutString("礼包"); got.PutByte(3); got.PutByte(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SENDCDKEY, got);
        Assert.True(GameFixture.Frames(100, () => MessageHandler.isHaveReq() == 0));
    }

    [Fact]
    public void AFriendsInvitationCodeEnteredOnceGivesItsReward()
    {
        // The invitation data (16100): a code may still be entered; the role's own code X7K2Q; the
        // reward for entering a friend's code (2) gives 100 gold.
        Message invite = new Message();
        // Byte 1 lets a code still be entered. The role's own code comes after a string, then an
        // int of 0 and two rewards.
        invite.PutShort(0); invite.PutByte(1); invite.PutString("2024-06-01"); invite.PutString("X7K2Q"); invite.PutInt(0);
        invite.PutShort(2);
        // Each reward has an id, a title, a byte, two ints, an empty list and one gold entry;
        // reward 2 pays 100.
        invite.PutInt(1); invite.PutString("邀请5位好友"); invite.PutByte(2); invite.PutInt(0); invite.PutInt(5); invite.PutShort(0);
        invite.PutShort(1); invite.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); invite.PutInt(500);
        invite.PutInt(2); invite.PutString("输入邀请码"); invite.PutByte(2); invite.PutInt(0); invite.PutInt(0); invite.PutShort(0);
        invite.PutShort(1); invite.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); invite.PutInt(100);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INVITEODDS, invite);
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.strMyInviteCode == "X7K2Q"));

        OpenRewards();
        Assert.True(GameFixture.Click("邀请奖励"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("输入邀请码")));
        // The role's own code is drawn in the line that starts "我的邀请码：".
        Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.StartsWith("我的邀请码：") && e.Text.Contains("X7K2Q"));
        Assert.True(ClickFirst("输入邀请码"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("确定")));
        GUIRecord.Entry field = null;
        // The last field recorded is the dialog's input.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "field") field = e;
        // Clicking just inside its corner focuses it.
        GUIRecord.Click(field.Rect.x + 2, field.Rect.y + 2);
        Host.Frame();
        // Twelve backspaces clear any text already in the field before typing.
        for (int k = 0; k < 12; k++) GUIRecord.Key("Backspace");
        Host.Frame();
        GUIRecord.Type("FRIEND88");
        Host.Frame();
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("确定"));
        // Unlike the CD-key, the code is sent as typed, in upper case.
        Assert.Equal("FRIEND88", GameFixture.Server.Expect(6102).GetString());
        Message used = new Message();
        // Result and reward id 2, whose 100 gold is credited.
        used.PutShort(0); used.PutInt(2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INPUTCODE, used);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("恭喜！\n\n邀请码使用成功，奖励已放入背包中！")), GUIRecord.Print());
        Assert.Equal(gold + 100, PlayerManager.player.iGold);
    }

    [Fact]
    public void TheDailyTrialPathIsChosenOnceAndWorshipGivesGold()
    {
        GameFixture.Server.Clear();
        // This event opens the trial window, which asks for its data with 3700.
        Control.fightGUI.GUIEvent((int)Control.EventType.EVENT_DAILY_LOGIN);
        GameFixture.Server.Expect(3700);
        Message trials = new Message();
        trials.PutShort(0); trials.PutByte(0); trials.PutByte(0); trials.PutShort(1); trials.PutByte(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITTRIALDATA, trials);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("我欲成仙") && GameFixture.Shows("膜拜大神")));

        GameFixture.Server.Clear();
        Assert.True(ClickFirst("我欲成仙"));
        // Choosing the first path sends 1.
        Assert.Equal(1, GameFixture.Server.Expect(3701).GetByte());
        Message chosen = new Message();
        // Result and path 1, then a byte, an empty string and one found item (仙丹, count 2).
        // iCurTrials becomes 1.
        chosen.PutShort(0); chosen.PutByte(1); chosen.PutByte(0); chosen.PutString("");
        chosen.PutShort(1); chosen.PutInt(8001); chosen.PutString("仙丹"); chosen.PutByte(3); chosen.PutShort(2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STARTPLAY, chosen);
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.iCurTrials == 1));
        // Once a path is chosen, only its button is drawn; the other path's button is gone.
        Assert.True(GameFixture.Frames(10, () => GUIRecord.Entries.Count > 0 && Find("button", "我欲成仙") != null && Find("button", "我誓成魔") == null));
        Control.guiManager.CloseGUI(4);                        // the window that shows what was found

        GameFixture.Server.Clear();
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("膜拜大神")));
        Assert.True(ClickFirst("膜拜大神"));
        // The worship request's byte is only checked to lie between 1 and 9, so any value in that
        // range passes.
        Assert.InRange(GameFixture.Server.Expect(3702).GetByte(), 1, 9);
        Message worshipped = new Message();
        // Result, 1 and 300: the worship is marked done and 300 gold is credited.
        worshipped.PutShort(0); worshipped.PutByte(1); worshipped.PutInt(300);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_WORSHIP, worshipped);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("已膜拜")));
        Assert.Equal(gold + 300, PlayerManager.player.iGold);
    }

    /// <summary>
    /// Returns the first recorded entry of that kind whose text matches exactly, or null when none
    /// was drawn.
    /// </summary>
    static GUIRecord.Entry Find(string kind, string text)
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == kind && e.Text == text) return e;
        return null;
    }
}
