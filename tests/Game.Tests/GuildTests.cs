/*
 * Drives the guild screens end to end against a scripted server. Each test opens a window or calls
 * GuildManager, then checks the request the client queued with GameFixture.Server.Expect or Sent.
 * It then feeds a hand-built reply through Reply and runs frames until GuildManager's state or the
 * recorded screen shows the result. The Send helpers write those replies field by field, so their
 * write order must match the order the client reads them. Every test starts from SendBaseParams,
 * because the gold, level and duty rules the tests check come from that reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The guild: create from the rank list, apply and approve, the guild window's overview and member
/// list, quitting, managing members (expel, duty, transfer), and then the flags, the honour war
/// activity, the guild match bet and the demesne bid.
/// </summary>
[Collection("game")]
public class GuildTests : IDisposable
{
    /// <summary>
    /// The id the hand-built replies use for the player: SendGuildInfo makes him leader when it is
    /// passed as leader, and quit, transfer and invite replies carrying it are taken as being about
    /// the player himself.
    /// </summary>
    const int Me = 1001;
    /// <summary>
    /// The player's gold when the test starts; the create, bet and refusal tests change iGold, and
    /// Dispose writes this value back so later tests see the same balance.
    /// </summary>
    readonly int gold;

    public GuildTests()
    {
        gold = PlayerManager.player.iGold;
        Control.guiManager.CloseAllGUI();
        // A tip left over from an earlier test would let ShowsPart pass early, so the tips window
        // is closed explicitly as well.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        GuildManager.Reset();
        // Two frames let the closes and the reset take effect; a condition that never holds makes
        // Frames run the full count.
        GameFixture.Frames(2, () => false);
        // Cleared after those frames, so anything the client sent while they ran cannot satisfy a
        // later Expect or Sent.
        GameFixture.Server.Clear();
    }

    public void Dispose()
    {
        Control.guiManager.CloseAllGUI();
        GuildManager.Reset();
        // Restores the gold saved in the constructor, undoing the 500 charged for creating, the
        // 100 bet and the 50 set by the refusal test.
        PlayerManager.player.iGold = gold;
        GameFixture.Frames(2, () => false);
    }

    /// <summary>Whether some text on the last screen contains the part (tips are wrapped in colour tags).</summary>
    static bool ShowsPart(string part)
    {
        // Skips entries without text; a substring match lets callers look for a fragment such as
        // 剩余300秒 without the rest of the tip.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Text != null && e.Text.Contains(part)) return true;
        return false;
    }

    /// <summary>Presses the last text field on the screen and types into it.</summary>
    static void TypeIntoField(string text)
    {
        GUIRecord.Entry field = null;
        // Keeps overwriting, so when several fields are drawn the last one wins; the assert fails
        // the test if none was drawn.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "field") field = e;
        Assert.NotNull(field);
        // Clicks the field's centre to focus it before typing; the two frames afterwards let the
        // window pick up the typed text.
        GUIRecord.Click(field.Rect.x + field.Rect.width / 2, field.Rect.y + field.Rect.height / 2);
        GUIRecord.Type(text);
        GameFixture.Frames(2, () => false);
    }

    /// <summary>Runs frames until a button with the caption shows (menus fade in).</summary>
    static bool ShowsButton(string caption)
    {
        // Returns false if the caption never appears within 60 frames; only buttons whose caption
        // matches exactly count, not labels or toggles.
        return GameFixture.Frames(60, () =>
        {
            foreach (GUIRecord.Entry e in GUIRecord.Entries)
                if (e.Kind == "button" && e.Text == caption) return true;
            return false;
        });
    }

    static void Reply(short type, Message body)
    {
        // Queues a message of the given type for the client to read on its next frames; callers
        // then wait with Frames.
        GameFixture.Server.Send(type, body);
    }

    /// <summary>GuildManager.GetGuildBaseParam's reply: the honour war activity if asked (then the guild match
    /// and the demesne fight if asked), one bet level, duties 1, 2, 4, 5, one demesne.</summary>
    internal static void SendBaseParams(short levelReq, int goldReq, short joinLevelReq = 1, bool honourWar = false, bool demesneWar = false)
    {
        Message m = new Message();
        // Leading status short; the helpers send 0 for success, while the failure tests send -7.
        m.PutShort(0);
        // The level needed to create, a title, the gold needed to create and the level needed to
        // apply; one refusal test passes one more gold than the player has, another passes 2 as
        // the apply level.
        m.PutShort(levelReq); m.PutString("校尉"); m.PutInt(goldReq); m.PutShort(joinLevelReq);
        m.PutByte(3); m.PutShort(100);
        m.PutInt(10); m.PutInt(100); m.PutInt(10); m.PutInt(10);
        // The count adds up the flags: the honour war alone gives 1, the demesne pair alone gives
        // 2 and both give 3, and exactly that many activities must follow.
        m.PutShort((short)((honourWar ? 1 : 0) + (demesneWar ? 2 : 0)));      // activities: the honour war
        // The honour war is activity id 1, the id that LaunchActivity and the 3320 request carry
        // in the honour war test.
        if (honourWar) { m.PutByte(1); m.PutString("荣誉之战"); m.PutString(""); m.PutShort(1); m.PutString("全天"); m.PutString("军团对决"); m.PutString("规则"); m.PutByte(1); m.PutByte(15); }
        // Writes activities 2 and 4 with the same layout; only their titles differ.
        if (demesneWar)
            foreach (var (id, title) in new[] { ((byte)2, "龙争虎斗"), ((byte)4, "领地争夺战") })
            { m.PutByte(id); m.PutString(title); m.PutString(""); m.PutShort(1); m.PutString("周日晚"); m.PutString(title); m.PutString("规则"); m.PutByte(1); m.PutByte(15); }
        m.PutShort(1); m.PutShort(1); m.PutInt(100); m.PutFloat(2f); m.PutFloat(0.5f); // a bet of 100 gold from level 1, win and lose rates
        m.PutShort(0);                               // activity costs
        // Four duties follow. Id 5 is the duty a newly approved member receives in the approval
        // test, and ids 1 and 2 are the titles the transfer test swaps.
        m.PutShort(4);
        m.PutByte(1); m.PutString("团长"); m.PutShort(-1);
        m.PutByte(2); m.PutString("副团长"); m.PutShort(-1);
        m.PutByte(4); m.PutString("成员"); m.PutShort(-1);
        m.PutByte(5); m.PutString("新成员"); m.PutShort(7);
        m.PutInt(900); m.PutString("令旗"); m.PutByte(1); // raid item
        m.PutShort(1);                               // demesne 501: base bid 1000, steps of 200
        m.PutInt(501); m.PutString("洛阳城"); m.PutString(""); m.PutString("城池"); m.PutShort(1); m.PutShort(1); m.PutFloat(0.1f);
        // The base bid 1000 and step 200 are what the bidding window starts from and adds per
        // press: one press on the plus button turns 1000 into 1200.
        m.PutInt(600); m.PutByte(10); m.PutInt(1000); m.PutInt(200); m.PutShort(0); m.PutShort(0); m.PutShort(0);
        Reply(MessageStruct.ID_MESSAGE_GUILD_BASEINFO, m);
        // Waits up to 100 frames for the gold needed to create to equal goldReq, which marks the
        // reply as read.
        Assert.True(GameFixture.Frames(100, () => GuildManager.CreateGuildGoldReq == goldReq));
    }

    /// <summary>GuildManager.GetGuildInfo's reply (Guild.GetDataFromMsg): the player's duty in it.</summary>
    internal static void SendGuildInfo(int id, string name, byte duty, int leader = Me, string notice = "公告")
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutInt(id); m.PutString(name);
        m.PutShort(3); m.PutInt(300); m.PutInt(1200);
        m.PutShort(1); m.PutInt(0); m.PutInt(100);
        m.PutShort(2); m.PutString(notice); m.PutString("");
        // The first two ints, 3 and 30, are what the overview tab shows as 3/30.
        m.PutInt(3); m.PutInt(30); m.PutInt(2); m.PutInt(0);
        m.PutInt(1); m.PutInt(4); m.PutInt(3);
        // Guild gold 5000 is where the flag and demesne tests start: grabbing flag 1 at 1000
        // leaves 4000, and the 1200 bid leaves 3800.
        m.PutInt(5000); m.PutInt(60); m.PutInt(70);
        // The leader's id and name; the name depends on whether the player leads, so in leader
        // tests the player's own name is shown.
        m.PutInt(leader); m.PutString(leader == Me ? "无名侠客" : "老团长"); m.PutShort(30); m.PutString(""); m.PutShort(0);
        // The player's duty; 1 makes GuildManager.IsLeader true, while 5 leaves IsManager false in
        // the tests below.
        m.PutByte(duty); m.PutInt(40); m.PutInt(400);
        Reply(MessageStruct.ID_MESSAGE_GUILD_GETGUILDINFO, m);
        // Waits until PlayerGuild carries the given id, which marks the reply as applied.
        Assert.True(GameFixture.Frames(100, () => GuildManager.PlayerGuild.guildID == id));
    }

    [Fact]
    public void CreatingAGuildFromTheRankListSendsTheNameAndLoadsTheNewGuild()
    {
        SendBaseParams(1, 500);
        Control.guiManager.OpenGUI(new GuildRankGUI());
        GameFixture.Frames(3, () => false);
        // The rank window offers 创建军团, and clicking it brings up the name prompt within five
        // frames.
        Assert.True(GameFixture.Click("创建军团"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("请输入军团名称")));
        TypeIntoField("龙骑");
        Assert.True(GameFixture.Click("确定"));
        // The create request carries the typed name as its first string.
        Assert.Equal("龙骑", GameFixture.Server.Expect(3301).GetString());

        Message ok = new Message();
        ok.PutShort(0);
        // A zero status means success: the client then queues 3304 with -1, charges the 500 gold
        // need, closes the GUI found under 453 and shows the success tip.
        Reply(MessageStruct.ID_MESSAGE_GUILD_CREATEGUILD, ok);
        Assert.Equal(-1, GameFixture.Server.Expect(3304).GetInt());
        Assert.Equal(gold - 500, PlayerManager.player.iGold);
        Assert.Null(Control.guiManager.FindGUI(453));
        Assert.True(GameFixture.Frames(5, () => ShowsPart("创建军团成功")));

        // The new guild's data arrives in its own reply; with duty 1 the player becomes its
        // leader.
        SendGuildInfo(77, "龙骑", 1);
        Assert.True(GuildManager.IsLeader);
        Assert.Equal("龙骑", GuildManager.PlayerGuild.guildName);
    }

    internal static void SendMembers(int guild, params (int id, string name, byte duty, bool online)[] members)
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutInt(guild);
        m.PutShort((short)members.Length);
        foreach (var x in members)
        {
            // Every member here is level 20; the level the approval test checks comes from the
            // applicant list instead.
            m.PutInt(x.id); m.PutString(x.name); m.PutShort(20); m.PutShort(0); m.PutString("");
            // Online members send 0 in the last byte and offline ones 3; the member tab renders
            // these as 今天 and 3天前.
            m.PutByte((byte)(x.online ? 1 : 0)); m.PutByte(x.duty); m.PutShort(-1); m.PutInt(100); m.PutByte((byte)(x.online ? 0 : 3));
        }
        Reply(MessageStruct.ID_MESSAGE_GUILD_MEMBERINFO, m);
        // Waits until MemberCache holds a list under the guild id.
        Assert.True(GameFixture.Frames(100, () => GuildManager.MemberCache.ContainsKey(guild)));
    }

    /// <summary>Clicks the row button drawn after the label with the name (the member and rank rows).</summary>
    static void ClickRowOf(string name, string caption = "")
    {
        bool seen = false;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            // Entries come in draw order; after the name's label is seen, the next button or
            // toggle with the caption belongs to that row, and an entry that matches the name is
            // never clicked itself.
            if (e.Text == name) seen = true;
            else if (seen && (e.Kind == "button" || e.Kind == "toggle") && e.Text == caption)
            {
                GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
                GameFixture.Frames(2, () => false);
                return;
            }
        }
        // Fails the test when the name or its button is missing.
        Assert.Fail("no row " + name);
    }

    /// <summary>The guild window on the member tab, the player with the duty given, three members loaded.</summary>
    static void OpenMemberTab(byte duty)
    {
        SendBaseParams(1, 500);
        // A leader player leads the guild himself; otherwise 2004 (丁) is leader, and he gets duty
        // 1 in the member list to match.
        SendGuildInfo(77, "龙骑", duty, duty == 1 ? Me : 2004);
        Control.guiManager.OpenGUI(new GuildGUI(new int[] { 0, 1, 2, 3 }, 0));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Click("成员"));
        // Opening the member tab asks for the member list of guild 77.
        Assert.Equal(77, GameFixture.Server.Expect(3312).GetInt());
        // Sent out of display order, with offline 丙 first, so the ordering test can see the list
        // come back reordered.
        SendMembers(77, (2003, "丙", 4, false), (Me, "无名侠客", duty, true), (2004, "丁", (byte)(duty == 1 ? 2 : 1), true));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("丙")));
    }

    /// <summary>
    /// Reads the cached list for guild 77 on each use, so it reflects the member changes the
    /// replies apply.
    /// </summary>
    static List<GuildMember> Members { get { return GuildManager.MemberCache[77]; } }

    [Fact]
    public void AFailedCreateShowsItsTipAndChargesNothing()
    {
        SendBaseParams(1, 500);
        GuildManager.CreateGuild(true, "龙骑");
        GameFixture.Server.Expect(3301);
        Message fail = new Message();
        // A -7 status is a failure: the client shows 军团名重复, keeps the gold and does not send 3304.
        fail.PutShort(-7);
        Reply(MessageStruct.ID_MESSAGE_GUILD_CREATEGUILD, fail);
        Assert.True(GameFixture.Frames(100, () => ShowsPart("军团名重复")));
        Assert.Equal(gold, PlayerManager.player.iGold);
        Assert.False(GameFixture.Server.Sent(3304));
    }

    [Fact]
    public void CreatingIsRefusedBelowTheGoldNeedWithoutARequest()
    {
        // The gold need is one more than the player holds, so the client refuses before sending
        // 3301.
        SendBaseParams(1, gold + 1);
        GuildManager.CreateGuild(true, "龙骑");
        Assert.True(GameFixture.Frames(5, () => ShowsPart("您的金币不足")));
        Assert.False(GameFixture.Server.Sent(3301));
    }

    [Fact]
    public void ApplyingFromTheRankListAndBeingApprovedLoadsTheGuild()
    {
        SendBaseParams(1, 500);
        Control.guiManager.OpenGUI(new GuildRankGUI());
        // Opening the rank window requests the rank list, which is taken here before the reply is
        // sent.
        GameFixture.Server.Expect(3314);
        Message rank = new Message();
        rank.PutShort(0);
        rank.PutShort(2);
        // Each rank entry holds the guild id, name, a short, the leader's id and name, then two
        // ints; 白虎 is guild 12, led by 2002 (乙).
        rank.PutInt(11); rank.PutString("青龙"); rank.PutShort(5); rank.PutInt(2001); rank.PutString("甲"); rank.PutInt(10); rank.PutInt(30);
        rank.PutInt(12); rank.PutString("白虎"); rank.PutShort(3); rank.PutInt(2002); rank.PutString("乙"); rank.PutInt(5); rank.PutInt(30);
        Reply(MessageStruct.ID_MESSAGE_GUILD_RANKINFO, rank);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("白虎")));
        Assert.True(GameFixture.Shows("青龙"));

        ClickRowOf("白虎", "申请");
        Assert.Equal(12, GameFixture.Server.Expect(3302).GetInt());
        Message ok = new Message();
        ok.PutShort(0);
        Reply(MessageStruct.ID_MESSAGE_GUILD_JOINGUILD, ok);
        Assert.True(GameFixture.Frames(100, () => ShowsPart("加入申请已提交")));

        Message approved = new Message();
        approved.PutShort(0); approved.PutInt(12); approved.PutString("白虎"); approved.PutInt(2002); approved.PutString("乙");
        // The approval notice does not load the guild by itself: it makes the client send 3304
        // with -1, and the guild info reply that follows fills PlayerGuild.
        Reply(MessageStruct.ID_MESSAGE_GUILD_APPROVENOTIFY, approved);
        Assert.Equal(-1, GameFixture.Server.Expect(3304).GetInt());
        SendGuildInfo(12, "白虎", 5, 2002);
        Assert.True(GuildManager.IsHasGuild);
        Assert.False(GuildManager.IsManager);
    }

    [Fact]
    public void ApplyingIsRefusedBelowTheJoinLevel()
    {
        // A join level of 2 is above the player's level in these tests, so JoinGuild shows the tip
        // and sends no 3302.
        SendBaseParams(1, 500, 2);
        GuildManager.JoinGuild(true, 12);
        Assert.True(GameFixture.Frames(5, () => ShowsPart("您当前等级不足,无法申请加入")));
        Assert.False(GameFixture.Server.Sent(3302));
    }

    [Fact]
    public void TheGuildWindowShowsTheGuildAndItsMembersOnlineFirst()
    {
        OpenMemberTab(1);
        // The online members come before offline 丙 although he was sent first: the player, then 丁,
        // then 丙.
        Assert.Equal(new[] { Me, 2004, 2003 }, Members.ConvertAll(x => x.id).ToArray());
        // 副团长 shows because 丁 holds duty 2 when the player leads.
        Assert.True(GameFixture.Shows("丁") && GameFixture.Shows("无名侠客") && GameFixture.Shows("副团长"));
        Assert.True(GameFixture.Shows("今天") && GameFixture.Shows("3天前"));
        Assert.True(GameFixture.Click("总览"));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Shows("龙骑") && GameFixture.Shows("公告") && GameFixture.Shows("3/30"));
    }

    [Fact]
    public void ALeaderApprovesAnApplicantWhoJoinsTheMemberList()
    {
        OpenMemberTab(1);
        Assert.True(GameFixture.Click("查看申请"));
        GameFixture.Server.Expect(3313);
        Message list = new Message();
        list.PutShort(0);
        list.PutShort(2);
        list.PutInt(3001); list.PutString("戊"); list.PutShort(12); list.PutShort(0); list.PutString(""); list.PutShort(-1); list.PutString("今天");
        list.PutInt(3002); list.PutString("己"); list.PutShort(15); list.PutShort(0); list.PutString(""); list.PutShort(8); list.PutString("昨天");
        Reply(MessageStruct.ID_MESSAGE_GUILD_APPROVELIST, list);
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("己")));
        Assert.True(GameFixture.Shows("戊"));

        // The uncaptioned button on 己's row selects him as the applicant to approve.
        ClickRowOf("己", "");
        Assert.True(GameFixture.Click("同意"));
        Message request = GameFixture.Server.Expect(3306);
        // Byte 3 is the action and 3002 the applicant; the same 3306 request carries 2 for
        // expelling and 6 for transferring.
        Assert.Equal(3, request.GetByte());
        Assert.Equal(3002, request.GetInt());

        Message done = new Message();
        done.PutShort(0); done.PutByte(3); done.PutInt(Me); done.PutString("无名侠客"); done.PutInt(3002); done.PutString("己");
        // Action 3 adds 己 with duty 5, the new-member duty from the base params, keeps the level
        // 15 from the applicant list and removes him from ApproverList.
        Reply(MessageStruct.ID_MESSAGE_GUILD_CHANGEMEMBER, done);
        Assert.True(GameFixture.Frames(100, () => Members.Count == 4));
        GuildMember joined = Members.Find(x => x.id == 3002);
        Assert.Equal(5, joined.duty);
        Assert.Equal(15, joined.level);
        Assert.Equal(new[] { 3001 }, GuildManager.ApproverList.ConvertAll(x => x.id).ToArray());
    }

    [Fact]
    public void QuittingResetsTheGuildAndClosesItsWindows()
    {
        // Duty 4 is a plain member, so quitting is allowed, and 丁 (2004) leads.
        OpenMemberTab(4);
        Assert.True(GameFixture.Click("退出军团"));
        // The confirm dialog fades in, so ShowsButton waits for 确定 before it is clicked.
        Assert.True(ShowsButton("确定"));
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Server.Expect(3303);

        Message quit = new Message();
        quit.PutShort(0); quit.PutInt(Me); quit.PutString("无名侠客");
        // The quitter's id is the player's, so the client drops the whole guild: guildID goes to
        // -1, the GUI under 451 closes and the tip shows.
        Reply(MessageStruct.ID_MESSAGE_GUILD_QUITGUILD, quit);
        Assert.True(GameFixture.Frames(100, () => GuildManager.PlayerGuild.guildID == -1));
        Assert.False(GuildManager.IsHasGuild);
        Assert.Null(Control.guiManager.FindGUI(451));
        Assert.True(GameFixture.Frames(5, () => ShowsPart("您已成功退出军团")));
    }

    [Fact]
    public void AnotherMemberQuittingOnlyLeavesTheList()
    {
        OpenMemberTab(1);
        Message quit = new Message();
        quit.PutShort(0); quit.PutInt(2003); quit.PutString("丙");
        // A quit naming 2003 only removes 丙 from the cached list; the guild and the GUI under 451
        // stay.
        Reply(MessageStruct.ID_MESSAGE_GUILD_QUITGUILD, quit);
        Assert.True(GameFixture.Frames(100, () => Members.Count == 2));
        Assert.Equal(77, GuildManager.PlayerGuild.guildID);
        Assert.NotNull(Control.guiManager.FindGUI(451));
    }

    [Fact]
    public void TheLeaderCannotQuit()
    {
        SendBaseParams(1, 500);
        SendGuildInfo(77, "龙骑", 1);
        // With duty 1, QuitGuild refuses locally and shows the tip, sending no 3303.
        GuildManager.QuitGuild(true);
        Assert.True(GameFixture.Frames(5, () => ShowsPart("您是团长,无法退出军团")));
        Assert.False(GameFixture.Server.Sent(3303));
    }

    [Fact]
    public void ALeaderExpelsAMemberFromTheMemberMenu()
    {
        OpenMemberTab(1);
        // Selecting 丙's row opens the member menu, and 调整职位 showing proves that it opened.
        ClickRowOf("丙");
        Assert.True(ShowsButton("调整职位"));
        // The member menu's later rows (开除, 禅让) lie below its generated 480-high layout and the
        // stand-in has no drag to scroll them up: the test calls the menu item as that row does.
        new GameMenuItem().Call(GameMenuItem.MENUITEM_FIREMEMBER);
        Assert.True(ShowsButton("确定"));
        Assert.True(GameFixture.Click("确定"));
        Message request = GameFixture.Server.Expect(3306);
        Assert.Equal(2, request.GetByte());
        Assert.Equal(2003, request.GetInt());

        Message done = new Message();
        // Action 2 with target 2003 removes 丙, leaving the player and 丁.
        done.PutShort(0); done.PutByte(2); done.PutInt(Me); done.PutString("无名侠客"); done.PutInt(2003); done.PutString("丙");
        Reply(MessageStruct.ID_MESSAGE_GUILD_CHANGEMEMBER, done);
        Assert.True(GameFixture.Frames(100, () => Members.Count == 2));
        Assert.Null(Members.Find(x => x.id == 2003));
    }

    [Fact]
    public void TransferringTheLeadershipSwapsTheDuties()
    {
        OpenMemberTab(1);
        ClickRowOf("丁");
        // 查    看, spaces included, is shown once the member menu for 丁 has faded in.
        Assert.True(ShowsButton("查    看"));
        new GameMenuItem().Call(GameMenuItem.MENUITEM_ABDICATE);
        Assert.True(ShowsButton("确定"));
        Assert.True(GameFixture.Click("确定"));
        Message request = GameFixture.Server.Expect(3306);
        Assert.Equal(6, request.GetByte());
        Assert.Equal(2004, request.GetInt());

        Message done = new Message();
        done.PutShort(0); done.PutByte(6); done.PutInt(Me); done.PutString("无名侠客"); done.PutInt(2004); done.PutString("丁");
        // Action 6 swaps leader and target: 丁 takes duty 1 and the leader fields, and the player
        // drops to duty 2 in both the member list and PlayerGuild.
        Reply(MessageStruct.ID_MESSAGE_GUILD_CHANGEMEMBER, done);
        Assert.True(GameFixture.Frames(100, () => GuildManager.PlayerGuild.leaderID == 2004));
        Assert.Equal(1, Members.Find(x => x.id == 2004).duty);
        Assert.Equal(2, Members.Find(x => x.id == Me).duty);
        Assert.Equal(2, GuildManager.PlayerGuild.playerDuty);
        Assert.Equal("丁", GuildManager.PlayerGuild.leaderName);
    }

    [Fact]
    public void SettingADutyFromTheMemberMenuChangesTheMember()
    {
        OpenMemberTab(1);
        ClickRowOf("丙");
        Assert.True(ShowsButton("调整职位"));
        Assert.True(GameFixture.Click("调整职位"));
        Assert.True(ShowsButton("副团长"));
        Assert.True(GameFixture.Click("副团长"));
        // The duty request writes the member id before the duty byte, the reverse of 3306's
        // action-then-id order.
        Message request = GameFixture.Server.Expect(3349);
        Assert.Equal(2003, request.GetInt());
        Assert.Equal(2, request.GetByte());

        Message done = new Message();
        // The duty-change reply lists both parties first and the new duty last.
        done.PutShort(0); done.PutInt(Me); done.PutString("无名侠客"); done.PutInt(2003); done.PutString("丙"); done.PutByte(2);
        Reply(MessageStruct.ID_MESSAGE_GUILD_CHANGEDUTY, done);
        Assert.True(GameFixture.Frames(100, () => Members.Find(x => x.id == 2003).duty == 2));
    }

    [Fact]
    public void AManageFailureForAGoneMemberDropsItFromTheList()
    {
        OpenMemberTab(1);
        Message gone = new Message();
        // Even with the failure status -7, action 2 on 2003 drops 丙 from the list and shows
        // 没有找到目标成员.
        gone.PutShort(-7); gone.PutByte(2); gone.PutInt(Me); gone.PutString("无名侠客"); gone.PutInt(2003); gone.PutString("丙");
        Reply(MessageStruct.ID_MESSAGE_GUILD_CHANGEMEMBER, gone);
        Assert.True(GameFixture.Frames(100, () => Members.Count == 2));
        Assert.True(GameFixture.Frames(5, () => ShowsPart("没有找到目标成员")));
    }

    /// <summary>GuildManager.GetGuildFlags' reply: flag 1 held by guild 88 (1 raid, 50% wins, 1000 gold), flag 2 needs 5 raids.</summary>
    static void SendFlags()
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutShort(2);
        m.PutInt(1); m.PutString("青龙旗"); m.PutString("flag_1"); m.PutInt(88); m.PutString("白虎"); m.PutInt(1); m.PutFloat(0.5f); m.PutByte(3); m.PutInt(1000);
        // Flag 2 has holder -1 with an empty name, so no guild holds it.
        m.PutInt(2); m.PutString("朱雀旗"); m.PutString("flag_2"); m.PutInt(-1); m.PutString(""); m.PutInt(5); m.PutFloat(0f); m.PutByte(3); m.PutInt(500);
        Reply(MessageStruct.ID_MESSAGE_GUILD_GETFLAG, m);
        Assert.True(GameFixture.Frames(100, () => GuildManager.GuildFlags.Count == 2));
        // Extra frames let the flag tab redraw with the new list before the caller looks at the
        // screen.
        GameFixture.Frames(3, () => false);
    }

    [Fact]
    public void GrabbingAFlagChangesItsHolderAndPaysFromTheGuildFunds()
    {
        SendBaseParams(1, 500);
        SendGuildInfo(77, "龙骑", 1);
        Control.guiManager.OpenGUI(new GuildGUI(new int[] { 0, 1, 2, 3 }, 0));
        GameFixture.Frames(3, () => false);
        // The flag tab requests the flag list with 3334.
        Assert.True(GameFixture.Click("战旗"));
        GameFixture.Server.Expect(3334);
        SendFlags();
        Assert.True(GameFixture.Shows("青龙旗") && GameFixture.Shows("朱雀旗"));
        ClickRowOf("青龙旗", "夺旗");
        Assert.True(ShowsButton("确定"));
        Assert.True(GameFixture.Click("确定"));
        // Confirming the grab sends 3335 with the flag id.
        Assert.Equal(1, GameFixture.Server.Expect(3335).GetInt());

        Message changed = new Message();
        changed.PutShort(0);
        changed.PutInt(1); changed.PutString("青龙旗"); changed.PutString("flag_1");
        // The change names the new holder 77 (the player's guild), the grabbing player and the old
        // holder 88.
        changed.PutInt(77); changed.PutString("龙骑"); changed.PutInt(Me); changed.PutString("无名侠客"); changed.PutInt(88); changed.PutString("白虎");
        Reply(MessageStruct.ID_MESSAGE_GUILD_CHANGEFLAG, changed);
        Assert.True(GameFixture.Frames(100, () => GuildManager.GuildFlags[0].belong_guildID == 77));
        // Guild funds drop from 5000 to 4000, which is flag 1's cost of 1000, and the guild takes
        // the flag's file.
        Assert.Equal(4000, GuildManager.PlayerGuild.Gold);
        Assert.Equal("flag_1", GuildManager.PlayerGuild.guildFlag_file);
        Assert.True(GameFixture.Frames(5, () => ShowsPart("夺取战旗成功")));
    }

    [Fact]
    public void AFlagBeyondTheGuildsRaidsIsNotAskedFor()
    {
        SendBaseParams(1, 500);
        SendGuildInfo(77, "龙骑", 1);
        GuildManager.GetGuildFlags(true);
        GameFixture.Server.Expect(3334);
        SendFlags();
        // Flag 2 needs 5 raids, more than guild 77 has in SendGuildInfo's data, so the client
        // refuses without sending 3335.
        GuildManager.GrabGuildFlag(true, 2);
        Assert.True(GameFixture.Frames(5, () => ShowsPart("贵军团的领地掠夺次数未达到要求")));
        Assert.False(GameFixture.Server.Sent(3335));
    }

    static void SendRank()
    {
        // A rank list with the player's own guild 77 and 白虎 (12); the wait ends when
        // GuildLevelRank holds both.
        Message rank = new Message();
        rank.PutShort(0);
        rank.PutShort(2);
        rank.PutInt(77); rank.PutString("龙骑"); rank.PutShort(3); rank.PutInt(Me); rank.PutString("无名侠客"); rank.PutInt(3); rank.PutInt(30);
        rank.PutInt(12); rank.PutString("白虎"); rank.PutShort(3); rank.PutInt(2002); rank.PutString("乙"); rank.PutInt(5); rank.PutInt(30);
        Reply(MessageStruct.ID_MESSAGE_GUILD_RANKINFO, rank);
        Assert.True(GameFixture.Frames(100, () => GuildManager.GuildLevelRank.Count == 2));
        GameFixture.Frames(3, () => false);
    }

    [Fact]
    public void AnHonourWarIsLaunchedAgainstAGuildPickedFromTheRankAndNotRepeatedAtOnce()
    {
        // Passing true for the honour war adds activity 1 to the base params, which the activities
        // tab needs in order to launch it.
        SendBaseParams(1, 500, 1, true);
        SendGuildInfo(77, "龙骑", 1);
        Control.guiManager.OpenGUI(new GuildGUI(new int[] { 0, 1, 2, 3 }, 0));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Click("活动"));
        GameFixture.Server.Expect(3319);
        Message states = new Message();
        // A status list of one entry whose remaining count, 3, lands on GuildActivities[0].
        states.PutShort(0); states.PutShort(1); states.PutByte(1); states.PutByte(0); states.PutByte(3); states.PutByte(1);
        Reply(MessageStruct.ID_MESSAGE_GUILD_GETSTATUS, states);
        Assert.True(GameFixture.Frames(100, () => GuildManager.GuildActivities[0].remain_count == 3));
        GameFixture.Frames(3, () => false);

        // 选择对手 asks for the rank list with 3314, and the opponent is picked from it.
        Assert.True(GameFixture.Click("选择对手"));
        GameFixture.Server.Expect(3314);
        SendRank();
        Assert.True(GameFixture.Shows("选择对手"));
        ClickRowOf("白虎", "挑战");
        Assert.True(ShowsButton("确定"));
        Assert.True(GameFixture.Click("确定"));
        // The launch request carries activity 1 and opponent 12.
        Message request = GameFixture.Server.Expect(3320);
        Assert.Equal(1, request.GetByte());
        Assert.Equal(12, request.GetInt());

        Message sent = new Message();
        sent.PutShort(0); sent.PutByte(1); sent.PutInt(Me); sent.PutString("无名侠客"); sent.PutInt(12); sent.PutString("白虎");
        Reply(MessageStruct.ID_MESSAGE_GUILD_EVENTPLAY, sent);
        Assert.True(GameFixture.Frames(100, () => ShowsPart("荣誉之战挑战请求已发出")));

        // Launching again at the same guild right after the reply is refused locally with a
        // 300-second cooldown; 299 is also accepted because a second may pass while frames run.
        GuildManager.LaunchActivity(true, 1, 12);
        Assert.True(GameFixture.Frames(5, () => ShowsPart("请不要过于频繁地向同一军团发起活动")));
        Assert.True(ShowsPart("剩余299秒") || ShowsPart("剩余300秒"));
        Assert.False(GameFixture.Server.Sent(3320));
    }

    /// <summary>The guild match window (龙争虎斗) in its betting phase between 龙骑 and 白虎, then its bet window.</summary>
    static void OpenBetWindow()
    {
        SendBaseParams(1, 500);
        SendGuildInfo(77, "龙骑", 1);
        Control.guiManager.OpenGUI(new GuildMatchGUI(MatchEventType.GuildMatch));
        GameFixture.Server.Expect(3344);
        Message m = new Message();
        m.PutShort(0);
        m.PutByte(1); m.PutShort(1); m.PutInt(-1); m.PutByte(0);
        m.PutShort(2);
        m.PutInt(77); m.PutString("龙骑"); m.PutInt(Me); m.PutString("无名侠客");
        m.PutInt(12); m.PutString("白虎"); m.PutInt(2002); m.PutString("乙");
        // The last byte sets the match state to Betting, which is what offers 参与竞猜.
        m.PutInt(-1); m.PutInt(-1); m.PutByte(0); m.PutByte((byte)MatchEventState.Betting);
        Reply(MessageStruct.ID_MESSAGE_GUILD_MATCHINFO, m);
        // Waits until both guilds are in all_match_object.
        Assert.True(GameFixture.Frames(100, () => GuildManager.CurrGuildMatch.all_match_object.Count == 2));
        GameFixture.Frames(3, () => false);
        Assert.Empty(PeopleLayoutTests.UnreachableOnTop());
        // Before any bet, the amount label reads 尚未竞猜.
        Assert.True(GameFixture.Beside("竞猜金额:", "尚未竞猜"));
        Assert.True(GameFixture.Click("参与竞猜"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("确定竞猜")));
        // Selects 白虎 as the side to bet on.
        ClickRowOf("白虎");
    }

    [Fact]
    public void ABetOnAGuildMatchSendsTheChoiceAndIsChargedOnTheReply()
    {
        OpenBetWindow();
        Assert.True(GameFixture.Click("确定竞猜"));
        Message request = GameFixture.Server.Expect(3346);
        Assert.Equal(12, request.GetInt());
        // The amount 100 is the only bet level that SendBaseParams provides.
        Assert.Equal(100, request.GetInt());
        Message ok = new Message();
        ok.PutShort(0); ok.PutInt(12); ok.PutInt(100);
        Reply(MessageStruct.ID_MESSAGE_GUILD_BET, ok);
        // The client records the bet and takes the 100 gold only after the reply; the window then
        // shows 已竞猜.
        Assert.True(GameFixture.Frames(100, () => GuildManager.CurrGuildMatch.bet_object_id == 12));
        Assert.Equal(gold - 100, PlayerManager.player.iGold);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("已竞猜")));
    }

    [Fact]
    public void ABetAboveThePlayersGoldIsRefused()
    {
        // 50 is below the 100 bet, so the client refuses locally; Dispose puts the gold back
        // afterwards.
        PlayerManager.player.iGold = 50;
        OpenBetWindow();
        Assert.True(GameFixture.Click("确定竞猜"));
        Assert.True(GameFixture.Frames(5, () => ShowsPart("不足100,无法下注")));
        Assert.False(GameFixture.Server.Sent(3346));
    }

    [Fact]
    public void ADemesneBidMustTopTheCurrentBidAndIsPaidFromTheGuildFunds()
    {
        SendBaseParams(1, 500);
        SendGuildInfo(77, "龙骑", 1);
        // The demesne comes from the base params' list, and the bidding window asks for its detail
        // with 3351.
        GuildDemesne demesne = GuildManager.AllGuildDemesnes.Find(d => d.id == 501);
        Control.guiManager.OpenGUI(new GuildDemesneBiddingGUI(demesne));
        Assert.Equal(501, GameFixture.Server.Expect(3351).GetInt());
        Message data = new Message();
        // The detail names demesne 501 and current bidder 白虎 (12) at 1000, followed by 600.
        data.PutShort(0); data.PutInt(501); data.PutInt(12); data.PutString("白虎"); data.PutInt(1000); data.PutInt(600);
        Reply(MessageStruct.ID_MESSAGE_WN_DETAIL, data);
        Assert.True(GameFixture.Frames(100, () => demesne.biding_curr_gold == 1000));
        GameFixture.Frames(3, () => false);
        Assert.Empty(PeopleLayoutTests.UnreachableOnTop());
        Assert.True(GameFixture.Beside("军团黄金:", "5000"));

        // The opening amount only equals the top bid: refused without a request.
        Assert.True(GameFixture.Click("竞价"));
        Assert.True(ShowsButton("确定"));
        Assert.Empty(PeopleLayoutTests.UnreachableOnTop());
        Assert.True(GameFixture.Click("确定"));
        Assert.True(GameFixture.Frames(5, () => ShowsPart("您竞价的黄金金额太低")));
        Assert.False(GameFixture.Server.Sent(3352));

        // The plus button raises the amount by the 200 step, from 1000 to 1200.
        Assert.True(GameFixture.Click("UI3/sys1_+_up"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("1200")));
        Assert.True(GameFixture.Click("竞价"));
        Assert.True(ShowsButton("确定"));
        Assert.True(GameFixture.Click("确定"));
        Message request = GameFixture.Server.Expect(3352);
        Assert.Equal(501, request.GetInt());
        Assert.Equal(1200, request.GetInt());
        Message ok = new Message();
        // The reply names the new bidder 77 and the guild's remaining funds, 3800, which is 5000
        // minus 1200; the client writes this into PlayerGuild.Gold.
        ok.PutShort(0); ok.PutInt(501); ok.PutInt(77); ok.PutString("龙骑"); ok.PutInt(1200); ok.PutInt(3800);
        Reply(MessageStruct.ID_MESSAGE_WN_OPTION, ok);
        Assert.True(GameFixture.Frames(100, () => GuildManager.PlayerGuild.Gold == 3800));
        Assert.Equal(77, demesne.biding_guild_id);
        Assert.Equal(1200, demesne.biding_curr_gold);
    }

    [Fact]
    public void AnAcceptedInvitationAnswersTheInvitingGuildAndLoadsIt()
    {
        SendBaseParams(1, 500);
        Message invited = new Message();
        // The invitation has no status short and names inviter 2002 (乙) and guild 12 (白虎).
        invited.PutInt(2002); invited.PutString("乙"); invited.PutInt(12); invited.PutString("白虎");
        Reply(MessageStruct.ID_MESSAGE_GUILD_INVITED, invited);
        Assert.True(ShowsButton("同意"));
        Assert.True(GameFixture.Click("同意"));
        Message answer = GameFixture.Server.Expect(3310);
        Assert.Equal(12, answer.GetInt());
        Assert.Equal(2002, answer.GetInt());
        // The answer carries the guild, the inviter and 0 for accepting.
        Assert.Equal(0, answer.GetShort());

        Message joined = new Message();
        joined.PutShort(0); joined.PutInt(12); joined.PutString("白虎");
        Reply(MessageStruct.ID_MESSAGE_GUILD_ANSWERINVITE, joined);
        Assert.True(GameFixture.Frames(100, () => ShowsPart("您加入了白虎")));
        Message notice = new Message();
        notice.PutShort(0); notice.PutInt(2002); notice.PutString("乙"); notice.PutInt(Me); notice.PutString("无名侠客");
        // The inviter's notice naming the player makes the client send 3304 with -1, and the guild
        // info reply then loads 白虎 with duty 5.
        Reply(MessageStruct.ID_MESSAGE_GUILD_ANSWERINVITED, notice);
        Assert.Equal(-1, GameFixture.Server.Expect(3304).GetInt());
        SendGuildInfo(12, "白虎", 5, 2002);
        Assert.True(GuildManager.IsHasGuild);
    }
}
