/*
 * Drives the mentorship feature through the running game, with the shared test server standing in
 * for the game server. Each test expects the requests the game sends and answers them with reply
 * messages built here, and the tests share one logged-in session. The rule table and the player's
 * own data are the two replies every flow needs, so they are built once and reused. Each test
 * clears its mentorship data and windows at the end, so the next test starts with no apprentices,
 * no master and no open window.
 */
using System;
using UnityEngine;
using Xunit;

[Collection("game")]
public class MentorshipTests
{
    /// <summary>
    /// The master's role id, used in the player's own data and in the register list so the tests
    /// can check that the same id comes back in requests.
    /// </summary>
    const int Master = 2002;

    /// <summary>The rule table: masters from level 30, apprentices at levels 1 to 29, graduation at 30,
    /// transfer cost 20 ingots; rank 0 may keep 3 apprentices and pass on 2 times a day.</summary>
    static Message Rules()
    {
        // The rank table starts after the count 2 below. Each row is three bytes: rank,
        // apprentices allowed, passes a day. Rank 1 allows 4 apprentices and 3 passes.
        Message m = ActivityKit.Reply(0);
        m.PutShort(30); m.PutShort(1); m.PutShort(29); m.PutShort(30);
        m.PutInt(0); m.PutInt(100); m.PutString(""); m.PutShort(20); m.PutString("");
        m.PutShort(2);
        m.PutByte(0); m.PutByte(3); m.PutByte(2);
        m.PutByte(1); m.PutByte(4); m.PutByte(3);
        return m;
    }

    /// <summary>The player's own data: transfers done today, the master (if any) with the stored
    /// experience, no former apprentices, then the apprentices.</summary>
    static Message SelfData(bool withMaster, int inheritValue, params (int role, string name)[] prentices)
    {
        Message m = ActivityKit.Reply(0);
        // The first byte is the transfers done today, which is zero. A master entry follows only
        // when the count below is 1.
        m.PutByte(0);
        m.PutShort((short)(withMaster ? 1 : 0));
        if (withMaster)
        {
            m.PutInt(Master); m.PutString("老师傅"); m.PutByte(0); m.PutInt(40); m.PutByte(2); m.PutInt(7); m.PutInt(inheritValue);
        }
        m.PutShort(0);
        m.PutShort((short)prentices.Length);
        foreach (var p in prentices)
        {
            // Each apprentice gets the same level, 10, and the same last-online text. That is why
            // a test can find the row's "LV10" label whatever the name.
            m.PutInt(p.role); m.PutString(p.name); m.PutByte(0); m.PutInt(10); m.PutByte(1); m.PutInt(3); m.PutString("昨日"); m.PutByte(1);
        }
        return m;
    }

