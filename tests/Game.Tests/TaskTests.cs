using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Tasks: the server's task list push fills the task log, the task list window accepts, submits
/// and abandons them through the task requests, and progress pushes complete them.
/// </summary>
[Collection("game")]
public class TaskTests
{
    /// <summary>The task list push (TaskManager.InitTask) with one task: one sub task "kill 2
    /// monsters" (or of the kind given, at the point given) in the scene given with the count given.</summary>
    static Message TaskList(int id, string name, byte type, byte state, short count, int jie = -1, int jiao = -1, int guide = 0, int scene = 1, short kind = 2, string point = "")
    {
        Message m = new Message();
        m.PutShort(0); m.PutShort(5); m.PutShort(1);
        m.PutInt(id); m.PutString(name); m.PutString("任务说明");
        for (int i = 0; i < 5; i++) m.PutString("");
        m.PutInt(jie); m.PutString(""); m.PutInt(jiao); m.PutString("");
        m.PutByte(type); m.PutInt(guide); m.PutShort(1); m.PutShort(99); m.PutByte(state);
        m.PutShort(0); m.PutShort(0); m.PutShort(0);    // props to accept, gained, rewarded
        m.PutShort(0);                                  // value rewards
        m.PutShort(1);
        m.PutString("击败山贼"); m.PutShort(kind); m.PutInt(2001); m.PutString(""); m.PutShort(2); m.PutShort(count);
        m.PutInt(scene); m.PutString(point); m.PutInt(-1); m.PutString(""); m.PutInt(0);
        return m;
    }

    static Message Reply(int task, short result, byte extra)
    {
        Message m = new Message();
        m.PutInt(task); m.PutShort(result); m.PutByte(extra);
        return m;
    }

