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
    /// monsters" with the count given, and one reward of 10 gold.</summary>
    static Message TaskList(int id, string name, byte type, byte state, short count)
    {
        Message m = new Message();
        m.PutShort(0); m.PutShort(5); m.PutShort(1);
        m.PutInt(id); m.PutString(name); m.PutString("任务说明");
        for (int i = 0; i < 5; i++) m.PutString("");
        m.PutInt(-1); m.PutString(""); m.PutInt(-1); m.PutString("");
        m.PutByte(type); m.PutInt(0); m.PutShort(1); m.PutShort(99); m.PutByte(state);
        m.PutShort(0); m.PutShort(0); m.PutShort(0);    // props to accept, gained, rewarded
        m.PutShort(0);                                  // value rewards
        m.PutShort(1);
        m.PutString("击败山贼"); m.PutShort(2); m.PutInt(2001); m.PutString(""); m.PutShort(2); m.PutShort(count);
        m.PutInt(1); m.PutString(""); m.PutInt(-1); m.PutString(""); m.PutInt(0);
        return m;
    }

    static Message Reply(int task, short result, byte extra)
    {
        Message m = new Message();
        m.PutInt(task); m.PutShort(result); m.PutByte(extra);
        return m;
    }

    static Task Load(int id, string name, byte type, byte state, short count)
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITROLETASK, TaskList(id, name, type, state, count));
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
}
