/*
 * Tests the pet features end to end. Each test opens a window or feeds a reply through
 * GameFixture.Server, then checks the request the client sent (its id and its fields, read in
 * order) and what PetManager, the player and the screen show after the server answers, including
 * refusals with negative results. The builders PetListHeader, Pet and SummonReply write fields in
 * exactly the order the client reads them, so any change to a read order must be copied here.
 * Tests change shared player values (gold, silver, 灵力, the bag) and put them back in finally
 * blocks, and Close runs after each one so the next test starts with no window or tip left.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The pets: the pet window (PetGUI) and the pet list it asks for, sending one out or resting it,
/// renaming, feeding, growing up, resetting aptitude and skills, inheriting, releasing, the pet
/// that follows the player (PetState), its AI, and catching a wild pet.
/// </summary>
[Collection("game")]
public class PetTests : IDisposable
{
    /// <summary>
    /// Created anew for each test instance.
    /// </summary>
    readonly ExceptionWatch watch = new ExceptionWatch();

    /// <summary>
    /// xUnit disposes the test class after each test, so the watch spans exactly one test.
    /// </summary>
    public void Dispose()
    {
        watch.Dispose();
    }

    /// <summary>The header of the pet list reply (14200) as PetManager.HandleGetAllPet reads it for flag
    /// 0: at most 5 pets, the catch item (cost 2 silver), the goods of back-to-zero, aptitude reset and
    /// loyalty, levels 1..3 and qualities 1..3.</summary>
    public static void PetListHeader(Message m, short flag = 0)
    {
        // The flag comes first: 0 for the plain list, and the catch test sends 3.
        m.PutShort(flag);
        m.PutByte(5);
        // The catch item, 9101, is the only one of the four goods that has a price byte, which is
        // the 2 silver.
        m.PutInt(9101); m.PutString("迷魂散"); m.PutString("i1"); m.PutByte(2);
        m.PutInt(9102); m.PutString("归元丹"); m.PutString("i2");
        m.PutInt(9103); m.PutString("洗炼石"); m.PutString("i3");
        m.PutInt(9104); m.PutString("忠诚丹"); m.PutString("i4");
        m.PutByte(60); m.PutByte(5);
        // Three level entries, where level i needs 100*i. That gives petLevelNeedExp {100, 200,
        // 300} and a maximum level of 3, as the first test asserts.
        m.PutShort(3); for (short i = 1; i <= 3; i++) { m.PutShort(i); m.PutInt(100 * i); }
        // Three quality entries worth 0.5, 1.0 and 1.5.
        m.PutShort(3); for (byte i = 1; i <= 3; i++) { m.PutByte(i); m.PutFloat(0.5f * i); }
    }

    /// <summary>One pet record of the list reply.</summary>
    public static void Pet(Message m, short id, string name, bool battle = false, int level = 1, int loyalty = 100, bool locked = false, int culture = 5, string inborn = "天生一")
    {
        // Locked is written as a byte, either 0 or 1.
        m.PutShort(id); m.PutString(name); m.PutString("pet_icon"); m.PutString("chongwu"); m.PutByte((byte)(locked ? 1 : 0));
        m.PutFloat(1f); m.PutFloat(1f); m.PutShort((short)level);
        // The battle byte sets isBattle. Loyalty is cast to a byte, so only values from 0 to 255
        // survive.
        m.PutByte(0); m.PutByte((byte)(battle ? 1 : 0)); m.PutByte((byte)loyalty);
        m.PutInt(10); m.PutInt(100); m.PutByte(2);
        // The 500 that the list test expects to find on screen.
        m.PutInt(500);
        for (int i = 0; i < 8; i++) m.PutInt(20 + i);       // base hp .. crit
        m.PutInt(7);                                        // proficiency
        for (int i = 0; i < 8; i++) m.PutInt(1000 + i);     // aptitudes and their caps
        for (int i = 0; i < 8; i++) m.PutInt(200 + i);      // hp, recovery, attack .. crit
        m.PutFloat(1f); m.PutFloat(3f);
        m.PutFloat(255f); m.PutFloat(255f); m.PutFloat(255f);
        m.PutInt(1); m.PutInt(culture); m.PutInt(50); m.PutInt(10); m.PutInt(100);     // order, culture, to grow: 50 culture, level 10, 100 gold
        // 9105 is the growing item, which the growing test puts in the bag.
        m.PutInt(9105); m.PutString("升阶石"); m.PutString("i5");
        m.PutFloat(1f);
        // One inborn skill, id 301, with a caller-chosen name, so tests can tell the pets apart by
        // what the skill tab shows.
        m.PutShort(1); m.PutInt(301); m.PutString(inborn); m.PutString(""); m.PutString("d");
        m.PutShort(1); m.PutInt(401); m.PutString("通用一"); m.PutString(""); m.PutString("d");
        m.PutShort(0);
        m.PutInt(9106); m.PutString("天生洗炼书"); m.PutString("i6"); m.PutInt(1);
        m.PutInt(9107); m.PutString("通用洗炼书"); m.PutString("i7"); m.PutInt(1);
        m.PutFloat(0.5f); m.PutShort(1); m.PutByte(3); m.PutInt(100);      // normal inherit: 100 gold
        m.PutFloat(0.8f); m.PutShort(1); m.PutByte(4); m.PutInt(10);       // special: 10 silver
    }

    static Pet Find(short id)
    {
        // List.Find returns null when no pet has the id, and the release test relies on that.
        return PetManager.allPets.Find(p => p.iRealId == id);
    }

    /// <summary>Opens the pet window on a tab as the HUD does; with the data forgotten (as at a new
    /// login) it asks for all pets (4200), answered with 小白 in battle and 小黑.</summary>
    static PetGUI Open(int tab = 0, int blackLevel = 3, int blackCulture = 5, string blackInborn = "天生一")
    {
        // Forgetting the data makes the open ask the server again; without it the Expect(4200)
        // below would wait for nothing.
        PlayerManager.petManager.FreeData();
        // Cleared so Expect matches this open and not an earlier request.
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(PetGUI.Instance(tab));
        GameFixture.Server.Expect(4200);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITALLPET, m =>
        {
            PetListHeader(m);
            // Two pets follow the header: 小白 (id 1, in battle) and 小黑 (id 2, with the caller's
            // level, culture and inborn skill).
            m.PutShort(2);
            Pet(m, 1, "小白", battle: true);
            Pet(m, 2, "小黑", level: blackLevel, culture: blackCulture, inborn: blackInborn);
        });
        // Waiting for 小黑 on screen as well as the flag makes sure the window has drawn the list.
        Assert.True(GameFixture.Frames(60, () => PetManager.isHadGetInfo && GameFixture.Shows("小黑")));
        return (PetGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetGUI);
    }

    static void Close()
    {
        // Two waits: three frames for the windows to close, then up to 150 for the last tip to
        // time out, so a tip from this test cannot satisfy a later ShowsSoon.
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(3, () => false);
        GameFixture.Frames(150, () => !Control.guiManager.isShowTipsInfoGUI);    // the last tip gone
    }

    [Fact]
    public void OpeningThePetWindowListsEveryPetWithTheBattlePetChosen()
    {
        Open();
        try
        {
            Assert.Equal(2, PetManager.allPets.Count);
            // The current count comes from the two pets in the reply and the maximum from the
            // header's 5, and together they show as 2/5.
            Assert.Equal(2, PetManager.iCurrPetCount);
            Assert.Equal(5, PetManager.iMaxPetCount);
            Assert.Equal(new[] { 100, 200, 300 }, PetManager.petLevelNeedExp);
            Assert.Equal(3, PetManager.iMaxLevel);
            Assert.True(GameFixture.Shows("2/5"));
            Assert.True(GameFixture.Shows("小白"));
            Assert.True(GameFixture.Shows("休息"));     // 小白, in battle, is the one shown
            Assert.True(GameFixture.Shows("500"));
        }
        finally { Close(); }
    }

    [Fact]
    public void AFailedListClosesTheWindowWithItsTip()
    {
        PlayerManager.petManager.FreeData();
        Control.guiManager.OpenGUI(PetGUI.Instance(0));
        GameFixture.Server.Expect(4200);
        // A reply holding only -3. No pets are read, the window closes and the info flag stays
        // false, so the next open asks again.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITALLPET, m => m.PutShort(-3));
        Assert.True(GameFixture.ShowsSoon("等级不够"));
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_PetGUI));
        Assert.False(PetManager.isHadGetInfo);
        Close();
    }

    [Fact]
    public void RestingAndSendingOutKeepAtMostOnePetInBattle()
    {
        Open();
        try
        {
            // Resting 小白 sends its id 1 and state 0. The reply echoes both, and the button flips
            // to 出战.
            Assert.True(GameFixture.Click("休息"));
            Message req = GameFixture.Server.Expect(4210);
            Assert.Equal(1, req.GetShort());
            Assert.Equal(0, req.GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETINIT, m => { m.PutShort(0); m.PutShort(1); m.PutByte(0); });
            Assert.True(GameFixture.Frames(30, () => !Find(1).isBattle && GameFixture.Shows("出战")));

            Find(1).isBattle = true;    // as if 小白 were still out: sending 小黑 out rests it
            // ButtonBefore walks back from 小黑's label to the second button recorded before it.
            ClickAt(ButtonBefore(IndexOf("label", "小黑"), 2));    // the row's button (the lock's comes after it)
            Assert.True(GameFixture.Click("出战"));
            req = GameFixture.Server.Expect(4210);
            Assert.Equal(2, req.GetShort());
            Assert.Equal(1, req.GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETINIT, m => { m.PutShort(0); m.PutShort(2); m.PutByte(1); });
            Assert.True(GameFixture.Frames(30, () => Find(2).isBattle));
            // The client clears 小白's flag by itself when the reply puts 小黑 in battle, so at most
            // one pet is out.
            Assert.False(Find(1).isBattle);
        }
        finally { Close(); }
    }

    [Fact]
    public void RenamingSendsTheTypedNameAndAnIllegalOneKeepsTheOld()
    {
        Open();
        try
        {
            // The name field shows the current name, and clicking its centre focuses it.
            GUIRecord.Entry field = GUIRecord.Entries[IndexOf("field", "小白")];
            GUIRecord.Click(field.Rect.center.x, field.Rect.center.y);
            GameFixture.Frames(2, () => false);
            // Two backspaces remove the two characters of 小白 before the new name is typed.
            GUIRecord.Key("Backspace"); GUIRecord.Key("Backspace");
            GUIRecord.Type("大白");
            // Three frames let the typed text reach the field before the button reads it.
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Click("改名"));
            Message req = GameFixture.Server.Expect(4201);
            Assert.Equal(1, req.GetShort());
            Assert.Equal("大白", req.GetString());

            // A refusal (-3) shows its tip and leaves the stored name as it was.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETRENAME, m => m.PutShort(-3));
            Assert.True(GameFixture.ShowsSoon("名字非法"));
            Assert.Equal("小白", Find(1).strName);

            // Success echoes the id and the new name, which then replaces strName.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETRENAME, m => { m.PutShort(0); m.PutShort(1); m.PutString("大白"); });
            Assert.True(GameFixture.Frames(30, () => Find(1).strName == "大白"));
            Assert.True(GameFixture.ShowsSoon("改名成功!"));
        }
        finally { Close(); }
    }

    /// <summary>
    /// Counts buttons backwards from entry, including entry itself, and returns the index of the
    /// n-th one; with n = 2 and a label as entry, that is the second button drawn before the label.
    /// The test fails if there are fewer.
    /// </summary>
    static int ButtonBefore(int entry, int n)
    {
        for (int i = entry; i >= 0; i--)
            if (GUIRecord.Entries[i].Kind == "button" && --n == 0) return i;
        Assert.Fail("no button");
        // Never reached, because Assert.Fail throws; it only gives the method its int return.
        return -1;
    }

    /// <summary>Actions above 100 (culture, aptitude, skills, inherit) are refused outside the open
    /// scene, and the new role is still in its first instance: they run as if in the scene.</summary>
    static void InScene(System.Action a)
    {
        // The flag is saved and restored in finally, so a failing action cannot leave the player
        // marked as in the scene for later tests.
        bool was = PlayerManager.isInScene;
        PlayerManager.isInScene = true;
        try { a(); }
        finally { PlayerManager.isInScene = was; }
    }

    /// <summary>
    /// Clicks the centre of a recorded entry, then waits three frames for the click to take effect.
    /// </summary>
    static void ClickAt(int entry)
    {
        Rect r = GUIRecord.Entries[entry].Rect;
        GUIRecord.Click(r.center.x, r.center.y);
        GameFixture.Frames(3, () => false);
    }

    /// <summary>
    /// Returns the first entry, in drawing order, whose kind and exact text both match, and fails
    /// the test when none is shown.
    /// </summary>
    static int IndexOf(string kind, string text)
    {
        var es = GUIRecord.Entries;
        for (int i = 0; i < es.Count; i++)
            if (es[i].Kind == kind && es[i].Text == text) return i;
        Assert.Fail(kind + " " + text + " not shown");
        return -1;
    }

    [Fact]
    public void ReleasingAPetAsksFirstThenRemovesItAndRefundsLingLi()
    {
        // Saved so the refund can be checked and the value put back.
        int lingLi = PlayerManager.player.iLingLi;
        Open();
        try
        {
            // The confirmation comes first: 4211 must not be sent until 确定 is clicked, and then it
            // carries the shown pet's id 1.
            Assert.True(GameFixture.Click("放生"));
            Assert.True(GameFixture.ShowsSoon("确定"));
            Assert.False(GameFixture.Server.Sent(4211));
            Assert.True(GameFixture.Click("确定"));
            Assert.Equal(1, GameFixture.Server.Expect(4211).GetShort());

            // A refusal (-4) keeps both pets.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETRELEASE, m => m.PutShort(-4));
            Assert.True(GameFixture.ShowsSoon("锁定状态的宠物不能放生!"));
            Assert.Equal(2, PetManager.allPets.Count);

            // Success: pet 1 is removed and a refund of 30 灵力 is added. The count drops to 1 and
            // the header then reads 1/5.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETRELEASE, m => { m.PutShort(0); m.PutShort(1); m.PutInt(30); });
            Assert.True(GameFixture.Frames(30, () => PetManager.allPets.Count == 1));
            Assert.Null(Find(1));
            Assert.Equal(1, PetManager.iCurrPetCount);
            Assert.Equal(lingLi + 30, PlayerManager.player.iLingLi);
            Assert.True(GameFixture.ShowsSoon("1/5"));
            Assert.False(GameFixture.Shows("小白"));
        }
        finally
        {
            Close();
            PlayerManager.player.iLingLi = lingLi;
        }
    }

    [Fact]
    public void FeedingSpendsLingLiOnTheChosenPetsCulture()
    {
        int lingLi = PlayerManager.player.iLingLi;
        // Starting from 10, so the reply's total of 9 reads as the cost of one feeding.
        PlayerManager.player.iLingLi = 10;
        Open(PetGUI.TAB_CULTURE);
        try
        {
            // 小白 has 5 of the 50 culture it needs to grow.
            Assert.True(GameFixture.ShowsSoon("5/50"));
            InScene(() => ClickAt(IndexOf("button", "培养")));     // the culture button, not the tab of that name
            Message req = GameFixture.Server.Expect(4207);
            Assert.Equal(1, req.GetShort());
            Assert.Equal(1, req.GetInt());

            // A refusal (-3) leaves the culture at 5.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETFEED, m => m.PutShort(-3));
            Assert.True(GameFixture.ShowsSoon("灵力数量不足"));
            Assert.Equal(5, Find(1).iCulture);

            // Success carries the new totals: 9 灵力 for the player and 6 culture for pet 1, shown
            // as 6/50.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETFEED, m => { m.PutShort(0); m.PutShort(1); m.PutInt(9); m.PutInt(6); });
            Assert.True(GameFixture.Frames(30, () => Find(1).iCulture == 6));
            Assert.Equal(9, PlayerManager.player.iLingLi);
            Assert.True(GameFixture.ShowsSoon("6/50"));

            // in an instance the culture is refused before anything is sent
            GameFixture.Server.Clear();
            ClickAt(IndexOf("button", "培养"));
            Assert.True(GameFixture.ShowsSoon("在副本中无法进行该操作!"));
            Assert.False(GameFixture.Server.Sent(4207));
        }
        finally
        {
            Close();
            PlayerManager.player.iLingLi = lingLi;
        }
    }

    [Fact]
    public void GrowingUpNeedsFullCultureAndRaisesTheOrder()
    {
        int gold = PlayerManager.player.iGold;
        Props[] bag = PackageManager.packageProps;
        // Gold set to 500 so the reply's 400 shows the 100 gold from the pet record being spent.
        PlayerManager.player.iGold = 500;
        // A bag holding the growing item 9105, so the item check does not stop the request.
        GeneralTests.Package(1, m => GeneralTests.Item(m, 8001, "升阶石", bigType: 5, propsId: 9105));
        // 小黑 gets level 10 and culture 50, which meets the 50 culture and level 10 its record asks
        // for; 小白 stays at 5 culture.
        Open(PetGUI.TAB_CULTURE, blackLevel: 10, blackCulture: 50);
        try
        {
            // 小白 has 5 of 50 culture: only feeding is offered
            Assert.False(GameFixture.Shows("升阶"));
            ClickAt(ButtonBefore(IndexOf("label", "小黑"), 2));
            Assert.True(GameFixture.ShowsSoon("50/50"));
            InScene(() => Assert.True(GameFixture.Click("升阶")));
            // The growing request carries 小黑's id 2.
            Assert.Equal(2, GameFixture.Server.Expect(4208).GetShort());

            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETCONTINUE, m =>
            {
                // The reply holds the gold left (400) and pet id 2, then order 2 and culture 0 of
                // a new 80 needed, shown as 0/80. Then come the next growing item, 3 extra
                // proficiency and the new figure 1.2.
                m.PutShort(0); m.PutInt(400); m.PutShort(2);
                m.PutInt(2); m.PutInt(0); m.PutInt(80); m.PutInt(20); m.PutInt(200);
                m.PutInt(9105); m.PutString("升阶石"); m.PutString("i5");
                m.PutInt(3); m.PutFloat(1.2f);
            });
            Assert.True(GameFixture.Frames(30, () => Find(2).iOrder == 2));
            Assert.Equal(10, Find(2).iProficiency);    // 7 and the 3 extra
            Assert.Equal(1.2f, Find(2).fFigure);
            Assert.Equal(400, PlayerManager.player.iGold);
            Assert.True(GameFixture.ShowsSoon("宠物升阶后额外获得 3点潜能,体形也变大了!"));
            Assert.True(GameFixture.ShowsSoon("0/80"));
        }
        finally
        {
            Close();
            PlayerManager.player.iGold = gold;
            PackageManager.packageProps = bag;
        }
    }

    [Fact]
    public void ResettingAptitudeWithoutTheStoneOffersToBuyIt()
    {
        Props[] bag = PackageManager.packageProps;
        // A bag without the 洗炼石, so the item check fails before any request: the window offers to
        // buy one and 4209 is never sent.
        GeneralTests.Package(1);
        Open(PetGUI.TAB_APTITUDE);
        try
        {
            // Both the label and the buy prompt show that 1 stone is needed and 0 are owned.
            Assert.True(GameFixture.ShowsSoon("洗炼石(1/0)"));
            InScene(() => Assert.True(GameFixture.Click("洗练")));
            Assert.True(GameFixture.ShowsSoon("洗练所需<color=yellow>洗炼石X1</color>数量不足(当前拥有<color=red>X0</color>),是否前往购买?"));
            Assert.False(GameFixture.Server.Sent(4209));
            Assert.True(GameFixture.Click("取消"));

            // With the stone (props id 9103, the aptitude item in the list header) in the bag, the
            // click goes through.
            GeneralTests.Package(1, m => GeneralTests.Item(m, 8001, "洗炼石", bigType: 5, propsId: 9103));
            InScene(() => Assert.True(GameFixture.Click("洗练")));
            Assert.Equal(1, GameFixture.Server.Expect(4209).GetShort());
            // The reply holds pet id 1 and four new aptitudes, 1004 for physique up to 902 for
            // agility. The label then reads 1004/1004 because the cap written in the Pet record is
            // reached.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETRESETSP, m => { m.PutShort(0); m.PutShort(1); m.PutInt(1004); m.PutInt(900); m.PutInt(901); m.PutInt(902); });
            Assert.True(GameFixture.Frames(30, () => Find(1).iPhysiqueAptitude == 1004));
            Assert.Equal(902, Find(1).iAgilityAptitude);
            Assert.True(GameFixture.ShowsSoon("1004/1004(满)"));
        }
        finally
        {
            Close();
            PackageManager.packageProps = bag;
        }
    }

    [Fact]
    public void ResettingInbornSkillsReplacesThemAndTellsWhetherTheyChanged()
    {
        Props[] bag = PackageManager.packageProps;
        // The inborn book (9106) is in the bag, so the item check passes.
        GeneralTests.Package(1, m => GeneralTests.Item(m, 8001, "天生洗炼书", bigType: 5, propsId: 9106));
        Open(PetGUI.TAB_SKILL);
        try
        {
            Assert.True(GameFixture.ShowsSoon("天生一"));
            InScene(() => ClickAt(IndexOf("button", "洗炼")));      // the first: inborn skills
            Message req = GameFixture.Server.Expect(4218);
            Assert.Equal(1, req.GetShort());
            // The request carries pet id 1 and then a byte 1.
            Assert.Equal(1, req.GetByte());
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETSKILL, m =>
            {
                // The reply replaces the inborn list with two skills: 301 is kept and 302 is new.
                // Slot 1 is filled and the tip reports a change.
                m.PutShort(0); m.PutShort(1); m.PutByte(1);
                m.PutShort(2); m.PutInt(301); m.PutString("天生一"); m.PutString(""); m.PutString("d");
                m.PutInt(302); m.PutString("天生二"); m.PutString(""); m.PutString("d");
            });
            Assert.True(GameFixture.Frames(30, () => Find(1).inBornSkill[1] != null));
            Assert.Equal(302, Find(1).inBornSkill[1].iSkillId);
            Assert.True(GameFixture.ShowsSoon("洗炼成功!天生技能发生变化"));
            Assert.True(GameFixture.ShowsSoon("天生二"));
        }
        finally
        {
            Close();
            PackageManager.packageProps = bag;
        }
    }

    [Fact]
    public void TheSecondPetsRowShowsItsSkillsBesideTheList()
    {
        // 小黑's inborn skill is named 墨影, so that name on screen can only come from selecting 小黑.
        Open(PetGUI.TAB_SKILL, blackInborn: "墨影");
        try
        {
            Assert.True(GameFixture.Click("小黑"));
            Assert.True(GameFixture.ShowsSoon("墨影"));
            // its row (the button under its name) lies on no other control: the skill slots stand beside the list
            Rect name = GUIRecord.Entries.First(e => e.Kind == "label" && e.Text == "小黑").Rect;
            // The row's button is the one whose rect contains the centre of the name label.
            Rect row = GUIRecord.Entries.First(e => e.Kind == "button" && e.Rect.Contains(name.center)).Rect;
            // Overlapping must return only the row itself, so nothing else is drawn over it.
            Assert.Single(GameFixture.Overlapping(row));
        }
        finally { Close(); }
    }

    [Fact]
    public void TheSkillLibraryListsEachPetsAndEachKindsSkills()
    {
        Open(PetGUI.TAB_SKILL);
        try
        {
            InScene(() => Assert.True(GameFixture.Click("技能库")));
            // No reply is sent before the library's entries appear.
            Assert.True(GameFixture.ShowsSoon("墨点"));
            Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
            Assert.True(GameFixture.Click("墨点"));
            // Choosing a pet limits the list to that pet's skills.
            Assert.True(GameFixture.ShowsSoon("撕咬") && !GameFixture.Shows("寒冰"));
            Assert.True(GameFixture.Click("通用技能"));
            Assert.True(GameFixture.ShowsSoon("防御"));
            Assert.True(GameFixture.Click("防御"));
            Assert.True(GameFixture.ShowsSoon("铁壁") && !GameFixture.Shows("强攻"));
        }
        finally { Close(); }
    }

    [Fact]
    public void InheritingSendsBothPetsAndChargesTheChosenCost()
    {
        int gold = PlayerManager.player.iGold;
        PlayerManager.player.iGold = 500;
        // 小黑 at level 1 is offered as the receiving pet.
        Open(blackLevel: 1);
        try
        {
            InScene(() => Assert.True(GameFixture.Click("传承")));
            Assert.True(GameFixture.Frames(30, () => Control.guiManager.FindGUI(GUIDef.GUI_PetInheritGUI) != null && GameFixture.Shows("宠物传承")));
            Assert.True(GameFixture.Shows("小白") && GameFixture.Shows("100"));    // the chosen pet and its normal cost
            // the receiving side's arrow (drawn after the giving side's, which a caption click takes) lists 小黑; chosen, 传承 asks
            LoginFlow.ClickNth("sys1_xiadian_up", 1);
            Assert.True(GameFixture.ShowsSoon("小黑(1级)"));
            Assert.True(GameFixture.Click("小黑(1级)"));
            Assert.True(GameFixture.ShowsSoon("↑1"));
            InScene(() => Assert.True(GameFixture.Click("传承")));
            GameFixture.Frames(3, () => false);
            Assert.True(GameFixture.Click("确定"));
            // The request carries the giving pet 1, the receiving pet 2 and then a byte 0.
            Message req = GameFixture.Server.Expect(4219);
            Assert.Equal(1, req.GetShort());
            Assert.Equal(2, req.GetShort());
            Assert.Equal(0, req.GetByte());

            // A refusal (-5) takes no gold.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETINHERIT, m => m.PutShort(-5));
            Assert.True(GameFixture.ShowsSoon("被传承的宠物只能为1级"));
            Assert.Equal(500, PlayerManager.player.iGold);

            // Success echoes pet 1 and a byte 0. Gold drops by the normal cost of 100, from 500 to
            // 400.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETINHERIT, m => { m.PutShort(0); m.PutShort(1); m.PutByte(0); });
            Assert.True(GameFixture.Frames(30, () => PlayerManager.player.iGold == 400));
            Assert.True(GameFixture.ShowsSoon("传承成功"));
            Assert.True(GameFixture.ShowsSoon("0"));       // the window starts over with no pet chosen
            // 小白's culture line has gone, because the window was reset.
            Assert.False(GameFixture.Shows("10/100"));
        }
        finally
        {
            Close();
            PlayerManager.player.iGold = gold;
        }
    }

    [Fact]
    public void ASwipeOnThePetDungeonListBringsTheNextForwardAndItsQuickEntrySendsItsId()
    {
        GameFixture.Server.Clear();
        Control.guiManager.OpenGUI(PetFubenGUI.Instance());         // as 驯兽师's 宠物副本 does
        GameFixture.Server.Expect(MessageType.FB_PET_GETINFO);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETSELFINFO, m =>
        {
            // Result 0, an int 0 and two dungeons, each with a name, id, icon, a byte and text.
            // The first one, 3101, starts in front.
            m.PutShort(0); m.PutInt(0); m.PutShort(2);
            m.PutString("灵狐巢穴"); m.PutInt(3101); m.PutString("pfb1"); m.PutByte(1); m.PutString("击退偷袭的狐群。");
            m.PutString("猛虎山"); m.PutInt(3102); m.PutString("pfb2"); m.PutByte(1); m.PutString("猛虎出没。");
        });
        try
        {
            Assert.True(GameFixture.ShowsSoon("击退偷袭的狐群。"));
            GUIRecord.Press(550, 180);                              // on the list's touch area, to the left
            GameFixture.Frames(5, () => false);
            // Released 150 to the left after five frames, which is the swipe that brings 猛虎山
            // forward.
            GUIRecord.Release(400, 180);
            Assert.True(GameFixture.ShowsSoon("猛虎出没。"), GUIRecord.Print());
            Assert.True(GameFixture.Click("快速"));
            // Quick entry sends the id of the dungeon now in front, 3102.
            Assert.Equal(3102, GameFixture.Server.Expect(MessageID.FUBEN_REQ).GetInt());
            Assert.True(DungeonTests.SceneReady(1));               // the script answers with the guide instance
        }
        finally { Close(); }
    }

    /// <summary>The summon reply (12302) as HandleCallPet reads it: the player's pet 90001, 小白, brave,
    /// one unit beside the player; in an instance the skill visuals follow (none).</summary>
    static void SummonReply(Vector3 at)
    {
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CALL, m =>
        {
            m.PutShort(0);
            // The owner is the current player's id. 90001 is the pet unit's id, which later AI and
            // disband messages must carry.
            m.PutLong(PlayerManager.player.id); m.PutLong(90001); m.PutInt(1); m.PutString("pet_icon"); m.PutString("小白");
            m.PutByte(0); m.PutByte(2); m.PutString("chongwu"); m.PutInt(4); m.PutInt(10); m.PutInt(100);
            m.PutInt(300); m.PutInt(100); m.PutInt(300); m.PutInt(100); m.PutInt(5); m.PutInt(5); m.PutInt(40); m.PutInt(20);
            m.PutFloat(1.5f); m.PutFloat(4f); m.PutInt(1); m.PutInt(2); m.PutInt(3); m.PutInt(4); m.PutInt(0); m.PutInt(0); m.PutInt(0);
            // Only the x and z of at are written.
            m.PutFloat(at.x); m.PutFloat(at.z); m.PutByte(5); m.PutFloat(0.5f); m.PutFloat(1f); m.PutInt(0);
            m.PutShort(255); m.PutShort(255); m.PutShort(255);
            // Written only when the player is not marked as in the scene, which keeps the reply in
            // step with what the handler reads.
            if (!PlayerManager.isInScene) m.PutShort(0);
        });
    }

    [Fact]
    public void ASummonedPetStandsBesideThePlayerTakesItsAiAndGoesBack()
    {
        GameFixture.Server.Clear();
        // The player's current position; the pet is placed one unit off on x and z.
        Vector3 home = PlayerManager.playerPos.position;
        Assert.True(GameFixture.Click("召唤"));
        // The summon request carries the current scene's id.
        Assert.Equal(SceneManager.sceneID, GameFixture.Server.Expect(2302).GetLong());
        SummonReply(home + new Vector3(1, 0, 1));
        try
        {
            Assert.True(GameFixture.Frames(60, () => PetManager.currPetState != null));
            Assert.True(PetManager.isSummoned);
            Assert.Equal("小白", PetManager.currRealAttr.strName);
            Assert.Equal(90001, PetManager.currRealAttr.id);
            Assert.True(GameFixture.ShowsSoon("勇敢"));         // the HUD's AI button instead of 召唤
            Assert.False(GameFixture.Shows("召唤"));

            // in the open scene the pet follows its master once it is more than 3 away
            Vector3 far = home + new Vector3(10, 0, 0);
            InScene(() =>
            {
                // Ten units away, the pet has up to 300 frames to come within 3.1 of the player.
                // finally puts the player back home.
                PlayerManager.playerPos.position = far;
                try { Assert.True(GameFixture.Frames(300, () => Vector3.Distance(PetManager.currPetTrans.position, far) <= 3.1f)); }
                finally { PlayerManager.playerPos.position = home; }
            });
            // Two frames for the pet to settle after the player returns.
            GameFixture.Frames(2, () => false);

            // the AI list of an instance: the current one (勇敢) opens it, 胆小 is sent
            Assert.True(GameFixture.Click("勇敢"));
            Assert.True(GameFixture.ShowsSoon("胆小"));
            Assert.True(GameFixture.Click("胆小"));
            Message req = GameFixture.Server.Expect(2293);
            Assert.Equal(90001, req.GetLong());
            // The AI change request holds the unit id and then the AI type as a byte.
            Assert.Equal((int)EPetAiType.Timid, req.GetByte());
            // The reply echoes the unit id and the type, and that sets aiType.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CHANGEAI, m => { m.PutShort(0); m.PutLong(90001); m.PutByte((byte)EPetAiType.Timid); });
            Assert.True(GameFixture.Frames(30, () => PetManager.currRealAttr.aiType == EPetAiType.Timid));
            Assert.True(GameFixture.ShowsSoon("胆小"));
        }
        finally
        {
            // the pet's icon sends it back
            GameFixture.Server.Clear();
            // The pet's icon is found by its texture, since it has no text.
            GameFixture.Click("sys1_zjm_chongwu_touxiang");
            // The send-back request carries the scene id as well.
            Assert.Equal(SceneManager.sceneID, GameFixture.Server.Expect(2303).GetLong());
            // The disband reply for 90001 clears both the pet state and the summoned flag.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_DISBAND, m => { m.PutShort(0); m.PutLong(90001); });
            Assert.True(GameFixture.Frames(60, () => PetManager.currPetState == null && !PetManager.isSummoned));
            Assert.True(GameFixture.ShowsSoon("召唤"));
        }
    }

    [Fact]
    public void CatchingAWildPetWithoutTheItemPaysSilverAndAddsThePet()
    {
        int silver = PlayerManager.player.iYinPiao;
        Props[] bag = PackageManager.packageProps;
        // Ten silver and an empty bag, so the catch item (2 silver in the list header) must be
        // paid for.
        PlayerManager.player.iYinPiao = 10;
        GeneralTests.Package(1);
        // Opening and closing the window loads the pet list and its header, so the catch price is
        // known.
        Open();
        Close();
        GameFixture.Server.Clear();
        // a level-1 wild pet appears at the player (11035)
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETINFO, m =>
        {
            // Wild pet 70001 at level 1, named 野兔; its label on screen reads 1级 野兔宝宝.
            m.PutShort(0); m.PutLong(70001); m.PutString("野兔"); m.PutString("chongwu"); m.PutByte(0); m.PutByte(1); m.PutFloat(1f);
            m.PutFloat(255); m.PutFloat(255); m.PutFloat(255);
        });
        try
        {
            Assert.True(GameFixture.Frames(60, () => Control.actorManager.petForCatch.ContainsKey(70001) && GameFixture.Shows("1级 野兔宝宝")));
            // the hand over a pet within reach
            GUIRecord.Entry hand = null;
            // The hand is found by its texture, because it has no text.
            Assert.True(GameFixture.Frames(60, () => (hand = GUIRecord.Entries.FirstOrDefault(e => e.Kind == "button" && e.TextureName != null && e.TextureName.Contains("sys1_caiji"))) != null));
            GUIRecord.Click(hand.Rect.center.x, hand.Rect.center.y);
            Assert.True(GameFixture.ShowsSoon("迷魂散 不足,是否花费2银元宝进行捕捉!\n\n<color=red>银元宝不足的部分，将用金元宝代替</color>"));
            Assert.True(GameFixture.Click("确定"));
            // five seconds of casting, then the request with the pay flag
            Message req = GameFixture.Server.Expect(1036, 200);
            Assert.Equal(70001, req.GetLong());
            Assert.Equal((int)Constant.ECaptureNeedType.NeedEpay, req.GetByte());

            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_PETCATCH, m => { m.PutShort(0); m.PutLong(70001); });
            // Success removes 70001 from the catchable pets.
            Assert.True(GameFixture.Frames(30, () => !Control.actorManager.petForCatch.ContainsKey(70001)));
            Assert.True(GameFixture.ShowsSoon("捕捉成功"));

            // the caught pet comes as a list reply of flag 3, which takes the silver
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITALLPET, m => { PetListHeader(m, 3); m.PutShort(1); Pet(m, 3, "野兔"); });
            Assert.True(GameFixture.Frames(30, () => PetManager.allPets.Count == 3));
            Assert.Equal(3, PetManager.iCurrPetCount);
            Assert.Equal(8, PlayerManager.player.iYinPiao);
            Assert.True(GameFixture.ShowsSoon("获得宠物 野兔"));
        }
        finally
        {
            // Cleans up 70001 even when the test fails.
            Control.actorManager.SetPetDestroySyncState(70001);
            PlayerManager.player.iYinPiao = silver;
            PackageManager.packageProps = bag;
            Close();
        }
    }

    [Fact]
    public void AnotherPlayersPetOnThePetBoardOpensInTheViewerWithItsAttributes()
    {
        RankManager.Clear();
        Control.guiManager.OpenGUI(new RankBoardGUI(0));
        GameFixture.Server.Expect(2600);
        RankTests.SendBoards((4, "宠物榜"));
        GameFixture.Server.Expect(2601);
        // the board's row carries the pet's id (3) after 孙权's id, name and the pet's power
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_GETRANKLIST, m => { m.PutShort(0); m.PutByte(4); m.PutShort(1); m.PutInt(5101); m.PutString("孙权"); m.PutInt(3600); m.PutInt(3); });
        try
        {
            Assert.True(GameFixture.ShowsSoon("3600"));
            Assert.True(GameFixture.Click("3600"));
            Message req = GameFixture.Server.Expect(4214);
            Assert.Equal(5101, req.GetInt());
            Assert.Equal(3, req.GetShort());
            // The viewer reply: owner 5101, pet 3, 踏雪 at level 18, then 20 ints counting up from
            // 100. The 13th int (112) is the hp and the 9th (108) is the physique aptitude checked
            // below.
            GameFixture.Server.Send(14214, m =>
            {
                m.PutShort(0); m.PutInt(5101); m.PutShort(3); m.PutString("踏雪"); m.PutString("pet_icon"); m.PutString("chongwu");
                m.PutFloat(1f); m.PutShort(18); m.PutByte(4); m.PutInt(3600); m.PutByte(0);
                for (int i = 0; i < 20; i++) m.PutInt(100 + i);     // base hp .. crit, aptitudes, hp .. crit
                m.PutFloat(255f); m.PutFloat(255f); m.PutFloat(255f); m.PutInt(2);
                m.PutShort(1); m.PutInt(301); m.PutString("踏雪无痕"); m.PutString("-1"); m.PutString("闪避提高10%");
                m.PutShort(0); m.PutShort(0);
            });
            Assert.True(GameFixture.Frames(60, () => Control.guiManager.FindGUI(GUIDef.GUI_PetViwerGUI) != null && GameFixture.Shows("踏雪")));
            Assert.True(GameFixture.Shows("18") && GameFixture.Shows("112") && GameFixture.Shows("108"));   // level, hp, physique aptitude
        }
        finally
        {
            RankManager.Clear();
            Close();
        }
    }
}
