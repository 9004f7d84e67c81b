/*
 * These tests drive the team window against a test server. Requests the game sends are checked
 * with Expect, and replies and pushes are fed in with Send. Each check runs frames until the GUI,
 * GroupManager or the chat lists catch up. Most tests open the window and build a team with
 * CreateTeam first. After that, membership changes only through the 12506 sync push: code 0 adds a
 * member, 2 removes a kicked one, and 1 for the local role 1001 ends the team. Static game state
 * carries from test to test, so each test leaves the team and closes its windows before it ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Team: the team window of a dungeon, creating a team, the member sync pushes, kicking, leaving,
/// quick join, inviting a friend and answering an invitation.
/// </summary>
[Collection("game")]
public class TeamTests
{
    /// <summary>
    /// Dungeon id that the window is opened with; every team request that carries a scene int is
    /// checked against it.
    /// </summary>
    const int Scene = 1101;

    internal static void OpenTeamWindow()
    {
        // Settle comes before Clear, so replies still in flight are consumed first and Expect
        // cannot match a request from an earlier test.
        FriendTests.Settle();
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(TeamGUI.Instance().InitAttribute("黄巾之乱", Scene, "icon"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("快速加入")));
    }

    /// <summary>
    /// Status 0 on the 12012 reply only acknowledges the request. The team itself comes from the
    /// 12505 push that follows, which carries status, name, scene and icon, then team id 77, leader
    /// 1001 and one member record for the local role.
    /// </summary>
    internal static void CreateTeam()
    {
        Assert.True(GameFixture.Click("创建组队"));
        Assert.Equal(Scene, GameFixture.Server.Expect(2012).GetInt());
        Message created = new Message();
        created.PutShort(0);
        GameFixture.Server.Send(12012, created);
        Message info = new Message();
        info.PutShort(0); info.PutString("黄巾之乱"); info.PutInt(Scene); info.PutString("icon");
        // The short 1 is the member count and must match the number of member records that follow;
        // 77 is what the first test reads back as GroupManager.iTeamId.
        info.PutInt(77); info.PutInt(1001); info.PutShort(1);
        info.PutInt(1001); info.PutString("无名侠客"); info.PutByte(1); info.PutByte(0);
        GameFixture.Server.Send(12505, info);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("离开队伍")));
    }

    /// <summary>
    /// Builds a 12506 push: the code chooses what happens to the role, followed by role id, name
    /// and two bytes.
    /// </summary>
    static void Sync(short code, int role, string name)
    {
        Message m = new Message();
        m.PutShort(code); m.PutInt(role); m.PutString(name); m.PutByte(12); m.PutByte(0);
        GameFixture.Server.Send(12506, m);
    }

    /// <summary>
    /// Matches the whole message text exactly and skips entries whose message is null, so a partial
    /// phrase never counts.
    /// </summary>
    static bool TeamSaid(string text)
    {
        return ChatSystemGUI.mainMessageLists[ChatMessageChannel.EMSGTYPE_TEAM].Exists(v => v.message != null && v.message.messageText == text);
    }

    internal static void CloseTeamWindow()
    {
        // Any tip window is closed before the close button is clicked.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Assert.True(GameFixture.Click("UI3/sys1_guanbi_up"));
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(114) == null));
        // The predicate never holds, so all two frames run and the result is ignored.
        GameFixture.Frames(2, () => false);
    }

    [Fact]
    public void ATeamIsCreatedAMemberJoinsAndIsKickedAndTheLeaderLeaves()
    {
        // The window opens with no team, and creating one makes the local role the leader of a
        // one-member team.
        OpenTeamWindow();
        CreateTeam();
        Assert.True(GroupManager.isInATeam);
        Assert.Equal(77, GroupManager.iTeamId);
        Assert.True(Control.groupManager.IsLocalPlayerLeader());
        Assert.Equal(1, GroupManager.iCount);

        // A code 0 sync adds 张三. The leader's row for him gains a kick button, the count label
        // reads 2, and a join line appears in team chat.
        Sync(0, 2002, "张三");
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("张三") && GameFixture.Shows("踢出")));
        Assert.Empty(PeopleLayoutTests.UnreachableOnTop());
        Assert.True(GameFixture.Beside("人数：", "2"));
        Assert.Equal(2, GroupManager.iCount);
        Assert.True(Control.groupManager.IsInTeam(2002));
        Assert.True(TeamSaid("张三加入队伍"));

        // The 2017 request carries the kicked role's id. The count is only awaited after the code
        // 2 sync that follows the 12017 status 0 reply.
        Assert.True(GameFixture.Click("踢出"));
        Assert.Equal(2002, GameFixture.Server.Expect(2017).GetInt());
        Message kicked = new Message();
        kicked.PutShort(0);
        GameFixture.Server.Send(12017, kicked);
        Sync(2, 2002, "张三");
        Assert.True(GameFixture.Frames(30, () => GroupManager.iCount == 1));
        Assert.False(Control.groupManager.IsInTeam(2002));
        Assert.True(TeamSaid("张三被请出了队伍"));
        Assert.True(GameFixture.Frames(5, () => !GameFixture.Shows("张三")));

        Assert.True(GameFixture.Click("离开队伍"));
        GameFixture.Server.Expect(2013);
        Message left = new Message();
        left.PutShort(0);
        GameFixture.Server.Send(12013, left);
        // All five frames run in full, giving the leave reply time to act before the check that
        // the team still stands.
        GameFixture.Frames(5, () => false);
        Assert.True(GroupManager.isInATeam);             // the sync push says who left
        Sync(1, 1001, "无名侠客");
        Assert.True(GameFixture.Frames(30, () => !GroupManager.isInATeam));
        Assert.True(TeamSaid("你离开队伍"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("创建组队")));

        // The window is closed without a team, and the request list is cleared just before, so any
        // 2013 found afterwards would come from the close alone.
        GameFixture.Server.Clear();
        CloseTeamWindow();
        Assert.False(GameFixture.Server.Sent(2013));
    }

    [Theory]
    [InlineData("同意", 0)]
    [InlineData("拒绝", 1)]
    public void AnInvitationIsAnsweredFromItsDialog(string button, byte reply)
    {
        FriendTests.Settle();
        GameFixture.Server.Clear();
        foreach (string target in new[] { "虎牢关", "黄巾之乱" })
        {
            Message m = new Message();
            // Here 12014 with status 0 is an invitation from role 2002. The two pushes differ only
            // in their target text, and the dialog must show each new target in turn.
            m.PutShort(0); m.PutInt(2002); m.PutString("张三"); m.PutInt(Scene); m.PutString(target);
            GameFixture.Server.Send(12014, m);
            // Shown matches substrings, because the target label carries the "目标：" prefix.
            Assert.True(GameFixture.Frames(30, () => GameFixture.Shows(button) && Shown("目标：" + target)));
        }
        Assert.Single(PlayerManager.invitation);          // the second invitation updates the first
        Assert.True(Shown("张三"));

        Assert.True(GameFixture.Click(button));
        // The 2015 answer is read in order: reply byte, inviter id, scene.
        Message req = GameFixture.Server.Expect(2015);
        Assert.Equal(reply, req.GetByte());
        Assert.Equal(2002, req.GetInt());
        Assert.Equal(Scene, req.GetInt());
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_InvitationGUI) == null));
        Assert.Empty(PlayerManager.invitation);
    }

    static bool Shown(string part)
    {
        // Scans every recorded GUI entry for a substring and skips entries with no text.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Text != null && e.Text.Contains(part)) return true;
        return false;
    }

    [Fact]
    public void AFriendIsInvitedFromTheContactListAndHisAnswerComesBack()
    {
        OpenTeamWindow();
        CreateTeam();
        GameFixture.Server.Clear();
        // 邀请 opens the contact window, which first sends request 3206. The 13206 reply, status 0
        // then nine bytes, lets the 好友 tab show.
        Assert.True(GameFixture.Click("邀请"));
        GameFixture.Server.Expect(3206);
        Message count = new Message();
        count.PutShort(0);
        count.PutByte(1); count.PutByte(0); count.PutByte(0); count.PutByte(0);
        count.PutByte(1); count.PutByte(0); count.PutByte(0); count.PutByte(0);
        count.PutByte(0);
        GameFixture.Server.Send(13206, count);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("好友")));
        Assert.True(GameFixture.Click("好友"));
        Message page = GameFixture.Server.Expect(3203);
        // The first two bytes of the 3203 page request are skipped; the third must ask for the
        // friend relation.
        page.GetByte(); page.GetByte();
        Assert.Equal(FriendsManager.RELATION_FRIEND, page.GetByte());
        Message l = new Message();
        // One friend page: status, two bytes, a count of 1, then the record for 2002 with level 12
        // and city 洛阳.
        l.PutShort(0); l.PutByte(0); l.PutByte(1); l.PutShort(1);
        l.PutByte(1); l.PutInt(2002); l.PutString("张三"); l.PutInt(12); l.PutString("洛阳"); l.PutString(""); l.PutByte(1);
        GameFixture.Server.Send(13203, l);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("张三")));
        GUIRecord.Entry row = null;
        bool seen = false;
        // The invite button is the first button recorded after the text 张三, so it belongs to his
        // row.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            if (e.Text == "张三") seen = true;
            else if (seen && e.Kind == "button") { row = e; break; }
        }
        GUIRecord.Click(row.Rect.center.x, row.Rect.center.y);
        // The 2014 invite carries the friend's id and the scene, and the contact window closes
        // once it is sent.
        Message invite = GameFixture.Server.Expect(2014);
        Assert.Equal(2002, invite.GetInt());
        Assert.Equal(Scene, invite.GetInt());
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_MailContact) == null));

        Message offline = new Message();
        // The same type 12014 also answers an invite; status -2 shows the offline tip.
        offline.PutShort(-2);
        GameFixture.Server.Send(12014, offline);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("邀请的玩家不在线")));
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

        // A refusal (reply 1) only shows a tip and the count stays 1. An acceptance (reply 0)
        // raises it to 2 and shows the new member.
        GameFixture.Server.Send(12015, Answer(1));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("张三拒绝了你的邀请!")));
        Assert.Equal(1, GroupManager.iCount);
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        GameFixture.Server.Send(12015, Answer(0));
        Assert.True(GameFixture.Frames(30, () => GroupManager.iCount == 2 && GameFixture.Shows("张三")));

        // Closing the window leaves the team; a reply that the team is gone still leaves it here.
        GameFixture.Server.Clear();
        CloseTeamWindow();
        GameFixture.Server.Expect(2013);
        Message gone = new Message();
        gone.PutShort(-3);
        GameFixture.Server.Send(12013, gone);
        Assert.True(GameFixture.Frames(30, () => !GroupManager.isInATeam));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("你已经不在该队伍中,请自行离开副本!")));
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
    }

    /// <summary>
    /// Builds a 12015 answer from 2002: status, id, name, two bytes, then the reply byte.
    /// </summary>
    static Message Answer(byte reply)
    {
        Message m = new Message();
        m.PutShort(0); m.PutInt(2002); m.PutString("张三"); m.PutByte(12); m.PutByte(0); m.PutByte(reply);
        return m;
    }

    [Fact]
    public void RecruitingPostsTheTeamLinkToWorldChatAndAnotherTeamsLinkAsksToJoinOutsideADungeon()
    {
        OpenTeamWindow();
        CreateTeam();
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("UI3/sys1_liaotian_benfu_up"));
        // The world post request 3000 starts with the channel short. A long and a string are
        // skipped, and the text must end with the link for team 77.
        Message post = GameFixture.Server.Expect(3000);
        Assert.Equal((short)ChatMessageChannel.EMSGTYPE_WORLD, post.GetShort());
        post.GetLong(); post.GetString();
        Assert.EndsWith(ChatMessage.TeamString(77, Scene, "点击加入"), post.GetString());
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_ChatMainGUI) != null));
        // Resets the world channel's send count and last send time that this post updated.
        ChatSystemManager.LastSentCount[ChatMessageChannel.EMSGTYPE_WORLD] = 0;
        ChatSystemManager.LastSendTime[ChatMessageChannel.EMSGTYPE_WORLD] = -30f;
        // A code 1 sync for the local role ends the team, so the link click below happens while
        // not in a team.
        Sync(1, 1001, "无名侠客");
        Assert.True(GameFixture.Frames(30, () => !GroupManager.isInATeam));

        Message other = new Message();
        // A 13004 chat push on channel 4 whose text holds a link to another team, 88.
        other.PutShort(4); other.PutLong(-1); other.PutLong(2002); other.PutString("张三");
        other.PutInt(100); other.PutString("来打副本" + ChatMessage.TeamString(88, Scene, "点击加入"));
        GameFixture.Server.Send(13004, other);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("[点击加入]")));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("[点击加入]"));
        // The click sends 2016 with scene and team only when PlayerManager.isInScene holds. A -2
        // reply then shows the full-team tip.
        if (PlayerManager.isInScene)
        {
            Message join = GameFixture.Server.Expect(2016);
            Assert.Equal(Scene, join.GetInt());
            Assert.Equal(88, join.GetInt());
            Message full = new Message();
            full.PutShort(-2); full.PutInt(88);
            GameFixture.Server.Send(12016, full);
            Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("你要加入的队伍已满")));
        }
        else
        {
            // a new role starts in the guide dungeon
            Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("请先离开副本再进行操作!")));
            Assert.False(GameFixture.Server.Sent(2016));
        }
        // Neither branch joins a team.
        Assert.False(GroupManager.isInATeam);

        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Assert.True(GameFixture.Click("综合"));
        // The chat window is switched to 综合 and the send channel set to native before it is
        // closed.
        ChatChannelGUI.sendChannel = ChatMessageChannel.EMSGTYPE_NATIVE;
        GameFixture.Frames(2, () => false);
        GUIRecord.Click(400, 100);          // a tap above the chat window closes it
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_ChatMainGUI) == null));
        CloseTeamWindow();
    }

    /// <summary>A player of the dungeon's born list (SetSceneData, instance layout): model moushi, team 77.</summary>
    static void Player(Message m, long id, string name, short level)
    {
        // Fields are written in the exact order the born list is read. A missing or extra write
        // shifts every later player and the message's trailing short.
        m.PutLong(id); m.PutString(name); m.PutByte(0); m.PutString("moushi"); m.PutByte(0); m.PutString("head_moushi");
        // Team id 77 matches the team CreateTeam builds; the level short is what the HUD panel
        // shows, such as 18 for 黄忠.
        m.PutByte(4); m.PutByte(1); m.PutByte(0); m.PutInt(77); m.PutShort(level);
        m.PutInt(500); m.PutInt(200); m.PutInt(500); m.PutInt(200); m.PutInt(5); m.PutInt(2); m.PutInt(50); m.PutInt(20);
        m.PutFloat(1); m.PutFloat(5); m.PutInt(0); m.PutInt(100); m.PutInt(10); m.PutInt(10); m.PutInt(0); m.PutInt(0); m.PutInt(0);
        m.PutFloat(1); m.PutByte(0); m.PutByte(0); m.PutShort(0); m.PutByte(0); m.PutFloat(2); m.PutFloat(0);
        m.PutString(""); m.PutByte(0); m.PutString(""); m.PutShort(0); m.PutShort(0); m.PutInt(0); m.PutShort(0);
    }

    [Fact]
    public void ATeammateOfARoleModelEntersTheDungeonWithTheTeamAndHisPanelShowsOnTheHud()
    {
        OpenTeamWindow();
        CreateTeam();
        Sync(0, 3601, "黄忠");
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("黄忠")));
        // The finally block leaves the team and returns to the guide instance even when an
        // assertion fails, so later tests start outside any team.
        try
        {
            GameFixture.Server.Clear();
            // the script would answer with the guide instance too: two scenes in one frame queue the role twice
            GameServer.ReplyScript script = GameFixture.Server.Script;
            GameFixture.Server.Script = null;
            try
            {
                Assert.True(GameFixture.Click("开始副本"));
                Assert.Equal(Scene, GameFixture.Server.Expect(2001).GetInt());
            }
            finally
            {
                // Restored in finally, so a failed Expect does not leave the server without its
                // script for the tests that follow.
                GameFixture.Server.Script = script;
            }
            // The test sends the dungeon reply itself, with status 0 and scene 1101, so only this
            // one scene arrives.
            GameFixture.Server.Send(MessageID.FUBEN_REP, m =>
            {
                m.PutShort(0);
                m.PutInt(Scene); m.PutLong(Scene); m.PutInt(-1); m.PutString("黄巾之乱"); m.PutByte(5); m.PutByte(0); m.PutString("fuben" + Scene);
                m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0);
                m.PutInt(256); m.PutInt(256); m.PutFloat(0); m.PutFloat(45); m.PutFloat(10); m.PutByte(0); m.PutShort(0); m.PutShort(-1);
                m.PutByte(0); m.PutByte(0); m.PutByte(0); m.PutString(""); m.PutString(""); m.PutString("");
                m.PutShort(0); m.PutShort(0); m.PutInt(Scene); m.PutShort(0);
                // Two players follow: the local role and 黄忠 at level 18.
                m.PutShort(2);
                Player(m, 1001, "无名侠客", 1);
                Player(m, 3601, "黄忠", 18);
                m.PutShort(0);
            });
            Assert.True(DungeonTests.SceneReady(Scene));
            // 黄忠 stands beside the role in his role's model, and the HUD's team panel shows him.
            Assert.True(GameFixture.Frames(100, () => Control.actorManager.FindActor(3601) != null));
            // Both the name and the level 18 must show, which places 黄忠 on the HUD's team panel.
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("黄忠") && GameFixture.Shows("18")));
        }
        finally
        {
            Sync(1, 1001, "无名侠客");
            Assert.True(GameFixture.Frames(30, () => !GroupManager.isInATeam));
            Control.guiManager.CloseAllGUI();
            DungeonTests.BackToGuide();
        }
    }

    [Fact]
    public void QuickJoinWithNoFittingTeamShowsWhy()
    {
        OpenTeamWindow();
        // Quick join sends 2018 with the scene. The -2 reply shows why no team was found and
        // leaves the role out of any team.
        Assert.True(GameFixture.Click("快速加入"));
        Assert.Equal(Scene, GameFixture.Server.Expect(2018).GetInt());
        Message none = new Message();
        none.PutShort(-2);
        GameFixture.Server.Send(12018, none);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("没有满足条件的队伍")));
        Assert.False(GroupManager.isInATeam);
        CloseTeamWindow();
    }
}
