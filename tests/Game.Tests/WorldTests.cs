using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The guide instance's world: the joystick moves the player and the moves go to the server;
/// monsters are born, moved and killed by the server's pushes; the minimap.
/// </summary>
[Collection("game")]
public class WorldTests
{
    const float JoystickX = 180, JoystickY = 382;      // right of the joystick area's centre (100, 382)

    static Vector3 PlayerPos { get { return PlayerManager.playerState.transform.position; } }

    /// <summary>Holds a finger (the mouse) on the joystick for the frames given.</summary>
    static void HoldJoystick(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            GUIRecord.Click(JoystickX, JoystickY);
            Host.Frame();
            System.Threading.Thread.Sleep(1);
        }
    }

    [Fact]
    public void TheJoystickMovesThePlayerAndTheMoveAndItsStopGoToTheServer()
    {
        Vector3 start = PlayerPos;
        GameFixture.Server.Clear();
        HoldJoystick(20);
        Message move = GameFixture.Server.Expect(MessageInfo2.C2S_FUBEN_MOVE);
        Assert.Equal(SceneManager.sceneID, move.GetLong());
        Assert.Equal((int)PlayerManager.player.id, move.GetInt());
        Vector2 from = new Vector2(move.GetFloat(), move.GetFloat()), to = new Vector2(move.GetFloat(), move.GetFloat());
        Assert.Equal(5, (to - from).magnitude, 2);      // heading 5 units the way the stick points
        Assert.True((PlayerPos - start).magnitude > 1);

        // Letting go stops the player where it is and says so.
        GameFixture.Server.Clear();
        GameFixture.Frames(2, () => false);
        Message stop = GameFixture.Server.Expect(MessageInfo2.C2S_FUBEN_MOVE);
        stop.GetLong(); stop.GetInt();
        float sx = stop.GetFloat(), sz = stop.GetFloat();
        Assert.Equal(sx, stop.GetFloat(), 2);
        Assert.Equal(sz, stop.GetFloat(), 2);
        Vector3 stopped = PlayerPos;
        GameFixture.Frames(20, () => false);
        Assert.Equal(stopped, PlayerPos);
    }

    [Fact]
    public void AMonsterBornByThePushWalksWhereTheServerSaysAndDiesAndGoesWhenItSays()
    {
        MonsterState monster = FightTests.Spawn(6101, 100, 3);
        Vector3 p = monster.transform.position;
        Assert.Equal("山贼", monster.name);
        Assert.Equal(100, ((Military)monster.GetData()).iCurHP);

        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_OTHERFUBENMOVE, FightTests.FubenMove(0, 6101, p.x, p.z, p.x + 2, p.z + 2));
        Assert.True(GameFixture.Frames(200, () => (monster.transform.position - new Vector3(p.x + 2, p.y, p.z + 2)).sqrMagnitude < 0.01f));

        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_OTHERFUBENMOVE, FightTests.FubenMove(3, 6101, 0, 0, 0, 0));
        Assert.True(GameFixture.Frames(30, () => monster.IsDead));
        FightTests.Remove(6101);
    }

    [Fact]
    public void TheMinimapButtonOpensTheSceneMapAndItsCloseButtonClosesIt()
    {
        Assert.True(GameFixture.Shows("新手引导"));      // the HUD minimap names the scene
        GUIRecord.Click(735, 65);                       // the HUD minimap's button
        Host.Frame();
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_MinimapGUI) != null));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Shows(Control.sceneManager.sceneName));
        Assert.True(GameFixture.Click("UI3/sys1_guanbi_up"));
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_MinimapGUI) == null));
    }
}