    /// <summary>
    /// The flag is private and static, so it is read through reflection. It tells whether the
    /// session already holds the rule table.
    /// </summary>
    static readonly System.Reflection.FieldInfo hadInitData = typeof(MentorshipManager).GetField("hadInitData",
        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

    /// <summary>The rule table is asked for until the game has it (once a session): answered when it is asked.</summary>
    static void AnswerRulesOnce()
    {
        // When the table has already been loaded, the game sends no init request. Expecting one
        // then would wait for a request that never comes, so the rules are answered only while the
        // flag is false. This keeps the tests independent of their order.
        if (!(bool)hadInitData.GetValue(null))
        {
            GameFixture.Server.Expect(MessageID.MentorshipInitReq);
            // A reply carries its request's id plus 10000, the same pairing the team leave uses
            // with 2013 and 12013.
            GameFixture.Server.Send(MessageID.MentorshipInitReq + 10000, Rules());
        }
    }

    /// <summary>Opens the social window as the HUD does and picks its mentorship tab.</summary>
    static void OpenMentorshipTab()
    {
        Control.guiManager.OpenGUI(new SocialGUI(0));
        Assert.True(ActivityKit.Shown("师徒"));
        GameFixture.Click("师徒");
        Assert.True(ActivityKit.Shown("我的徒弟"));
    }

    /// <summary>A master's mentorship tab: the rules (once), then the player's data with the apprentices.</summary>
    static void OpenAsMaster(params (int role, string name)[] prentices)
    {
        // Freeing the data and clearing the server make the tab ask again for the player's data,
        // and keep earlier requests out of the Expect calls that follow.
        PlayerManager.mentorshipManager.FreeData();
        GameFixture.Server.Clear();
        OpenMentorshipTab();
        AnswerRulesOnce();
        GameFixture.Server.Expect(MessageID.MentorshipGetSelfDataReq);
        GameFixture.Server.Send(MessageID.MentorshipGetSelfDataReq + 10000, SelfData(false, 0, prentices));
        Assert.True(GameFixture.Frames(30, () => MentorshipManager.hadLoadSelfData));
        GameFixture.Frames(2, () => false);
    }

    [Fact]
    public void AMasterAcceptsAnApprenticeAndTheReloadedListCountsEachApprenticeOnce()
    {
        OpenAsMaster((3001, "小徒弟"));
        Assert.True(GameFixture.Shows("小徒弟") && GameFixture.Shows("LV10"));      // the apprentice row's labels in its row
        // Rank 0 allows 3 apprentices and one is held, so 3 - 1 leaves 2 free places.
        Assert.Equal(2, MentorshipManager.SurplusPrentice);
        Assert.Equal(1, PlayerManager.mentorshipManager.Prentice.Count);

        // The server relays an apprentice's request with the role 3002 and its name. The player is
        // not yet a master of 3002, so the list below still counts one.
        Message m = ActivityKit.Reply(0);
        m.PutInt(3002); m.PutString("新徒弟"); m.PutInt(1); m.PutInt(5);
        GameFixture.Server.Send(MessageID.MentorshipApprenticeReq + 10000, m);
        Assert.True(ActivityKit.Shown("同意"));
        Assert.Equal(1, PlayerManager.mentorshipManager.Prentice.Count);
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("同意"));
        Message sent = GameFixture.Server.Expect(MessageID.MentorshipReplyApprenticeReq);
        // The answer names the applicant's role, followed by the byte 1 for agreeing.
        Assert.Equal(3002, sent.GetInt());
        Assert.Equal(1, sent.GetByte());

        m = ActivityKit.Reply(0);
        m.PutByte(1); m.PutInt((int)PlayerManager.player.id); m.PutString(PlayerManager.player.strName); m.PutInt(3002); m.PutString("新徒弟");
        GameFixture.Server.Send(MessageID.MentorshipReplyApprenticeReq + 10000, m);
        // Once the acceptance arrives, the free places drop to 3 - 2 = 1, and the game asks for
        // its data again.
        Assert.True(ActivityKit.Shown("你成功收新徒弟为徒!"));
        Assert.Equal(1, MentorshipManager.SurplusPrentice);
        GameFixture.Server.Expect(MessageID.MentorshipGetSelfDataReq);
        GameFixture.Server.Send(MessageID.MentorshipGetSelfDataReq + 10000, SelfData(false, 0, (3001, "小徒弟"), (3002, "新徒弟")));
        Assert.True(GameFixture.Frames(30, () => MentorshipManager.hadLoadSelfData));
        Assert.Equal("新徒弟", PlayerManager.mentorshipManager.Prentice[1].strName);
        // After the reload lists both apprentices, the count stays at 1 rather than falling to 0.
        // So the accepted apprentice is not counted a second time.
        Assert.Equal(1, MentorshipManager.SurplusPrentice);
        ActivityKit.CloseAll();
        PlayerManager.mentorshipManager.FreeData();
    }

    [Fact]
    public void ATeamInvitesContactListShowsTheApprenticesAsTheyAreNow()
    {
        OpenAsMaster((3001, "小徒弟"), (3002, "新徒弟"));
        ActivityKit.CloseAll();
        TeamTests.OpenTeamWindow();
        TeamTests.CreateTeam();
        Assert.True(GameFixture.Click("邀请"));           // the contact list opens on its first tab, 师徒
        Assert.True(ActivityKit.Shown("小徒弟") && GameFixture.Shows("新徒弟"));

        // 小徒弟 leaves his master: his row goes from the list.
        Message m = ActivityKit.Reply(0);
        m.PutInt(3001); m.PutString("小徒弟");
        // The server pushes this without a request. It is the apprentice's own leaving, and the
        // shown contact list must drop his row while it is open.
        GameFixture.Server.Send(MessageID.MentorshipInitiativeExitReq + 10000, m);
        Assert.True(GameFixture.Frames(30, () => PlayerManager.mentorshipManager.Prentice.Count == 1));
        Assert.True(GameFixture.Frames(5, () => !GameFixture.Shows("小徒弟")));
        Assert.True(GameFixture.Shows("新徒弟"));

        ActivityKit.CloseAll();
        TeamTests.OpenTeamWindow();
        GameFixture.Server.Clear();
        TeamTests.CloseTeamWindow();
        // Closing the team window leaves the team. The reply to that request, with result -3, is
        // what the wait below needs to see the player out of the team.
        GameFixture.Server.Expect(2013);
        GameFixture.Server.Send(12013, ActivityKit.Reply(-3));
        Assert.True(GameFixture.Frames(30, () => !GroupManager.isInATeam));
        ActivityKit.CloseAll();
        PlayerManager.mentorshipManager.FreeData();
    }

