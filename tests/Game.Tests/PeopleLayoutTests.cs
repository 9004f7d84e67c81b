/*
 * Opens the login server list, rank boards, player menu, chat shortcut, guild tabs and the bag's
 * refining windows, and clicks through them as a player would. After each step it checks that
 * every drawn control can be reached by a click and that the server got the expected request.
 * OpenRankBoards and CloseRankBoards are internal, so other test classes can reuse them. Each test
 * starts from FriendTests.Settle and resets the managers it touched, because the collection keeps
 * one running game across all tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shipped layouts of the people, chat, guild and start windows: each job clicked through the
/// windows as make_layouts.py places them, with no control of the window out of a click's reach.
/// </summary>
[Collection("game")]
public class PeopleLayoutTests
{
    /// <summary>
    /// The 800x480 screen these layouts are drawn for; most reach checks cover all of it.
    /// </summary>
    static readonly Rect Whole = new Rect(0, 0, 800, 480);

    /// <summary>The controls of the top window (the last drawn) that a click can't use.</summary>
    internal static System.Collections.Generic.List<string> UnreachableOnTop()
    {
        // Passes the index of the last recorded window entry, so the check starts at the window
        // drawn last.
        return GameFixture.Unreachable(Whole, GUIRecord.Entries.ToList().FindLastIndex(e => e.Kind == "window"));
    }

    /// <summary>Whether the top window is a box in the screen, not the whole screen.</summary>
    static bool ABox()
    {
        // Enumerable.Last throws when nothing matches, so callers need a window open.
        Rect top = GUIRecord.Entries.Last(e => e.Kind == "window").Rect;
        // Both sides must be smaller: a window that is 800 wide but shorter still counts as the
        // whole screen.
        return top.width < 800 && top.height < 480;
    }

    [Fact]
    public void TheSecondServerOfTheListIsPicked()
    {
        // Only 二区 gets the running test server's port, so picking it connects to a server that can
        // answer.
        int port = GameFixture.Server.Port;
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            LoginFlow.LogIn(http, HttpLoginServer.LoginJson(0, -1, "公告",
                HttpLoginServer.Server(1, "一区", "127.0.0.2", 7102, 0, 0), HttpLoginServer.Server(2, "二区", "127.0.0.1", port, 2, 1),
                HttpLoginServer.Server(3, "三区", "127.0.0.2", 7102, 1, 2), HttpLoginServer.Server(4, "四区", "127.0.0.2", 7102, 10, 2),
                HttpLoginServer.Server(5, "五区", "127.0.0.2", 7102, 0, 2)));
        }
        LoginFlow.CloseAnnouncement();
        // The server list opens from this control only after the announcement has been closed.
        Assert.True(GameFixture.Click("点击换区"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("服务器列表")));
        Assert.True(GameFixture.Shows("五区") && GameFixture.Shows("(维护)"));      // the second row, the fourth column
        Assert.Empty(GameFixture.Unreachable(Whole));

        // only 二区 is at the test server's address
        GameFixture.Server.Clear();
        LoginFlow.ClickControlAfter("二区");
        GameFixture.Server.Expect(MessageHandler.C2S_SELECT_SERVER);
        // Choosing the server must lead on to the offer of role creation.
        LoginFlow.CreateOffered();
    }

    /// <summary>The rank boards with 战力榜 (its list: 甲 900, 乙 700) and 等级榜.</summary>
    internal static void OpenRankBoards()
    {
        // Settles first, so the open below is the only source of the 2600 request that follows.
        FriendTests.Settle();
        RankManager.Clear();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(new RankBoardGUI(0));
        // Opening the boards asks for the board list before anything is drawn.
        GameFixture.Server.Expect(2600);
        RankTests.SendBoards((3, "战力榜"), (5, "等级榜"));
        // The first board sent (3) is the one whose rows are asked for without a click.
        Assert.Equal(3, GameFixture.Server.Expect(2601).GetByte());
        RankTests.SendList(3, (2001, "甲", 900), (2002, "乙", 700));
        // Both values must be on screen before the caller's reach checks run.
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("900") && GameFixture.Shows("700")));
    }

    internal static void CloseRankBoards()
    {
        // Closing all windows and clearing the rank data lets the next test reopen the boards with
        // a fresh request.
        Control.guiManager.CloseAllGUI();
        RankManager.Clear();
        GameFixture.Frames(2, () => false);
    }

    [Fact]
    public void BothRankBoardsShowTheirRows()
    {
        OpenRankBoards();
        Assert.Empty(GameFixture.Unreachable(Whole));
        // Switching tabs asks for board 5's rows. The 900 from the other board must disappear once
        // they arrive.
        Assert.True(GameFixture.Click("等级榜"));
        Assert.Equal(5, GameFixture.Server.Expect(2601).GetByte());
        RankTests.SendList(5, (2003, "丙", 300), (2004, "丁", 200), (2005, "戊", 100), (2006, "己", 50));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("4") && GameFixture.Shows("50")));      // the fourth row's rank and value
        Assert.False(GameFixture.Shows("900"));
        Assert.Empty(GameFixture.Unreachable(Whole));
        // The control drawn after the value 50 is that row's own, and clicking it opens the player
        // menu.
        LoginFlow.ClickControlAfter("50");
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("添加好友")));
        CloseRankBoards();
    }

    [Fact]
    public void ATapBesideThePlayerMenuClosesIt()
    {
        OpenRankBoards();
        LoginFlow.ClickControlAfter("700");
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("添加好友")));
        // The menu is the last window drawn, and it must be a box so there is room to tap beside
        // it.
        Rect menu = GUIRecord.Entries.Last(e => e.Kind == "window").Rect;
        Assert.True(menu.width < 800 && menu.height < 480);
        Assert.Empty(GameFixture.Unreachable(menu).Where(line => !line.EndsWith("disabled")));     // the rank rows lie behind it
        // The menu answers a press of the mouse button outside it: on a phone, a tap.
        GUIRecord.Tap(20, 460);
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_PlayerMenuGUI) == null));
        Assert.True(GameFixture.Shows("战力榜"));                  // the rank boards stay
        CloseRankBoards();
    }

    [Fact]
    public void TheHudStaysThroughATipAndAfterIt()
    {
        // Starts from a settled state so the chat shortcut is reachable on the HUD.
        FriendTests.Settle();
        Assert.True(GameFixture.Click("快捷语"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("跟我来!")));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("跟我来!"));
        // The shortcut phrase goes out on the team channel, which is the first short of request
        // 3000.
        Assert.Equal((short)ChatMessageChannel.EMSGTYPE_TEAM, GameFixture.Server.Expect(3000).GetShort());
        // A reply with result -4 should only raise a tip. The HUD must stay shown while the tip is
        // up and after it goes.
        GameFixture.Server.Send(13000, m => { m.PutShort(-4); m.PutShort(2); m.PutLong(-1); m.PutString(""); m.PutLong(1001); m.PutInt(100); m.PutString("跟我来!"); });
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("您当前没有队伍")));
        Assert.True(Control.fightGUI.GetGUIData().isShow);
        // Up to 150 frames for the tip to time out by itself.
        Assert.True(GameFixture.Frames(150, () => Control.guiManager.tipsInfoGUI == null));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("快捷语")));
        Assert.True(Control.fightGUI.GetGUIData().isShow);
        // Resets the team cooldown and the send channel so later chat tests start from the
        // default.
        ChatTests.ClearCooldown(ChatMessageChannel.EMSGTYPE_TEAM);
        ChatChannelGUI.sendChannel = ChatMessageChannel.EMSGTYPE_NATIVE;
    }

    [Fact]
    public void TheDemesneOpensFromTheThirdActivityRowAndTheSelectedOneIsBidFor()
    {
        FriendTests.Settle();
        GuildManager.Reset();
        GameFixture.Server.Clear();
        // The guild state comes from the messages the manager reads, so it is sent before the
        // window opens with all four tabs.
        GuildTests.SendBaseParams(1, 500, 1, true, true);
        GuildTests.SendGuildInfo(77, "龙骑", 1);
        Control.guiManager.OpenGUI(new GuildGUI(new int[] { 0, 1, 2, 3 }, 0));
        // Three idle frames let the window lay itself out before any click.
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Click("活动"));
        GameFixture.Server.Expect(3319);
        GameFixture.Server.Send(13319, m =>
        {
            // Result 0 and a count of 3, then four bytes for each row.
            m.PutShort(0); m.PutShort(3);
            m.PutByte(1); m.PutByte(0); m.PutByte(2); m.PutByte(0);
            m.PutByte(2); m.PutByte(0); m.PutByte(0); m.PutByte(0);
            m.PutByte(4); m.PutByte(1); m.PutByte(0); m.PutByte(0);
        });
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("军团领地")));
        Assert.Empty(GameFixture.Unreachable(Whole));

        Assert.True(GameFixture.Click("军团领地"));
        GameFixture.Server.Expect(3350);
        // One demesne, id 501, named 白虎. Opening the list then asks for its details (3351) with
        // that id.
        GameFixture.Server.Send(13350, m => { m.PutShort(0); m.PutShort(1); m.PutInt(501); m.PutInt(12); m.PutString("白虎"); m.PutShort(0); m.PutInt(-1); m.PutString(""); m.PutByte(0); });
        Assert.Equal(501, GameFixture.Server.Expect(3351).GetInt());
        GameFixture.Server.Send(13351, m => { m.PutShort(0); m.PutInt(501); m.PutInt(-1); m.PutString(""); m.PutInt(0); m.PutInt(3600); });
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("白虎")));
        LoginFlow.ClickControlAfter("白虎");                   // the card
        Assert.True(GameFixture.Click("领地竞价"));
        // Bidding on the selected card asks for 501 again.
        Assert.Equal(501, GameFixture.Server.Expect(3351).GetInt());
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("竞价")));
        // Settle and reset so the next guild test starts with no guild.
        FriendTests.Settle();
        GuildManager.Reset();
    }

    [Fact]
    public void TheGuildTabsShowEachValueBesideItsCaption()
    {
        FriendTests.Settle();
        GuildManager.Reset();
        GameFixture.Server.Clear();
        GuildTests.SendBaseParams(1, 500);
        GuildTests.SendGuildInfo(77, "龙骑", 1);
        Control.guiManager.OpenGUI(new GuildGUI(new int[] { 0, 1, 2, 3 }, 0));
        GameFixture.Frames(3, () => false);
        // Beside checks that each value is drawn next to its caption, not merely somewhere on
        // screen.
        Assert.True(GameFixture.Beside("军团名称:", "龙骑") && GameFixture.Beside("军团人数:", "3/30") && GameFixture.Beside("名称:", "无名侠客"));
        Assert.Empty(GameFixture.Unreachable(Whole));

        Assert.True(GameFixture.Click("成员"));
        // The members tab asks for guild 77, the id that SendGuildInfo gave.
        Assert.Equal(77, GameFixture.Server.Expect(3312).GetInt());
        GuildTests.SendMembers(77, (1001, "无名侠客", 1, true), (2004, "丁", 5, true));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("丁")));
        Assert.Empty(GameFixture.Unreachable(Whole));
        // the leader's 弹劾: the rule in a message box, closed by its 确定
        Assert.True(GameFixture.Click("弹劾"));
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_ShowInfoGUI) != null));
        Assert.Empty(UnreachableOnTop());
        Assert.True(ABox());
        Assert.True(GameFixture.Click("确定"));
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_ShowInfoGUI) == null));

        Assert.True(GameFixture.Click("建设"));                 // the upgrade page and the bag's page beside it
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("军团当前等级：")));
        Assert.Empty(GameFixture.Unreachable(Whole));
        Assert.True(GameFixture.Click("军团投资"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("我的财富")));
        Assert.Empty(GameFixture.Unreachable(Whole));
        // Every window is closed before the guild state is reset.
        Control.guiManager.CloseAllGUI();
        FriendTests.Settle();
        GuildManager.Reset();
    }

    [Fact]
    public void TheOneKeyRefiningChoiceAndItsQuestionAreLaidOut()
    {
        // The saved one-key choice lives in PlayerPrefs under this key. Deleting it first forces
        // the choice window, and the finally block deletes it again so the choice saved here
        // cannot reach later tests.
        PlayerPrefs.DeleteKey("sellBuyOneKey");
        try
        {
            BagTests.OpenBag();
            Assert.True(GameFixture.Click("提炼"));               // no saved choice yet: the choice itself
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("一键提炼")));
            Assert.Empty(UnreachableOnTop());
            Assert.True(ABox());
            Assert.True(GameFixture.Click("全部选中"));           // the caption is on its tick's button: all unticked
            // With every tick cleared, no entry still draws the ticked texture.
            Assert.True(GameFixture.Frames(3, () => !GUIRecord.Entries.Any(e => e.TextureName == "UI3/SellBuyOneKeyGUI_2")));
            LoginFlow.ClickControlAfter("说明：已强化或已镶嵌装备不会被提炼，提炼后装备消失。");      // its close button
            Assert.True(GameFixture.Frames(5, () => !GameFixture.Shows("一键提炼")));

            Assert.True(GameFixture.Click("提炼"));               // the saved choice: asked first
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("重新配置")));
            Assert.Empty(UnreachableOnTop());
            Assert.True(ABox());
            // Asking to configure again reopens the choice itself.
            Assert.True(GameFixture.Click("重新配置"));
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("一键提炼")));
            Assert.Empty(UnreachableOnTop());
        }
        finally
        {
            BagTests.CloseAll();
            PlayerPrefs.DeleteKey("sellBuyOneKey");
        }
    }
}
