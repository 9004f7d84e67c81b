using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The guide instance's world: the joystick moves the player and the moves go to the server;
/// monsters are born, moved and killed by the server's pushes; the minimap; changing scene through an
/// NPC's teleport point (the move request, its reply, the new scene loaded with the player in it); talking
/// to an NPC (tap, walk, its window with talk, functions and teleport points); walking into a portal (its
/// trigger, the countdown, the event request, the new scene). Scene-changing tests enter a
/// city of their own and go back to the guide instance as the game asks for it.
/// </summary>
[Collection("game")]
public class WorldTests
{
    const float JoystickX = 180, JoystickY = 382;      // right of the joystick area's centre (100, 382)

    static Vector3 PlayerPos { get { return PlayerManager.playerState.transform.position; } }

    [Fact]
    public void TheJoystickMovesThePlayerAndTheMoveAndItsStopGoToTheServer()
    {
        Vector3 start = PlayerPos;
        GameFixture.Server.Clear();
        GUIRecord.Press(JoystickX, JoystickY);          // a finger held on the joystick
        GameFixture.Frames(20, () => false);
        Message move = GameFixture.Server.Expect(MessageInfo2.C2S_FUBEN_MOVE);
        Assert.Equal(SceneManager.sceneID, move.GetLong());
        Assert.Equal((int)PlayerManager.player.id, move.GetInt());
        Vector2 from = new Vector2(move.GetFloat(), move.GetFloat()), to = new Vector2(move.GetFloat(), move.GetFloat());
        Assert.Equal(5, (to - from).magnitude, 2);      // heading 5 units the way the stick points
        Assert.True((PlayerPos - start).magnitude > 1);

        // Letting go stops the player where it is and says so (a move of the held frames, which the
        // game sends asynchronously with BeginSend, may still reach the server after the Clear).
        GameFixture.Server.Clear();
        GUIRecord.Release(JoystickX, JoystickY);
        GameFixture.Frames(2, () => false);
        for (int i = 0; i < 3 && (to - from).magnitude > 0.01f; i++)
        {
            Message stop = GameFixture.Server.Expect(MessageInfo2.C2S_FUBEN_MOVE);
            stop.GetLong(); stop.GetInt();
            from = new Vector2(stop.GetFloat(), stop.GetFloat());
            to = new Vector2(stop.GetFloat(), stop.GetFloat());
        }
        Assert.Equal(0, (to - from).magnitude, 2);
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

    // Teleport points of ti_npc_chuansong (make_tables.py): 1 义军军营 (scene 2, level 1), 2 汜水镇 (scene 3, level 30).
    const long Npc = 501;                               // NpcManager.GetSceneIDFromNPC: scene 5

    /// <summary>A scene reply (SceneManager.SetSceneData): a city (the normal layout, ID_MESSAGE_SCENEDATA) with
    /// the NPC 老兵 (talk, functions 传送 and 仓库, teleport points 1 and 2) at the offset given and, if a point
    /// is named, an open portal event to it at (PortalX, 0, z), or an instance (ID_MESSAGE_TELEPORTINFO) with the
    /// role itself; its background music, if given, is played in the mode given.</summary>
    static Message Scene(bool city, int serverScene, string name, float x, float z, float npcX = 0, float npcZ = 0, string portalTo = null,
        EMUSIC_PLAY_MODE musicMode = 0, string bgMusic = "")
    {
        Message m = new Message();
        m.PutShort(0);
        m.PutInt(serverScene); m.PutLong(serverScene); m.PutInt(-1); m.PutString(name); m.PutByte((byte)(city ? 1 : 19)); m.PutByte(0);
        m.PutString("scene" + serverScene);
        m.PutFloat(x); m.PutFloat(0); m.PutFloat(z);
        if (!city) { m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); }
        m.PutInt(256); m.PutInt(256); m.PutFloat(0); m.PutFloat(45); m.PutFloat(10);
        m.PutByte((byte)musicMode); m.PutShort(0); m.PutShort(-1); m.PutByte(0); m.PutByte(0); m.PutByte(0);
        m.PutString(""); m.PutString(bgMusic); m.PutString("");
        m.PutShort((short)(city ? 1 : 0));              // npcs
        if (city)
        {
            m.PutLong(Npc); m.PutByte(1); m.PutString("老兵"); m.PutString("npc"); m.PutString("head_npc"); m.PutInt(0); m.PutString("");
            m.PutFloat(x + npcX); m.PutFloat(0); m.PutFloat(z + npcZ); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0); m.PutFloat(1);
            m.PutString("天下大乱，壮士保重。"); m.PutString("2|12"); m.PutString("1|2");
        }
        m.PutShort((short)(portalTo == null ? 0 : 1));  // events
        if (portalTo != null)
        {
            m.PutInt(Portal); m.PutShort(-1); m.PutString("chuansongzhen"); m.PutInt(0); m.PutInt(ActorManager.EVENT_PORTAL);
            m.PutFloat(PortalX); m.PutFloat(0); m.PutFloat(z); m.PutFloat(0); m.PutFloat(0); m.PutFloat(0);
            m.PutFloat(1); m.PutFloat(1); m.PutFloat(1); m.PutString(""); m.PutString(portalTo);
        }
        if (city)
        {
            m.PutShort(0);                              // other players
            return m;
        }
        m.PutInt(1);                                    // scene data id
        m.PutShort(0);                                  // skill visuals
        m.PutShort(1);                                  // the role itself
        m.PutLong(PlayerManager.player.id); m.PutString(PlayerManager.player.strName); m.PutByte(0); m.PutString("moushi"); m.PutByte(0);
        m.PutString("head_moushi"); m.PutByte(4); m.PutByte(1); m.PutByte(0); m.PutInt(0); m.PutShort(1);
        foreach (int v in new[] { 500, 200, 500, 200, 5, 2, 50, 20 }) m.PutInt(v);
        m.PutFloat(1); m.PutFloat(5);
        foreach (int v in new[] { 0, 100, 10, 10, 0, 0, 0 }) m.PutInt(v);
        m.PutFloat(1); m.PutByte(0); m.PutByte(0); m.PutShort(0); m.PutByte(0);
        m.PutFloat(x); m.PutFloat(z);
        m.PutString(""); m.PutByte(0); m.PutString(""); m.PutShort(0); m.PutShort(0); m.PutInt(0); m.PutShort(0);
        m.PutShort(0);                                  // monsters
        return m;
    }

    /// <summary>Whether the game stands in the scene: loaded, the role placed, the entry (2005) answered.</summary>
    static bool InScene(int serverScene)
    {
        return SceneManager.serverSceneID == serverScene && Control.gameStatus == Control.STATUS_GAMELOOP
            && !Control.sceneManager.isLoadingScene() && PlayerManager.playerState != null && SceneManager.isReady;
    }

    /// <summary>The server's scene reply puts the role in the city 5 with the NPC 老兵 at the offset given.</summary>
    static NPCState EnterCity(float npcX, float npcZ, string portalTo = null)
    {
        GameFixture.Server.Clear();
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_SCENEDATA, Scene(true, 5, "城外", 30, 40, npcX, npcZ, portalTo));
        Assert.True(GameFixture.Frames(600, () => InScene(5) && Control.npcManager.allNS.ContainsKey(Npc)));
        if (!Control.lotteryManager.IsInited)
        {
            // Arriving in a city the first time, the game asks for its lottery bags and waits: there are none.
            GameFixture.Server.Expect(MessageInfo4.C2S_REQUEST_LOTTERIES);
            Message none = new Message();
            none.PutShort(0); none.PutShort(0); none.PutByte(0); none.PutByte(0); none.PutByte(0); none.PutInt(0);
            GameFixture.Server.Send(MessageInfo4.S2C_RESPONSE_LOTTERIES, none);
            Assert.True(GameFixture.Frames(100, () => Control.lotteryManager.IsInited));
        }
        GameFixture.Frames(10, () => false);
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(2, () => false);
        return Control.npcManager.allNS[Npc];
    }

    /// <summary>Back to the guide instance the fixture entered, as the game asks for it (the script answers 2001).</summary>
    static void BackToGuide()
    {
        GameFixture.Server.Clear();
        Control.sceneManager.HandleLoginFuben(true, -1, null);
        Assert.True(GameFixture.Frames(600, () => InScene(1)));
        GameFixture.Frames(10, () => false);
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(2, () => false);
    }

    /// <summary>Talks to the NPC beside the role as its arrival does (NPC.Active) and runs a frame or two.</summary>
    static NPCTaskGUI Talk(NPCState npc)
    {
        npc.npc.Active();
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(252) != null));
        GameFixture.Frames(2, () => false);
        return (NPCTaskGUI)Control.guiManager.FindGUI(252);
    }

    static bool ShowsTexture(string name)
    {
        return System.Linq.Enumerable.Any(GUIRecord.Entries, e => e.TextureName == name);
    }

    [Fact]
    public void InACityTheHudsCrossShowsTheMenuAndAButtonInsideItsGroupsOpensItsWindow()
    {
        EnterCity(-4, 0);
        try
        {
            Assert.True(GameFixture.Click("UI3/sys1_zjm_kuozhan_jiahao"));
            GameFixture.Frames(40, () => false);                    // the menu slides out
            Assert.True(GameFixture.Click("UI3/sys1_zjm_xitong"));  // drawn inside the menu's right group
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("返回登录")));
            Control.guiManager.CloseAllGUI();
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("UI3/sys1_zjm_kuozhan_jiahao"));
            Assert.True(GameFixture.Frames(40, () => !ShowsTexture("UI3/sys1_zjm_xitong")));
        }
        finally
        {
            BackToGuide();
        }
    }

    [Fact]
    public void TappingAnNpcWalksToItAndItsWindowShowsItsTalkAndOptionsAndAFunctionOpensItsWindow()
    {
        NPCState npc = EnterCity(-4, 0);
        try
        {
            // The tap lands on the button under the NPC's name; the role walks until it is within 3.
            GUIRecord.Entry name = System.Linq.Enumerable.First(GUIRecord.Entries, e => e.Text == "老兵");
            GUIRecord.Click(name.Rect.x + name.Rect.width / 2, name.Rect.y + name.Rect.height);
            Host.Frame();
            Assert.True(GameFixture.Frames(300, () => Control.guiManager.FindGUI(252) != null));
            Assert.True((npc.transform.position - PlayerPos).sqrMagnitude <= 9);
            Assert.Same(npc.npc, Control.npcManager.currentNPC);
            GameFixture.Frames(2, () => false);
            foreach (string caption in new[] { "老兵", "传送", "仓库", "义军军营", "汜水镇" })
                Assert.True(GameFixture.Shows(caption), caption);
            Assert.Contains(GUIRecord.Entries, e => e.Text != null && e.Text.Contains("天下大乱，壮士保重。"));

            // The function 传送 opens its window (the world map).
            Assert.True(GameFixture.Click("传送"));
            Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_WorldmapGUI) != null));
            Assert.Null(Control.guiManager.FindGUI(252));
        }
        finally
        {
            BackToGuide();
        }
    }

    [Fact]
    public void ARiderTappingAnNpcKeepsRidingToItWhenTheMountIsChangedOnTheWay()
    {
        NPCState npc = EnterCity(-3, 5);
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("sys1_zjm_shangqi_up"));
        GameFixture.Server.Expect(2310);
        MountTests.SummonReply(1);
        try
        {
            Assert.True(GameFixture.Frames(60, () => PlayerManager.mountManager.currMountState != null));
            MountState first = PlayerManager.mountManager.currMountState;
            Assert.True(GameFixture.ShowsSoon("老兵"));
            GUIRecord.Entry name = System.Linq.Enumerable.First(GUIRecord.Entries, e => e.Text == "老兵");
            GUIRecord.Click(name.Rect.x + name.Rect.width / 2, name.Rect.y + name.Rect.height);
            Host.Frame();
            Assert.True(GameFixture.Frames(30, () => PlayerManager.playerState.isDoingWaypoint));

            // The server puts the rider on a new mount (another ride reply) while it rides there.
            MountTests.SummonReply(1);
            Assert.True(GameFixture.Frames(60, () => PlayerManager.mountManager.currMountState != first));
            Assert.True(GameFixture.Frames(300, () => Control.guiManager.FindGUI(252) != null));
            Assert.True((npc.transform.position - PlayerPos).sqrMagnitude <= 9);
        }
        finally
        {
            Control.guiManager.CloseAllGUI();
            GameFixture.Frames(2, () => false);
            MountTests.SummonReply(0);
            Assert.True(GameFixture.Frames(60, () => PlayerManager.mountManager.currMountState == null));
            BackToGuide();
        }
    }

    [Fact]
    public void AnNpcsTeleportPointSendsTheMoveAndTheRepliesLoadTheNewSceneWithThePlayerInIt()
    {
        NPCState npc = EnterCity(1, 1);
        int gold = PlayerManager.player.iGold;
        try
        {
            Talk(npc);
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("义军军营"));
            Message req = GameFixture.Server.Expect(MessageID.CHUANSONGREQ);
            Assert.Equal(2, req.GetInt());              // the point's scene
            Assert.Equal(1, req.GetInt());              // the point

            Message reply = new Message();
            reply.PutShort(0); reply.PutInt((int)Npc); reply.PutInt(100); reply.PutByte(1); reply.PutFloat(10); reply.PutFloat(0); reply.PutFloat(20);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_TELEPORT, reply);
            Message tele = GameFixture.Server.Expect(MessageID.FUBEN_TELEPORT_REQ);
            Assert.Equal((int)Npc, tele.GetInt());
            Assert.Equal(10, tele.GetFloat());
            Assert.Equal(0, tele.GetFloat());
            Assert.Equal(20, tele.GetFloat());
            Assert.Equal(gold - 100, PlayerManager.player.iGold);

            GameFixture.Server.Clear();
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_TELEPORTINFO, Scene(false, 2, "义军军营", 10, 20));
            Assert.True(GameFixture.Frames(600, () => InScene(2)));
            Assert.Equal("义军军营", Control.sceneManager.sceneName);
            Assert.Equal(new Vector3(10, 0, 20), PlayerPos);
            Assert.Empty(Control.npcManager.allNS);     // the old scene's NPC went with it
            Message enter = GameFixture.Server.Expect(MessageInfo3.C2S_ENTER_SCENE);
            Assert.Equal((int)PlayerManager.player.id, enter.GetInt());
            Assert.Equal(2L, enter.GetLong());
        }
        finally
        {
            PlayerManager.player.iGold = gold;
            BackToGuide();
        }
    }

    /// <summary>Chooses the teleport point 义军军营 in the NPC's window and answers the move request (2111).</summary>
    static void TeleportReply(short result, byte inScene)
    {
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("义军军营")));
        Assert.True(GameFixture.Click("义军军营"));
        GameFixture.Server.Expect(MessageID.CHUANSONGREQ);
        Message reply = new Message();
        reply.PutShort(result);
        if (result == 0) { reply.PutInt((int)Npc); reply.PutInt(100); reply.PutByte(inScene); reply.PutFloat(35); reply.PutFloat(0); reply.PutFloat(45); }
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_TELEPORT, reply);
        GameFixture.Frames(5, () => false);
    }

    [Fact]
    public void ARefusedTeleportShowsWhyAndKeepsThePlayerAndHisGoldWhereTheyAre()
    {
        NPCState npc = EnterCity(1, 1);
        int gold = PlayerManager.player.iGold;
        try
        {
            Talk(npc);
            Vector3 at = PlayerPos;
            TeleportReply(-1, 1);
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("传送失败！")));
            Assert.False(GameFixture.Server.Sent(MessageID.FUBEN_TELEPORT_REQ));
            Assert.Equal(gold, PlayerManager.player.iGold);
            Assert.Equal(at, PlayerPos);
            Assert.Equal(5, SceneManager.serverSceneID);
        }
        finally
        {
            PlayerManager.player.iGold = gold;
            Control.guiManager.CloseGUI(11);            // the tip
            BackToGuide();
        }
    }

    [Fact]
    public void APlaceInTheSameSceneMovesThePlayerThereWithoutASceneChange()
    {
        NPCState npc = EnterCity(1, 1);
        int gold = PlayerManager.player.iGold;
        try
        {
            Talk(npc);
            TeleportReply(0, 0);
            Assert.Equal(new Vector3(35, 0, 45), PlayerPos);
            Assert.Equal(gold - 100, PlayerManager.player.iGold);
            Assert.False(GameFixture.Server.Sent(MessageID.FUBEN_TELEPORT_REQ));
            Assert.Null(Control.guiManager.FindGUI(252));
            Assert.Equal(5, SceneManager.serverSceneID);
        }
        finally
        {
            PlayerManager.player.iGold = gold;
            BackToGuide();
        }
    }

    [Fact]
    public void TeleportsTheRoleMayNotTakeAreRefusedWithTheReasonAndNoRequest()
    {
        NPCState npc = EnterCity(1, 1);
        try
        {
            // A point above the role's level.
            Talk(npc);
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("汜水镇"));
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("角色等级不足30级！")));

            // The world map's city needs the VIP city-teleport right; without the VIP data it says so.
            Control.guiManager.CloseAllGUI();
            Control.guiManager.OpenGUI(new WorldmapGUI());
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Click("UI3/WorldmapGUI_3"));        // 义军军营
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("获取玩家VIP数据出错，请打开vip系统界面进行更新！")));

            GameFixture.Frames(10, () => false);
            Assert.False(GameFixture.Server.Sent(MessageID.CHUANSONGREQ));
            Assert.Equal(5, SceneManager.serverSceneID);
        }
        finally
        {
            Control.guiManager.CloseGUI(11);            // the tip
            BackToGuide();
        }
    }

    // A portal event (ActorManager.CreateSceneEvent: PortalState, a trigger sphere of radius 2), open from its birth
    // (serial number -1); it sits on the role's line, 6 to the right of where the city puts the role.
    const int Portal = 77;
    const float PortalX = 36;

    /// <summary>Walks the role right with the joystick until it stands inside the portal's sphere, and lets go.</summary>
    static void WalkIntoThePortal()
    {
        GameFixture.Server.Clear();
        GUIRecord.Press(JoystickX, JoystickY);
        GameFixture.Frames(100, () => PlayerPos.x >= 35);
        GUIRecord.Release(JoystickX, JoystickY);
        GameFixture.Frames(2, () => false);
    }

    [Fact]
    public void ASceneWhoseMusicPlaysInOrderTakesItsTracksInTheListsOrder()
    {
        string[] tracks = { "bg/order1", "bg/order2", "bg/order3", "bg/order4", "bg/order5", "bg/order6" };
        // No track is on the device: each fails to load (AudioManager.loadFailedList, in load order) and the next is taken.
        var failed = (System.Collections.Generic.List<string>)typeof(AudioManager).GetField("loadFailedList",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Control.audioManager);
        try
        {
            GameFixture.Server.Clear();
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_TELEPORTINFO,
                Scene(false, 2, "义军军营", 10, 20, musicMode: EMUSIC_PLAY_MODE.EMUSIC_PLAY_ODER, bgMusic: string.Join("|", tracks)));
            Assert.True(GameFixture.Frames(600, () => InScene(2)));
            Assert.True(GameFixture.Frames(300, () => System.Linq.Enumerable.All(tracks, failed.Contains)));
            Assert.Equal(tracks, System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Where(failed, t => Array.IndexOf(tracks, t) >= 0)));
        }
        finally
        {
            BackToGuide();
        }
    }

    [Fact]
    public void WalkingIntoAPortalAndStayingSendsItsEventAndTheReplyLoadsTheNewScene()
    {
        EnterCity(-20, -20, "1");                       // teleport point 1: 义军军营
        try
        {
            WalkIntoThePortal();
            Assert.True(GameFixture.Shows("2秒后进行传送!请勿离开法阵"));
            Assert.False(GameFixture.Server.Sent(MessageID.TRIGGER_EVENT_REQ));
            Message req = GameFixture.Server.Expect(MessageID.TRIGGER_EVENT_REQ, 120);     // after 3 seconds inside
            Assert.Equal(SceneManager.sceneID, req.GetLong());
            Assert.Equal(Portal, req.GetInt());

            GameFixture.Server.Clear();
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_TELEPORTINFO, Scene(false, 2, "义军军营", 10, 20));
            Assert.True(GameFixture.Frames(600, () => InScene(2)));
            Assert.Equal("义军军营", Control.sceneManager.sceneName);
            Assert.Equal(new Vector3(10, 0, 20), PlayerPos);
            Assert.Empty(Control.sceneManager.sceneEvents);     // the portal went with the old scene
        }
        finally
        {
            BackToGuide();
        }
    }

    [Fact]
    public void APortalAboveTheRolesLevelOnlySaysSoAndSendsNothing()
    {
        EnterCity(-20, -20, "2");                       // teleport point 2: 汜水镇, level 30
        try
        {
            WalkIntoThePortal();
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("等级达到30级才可进入!")));
            GameFixture.Frames(120, () => false);
            Assert.False(GameFixture.Server.Sent(MessageID.TRIGGER_EVENT_REQ));
            Assert.Equal(5, SceneManager.serverSceneID);
        }
        finally
        {
            Control.guiManager.CloseGUI(11);            // the tip
            BackToGuide();
        }
    }
}
