/*
 * Drives the rank board window and the rank rewards through the fake server. Each test opens a
 * window or pushes data, checks the request the client sends, answers with a hand-built Message,
 * and then runs frames until RankManager or the drawn text changes. The constructor and Dispose
 * both close every window, clear RankManager and let two frames pass, so no board, list or reward
 * carries over into the next test. Dispose also writes back the gold read when the instance was
 * built. SendBoards, SendList and SendRewards write each reply field by field in the order the
 * client reads it, and they block until RankManager holds the result, so a test calls them only
 * after the request they answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rank boards (RankBoardGUI): the boards, a board's list with the player's place, and the rank rewards.</summary>
[Collection("game")]
public class RankTests : IDisposable
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so this is the gold before that test ran;
    /// credits are asserted against it and Dispose restores it.
    /// </summary>
    readonly int gold = PlayerManager.player.iGold;

    public RankTests()
    {
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        RankManager.Clear();
        // The condition is always false, so both frames run; the closes and the clear take effect
        // before the server log is emptied, which drops anything those frames sent.
        GameFixture.Frames(2, () => false);
        GameFixture.Server.Clear();
    }

    public void Dispose()
    {
        Control.guiManager.CloseAllGUI();
        RankManager.Clear();
        PlayerManager.player.iGold = gold;
        GameFixture.Frames(2, () => false);
    }

    /// <summary>
    /// Answers the boards request: a result of 0, a byte, the count, then each board. Fails the
    /// test if RankBoards is still null after 100 frames.
    /// </summary>
    internal static void SendBoards(params (byte type, string title)[] boards)
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutByte(0);
        m.PutShort((short)boards.Length);
        // Each board carries its type, its title, the title plus "说明" as the description the first
        // test looks for, and "战力" as the last string.
        foreach (var b in boards) { m.PutByte(b.type); m.PutString(b.title); m.PutString(b.title + "说明"); m.PutString("战力"); }
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETRANKBOARD, m);
        Assert.True(GameFixture.Frames(100, () => RankManager.RankBoards != null));
    }

    /// <summary>
    /// Answers one board's list. It waits for an entry keyed by this type only, so a list sent for
    /// another type would never satisfy it.
    /// </summary>
    internal static void SendList(byte type, params (int id, string name, int value)[] rows)
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutByte(type);
        m.PutShort((short)rows.Length);
        // Each row is id, name, value and a trailing int of 0, and rows are stored in the order
        // sent: the first test finds the fourth row at index 3.
        foreach (var r in rows) { m.PutInt(r.id); m.PutString(r.name); m.PutInt(r.value); m.PutInt(0); }
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETRANKLIST, m);
        Assert.True(GameFixture.Frames(100, () => RankManager.RankLists.ContainsKey(type)));
    }

    /// <summary>The rank rewards (RankManager.InitRankRewards): type 1 claimable with 200 gold, type 2 claimed.</summary>
    static void SendRewards()
    {
        Message m = new Message();
        m.PutShort(0);
        // Two rewards. Each has a type, a title, a state byte, the rank, a one-entry currency list
        // (type then amount) and an empty second list.
        m.PutShort(2);
        m.PutByte(1); m.PutString("战力榜第2名"); m.PutByte(0); m.PutInt(2);
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(200);
        m.PutShort(0);
        m.PutByte(2); m.PutString("等级榜第5名"); m.PutByte(1); m.PutInt(5);
        m.PutShort(1); m.PutByte((byte)PlayerManager.EnumPlayerValue.Huangjin); m.PutInt(50);
        m.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITREWARAD, m);
        Assert.True(GameFixture.Frames(100, () => RankManager.RankRewards != null));
    }

    [Fact]
    public void TheRankBoardLoadsItsBoardsAndFirstListAndShowsMyRank()
    {
        Control.guiManager.OpenGUI(new RankBoardGUI(0));
        // Opening the board sends 2600 with a leading byte of 0. After the boards arrive, the
        // window asks by itself for the first board's list, with type 3.
        Assert.Equal(0, GameFixture.Server.Expect(2600).GetByte());
        SendBoards((3, "战力榜"), (5, "等级榜"));
        Assert.Equal(3, GameFixture.Server.Expect(2601).GetByte());
        // The second row is the role's own (the test below without it shows "您未上榜"), so the board
        // shows place 2 and the congratulation.
        SendList(3, (2001, "甲", 900), (1001, "无名侠客", 800), (2002, "乙", 700), (2003, "丙", 600));
        Assert.Equal(4, RankManager.RankLists[3].Length);
        Assert.Equal("丙", RankManager.RankLists[3][3].RoleName);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("恭喜你已上榜")));
        Assert.True(GameFixture.Shows("2") && GameFixture.Shows("战力榜") && GameFixture.Shows("等级榜") && GameFixture.Shows("战力榜说明"));
        GameFixture.Frames(5, () => false);
        // Expect already took the first 2601; five more frames without another show that a loaded
        // list is not requested again.
        Assert.False(GameFixture.Server.Sent(2601));
    }

    [Fact]
    public void ABoardWithoutThePlayerShowsNotOnIt()
    {
        Control.guiManager.OpenGUI(new RankBoardGUI(0));
        GameFixture.Server.Expect(2600);
        SendBoards((3, "战力榜"));
        GameFixture.Server.Expect(2601);
        SendList(3, (2001, "甲", 900), (2002, "乙", 700));
        // Neither row is the role's, so only the not-ranked text is drawn.
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("您未上榜")));
        Assert.False(GameFixture.Shows("恭喜你已上榜"));
    }

    [Fact]
    public void AFailedListShowsItsTipAndAsksNoMore()
    {
        Control.guiManager.OpenGUI(new RankBoardGUI(0));
        GameFixture.Server.Expect(2600);
        SendBoards((3, "战力榜"));
        GameFixture.Server.Expect(2601);
        Message fail = new Message();
        // A negative result followed only by the type: the client shows the failure tip, stores no
        // list for type 3 and, checked over five more frames, does not ask again.
        fail.PutShort(-1);
        fail.PutByte(3);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETRANKLIST, fail);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("获取排行数据失败")));
        Assert.False(RankManager.RankLists.ContainsKey(3));
        GameFixture.Frames(5, () => false);
        Assert.False(GameFixture.Server.Sent(2601));
    }

    [Fact]
    public void ClaimingARankRewardSendsItsTypeAndCreditsIt()
    {
        SendRewards();
        RewardMainGUI main = new RewardMainGUI();
        // Set before OpenGUI, so the window opens on the tab that draws the two rank rewards
        // pushed above.
        main.SetShowRewardType(3);
        Control.guiManager.OpenGUI(main);
        // The window's VIP tab asks for the VIP data it lacks and locks the input until an answer:
        // refused here, so the VIP data stays unloaded as it was.
        foreach (short vip in new short[] { 1800, 1801 })
            if (GameFixture.Frames(30, () => GameFixture.Server.Sent(vip)))
            {
                Message no = new Message();
                no.PutShort(-1);
                // The fake answers each request under its id plus 10000; a result of -1 refuses
                // it.
                GameFixture.Server.Send((short)(vip + 10000), no);
            }
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("战力榜第2名") && GameFixture.Shows("等级榜第5名")));
        // Nothing drawn may lie outside the 800×480 area, so the claim button below can be
        // clicked.
        Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
        Assert.True(GameFixture.Click("领取"));
        // Only the claimable reward draws "领取", and its request carries that reward's type, 1.
        Assert.Equal(1, GameFixture.Server.Expect(2603).GetByte());

        Message ok = new Message();
        ok.PutShort(0);
        // A success echoes the type: the first reward's flag drops to 0, its 200 gold is credited,
        // and the second reward stays at 0.
        ok.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETRANKWARAD, ok);
        Assert.True(GameFixture.Frames(100, () => RankManager.RankRewards[0].iFlag == 0));
        Assert.Equal(gold + 200, PlayerManager.player.iGold);
        Assert.Equal(0, RankManager.RankRewards[1].iFlag);
    }

    [Fact]
    public void AnAlreadyClaimedRewardReplyShowsItsTipAndCreditsNothing()
    {
        SendRewards();
        // Called directly, without a window, it sends the same 2603 claim for type 1.
        RankManager.GetRankRewards(true, 1);
        GameFixture.Server.Expect(2603);
        Message fail = new Message();
        // Result -4 only shows the already-claimed tip: the flag stays 1 and no gold is added.
        fail.PutShort(-4);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETRANKWARAD, fail);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("领取英雄榜奖励失败,该奖励已领取")));
        Assert.Equal(1, RankManager.RankRewards[0].iFlag);
        Assert.Equal(gold, PlayerManager.player.iGold);
    }
}