    static Task Load(int id, string name, byte type, byte state, short count, int jie = -1, int jiao = -1, int guide = 0, int scene = 1, short kind = 2, string point = "")
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITROLETASK, TaskList(id, name, type, state, count, jie, jiao, guide, scene, kind, point));
        Assert.True(GameFixture.Frames(30, () => Control.taskManager.tasks.ContainsKey(id)));
        return Control.taskManager.tasks[id];
    }

    /// <summary>Whether a text on the last screen holds the part (texts may carry colour tags).</summary>
    static bool ShowsPart(string part)
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Text != null && e.Text.Contains(part)) return true;
        return false;
    }

    static void Open(int tab, string row)
    {
        Control.guiManager.OpenGUI(new TaskListGUI(tab));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows(row)));
    }

    static Message Progress(int task, int order, int add)
    {
        Message m = new Message();
        m.PutShort(0); m.PutShort(1); m.PutInt(task); m.PutInt(order); m.PutInt(add);
        return m;
    }

    [Fact]
    public void AnActivityTaskIsAcceptedInTheListCompletedByProgressAndSubmitted()
    {
        Task task = Load(801, "猎杀山贼", Task.TYPE_ACTION, Task.STATE_NONE, 0);
        Open(2, "[活动] 猎杀山贼 ");
        Assert.True(ShowsPart("击败山贼 (0/2)"));

        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("接受"));
        Assert.Equal(801, GameFixture.Server.Expect(1401).GetInt());
        Message accepted = new Message();
        accepted.PutInt(801); accepted.PutShort(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REGISTERTASK, accepted);
        Assert.True(GameFixture.Frames(30, () => task.state == Task.STATE_ACCEPTED));

        // Two kills counted by the server complete it.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_TASKPROCESSVALUE, Progress(801, 1, 2));
        Assert.True(GameFixture.Frames(30, () => task.state == Task.STATE_COMPLETED));
        Assert.Equal(2, task.subTasks[0].current_count);
        GameFixture.Frames(2, () => false);
        Assert.True(ShowsPart("击败山贼 (2/2)"));

        Assert.True(GameFixture.Click("提交"));
        Message submit = GameFixture.Server.Expect(1402);
        Assert.Equal(801, submit.GetInt());
        Assert.Equal(0, submit.GetByte());              // not paid with ingots
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SUBMITTASK, Reply(801, 0, 0));
        Assert.True(GameFixture.Frames(30, () => !Control.taskManager.tasks.ContainsKey(801)));
        Control.guiManager.CloseAllGUI();
    }

    [Fact]
    public void AnAcceptTheServerRefusesOnlyShowsWhy()
    {
        Task task = Load(802, "运送粮草", Task.TYPE_ACTION, Task.STATE_NONE, 0);
        Open(2, "[活动] 运送粮草 ");
        Assert.True(GameFixture.Click("接受"));
        Assert.Equal(802, GameFixture.Server.Expect(1401).GetInt());
        Message refused = new Message();
        refused.PutInt(802); refused.PutShort(-5);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_REGISTERTASK, refused);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("前置任务未完成！")));
        Assert.Equal(Task.STATE_NONE, task.state);
        Control.guiManager.CloseAllGUI();
        Control.taskManager.tasks.Remove(802);
    }

    [Fact]
    public void AbandoningAnAcceptedStoryTaskAsksFirstAndResetsItsProgress()
    {
        Task task = Load(803, "初入江湖", Task.TYPE_MAIN, Task.STATE_ACCEPTED, 1);
        Open(0, "[主] LV1 初入江湖 ");
        Assert.True(GameFixture.Click("放弃"));
        Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("您确认放弃[ 初入江湖 ]任务吗？")));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("确定"));
        Assert.Equal(803, GameFixture.Server.Expect(1403).GetInt());
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CANCELTASK, Reply(803, 0, 1));
        Assert.True(GameFixture.Frames(30, () => task.state == Task.STATE_NONE));
        Assert.Equal(0, task.subTasks[0].current_count);
        Control.guiManager.CloseAllGUI();
        Control.taskManager.tasks.Remove(803);
    }


    /// <summary>The scene push of a city (SceneManager.SetSceneData, normal layout) with one NPC at (x, 0, z)
    /// offering the task given; the role is born at the origin. NPC ids carry their scene in digits 3 to 8
    /// (NPCManager.GetSceneIDFromNPC): 501 lives in scene 5, 601 in scene 6.</summary>
    static Message CityWithNpc(int serverScene, string name, int npc, string npcName, float x, int task)
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutInt(serverScene); m.PutLong(serverScene); m.PutInt(-1); m.PutString(name); m.PutByte(1); m.PutByte(0); m.PutString("city" + serverScene);
        m.PutFloat(0); m.PutFloat(0); m.PutFloat(0);
        m.PutInt(256); m.PutInt(256); m.PutFloat(0); m.PutFloat(45); m.PutFloat(10); m.PutByte(0); m.PutShort(0); m.PutShort(-1);
        m.PutByte(0); m.PutByte(0); m.PutByte(0); m.PutString(""); m.PutString(""); m.PutString("");
        m.PutShort(1);
        m.PutLong(npc); m.PutByte(0); m.PutString(npcName); m.PutString("npc"); m.PutString("head_npc"); m.PutInt(0); m.PutString(task + ",2");
        m.PutFloat(x); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(1);
        m.PutString("少侠请留步"); m.PutString("1"); m.PutString("-1");
        m.PutShort(0);                                  // events
        m.PutShort(0);                                  // players
        return m;
    }

    /// <summary>The server puts the role into the city; the first city asks for its lottery bags (none).</summary>
    static void EnterCity(Message scene, int serverScene)
    {
        SceneManager.isReady = false;
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SCENEDATA, scene);
        Assert.True(DungeonTests.SceneReady(serverScene));
        if (!Control.lotteryManager.IsInited)
        {
            GameFixture.Server.Expect(MessageInfo4.C2S_REQUEST_LOTTERIES);
            Message none = new Message();
            none.PutShort(0); none.PutShort(0); none.PutByte(0); none.PutByte(0); none.PutByte(0); none.PutInt(0);
            GameFixture.Server.Send(MessageInfo4.S2C_RESPONSE_LOTTERIES, none);
            Assert.True(GameFixture.Frames(100, () => Control.lotteryManager.IsInited));
        }
        GameFixture.Frames(10, () => false);
    }

    /// <summary>Forgets the task, closes the windows and takes the role back to the guide instance.</summary>
    static void Leave(int task)
    {
        Control.guiManager.CloseAllGUI();
        Control.taskManager.tasks.Remove(task);
        Control.taskManager.TaskAutoSelect();
        if (SceneManager.serverSceneID != 1) DungeonTests.BackToGuide();
    }

    /// <summary>The giver line is a blank line and then the NPC, so its row is measured as two lines and
    /// the taker line starts below both.</summary>
    [Fact]
    public void TheTaskDetailGivesTheGiverLineRoomForItsTwoLines()
    {
        try
        {
            EnterCity(CityWithNpc(5, "洛阳", 501, "铁匠", 10, 808), 5);
            Load(808, "铁匠的委托", Task.TYPE_ACTION, Task.STATE_NONE, 0, 501, 501);
            Open(2, "[活动] 铁匠的委托 ");
            GameFixture.Frames(2, () => false);
            GUIRecord.Entry giver = null, taker = null;
            foreach (GUIRecord.Entry e in GUIRecord.Entries)
            {
                if (e.Text != null && e.Text.Contains("接任务NPC：")) giver = e;
                if (e.Text != null && e.Text.Contains("交任务NPC：")) taker = e;
            }
            Assert.True(giver != null && taker != null, GUIRecord.Print());
            Assert.True(giver.Rect.height > taker.Rect.height, GUIRecord.Print());
        }
        finally
        {
            Leave(808);
        }
    }

    static float PlayerX { get { return PlayerManager.playerState.transform.position.x; } }

    const float TrackX = 754, TrackY = 41;              // the HUD's task track (FightGUI taskTrackRect)

    [Fact]
    public void TheHudTaskTrackWalksThePlayerToTheTaskNpcAndOpensItsTalk()
    {
        try
        {
            EnterCity(CityWithNpc(5, "洛阳", 501, "铁匠", 10, 804), 5);
            Load(804, "拜见铁匠", Task.TYPE_MAIN, Task.STATE_NONE, 0, 501, 501);
            Assert.Equal(804, Control.taskManager.autoSelectedIndicator);
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Shows("拜见铁匠"));

            GUIRecord.Click(TrackX, TrackY);
            Host.Frame();
            Assert.True(GameFixture.Frames(10, () => PlayerX > 1));     // on its way
            Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_NPCTaskGUI));
            Assert.True(GameFixture.Frames(300, () => Control.guiManager.FindGUI(GUIDef.GUI_NPCTaskGUI) != null));
            Assert.InRange(PlayerX, 7, 10);                             // stopped within reach of the NPC
            Assert.Equal(501, Control.npcManager.GetCurrentNPCID());
            GameFixture.Frames(2, () => false);
            Assert.True(ShowsPart("拜见铁匠</color> <color=#ffffff>(可接)"));
        }
        finally
        {
            Leave(804);
        }
    }

    [Fact]
    public void ATaskWithTheGuideFlagShowsItsGuideStepsFromTheTrackToTheNpcUntilSkipped()
    {
        try
        {
            EnterCity(CityWithNpc(5, "洛阳", 501, "铁匠", 10, 911), 5);
            Load(911, "打造兵器", Task.TYPE_MAIN, Task.STATE_NONE, 0, 501, 501, guide: 1);
            // d/911's first step points at the HUD's task track; walking to the NPC brings the next.
            Assert.True(GameFixture.Frames(30, () => ShowsPart("点击任务追踪\n去找铁匠")));
            GUIRecord.Click(TrackX, TrackY);
            Host.Frame();
            Assert.True(GameFixture.Frames(300, () => Control.guiManager.FindGUI(GUIDef.GUI_NPCTaskGUI) != null));
            Assert.True(GameFixture.Frames(30, () => ShowsPart("点击任务(")));
            // After 10 s its skip button ends the guide.
            Assert.True(GameFixture.Frames(400, () => GameFixture.Click("sys_xinshouyindao_tuichu_up")));
            Assert.False(Control.guideManager.GetState());
        }
        finally
        {
            Leave(911);
        }
    }

    [Fact]
    public void ACompletedTaskWhoseNpcIsInAnotherSceneAsksForThatSceneAndWalksThereOnArrival()
    {
        try
        {
            EnterCity(CityWithNpc(5, "洛阳", 501, "铁匠", 10, 805), 5);
            Load(805, "回禀县令", Task.TYPE_MAIN, Task.STATE_COMPLETED, 2, 501, 601);
            GameFixture.Frames(2, () => false);
            GameFixture.Server.Clear();
            GUIRecord.Click(TrackX, TrackY);
            Host.Frame();
            Message go = GameFixture.Server.Expect(MessageInfo3.C2S_TRANSMIT_SCENE);
            Assert.Equal(6, go.GetInt());                               // the submitting NPC's scene
            Assert.Equal(-1, go.GetFloat());
            Assert.Equal(-1, go.GetFloat());
            Assert.Equal(-1, go.GetFloat());
            GameFixture.Frames(20, () => false);
            Assert.Equal(0, PlayerX, 2);                                // nobody walks to 铁匠

            EnterCity(CityWithNpc(6, "许昌", 601, "县令", -8, 805), 6);
            Assert.True(GameFixture.Frames(300, () => Control.guiManager.FindGUI(GUIDef.GUI_NPCTaskGUI) != null));
            Assert.InRange(PlayerX, -8, -5);
            Assert.Equal(601, Control.npcManager.GetCurrentNPCID());
        }
        finally
        {
            Leave(805);
        }
    }

    [Fact]
    public void AnAcceptedKillTaskIsTrackedToItsStageAndAStageNotOnTheMapOnlyShowsWhy()
    {
        try
        {
            EnterCity(CityWithNpc(5, "洛阳", 501, "铁匠", 10, 806), 5);
            Load(806, "清剿山贼", Task.TYPE_MAIN, Task.STATE_ACCEPTED, 0, 501, 501);
            GameFixture.Frames(2, () => false);
            GameFixture.Server.Clear();
            GUIRecord.Click(TrackX, TrackY);
            Host.Frame();
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("不存在目的地!")));
            GameFixture.Frames(20, () => false);
            Assert.Equal(0, PlayerX, 2);
            Assert.False(GameFixture.Server.Sent(MessageInfo3.C2S_TRANSMIT_SCENE));
        }
        finally
        {
            Leave(806);
        }
    }

    /// <summary>Walking (the joystick held) inside an explore sub task's area, "x|z|radius" around the
    /// role at the origin, reports that sub task by its order, one-based as the progress push reads it.</summary>
    [Fact]
    public void WalkingIntoAnExploreAreaReportsItsSubTaskByItsOrder()
    {
        try
        {
            EnterCity(CityWithNpc(5, "洛阳", 501, "铁匠", 10, 809), 5);
            Load(809, "探查山道", Task.TYPE_MAIN, Task.STATE_ACCEPTED, 0, 501, 501, scene: 5, kind: Task.TYPE2_EXPLORE, point: "0|0|3");
            GameFixture.Server.Clear();
            GUIRecord.Press(180, 382);
            Message explore = GameFixture.Server.Expect(MessageInfo3.C2S_TANSUO_ZONE, 30);
            GUIRecord.Release(180, 382);
            Assert.Equal(809, explore.GetInt());
            Assert.Equal(1, explore.GetInt());
        }
        finally
        {
            Leave(809);
        }
    }

    /// <summary>The server's level-up push (PlayerManager.PlayerLevelUp) to the level given, the role's base
    /// attributes as they are, and the level and experience sync that answers the game's wish for them.</summary>
    internal static void LevelUp(short level)
    {
        BasicAttr b = PlayerManager.basicAttr;
        int exp = PlayerManager.player.iCurExperience, next = PlayerManager.player.iUpdateExperience;
        Message m = new Message();
        m.PutShort(0); m.PutInt((int)PlayerManager.player.id); m.PutInt(PlayerManager.player.iTiLi);
        m.PutShort(level); m.PutInt(exp); m.PutInt(next); m.PutInt(0);
        m.PutInt(b.iMaxHP); m.PutInt(b.iRecHP); m.PutInt(0); m.PutInt(b.iMaxMP); m.PutInt(b.iRecMP); m.PutInt(b.iAttack); m.PutInt(b.iDefense);
        m.PutFloat(b.fAttInter); m.PutFloat(b.fBasicVelocity);
        m.PutInt(b.iPofang); m.PutInt(b.iHit); m.PutInt(b.iDodge); m.PutInt(b.iCrit); m.PutInt(0); m.PutInt(0); m.PutInt(0);
        m.PutShort(-1);                                 // carried generals unchanged
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PLAYERLEVELUP, m);
        Message sync = new Message();
        sync.PutShort(0); sync.PutInt(exp); sync.PutInt(next); sync.PutInt(level);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SYNCLEVELEXP, sync);
        Assert.True(GameFixture.Frames(30, () => PlayerManager.player.iLevel == level));
    }

    /// <summary>The stage task list button opens at level 10 (make_tables.py, ti_kaifang): in a stage holding
    /// a task a level-up to 10 shows it, and back in the city its tip (ti_yindao_tishi) shows; the HUD's
    /// visits window shows the daily cap the level-up read.</summary>
    [Fact]
    public void ALevelUpToTheStageTaskListsLevelShowsItsButtonAndItsTip()
    {
        try
        {
            Load(807, "剿灭黄巾", Task.TYPE_MAIN, Task.STATE_ACCEPTED, 0, scene: 102);
            SceneManager.isReady = false;
            GameFixture.Server.Send(MessageID.FUBEN_REP, DungeonTests.FubenScene(102, "讨伐张角", 2));
            Assert.True(DungeonTests.SceneReady(102));
            GameFixture.Frames(2, () => false);
            Assert.DoesNotContain(GUIRecord.Entries, e => e.TextureName == "UI3/sys1_zjm_renwu");
            LevelUp(10);
            Assert.True(GameFixture.Frames(5, () => GameFixture.Click("UI3/sys1_zjm_renwu")));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("当前副本任务")));
            Control.guiManager.CloseAllGUI();
            EnterCity(DungeonTests.NormalScene(5, "洛阳"), 5);
            Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("副本任务列表开放")));
            Assert.True(GameFixture.Frames(200, () => Control.fightGUI.openSystemTipGuild == null));
            // the level-up read the visits' daily cap the start's push gave (5 from level 1)
            Assert.True(GameFixture.Click("UI3/sys1_zjm_qiandao"));
            Assert.True(GameFixture.ShowsSoon("本日拜访：0/5"));
        }
        finally
        {
            Control.guiManager.CloseAllGUI();
            LevelUp(1);
            Leave(807);
        }
    }
}
