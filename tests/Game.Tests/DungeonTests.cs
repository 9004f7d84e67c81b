/*
 * Drives the stage, tower, arena and challenge screens against a scripted server. Builders write
 * each server message field by field, and the tests feed them back to check what the game shows,
 * what it requests and the state it keeps. Scene changes go through FubenScene or NormalScene and
 * are waited for with SceneReady. Every test ends in Dispose, which requires that no request is
 * left unanswered, puts the role's currencies back and returns it to the guide scene 1, so all
 * tests start from the same place.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Dungeons: the stage map and stage choice, entering a stage's scene, its result and leaving,
/// elite entry counts, the towers, the hero challenge and the treasure dig.
/// </summary>
[Collection("game")]
public class DungeonTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so these fields hold the currencies from just
    /// before that test, and Dispose restores them.
    /// </summary>
    int gold = PlayerManager.player.iGold, ingot = PlayerManager.player.iIngot, silver = PlayerManager.player.iYinPiao;

    public void Dispose()
    {
        // Fails when the game is still waiting on a reply, and names the protocol it waits for.
        Assert.True(MessageHandler.isHaveReq() == 0, "waiting for " + MessageHandler.GetReqProtocol());
        Control.guiManager.CloseAllGUI();
        PlayerManager.player.iGold = gold;
        PlayerManager.player.iIngot = ingot;
        PlayerManager.player.iYinPiao = silver;
        // Only leaves when the role is outside scene 1, since the guide scene is where every test
        // starts.
        if (SceneManager.serverSceneID != 1) BackToGuide();
        GameFixture.Frames(3, () => false);
    }

    /// <summary>The stage list (S_2_C_FUBEN): one chapter with one main stage of two stages, 101
    /// cleared with 3 stars and 102 open; elite 201 hangs on 101 with the entries given, bought
    /// for 20 silver ingots a time.</summary>
    static Message FubenInfo(short eliteEntries = 3, short eliteBuys = 2)
    {
        Message m = new Message();
        // Result 0. The purchase block follows: currency byte, price 20, entries per buy.
        m.PutShort(0);
        m.PutByte(1); m.PutInt(20); m.PutByte(1);             // silver, 20, one entry a buy
        m.PutShort(1);                                        // elites
        m.PutString("黄巾精英"); m.PutInt(201); m.PutString(""); m.PutByte(1);
        // eliteEntries and eliteBuys land here. FubenInfo(0, 2) gives an elite with no entries
        // left and two buys.
        m.PutShort(-1); m.PutShort(eliteEntries); m.PutShort(eliteBuys); m.PutShort(10); m.PutInt(0);
        m.PutShort(0);
        m.PutShort(2);                                        // stages
        // Both stages cost 5, the short before the last int, which the choice shows as "(5体力)".
        m.PutString("黄巾之乱"); m.PutInt(101); m.PutString(""); m.PutInt(0); m.PutByte(1); m.PutInt(0); m.PutInt(201); m.PutShort(5); m.PutInt(0);
        m.PutShort(1); m.PutInt(3001); m.PutString("铜钱"); m.PutString("icon_money"); m.PutInt(1); m.PutString("钱");
        m.PutString("讨伐张角"); m.PutInt(102); m.PutString(""); m.PutInt(0); m.PutByte(1); m.PutInt(101); m.PutInt(0); m.PutShort(5); m.PutInt(0);
        m.PutShort(0);
        m.PutShort(1);                                        // chapters
        m.PutInt(1); m.PutString("第一章"); m.PutInt(0); m.PutString("序"); m.PutInt(5); m.PutByte(1); m.PutString("");
        m.PutShort(1);
        // The main stage 11 lists its stages as "101|102".
        m.PutInt(11); m.PutString("涿郡"); m.PutInt(0); m.PutString("涿郡之战"); m.PutString("101|102");
        m.PutInt(102);                                        // the stage open now
        // A single rating: stage 101 with 3 stars.
        m.PutShort(1); m.PutInt(101); m.PutShort(3);          // ratings
        m.PutShort(10); m.PutShort(20); m.PutShort(30); m.PutFloat(1f);
        return m;
    }

    /// <summary>The scene reply SetSceneData reads for an instance, the role alone in it.</summary>
    public static Message FubenScene(int serverScene, string name, byte bigType)
    {
        Message m = new Message();
        m.PutShort(0);
        // The server id is written both as an int and as a long, and the scene resource is named
        // "fuben" plus the id. bigType varies by test: 2 and 5 for stages, 21 for the limit tower,
        // 7 for the arena.
        m.PutInt(serverScene); m.PutLong(serverScene); m.PutInt(-1); m.PutString(name); m.PutByte(bigType); m.PutByte(0); m.PutString("fuben" + serverScene);
        m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0);
        m.PutInt(256); m.PutInt(256); m.PutFloat(0); m.PutFloat(45); m.PutFloat(10); m.PutByte(0); m.PutShort(0); m.PutShort(-1);
        m.PutByte(0); m.PutByte(0); m.PutByte(0); m.PutString(""); m.PutString(""); m.PutString("");
        m.PutShort(0); m.PutShort(0);                         // npcs, events
        m.PutInt(serverScene); m.PutShort(0);                 // scene data id, skill visuals
        // One player follows: the role, with id 1001 and name 无名侠客, the name chat lines show in
        // brackets.
        m.PutShort(1);
        m.PutLong(1001); m.PutString("无名侠客"); m.PutByte(0); m.PutString("moushi"); m.PutByte(0); m.PutString("head_moushi");
        m.PutByte(4); m.PutByte(1); m.PutByte(0); m.PutInt(0); m.PutShort(1);
        m.PutInt(500); m.PutInt(200); m.PutInt(500); m.PutInt(200); m.PutInt(5); m.PutInt(2); m.PutInt(50); m.PutInt(20);
        m.PutFloat(1); m.PutFloat(5); m.PutInt(0); m.PutInt(100); m.PutInt(10); m.PutInt(10); m.PutInt(0); m.PutInt(0); m.PutInt(0);
        m.PutFloat(1); m.PutByte(0); m.PutByte(0); m.PutShort(0); m.PutByte(0); m.PutFloat(0); m.PutFloat(0);
        m.PutString(""); m.PutByte(0); m.PutString(""); m.PutShort(0); m.PutShort(0); m.PutInt(0); m.PutShort(0);
        m.PutShort(0);                                        // monsters
        return m;
    }

    /// <summary>The scene reply SetSceneData reads for a normal scene, nobody else in it.</summary>
    public static Message NormalScene(int serverScene, string name)
    {
        Message m = new Message();
        m.PutShort(0);
        // A normal scene has big type 1, a "city" resource name and three floats where the
        // instance has six, and it lists no players or monsters.
        m.PutInt(serverScene); m.PutLong(serverScene); m.PutInt(-1); m.PutString(name); m.PutByte(1); m.PutByte(0); m.PutString("city" + serverScene);
        m.PutFloat(0); m.PutFloat(0); m.PutFloat(0);
        m.PutInt(256); m.PutInt(256); m.PutFloat(0); m.PutFloat(45); m.PutFloat(10); m.PutByte(0); m.PutShort(0); m.PutShort(-1);
        m.PutByte(0); m.PutByte(0); m.PutByte(0); m.PutString(""); m.PutString(""); m.PutString("");
        m.PutShort(0); m.PutShort(0);                         // npcs, events
        m.PutShort(0);                                        // players
        return m;
    }

    /// <summary>Runs frames until the scene of that server id is loaded and the server took the role in.</summary>
    public static bool SceneReady(int serverScene)
    {
        // Allows up to 900 frames. All four conditions must hold together: the right server scene,
        // the game loop status, the ready flag and no load still running.
        return GameFixture.Frames(900, () => SceneManager.serverSceneID == serverScene
            && Control.gameStatus == Control.STATUS_GAMELOOP && SceneManager.isReady && !Control.sceneManager.isLoadScene);
    }

    /// <summary>The server takes the role to the city 洛阳. Arriving in a city the first time, the game
    /// asks for its lottery bags (and waits for them): the server has none.</summary>
    public static void EnterCity()
    {
        // Clearing the ready flag first makes SceneReady wait for this load instead of passing on
        // the flag the previous scene left.
        SceneManager.isReady = false;
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SCENEDATA, NormalScene(5, "洛阳"));
        Assert.True(SceneReady(5));
        if (!Control.lotteryManager.IsInited)
        {
            GameFixture.Server.Expect(MessageInfo4.C2S_REQUEST_LOTTERIES);
            Message none = new Message();
            // An empty lottery reply: result 0 and zero counts. It is enough to set
            // lotteryManager.IsInited, so later city entries skip this exchange.
            none.PutShort(0); none.PutShort(0); none.PutByte(0); none.PutByte(0); none.PutByte(0); none.PutInt(0);
            GameFixture.Server.Send(MessageInfo4.S2C_RESPONSE_LOTTERIES, none);
            Assert.True(GameFixture.Frames(100, () => Control.lotteryManager.IsInited));
        }
    }

    /// <summary>Back to the guide instance the role started in, the way the game asks for it.</summary>
    public static void BackToGuide()
    {
        SceneManager.isReady = false;
        // Asks the way the game does, then waits for scene 1 and 30 more frames for the scene to
        // settle.
        Control.sceneManager.HandleLoginFuben(true, -1);
        Assert.True(SceneReady(1));
        GameFixture.Frames(30, () => false);
    }

    /// <summary>Clicks the last button drawn before the entry with that text.</summary>
    public static void ClickButtonBefore(string text)
    {
        // Keeps the last button seen and stops at the first entry whose text matches exactly. For
        // example, the elite tab is the button drawn just before "普通 ".
        GUIRecord.Entry button = null;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Text == text) break;
            if (e.Kind == "button") button = e;
        }
        Assert.NotNull(button);
        GUIRecord.Click(button.Rect.x + button.Rect.width / 2, button.Rect.y + button.Rect.height / 2);
        Host.Frame();
    }

    /// <summary>Clicks the first button drawn after the entry with that text.</summary>
    public static void ClickButtonAfter(string text)
    {
        // Needs an exact text match, unlike the version in ChatTests, which only needs the label
        // to contain the text.
        bool seen = false;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Text == text) seen = true;
            else if (seen && e.Kind == "button")
            {
                GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
                Host.Frame();
                return;
            }
        }
        Assert.Fail("no button after " + text);
    }

    /// <summary>Opens the stage map with fresh stage data and then the stage choice of its main stage.</summary>
    static void OpenStageChoice(Message info)
    {
        // Clearing the cached stage data makes opening the map send C_2_S_FUBEN. Clearing the
        // server's record first lets Expect find that request.
        FubenMapGUI.ClearFubenInfo();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(FubenMapGUI.Instance());
        GameFixture.Server.Expect(MessageType.C_2_S_FUBEN);
        GameFixture.Server.Send(MessageType.S_2_C_FUBEN, info);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("第一章")));
        // Clicking the main stage texture opens its choice, which lists stage 102 with its cost.
        Assert.True(GameFixture.Click("sys1_fuben_guanka01_up"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("讨伐张角(5体力)")));
    }

    [Fact]
    public void AStageChosenOnTheMapLoadsItsSceneRatesItOnCompletionAndIsLeft()
    {
        OpenStageChoice(FubenInfo());
        Assert.Empty(PeopleLayoutTests.UnreachableOnTop());
        // The recommended power shown beside its label is 0.
        Assert.True(GameFixture.Beside("推荐战力：", "0"));
        ClickButtonBefore("讨伐张角(5体力)");
        // With the script removed, the server does not answer FUBEN_REQ on its own, so the test
        // can check the request and send its own scene reply. The finally block puts the script
        // back.
        GameServer.ReplyScript script = GameFixture.Server.Script;
        GameFixture.Server.Script = null;
        try
        {
            Assert.True(GameFixture.Click("快速"));
            Assert.Equal(102, GameFixture.Server.Expect(MessageID.FUBEN_REQ).GetInt());
        }
        finally
        {
            GameFixture.Server.Script = script;
        }
        GameFixture.Server.Send(MessageID.FUBEN_REP, FubenScene(102, "讨伐张角", 5));
        Assert.True(SceneReady(102));
        Assert.Equal("讨伐张角", Control.sceneManager.sceneName);
        // Inside an instance, PlayerManager.isInScene is false; after the city is entered further
        // down it is true.
        Assert.False(PlayerManager.isInScene);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("讨伐张角")));

        // The server's result: 4 stars, 300 gold and two coins.
        Message done = new Message();
        // Result 0, an empty string, 4 stars, then one currency reward (Huangjin, 300) and one
        // item (3001, count 2).
        done.PutShort(0); done.PutString(""); done.PutByte(4); done.PutByte(0); done.PutShort(0);
        done.PutShort(1); done.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); done.PutInt(300);
        done.PutShort(1); done.PutInt(3001); done.PutString("铜钱"); done.PutByte(1); done.PutString("icon_money"); done.PutShort(2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_FUBENCOMPLETESYNC, done);
        Assert.True(GameFixture.Frames(600, () => GameFixture.Shows("奖励结算")));
        Assert.True(GameFixture.Shows("300"));
        // The Huangjin reward adds 300 to the role's iGold, and stage 102 is marked finished with
        // rating 4.
        Assert.Equal(gold + 300, PlayerManager.player.iGold);
        Assert.True(FubenMapGUI.IsCrossingFinish(102));
        Assert.Equal(4, FubenMapGUI.GetCrossingApp(102));
        // The button after the stars label closes the result window, GUI 110.
        ClickButtonAfter("战斗评星：");
        Assert.Null(Control.guiManager.FindGUI(110));

        // Leaving through the helper: the server lets the role out and sends the city it goes back to.
        Assert.True(GameFixture.Click("sys1_zjm_xiaozhushou"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("离开副本")));
        Assert.True(GameFixture.Click("离开副本"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("是否离开副本?")));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("确定"));
        // Confirming the leave sends C_2_S_LOGOUT_FUBEN. A reply of 0 lets the role out, and the
        // server then sends the city, handled by EnterCity.
        GameFixture.Server.Expect(MessageType.C_2_S_LOGOUT_FUBEN);
        Message left = new Message();
        left.PutShort(0);
        GameFixture.Server.Send(MessageInfo2.S2C_LOGOUT_FUBEN, left);
        EnterCity();
        Assert.True(PlayerManager.isInScene);
        Assert.Equal("洛阳", Control.sceneManager.sceneName);
        BackToGuide();
    }

    /// <summary>Stage 101 has a story (make_tables.py, ti_juqing_xinxi): entering the stage plays its dialog,
    /// a click anywhere on it (a corner, the middle) shows the next line, and one on the last closes it on the stage.</summary>
    [Fact]
    public void EnteringAStageWithAStoryPlaysItToItsEnd()
    {
        GameFixture.Server.Send(MessageID.FUBEN_REP, FubenScene(101, "黄巾之乱", 2));
        Assert.True(SceneReady(101));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("黄巾贼作乱，正在攻城！")));
        Assert.True(GameFixture.Shows("义军校尉"));
        // A click near the bottom left corner at (4, 476) moves the dialog on a line. On the last
        // line, a click in the middle closes the dialog window (61).
        GUIRecord.Click(4, 476);
        Host.Frame();
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("我来助你平乱！")));
        Assert.True(GameFixture.Shows(PlayerManager.player.strName));
        GUIRecord.Click(400, 240);
        Host.Frame();
        Assert.Null(Control.guiManager.FindGUI(61));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("黄巾之乱")));
    }

    [Fact]
    public void LeavingRefusedDuringAFightWaitsTheGivenTimeAndAsksAgain()
    {
        GameFixture.Server.Clear();
        // A refused leave (-1) carries a wait in seconds, 0.5 here. The fight GUI counts it down
        // instead of asking again at once.
        Control.playerManager.HandleLogoutFuben(true);
        GameFixture.Server.Expect(MessageType.C_2_S_LOGOUT_FUBEN);
        Message refused = new Message();
        refused.PutShort(-1);
        refused.PutFloat(0.5f);
        GameFixture.Server.Send(MessageInfo2.S2C_LOGOUT_FUBEN, refused);
        Assert.True(GameFixture.Frames(100, () => Control.fightGUI.fFubenCountDownTime > 0));
        // No second request may go out while the countdown runs. Expect then lets the half second
        // pass, the request is sent again, and the countdown is back at 0.
        Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_LOGOUT_FUBEN));
        GameFixture.Server.Expect(MessageType.C_2_S_LOGOUT_FUBEN);
        Assert.Equal(0, Control.fightGUI.fFubenCountDownTime);
    }

    [Fact]
    public void AnEliteStageOutOfEntriesSellsMoreForSilverAndThenStarts()
    {
        // FubenInfo(0, 2): no elite entries left, two buys available, each buy 20 silver ingots
        // for one entry.
        OpenStageChoice(FubenInfo(0, 2));
        ClickButtonBefore("普通 ");             // the elite tab
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("剩余次数:")));
        Assert.True(GameFixture.Shows("0"));

        // Without ingots the question only offers a recharge.
        PlayerManager.player.iYinPiao = 0;
        PlayerManager.player.iIngot = 0;
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("快速"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("次数不足,是否花费20银元宝购买1次\n\n(银元宝不足时将扣除等值金元宝)")));
        Assert.True(GameFixture.Click("确定"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("您的元宝数量不足，是否马上充值？")));
        Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_BUY_ECOUNT));
        Assert.True(GameFixture.Click("取消"));
        Assert.True(GameFixture.Click("取消"));

        // With 50 silver the buy goes through: a request naming elite 201, then a reply (result 0,
        // id 201, two bytes) that takes 20 silver (50 to 30) and sets one entry.
        PlayerManager.player.iYinPiao = 50;
        Assert.True(GameFixture.Click("快速"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("确定")));
        Assert.True(GameFixture.Click("确定"));
        Assert.Equal(201, GameFixture.Server.Expect(MessageType.C_2_S_BUY_ECOUNT).GetInt());
        Message bought = new Message();
        bought.PutShort(0); bought.PutInt(201); bought.PutByte(1); bought.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BUYELITENUM, bought);
        Assert.True(GameFixture.Frames(100, () => PlayerManager.player.iYinPiao == 30));
        Assert.Equal(1, FubenMapGUI.GetEliteFuben(201).iSurpTime);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("1")));

        // As in the stage test, the script is removed so the elite's FUBEN_REQ can be checked and
        // answered by the test itself.
        GameServer.ReplyScript script = GameFixture.Server.Script;
        GameFixture.Server.Script = null;
        try
        {
            Assert.True(GameFixture.Click("快速"));
            Assert.Equal(201, GameFixture.Server.Expect(MessageID.FUBEN_REQ).GetInt());
        }
        finally
        {
            GameFixture.Server.Script = script;
        }
        // Taken into the elite scene, the role has used the entry.
        GameFixture.Server.Send(MessageID.FUBEN_REP, FubenScene(201, "黄巾精英", 5));
        Assert.True(SceneReady(201));
        // Entering the elite scene uses the one bought entry, leaving 0.
        Assert.Equal(0, FubenMapGUI.GetEliteFuben(201).iSurpTime);
        BackToGuide();
    }

    [Theory]
    [InlineData(-3, "购买次数已用完")]
    [InlineData(-4, "元宝数量不足")]
    public void AnEliteBuyTheServerRefusesShowsWhyAndChangesNothing(short result, string tip)
    {
        OpenStageChoice(FubenInfo(0, 2));
        PlayerManager.player.iYinPiao = 50;
        Message refused = new Message();
        // A refused reply carries only its code: -3 and -4 each show their own tip, and neither
        // silver nor the entry count changes.
        refused.PutShort(result);
        // The tips flag is cleared so this reply's tip can open.
        Control.guiManager.isShowTipsInfoGUI = false;
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BUYELITENUM, refused);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows(tip)));
        Assert.Equal(50, PlayerManager.player.iYinPiao);
        Assert.Equal(0, FubenMapGUI.GetEliteFuben(201).iSurpTime);
    }

    [Fact]
    public void AfterAVipLevelChangeTheStageChoiceRefreshesTheEliteEntries()
    {
        int vip = VIPManager.iPlayerVIPLevel;
        try
        {
            FubenMapGUI.ClearFubenInfo();
            Control.guiManager.OpenGUI(FubenMapGUI.Instance());
            GameFixture.Server.Expect(MessageType.C_2_S_FUBEN);
            GameFixture.Server.Send(MessageType.S_2_C_FUBEN, FubenInfo(0, 0));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("第一章")));
            // Raising the VIP level by one before the stage choice opens makes the game send
            // C_2_S_REFRESH_ECOUNT for elite 201. The reply (0, 201, 4, 2) sets 4 entries and 2
            // buys.
            VIPManager.iPlayerVIPLevel = vip + 1;
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("sys1_fuben_guanka01_up"));
            Assert.Equal(201, GameFixture.Server.Expect(MessageType.C_2_S_REFRESH_ECOUNT).GetInt());
            Message counts = new Message();
            counts.PutShort(0); counts.PutInt(201); counts.PutByte(4); counts.PutByte(2);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REFRESHELITENUM, counts);
            Assert.True(GameFixture.Frames(100, () => FubenMapGUI.GetEliteFuben(201).iSurpTime == 4));
            ClickButtonBefore("普通 ");             // the elite tab
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("4") && GameFixture.Shows("2")));

            // Opened again at the same VIP level, the choice asks nothing.
            Control.guiManager.CloseAllGUI();
            GameFixture.Server.Clear();
            // The stage data is not cleared this time, so the map opens from the cached data
            // without C_2_S_FUBEN. At an unchanged VIP level, no refresh request follows either.
            Control.guiManager.OpenGUI(FubenMapGUI.Instance());
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("第一章")));
            Assert.True(GameFixture.Click("sys1_fuben_guanka01_up"));
            GameFixture.Frames(10, () => false);
            Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_REFRESH_ECOUNT));
        }
        finally
        {
            VIPManager.iPlayerVIPLevel = vip;
        }
    }

    /// <summary>Clicks what asks to enter an instance and returns the instance id the request
    /// names; the server stand-in answers it with the guide instance, which the game loads.</summary>
    public static int EnteredInstance(Func<bool> click)
    {
        // The ready flag is cleared for the same reason as in EnterCity, so SceneReady waits for
        // the load this click causes.
        GameFixture.Server.Clear();
        SceneManager.isReady = false;
        Assert.True(click());
        int id = GameFixture.Server.Expect(MessageID.FUBEN_REQ).GetInt();
        Assert.True(SceneReady(1));
        return id;
    }

    /// <summary>The defence tower list (S_2_C_TOWER_INFO): floor 301 cleared with 3 stars, 302 after it.</summary>
    static Message TowerInfo(byte entries, byte buys)
    {
        Message m = new Message();
        m.PutShort(0);
        // Entries and buys come first, then a byte 0, a price of 10 and a byte 1. The price shows
        // as 10 gold ingots per buy.
        m.PutByte(entries); m.PutByte(buys); m.PutByte(0); m.PutInt(10); m.PutByte(1);
        m.PutShort(2);
        m.PutString("一层"); m.PutInt(301); m.PutString(""); m.PutInt(0); m.PutByte(1); m.PutByte(1); m.PutString("守住城门");
        m.PutString("二层"); m.PutInt(302); m.PutString(""); m.PutInt(301); m.PutByte(1); m.PutByte(1); m.PutString("守住粮仓");
        // One rating: floor 301 with 3 stars, returned by GetCrossingBestAppraisal.
        m.PutShort(1); m.PutInt(301); m.PutShort(3);
        return m;
    }

    static void OpenDefenceTower(byte entries, byte buys)
    {
        ChooseTowerGUI.ClearTowerInfo();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(ChooseTowerGUI.Instance());
        GameFixture.Server.Expect(MessageType.C_2_S_TOWER_INFO);
        GameFixture.Server.Send(MessageType.S_2_C_TOWER_INFO, TowerInfo(entries, buys));
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("一层")));
    }

    [Fact]
    public void TheDefenceTowerShowsItsFloorsAndStartsTheOneInTheMiddle()
    {
        OpenDefenceTower(2, 1);
        Assert.True(GameFixture.Shows("守住城门"));
        Assert.True(GameFixture.Shows("二层"));
        Assert.Equal(3, ChooseTowerGUI.GetCrossingBestAppraisal(301));
        Assert.Equal(301, EnteredInstance(() => GameFixture.Click("快速")));
    }

    [Fact]
    public void TheDefenceTowerOutOfEntriesSellsMoreForGoldIngotsOnlyToWhoHasThem()
    {
        // With 5 gold ingots and 100 silver, the buy still fails into the recharge question: the
        // tower is sold for gold ingots only.
        OpenDefenceTower(0, 1);
        PlayerManager.player.iIngot = 5;
        PlayerManager.player.iYinPiao = 100;
        Assert.True(GameFixture.Click("快速"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("次数不足,是否花费10金元宝购买1次")));
        Assert.True(GameFixture.Click("确定"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("您的元宝数量不足，是否马上充值？")));
        Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_BUY_TCOUNT));
        Assert.True(GameFixture.Click("取消"));
        Assert.True(GameFixture.Click("取消"));

        PlayerManager.player.iIngot = 30;
        Assert.True(GameFixture.Click("快速"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("确定")));
        Assert.True(GameFixture.Click("确定"));
        // The buy request carries the byte 2, which the reply repeats. It takes 10 gold ingots (30
        // to 20) and leaves the silver at 100.
        Assert.Equal(2, GameFixture.Server.Expect(MessageType.C_2_S_BUY_TCOUNT).GetByte());
        Message bought = new Message();
        bought.PutShort(0); bought.PutByte(2); bought.PutByte(1); bought.PutByte(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BUYTOWERNUM, bought);
        Assert.True(GameFixture.Frames(100, () => PlayerManager.player.iIngot == 20));
        Assert.Equal(100, PlayerManager.player.iYinPiao);
        Assert.Equal(301, EnteredInstance(() => GameFixture.Click("快速")));
    }

    [Fact]
    public void TheEndlessTowerOffersTheFloorAfterTheLastOpenedOneAndEntersItAfterAsking()
    {
        ChooseTrialsGUI.FreeData();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(ChooseTrialsGUI.Instance());
        // The request carries the int 1. In the reply, each floor has a name, id, index, previous
        // floor id, level and a string. Only 401 is listed as opened, so the floor offered is 402.
        // That is the one whose required level 99 shows, the level written with floor 403.
        Assert.Equal(1, GameFixture.Server.Expect(MessageType.C_2_S_TRIALS_INFO).GetInt());
        Message m = new Message();
        m.PutShort(0);
        m.PutByte(2); m.PutByte(1); m.PutByte(1); m.PutInt(10); m.PutByte(1);
        m.PutShort(3);
        m.PutString("一层"); m.PutInt(401); m.PutByte(0); m.PutInt(0); m.PutByte(1); m.PutString("");
        m.PutString("二层"); m.PutInt(402); m.PutByte(1); m.PutInt(401); m.PutByte(1); m.PutString("");
        m.PutString("三层"); m.PutInt(403); m.PutByte(2); m.PutInt(402); m.PutByte(99); m.PutString("");
        m.PutShort(1); m.PutInt(401);
        GameFixture.Server.Send(MessageType.S_2_C_TRIALS_INFO, m);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("第2层")));
        Assert.True(GameFixture.Shows("需求等级:99"));
        Assert.True(GameFixture.Click("进入无尽塔"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("确认进入无尽塔?")));
        Assert.Equal(402, EnteredInstance(() => GameFixture.Click("确定")));
    }

    [Fact]
    public void TheLimitTowerEntersTheFloorAfterTheBestRecordAfterAsking()
    {
        ChooseLimitTowerGUI.FreeData();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(ChooseLimitTowerGUI.Instance());
        GameFixture.Server.Expect(MessageType.C_2_S_LIMITTOWER_INFO);
        GameFixture.Server.Send(MessageType.S_2_C_LIMITTOWER_INFO, LimitTowerInfo());
        // The last int of the limit tower data, 65, is floor 501's best time. Entering offers the
        // floor after it, 502, named in the confirm question.
        Assert.True(GameFixture.Frames(100, () => ChooseLimitTowerGUI.GetCrossingBestTime(501) == 65));
        Assert.True(GameFixture.Click("进入极限塔"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("确认进入极限二层?")));
        Assert.Equal(502, EnteredInstance(() => GameFixture.Click("确定")));
    }

    [Fact]
    public void ALimitTowerFloorClearedWithoutStarsStillCountsDownToItsCards()
    {
        GameFixture.Server.Send(MessageID.FUBEN_REP, FubenScene(502, "极限二层", 21));
        Assert.True(SceneReady(502));
        // A result with 0 stars still shows the cleared line and then the preview countdown before
        // the cards.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEASTFUBENCOMPLETE, LimitTowerDone(0, 8000));
        Assert.True(GameFixture.Frames(600, () => GameFixture.Shows("通关<color=yellow>极限二层</color>")));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("预览倒计时：")));
    }

    [Fact]
    public void TheLimitTowersBestRecordShowsTheTimeOfAFloorClearedTheFirstTime()
    {
        ChooseLimitTowerGUI.FreeData();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(ChooseLimitTowerGUI.Instance());
        GameFixture.Server.Expect(MessageType.C_2_S_LIMITTOWER_INFO);
        GameFixture.Server.Send(MessageType.S_2_C_LIMITTOWER_INFO, LimitTowerInfo());
        Assert.True(GameFixture.Frames(100, () => ChooseLimitTowerGUI.GetCrossingBestTime(501) == 65));
        Control.guiManager.CloseAllGUI();
        GameFixture.Server.Send(MessageID.FUBEN_REP, FubenScene(502, "极限二层", 21));
        Assert.True(SceneReady(502));
        // A first clear of 502 with time 8000. When the window is reopened, its 排行榜 shows that
        // time for floor 2.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEASTFUBENCOMPLETE, LimitTowerDone(2, 8000));
        Assert.True(GameFixture.Frames(600, () => GameFixture.Shows("通关<color=yellow>极限二层</color>")));
        Control.guiManager.CloseAllGUI();
        Control.guiManager.OpenGUI(ChooseLimitTowerGUI.Instance());
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("排行榜")));
        Assert.True(GameFixture.Click("排行榜"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("2层-1:20:00")), GUIRecord.Print());
    }

    /// <summary>A limit tower floor's result (16011): the stars and time given, 100 experience, 50 gold,
    /// one free flop and one card.</summary>
    static Message LimitTowerDone(byte stars, int time)
    {
        Message done = new Message();
        // Stars and time come first, then 0, 100 experience and 50 gold, then one free flop and
        // one card (3001, count 2).
        done.PutByte(stars); done.PutInt(time); done.PutInt(0); done.PutInt(100); done.PutInt(50);
        done.PutByte(1); done.PutByte(0); done.PutInt(10);
        done.PutShort(1); done.PutInt(3001); done.PutString("铜钱"); done.PutString("icon_money"); done.PutByte(1); done.PutInt(2);
        return done;
    }

    /// <summary>The limit tower's floors (S_2_C_LIMITTOWER_INFO): three, the third locked; floor 501's
    /// best record 65 s.</summary>
    internal static Message LimitTowerInfo()
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutByte(2); m.PutByte(1); m.PutByte(1); m.PutInt(10); m.PutByte(1);
        m.PutShort(3);
        // Each floor has a name, id, index, previous floor id, a byte, an int and a string. Floor
        // 503 (index 2) follows 502, which follows 501.
        m.PutString("极限一层"); m.PutInt(501); m.PutByte(0); m.PutInt(0); m.PutByte(1); m.PutInt(100); m.PutString("");
        m.PutString("极限二层"); m.PutInt(502); m.PutByte(1); m.PutInt(501); m.PutByte(1); m.PutInt(200); m.PutString("");
        m.PutString("极限三层"); m.PutInt(503); m.PutByte(2); m.PutInt(502); m.PutByte(1); m.PutInt(300); m.PutString("");
        m.PutShort(1); m.PutInt(501); m.PutShort(3); m.PutInt(65);
        return m;
    }

    /// <summary>The hero challenge data (ChallengeDataRes): rank 12, two defenders, one report.</summary>
    internal static Message ChallengeData()
    {
        Message m = new Message();
        m.PutShort(0);
        // Rank 12, then 300, then 5 challenges left today; the screen shows the rank and the
        // remaining count.
        m.PutInt(12); m.PutInt(300); m.PutInt(5);
        // The purchase block: 1 challenge for 10 of currency type 2.
        m.PutByte(1); m.PutByte(10); m.PutByte(2); m.PutInt(3); m.PutInt(21); m.PutInt(300);
        m.PutShort(2);
        m.PutInt(2001); m.PutString("张飞"); m.PutShort(20); m.PutInt(10); m.PutByte(3); m.PutString("head_mengjiang");
        m.PutInt(2002); m.PutString("关羽"); m.PutShort(22); m.PutInt(11); m.PutByte(3); m.PutString("head_mengjiang");
        m.PutShort(1);
        // The single report: 赵云 against the role, id 1001.
        m.PutInt(2003); m.PutString("赵云"); m.PutInt(1001); m.PutString("无名侠客"); m.PutByte(1); m.PutInt(-1);
        return m;
    }

    /// <summary>
    /// Returns null when nothing matches, so callers assert on the result themselves.
    /// </summary>
    static GUIRecord.Entry Find(Func<GUIRecord.Entry, bool> match)
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (match(e)) return e;
        return null;
    }

    [Fact]
    public void TheHeroChallengeListsTheDefendersAndChallengesOne()
    {
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(new ChallengeGUI(0));
        GameFixture.Server.Expect(MessageID.ChallengeDataReq);
        GameFixture.Server.Send(MessageID.ChallengeDataRes, ChallengeData());
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("张飞")));
        Assert.NotNull(Find(e => e.Text != null && e.Text.EndsWith("5") && e.Text.Contains("今日剩余挑战次数")));
        Assert.NotNull(Find(e => e.Text != null && e.Text.EndsWith("12") && e.Text.Contains("我的排名")));
        Assert.Equal(new[] { "张飞", "关羽" }, ChallengeManager.ChallengeDefenders.ConvertAll(d => d.PlayerName));
        Assert.Single(ChallengeManager.ChallengeReports);

        // The challenge button's text holds ">挑战<" inside rich text. The click lands just inside
        // its top left corner.
        GUIRecord.Entry button = Find(e => e.Kind == "button" && e.Text != null && e.Text.Contains(">挑战<"));
        GUIRecord.Click(button.Rect.x + 1, button.Rect.y + 1);
        Host.Frame();
        // The start request names the first defender, 2001. A reply of 0 queues FightReadyGUI to
        // open in the next scene, limited to big type 7. Both are reset at the end so later scene
        // loads open nothing.
        Assert.Equal(2001, GameFixture.Server.Expect(MessageID.ChallengeStartReq).GetInt());
        Message started = new Message();
        started.PutShort(0);
        GameFixture.Server.Send(MessageID.ChallengeStartRes, started);
        Assert.True(GameFixture.Frames(100, () => SceneManager.NextSceneAutoOpenGUI is FightReadyGUI));
        Assert.Equal(7, SceneManager.NextSceneAutoGUIBigTypeLimit);
        SceneManager.NextSceneAutoOpenGUI = null;
        SceneManager.NextSceneAutoGUIBigTypeLimit = 0;
    }

    [Fact]
    public void AReadySyncInTheSameBatchAsTheArenasSceneReplyCountsDownInTheOneReadyWindow()
    {
        GameFixture.Server.Clear();
        GameFixture.Server.Send(MessageID.ChallengeStartRes, m => m.PutShort(0));
        Assert.True(GameFixture.Frames(100, () => SceneManager.NextSceneAutoOpenGUI is FightReadyGUI));
        GameFixture.Server.Send(MessageID.FUBEN_REP, FubenScene(701, "英雄挑战台", 7));
        // A notice waits in the queue each frame, so the ready window the arena's load queues is still
        // unopened when the scene reply (12005) and the ready sync come in one batch.
        Assert.True(GameFixture.Frames(900, () => GameFixture.Server.Sent(MessageInfo3.C2S_ENTER_SCENE)
            || Tip(new TipsInfoGUI(1, 2, "进入擂台", false))));
        // The ready sync: 1, 60 and the current match time. It must start the limit timer, and no
        // separate ready window may remain open.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CHALLENGEREADY, m => { m.PutInt(1); m.PutInt(60); m.PutLong(Utils.GetMatchTime()); });
        Assert.True(GameFixture.Frames(300, () => Control.sceneManager.isLimitTime));
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_FightReadyGUI));
        Control.guiManager.isShowTipsInfoGUI = false;
    }

    /// <summary>
    /// Opens the tip and returns false, so it can sit inside a Frames predicate without ending the
    /// wait.
    /// </summary>
    static bool Tip(IGUI tip)
    {
        Control.guiManager.OpenGUI(tip);
        return false;
    }

    [Fact]
    public void ABundleOfChallengesIsBoughtInTheCurrencyTheDataNames()
    {
        // The data sells 1 challenge for 10 of currency type 2: 金元宝.
        BagTests.AllowVip(10021);
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(new ChallengeGUI(0));
        GameFixture.Server.Expect(MessageID.ChallengeDataReq);
        GameFixture.Server.Send(MessageID.ChallengeDataRes, ChallengeData());
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("张飞")));
        // With no silver and 15 gold ingots, the buy of one challenge is asked in gold ingots
        // (10). The reply (0, 6) takes them, leaving 5.
        PlayerManager.player.iYinPiao = 0;
        PlayerManager.player.iIngot = 15;
        Assert.True(GameFixture.Click("增加挑战次数"));
        Assert.True(GameFixture.Frames(5, () => Find(e => e.Text != null && e.Text.Contains("10金元宝")) != null));
        Assert.True(GameFixture.Click("确定"));
        Assert.Equal(1, GameFixture.Server.Expect(MessageID.ChallengeBuyNumReq).GetInt());
        GameFixture.Server.Send(MessageID.ChallengeBuyNumRes, m => { m.PutShort(0); m.PutInt(6); });
        Assert.True(GameFixture.Frames(100, () => PlayerManager.player.iIngot == 5));
        Control.guiManager.CloseGUI(GUIDef.GUI_ChallengeGUI);
    }

    [Fact]
    public void AChallengeOnAStaleRankShowsWhyAndFetchesTheListAgain()
    {
        Control.guiManager.isShowTipsInfoGUI = false;
        GameFixture.Server.Clear();
        Message stale = new Message();
        // Result -4 (a stale rank) shows its tip and makes the game fetch the challenge data
        // again; no scene change is queued.
        stale.PutShort(-4);
        GameFixture.Server.Send(MessageID.ChallengeStartRes, stale);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("玩家排名过期,请等待刷新!")));
        GameFixture.Server.Expect(MessageID.ChallengeDataReq);
        GameFixture.Server.Send(MessageID.ChallengeDataRes, ChallengeData());
        Assert.Null(SceneManager.NextSceneAutoOpenGUI);

        // With no entries left only the tip shows.
        Control.guiManager.isShowTipsInfoGUI = false;
        GameFixture.Server.Clear();
        Message none = new Message();
        // Result -3 (no challenges left) shows only its tip. Ten more frames pass with no new data
        // request.
        none.PutShort(-3);
        GameFixture.Server.Send(MessageID.ChallengeStartRes, none);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("剩余挑战次数不足,请购买后重试!")));
        GameFixture.Frames(10, () => false);
        Assert.False(GameFixture.Server.Sent(MessageID.ChallengeDataReq));
        Assert.Null(SceneManager.NextSceneAutoOpenGUI);
    }
}
