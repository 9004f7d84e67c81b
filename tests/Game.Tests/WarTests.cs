/*
 * Drives the guild war window and the field entry window against a scripted fake server. Each
 * reply is built field by field in the order the client reads it and sent, and the test then waits
 * a bounded number of frames for manager state or drawn text to change. GuildWarTests reaches the
 * war window by feeding base parameters, guild info, activity states and the battlefield in that
 * order, then checks joining a team and leaving it on close. FieldTests picks a camp in the field
 * window and checks the request, the scene load, the boss rank and the full-field refusal. Both
 * classes share the "game" collection's single running game, so their constructors and Dispose
 * close every GUI and reset state between tests.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The guild war window: opened from the guild's activity list while the war runs, its battlefield
/// (our teams and the enemy's), joining a team and leaving it.
/// </summary>
[Collection("game")]
public class GuildWarTests : IDisposable
{
    /// <summary>
    /// The player's id as written into the guild info and the team-change pushes; the leave test
    /// looks for it among team members.
    /// </summary>
    const int Me = 1001;

    public GuildWarTests()
    {
        // Each test starts with no window open, including the tips window, and with guild data
        // reset, so no state leaks from the previous test.
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        GuildManager.Reset();
        // The condition is always false, so this runs exactly two frames to let the closes take
        // effect.
        GameFixture.Frames(2, () => false);
        // Cleared after those frames so requests sent while closing are not matched by a later
        // Expect.
        GameFixture.Server.Clear();
    }

    public void Dispose()
    {
        // Mirrors the constructor but does not clear the server queue; the next constructor does
        // that.
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        GuildManager.Reset();
        GameFixture.Frames(2, () => false);
    }

    /// <summary>
    /// A substring match over every recorded entry's text, skipping entries without text, for tips
    /// whose full wording is not spelled out in the test.
    /// </summary>
    static bool ShowsPart(string part)
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Text != null && e.Text.Contains(part)) return true;
        return false;
    }

    /// <summary>Clicks the n-th button (1 the first) drawn after the entry with that text.</summary>
    static void ClickNthButtonAfter(string text, int n)
    {
        // Becomes true at the first entry whose text equals the given text, and is set again by
        // any later entry with the same text, without resetting n.
        bool seen = false;
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
        {
            // Only buttons after the text count: --n reaches 0 at the n-th one, so with n 2 after
            // 甲 the first button is skipped and the second is clicked.
            if (e.Text == text) seen = true;
            else if (seen && e.Kind == "button" && --n == 0)
            {
                // Clicks the button's centre, then runs one frame so the GUI handles the click
                // before the caller checks what was sent.
                GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
                Host.Frame();
                return;
            }
        }
        // Reached only when fewer than n buttons follow the text, or when the text is never drawn.
        Assert.Fail("no button after " + text);
    }

    /// <summary>The guild's base parameters with the honour war (activity 1, 1 to 15 players).</summary>
    static void SendBaseParams()
    {
        // Fields must match the client's reader in order and width; the shorts written before each
        // group are record counts, so adding a record means raising its count.
        Message m = new Message();
        // Every reply here starts with a result short: 0 is success, while -4 (the full field)
        // makes the client show an error tip instead.
        m.PutShort(0);
        m.PutShort(1); m.PutString("校尉"); m.PutInt(500); m.PutShort(1);
        m.PutByte(3); m.PutShort(100);
        m.PutInt(10); m.PutInt(100); m.PutInt(10); m.PutInt(10);
        m.PutShort(1);
        // The war activity record, activity 1; its last two bytes are the player bounds, 1 to 15.
        m.PutByte(1); m.PutString("荣誉之战"); m.PutString(""); m.PutShort(1); m.PutString("全天"); m.PutString("军团对决"); m.PutString("先到先战"); m.PutByte(1); m.PutByte(15);
        m.PutShort(0);                               // bet levels
        m.PutShort(0);                               // activity costs
        m.PutShort(2);
        m.PutByte(1); m.PutString("团长"); m.PutShort(-1);
        m.PutByte(4); m.PutString("成员"); m.PutShort(-1);
        m.PutInt(900); m.PutString("令旗"); m.PutByte(1);
        m.PutShort(0);                               // demesnes
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GUILD_BASEINFO, m);
        // Frames returns whether the condition held within 100 frames, so the assert fails if the
        // reply was never parsed.
        Assert.True(GameFixture.Frames(100, () => GuildManager.GuildActivities.Count == 1));
    }

    /// <summary>The player's guild 龙骑 (77), the player its leader.</summary>
    static void SendGuildInfo()
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutInt(77); m.PutString("龙骑");
        m.PutShort(3); m.PutInt(300); m.PutInt(1200);
        m.PutShort(1); m.PutInt(0); m.PutInt(100);
        m.PutShort(2); m.PutString("公告"); m.PutString("");
        m.PutInt(3); m.PutInt(30); m.PutInt(2); m.PutInt(0);
        m.PutInt(1); m.PutInt(4); m.PutInt(3);
        m.PutInt(5000); m.PutInt(60); m.PutInt(70);
        // The player, Me, written as the member record the summary calls the leader.
        m.PutInt(Me); m.PutString("无名侠客"); m.PutShort(30); m.PutString(""); m.PutShort(0);
        m.PutByte(1); m.PutInt(40); m.PutInt(400);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GUILD_GETGUILDINFO, m);
        Assert.True(GameFixture.Frames(100, () => GuildManager.PlayerGuild.guildID == 77));
    }

    /// <summary>The war is on: the guild window's activity page, "参战" opens the war window, which asks
    /// for the battlefield (3322); the reply sets up 龙骑's team with 甲 and 白虎's team with 乙.</summary>
    static GuildActivity OpenWarWindow()
    {
        // Base parameters and guild info are loaded first, so GuildActivities already holds the
        // war when the guild window opens.
        SendBaseParams();
        SendGuildInfo();
        Control.guiManager.OpenGUI(new GuildGUI(new int[] { 0, 1, 2, 3 }, 0));
        GameFixture.Frames(3, () => false);
        // Opening the activity page makes the client ask for activity states (3319); Expect takes
        // that request off the queue.
        Assert.True(GameFixture.Click("活动"));
        GameFixture.Server.Expect(3319);
        Message states = new Message();
        // The states reply sets the war's state to 1, which the wait below checks before the 参战
        // click.
        states.PutShort(0); states.PutShort(1); states.PutByte(1); states.PutByte(1); states.PutByte(3); states.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GUILD_GETSTATUS, states);
        GuildActivity war = GuildManager.GuildActivities[0];
        Assert.True(GameFixture.Frames(100, () => war.state == 1));
        // Three extra frames so the page redraws with the new state before the click.
        GameFixture.Frames(3, () => false);

        Assert.True(GameFixture.Click("参战"));
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_GuildWarGUI) != null));
        // The window's battlefield request carries the activity id, 1.
        Message ask = GameFixture.Server.Expect(3322);
        Assert.Equal(1, ask.GetByte());

        Message field = new Message();
        // Result 0, then two guilds, each with one team holding one member: 77 龙骑 with 2002 甲, and
        // 12 白虎 with 3003 乙.
        field.PutShort(0); field.PutByte(1); field.PutByte(0); field.PutInt(120);
        field.PutShort(2);
        field.PutInt(77); field.PutString("龙骑"); field.PutInt(0); field.PutByte(0);
        field.PutShort(1); field.PutShort(1); field.PutInt(2002); field.PutString("甲"); field.PutString("");
        field.PutInt(12); field.PutString("白虎"); field.PutInt(0); field.PutByte(0);
        field.PutShort(1); field.PutShort(1); field.PutInt(3003); field.PutString("乙"); field.PutString("");
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GUILD_BATTLEINFO, field);
        // enemy_guildID becoming 12 shows the client took 白虎, not our 77, as the enemy.
        Assert.True(GameFixture.Frames(100, () => war.enemy_guildID == 12));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("甲") && GameFixture.Shows("乙") && GameFixture.Shows("白虎")));
        return war;
    }

    /// <summary>The server's push of a team change (13324): op 0 joined, 1 left, for the player into team 0.</summary>
    static void SendTeamChange(byte op)
    {
        Message m = new Message();
        // Result 0, activity 1, the op byte, team 0, then the player's id and name.
        m.PutShort(0); m.PutByte(1); m.PutByte(op); m.PutShort(0); m.PutInt(Me); m.PutString("无名侠客"); m.PutString("");
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GUILD_BATTLESTATE, m);
    }

    [Fact]
    public void TheWarWindowShowsTheBattlefieldAndTheFreeSlotJoinsOurTeam()
    {
        GuildActivity war = OpenWarWindow();
        // Before joining, team 0 holds only 甲, and self_team_id -1 means the player is in no team.
        Assert.Equal(1, war.our_teams[0].Count);
        Assert.Equal(-1, war.self_team_id);

        ClickNthButtonAfter("甲", 2);               // 甲's own slot, then the free slot beside it
        // The join request carries activity 1, then team 0.
        Message join = GameFixture.Server.Expect(3325);
        Assert.Equal(1, join.GetByte());
        Assert.Equal(0, join.GetShort());
        // The change-group reply only acknowledges; membership comes from the team-change push, so
        // the test sends both.
        Message ok = new Message();
        ok.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GUILD_CHANGEGROUP, ok);
        SendTeamChange(0);
        Assert.True(GameFixture.Frames(100, () => war.self_team_id == 0));
        // Two members after the join: 甲 and the player.
        Assert.Equal(2, war.our_teams[0].Count);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("无名侠客") && ShowsPart("您加入了队伍")));
    }

    [Fact]
    public void ClosingTheWindowInATeamAsksAndConfirmingLeavesTheTeam()
    {
        GuildActivity war = OpenWarWindow();
        // The player joins through the push alone, with no join request.
        SendTeamChange(0);
        Assert.True(GameFixture.Frames(100, () => war.self_team_id == 0));
        // The join tip is closed and the queue cleared, so the tip cannot answer the prompt check
        // and the Sent check below starts from empty.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        GameFixture.Frames(3, () => false);
        GameFixture.Server.Clear();

        GuildWarGUI window = (GuildWarGUI)Control.guiManager.FindGUI(GUIDef.GUI_GuildWarGUI);
        window.GUIEvent(0);                          // the close button
        // Closing while in a team only prompts: no leave request is sent and the window stays open
        // until confirmation.
        Assert.True(GameFixture.Frames(5, () => ShowsPart("关闭界面将离开队伍")));
        Assert.False(GameFixture.Server.Sent(3326));
        Assert.NotNull(Control.guiManager.FindGUI(GUIDef.GUI_GuildWarGUI));

        Assert.True(GameFixture.Click("确定"));
        // Confirming sends the leave request with activity 1 and closes the window without waiting
        // for the reply.
        Assert.Equal(1, GameFixture.Server.Expect(3326).GetByte());
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_GuildWarGUI) == null));
        Message ok = new Message();
        ok.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GUILD_LEAVEGROUP, ok);
        SendTeamChange(1);
        // self_team_id returns to -1 only after the push with op 1, not after the leave reply.
        Assert.True(GameFixture.Frames(100, () => war.self_team_id == -1));
        Assert.Empty(war.our_teams[0].FindAll(p => p.id == Me));
    }
}

/// <summary>
/// The field: the portal's window to enter it (EnterFieldGUI) and its help (FieldDesGUI), the field
/// request (FIELD_REQ) and its reply, and the field boss's damage rank the server pushes there.
/// </summary>
[Collection("game")]
public class FieldTests : IDisposable
{
    /// <summary>
    /// Unlike the war tests, guild data is not reset here.
    /// </summary>
    public FieldTests()
    {
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        GameFixture.Frames(2, () => false);
        GameFixture.Server.Clear();
    }

    public void Dispose()
    {
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        // The boss rank is cleared and, if a test moved the player out of scene 1, the player is
        // taken back, so later tests start in the same scene.
        FieldBossRank.Clear();
        if (SceneManager.serverSceneID != 1) DungeonTests.BackToGuide();
        GameFixture.Frames(3, () => false);
    }

    static bool ShowsPart(string part)
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Text != null && e.Text.Contains(part)) return true;
        return false;
    }

    /// <summary>Opens the field window as a portal of the OpenGUI kind does (PortalState) for field 30.</summary>
    static void OpenEnterField()
    {
        // Field 30 is the id the test later expects in the field request.
        Control.guiManager.OpenGUI(new EnterFieldGUI(30));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("野外是仙魔乱舞之地，需要依附势力才能进入！")));
    }

    /// <summary>Clicks the camp picture (0 the first, 1 the second): the first two empty buttons of the window.</summary>
    static void ClickCamp(int camp)
    {
        // camp-- compares before decrementing, so camp 0 picks the first button with no text and
        // camp 1 the second.
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Kind == "button" && string.IsNullOrEmpty(e.Text) && camp-- == 0)
            {
                GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
                Host.Frame();
                return;
            }
        Assert.Fail("no camp button");
    }

    [Fact]
    public void ACampOfTheFieldWindowAsksForTheFieldWhichLoadsAndShowsTheBossRank()
    {
        OpenEnterField();
        // The help window is opened from the field window and closed again before the camp click.
        Assert.True(GameFixture.Click("?"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("野外玩法说明")));
        Control.guiManager.CloseGUI(GUIDef.GUI_FieldDesGUI);
        GameFixture.Frames(3, () => false);

        ClickCamp(1);
        // The field request carries the field id as an int, then the camp as a byte, and the entry
        // window closes without waiting for the reply.
        Message req = GameFixture.Server.Expect(MessageID.FIELD_REQ);
        Assert.Equal(30, req.GetInt());
        Assert.Equal(1, req.GetByte());
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_EnterFieldGUI));

        Message ok = new Message();
        ok.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_LOGINFEILD, ok);
        // The ready flag is cleared before the scene data, so it can only be true again after the
        // field scene has loaded.
        SceneManager.isReady = false;
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SCENEDATA, DungeonTests.NormalScene(30, "野外"));
        Assert.True(DungeonTests.SceneReady(30));
        if (!Control.lotteryManager.IsInited)
        {
            // Arriving in a city the first time, the game asks for its lottery bags and waits: there are none.
            GameFixture.Server.Expect(MessageInfo4.C2S_REQUEST_LOTTERIES);
            Message none = new Message();
            // An empty lottery reply, so the manager finishes initialising with no bags.
            none.PutShort(0); none.PutShort(0); none.PutByte(0); none.PutByte(0); none.PutByte(0); none.PutInt(0);
            GameFixture.Server.Send(MessageInfo4.S2C_RESPONSE_LOTTERIES, none);
            Assert.True(GameFixture.Frames(100, () => Control.lotteryManager.IsInited));
        }

        Message rank = new Message();
        // A title, then 2 entries sent rank 2 first; the asserts show rank_list ordered by rank,
        // with 甲 first, and the share 0.5 drawn as 50.00%.
        rank.PutString("世界BOSS伤害榜");
        rank.PutShort(2);
        rank.PutShort(2); rank.PutString("无名侠客"); rank.PutFloat(0.25f);
        rank.PutShort(1); rank.PutString("甲"); rank.PutFloat(0.5f);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITFIELDBOSSRANK, rank);
        Assert.True(GameFixture.Frames(100, () => FieldBossRank.rank_list.Count == 2));
        Assert.Equal("甲", FieldBossRank.rank_list[0].name);
        Assert.Equal(2, FieldBossRank.self_rank);
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("世界BOSS伤害榜") && GameFixture.Shows("1.甲") && GameFixture.Shows("50.00%")));
    }

    [Fact]
    public void AFullFieldShowsItsTipAndTheRoleStays()
    {
        OpenEnterField();
        ClickCamp(0);
        Message req = GameFixture.Server.Expect(MessageID.FIELD_REQ);
        Assert.Equal(30, req.GetInt());
        Assert.Equal(0, req.GetByte());
        Message full = new Message();
        // Result -4: the client shows the full-field tip, and serverSceneID staying 1 shows the
        // player was not moved.
        full.PutShort(-4);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_LOGINFEILD, full);
        Assert.True(GameFixture.Frames(100, () => ShowsPart("该野外人数已达上限")));
        Assert.Equal(1, SceneManager.serverSceneID);
    }
}
