/*
 * Checks combat in the running game by talking to it through a fake server and the recorded HUD.
 * The helpers write server pushes field by field in the order the client reads them: monster born,
 * instance move and hit result. Spawn places a monster beside the player and waits for it to
 * appear, and Remove takes it away again. Each test clears the server's sent log before tapping or
 * clicking, then expects the client's requests in order and reads their fields in the order they
 * were written. Shared static state (player level, skill slots, auto fight, the current stage) is
 * put back in finally blocks, so every test ends in the guide instance.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Fights in the guide instance: monsters come from the server's born push, the HUD's attack button
/// sends the attack and the hit, the server's pushes correct hp, kill, drop and remove.
/// </summary>
[Collection("game")]
public class FightTests
{
    /// <summary>The born push of one monster (ActorManager.HandleMonsterBorn): template 2001 of
    /// make_tables (model guai), camp 2, at (x, 0, z).</summary>
    public static Message MonsterBorn(long id, int hp, float x, float z)
    {
        // Every Put here must match the reader's field order exactly, because one value out of
        // place shifts every later read of the push.
        Message m = new Message();
        m.PutShort(0); m.PutInt(0); m.PutLong(0); m.PutLong(-1); m.PutLong(-1); m.PutInt(-1);
        // The count of monster records that follow, which is one here.
        m.PutShort(1);
        // The id comes first and is the key that FindActor looks up in Spawn and Remove, followed
        // by template 2001 and camp 2.
        m.PutLong(id); m.PutInt(1); m.PutInt(2001); m.PutByte(2); m.PutShort(1);
        m.PutInt(hp); m.PutInt(0); m.PutInt(100); m.PutInt(0); m.PutInt(0); m.PutInt(0);
        m.PutInt(10); m.PutInt(5); m.PutFloat(1); m.PutFloat(2);
        m.PutInt(0); m.PutInt(100); m.PutInt(0); m.PutInt(0);   // pofang, hit, dodge, crit
        m.PutInt(100); m.PutInt(100); m.PutInt(100);            // the needs: the player's hit never misses
        // The position comes from the caller with y fixed at 0, so Spawn's dx alone sets the
        // distance along x from the player.
        m.PutFloat(x); m.PutFloat(0); m.PutFloat(z);
        m.PutShort(0);                                  // skill visuals
        return m;
    }

    /// <summary>A monster of 100 max hp next to the player; returns its state once it is in the scene.</summary>
    public static MonsterState Spawn(long id, int hp = 100, float dx = 1.5f)
    {
        // The HUD answers only while no window is open.
        Control.guiManager.CloseAllGUI();
        // The predicate never holds, so Frames simply runs both frames and lets the closed windows
        // leave the HUD before the push arrives.
        GameFixture.Frames(2, () => false);
        Vector3 p = PlayerManager.playerState.transform.position;
        // For example, with the default dx of 1.5 and the player at x = 10, the monster is born at
        // x = 11.5 on the player's own z.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_MONSTERBORN, MonsterBorn(id, hp, p.x + dx, p.z));
        // The push is handled on a later frame, so the test waits up to 100 frames for the actor
        // to show up instead of reading it at once.
        Assert.True(GameFixture.Frames(100, () => Control.actorManager.FindActor(id) != null));
        return Control.actorManager.FindActor(id).GetComponent<MonsterState>();
    }

    /// <summary>The instance move push (ActorManager.HandleRoleFubenMoveSync): state 0 moves the actor,
    /// 1 removes it, 3 kills it.</summary>
    public static Message FubenMove(short state, long id, float sx, float sz, float ex, float ez)
    {
        Message m = new Message();
        // The push carries the current scene id; the float 2 and the two longs after the end point
        // are the same on every call.
        m.PutShort(state); m.PutLong(SceneManager.sceneID); m.PutLong(id);
        m.PutFloat(sx); m.PutFloat(sz); m.PutFloat(ex); m.PutFloat(ez); m.PutFloat(2); m.PutLong(-1); m.PutLong(0);
        return m;
    }

    public static void Remove(long id)
    {
        // Removal sends state 1 with every point at zero and then waits until FindActor loses the
        // id, so no monster is left behind.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_OTHERFUBENMOVE, FubenMove(1, id, 0, 0, 0, 0));
        Assert.True(GameFixture.Frames(100, () => Control.actorManager.FindActor(id) == null));
    }

    /// <summary>
    /// Builds the server's hit push for one caster hitting one target. The tests pass back the
    /// attack number and hit count that the client sent, so the push answers that exact hit.
    /// </summary>
    static Message HitResult(long caster, int skill, int attack, int hitCount, long target, float damage)
    {
        Message m = new Message();
        m.PutShort(0); m.PutLong(SceneManager.sceneID); m.PutLong(caster); m.PutInt(skill); m.PutInt(attack);
        m.PutInt(0); m.PutInt(hitCount); m.PutLong(0);
        m.PutShort(0);                                  // dodges
        m.PutShort(1);
        // There is one result record: the target, the effect, two bytes, then the damage. The
        // debuff test writes this same layout with effect 5 and the player as the target.
        m.PutLong(target); m.PutInt(1); m.PutByte(1); m.PutByte(0); m.PutFloat(damage); m.PutFloat(0);
        return m;
    }

    [Fact]
    public void NormalAttackHitsTheMonsterAndTheServerCorrectsKillsAndDropsWhatThePlayerPicksUp()
    {
        // Monster 6001 is born with the default 100 hp, which every later hp check counts down
        // from.
        MonsterState monster = Spawn(6001);
        // Clearing the log after Spawn means the first Expect finds the attack sent by the tap and
        // not any earlier traffic.
        GameFixture.Server.Clear();

        Assert.True(GUIRecord.Tap("UI3/sys1_zjm_gongjikuang"), GUIRecord.Print());
        Message attack = GameFixture.Server.Expect(MessageType.C_2_S_ATTACK);
        Assert.Equal(SceneManager.sceneID, attack.GetLong());
        Assert.Equal(1, attack.GetInt());               // skill 1, slot 0 of the HUD
        // The attack number ties this attack to its hit and to the server's result below.
        int number = attack.GetInt();

        Message hit = GameFixture.Server.Expect(MessageType.C_2_S_HIT);
        Assert.Equal(SceneManager.sceneID, hit.GetLong());
        Assert.Equal(1, hit.GetInt());
        Assert.Equal(number, hit.GetInt());
        // Kept so that the server's result can echo it back.
        int hitCount = hit.GetInt();
        Assert.Equal(0, hit.GetShort());                // nobody dodged
        Assert.Equal(1, hit.GetShort());                // one result: the monster, not the player
        Assert.Equal(6001, hit.GetLong());
        Assert.Equal(1, hit.GetInt());                  // effect 1
        // The two bytes after the effect are skipped, since only the damage that follows them is
        // checked.
        hit.GetByte(); hit.GetByte();
        float predicted = hit.GetFloat();
        Assert.True(predicted >= 1);
        // The client has already applied its predicted damage, rounded to whole hp. For a
        // prediction of 27.4, the monster shows 100 - 27 = 73.
        Assert.Equal(100 - Mathf.RoundToInt(predicted), ((Military)monster.GetData()).iCurHP);

        // The server's result replaces the client's guess.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEGINHITED, HitResult(PlayerManager.player.id, 1, number, hitCount, 6001, 30));
        // The server's 30 damage sets hp to exactly 70 whatever the client predicted, so the test
        // expects 70 and not 100 - predicted - 30.
        Assert.True(GameFixture.Frames(30, () => ((Military)monster.GetData()).iCurHP == 70));

        Message death = new Message();
        // This status push is for actor 6001 with the player's id as the last long, and the test
        // then waits for the monster's IsDead.
        death.PutShort(0); death.PutLong(SceneManager.sceneID); death.PutLong(6001); death.PutByte(0); death.PutLong(PlayerManager.player.id);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATESTATUS, death);
        Assert.True(GameFixture.Frames(30, () => monster.IsDead));

        // The kill drops one item where the monster lies, within the player's reach: auto pickup asks for it.
        Message drop = new Message();
        // Written in the drop push's field order, with a count of one record that follows on the
        // next line.
        drop.PutShort(0); drop.PutLong(6001); drop.PutInt(0); drop.PutInt(0); drop.PutInt(0);
        drop.PutShort(1);
        // A single drop, id 7001, using the same model name guai as in MonsterBorn.
        drop.PutLong(7001); drop.PutString("铁剑"); drop.PutByte(1); drop.PutString("guai"); drop.PutString(""); drop.PutInt(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_MONSTERDROP, drop);
        // Client requests use the id of their server reply less 10000, so the pickup request is
        // expected under that id.
        Message pickup = GameFixture.Server.Expect((short)(MessageStruct.ID_MESSAGE_PICKUPPROPS - 10000));
        Assert.Equal(7001, pickup.GetLong());
        Assert.Equal(PetManager.PICK_ALL, pickup.GetInt());
        // Once the pickup request is sent, the drop is already gone from allDrops, with no reply
        // needed.
        Assert.False(Control.actorManager.allDrops.ContainsKey(7001));

        Remove(6001);
    }

    [Fact]
    public void TheAttackTurnsToAMonsterFourUnitsAwayAndHitsIt()
    {
        // Auto turning may move the player, so the position is saved here and restored at the end.
        Vector3 home = PlayerManager.playerPos.position;
        MonsterState monster = Spawn(6005, dx: 4);
        GameFixture.Server.Clear();
        Assert.True(GUIRecord.Tap("UI3/sys1_zjm_gongjikuang"), GUIRecord.Print());
        Message attack = GameFixture.Server.Expect(MessageType.C_2_S_ATTACK);
        // Skips the scene id and the three ints to reach the goal point that follows them.
        attack.GetLong(); attack.GetInt(); attack.GetInt(); attack.GetInt();
        // The goal is the monster's own position, compared to two decimal places.
        Assert.Equal(monster.transform.position.x, attack.GetFloat(), 2);     // the goal: the monster
        Assert.Equal(monster.transform.position.z, attack.GetFloat(), 2);
        Message hit = GameFixture.Server.Expect(MessageType.C_2_S_HIT);
        hit.GetLong(); hit.GetInt(); hit.GetInt(); hit.GetInt();
        Assert.Equal(0, hit.GetShort());
        Assert.Equal(1, hit.GetShort());
        Assert.Equal(6005, hit.GetLong());
        // The monster lies 4 units along +x on the player's z, so after turning, forward.x is
        // close to 1; the 0.9 bound leaves a little slack.
        Assert.True(PlayerManager.playerState.transform.forward.x > 0.9f);   // turned to it
        Remove(6005);
        // Put back so that later tests spawn relative to the same place.
        PlayerManager.playerPos.position = home;
    }

    [Fact]
    public void ARejectedAttackTakesBackTheDamageTheClientShowed()
    {
        MonsterState monster = Spawn(6003);
        GameFixture.Server.Clear();
        Assert.True(GUIRecord.Tap("UI3/sys1_zjm_gongjikuang"), GUIRecord.Print());
        Message attack = GameFixture.Server.Expect(MessageType.C_2_S_ATTACK);
        attack.GetLong(); attack.GetInt();
        int number = attack.GetInt();
        GameFixture.Server.Expect(MessageType.C_2_S_HIT);
        // The client shows its predicted damage before the server has answered.
        Assert.True(((Military)monster.GetData()).iCurHP < 100);

        Message reply = new Message();
        // The reply has a negative first short, skill 1 and the attack number. The client takes
        // back exactly what it showed, so hp returns to the full 100.
        reply.PutShort(-1); reply.PutInt(1); reply.PutInt(number);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PLAYERATTACK, reply);
        Assert.True(GameFixture.Frames(30, () => ((Military)monster.GetData()).iCurHP == 100));
        Remove(6003);
    }

    [Fact]
    public void ADebuffAMonstersHitPutsOnThePlayerShowsItsIconAndTimeOnTheHudUntilItEnds()
    {
        Spawn(6004);
        // The monster's hit on the player: effect 5 of ti_jineng_xiaoguo (减速, 10 x 1 s, an icon).
        Message hit = new Message();
        // Same layout as HitResult, but now the monster 6004 is the caster.
        hit.PutShort(0); hit.PutLong(SceneManager.sceneID); hit.PutLong(6004); hit.PutInt(1); hit.PutInt(1);
        hit.PutInt(0); hit.PutInt(1); hit.PutLong(0);
        hit.PutShort(0);
        hit.PutShort(1);
        // The target is the player and the effect is 5, the debuff named above.
        hit.PutLong(PlayerManager.player.id); hit.PutInt(5); hit.PutByte(1); hit.PutByte(0); hit.PutFloat(1); hit.PutFloat(0);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_BEGINHITED, hit);
        Assert.True(GameFixture.ShowsSoon("9s"));      // 10 s less the frames since
        var es = GUIRecord.Entries;
        // ShowsSoon has already proved that a 9s entry exists, so this scan always stops inside
        // the list. The entry drawn just before it must be the icon.
        int at = 0;
        while (es[at].Text != "9s") at++;
        Assert.Equal("texture", es[at - 1].Kind);       // the icon, under its time
        // 400 frames cover the debuff's ten ticks; once the list is empty, the buffer manager has
        // dropped it.
        Assert.True(GameFixture.Frames(400, () => Control.bufferManager.GetBuffers(PlayerManager.player.id).Count == 0));   // it ends
        Remove(6004);
    }

    [Fact]
    public void ASkillTheGuidePutsOnTheHudIsCastAndThenCoolsDown()
    {
        // The guide instance's own skill set: skill 2 in HUD slot 1.
        Message guide = new Message();
        // A skill set with one entry: skill 2, its name, then a byte. The wait below checks that
        // its index 0 lands in HUD slot 1.
        guide.PutShort(0); guide.PutShort(1); guide.PutInt(2); guide.PutString("skill_2"); guide.PutByte(1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITGUIDEPLAYER, guide);
        Assert.True(GameFixture.Frames(30, () => PlayerManager.skillEquip[1] == 0));
        // The guide's skill set replaces the player's own, so the finally block restores the real
        // data and the action skills even when an assert fails.
        try
        {
            Spawn(6002);
            // Two frames give the HUD time to draw the new skill button before the tap.
            GameFixture.Frames(2, () => false);
            GameFixture.Server.Clear();
            GUIRecord.Tap(753, 289);                    // the first skill button, over the attack button
            Message attack = GameFixture.Server.Expect(MessageType.C_2_S_ATTACK);
            attack.GetLong();
            Assert.Equal(2, attack.GetInt());
            GameFixture.Server.Expect(MessageType.C_2_S_HIT);

            // Cooling down for 5 s: another tap sends nothing.
            GameFixture.Frames(20, () => false);
            GameFixture.Server.Clear();
            GUIRecord.Tap(753, 289);
            GameFixture.Frames(20, () => false);
            Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_ATTACK));
            Remove(6002);
        }
        finally
        {
            // What the game does on reaching a normal scene, and the new player's skill chains.
            Control.guideSceneManager.RevertPlayerRrealData();
            PlayerManager.playerState.InitActionSkills();
        }
    }

    [Fact]
    public void TheRolesSecondSkillIsEquippedInTheSkillWindowAndCastFromItsHudSlotInAStage()
    {
        // The select-role reply's second skill, 火球术 (2), learned and in no slot; slot 1 opens at level 2.
        DungeonTests.EnterCity();
        // Slot 1 opens at level 2, so the level is raised before the window opens and lowered
        // again in finally.
        PlayerManager.player.iLevel = 2;
        try
        {
            GameFixture.Frames(5, () => false);
            Assert.True(GameFixture.Click("UI3/sys1_zjm_kuozhan_jiahao"));
            GameFixture.Frames(20, () => false);
            Assert.True(GameFixture.Click("UI3/sys1_zjm_jineng"));
            // Opening the skill window sends 1040, and its content shows only after the 11040
            // answer arrives.
            GameFixture.Server.Expect(1040);
            GameFixture.Server.Send(11040, m => { m.PutShort(0); m.PutShort(0); });
            Assert.True(GameFixture.Frames(20, () => GameFixture.Shows("已分配技能")));
            GUIRecord.Click(212, 102);                  // 火球术's icon, the second of the row
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("火球术 Lv1")));
            Assert.True(GameFixture.Click("装备"));
            Message equip = GameFixture.Server.Expect(1003);
            // The equip request is a byte, the skill id 2, a byte 1 and the target slot; the 11003
            // reply repeats the same layout.
            Assert.Equal(1, equip.GetByte());
            Assert.Equal(2, equip.GetInt());
            Assert.Equal(1, equip.GetByte());
            Assert.Equal(1, equip.GetByte());           // into slot 1
            GameFixture.Server.Send(11003, m => { m.PutShort(0); m.PutByte(1); m.PutInt(2); m.PutByte(1); m.PutByte(1); });
            // skillEquip maps a slot to the first byte of the reply, which is 1 here.
            Assert.True(GameFixture.Frames(30, () => PlayerManager.skillEquip[1] == 1));
            Control.guiManager.CloseAllGUI();

            // Stage 101 of big type 2; the skill must fire from its HUD slot outside the guide
            // instance as well.
            GameFixture.Server.Send(MessageID.FUBEN_REP, DungeonTests.FubenScene(101, "黄巾之乱", 2));
            Assert.True(DungeonTests.SceneReady(101));
            Spawn(6006);
            GameFixture.Frames(2, () => false);
            GameFixture.Server.Clear();
            GUIRecord.Tap(753, 289);                    // HUD slot 1
            Message attack = GameFixture.Server.Expect(MessageType.C_2_S_ATTACK);
            attack.GetLong();
            Assert.Equal(2, attack.GetInt());
            Message hit = GameFixture.Server.Expect(MessageType.C_2_S_HIT);
            hit.GetLong();
            Assert.Equal(2, hit.GetInt());
            Remove(6006);
        }
        finally
        {
            // The same reply with the fourth byte set to 0 empties slot 1, which skillEquip then
            // reports as -1.
            GameFixture.Server.Send(11003, m => { m.PutShort(0); m.PutByte(1); m.PutInt(2); m.PutByte(0); m.PutByte(1); });
            Assert.True(GameFixture.Frames(30, () => PlayerManager.skillEquip[1] == -1));
            PlayerManager.player.iLevel = 1;
            Control.guiManager.CloseAllGUI();
            DungeonTests.BackToGuide();
        }
    }

    [Fact]
    public void AtLevelEightSlotThreeTakesASkillByEquipAndLevelUpStillLevelsTheChosenSkill()
    {
        // Slot 3 opens at level 8. The server has put 火球术 (1) in slot 1 and 落石 (3) in slot 2 and teaches
        // 雷击 (2), which opens the skill window with its tip.
        DungeonTests.EnterCity();
        // Slot 3 opens at level 8.
        TaskTests.LevelUp(8);
        try
        {
            // Uses the 11003 layout from the previous test: index 1 (id 2) into slot 1, then index
            // 3 (id 4) into slot 2.
            GameFixture.Server.Send(11003, m => { m.PutShort(0); m.PutByte(1); m.PutInt(2); m.PutByte(1); m.PutByte(1); });
            GameFixture.Server.Send(11003, m => { m.PutShort(0); m.PutByte(3); m.PutInt(4); m.PutByte(1); m.PutByte(2); });
            // The 11004 push teaches the skill and opens the skill window, which the next line
            // waits for.
            GameFixture.Server.Send(11004, m => { m.PutShort(0); m.PutByte(1); m.PutByte(2); m.PutInt(3); });
            Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("已分配技能")));
            // The tip covers the row, so it is closed before the icon is clicked.
            Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
            GameFixture.Frames(3, () => false);
            GUIRecord.Click(332, 102);                  // 雷击's icon, the third of the row
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("雷击 Lv1")));
            Assert.True(GameFixture.Click("装备"));
            Message equip = GameFixture.Server.Expect(1003);
            Assert.Equal(2, equip.GetByte());
            Assert.Equal(3, equip.GetInt());
            Assert.Equal(1, equip.GetByte());
            Assert.Equal(3, equip.GetByte());           // into slot 3
            GameFixture.Server.Send(11003, m => { m.PutShort(0); m.PutByte(2); m.PutInt(3); m.PutByte(1); m.PutByte(3); });
            // Index 2, the first byte of the reply, now sits in slot 3.
            Assert.True(GameFixture.Frames(30, () => PlayerManager.skillEquip[3] == 2));
            GUIRecord.Click(212, 102);                  // 火球术's icon
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("火球术 Lv1")));
            Assert.True(GameFixture.Click("升级"));
            // Levelling up sends 1002 with 火球术's index and id, 1 and 2, and not those of 雷击, the
            // skill just equipped.
            Message up = GameFixture.Server.Expect(1002);
            Assert.Equal(1, up.GetByte());
            Assert.Equal(2, up.GetInt());
        }
        finally
        {
            // Empties every slot filled above by sending the fourth byte as 0. Each tuple is
            // index, id, slot, and each foreach pass deconstructs fresh variables, so every lambda
            // writes its own tuple.
            foreach (var (index, id, slot) in new[] { (1, 2, 1), (3, 4, 2), (2, 3, 3) })
                GameFixture.Server.Send(11003, m => { m.PutShort(0); m.PutByte((byte)index); m.PutInt(id); m.PutByte(0); m.PutByte((byte)slot); });
            Assert.True(GameFixture.Frames(30, () => PlayerManager.skillEquip[1] == -1 && PlayerManager.skillEquip[3] == -1));
            // Forgets that index 2 was learned, since the 11004 push above set it.
            PlayerManager.initiativeSkillData[2].isLearn = false;
            Control.guiManager.CloseAllGUI();
            TaskTests.LevelUp(1);
            DungeonTests.BackToGuide();
        }
    }

    [Fact]
    public void ThePlayerKilledInTheInstanceRevivesAtTownFromTheReliveWindow()
    {
        // Sets the last paid revive to 20 s ago, so it does not block the relive window's choices.
        ReliveGUI.fLastFeeReliveTime = Time.time - 20;     // no paid revive in the last 20 s
        Message death = new Message();
        // A status push for the player itself, with -1 as the last long where the other tests send
        // an actor id.
        death.PutShort(0); death.PutLong(SceneManager.sceneID); death.PutLong(PlayerManager.player.id); death.PutByte(0); death.PutLong(-1);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATESTATUS, death);
        Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(GUIDef.GUI_ReliveGUI) != null));
        Assert.True(PlayerManager.playerState.IsDead);
        GameFixture.Frames(3, () => false);

        // No ingots: reviving in place only shows the tip.
        GameFixture.Server.Clear();
        // Without enough ingots the click only shows the tip, so the log cleared beforehand must
        // hold no revival request.
        Assert.True(GameFixture.Click("原地复活"));
        GameFixture.Frames(3, () => false);
        Assert.True(GameFixture.Shows("元宝不足！"));
        Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_FUBEN_REVIVAL));
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        GameFixture.Frames(3, () => false);

        Assert.True(GameFixture.Click("回城复活"));
        Message revive = GameFixture.Server.Expect(MessageType.C_2_S_FUBEN_REVIVAL);
        Assert.Equal(SceneManager.sceneID, revive.GetLong());
        // The town revive sends 2, and the server's restore reply echoes the same byte.
        Assert.Equal(2, revive.GetByte());

        Message reply = new Message();
        reply.PutShort(0); reply.PutLong(SceneManager.sceneID); reply.PutByte(2);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_RESTORE, reply);
        Assert.True(GameFixture.Frames(60, () => !PlayerManager.playerState.IsDead));
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_ReliveGUI));
        // Reviving restores full hp.
        Assert.Equal(PlayerManager.player.iMaxHP, PlayerManager.player.iCurHP);
    }

    const float AutoX = 225, AutoY = 42;                // the HUD's auto fight button (FightGUI autoAttackBtnRect)

    /// <summary>Takes the role into a main stage (big type 2, where auto fight is allowed), runs the test
    /// at the level given and takes it back to the guide instance at its own level.</summary>
    static void InStage(int level, System.Action test)
    {
        // The level is saved because each test sets its own. The finally block restores it and
        // turns auto fight off, so a failed test leaves no chase running.
        int own = PlayerManager.player.iLevel;
        try
        {
            // Stage 101 with big type 2, where auto fight is allowed.
            GameFixture.Server.Send(MessageID.FUBEN_REP, DungeonTests.FubenScene(101, "黄巾之乱", 2));
            Assert.True(DungeonTests.SceneReady(101));
            PlayerManager.player.iLevel = level;
            test();
        }
        finally
        {
            PlayerManager.playerState.AutoAttack = false;
            PlayerManager.player.iLevel = own;
            Control.guiManager.CloseAllGUI();
            DungeonTests.BackToGuide();
        }
    }

    /// <summary>
    /// Requires the auto fight button to be drawn (its down texture), opens the settings window
    /// with a raw click, and then 开始战斗 sets AutoAttack and closes that window.
    /// </summary>
    static void StartAutoFight()
    {
        GameFixture.Frames(2, () => false);
        Assert.Contains(GUIRecord.Entries, e => e.TextureName == "UI3/sys1_zhujiemian_zdzd_down");
        GUIRecord.Click(AutoX, AutoY);
        // A raw click needs this frame to be handled before the window is searched for.
        Host.Frame();
        Assert.True(GameFixture.Frames(5, () => Control.guiManager.FindGUI(GUIDef.GUI_AutoFightSetGUI) != null));
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("开始战斗"));
        Assert.True(PlayerManager.playerState.AutoAttack);
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_AutoFightSetGUI));
    }

    [Fact]
    public void TheHudAutoFightChasesAndHitsTheMonsterByItselfUntilSwitchedOff()
    {
        InStage(4, () =>
        {
            // Born 5 units away along x, far enough that the player has to run before the first
            // attack.
            MonsterState monster = Spawn(6011, 100, 5);
            GameFixture.Server.Clear();
            StartAutoFight();

            // Nobody taps: the player runs to the monster and attacks it, again and again.
            Message attack = GameFixture.Server.Expect(MessageType.C_2_S_ATTACK);
            Assert.Equal(SceneManager.sceneID, attack.GetLong());
            Assert.Equal(1, attack.GetInt());
            // An x beyond 2 shows that the player ran toward the monster before this first attack.
            Assert.True(PlayerManager.playerState.transform.position.x > 2);
            GameFixture.Server.Expect(MessageType.C_2_S_HIT);
            Assert.True(((Military)monster.GetData()).iCurHP < 100);
            // A second attack arriving with no tap shows that the fight repeats on its own.
            GameFixture.Server.Expect(MessageType.C_2_S_ATTACK);

            // The same HUD button switches it off.
            GameFixture.Frames(2, () => false);
            GUIRecord.Click(AutoX, AutoY);
            Host.Frame();
            Assert.False(PlayerManager.playerState.AutoAttack);
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Shows("关闭自动战斗！"));
            Control.guiManager.CloseAllGUI();
            // Sixty frames let any attack that was already started go out; the log is cleared only
            // after them, so the next sixty frames must send nothing.
            GameFixture.Frames(60, () => false);
            GameFixture.Server.Clear();
            GameFixture.Frames(60, () => false);
            Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_ATTACK));
            Remove(6011);
        });
    }

    [Fact]
    public void ThePlayersDeathSwitchesAutoFightOff()
    {
        InStage(4, () =>
        {
            // The monster is 30 units away, so the death arrives while the player is still chasing
            // it.
            Spawn(6012, 100, 30);
            StartAutoFight();
            Message death = new Message();
            death.PutShort(0); death.PutLong(SceneManager.sceneID); death.PutLong(PlayerManager.player.id); death.PutByte(0); death.PutLong(6012);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_UPDATESTATUS, death);
            Assert.True(GameFixture.Frames(60, () => PlayerManager.playerState.IsDead));
            // Waited for separately, since AutoAttack may switch off a frame after IsDead.
            Assert.True(GameFixture.Frames(60, () => !PlayerManager.playerState.AutoAttack));

            // The server revives the role where it lies.
            Message revived = new Message();
            revived.PutShort(0); revived.PutLong(SceneManager.sceneID); revived.PutByte(2);
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_RESTORE, revived);
            Assert.True(GameFixture.Frames(60, () => !PlayerManager.playerState.IsDead));
            Remove(6012);
        });
    }

    [Fact]
    public void BelowLevelFourTheHudOffersNoAutoFight()
    {
        InStage(3, () =>
        {
            Control.guiManager.CloseAllGUI();
            GameFixture.Frames(3, () => false);
            // Below level 4 no texture of the auto fight button is drawn at all, and a click on
            // its place opens nothing.
            Assert.DoesNotContain(GUIRecord.Entries, e => e.TextureName != null && e.TextureName.StartsWith("UI3/sys1_zhujiemian_zdzd"));
            GUIRecord.Click(AutoX, AutoY);
            Host.Frame();
            GameFixture.Frames(3, () => false);
            Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_AutoFightSetGUI));
            Assert.False(PlayerManager.playerState.AutoAttack);
        });
    }
}
