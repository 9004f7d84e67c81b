/*
 * Drives the running game through scripted server traffic and checks how its activity screens and
 * managers react. Each test clears the recorded requests, makes the client send one (by a click, a
 * chat line or a manager call), claims it with GameFixture.Server.Expect, then answers with a
 * hand-built Message whose fields are laid out in the order the client's handler reads them. It
 * then steps frames until the screen or a manager's static field shows the outcome. ActivityKit
 * supplies the reply header and click helpers that locate widgets by their order in GUIRecord's
 * draw list. Every test puts back the player values, windows and manager state it changed, because
 * all of them share one game instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Small steps the activity and mentorship tests share.</summary>
static class ActivityKit
{
    /// <summary>A reply body: the result code, then the fields in the order the handler reads them.</summary>
    public static Message Reply(short result)
    {
        // Every reply built in this document starts with this short result code. 0 carries the
        // data; the negative codes sent here (-1, -3, -4, -6) lead the client to a tip instead.
        // Those replies carry no further fields, except the refused gathering, which still sends
        // the point's serial.
        Message m = new Message();
        m.PutShort(result);
        return m;
    }

    /// <summary>Runs frames until the screen shows the caption (a tip, a label).</summary>
    public static bool Shown(string caption, int frames = 60)
    {
        // Returns true on the first frame the caption is drawn, so a Shows check made straight
        // after it reads that same frame without waiting again.
        return GameFixture.Frames(frames, () => GameFixture.Shows(caption));
    }

    /// <summary>Clicks the first button drawn after the label with that caption (an unnamed row button).</summary>
    public static bool ClickAfter(string caption)
    {
        // Relies on GUIRecord.Entries being in draw order. Once the caption's entry has been seen,
        // the next button entry is taken as that row's button. Returns false when the caption is
        // absent or no button follows it.
        bool seen = false;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            // The caption test comes first, so an entry whose text equals the caption only marks
            // the start and is never clicked itself.
            if (e.Text == caption) seen = true;
            else if (seen && e.Kind == "button")
            {
                // Clicks the centre of the rectangle, then runs one frame so the GUI handles the
                // click before the caller looks for a sent request or a new window.
                GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
                Host.Frame();
                return true;
            }
        }
        return false;
    }

    /// <summary>Clicks the first text field drawn after the label with that caption, near its right end
    /// (the generated layout lets other cells overlap the rest of it).</summary>
    public static bool ClickAfterField(string caption)
    {
        bool seen = false;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Text == caption) seen = true;
            else if (seen && e.Kind == "field")
            {
                // Clicks ten pixels in from the right edge. For example, a field at x 200 with
                // width 150 is clicked at x 340, clear of cells drawn over its left part.
                GUIRecord.Click(e.Rect.x + e.Rect.width - 10, e.Rect.y + e.Rect.height / 2);
                Host.Frame();
                return true;
            }
        }
        return false;
    }

    /// <summary>Closes the windows a test opened and the tip, leaving the world as it was.</summary>
    public static void CloseAll()
    {
        // The tip window gets its own close call after CloseAllGUI. The three idle frames let both
        // closes reach the screen before the next test starts drawing.
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        GameFixture.Frames(3, () => false);
    }
}

/// <summary>
/// Every class here is in xUnit's "game" collection, so their tests never run in parallel. They
/// share one game and its static managers, which is why each test restores what it changed.
/// </summary>
[Collection("game")]
public class DailyAnswerTests
{
    /// <summary>
    /// Clearing first means the 1600 expectation below can only match the request InitPlayerAnswer
    /// sends now, not one left by an earlier test.
    /// </summary>
    static void OpenWithLeft(int left)
    {
        GameFixture.Server.Clear();
        // As the HUD's quiz button does once its module is open (FightGUI.SwitchModule).
        Control.dailyAnswerManager.InitPlayerAnswer();
        GameFixture.Server.Expect(1600);
        Message m = ActivityKit.Reply(0);
        // Five ints follow the result: 10, 7, 3, 2 and the tries left. The first test's asserts
        // show the first three as iTotalAnswer, iTotalRight and iTotalContinue, since one right
        // answer turns them into 11, 8 and 4.
        m.PutInt(10); m.PutInt(7); m.PutInt(3); m.PutInt(2); m.PutInt(left);
        GameFixture.Server.Send(11600, m);
        // Waiting for the start button's caption is also what lets AskQuestion click it.
        Assert.True(ActivityKit.Shown("答题开始"));
    }

    static void AskQuestion()
    {
        Assert.True(GameFixture.Click("答题开始"));
        GameFixture.Server.Expect(1601);
        Message m = ActivityKit.Reply(0);
        // Question id 77, its text, then 3 options, each a byte key and a label. The keys 5, 6 and
        // 7 differ from the option positions, so the key checked in the sent answer cannot be
        // confused with an index.
        m.PutInt(77); m.PutString("一加一？"); m.PutShort(3);
        m.PutByte(5); m.PutString("一"); m.PutByte(6); m.PutString("二"); m.PutByte(7); m.PutString("三");
        GameFixture.Server.Send(11601, m);
        Assert.True(ActivityKit.Shown("一加一？"));
    }

    [Fact]
    public void ARightAnswerSendsTheChosenKeyAndShowsTheRewardAndAdvancesTheCounters()
    {
        OpenWithLeft(5);
        // "10" and "7" are the first two counters from OpenWithLeft's reply.
        Assert.True(GameFixture.Shows("10") && GameFixture.Shows("7"));
        AskQuestion();
        // Picks the button drawn after the second option's label, whose key in AskQuestion's reply
        // is 6.
        Assert.True(ActivityKit.ClickAfter("二"));
        Assert.True(GameFixture.Click("确定"));
        // The answer request carries the question id (77) and then the chosen key byte (6).
        Message sent = GameFixture.Server.Expect(1602);
        Assert.Equal(77, sent.GetInt());
        Assert.Equal(6, sent.GetByte());

        int gold = PlayerManager.player.iGold;
        Message m = ActivityKit.Reply(0);
        // After the result come a byte 1, a list of one reward (type Huangjin, amount 100) and an
        // empty second list.
        m.PutByte(1);
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(100);
        m.PutShort(0);
        GameFixture.Server.Send(11602, m);
        Assert.True(ActivityKit.Shown("继续答题"));
        Assert.True(GameFixture.Shows("黄金") && GameFixture.Shows("100"));
        // The reward is applied directly to the player: gold rises by exactly the 100 sent.
        Assert.Equal(gold + 100, PlayerManager.player.iGold);
        // The counters move from OpenWithLeft's 10, 7 and 3 to 11, 8 and 4, and tries left drop
        // from 5 to 4.
        Assert.Equal(11, DailyAnswerManager.iTotalAnswer);
        Assert.Equal(8, DailyAnswerManager.iTotalRight);
        Assert.Equal(4, DailyAnswerManager.iTotalContinue);
        Assert.Equal(4, DailyAnswerManager.iTodayLeft);
        ActivityKit.CloseAll();
    }

    [Fact]
    public void NoTriesLeftOnAnswerHidesTheQuestionAndTheStartSendsNothing()
    {
        OpenWithLeft(1);
        AskQuestion();
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Server.Expect(1602);
        // A bare -3 reply: the client shows the out-of-tries tip and goes back to the start
        // screen. It sets iTodayLeft to 0 and leaves iTotalAnswer at 10, because no answer was
        // counted.
        GameFixture.Server.Send(11602, ActivityKit.Reply(-3));
        Assert.True(ActivityKit.Shown("今日答题次数已用完！"));
        Assert.True(ActivityKit.Shown("答题开始"));
        Assert.False(GameFixture.Shows("一加一？"));
        Assert.Equal(0, DailyAnswerManager.iTodayLeft);
        Assert.Equal(10, DailyAnswerManager.iTotalAnswer);

        // After Clear, any 1601 recorded could only come from this click. The ten idle frames give
        // such a request time to appear before the assert says none did.
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("答题开始"));
        GameFixture.Frames(10, () => false);
        Assert.False(GameFixture.Server.Sent(1601));
        ActivityKit.CloseAll();
    }
}

/// <summary>
/// Rank data arrives as 11700 without any request. Promotion answers 1702 with 11702, and the
/// salary claim answers 1701 with 11701.
/// </summary>
[Collection("game")]
public class OfficerTests
{
    /// <summary>The officer data reply: rank 1 of the table, salary not yet taken (50 gold).</summary>
    static Message OfficerData(short result, byte level, string name, string next, int need)
    {
        // The arguments fill in the level, the current and next rank names and the fame needed.
        // The fixed tail carries the salary: a Huangjin amount of 50 and the flag the tests read
        // back as officerReward.iFlag == 1.
        Message m = ActivityKit.Reply(result);
        m.PutByte(level); m.PutString(name); m.PutString(next); m.PutInt(need);
        m.PutByte(0);
        m.PutShort(1);
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(50);
        m.PutShort(0);
        return m;
    }

    /// <summary>Back to the state of a role the server sent no officer data for.</summary>
    static void Restore()
    {
        // Resets the manager and then also nulls the two static attribute fields, so a later test
        // starts with no rank attributes.
        Control.officerManager.Reset();
        OfficerManager.curOfficerAttr = null;
        OfficerManager.nextOfficerAttr = null;
    }

    static void OpenOfficerPanel()
    {
        // The officer panel is opened directly, inside a full-screen window next to an equipment
        // panel, instead of through the HUD.
        Control.guiManager.OpenGUI(new FullScreenGUI(new PlayerEquipGUI(0, 0), new PlayerOfficerGUI(true)));
        Assert.True(ActivityKit.Shown("当前官职属性"));
    }

    [Fact]
    public void TheRankPushedByTheServerFillsThePanelAndPromotingChargesTheOldRankAndShowsTheNext()
    {
        // The wait needs both officerReward and level 1 before iFlag is read.
        GameFixture.Server.Send(11700, OfficerData(0, 1, "九品", "八品", 10));
        Assert.True(GameFixture.Frames(30, () => OfficerManager.officerReward != null && OfficerManager.iOFCLevel == 1));
        Assert.Equal(1, OfficerManager.officerReward.iFlag);

        int gold = PlayerManager.player.iGold, fame = PlayerManager.player.iShengWang;
        // Fame 30 against the 10 needed is drawn as "30/10".
        PlayerManager.player.iShengWang = 30;
        OpenOfficerPanel();
        Assert.True(GameFixture.Shows("30/10") && GameFixture.Shows("50"));
        // Each pair is a label and the value expected beside it. Some labels pad with ordinary or
        // U+3000 ideographic spaces, so they must match exactly. The label is passed as the assert
        // message, so a failure names its row.
        foreach (string[] field in new[] { new[] { "当前官职：", "九品" }, new[] { "声       望：", "30/10" }, new[] { "升官需求：", "100<color=yellow>黄金</color>" }, new[] { "生\u3000\u3000命", "50" } })
            Assert.True(GameFixture.Beside(field[0], field[1]), field[0]);
        // GameFixture.Unreachable must return nothing for the panel's rectangle (x 425, width 375,
        // height 480).
        Assert.Empty(GameFixture.Unreachable(new Rect(425, 0, 375, 480)));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("升官"));
        GameFixture.Server.Expect(1702);

        Message m = ActivityKit.Reply(0);
        // The promotion reply carries the new rank in the same layout as OfficerData's head: level
        // 2, its name, the next name and fame needed 20. Then come a byte 1 and an empty list.
        m.PutByte(2); m.PutString("八品"); m.PutString("七品"); m.PutInt(20);
        m.PutByte(1); m.PutShort(0);
        GameFixture.Server.Send(11702, m);
        Assert.True(ActivityKit.Shown("恭喜您，官衔提升至【八品】!"));
        Assert.Equal(2, OfficerManager.iOFCLevel);
        // Promotion charged the 100 gold shown as the requirement. Fame fell from 30 by the 10
        // needed to 20, so the panel later reads "20/20" against the new need of 20.
        Assert.Equal(gold - 100, PlayerManager.player.iGold);
        Assert.Equal(20, PlayerManager.player.iShengWang);
        Assert.Equal(2, OfficerManager.curOfficerAttr.iLevel);
        Assert.True(ActivityKit.Shown("20/20") && GameFixture.Shows("100"));

        // Gold and fame go back to the values saved at the start, and Restore clears the rank so
        // the other tests see none.
        PlayerManager.player.iGold = gold;
        PlayerManager.player.iShengWang = fame;
        Restore();
        ActivityKit.CloseAll();
    }

    [Fact]
    public void TheSalaryShowsAmongTheDailyRewardsAndClaimingItPaysOnce()
    {
        GameFixture.Server.Send(11700, OfficerData(0, 1, "九品", "八品", 10));
        Assert.True(GameFixture.Frames(30, () => OfficerManager.officerReward != null && OfficerManager.officerReward.iFlag == 1));
        int gold = PlayerManager.player.iGold;
        // Opening RewardMainGUI sends the 1800 request at once. The reply below is a result 0, a
        // byte, two ints and an empty list.
        Control.guiManager.OpenGUI(new RewardMainGUI());
        Assert.True(ActivityKit.Shown("每日奖励"));
        // The VIP tab asks for its data as the window opens; input waits for that answer.
        GameFixture.Server.Expect(1800);
        Message vip = ActivityKit.Reply(0);
        vip.PutByte(0); vip.PutInt(0); vip.PutInt(0); vip.PutShort(0);
        GameFixture.Server.Send(11800, vip);
        // isHaveReq() returning 0 means no sent request still awaits its answer. The two extra
        // frames let the tabs redraw before they are clicked.
        Assert.True(GameFixture.Frames(30, () => MessageHandler.isHaveReq() == 0));
        GameFixture.Frames(2, () => false);
        GameFixture.Click("每日奖励");
        Assert.True(ActivityKit.Shown("官职奖励"));
        GameFixture.Server.Clear();
        // Clearing first lets the 1701 expectation prove that this click sent the claim.
        Assert.True(GameFixture.Click("领取"));
        GameFixture.Server.Expect(1701);

        GameFixture.Server.Send(11701, ActivityKit.Reply(0));
        // The successful claim clears the flag and pays the 50 gold from OfficerData, so gold is
        // the saved value plus 50.
        Assert.True(GameFixture.Frames(30, () => OfficerManager.officerReward.iFlag == 0));
        Assert.Equal(gold + 50, PlayerManager.player.iGold);

        // Pushing the data again sets the flag back to 1. The -4 refusal then shows the
        // already-claimed tip, sets the flag to 0 and pays nothing, so gold stays at +50.
        GameFixture.Server.Send(11700, OfficerData(0, 1, "九品", "八品", 10));
        Assert.True(GameFixture.Frames(30, () => OfficerManager.officerReward.iFlag == 1));
        GameFixture.Server.Send(11701, ActivityKit.Reply(-4));
        Assert.True(ActivityKit.Shown("今日俸禄已领取！"));
        Assert.Equal(0, OfficerManager.officerReward.iFlag);
        Assert.Equal(gold + 50, PlayerManager.player.iGold);
        PlayerManager.player.iGold = gold;
        Restore();
        ActivityKit.CloseAll();
    }
}

/// <summary>
/// The incense panel makes two requests (5200, 5201). Accepting, finishing and the altar's packs
/// each use their own pair, with every reply id 10000 above its request.
/// </summary>
[Collection("game")]
public class FeteTests
{
    /// <summary>Opens the incense panel as its NPC does and answers the two requests it makes.</summary>
    static void OpenReceivePanel(int endTime, byte taken)
    {
        // Both flags are cleared before opening. The panel then sends 5200 and 5201, which this
        // helper expects and answers in that order.
        FeteManager.isInit = false;
        FeteManager.isGetActiviteInfo = false;
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(GUIDef.GUI_FeteReceiveGUI);
        GameFixture.Server.Expect(5200);
        GameFixture.Server.Expect(5201);
        Message m = ActivityKit.Reply(0);
        // The 15200 body is a short 5, a byte 20 and an int 30, then a list of one pack: id 9,
        // byte 10, int 40, short 60, byte 5. The later tests show pack 9 giving 10 stamina for 40
        // devotion with a 60-second cooldown, and finishing at once costing the 20 silver shown.
        m.PutShort(5); m.PutByte(20); m.PutInt(30);
        m.PutShort(1); m.PutInt(9); m.PutByte(10); m.PutInt(40); m.PutShort(60); m.PutByte(5);
        GameFixture.Server.Send(15200, m);
        m = ActivityKit.Reply(0);
        // The end time is in seconds: 3725 is drawn as 01:02:05 (3600 + 120 + 5). After it come a
        // total of 5, 3 left and the taken flag. The panel draws the done count as total minus
        // left, 5 - 3 = 2, hence "2/5".
        m.PutInt(endTime); m.PutShort(5); m.PutShort(3); m.PutByte(taken);
        GameFixture.Server.Send(15201, m);
        Assert.True(GameFixture.Frames(30, () => MessageHandler.isHaveReq() == 0 && GameFixture.Shows("2<color=lime>/5</color>")));
    }

    [Fact]
    public void TakingTheIncenseThenFinishingAtOnceHandsItInForIngotsAndCountsTheRite()
    {
        int silver = PlayerManager.player.iYinPiao, devotion = PlayerManager.player.iQianCheng;
        PlayerManager.player.iYinPiao = 100;
        OpenReceivePanel(3725, 0);
        Assert.True(GameFixture.Shows("01:02:05") && GameFixture.Shows("20"));
        Assert.True(GameFixture.Click("接取圣香"));
        GameFixture.Server.Expect(5202);
        GameFixture.Server.Send(15202, ActivityKit.Reply(0));
        // has_jie turns 1 only after the successful 15202 reply.
        Assert.True(GameFixture.Frames(30, () => FeteManager.has_jie == 1));

        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("立即完成护送"));
        Assert.True(ActivityKit.Shown("确定"));
        Assert.True(GameFixture.Click("确定"));
        // The confirmed finish request starts with a byte 1.
        Assert.Equal(1, GameFixture.Server.Expect(5203).GetByte());
        Message m = ActivityKit.Reply(0);
        // The 15203 body is 15, 2, 70 and 200. Devotion rises by the 15. Tries left and the altar
        // level both read back as 2, so the panel shows 5 - 2 = 3 done. Silver drops from 100 to
        // 80.
        m.PutShort(15); m.PutShort(2); m.PutInt(70); m.PutInt(200);
        GameFixture.Server.Send(15203, m);
        Assert.True(GameFixture.Frames(30, () => FeteManager.has_jie == 0));
        Assert.Equal(2, FeteManager.jie_shengyu_cishu);
        Assert.Equal(2, FeteManager.shengdan_dengji);
        Assert.Equal(devotion + 15, PlayerManager.player.iQianCheng);
        Assert.Equal(80, PlayerManager.player.iYinPiao);
        Assert.True(ActivityKit.Shown("3<color=lime>/5</color>"));

        PlayerManager.player.iYinPiao = silver;
        PlayerManager.player.iQianCheng = devotion;
        ActivityKit.CloseAll();
    }

    [Fact]
    public void GrabbingAStaminaPackFromTheAltarGivesStaminaForDevotionAndStartsItsCooldown()
    {
        int stamina = PlayerManager.player.iTiLi, devotion = PlayerManager.player.iQianCheng;
        PlayerManager.player.iTiLi = 50;
        PlayerManager.player.iQianCheng = 100;
        // Cleared so that the altar button sends 5204 and the wait below can watch
        // isCheckShengtanInfo turn true.
        FeteManager.isCheckShengtanInfo = false;
        FeteManager.isGetTili = false;
        OpenReceivePanel(3725, 0);
        Assert.True(GameFixture.Click("查看圣坛"));
        GameFixture.Server.Expect(5204);
        Message m = ActivityKit.Reply(0);
        // The same 2, 70, 200 tail that the finish reply carries.
        m.PutShort(2); m.PutInt(70); m.PutInt(200);
        GameFixture.Server.Send(15204, m);
        Assert.True(GameFixture.Frames(30, () => MessageHandler.isHaveReq() == 0 && FeteManager.isCheckShengtanInfo));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("抢礼包"));
        GameFixture.Server.Expect(5205);
        m = ActivityKit.Reply(0);
        // The 600 seconds are drawn as "00:10:00". A list of one pack follows: id 9 with 4 left,
        // then a short 0.
        m.PutInt(600); m.PutShort(1); m.PutInt(9); m.PutShort(4); m.PutShort(0);
        GameFixture.Server.Send(15205, m);
        Assert.True(GameFixture.Frames(30, () => MessageHandler.isHaveReq() == 0 && GameFixture.Shows("00:10:00")));
        Assert.Equal(4, FeteManager.libaos[9].shengyu_count);

        Assert.True(GameFixture.Click("抢体力"));
        Message sent = GameFixture.Server.Expect(5206);
        // The grab request names pack 9 and a byte 0.
        Assert.Equal(9, sent.GetInt());
        Assert.Equal(0, sent.GetByte());
        m = ActivityKit.Reply(0);
        // Pack 9 now has 3 left. Stamina goes 50 + 10 = 60 and devotion 100 - 40 = 60. The pack's
        // timer lt starts from 60 seconds, drawn as 00:01:00, or 00:00:59 if a second has already
        // ticked, and the grab button is hidden while it runs.
        m.PutInt(9); m.PutByte(0); m.PutShort(3);
        GameFixture.Server.Send(15206, m);
        Assert.True(GameFixture.Frames(30, () => FeteManager.libaos[9].shengyu_count == 3));
        Assert.Equal(60, PlayerManager.player.iTiLi);
        Assert.Equal(60, PlayerManager.player.iQianCheng);
        Assert.NotNull(FeteManager.libaos[9].lt);
        Assert.True(ActivityKit.Shown("00:01:00") || GameFixture.Shows("00:00:59"));
        Assert.False(GameFixture.Shows("抢体力"));

        PlayerManager.player.iTiLi = stamina;
        PlayerManager.player.iQianCheng = devotion;
        ActivityKit.CloseAll();
    }
}

/// <summary>
/// A gather point takes 2231 to begin, 2232 to stop and a completion message to finish. The point
/// is keyed by guid 900001 and named by serial 7 on the wire.
/// </summary>
[Collection("game")]
public class GatheringTests
{
    /// <summary>The scene's gather points as the server sends them on entering: one herb beside the
    /// player, serial 7, gathered in 2 seconds.</summary>
    static CollectionState SpawnHerb()
    {
        // The point is placed one unit along x from the player, close enough for the gather button
        // to be drawn.
        Vector3 p = PlayerManager.playerPos.position;
        Message m = ActivityKit.Reply(0);
        m.PutShort(1);
        // One point: an int 1, serial 7, guid 900001, then name, icon, model and description
        // strings.
        m.PutInt(1); m.PutInt(7); m.PutLong(900001); m.PutString("草药"); m.PutString("icon"); m.PutString("guai"); m.PutString("一株草药");
        // Gather time 2 seconds, a byte 0, then the position.
        m.PutFloat(2f); m.PutByte(0); m.PutFloat(p.x + 1); m.PutFloat(p.y); m.PutFloat(p.z);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITGATHERPROP, m);
        // collectionObj is keyed by the guid. HandShown then waits for the button whose texture
        // name starts with "UI3/sys1_caiji_".
        Assert.True(GameFixture.Frames(60, () => CollectionManager.collectionObj.ContainsKey(900001)));
        Assert.True(GameFixture.Frames(30, HandShown));
        return CollectionManager.collectionObj[900001].GetComponent<CollectionState>();
    }

    /// <summary>The gathering progress over the point, e.g. "12.5%".</summary>
    static bool Progress(GUIRecord.Entry e)
    {
        // Matches for example "12.5%", but neither "12%" nor "-3.0%": exactly one decimal digit
        // and no sign.
        return e.Text != null && System.Text.RegularExpressions.Regex.IsMatch(e.Text, @"^\d+\.\d%$");
    }

    static bool HandShown()
    {
        return GUIRecord.Entries.Any(e => e.Kind == "button" && e.TextureName != null && e.TextureName.StartsWith("UI3/sys1_caiji_"));
    }

    /// <summary>Leaves the scene's actors as they were (the game drops them when the scene changes).</summary>
    static void Clear()
    {
        // Removes the actor entry by guid, destroys the object if it still exists and frees the
        // manager's resources. Unity performs Destroy at the end of the frame, hence the two idle
        // frames.
        Control.actorManager.allActorScript.Remove(900001);
        if (CollectionManager.collectionObj.ContainsKey(900001)) UnityEngine.Object.Destroy(CollectionManager.collectionObj[900001]);
        Control.collectionManager.FreeResources();
        GameFixture.Frames(2, () => false);
    }

    static void ClickHand()
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "button" && e.TextureName != null && e.TextureName.StartsWith("UI3/sys1_caiji_"))
            {
                GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
                Host.Frame();
                return;
            }
        // Fails the test outright when no gather button is drawn, instead of clicking nothing.
        Assert.Fail("no gather button");
    }

    static void Begin()
    {
        GameFixture.Server.Clear();
        ClickHand();
        Message sent = GameFixture.Server.Expect(2231);
        // The begin request carries the scene id, then serial 7. The reply echoes both, after
        // which STATE_COLLECTING turns true and the percentage appears.
        Assert.Equal((int)SceneManager.sceneID, sent.GetInt());
        Assert.Equal(7, sent.GetInt());
        Message m = ActivityKit.Reply(0);
        m.PutInt((int)SceneManager.sceneID); m.PutInt(7);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEGINGATHERING, m);
        Assert.True(GameFixture.Frames(30, () => CollectionManager.STATE_COLLECTING));
        Assert.True(GameFixture.Frames(30, () => GUIRecord.Entries.Any(Progress)));
    }

    [Fact]
    public void ClickingTheHandBesideAHerbGathersItUntilTheServerCompletesAndRemovesThePoint()
    {
        CollectionState herb = SpawnHerb();
        Begin();
        Message m = ActivityKit.Reply(0);
        // Completion carries serial 7 and a list of one item (id 5001, icon, a byte 1, name).
        m.PutInt(7); m.PutShort(1); m.PutInt(5001); m.PutString("icon"); m.PutByte(1); m.PutString("草药");
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_COMPLETEGATHERING, m);
        Assert.True(GameFixture.Frames(30, () => !CollectionManager.STATE_COLLECTING));
        Assert.False(herb.isCanBeCollected);
        // !herb uses Unity's overloaded truth test, which is false once the object has been
        // destroyed.
        Assert.True(GameFixture.Frames(5, () => !herb));
        Assert.False(HandShown());
        Clear();
    }

    [Fact]
    public void AGatheringTheServerRefusesForAFullBagLeavesTheHerbToGatherAgain()
    {
        CollectionState herb = SpawnHerb();
        Begin();
        // A -3 result still carries serial 7. After the full-bag tip is confirmed, the point stays
        // collectable and the hand comes back.
        Message m = ActivityKit.Reply(-3);
        m.PutInt(7);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_COMPLETEGATHERING, m);
        Assert.True(ActivityKit.Shown("包裹空间不足，采集失败！"));
        Assert.True(GameFixture.Click("确定"));
        Assert.False(CollectionManager.STATE_COLLECTING);
        Assert.True(herb.isCanBeCollected);
        Assert.True(GameFixture.Frames(5, HandShown));
        Clear();
    }

    [Fact]
    public void MovingWhileGatheringTellsTheServerToStopAndTheHandComesBack()
    {
        SpawnHerb();
        Begin();
        GameFixture.Server.Clear();
        // Entering EMove while gathering sends 2232 with the scene id and serial, and clears
        // STATE_COLLECTING before any reply arrives.
        PlayerManager.playerState.ChangeState((int)EStatus.EMove);
        Message sent = GameFixture.Server.Expect(2232);
        Assert.Equal((int)SceneManager.sceneID, sent.GetInt());
        Assert.Equal(7, sent.GetInt());
        Assert.False(CollectionManager.STATE_COLLECTING);
        // Back to idle, so the hand can be drawn again once the interruption reply is handled.
        PlayerManager.playerState.ChangeState((int)EStatus.EIdle);
        Message m = ActivityKit.Reply(0);
        m.PutInt((int)SceneManager.sceneID); m.PutInt(7);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_ENDGATHERING, m);
        Assert.True(ActivityKit.Shown("采集中断！"));
        Assert.True(HandShown());
        Assert.DoesNotContain(GUIRecord.Entries, Progress);
        Clear();
    }
}

[Collection("game")]
public class MoneyTreeTests
{
    static void OpenTree()
    {
        // Clearing first ties the init request expected below to this opening.
        GameFixture.Server.Clear();
        // As the HUD's money tree button does once its module is open (FightGUI.SwitchModule).
        Control.guiManager.OpenGUI(MoneyTreeGUI.Instance());
        GameFixture.Server.Expect(MessageType.C_2_S_INIT_MONEYTREE);
        Message m = ActivityKit.Reply(0);
        // Four ints: 500, 10, 3 and 5. The screen shows 500, 10 and "3/5".
        m.PutInt(500); m.PutInt(10); m.PutInt(3); m.PutInt(5);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_MONEYTREERESULT, m);
        Assert.True(ActivityKit.Shown("3/5"));
    }

    [Fact]
    public void ShakingTheTreePaysSilverForGoldAndCountsDownTheShakes()
    {
        int gold = PlayerManager.player.iGold, silver = PlayerManager.player.iYinPiao;
        PlayerManager.player.iYinPiao = 50;
        OpenTree();
        Assert.True(GameFixture.Shows("500") && GameFixture.Shows("10"));
        Assert.True(GameFixture.Click("摇钱一次"));
        GameFixture.Server.Expect(MessageType.C_2_S_SHAKE_MONEYTREE);
        Message m = ActivityKit.Reply(0);
        // Six ints: 10, 0, 500, 2, 600, 12. Afterwards gold is +500, silver drops from 50 to 40,
        // and the screen shows "2/5", 600 and 12.
        m.PutInt(10); m.PutInt(0); m.PutInt(500); m.PutInt(2); m.PutInt(600); m.PutInt(12);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SHAKEMONEYTREE, m);
        Assert.True(ActivityKit.Shown("2/5"));
        Assert.True(GameFixture.Shows("600") && GameFixture.Shows("12"));
        Assert.Equal(gold + 500, PlayerManager.player.iGold);
        Assert.Equal(40, PlayerManager.player.iYinPiao);

        // A bare -4 only shows the out-of-shakes tip. The count stays "2/5" and gold is unchanged.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SHAKEMONEYTREE, ActivityKit.Reply(-4));
        Assert.True(ActivityKit.Shown("当天摇钱次数已用完"));
        Assert.True(GameFixture.Shows("2/5"));
        Assert.Equal(gold + 500, PlayerManager.player.iGold);
        PlayerManager.player.iGold = gold;
        PlayerManager.player.iYinPiao = silver;
        ActivityKit.CloseAll();
    }

    [Fact]
    public void WithoutIngotsTheShakeButtonSendsNothing()
    {
        int silver = PlayerManager.player.iYinPiao, ingot = PlayerManager.player.iIngot;
        // With silver and ingots both at 5, the click must not send a shake request. The ten idle
        // frames below give one time to appear.
        PlayerManager.player.iYinPiao = 5;
        PlayerManager.player.iIngot = 5;
        OpenTree();
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("摇钱一次"));
        GameFixture.Frames(10, () => false);
        Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_SHAKE_MONEYTREE));
        PlayerManager.player.iYinPiao = silver;
        PlayerManager.player.iIngot = ingot;
        ActivityKit.CloseAll();
    }
}

[Collection("game")]
public class SevenStarTests
{
    /// <summary>Asks whether the scene's 七星台 is underway, as its portal does (StarPortalState): with no
    /// data yet it is not, and the scene's data is asked for (2035) and answered: 3 entries left, two
    /// stages, none passed; the start check (2036) follows.</summary>
    static void AskUnderway()
    {
        // FreeData drops any cached scene data, so the first IsSevenStarUnderway call finds none,
        // returns false and sends 2035.
        Control.sevenStarManager.FreeData();
        GameFixture.Server.Clear();
        Assert.False(Control.sevenStarManager.IsSevenStarUnderway(SceneManager.serverSceneID));
        GameFixture.Server.Expect(2035);
        Message m = ActivityKit.Reply(0);
        // The scene id and 3 entries left, then 2 stages, each a name, an id (801, 802) and a
        // byte. A final int -1 and byte 0 follow.
        m.PutInt(SceneManager.serverSceneID); m.PutShort(3);
        m.PutShort(2);
        m.PutString("一星"); m.PutInt(801); m.PutByte(10);
        m.PutString("二星"); m.PutInt(802); m.PutByte(20);
        m.PutInt(-1); m.PutByte(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITSTAR, m);
        Assert.True(GameFixture.Frames(30, () => Control.sevenStarManager.GetSurplusTime(SceneManager.serverSceneID) == 3));
        // The 2036 check is sent without any further call once the 2035 reply is handled.
        GameFixture.Server.Expect(2036);
    }

    [Fact]
    public void WhenTheServerSaysItHasStartedItIsUnderwayWithNoStagePassed()
    {
        AskUnderway();
        // Until the 2036 reply arrives, the two-argument form still reports that the stage is not
        // underway.
        Assert.False(Control.sevenStarManager.IsSevenStarUnderway(SceneManager.serverSceneID, false));
        Message m = ActivityKit.Reply(0);
        m.PutInt(600);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CHECKSTART, m);
        Assert.True(GameFixture.Frames(30, () => Control.sevenStarManager.IsSevenStarUnderway(SceneManager.serverSceneID, false)));
        // Stage 801 is not completed, matching the none-passed data.
        Assert.False(Control.sevenStarManager.IsSevenStarCompleted(SceneManager.serverSceneID, 801));
        Control.sevenStarManager.FreeData();
        ActivityKit.CloseAll();
    }

    [Fact]
    public void BeforeTheStartItShowsTheTipAndIsNotUnderway()
    {
        AskUnderway();
        // A bare -1 reply shows the not-started tip and leaves the stage not underway.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CHECKSTART, ActivityKit.Reply(-1));
        Assert.True(ActivityKit.Shown("活动还未开始"));
        Assert.False(Control.sevenStarManager.IsSevenStarUnderway(SceneManager.serverSceneID, false));
        Control.sevenStarManager.FreeData();
        ActivityKit.CloseAll();
    }
}

[Collection("game")]
public class RecommendTests
{
    /// <summary>Opens the recommend window as the general window's button does: the server's data has
    /// the squire (country 0, 100 gold to talk to) lit, two officials of country 1 (the second one
    /// callable for 20 ingots, 3 calls left) and 4 slots of which 2 are open, the given props in them.</summary>
    static void OpenRecommend(params (byte slot, long guid, string name, short bigType, int gold)[] props)
    {
        // Reset and Clear give each test the same empty recommend state and a fresh request log.
        Control.recommendManager.Reset();
        GameFixture.Server.Clear();
        // The window asks for the general package when it has none yet (RecommendGUI's Init).
        bool asksPackage = PackageManager.generalPackageProps == null || PackageManager.isNeedUpdateGeneralPackage;
        // asksPackage is read before this call, so it reflects the package state as it was when
        // the window opened.
        Control.recommendManager.InitRecommendData(true, null);
        GameFixture.Server.Expect(MessageInfo1.C2S_INIT_RECOMMEND_DATA);
        Message m = ActivityKit.Reply(0);
        // Two bytes (5, 3) and an int 0, then 3 NPCs. Each NPC is an id, two bytes, a name, a
        // picture, a greeting, a gold cost (100, 200, 300) and an ingot call cost (only the third
        // has one: 20).
        m.PutByte(5); m.PutByte(3); m.PutInt(0);
        m.PutShort(3);
        m.PutInt(0); m.PutByte(0); m.PutByte(1); m.PutString("乡绅"); m.PutString("npc0"); m.PutString("你好"); m.PutInt(100); m.PutInt(0);
        m.PutInt(1); m.PutByte(1); m.PutByte(2); m.PutString("县令"); m.PutString("npc1"); m.PutString("你好"); m.PutInt(200); m.PutInt(0);
        m.PutInt(2); m.PutByte(1); m.PutByte(3); m.PutString("太守"); m.PutString("npc2"); m.PutString("你好"); m.PutInt(300); m.PutInt(20);
        // 4 slots, 2 of them open, then the slot contents built by PutSlot.
        m.PutByte(4); m.PutByte(2);
        m.PutShort((short)props.Length);
        foreach (var p in props) PutSlot(m, p.slot, p.guid, p.name, p.bigType, p.gold);
        GameFixture.Server.Send(MessageInfo1.S2C_INIT_RECOMMEND_DATA, m);
        Assert.True(ActivityKit.Shown("自动引荐"));
        if (asksPackage)
        {
            // The package request carries iEnumPackage[4]. The reply names that package, then
            // sends 10, 10 and an empty list.
            Assert.Equal(PackageManager.iEnumPackage[4], GameFixture.Server.Expect(MessageInfo1.C2S_UPDATE_PACKAGE).GetByte());
            m = ActivityKit.Reply(0);
            m.PutByte((byte)PackageManager.iEnumPackage[4]); m.PutShort(10); m.PutShort(10); m.PutShort(0);
            GameFixture.Server.Send(MessageInfo1.S2C_UPDATE_PACKAGE, m);
        }
        // On timeout the assert message names the protocol still awaited.
        Assert.True(GameFixture.Frames(30, () => MessageHandler.isHaveReq() == 0), "waiting for " + MessageHandler.GetReqProtocol());
        GameFixture.Frames(2, () => false);
    }

    static void PutSlot(Message m, byte slot, long guid, string name, short bigType, int gold)
    {
        // Slot layout: slot byte, guid, an int 3001, name, icon, big type, a byte 4, a short 1 and
        // the sell price in gold.
        m.PutByte(slot); m.PutLong(guid); m.PutInt(3001); m.PutString(name); m.PutString("icon"); m.PutShort(bigType); m.PutByte(4); m.PutShort(1); m.PutInt(gold);
    }

    /// <summary>Clicks the last button drawn before the caption (an NPC's picture before its cost).</summary>
    static void ClickBefore(string caption)
    {
        // Keeps overwriting with each button until the caption's entry stops the loop, so the last
        // button drawn before the caption is clicked.
        GUIRecord.Entry button = null;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Text == caption) break;
            if (e.Kind == "button") button = e;
        }
        GUIRecord.Click(button.Rect.x + button.Rect.width / 2, button.Rect.y + button.Rect.height / 2);
        Host.Frame();
    }

    /// <summary>Talks to the squire: he asks 100 gold, introduces the player to the first official and
    /// leaves a general in slot 1.</summary>
    static void TalkToSquire()
    {
        ClickBefore("100");
        // Clicking the squire's picture sends his NPC id, 0.
        Assert.Equal(0, GameFixture.Server.Expect(MessageInfo1.C2S_REQUEST_RECOMMEND).GetInt());
        Message m = ActivityKit.Reply(0);
        // NPC 0, 100 gold charged and next NPC 1, then a general entry and a list of one slot.
        // Slot 1 holds guid 7001 and lands in recommendProps[0], so slot n is index n - 1.
        m.PutInt(0); m.PutInt(100); m.PutInt(1);
        m.PutString("张飞"); m.PutByte(4); m.PutShort(1); m.PutInt(0);
        m.PutShort(1);
        PutSlot(m, 1, 7001, "张飞", (short)PackageManager.iEnumBigType[7], 0);
        GameFixture.Server.Send(MessageInfo1.S2C_REQUEST_RECOMMEND, m);
        Assert.True(GameFixture.Frames(30, () => RecommendManager.recommendProps[0].id == 7001));
    }

    [Fact]
    public void TalkingToTheSquireCostsGoldLightsTheNextNpcAndTheGeneralIsPickedUpWithOneKey()
    {
        int gold = PlayerManager.player.iGold;
        OpenRecommend();
        TalkToSquire();
        Assert.Equal(gold - 100, PlayerManager.player.iGold);
        // The current NPC moves to entry 1, the next official.
        Assert.Same(RecommendManager.recommendNPC[1], RecommendManager.curTalkNPC);
        Assert.True(RecommendManager.isLightOtherNPC);
        Assert.Equal(2, RecommendManager.appearedPTNPC.Count);
        Assert.True(RecommendManager.isPickBtnEnable);
        Assert.True(ActivityKit.Shown("张飞") && ActivityKit.Shown("200"));

        Assert.True(GameFixture.Click("一键拾取"));
        GameFixture.Server.Expect(MessageInfo1.C2S_GET_RECOMMEND_ONEKEY);
        // After the one-key reply, slot 1's entry reads id -1 (empty). The pick button is disabled
        // and the recommend button enabled.
        Message m = ActivityKit.Reply(0);
        m.PutByte(2);
        GameFixture.Server.Send(MessageInfo1.S2C_GET_RECOMMEND_ONEKEY, m);
        Assert.True(GameFixture.Frames(30, () => RecommendManager.recommendProps[0].id == -1));
        Assert.False(RecommendManager.isPickBtnEnable);
        Assert.True(RecommendManager.isRecommBtnEnable);
        PlayerManager.player.iGold = gold;
        ActivityKit.CloseAll();
        Control.recommendManager.Reset();
    }

    [Fact]
    public void CallingAnUnlitOfficialAfterConfirmingLightsHimAndCostsIngotsAndACall()
    {
        int gold = PlayerManager.player.iGold, ingot = PlayerManager.player.iIngot;
        PlayerManager.player.iIngot = 100;
        OpenRecommend();
        TalkToSquire();
        Assert.True(ActivityKit.Shown("召唤"));
        GameFixture.Server.Clear();
        // Calling needs a confirm. The request then carries NPC id 2.
        Assert.True(GameFixture.Click("召唤"));
        Assert.True(ActivityKit.Shown("确定"));
        Assert.True(GameFixture.Click("确定"));
        Assert.Equal(2, GameFixture.Server.Expect(MessageInfo1.C2S_CALL_RECOMMEND_NPC).GetInt());
        // The reply gives NPC 2, 20 ingots, then a 0, an empty general and a byte 0. Ingots go
        // from 100 to 80 and calls left from 3 to 2. NPC 2 is lit and becomes the current one, and
        // NPC 1 is unlit.
        Message m = ActivityKit.Reply(0);
        m.PutInt(2); m.PutInt(20); m.PutInt(0); m.PutLong(0); m.PutString(""); m.PutByte(0);
        GameFixture.Server.Send(MessageInfo1.S2C_CALL_RECOMMEND_NPC, m);
        Assert.True(GameFixture.Frames(30, () => RecommendManager.iLeftCallTimes == 2));
        Assert.Equal(80, PlayerManager.player.iIngot);
        Assert.True(RecommendManager.recommendNPC[2].isLight);
        Assert.False(RecommendManager.recommendNPC[1].isLight);
        Assert.Same(RecommendManager.recommendNPC[2], RecommendManager.curTalkNPC);

        // A bare -6 shows the no-calls tip and sets calls left to 0, with no further ingot charge.
        GameFixture.Server.Send(MessageInfo1.S2C_CALL_RECOMMEND_NPC, ActivityKit.Reply(-6));
        Assert.True(ActivityKit.Shown("今日召唤次数已用完！"));
        Assert.Equal(0, RecommendManager.iLeftCallTimes);
        Assert.Equal(80, PlayerManager.player.iIngot);
        PlayerManager.player.iGold = gold;
        PlayerManager.player.iIngot = ingot;
        ActivityKit.CloseAll();
        Control.recommendManager.Reset();
    }

    [Fact]
    public void OneKeySellTurnsTheItemsInTheSlotsIntoGold()
    {
        int gold = PlayerManager.player.iGold;
        // The prop sits in slot 2, which is recommendProps[1], and sells for 60 gold.
        OpenRecommend((2, 7002, "铁剑", (short)PackageManager.iEnumBigType[3], 60));
        Assert.True(RecommendManager.isSellBtnEnable);
        Assert.True(ActivityKit.Shown("铁剑"));
        Assert.True(GameFixture.Click("一键卖出"));
        GameFixture.Server.Expect(MessageInfo1.C2S_SELL_RECOMMEND_ONEKEY);
        Message m = ActivityKit.Reply(0);
        m.PutInt(60);
        GameFixture.Server.Send(MessageInfo1.S2C_SELL_RECOMMEND_ONEKEY, m);
        // Selling empties slot 2, adds the 60 gold and disables the sell button.
        Assert.True(GameFixture.Frames(30, () => RecommendManager.recommendProps[1].id == -1));
        Assert.Equal(gold + 60, PlayerManager.player.iGold);
        Assert.False(RecommendManager.isSellBtnEnable);
        PlayerManager.player.iGold = gold;
        ActivityKit.CloseAll();
        Control.recommendManager.Reset();
    }

    [Fact]
    public void WithoutTheGoldTheSquireAsksNothingAndTheMoneyTreeIsOffered()
    {
        int gold = PlayerManager.player.iGold;
        // 50 gold is below the squire's 100. The click offers the money tree and sends no request.
        PlayerManager.player.iGold = 50;
        OpenRecommend();
        GameFixture.Server.Clear();
        ClickBefore("100");
        Assert.True(ActivityKit.Shown("<color=red>黄金不足！</color>是否使用摇钱树？"));
        Assert.False(GameFixture.Server.Sent(MessageInfo1.C2S_REQUEST_RECOMMEND));
        Assert.Equal(50, PlayerManager.player.iGold);
        PlayerManager.player.iGold = gold;
        ActivityKit.CloseAll();
        Control.recommendManager.Reset();
    }
}

[Collection("game")]
public class GMTests
{
    /// <summary>The server's GM command list: one group with the add-item command (two parameters).</summary>
    static Message CommandList()
    {
        Message m = ActivityKit.Reply(0);
        m.PutShort(1);
        m.PutInt(1); m.PutString("物品");
        m.PutShort(1);
        // Group 1 holds command 7, with its name, label, usage and parameter strings. The form's
        // field labels checked later match the usage words after the command name, each followed
        // by a full-width colon.
        m.PutInt(7); m.PutString("additem"); m.PutString("添加物品"); m.PutString("additem 物品ID 数量"); m.PutString(""); m.PutString("id num"); m.PutString("");
        return m;
    }

    /// <summary>Types into the parameter field labelled with that caption (the field drawn after it).</summary>
    static void TypeInto(string label, string text)
    {
        // Clicks the field after its label so keyboard focus lands there, types, then runs a frame
        // for the text to be taken in.
        Assert.True(ActivityKit.ClickAfterField(label));
        GUIRecord.Type(text);
        Host.Frame();
    }

    [Fact]
    public void ADollarInChatOpensTheCommandListAndAFilledFormIsSentAsACommand()
    {
        Control.gmSystemManager.ClearGM();
        GameFixture.Server.Clear();
        // A lone "$" in world chat sends the command-list request 4001 instead of a chat message.
        Assert.True(ChatSystemManager.SendChatMessage(true, "$", ChatMessageChannel.EMSGTYPE_WORLD));
        GameFixture.Server.Expect(4001);
        GameFixture.Server.Send(14001, CommandList());
        Assert.True(ActivityKit.Shown("物品"));
        Assert.True(GameFixture.Click("物品"));
        Assert.True(ActivityKit.Shown("添加物品"));
        Assert.True(GameFixture.Click("添加物品"));
        Assert.True(ActivityKit.Shown("物品ID："));
        TypeInto("物品ID：", "3001");
        TypeInto("数量：", "5");
        Assert.True(GameFixture.Click("发送"));
        // The form sends "$", the command name and each parameter, joined by U+001F.
        Assert.Equal("$additem\u001f3001\u001f5", GameFixture.Server.Expect(4000).GetString());
        Assert.True(ActivityKit.Shown("命令发送成功！"));

        Message m = ActivityKit.Reply(0);
        m.PutString("添加成功");
        GameFixture.Server.Send(14000, m);
        Assert.True(ActivityKit.Shown("添加成功"));
        ActivityKit.CloseAll();
    }

    [Fact]
    public void ACommandTypedInChatGoesToTheServerAndNotIntoTheChat()
    {
        GameFixture.Server.Clear();
        // The double space yields no empty part: the typed line produces exactly the form's
        // string.
        Assert.True(ChatSystemManager.SendChatMessage(true, "$additem 3001  5", ChatMessageChannel.EMSGTYPE_WORLD));
        Assert.Equal("$additem\u001f3001\u001f5", GameFixture.Server.Expect(4000).GetString());
        GameFixture.Frames(5, () => false);
        // Neither the list request 4001 nor the chat request 3000 is sent for a full command line.
        Assert.False(GameFixture.Server.Sent(4001));
        Assert.False(GameFixture.Server.Sent(3000));
    }
}

[Collection("game")]
public class MechanismTests
{
    const long Chest = 70001;

    /// <summary>
    /// SpawnChest sets stood, and WalkIntoTrigger and Leave both measure from it.
    /// </summary>
    static Vector3 stood;                               // where the player stood when the chest came

    /// <summary>The scene's mechanisms as the server sends them: the chest (mechanism 501 of the table, its
    /// trigger sphere of radius 3) five steps from the player.</summary>
    static MechanismState SpawnChest()
    {
        Vector3 p = stood = PlayerManager.playerPos.position;
        Message m = ActivityKit.Reply(0);
        m.PutShort(1);
        // The chest is 5 units along x from the player. Four floats, two bytes and two -1 ints
        // follow the position.
        m.PutLong(Chest); m.PutInt(501); m.PutFloat(p.x + 5); m.PutFloat(p.y); m.PutFloat(p.z);
        m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(1); m.PutByte(1); m.PutByte(0); m.PutInt(-1); m.PutInt(-1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITMECHANISM, m);
        Assert.True(GameFixture.Frames(30, () => MechanismManager.MechanismStates.ContainsKey(Chest)));
        return MechanismManager.MechanismStates[Chest];
    }

    /// <summary>The player steps into the chest's trigger sphere (the engine tells the trigger area), or
    /// with "OnTriggerExit" back to where it stood.</summary>
    static void WalkIntoTrigger(MechanismState chest, string message = "OnTriggerEnter")
    {
        // Waits for the TriggerArea child, which only exists some frames after the chest spawns.
        Assert.True(GameFixture.Frames(30, () => chest.transform.FindChild("TriggerArea") != null));
        // Entering puts the player at stood + 3 on x, 2 units from the chest at +5 and so inside
        // its radius of 3. Leaving puts the player back at stood, 5 units away.
        PlayerManager.playerState.transform.position = stood + new Vector3(message == "OnTriggerEnter" ? 3 : 0, 0, 0);
        GameFixture.Frames(2, () => false);
    }

    static bool HandShown()
    {
        return GUIRecord.Entries.Any(e => e.Kind == "button" && e.TextureName != null && e.TextureName.StartsWith("UI3/sys1_caiji_"));
    }

    static bool Progress()
    {
        // Unlike the gathering check, this pattern also accepts a leading minus sign.
        return GUIRecord.Entries.Any(e => e.Text != null && System.Text.RegularExpressions.Regex.IsMatch(e.Text, @"^-?\d+\.\d%$"));
    }

    /// <summary>The server's answer to a use of the chest by this player: type 1 started, 3 done (with
    /// the rewards), 2 interrupted.</summary>
    static Message UseReply(short result, short type, params (byte kind, int value)[] rewards)
    {
        Message m = ActivityKit.Reply(result);
        // The fields mirror the use request: the server scene id, scene id, chest guid, 601 and
        // the type. The player's id and a reward list follow.
        m.PutInt(SceneManager.serverSceneID); m.PutLong(SceneManager.sceneID); m.PutLong(Chest); m.PutInt(601); m.PutShort(type);
        m.PutInt((int)PlayerManager.player.id);
        m.PutShort((short)rewards.Length);
        foreach (var r in rewards) { m.PutByte(r.kind); m.PutInt(r.value); }
        return m;
    }

    /// <summary>Drops the scene's mechanisms as leaving the scene does.</summary>
    static void Leave(MechanismState chest)
    {
        // Clears the manager's table first, so nothing still refers to the chest when it is
        // destroyed at the end of the frame.
        MechanismManager.Clear();
        PlayerManager.playerState.transform.position = stood;
        UnityEngine.Object.Destroy(chest.gameObject);
        GameFixture.Frames(2, () => false);
    }

    static void ClickHand()
    {
        // First throws when no hand is drawn, which fails the test.
        GUIRecord.Entry hand = GUIRecord.Entries.First(e => e.Kind == "button" && e.TextureName != null && e.TextureName.StartsWith("UI3/sys1_caiji_"));
        GUIRecord.Click(hand.Rect.x + hand.Rect.width / 2, hand.Rect.y + hand.Rect.height / 2);
        Host.Frame();
    }

    [Fact]
    public void ClickingTheChestInItsTriggerAreaUsesItForTheTriggerTimeAndTheServersCompletionPays()
    {
        int gold = PlayerManager.player.iGold;
        MechanismState chest = SpawnChest();
        GameFixture.Frames(3, () => false);
        // Before the player enters the trigger area no hand is drawn, even after three frames.
        Assert.False(HandShown());
        WalkIntoTrigger(chest);
        Assert.True(GameFixture.Frames(30, HandShown));

        GameFixture.Server.Clear();
        ClickHand();
        Message sent = GameFixture.Server.Expect(2304);
        // Use request: -1, the server scene id, the scene id, the chest guid, 601, then type 1 to
        // start.
        Assert.Equal(-1, sent.GetInt());
        Assert.Equal(SceneManager.serverSceneID, sent.GetInt());
        Assert.Equal(SceneManager.sceneID, sent.GetLong());
        Assert.Equal(Chest, sent.GetLong());
        Assert.Equal(601, sent.GetInt());
        Assert.Equal(1, sent.GetShort());

        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_USEMECHANISM, UseReply(0, 1));
        Assert.True(GameFixture.Frames(30, () => MechanismManager.IsUsingMechanism));
        Assert.True(GameFixture.Frames(30, Progress));

        // Type 3 with one Huangjin reward of 100 ends the use and pays 100 gold.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_USEMECHANISM, UseReply(0, 3, ((byte)PlayerManager.EnumPlayerValue.Huangjin, 100)));
        Assert.True(GameFixture.Frames(30, () => !MechanismManager.IsUsingMechanism));
        Assert.Equal(gold + 100, PlayerManager.player.iGold);
        PlayerManager.player.iGold = gold;
        Leave(chest);
    }

    [Fact]
    public void MovingWhileUsingTheChestCancelsTheUse()
    {
        MechanismState chest = SpawnChest();
        WalkIntoTrigger(chest);
        Assert.True(GameFixture.Frames(30, HandShown));
        ClickHand();
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_USEMECHANISM, UseReply(0, 1));
        Assert.True(GameFixture.Frames(30, () => MechanismManager.IsUsingMechanism));

        GameFixture.Server.Clear();
        // Moving sends the same request with type 2. The unchecked fields are read only to reach
        // the guid and the type.
        PlayerManager.playerState.ChangeState((int)EStatus.EMove);
        Message sent = GameFixture.Server.Expect(2304);
        sent.GetInt(); sent.GetInt(); sent.GetLong();
        Assert.Equal(Chest, sent.GetLong());
        sent.GetInt();
        Assert.Equal(2, sent.GetShort());
        Assert.False(MechanismManager.IsUsingMechanism);
        PlayerManager.playerState.ChangeState((int)EStatus.EIdle);
        Assert.True(GameFixture.Frames(30, HandShown));
        Assert.False(Progress());
        Leave(chest);
    }

    [Fact]
    public void OutsideTheTriggerAreaThereIsNothingToClick()
    {
        MechanismState chest = SpawnChest();
        WalkIntoTrigger(chest);
        Assert.True(GameFixture.Frames(30, HandShown));
        // Leaving the sphere hides the hand within five frames.
        WalkIntoTrigger(chest, "OnTriggerExit");
        Assert.True(GameFixture.Frames(5, () => !HandShown()));
        Leave(chest);
    }
}

[Collection("game")]
public class ScheduleHelperTests
{
    /// <summary>The scene reply SetSceneData reads for a normal scene with nobody else in it.</summary>
    static Message City(int serverScene, string name)
    {
        Message m = ActivityKit.Reply(0);
        // The scene id, then the same number as a long, -1, the name, bytes 1 and 0 and the map
        // string "city" plus the id. The origin, size 256 by 256 and camera floats follow, then
        // empty lists.
        m.PutInt(serverScene); m.PutLong(serverScene); m.PutInt(-1); m.PutString(name); m.PutByte(1); m.PutByte(0); m.PutString("city" + serverScene);
        m.PutFloat(0); m.PutFloat(0); m.PutFloat(0);
        m.PutInt(256); m.PutInt(256); m.PutFloat(0); m.PutFloat(45); m.PutFloat(10); m.PutByte(0); m.PutShort(0); m.PutShort(-1);
        m.PutByte(0); m.PutByte(0); m.PutByte(0); m.PutString(""); m.PutString(""); m.PutString("");
        m.PutShort(0); m.PutShort(0);
        m.PutShort(0);
        return m;
    }

    static bool SceneReady(int serverScene)
    {
        // Up to 900 frames for the scene id, game-loop status, ready flag and finished loading to
        // all hold.
        return GameFixture.Frames(900, () => SceneManager.serverSceneID == serverScene
            && Control.gameStatus == Control.STATUS_GAMELOOP && SceneManager.isReady && !Control.sceneManager.isLoadScene);
    }

    /// <summary>The server takes the role to a city (where the HUD's modules are loaded); a first
    /// arrival asks for the lottery bags, of which the server has none.</summary>
    static void EnterCity()
    {
        // Cleared first so SceneReady cannot pass on the previous scene's readiness.
        SceneManager.isReady = false;
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SCENEDATA, City(5, "洛阳"));
        Assert.True(SceneReady(5));
        // Only the first arrival asks for lotteries. The empty answer is a zero count followed by
        // zero fields.
        if (!Control.lotteryManager.IsInited)
        {
            GameFixture.Server.Expect(MessageInfo4.C2S_REQUEST_LOTTERIES);
            Message none = ActivityKit.Reply(0);
            none.PutShort(0); none.PutByte(0); none.PutByte(0); none.PutByte(0); none.PutInt(0);
            GameFixture.Server.Send(MessageInfo4.S2C_RESPONSE_LOTTERIES, none);
            Assert.True(GameFixture.Frames(100, () => Control.lotteryManager.IsInited));
        }
    }

    /// <summary>Back to the guide instance the role started in.</summary>
    static void BackToGuide()
    {
        SceneManager.isReady = false;
        // Logs back into the guide instance, scene 1. The 30 idle frames let it settle.
        Control.sceneManager.HandleLoginFuben(true, -1);
        Assert.True(SceneReady(1));
        GameFixture.Frames(30, () => false);
    }

    /// <summary>助我成长 (make_tables.py, ti_zhushou and ti_zhushou_fenlei): a category whose module opens
    /// later only tells its level; an open entry's 立即前往 opens its module, 副本's the chapter map.</summary>
    [Fact]
    public void TheHelpersGrowTabTellsALockedCategorysLevelAndGoesToAnOpenEntrysModule()
    {
        EnterCity();
        // BackToGuide runs in finally, so the next test starts in scene 1 even after a failed
        // assert.
        try
        {
            // Clears cached chapter data, so going to the chapter map sends the C_2_S_FUBEN
            // request expected below.
            FubenMapGUI.ClearFubenInfo();
            Assert.True(GameFixture.Click("sys1_zjm_xiaozhushou"));
            Assert.True(ActivityKit.Shown("日常成长"));
            Assert.True(GameFixture.Click("副本任务"));
            // The locked category only shows its level-10 tip. The tip is closed so it cannot
            // cover the button clicked next.
            Assert.True(ActivityKit.Shown("最低开放等级【10】"));
            Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
            GameFixture.Frames(3, () => false);
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("立即前往"));
            GameFixture.Server.Expect(MessageType.C_2_S_FUBEN);
            GameFixture.Server.Send(MessageType.S_2_C_FUBEN, OnHookTests.FubenInfo());
            Assert.True(GameFixture.ShowsSoon("第一章"));
            ActivityKit.CloseAll();
        }
        finally
        {
            BackToGuide();
        }
    }

    [Fact]
    public void TheHelpersScheduleTabAsksForTheScheduleAndListsEachCategorysActivities()
    {
        EnterCity();
        try
        {
            // Reset drops the cached schedule, so opening the tab sends 5500.
            Control.scheduleHelperManager.Reset();
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("sys1_zjm_xiaozhushou"));
            Assert.True(ActivityKit.Shown("日程助手"));
            Assert.True(GameFixture.Click("日程助手"));
            GameFixture.Server.Expect(5500);
            Message m = ActivityKit.Reply(0);
            // Two categories. The first has 2 activities: a function id, name, description, byte
            // and start and end strings. The second has none.
            m.PutShort(2);
            m.PutInt(1); m.PutString("日常"); m.PutShort(2);
            m.PutInt((int)FightGUI.Func.dati); m.PutString("每日答题"); m.PutString("答题领奖"); m.PutByte(2); m.PutString("2014-01-01 20:00"); m.PutString("2014-01-01 21:00");
            m.PutInt((int)FightGUI.Func.jisi); m.PutString("祭祀"); m.PutString("上香"); m.PutByte(1); m.PutString("周一 全天"); m.PutString("周日 全天");
            m.PutInt(2); m.PutString("限时"); m.PutShort(0);
            GameFixture.Server.Send(15500, m);
            Assert.True(ActivityKit.Shown("每日答题"));
            Assert.True(GameFixture.Shows("日常") && GameFixture.Shows("限时"));
            // Rows show only part of each string: the time of the dated ones ("20:00 ~ 21:00") and
            // the first word of the others.
            Assert.True(GameFixture.Shows("20:00 ~ 21:00") && GameFixture.Shows("周一 ~ 周日"));
            // A category with no activities keeps a null schedules list.
            Assert.Null(Control.scheduleHelperManager.scheduleTypes[1].schedules);
            ActivityKit.CloseAll();
        }
        finally
        {
            BackToGuide();
        }
    }

    [Fact]
    public void TheActivityNotifyMarksTheActivitiesWithTriesLeftAndThoseOnNowAndANewNotifyReplacesIt()
    {
        EnterCity();
        try
        {
            // Server time 10:00 local: the quiz has 3 tries left, the rite runs 09:00-11:00.
            int now = (int)(new DateTimeOffset(DateTime.Today.AddHours(10)).ToUnixTimeSeconds());
            // now is today at 10:00 local time, as Unix seconds.
            Message m = ActivityKit.Reply(0);
            m.PutInt(now);
            // One tries entry (the quiz, 3, 0), then the rite with 2 windows, each given as
            // seconds from midnight and a length: 09:00 for 2 hours and 20:00 for 1 hour.
            m.PutShort(1); m.PutInt((int)FightGUI.Func.dati); m.PutInt(3); m.PutInt(0);
            m.PutShort(1); m.PutInt((int)FightGUI.Func.jisi); m.PutShort(2);
            m.PutInt(9 * 3600); m.PutInt(2 * 3600);
            m.PutInt(20 * 3600); m.PutInt(3600);
            GameFixture.Server.Send(15501, m);
            // At 10:00 the first window is running, so its stop timer comes first. The second has
            // not begun, so it gets a start timer.
            Assert.True(GameFixture.Frames(30, () => Control.fightGUI.multiTwinklers[FightGUI.Func.dati] == 3));
            Assert.True(Control.fightGUI.singleTwinklers[FightGUI.Func.jisi]);
            Assert.Equal(2, Control.scheduleHelperManager.timer_list.Count);
            Assert.IsType<StopActiviteTimer>(Control.scheduleHelperManager.timer_list[0]);
            Assert.IsType<StartActiviteTimer>(Control.scheduleHelperManager.timer_list[1]);

            m = ActivityKit.Reply(0);
            m.PutInt(now);
            // The second notify gives the quiz 1 try and sends no windows. It replaces the first
            // one: the rite's mark goes off and all timers are dropped.
            m.PutShort(1); m.PutInt((int)FightGUI.Func.dati); m.PutInt(1); m.PutInt(0);
            m.PutShort(0);
            GameFixture.Server.Send(15501, m);
            Assert.True(GameFixture.Frames(30, () => Control.fightGUI.multiTwinklers[FightGUI.Func.dati] == 1));
            Assert.False(Control.fightGUI.singleTwinklers[FightGUI.Func.jisi]);
            Assert.Empty(Control.scheduleHelperManager.timer_list);
        }
        finally
        {
            // The notify state is reset in finally, so the marks and timers do not leak into other
            // tests.
            Control.scheduleHelperManager.ResetActivityNotify();
            BackToGuide();
        }
    }
}
