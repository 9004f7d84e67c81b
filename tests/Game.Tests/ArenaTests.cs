/*
 * Drives the arena, team-fight and cross-server screens through a scripted fake server, checking
 * each screen and its manager's state. Every test class saves the shared player and manager fields
 * it touches, clears the windows and the fake server's recorded traffic in its constructor, and
 * restores them in Dispose, because all three classes share one game fixture collection. A test
 * first triggers a client request and checks it with Server.Expect, then sends a hand-built reply
 * whose fields are written in the order the client's handler reads them. It then polls frames
 * until the expected state or text shows. Frames with a predicate that is never true is used as a
 * plain wait of that many frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The arena contest (擂台): the contest window, the wait queue, challenging a champion, the battle log and the result.</summary>
[Collection("game")]
public class ArenaTests : IDisposable
{
    const int Me = 1001;
    /// <summary>
    /// Field initializers run before the constructor body, so these hold the currencies as they
    /// were before the test changed any of them; Dispose writes them back.
    /// </summary>
    readonly int gold = PlayerManager.player.iGold, ingot = PlayerManager.player.iIngot, yin = PlayerManager.player.iYinPiao;

    public ArenaTests()
    {
        // The tips window is closed on its own in addition to CloseAllGUI, so a tip left by an
        // earlier test cannot satisfy a Shows check here.
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        GameFixture.Frames(2, () => false);
        // Clearing the fake server's record means later Expect and Sent calls see only this test's
        // requests.
        GameFixture.Server.Clear();
    }

    public void Dispose()
    {
        Control.guiManager.CloseAllGUI();
        // The manager's data and its static flags are reset here because the static isOnGoing and
        // the battle log outlive this test instance and would leak into the next test.
        Control.arenacontestManager.FreeData();
        ArenacontestManager.isOnGoing = false;
        ArenacontestGUI.ClearBattleLog();
        PlayerManager.player.iGold = gold;
        PlayerManager.player.iIngot = ingot;
        PlayerManager.player.iYinPiao = yin;
        GameFixture.Frames(2, () => false);
    }

    /// <summary>ArenacontestManager.HandleGetArenacontestInfo's reply: arena 1 held by 2001, arena 2 empty, 2002 waiting.</summary>
    internal static void SendArenaInfo(int cuttingNeed = 5)
    {
        // The writes follow the order the info handler reads, so a field added or moved here
        // shifts every later read. The result short 0 comes first. Two arena records follow the
        // count 2, with arena 1 held by 2001 and arena 2 all zero and empty. Then come one waiting
        // entry (2002) and one ranking entry (2003 with 9), which the first test finds on screen
        // as 9 场.
        Message m = new Message();
        m.PutShort(0);
        m.PutInt(100000);
        m.PutByte(3); m.PutByte(1); m.PutByte(4); m.PutByte(2); m.PutInt(300); m.PutInt(40);
        // cuttingNeed is the cost the challenge tests work against. With 5 ingots against 5, the
        // challenge request goes out. With 2 ingots and 2 yinpiao against 5, it does not.
        m.PutInt(cuttingNeed); m.PutByte(2);
        m.PutShort(2);
        m.PutByte(1); m.PutInt(2001); m.PutString("擂主甲"); m.PutInt(0); m.PutString(""); m.PutInt(30);
        m.PutByte(2); m.PutInt(0); m.PutString(""); m.PutInt(0); m.PutString(""); m.PutInt(0);
        m.PutShort(1);
        m.PutInt(2002); m.PutString("等待乙"); m.PutString("");
        m.PutShort(1);
        m.PutInt(2003); m.PutString("榜首丙"); m.PutByte(9);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETARENADATA, m);
        // The wait of up to 100 frames covers the message being handled. The 3 further frames let
        // the opened window draw, so that Shows and Click can find its texts.
        Assert.True(GameFixture.Frames(100, () => Control.guiManager.FindGUI(804) != null));
        GameFixture.Frames(3, () => false);
    }

    /// <summary>
    /// Type 1 carries the role's name and an empty string after the id. Any other type carries only
    /// the id, and the tests use 0 for leaving the queue.
    /// </summary>
    static void SendQueue(byte type, int role, string name = "")
    {
        Message m = new Message();
        m.PutShort(0); m.PutByte(type); m.PutInt(role);
        if (type == 1) { m.PutString(name); m.PutString(""); }
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARENA_QUEUENOTIFY, m);
    }

    [Fact]
    public void JoiningTheArenaQueueAndLeavingItFollowTheQueueNotices()
    {
        // Asking for the arena info sends request 2037, which Expect confirms before the reply is
        // faked.
        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
        GameFixture.Server.Expect(2037);
        SendArenaInfo();
        Assert.True(GameFixture.Shows("榜首丙") && GameFixture.Shows("9 场") && GameFixture.Shows("300"));

        Assert.True(GameFixture.Click("参加比赛"));
        GameFixture.Server.Expect(2038);
        // The queue notice names Me, the player's own id, so the manager sets its wait flag. The
        // window then swaps its join button for the leave button.
        SendQueue(1, Me, "无名侠客");
        Assert.True(GameFixture.Frames(100, () => ArenacontestManager.isInWaitQueue));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("退出等待")));

        Assert.True(GameFixture.Click("退出等待"));
        GameFixture.Server.Expect(2040);
        SendQueue(0, Me);
        Assert.True(GameFixture.Frames(100, () => !ArenacontestManager.isInWaitQueue));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("参加比赛")));
    }

    [Fact]
    public void AnApplyRefusalShowsItsTipAndQueuesNothing()
    {
        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
        GameFixture.Server.Expect(2037);
        SendArenaInfo();
        Assert.True(GameFixture.Click("参加比赛"));
        GameFixture.Server.Expect(2038);
        Message no = new Message();
        // The refusal has only a negative result short and no body. Result -3 is expected to show
        // its tip and leave the queue flag false.
        no.PutShort(-3);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARENA_APPLY, no);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("擂台赛未开始")));
        Assert.False(ArenacontestManager.isInWaitQueue);
    }

    [Fact]
    public void ANotStartedContestOnlyShowsItsTip()
    {
        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
        GameFixture.Server.Expect(2037);
        Message m = new Message();
        m.PutShort(0);
        // SendArenaInfo writes 100000 in this field. With 0 here and nothing after it, the handler
        // shows the not-started tip, opens no window and leaves isOnGoing false.
        m.PutInt(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETARENADATA, m);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("活动还没开始,请耐心等候!")));
        Assert.Null(Control.guiManager.FindGUI(804));
        Assert.False(ArenacontestManager.isOnGoing);
    }

    [Fact]
    public void ChallengingAChampionSendsTheArenaAfterTheCostQuestion()
    {
        // Five ingots equal the cuttingNeed of 5 sent below, so the cost question accepts and the
        // request is sent.
        PlayerManager.player.iIngot = 5;
        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
        GameFixture.Server.Expect(2037);
        SendArenaInfo(5);
        Assert.True(GameFixture.Click("抢擂"));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Click("确定"));
        // The challenge request's first byte is the arena number, 1 here. Arena 1 is the one
        // SendArenaInfo gives a champion (2001).
        Assert.Equal(1, GameFixture.Server.Expect(2039).GetByte());
        Message used = new Message();
        // A result of -5 is expected to show the out-of-challenges tip.
        used.PutShort(-5);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARENA_CHALLENGE, used);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("抢擂次数用完")));
    }

    [Fact]
    public void ChallengingIsRefusedBelowTheQueueJumpCost()
    {
        PlayerManager.player.iIngot = 2;
        PlayerManager.player.iYinPiao = 2;
        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
        GameFixture.Server.Expect(2037);
        SendArenaInfo(5);
        Assert.True(GameFixture.Click("抢擂"));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Click("确定"));
        // Ten frames give the client time to send anything it would send. The check that 2039
        // never went out is what proves the refusal.
        GameFixture.Frames(10, () => false);
        Assert.False(GameFixture.Server.Sent(2039));
    }

    [Fact]
    public void ABattleLogWithThePlayerGoesToBothLogs()
    {
        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
        GameFixture.Server.Expect(2037);
        SendArenaInfo();
        Message log = new Message();
        log.PutShort(0);
        // The first log names Me as one fighter, so it lands in both the full log and the player's
        // own log. The second log is between 2002 and 2003 and lands only in the full log.
        log.PutInt(Me); log.PutString("无名侠客"); log.PutInt(2001); log.PutString("擂主甲");
        log.PutByte(3); log.PutInt(120); log.PutInt(15); log.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARENA_BATTLELOG, log);
        Message other = new Message();
        other.PutShort(0);
        other.PutInt(2002); other.PutString("等待乙"); other.PutInt(2003); other.PutString("榜首丙");
        other.PutByte(1); other.PutInt(100); other.PutInt(10); other.PutByte(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARENA_BATTLELOG, other);
        // allLogs and selfLogs are private statics, read by reflection. The polling below watches
        // the list objects fetched here, so it assumes they stay the same lists while the logs are
        // added.
        var all = (List<ArenacontestGUI.BattleLog>)typeof(ArenacontestGUI).GetField("allLogs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        var self = (List<ArenacontestGUI.BattleLog>)typeof(ArenacontestGUI).GetField("selfLogs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        Assert.True(GameFixture.Frames(100, () => all.Count == 2));
        Assert.Single(self);
        // In the player's own log the player's name appears as 你. Its text uses 终结了, while the
        // other fighters' entry uses 击败了.
        Assert.Equal("你", self[0].strWinner);
        Assert.Contains("终结了", self[0].strDes);
        Assert.Contains("击败了", all[1].strDes);
    }

    [Fact]
    public void AnArenaUpdateTakesItsFightersOutOfTheQueue()
    {
        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
        GameFixture.Server.Expect(2037);
        SendArenaInfo();
        SendQueue(1, Me, "无名侠客");
        Assert.True(GameFixture.Frames(100, () => ArenacontestManager.isInWaitQueue));
        Message sync = new Message();
        sync.PutShort(0);
        // This update puts Me in arena 1 against 2001. The manager is expected to move the player
        // from the wait queue into the contest and show the leave-contest button.
        sync.PutByte(1); sync.PutInt(2001); sync.PutString("擂主甲"); sync.PutInt(Me); sync.PutString("无名侠客"); sync.PutInt(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ARENA_BSYC, sync);
        Assert.True(GameFixture.Frames(100, () => ArenacontestManager.isInArenacontest));
        Assert.False(ArenacontestManager.isInWaitQueue);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("退出比赛")));
    }

    [Fact]
    public void AResultOpensTheResultWindowAndPaysTheReward()
    {
        // No arena info is loaded first, so the result notice alone must open window 805. The 150
        // written here is added to iGold, so gold 1000 becomes 1150.
        Message result = new Message();
        result.PutShort(0);
        result.PutByte(1); result.PutByte(2); result.PutInt(150); result.PutInt(20);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_RESULTNOTIFY, result);
        Assert.True(GameFixture.Frames(100, () => Control.guiManager.FindGUI(805) != null));
        Assert.Equal(gold + 150, PlayerManager.player.iGold);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("150")));
    }

    [Fact]
    public void ClosingTheWindowLeavesTheContest()
    {
        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
        GameFixture.Server.Expect(2037);
        SendArenaInfo();
        SendQueue(1, Me, "无名侠客");
        Assert.True(GameFixture.Frames(100, () => ArenacontestManager.isInWaitQueue));
        // The close button is found by its texture name. Closing sends 2041, shuts window 804 and
        // clears the queue flag without any server reply.
        Assert.True(GameFixture.Click("UI3/sys1_guanbi_up"));
        GameFixture.Server.Expect(2041);
        Assert.Null(Control.guiManager.FindGUI(804));
        Assert.False(ArenacontestManager.isInWaitQueue);
    }
}

/// <summary>Athletics (team PVP fights): the team window, applying for 3v3, entering the battlefield, the round notices.</summary>
[Collection("game")]
public class AthleticsTests : IDisposable
{
    const int Me = 1001;
    /// <summary>
    /// Only gold is captured by an initializer. The athletics points and join level are read in the
    /// constructor body, before it changes them.
    /// </summary>
    readonly int joinLevel, points, gold = PlayerManager.player.iGold;

    public AthleticsTests()
    {
        points = PlayerManager.player.iAthleticsPoints;
        joinLevel = ClanManager.iThiJoinLevelNeed;
        // Lowering the join level to 1 here makes the test independent of the player's level,
        // since no stage map reply comes in these tests.
        ClanManager.iThiJoinLevelNeed = 1;           // the 3v3 level need the stage map's reply brings
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        // The clan manager is cleared so isInAClan, which SendClan waits for, cannot already be
        // true from an earlier test.
        Control.clanManager.Clear();
        GameFixture.Frames(2, () => false);
        GameFixture.Server.Clear();
    }

    public void Dispose()
    {
        ClanManager.iThiJoinLevelNeed = joinLevel;
        PlayerManager.player.iAthleticsPoints = points;
        PlayerManager.player.iGold = gold;
        Control.guiManager.CloseAllGUI();
        Control.clanManager.Clear();
        GameFixture.Frames(2, () => false);
    }

    /// <summary>PlayerManager.HandleGetClanInfo's reply (ClanManager.InitClan): the player leads a team of the given size.</summary>
    static void SendClan(int members, byte level = 0)
    {
        // The team record carries the team id 7, its name, the registration level byte and the
        // leader id Me, followed by the member count as a short. The member records come after
        // that.
        Message m = new Message();
        m.PutShort(0);
        m.PutInt(7); m.PutString("飞虎队"); m.PutByte(level); m.PutInt(5); m.PutInt(2); m.PutInt(Me);
        m.PutShort((short)members);
        for (int i = 0; i < members; i++)
        {
            // Member 0 is always the player and the others get ids 3000+i, so SendClan(3) makes
            // Me, 3001 and 3002. That is why the statistics test can look up 3002.
            m.PutInt(i == 0 ? Me : 3000 + i); m.PutString(i == 0 ? "无名侠客" : "队员" + i); m.PutByte(20); m.PutString("将");
            m.PutInt(100 + i); m.PutInt(3); m.PutInt(1);
        }
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CLANBASEINFO, m);
        Assert.True(GameFixture.Frames(100, () => ClanManager.isInAClan));
        GameFixture.Frames(3, () => false);
    }

    /// <summary>
    /// Many replies in these flows are just a result short. A positive value carries data, while a
    /// negative value is a refusal code.
    /// </summary>
    static void Reply(short type, short result)
    {
        Message m = new Message();
        m.PutShort(result);
        GameFixture.Server.Send(type, m);
    }

    [Fact]
    public void TheLeaderAppliesFor3v3AndThenEntersTheBattlefield()
    {
        Control.guiManager.OpenGUI(new AthleticsMainGUI());
        GameFixture.Server.Expect(MessageType.C_2_S_GETCLANINFO);
        SendClan(3);
        Assert.True(GameFixture.Shows("飞虎队") && GameFixture.Shows("未报名"));

        LoginFlow.ClickNth("报名", 1);            // the lit one: the first drawn is always grey
        // The apply request's byte is the team size asked for, 3 for 3v3.
        Assert.Equal(3, GameFixture.Server.Expect(MessageType.C_2_S_APPLY_ATHLETICS).GetByte());
        // Result 3 here is taken as the registered level, which is why ClanLevel becomes 3 and the
        // window shows 3 V 3.
        Reply(MessageStruct.ID_MESSAGE_APPLYPVPSCENE, 3);
        Assert.True(GameFixture.Frames(100, () => ClanManager.ClanLevel == 3));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("3 V 3") && GameFixture.Shows("3V3报名成功!")));

        Assert.True(GameFixture.Click("进入战场"));
        GameFixture.Server.Expect(MessageType.C_2_S_LOGIN_BATTLEFIELD);
        // -4 from the battlefield login is expected to show the not-started notice.
        Reply(MessageStruct.ID_MESSAGE_LOGINPVPSCENE, -4);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("竞技还未开始, 请留意系统公告")));
    }

    [Fact]
    public void ApplyingFor3v3NeedsThreeMembers()
    {
        Control.guiManager.OpenGUI(new AthleticsMainGUI());
        GameFixture.Server.Expect(MessageType.C_2_S_GETCLANINFO);
        SendClan(2);
        LoginFlow.ClickNth("报名", 1);            // the lit one: the first drawn is always grey
        // With only two members the client refuses on its own. The check that no apply request was
        // sent proves the server was never asked.
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("竞技3V3模式需要至少3个成员才能报名!")));
        Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_APPLY_ATHLETICS));
    }

    [Fact]
    public void AnApplyRefusalShowsItsTipAndKeepsTheTeamUnregistered()
    {
        Control.guiManager.OpenGUI(new AthleticsMainGUI());
        GameFixture.Server.Expect(MessageType.C_2_S_GETCLANINFO);
        SendClan(3);
        LoginFlow.ClickNth("报名", 1);            // the lit one: the first drawn is always grey
        GameFixture.Server.Expect(MessageType.C_2_S_APPLY_ATHLETICS);
        // -7 is a refusal, so the level set by SendClan (0 by default) must stay at 0.
        Reply(MessageStruct.ID_MESSAGE_APPLYPVPSCENE, -7);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("非3V3比赛日")));
        Assert.Equal(0, ClanManager.ClanLevel);
    }

    [Fact]
    public void TheMatchStatisticsUpdateTheTeamAndEndTheRegistration()
    {
        Control.guiManager.OpenGUI(new AthleticsMainGUI());
        GameFixture.Server.Expect(MessageType.C_2_S_GETCLANINFO);
        // The team starts registered at level 3, so the statistics message is what clears it back
        // to 0.
        SendClan(3, 3);
        Message m = new Message();
        m.PutShort(0);
        // The win count 8 comes first, then one row per member of id, two ints and points. Me's
        // 180 goes to the player's own athletics points and 3002's 90 goes to that member's
        // record.
        m.PutInt(8); m.PutInt(4);
        m.PutShort(2);
        m.PutInt(Me); m.PutInt(6); m.PutInt(2); m.PutInt(180);
        m.PutInt(3002); m.PutInt(1); m.PutInt(5); m.PutInt(90);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SYNPVPRANK, m);
        Assert.True(GameFixture.Frames(100, () => ClanManager.iClanWinCount == 8));
        Assert.Equal(0, ClanManager.ClanLevel);
        Assert.Equal(180, PlayerManager.player.iAthleticsPoints);
        Assert.Equal(90, Array.Find(Control.clanManager.Members, x => x != null && x.iRoleId == 3002).iIntegral);
    }

    [Fact]
    public void ARoundResultOpensTheResultWindowAndPaysTheReward()
    {
        Message m = new Message();
        // This message has no leading result short and starts directly with bytes. Then come one
        // row for the player's side, one for the enemy side and one reward entry.
        m.PutByte(3); m.PutByte(1); m.PutByte(1); m.PutByte(0);
        m.PutShort(1);
        m.PutLong(Me); m.PutString("无名侠客"); m.PutString("将"); m.PutByte(1); m.PutByte(2); m.PutByte(0); m.PutInt(300); m.PutInt(900);
        m.PutShort(1);
        m.PutLong(4001); m.PutString("敌人"); m.PutString("将"); m.PutByte(1); m.PutByte(0); m.PutByte(2); m.PutInt(0); m.PutInt(100);
        m.PutShort(1);
        // The reward entry is a value kind and an amount. Huangjin with 60 is expected to raise
        // iGold by 60, and window 801 opens.
        m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(60);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SYNPVPRESULT, m);
        Assert.True(GameFixture.Frames(100, () => Control.guiManager.FindGUI(801) != null));
        Assert.Equal(gold + 60, PlayerManager.player.iGold);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("1胜2负")));
    }

    [Fact]
    public void ARoundAnnouncedOutsideTheCityLeavesANoticeToGoBack()
    {
        Assert.False(PlayerManager.isInScene);       // the tests stay in the guide instance
        Message m = new Message();
        m.PutShort(0); m.PutInt(30);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REMINDPVPREADY, m);
        // Outside the city the reminder does not open a dialog. It only leaves a mark at the top,
        // which must be clicked to read the notice.
        GameFixture.Frames(5, () => false);
        // The mark is expected 22 pixels into an 86-wide strip centred on the screen, at height
        // 122. With a 1000-pixel screen that is x = 914 / 2 + 22 = 479, using integer division.
        GUIRecord.Click((Screen.width - 86) / 2 + 22, 122);     // the notice mark at the top
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("还有30秒本轮竞技就开始了,还不快回主城参加!")));
    }
}

/// <summary>Cross-server battle: the activity menu, the team of the config window, matching, rooms, reports and bets.</summary>
[Collection("game")]
public class CSBattleTests : IDisposable
{
    const int Me = 1001;
    readonly bool inScene, hyperlink, chatWindow;
    readonly int gold = PlayerManager.player.iGold;

    public CSBattleTests()
    {
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        // CSBattleManager keeps static state such as team, room, matching and reports, so it is
        // reset on both ends of every test.
        CSBattleManager.Reset();
        // The chat settings and isInScene are saved so Dispose can put back whatever these tests
        // or the windows they open change.
        hyperlink = ChatSystemGUI.EnableHyperlink;
        chatWindow = ChatSystemGUI.ShowMainWindow;
        inScene = PlayerManager.isInScene;
        PlayerManager.isInScene = true;              // the cross-server windows are for the city
        GameFixture.Frames(2, () => false);
        GameFixture.Server.Clear();
    }

    public void Dispose()
    {
        Control.guiManager.CloseAllGUI();
        CSBattleManager.Reset();
        ChatSystemGUI.EnableHyperlink = hyperlink;
        ChatSystemGUI.ShowMainWindow = chatWindow;
        PlayerManager.isInScene = inScene;
        PlayerManager.player.iGold = gold;
        GameFixture.Frames(2, () => false);
    }

    /// <summary>CSBattleManager.InitActivitiesList's reply: the free match (type 0) open for matching, the personal match not open.</summary>
    static void SendActivities(byte costType = 3, int cost = 100)
    {
        // Two activities follow the count 2. Type 0 is the free match that ClickActivity opens and
        // the report request asks about. The trailing cost kind and amount are what the invitation
        // room checks: kind 3 and 100 give the tip 您的…不足100 and a charge of 100 from gold.
        Message m = new Message();
        m.PutShort(0);
        m.PutShort(2);
        m.PutByte(0); m.PutString("跨服自由赛"); m.PutString(""); m.PutByte(1); m.PutString("自由赛说明");
        m.PutByte(1); m.PutString("跨服个人赛"); m.PutString(""); m.PutByte(3); m.PutString("个人赛说明");
        m.PutByte(costType); m.PutInt(cost);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITFACTION, m);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.CSBattleActivities.Count == 2));
    }

    /// <summary>Taps the first activity's picture of the activity menu (the first button without caption
    /// or style picture after the menu's title).</summary>
    static void ClickActivity()
    {
        // GUIRecord.Entries is read in draw order, so the menu title is seen before its activity
        // pictures. The first bare button after the title is the first activity.
        bool inMenu = false;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Text == "跨服活动") inMenu = true;
            else if (inMenu && e.Kind == "button" && e.Text == "" && string.IsNullOrEmpty(e.TextureName))
            {
                // The click lands at the centre of the button's rect.
                GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
                GameFixture.Frames(2, () => false);
                return;
            }
        }
        // Reaching the end of the entries means the menu drew no activity, which fails the test.
        Assert.Fail("no activity");
    }

    static void Reply(short type, params int[] ints)
    {
        Message m = new Message();
        // The first value becomes the result short and the rest are written as ints. For example,
        // Reply(GETTEAMEND, 0, 77, 5003) writes 0, then 77 and 5003.
        m.PutShort((short)ints[0]);
        for (int i = 1; i < ints.Length; i++) m.PutInt(ints[i]);
        GameFixture.Server.Send(type, m);
    }

    /// <summary>The free match's config window from the activity menu, its reports answered with one report.</summary>
    static void OpenConfig()
    {
        Control.guiManager.OpenGUI(new CSBattleActivitiesGUI());
        // Opening the activity menu first requests the activity states, and that request must be
        // consumed before the reply is sent.
        GameFixture.Server.Expect(MessageType.PLAYERCROSSSERVERACTIVITYSTATEREQ);
        SendActivities();
        GameFixture.Frames(3, () => false);
        ClickActivity();
        // Clicking the activity asks for the reports of activity type 0, the free match. The
        // config window 1952 opens before the reports arrive.
        Assert.Equal(0, GameFixture.Server.Expect(MessageType.PLAYERCROSSSERVERBATTLEREPORTREQ).GetByte());
        Assert.NotNull(Control.guiManager.FindGUI(1952));
        Message reports = new Message();
        reports.PutShort(0);
        reports.PutShort(1);
        // One report follows the count, with two sides of one member each: Me and 5001. The first
        // test checks that 5001's name ends up in the report text.
        reports.PutByte(0); reports.PutInt(1); reports.PutInt(2);
        reports.PutShort(1); reports.PutInt(Me); reports.PutString("无名侠客"); reports.PutByte(1);
        reports.PutShort(1); reports.PutInt(5001); reports.PutString("外服客"); reports.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_FACTIONREPLY, reports);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.CSBattleReports.Count == 1));
        GameFixture.Frames(3, () => false);
    }

    /// <summary>The personal mode button of the config window and the team the server makes.</summary>
    static void CreatePersonalTeam()
    {
        Assert.True(GameFixture.Click("UI3/sys1_kuafu_geren_up"));
        // The personal mode asks for a team with byte 0. The ack gives team id 55, which later
        // match requests carry.
        Assert.Equal(0, GameFixture.Server.Expect(MessageType.CSTEAMCREATEREQ).GetByte());
        Message team = new Message();
        team.PutShort(0); team.PutInt(55); team.PutByte(0);
        GameFixture.Server.Send(MessageType.CSTEAMCREATEACK, team);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.PlayerTeamID == 55));
        GameFixture.Frames(3, () => false);
    }

    [Fact]
    public void AMatchStartsFromThePersonalTeamAndIsStopped()
    {
        OpenConfig();
        Assert.Contains("外服客", CSBattleManager.CSBattleReports[0].report_content);
        CreatePersonalTeam();
        // After creating a team alone, the player is its captain and its first member.
        Assert.True(CSBattleManager.PlayerIsTeamCaptain);
        Assert.Equal(Me, CSBattleManager.PlayerTeam[0].id);

        Assert.True(GameFixture.Click("自动匹配"));
        // The match request carries only the team id, so 55 identifies who is matched.
        Assert.Equal(55, GameFixture.Server.Expect(MessageType.CSBATTLEMATCHREQ).GetInt());
        Reply(MessageType.CSBATTLEMATCHACK, 0);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.IsInMatching));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("停止匹配")));

        Assert.True(GameFixture.Click("停止匹配"));
        Assert.Equal(55, GameFixture.Server.Expect(MessageType.CSBATTLECANCELMATCHREQ).GetInt());
        Reply(MessageType.CSBATTLECANCELMATCHACK, 0);
        Assert.True(GameFixture.Frames(100, () => !CSBattleManager.IsInMatching));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("自动匹配")));
    }

    [Fact]
    public void AFoundMatchCannotBeStopped()
    {
        OpenConfig();
        CreatePersonalTeam();
        Assert.True(GameFixture.Click("自动匹配"));
        GameFixture.Server.Expect(MessageType.CSBATTLEMATCHREQ);
        Reply(MessageType.CSBATTLEMATCHACK, 0);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.IsInMatching));

        Message found = new Message();
        // The found-match message gives the enemy team 66 with one member, 5001. After it the
        // battle counts as confirmed and matching is off.
        found.PutByte(0); found.PutInt(2); found.PutInt(66);
        found.PutShort(1); found.PutInt(5001); found.PutString("外服客"); found.PutShort(30); found.PutString(""); found.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CHALLEFACTIONINFO, found);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.IsBattleConfirmed));
        SceneManager.NextSceneAutoOpenGUI = null;
        Assert.False(CSBattleManager.IsInMatching);
        Assert.Equal(66, CSBattleManager.EnemyTeamID);
        Assert.Equal("外服客", CSBattleManager.EnemyTeam[0].name);

        // The recorded traffic is cleared so the check below can only see a cancel request sent by
        // this stop attempt.
        GameFixture.Server.Clear();
        // The stop is called directly, not through a button. With a confirmed battle it must only
        // show its tip and send nothing.
        CSBattleManager.LeaveMatchingList(true);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("配置已确认,无法停止")));
        Assert.False(GameFixture.Server.Sent(MessageType.CSBATTLECANCELMATCHREQ));
    }

    [Fact]
    public void TeamRosterUpdatesAddNewMembersAndACaptainLeavingDisbands()
    {
        Message join = new Message();
        // The roster message carries team 77 and two members, where 5002 has the trailing 1 and Me
        // has 0. The second message for the same team adds one more rather than replacing the
        // list, taking the count from 2 to 3 with a join notice.
        join.PutShort(0); join.PutByte(0); join.PutByte(1); join.PutInt(77);
        join.PutShort(2);
        join.PutInt(5002); join.PutString("队长甲"); join.PutShort(40); join.PutString(""); join.PutByte(1);
        join.PutInt(Me); join.PutString("无名侠客"); join.PutShort(1); join.PutString(""); join.PutByte(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETTEAMBARINFO, join);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.PlayerTeamID == 77));
        Assert.Equal(2, CSBattleManager.PlayerTeam.Count);

        Message more = new Message();
        more.PutShort(0); more.PutByte(0); more.PutByte(1); more.PutInt(77);
        more.PutShort(1);
        more.PutInt(5003); more.PutString("队员乙"); more.PutShort(35); more.PutString(""); more.PutByte(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETTEAMBARINFO, more);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.PlayerTeam.Count == 3));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("[队员乙]加入了队伍")));

        // The team-end message names the team and the leaving member. When 5003 leaves, the count
        // drops to 2. When the captain 5002 leaves, the team is dissolved: its id becomes -1 and
        // the list empties.
        Reply(MessageStruct.ID_MESSAGE_GETTEAMEND, 0, 77, 5003);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.PlayerTeam.Count == 2));
        Reply(MessageStruct.ID_MESSAGE_GETTEAMEND, 0, 77, 5002);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.PlayerTeamID == -1));
        Assert.Empty(CSBattleManager.PlayerTeam);
    }

    [Fact]
    public void AnInvitationRoomIsRefusedWithoutTheCostAndChargedWhenMade()
    {
        OpenConfig();
        CreatePersonalTeam();
        // 99 gold is one short of the 100 sent by SendActivities, so creating a room fails before
        // any request. Raising gold to 150 lets it pass, and the ack charges the 100, leaving 50.
        PlayerManager.player.iGold = 99;
        CSBattleManager.CreateInvivationRoom(true);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows(string.Format("您的{0}不足100,无法创建邀战", PackageManager.strEnumReward[3]))));
        Assert.False(GameFixture.Server.Sent(MessageType.CSBATTLECREATEINVITATIONROOMREQ));

        PlayerManager.player.iGold = 150;
        Assert.True(GameFixture.Click("跨服邀请"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("确定")));
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Server.Expect(MessageType.CSBATTLECREATEINVITATIONROOMREQ);
        // The ack's int 900 becomes the room id, and the player who asked becomes its master.
        Reply(MessageType.CSBATTLECREATEINVITATIONROOMACK, 0, 900);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.CurrentInvitationRoomID == 900));
        Assert.True(CSBattleManager.PlayerIsRoomMaster);
        Assert.Equal(50, PlayerManager.player.iGold);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("离开房间")));
    }

    [Fact]
    public void ABetOnALoadedMatchIsChargedOnlyAfterTheServerTakesIt()
    {
        CSBattleManager.GetCSMatchTree(true, 1, null);
        GameFixture.Server.Expect(MessageType.CSGETMATCHTREEREQ);
        Message tree = new Message();
        // The tree holds one match with two entrants, 6001 and 6002. The test waits until both are
        // loaded before betting, because the bet is placed on a loaded match.
        tree.PutShort(0); tree.PutByte(1); tree.PutByte(1);
        tree.PutShort(1); tree.PutInt(-1); tree.PutByte(0);
        tree.PutShort(2); tree.PutInt(6001); tree.PutInt(1); tree.PutString("甲"); tree.PutInt(6002); tree.PutInt(1); tree.PutString("乙");
        tree.PutInt(-1); tree.PutByte(3); tree.PutInt(0); tree.PutByte(0); tree.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PAN, tree);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.PersonalMatch != null && CSBattleManager.PersonalMatch.all_match_object.Count == 2));

        // The bet request carries the match, 6002 as the entrant, 3 and the amount 40 in that
        // order. Gold stays unchanged until the server's answer echoes the same fields, and only
        // then is the 40 taken.
        CSBattleManager.BetMatch(true, 1, 6002, 3, 40);
        Message request = GameFixture.Server.Expect(MessageType.CSMATCHBETREQ);
        Assert.Equal(1, request.GetByte());
        Assert.Equal(6002, request.GetInt());
        Assert.Equal(3, request.GetByte());
        Assert.Equal(40, request.GetInt());
        Assert.Equal(gold, PlayerManager.player.iGold);
        Message ok = new Message();
        ok.PutShort(0); ok.PutByte(1); ok.PutInt(6002); ok.PutByte(3); ok.PutInt(40);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_XIANG, ok);
        Assert.True(GameFixture.Frames(100, () => CSBattleManager.PersonalMatch.bet_object_id == 6002));
        Assert.Equal(gold - 40, PlayerManager.player.iGold);
    }
}