    [Fact]
    public void AnApprenticeChoosesARegisteredMasterAndOnceAcceptedPractisesTheTransferredExperience()
    {
        PlayerManager.mentorshipManager.FreeData();
        GameFixture.Server.Clear();
        // The register window is opened directly. Its data requests come over the next frames, so
        // the test waits for the roundup request rather than expecting it at once.
        Control.guiManager.OpenGUI(GUIDef.GUI_MentorshipRegisterGUI);
        AnswerRulesOnce();
        Assert.True(GameFixture.Frames(100, () => GameFixture.Server.Sent(MessageID.MentorshipGetRoundupDataReq)));
        Message m = ActivityKit.Reply(0);
        // The roundup reply holds one registered master row, then one apprentice row with its
        // registration text.
        m.PutShort(1);
        m.PutInt(Master); m.PutString("老师傅"); m.PutInt(40); m.PutInt(2); m.PutByte(1); m.PutInt(5); m.PutString("收徒");
        m.PutShort(1);
        m.PutInt(3001); m.PutString("小徒弟"); m.PutInt(10); m.PutByte(3); m.PutByte(1); m.PutString("求名师指点");
        GameFixture.Server.Send(MessageID.MentorshipGetRoundupDataReq + 10000, m);
        GameFixture.Server.Expect(MessageID.MentorshipGetSelfDataReq);
        GameFixture.Server.Send(MessageID.MentorshipGetSelfDataReq + 10000, SelfData(false, 0));
        Assert.True(GameFixture.Frames(30, () => MentorshipManager.hadLoadSelfData) && ActivityKit.Shown("LV40"));
        Assert.True(MentorshipManager.canRegisterPrentice);
        // Every control on the full 800x480 screen must be large enough and reached by a click at
        // its centre.
        Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
        Assert.True(GameFixture.Click("小徒弟"));          // the apprentice list's row, by its name
        Assert.True(ActivityKit.Shown("求名师指点"));

        // The master row is picked by what is drawn after its "LV40" level label.
        Assert.True(ActivityKit.ClickAfter("LV40"));
        Assert.True(ActivityKit.Shown("收徒"));
        Assert.True(GameFixture.Click("拜师"));
        Assert.Equal(Master, GameFixture.Server.Expect(MessageID.MentorshipApprenticeReq).GetInt());
        Assert.True(ActivityKit.Shown("拜师请求已经发送,请耐心等待对方回复!"));

        // The master agreed: the reply of his answer comes to both sides.
        m = ActivityKit.Reply(0);
        m.PutByte(1); m.PutInt(Master); m.PutString("老师傅"); m.PutInt((int)PlayerManager.player.id); m.PutString(PlayerManager.player.strName);
        GameFixture.Server.Send(MessageID.MentorshipReplyApprenticeReq + 10000, m);
        Assert.True(ActivityKit.Shown("你成功拜老师傅为师!"));
        // Having a master ends the player's registration as an apprentice and drops the loaded
        // data, so the tab will request it again.
        Assert.False(MentorshipManager.canRegisterPrentice);
        Assert.False(MentorshipManager.hadLoadSelfData);
        ActivityKit.CloseAll();

        OpenMentorshipTab();
        GameFixture.Server.Expect(MessageID.MentorshipGetSelfDataReq);
        GameFixture.Server.Send(MessageID.MentorshipGetSelfDataReq + 10000, SelfData(true, 500));
        // 500 is the stored experience passed on by the master, shown on the apprentice's tab.
        Assert.True(ActivityKit.Shown("老师傅") && ActivityKit.Shown("500"));
        int exp = PlayerManager.player.iCurExperience;
        Assert.True(GameFixture.Click("练功"));
        GameFixture.Server.Expect(MessageID.MentorshipExerciseReq);
        m = ActivityKit.Reply(0);
        // The exercise reply grants 30 experience. After it, the stored experience must read 0.
        m.PutInt(30); m.PutByte(0);
        GameFixture.Server.Send(MessageID.MentorshipExerciseReq + 10000, m);
        Assert.True(ActivityKit.Shown("练功成功获得经验30"));
        Assert.Equal(exp + 30, PlayerManager.player.iCurExperience);
        Assert.Equal(0, PlayerManager.mentorshipManager.MyMaster.iInheritValue);
        // The player's experience is shared by every later test, so it is set back.
        PlayerManager.player.iCurExperience = exp;
        ActivityKit.CloseAll();
        PlayerManager.mentorshipManager.FreeData();
    }
}
