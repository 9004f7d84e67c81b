using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The activity, reward and instance windows on their shipped layouts: each opened as a user opens
/// it, its job clicked through on the screen, and no control of the window out of a click's reach.
/// </summary>
[Collection("game")]
public class ActivityLayoutTests : IDisposable
{
    public ActivityLayoutTests()
    {
        Control.guiManager.CloseAllGUI();
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        DungeonTests.EnterCity();
        GameFixture.Frames(5, () => false);
        GameFixture.Server.Clear();
    }

    public void Dispose()
    {
        Control.guiManager.CloseAllGUI();
        if (SceneManager.serverSceneID != 1) DungeonTests.BackToGuide();
        GameFixture.Frames(3, () => false);
    }

    static readonly Rect Screen = new Rect(0, 0, 800, 480);

    [Fact]
    public void TheSecondHeroChallengeDefenderIsChallenged()
    {
        Assert.True(GameFixture.Click("UI3/sys1_zjm_huodong"));
        Assert.True(GameFixture.ShowsSoon("进入"));
        Assert.True(GameFixture.Click("进入"));
        GameFixture.Server.Expect(MessageID.ChallengeDataReq);
        GameFixture.Server.Send(MessageID.ChallengeDataRes, DungeonTests.ChallengeData());
        Assert.True(GameFixture.ShowsSoon("关羽"));
        Assert.Empty(GameFixture.Unreachable(Screen));
        DungeonTests.ClickButtonAfter("关羽");
        Assert.Equal(2002, GameFixture.Server.Expect(MessageID.ChallengeStartReq).GetInt());
        Message started = new Message();
        started.PutShort(0);
        GameFixture.Server.Send(MessageID.ChallengeStartRes, started);
        Assert.True(GameFixture.Frames(100, () => SceneManager.NextSceneAutoOpenGUI is FightReadyGUI));
        SceneManager.NextSceneAutoOpenGUI = null;
        SceneManager.NextSceneAutoGUIBigTypeLimit = 0;
    }
}
