/*
 * Each test plays the fake server against the running client. It pushes data with
 * GameFixture.Server.Send, clicks controls found by their text or texture name, and checks with
 * Server.Expect that the right request goes out, reading back its fields in the order they were
 * written. GameFixture.Frames runs frames and, as the asserts use it, reports whether its
 * predicate came true within the count. Beyond clicks, tests check that texts and prizes are
 * centred inside their screen, window or cell, and that GameFixture.Unreachable finds nothing
 * within the given area. Managers and player values are static and shared across the "game"
 * collection, so tests put back what they change in finally blocks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The activity, reward and instance windows on their shipped layouts: each opened as a user opens
/// it, its job clicked through on the screen, and no control of the window out of a click's reach.
/// </summary>
[Collection("game")]
public class ActivityLayoutTests : IDisposable
{
    /// <summary>
    /// Every test starts the same way: all windows and the tips window closed, the client in the
    /// city, five frames run, and then the fake server cleared.
    /// </summary>
    public ActivityLayoutTests()
    {
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        DungeonTests.EnterCity();
        // A predicate that is never true makes Frames run every one of its frames; the file uses
        // this idiom wherever it only needs to wait.
        GameFixture.Frames(5, () => false);
        GameFixture.Server.Clear();
    }

    /// <summary>
    /// Closes what the test left open, and returns the client with DungeonTests.BackToGuide only
    /// when the test ended in a scene other than serverSceneID 1.
    /// </summary>
    public void Dispose()
    {
        Control.guiManager.CloseAllGUI();
        if (SceneManager.serverSceneID != 1) DungeonTests.BackToGuide();
        GameFixture.Frames(3, () => false);
    }

    /// <summary>
    /// The 800×480 area that the Screen.Contains checks and Unreachable(Screen) measure against; a
    /// control outside it counts as out of a click's reach.
    /// </summary>
    static readonly Rect Screen = new Rect(0, 0, 800, 480);

    [Fact]
    public void TheSecondHeroChallengeDefenderIsChallenged()
    {
        Assert.True(GameFixture.Click("UI3/sys1_zjm_huodong"));
        Assert.True(GameFixture.ShowsSoon("进入"));
        Assert.True(GameFixture.Click("进入"));
        // Expect comes before Send, so the reply answers a request the window really made after 进入
        // was clicked.
        GameFixture.Server.Expect(MessageID.ChallengeDataReq);
        GameFixture.Server.Send(MessageID.ChallengeDataRes, DungeonTests.ChallengeData());
        Assert.True(GameFixture.ShowsSoon("关羽"));
        Assert.Empty(GameFixture.Unreachable(Screen));
        DungeonTests.ClickButtonAfter("关羽");
        // The button after 关羽 starts the challenge; its request must carry 2002 as its first int.
        Assert.Equal(2002, GameFixture.Server.Expect(MessageID.ChallengeStartReq).GetInt());
        Message started = new Message();
        started.PutShort(0);
        GameFixture.Server.Send(MessageID.ChallengeStartRes, started);
        // A start status of 0 makes the client set FightReadyGUI as the GUI to open in the next
        // scene; up to 100 frames are allowed for that.
        Assert.True(GameFixture.Frames(100, () => SceneManager.NextSceneAutoOpenGUI is FightReadyGUI));
        // These statics outlive the test, so they are reset here; left set, they would carry into
        // later tests that change scene.
        SceneManager.NextSceneAutoOpenGUI = null;
        SceneManager.NextSceneAutoGUIBigTypeLimit = 0;
    }

    [Fact]
    public void TheFestivalsSecondTabAndFirstPrizeAnswerTheirClicksAndItsCloseButtonClosesIt()
    {
        // The festival list (16200): the HUD icon, 端午节 with its prize 回春丹 (7101), and 七夕节.
        Message fests = new Message();
        fests.PutShort(0); fests.PutString("icon_jieri"); fests.PutShort(2);
        fests.PutInt(1); fests.PutInt(6); fests.PutString("端午节"); fests.PutString(""); fests.PutString("端午佳节"); fests.PutString("赛龙舟");
        fests.PutShort(1); fests.PutInt(7101); fests.PutShort(3); fests.PutString("icon_dan"); fests.PutShort(2); fests.PutString("回春丹");
        fests.PutShort(0);
        fests.PutInt(2); fests.PutInt(26); fests.PutString("七夕节"); fests.PutString(""); fests.PutString("七夕情缘"); fests.PutString("采纳锦囊双倍奖励");
        // 七夕节 ends with both of its lists empty, where 端午节's first list holds 回春丹.
        fests.PutShort(0); fests.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITJDACTIVITY, fests);
        // The list is handled over several frames; the try starts only once both festivals have
        // arrived, and its finally resets the manager so they do not carry into later tests.
        Assert.True(GameFixture.Frames(100, () => Control.festEventsManger.fests.Count == 2));
        try
        {
            // A few frames let the HUD show the new festival icon before it is clicked by position
            // rather than by name.
            GameFixture.Frames(5, () => false);
            GUIRecord.Click(686, 113);                  // the HUD's festival icon
            Assert.True(GameFixture.ShowsSoon("节日活动"));
            Assert.Empty(GameFixture.Unreachable(Screen));
            // Clicking 七夕节 and then 端午节 checks that the tabs switch both ways, each showing its
            // own text before the next click.
            Assert.True(GameFixture.Click("七夕节"));
            Assert.True(GameFixture.ShowsSoon("采纳锦囊双倍奖励"));
            Assert.True(GameFixture.Click("端午节"));
            Assert.True(GameFixture.ShowsSoon("赛龙舟"));
            DungeonTests.ClickButtonAfter("赛龙舟");    // the first prize's cell
            // The details request goes out under the reply's ID less 10000; after a long it must
            // carry 7101, the prize id sent in the festival list.
            Message ask = GameFixture.Server.Expect((short)(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS - 10000));
            ask.GetLong();
            Assert.Equal(7101, ask.GetInt());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSEELECTEDPROPS, m => { m.PutShort(0); GeneralTests.Item(m, -1, "回春丹", bigType: 2, propsId: 7101); });
            Assert.True(GameFixture.ShowsSoon("回春丹（1级）"));
            DungeonTests.ClickButtonBefore("回春丹（1级）"); // the details' close button
            // The details window must be gone within 10 frames before the festival window's own
            // close button is tried.
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(GUIDef.GUI_PropsInfoGUI) == null));
            Assert.True(GameFixture.Click("UI3/sys1_guanbi_up"));
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(2051) == null));
        }
        finally
        {
            // Runs whether or not an assert failed, so the festival list never outlives this test.
            Control.festEventsManger.Reset();
        }
    }

    /// <summary>The daily-login data the server pushes (14550) for a 30-day month beginning on a
    /// Saturday, today the given day, the days signed listed; one month reward for 3 days signed;
    /// the seven-day gifts, day 1 taken, the days up to sevenDay to claim, the later ones not yet.</summary>
    static Message DailyLogin(byte today, string signed, int sevenDay)
    {
        Message m = new Message();
        m.PutShort(0); m.PutByte(6); m.PutByte(30); m.PutByte(6); m.PutByte(today);
        m.PutString(signed); m.PutString("");
        m.PutShort(1);
        m.PutByte(3); m.PutByte(2); m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(300); m.PutShort(0);
        m.PutShort(0);
        m.PutShort(7);
        for (byte day = 1; day <= 7; day++)
        {
            // Day 1 gets flag 0, days up to sevenDay flag 1 and the rest 2: with sevenDay 2, days
            // 1 to 7 read 0, 1, 2, 2, 2, 2, 2.
            m.PutByte(day); m.PutByte((byte)(day == 1 ? 0 : day <= sevenDay ? 1 : 2)); m.PutString("第" + day + "天");
            // Each day's gift is one item with id 4000 + day, so day 2's is 4002.
            m.PutShort(1); m.PutInt(4000 + day); m.PutString("金疮药"); m.PutByte(2); m.PutString("icon_yao"); m.PutShort(day);
        }
        return m;
    }

    [Fact]
    public void TheSecondDaysGiftIsClaimedAndAllSevenDaysAreShown()
    {
        // Today is day 2, days 1 and 2 are signed, and only day 2's gift has flag 1.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITDAILYLG, DailyLogin(2, "1,2", 2));
        // aSevenDayRewards is zero-based, so index 1 is day 2, whose flag 1 the builder set.
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.aSevenDayRewards != null && DailyLoginManager.aSevenDayRewards[1].iFlag == 1));
        // The click waits up to 10 frames for the HUD icon's texture to be recorded.
        Assert.True(GameFixture.Frames(10, () => GUIRecord.Entries.Any(e => e.TextureName == "UI3/sys1_zjm_tiangongcifu")));
        Assert.True(GameFixture.Click("UI3/sys1_zjm_tiangongcifu"));
        Assert.True(GameFixture.ShowsSoon("天界赐福"));
        for (int day = 1; day <= 7; day++)
            Assert.True(Screen.Contains(GUIRecord.Entries.FirstOrDefault(e => e.TextureName == "UI3/sys1_tjcf_" + day).Rect.center), "day " + day);
        Assert.Empty(GameFixture.Unreachable(Screen));
        DungeonTests.ClickButtonAfter("第2天");
        // The claim request's first byte is the day clicked, 2.
        Assert.Equal(2, GameFixture.Server.Expect(4554).GetByte());
        Message got = new Message();
        got.PutShort(0); got.PutByte(2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REWARDAWARD, got);
        // The reply for day 2 turns its flag from 1 to 0, the value day 1 already had as taken.
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.aSevenDayRewards[1].iFlag == 0));
    }

    [Fact]
    public void TheLastDaysOfTheMonthAreSignedAndTheirRewardClaimed()
    {
        // Today is day 30, the month's last, with 28 and 29 signed; signing day 30 makes three
        // signed days, the count the one month reward is set for.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITDAILYLG, DailyLogin(30, "28,29", 1));
        // No click opens this window; the pushed data alone brings it up with its 签到 button.
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("每日登录") && GameFixture.Shows("签到")));
        foreach (string day in new[] { "28", "29", "30" })
            Assert.True(GUIRecord.Entries.FirstOrDefault(e => e.Text == day).Rect.height >= 20, "day " + day);
        Assert.Empty(GameFixture.Unreachable(Screen));
        Assert.True(GameFixture.Click("签到"));
        GameFixture.Server.Expect(4551);
        Message signed = new Message();
        signed.PutShort(0); signed.PutByte(30); signed.PutByte(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETDILG, signed);
        // After day 30 is signed the month reward's flag goes to 1, and its 领取 button is awaited
        // next.
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.aMonthLoginRewards[0].iFlag == 1));
        Assert.True(GameFixture.ShowsSoon("领取"));
        Assert.True(GameFixture.Click("领取"));
        // The request names the reward by the day count DailyLogin gave it, 3.
        Assert.Equal(3, GameFixture.Server.Expect(4552).GetByte());
        Message got = new Message();
        got.PutShort(0); got.PutByte(3);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REQUESTAWARD, got);
        // The reply for reward 3 turns its flag from 1 to 0.
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.aMonthLoginRewards[0].iFlag == 0));
    }

    [Fact]
    public void AnArenaIsChallengedFromTheArenaListAndABattleLogIsRead()
    {
        // 5 is the ingot count that the confirm prompt below names.
        PlayerManager.player.iIngot = 5;
        try
        {
            Assert.True(GameFixture.Click("UI3/sys1_zjm_huodong"));
            Assert.True(GameFixture.ShowsSoon("进入"));
            // ActivityGUI_50 picks the arena's entry in the list before 进入 is clicked.
            Assert.True(GameFixture.Click("ActivityGUI_50"));
            Assert.True(GameFixture.Click("进入"));
            GameFixture.Server.Expect(2037);
            ArenaTests.SendArenaInfo(5);
            Message log = new Message();
            log.PutShort(0);
            log.PutInt(2002); log.PutString("等待乙"); log.PutInt(2003); log.PutString("榜首丙");
            log.PutByte(1); log.PutInt(100); log.PutInt(10); log.PutByte(0);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARENA_BATTLELOG, log);
            Assert.True(GameFixture.ShowsSoon("击败了"));
            // The first entry of kind window is the arena window; every name in the log must be
            // centred inside it, and Unreachable is bounded by it rather than the whole screen.
            Rect window = GUIRecord.Entries.FirstOrDefault(e => e.Kind == "window").Rect;
            foreach (string text in new[] { "擂主甲", "等待乙", "击败了", "榜首丙" })
                Assert.True(window.Contains(GUIRecord.Entries.FirstOrDefault(e => e.Text == text).Rect.center), text);
            Assert.Empty(GameFixture.Unreachable(window));
            Assert.True(GameFixture.Click("抢擂"));
            Assert.True(GameFixture.ShowsSoon("是否消耗<color=yellow>金元宝X5</color>进行插队?"));
            Assert.True(GameFixture.Click("确定"));
            // After 确定 the queue-jump request must go out with 1 as its first byte.
            Assert.Equal(1, GameFixture.Server.Expect(2039).GetByte());
        }
        finally
        {
            // Arena data, its running flag and the battle log are statics, so all three are reset
            // even when an assert fails.
            Control.arenacontestManager.FreeData();
            ArenacontestManager.isOnGoing = false;
            ArenacontestGUI.ClearBattleLog();
        }
    }

    [Fact]
    public void FishingStartsWithTheBaitChosenInTheBaitWindow()
    {
        Control.homelandManager.FreeRoleSelfData();
        HomelandTests.EnterHomeland(1001);
        try
        {
            // Puts 4 of bait 731 into a bag slot before the fishing window opens, so the bait list
            // below has one of its two baits in the bag.
            BagTests.PushSlot(1, 1, 9101, 731, "鲜虾饵", 4);
            Assert.True(GameFixture.Frames(30, () => GUIRecord.Entries.Any(e => e.TextureName == "UI3/sys1_zjm_diaoyu")));
            Assert.True(GameFixture.Click("UI3/sys1_zjm_diaoyu"));
            GameFixture.Server.Expect(MessageID.GetAllBaitCmd);
            Message baits = new Message();
            baits.PutShort(0); baits.PutShort(2);
            baits.PutInt(730); baits.PutString("蚯蚓"); baits.PutString("icon_qiuyin"); baits.PutByte(1);
            baits.PutInt(731); baits.PutString("鲜虾饵"); baits.PutString("icon_xianxia"); baits.PutByte(2);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITFEED, baits);
            Assert.True(GameFixture.ShowsSoon("鲜虾饵"));
            // A press outside the window's panel closes it: the slot and 开始 lie in it.
            DungeonTests.ClickButtonAfter("鲜虾饵");
            // Choosing the bait changes 开始 to the sys1_button_lv_up texture; the test waits for
            // that before clicking.
            Assert.True(GameFixture.Frames(10, () => GUIRecord.Entries.Any(e => e.Text == "开始" && e.TextureName == "UI3/sys1_button_lv_up")));
            Assert.True(GameFixture.Click("开始"));
            Message fish = GameFixture.Server.Expect(MessageID.BeginFishCmd);
            // Three ints come before the bait id; the fourth must be 731, the bait chosen.
            fish.GetInt(); fish.GetInt(); fish.GetInt();
            Assert.Equal(731, fish.GetInt());
            Message empty = new Message();
            empty.PutShort(-4);
            Control.guiManager.isShowTipsInfoGUI = false;
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEGINFISH, empty);
            // The reply's status -4, with no body after it, must bring up the tip text awaited
            // here.
            Assert.True(GameFixture.ShowsSoon("当前鱼塘没有养殖鱼苗"));
        }
        finally
        {
            // Puts back the bag slot, the windows and the player's spot by the rod, so later tests
            // do not start beside a fishing pond with bait in the bag.
            BagTests.PushSlot(1, 1, -1);
            Control.guiManager.CloseAllGUI();
            HomelandTests.StepAwayFromTheRod();
        }
    }

    [Fact]
    public void ASweepRoundsAwardIsShownInTheFinishedRounds()
    {
        // Stamina and gold are saved to be put back in the finally; stamina is set to 20, above
        // the 5 the stage's label shows.
        int tili = PlayerManager.player.iTiLi, gold = PlayerManager.player.iGold;
        PlayerManager.player.iTiLi = 20;
        FubenMapGUI.ClearFubenInfo();
        try
        {
            Assert.True(GameFixture.Click("UI3/sys1_zjm_zhuxianfuben"));
            GameFixture.Server.Expect(MessageType.C_2_S_FUBEN);
            GameFixture.Server.Send(MessageType.S_2_C_FUBEN, OnHookTests.FubenInfo());
            Assert.True(GameFixture.ShowsSoon("第一章"));
            Assert.True(GameFixture.Click("sys1_fuben_guanka01_up"));
            Assert.True(GameFixture.ShowsSoon("黄巾之乱(5体力)"));
            DungeonTests.ClickButtonBefore("黄巾之乱(5体力)");
            Assert.True(GameFixture.Click("扫荡"));
            Assert.Equal(101, GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_INIT).GetInt());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITONHOOK, OnHookTests.Terms());
            Assert.True(GameFixture.ShowsSoon("扫荡选择"));
            // The second 扫荡 is the one inside the 扫荡选择 window; both this start request and the
            // terms request carry 101.
            Assert.True(GameFixture.Click("扫荡"));
            Assert.Equal(101, GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_START).GetInt());
            Message ok = new Message();
            ok.PutShort(0);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_STARTONHOOK, ok);
            // No click is needed here: once the start is accepted, the client requests the award
            // on its own, with 0 as its first byte.
            Assert.Equal(0, GameFixture.Server.Expect(MessageType.C_2_S_ONHOOK_AWD, 200).GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_FETCHONHOOK, OnHookTests.Award(1, 0, 1));
            Assert.True(GameFixture.ShowsSoon("完成第1轮扫荡"));
            // The last box recorded holds the finished rounds; both the round's line and its 120
            // gold must be centred in it.
            Rect rounds = GUIRecord.Entries.Last(e => e.Kind == "box").Rect;
            Assert.True(rounds.Contains(GUIRecord.Entries.FirstOrDefault(e => e.Text == "完成第1轮扫荡").Rect.center));
            Assert.True(rounds.Contains(GUIRecord.Entries.FirstOrDefault(e => e.Text == "黄金 X120  ").Rect.center));
        }
        finally
        {
            PlayerManager.player.iTiLi = tili;
            PlayerManager.player.iGold = gold;
        }
    }

    [Fact]
    public void TheLimitTowersFloorsAreShownWithTheirNames()
    {
        ChooseLimitTowerGUI.FreeData();
        Assert.True(GameFixture.Click("UI3/sys1_zjm_huodong"));
        Assert.True(GameFixture.ShowsSoon("进入"));
        Assert.True(GameFixture.Click("ActivityGUI_61"));
        // the fourth row's 进入 lies below the grid until the grid is dragged up
        GUIRecord.Press(260, 400);
        GameFixture.Frames(3, () => false);
        // Releasing 200 above the press drags the grid up by that much, with frames between so the
        // press is seen before the release.
        GUIRecord.Release(260, 200);
        GameFixture.Frames(10, () => false);
        Assert.True(GameFixture.Click("进入"));
        GameFixture.Server.Expect(MessageType.C_2_S_LIMITTOWER_INFO);
        GameFixture.Server.Send(MessageType.S_2_C_LIMITTOWER_INFO, DungeonTests.LimitTowerInfo());
        Assert.True(GameFixture.ShowsSoon("极限二层"));
        foreach (string floor in new[] { "极限一层", "极限二层" })
            Assert.True(Screen.Contains(GUIRecord.Entries.FirstOrDefault(e => e.Text == floor).Rect.center), floor);
        // One label must start with 战力推荐: and contain 200.
        Assert.NotNull(GUIRecord.Entries.FirstOrDefault(e => e.Text != null && e.Text.StartsWith("战力推荐:") && e.Text.Contains("200")));
        Assert.Empty(GameFixture.Unreachable(Screen));
        DungeonTests.ClickButtonAfter("极限一层");
        // The floor's details must show the time as Utils.IntTimeFormate formats 65.
        Assert.True(GameFixture.ShowsSoon(Utils.IntTimeFormate(65)));
    }

    [Fact]
    public void TheInviteRewardsRowsShowTheirTitlesItemsAndProgress()
    {
        int gold = PlayerManager.player.iGold;
        Message m = new Message();
        m.PutShort(0); m.PutByte(1); m.PutString("2024-05-01"); m.PutString("QX7788"); m.PutInt(3);
        m.PutShort(2);
        m.PutInt(31); m.PutString("邀友礼一"); m.PutByte(1); m.PutInt(1); m.PutInt(1);
        m.PutShort(1); m.PutInt(5001); m.PutString("回春丹"); m.PutByte(2); m.PutString("icon_yao"); m.PutShort(2);
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(500);
        // Row 32's two ints, 3 and 10, are the ones shown as 进度：3/10 below.
        m.PutInt(32); m.PutString("邀友礼二"); m.PutByte(2); m.PutInt(3); m.PutInt(10);
        m.PutShort(0);
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(1000);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INVITEODDS, m);
        Assert.True(GameFixture.Frames(100, () => DailyLoginManager.aInviteReward != null && DailyLoginManager.aInviteReward.Length == 2));
        try
        {
            RewardTests.OpenRewards();
            Assert.True(GameFixture.Click("邀请奖励"));
            Assert.True(GameFixture.ShowsSoon("邀友礼二"));
            foreach (string text in new[] { "邀友礼一", "邀友礼二", "2", "500", "1000", "进度：3/10" })
                Assert.True(Screen.Contains(GUIRecord.Entries.FirstOrDefault(e => e.Text == text).Rect.center), text);
            Assert.Empty(GameFixture.Unreachable(Screen));
            // The 领取 found is the first row's, so the request must carry that row's id, 31.
            Assert.True(GameFixture.Click("领取"));
            Assert.Equal(31, GameFixture.Server.Expect(6101).GetInt());
            Message got = new Message();
            got.PutShort(0); got.PutInt(31);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETINVITEODDS, got);
            Assert.True(GameFixture.Frames(100, () => DailyLoginManager.aInviteReward[0].iFlag == 0));
            // The claim credits row 31's 500 gold; the finally puts the old amount back.
            Assert.Equal(gold + 500, PlayerManager.player.iGold);
        }
        finally
        {
            PlayerManager.player.iGold = gold;
        }
    }

    /// <summary>A pay activity of that type (4900's reply): one pack of one set, 3 回春丹 and 500 gold, to take once.</summary>
    static Message PayActivity(byte type)
    {
        Message m = new Message();
        m.PutShort(0);
        // Ids follow from the type: for type 8 the activity is 800 and its pack and set are 80,
        // which the take request and its reply repeat.
        m.PutInt(type * 100); m.PutString("活动" + type); m.PutByte(type); m.PutString("说明"); m.PutString("2025-06-01"); m.PutString("2025-06-07");
        m.PutShort(1);
        m.PutInt(type * 10); m.PutString("礼包" + type); m.PutString("pic"); m.PutString("礼包"); m.PutString("2025-06-01"); m.PutString("2025-06-07"); m.PutInt(1); m.PutString("1");
        m.PutShort(1);
        m.PutInt(type * 10); m.PutInt(1);
        m.PutShort(1); m.PutInt(7101); m.PutShort(3); m.PutString("icon_dan"); m.PutByte(2); m.PutString("回春丹");
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(500);
        m.PutInt(0); m.PutString(""); m.PutString("");
        return m;
    }

    [Theory]
    [InlineData(2)]     // 单笔充值
    [InlineData(5)]     // 每日累充
    [InlineData(6)]     // 连续充值
    [InlineData(8)]     // 消费排行
    [InlineData(10)]    // 充值排行
    public void APayPagesPrizeIsShownInItsCellAndItsRewardIsTaken(byte type)
    {
        int gold = PlayerManager.player.iGold;
        Message notify = new Message();
        notify.PutShort(0); notify.PutShort(1); notify.PutByte(type); notify.PutString("活动" + type); notify.PutByte(1);
        notify.PutShort(1); notify.PutShort(type); notify.PutShort(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBAWARDSYN, notify);
        try
        {
            Assert.True(GameFixture.Frames(100, () => Control.rechargeAwardsManager.actBtnList.Count > 0));
            Assert.True(GameFixture.Click("UI3/sys1_zjm_czjl"));
            Assert.Equal(type, GameFixture.Server.Expect(4900).GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITYBAWARD, PayActivity(type));
            // Types 8 and 10 are the ranking pages, which also ask for their ranks with 4903
            // before the page shows.
            if (type >= 8)
            {
                Assert.Equal(type, GameFixture.Server.Expect(4903).GetByte());
                Message ranks = new Message();
                ranks.PutShort(0); ranks.PutByte(type); ranks.PutInt(900); ranks.PutInt(1); ranks.PutShort(1); ranks.PutInt(1); ranks.PutInt(900);
                GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBRANK, ranks);
            }
            Assert.True(GameFixture.ShowsSoon("领取(1)"));
            // Entries from the first sys1_cz_libao texture on; that texture is the prize cell,
            // prize[0], and both 黄金 and 500 must be centred inside it.
            var prize = GUIRecord.Entries.SkipWhile(e => e.TextureName != "UI3/sys1_cz_libao").ToList();
            foreach (string text in new[] { "黄金", "500" })
                Assert.True(prize[0].Rect.Contains(prize.First(e => e.Text == text).Rect.center), text);
            Assert.Empty(GameFixture.Unreachable(Screen));
            Assert.True(GameFixture.Click("领取(1)"));
            Message take = GameFixture.Server.Expect(4901);
            // The take request names the activity, type × 100, so type 5 sends 500.
            Assert.Equal(type * 100, take.GetInt());
            Message taken = new Message();
            taken.PutShort(0); taken.PutInt(type * 100); taken.PutInt(type * 10); taken.PutInt(1);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETYBAWARD, taken);
            // The reply echoes the activity, the pack and the count taken; the pack's 500 gold
            // must then be added to the player.
            Assert.True(GameFixture.Frames(100, () => PlayerManager.player.iGold == gold + 500));
        }
        finally
        {
            PlayerManager.player.iGold = gold;
            // Resets the activity buttons the notify created, so the pay icon does not outlive the
            // test.
            Control.rechargeAwardsManager.ResetActBtns();
        }
    }

    [Fact]
    public void ARechargeRankingWithoutPrizePacksStillShowsItsPage()
    {
        Message notify = new Message();
        notify.PutShort(0); notify.PutShort(1); notify.PutByte(10); notify.PutString("活动10"); notify.PutByte(1);
        notify.PutShort(1); notify.PutShort(10); notify.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBAWARDSYN, notify);
        try
        {
            Assert.True(GameFixture.Frames(100, () => Control.rechargeAwardsManager.actBtnList.Count > 0));
            Assert.True(GameFixture.Click("UI3/sys1_zjm_czjl"));
            Assert.Equal(10, GameFixture.Server.Expect(4900).GetByte());
            Message m = new Message();
            m.PutShort(0);
            m.PutInt(1000); m.PutString("活动10"); m.PutByte(10); m.PutString("说明"); m.PutString("2025-06-01"); m.PutString("2025-06-07");
            m.PutShort(0); m.PutShort(0);       // no packs, no sets
            m.PutInt(0); m.PutString(""); m.PutString("");
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITYBAWARD, m);
            Assert.Equal(10, GameFixture.Server.Expect(4903).GetByte());
            Message ranks = new Message();
            ranks.PutShort(0); ranks.PutByte(10); ranks.PutInt(900); ranks.PutInt(1); ranks.PutShort(1); ranks.PutInt(1); ranks.PutInt(900);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_YBRANK, ranks);
            // With no packs and no sets the page must still show the 900 total and rank 1 from the
            // ranks reply.
            Assert.True(GameFixture.ShowsSoon("活动期间你充值的金元宝：900        你的排名：1"));
        }
        finally
        {
            Control.rechargeAwardsManager.ResetActBtns();
        }
    }
}
