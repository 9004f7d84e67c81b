/*
 * UI tests that drive the role screens against a fake game server: returning from the world to the
 * role list, listing, creating, selecting and deleting roles, and the refusal tips. A test either
 * leaves the server's reply script in place or sets it to null and answers each expected request
 * itself. Every test belongs to the shared "game" collection, so xUnit runs them one after another
 * on the same client and server. Tests that change where the client stands (role list, creation,
 * server choice) end by logging in again or entering the game, so the next test starts in the
 * world.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class RoleTests
{
    /// <summary>From the world to the role list through the settings' 返回角色, the server agreeing.</summary>
    static void ReturnToRoles()
    {
        // The server's record is cleared only after settings open, so the Expect below can only
        // match the exit request that the 返回角色 click sends.
        LoginFlow.OpenSettings();
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("返回角色"));
        GameFixture.Server.Expect(MessageType.C_2_S_ROLE_EXIT_GAME);
        // A reply holding only result 0 is the agreeing answer; the refusing answer (-1) is tested
        // in LeavingTheWorldRefusedShowsATipAndStaysInTheWorld.
        GameFixture.Server.Send(MessageType.S_2_C_ROLE_EXIT_GAME, Result(0));
        Assert.True(GameFixture.Frames(600, () => Control.guiManager.FindGUI(GUIDef.GUI_SelectRoleGUI) != null));
        // A condition that is never true is used here, and throughout this class, just to let a
        // fixed number of frames pass so the list can draw.
        GameFixture.Frames(3, () => false);
    }

    /// <summary>Whether the last screen shows the control with that caption, not greyed out (the
    /// role windows disable themselves while a model loads).</summary>
    static bool Enabled(string caption)
    {
        // A control without a Note counts as enabled, so the check fails only when its caption
        // matches and its note says "disabled".
        return GUIRecord.Entries.Any(e => e.Text == caption && (e.Note == null || !e.Note.Contains("disabled")));
    }

    /// <summary>
    /// Every reply starts with a short result code: 0 for success and a negative value for the
    /// refusals these tests trigger.
    /// </summary>
    static Message Result(short result)
    {
        Message m = new Message();
        m.PutShort(result);
        return m;
    }

    /// <summary>The role list reply: the three generals one may create, then the roles given
    /// (id, nickname, level, general id, general name).</summary>
    static Message RoleList(int lastRole, params object[][] roles)
    {
        Message m = Result(0);
        // The role id written here is the lastRole argument; the role list test passes 1001, the
        // id of its first role.
        m.PutInt(lastRole);
        m.PutByte(3);
        // The short is the general count, and it has to equal the three entries in the loop below
        // or the client would read past them or stop short.
        m.PutShort(3);
        foreach (object[] g in new[] { new object[] { 101, 3, "猛将", "mengjiang", "力大无穷，冲锋陷阵。" },
            new object[] { 102, 4, "谋士", "moushi", "运筹帷幄，决胜千里。" }, new object[] { 103, 5, "舞姬", "wuji", "身姿曼妙，以舞为刃。" } })
        {
            // Per general: id, the second field as a byte, name, head texture ("head_" plus
            // model), model, description, then a float of 1. The test's random-name requests carry
            // 4 for the 谋士 entry and 3 for the 猛将 entry, the same values as that byte.
            m.PutInt((int)g[0]); m.PutByte((byte)(int)g[1]); m.PutString((string)g[2]); m.PutString("head_" + g[3]); m.PutString((string)g[3]);
            m.PutString((string)g[4]); m.PutFloat(1);
        }
        m.PutShort((short)roles.Length);
        foreach (object[] r in roles)
        {
            // Only general 101 gets the mengjiang model and any other id gets moushi; for example,
            // role 1002 with general 101 is written with "head_mengjiang" and "mengjiang".
            string model = (int)r[3] == 101 ? "mengjiang" : "moushi";
            m.PutInt((int)r[0]); m.PutString((string)r[1]); m.PutShort((short)(int)r[2]); m.PutInt((int)r[3]); m.PutString((string)r[4]);
            m.PutShort(1); m.PutString("head_" + model); m.PutString(model); m.PutFloat(1);
            m.PutByte(0); m.PutShort(0); m.PutShort(0);     // golden general, strengthen level, fashion
            m.PutInt((int)r[3]); m.PutShort(0);             // weapon
        }
        return m;
    }

    /// <summary>With the script off: logs in, enters the test server and answers the time sync,
    /// the server selection and then the role list with the reply given.</summary>
    static void EnterWithRoleList(Message roleList)
    {
        // The HTTP login server only has to live through the login call, and the using block
        // disposes it before the in-game steps start.
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            LoginFlow.LogIn(http, HttpLoginServer.LoginJson(0, -1, "公告", LoginFlow.TestServer()));
        }
        LoginFlow.CloseAnnouncement();
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("进入游戏"));
        GameFixture.Server.Expect(MessageHandler.C2S_TIME_SYN);
        Message time = Result(0);
        time.PutLong(1700000000000);
        GameFixture.Server.Send(MessageHandler.S2C_TIME_SYN, time);
        GameFixture.Server.Expect(MessageHandler.C2S_SELECT_SERVER);
        Message select = Result(0);
        select.PutString("selectrole");
        // The selection reply carries seven floats, and only the fifth (index 4) is 180.
        for (int i = 0; i < 7; i++) select.PutFloat(i == 4 ? 180 : 0);
        GameFixture.Server.Send(MessageHandler.S2C_SELECT_SERVER, select);
        GameFixture.Server.Expect(MessageType.C_2_S_ROLE_LIST);
        // The role-list reply is sent as given, so a caller can pass a bare refusal such as
        // Result(-1) in place of a list.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_INITROLELIST, roleList);
    }

    static void DeleteSelectedRole(string confirm)
    {
        Assert.True(GameFixture.Click("删除"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("删除角色确认")));
        Assert.True(GameFixture.Click("请输入大写的YES"));
        // The caption is 9 characters, so 9 backspaces clear it before the confirmation word is
        // typed.
        for (int i = 0; i < "请输入大写的YES".Length; i++) GUIRecord.Key("Backspace");
        GUIRecord.Type(confirm);
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("确定"));
        GameFixture.Frames(2, () => false);
    }

    [Fact]
    public void DeletingTheRoleAndCreatingAnotherEntersTheGameWithIt()
    {
        ReturnToRoles();
        Assert.True(GameFixture.Shows("无名侠客"));
        Assert.True(GameFixture.Shows("LV1"));

        DeleteSelectedRole("YES");
        // The delete request carries the selected role's id, 1001.
        Assert.Equal(1001, GameFixture.Server.Expect(MessageType.C_2_S_DELETE_ROLE).GetInt());
        Message deleted = Result(0);
        deleted.PutInt(1001);
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_DELETEROLE, deleted);
        // The client empties AlreadyCreateRoleList only after it handles the server's delete
        // reply.
        Assert.True(GameFixture.Frames(30, () => PlayerManager.AlreadyCreateRoleList.Count == 0));
        GameFixture.Frames(2, () => false);
        Assert.False(GameFixture.Shows("LV1"));

        // An empty row opens role creation on the 谋士, with a random name for that general type.
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("UI3/sys1_jsxe_up"));
        // The random-name request carries a byte for the general type: 4 here for the 谋士, and 3
        // below after switching to the 猛将.
        Assert.Equal(4, GameFixture.Server.Expect(MessageType.C_2_S_RANDOM_NICKNAME).GetByte());
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("无名侠客") && GameFixture.Shows("运筹帷幄，决胜千里。")));

        Assert.True(GameFixture.Click("UI3/sys1_zhiye_mengjiang"));
        // Switching general loads a new model, and 创建 stays disabled until loading ends, so each
        // click waits for it before going on.
        Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("力大无穷，冲锋陷阵。") && Enabled("创建")));
        Assert.True(GameFixture.Click("UI3/sys1_suiji_up"));
        Assert.Equal(3, GameFixture.Server.Expect(MessageType.C_2_S_RANDOM_NICKNAME).GetByte());
        Assert.True(GameFixture.Click("UI3/sys1_zhiye_moushi"));
        Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("运筹帷幄，决胜千里。") && Enabled("创建")));

        Assert.True(GameFixture.Click("无名侠客"));
        // Four backspaces erase the four characters of the random name 无名侠客.
        for (int i = 0; i < 4; i++) GUIRecord.Key("Backspace");
        GUIRecord.Type("赵云");
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("创建"));
        Message create = GameFixture.Server.Expect(MessageType.C_2_S_CREATE_ROLE);
        Assert.Equal("赵云", create.GetString());
        // The create request holds the typed name, then the id of the general shown when 创建 is
        // pressed, here 102 after switching back to the 谋士.
        Assert.Equal(102, create.GetInt());
        // Creating is followed by a select request without another click, and the test expects it
        // to carry 1001 again.
        Assert.Equal(1001, GameFixture.Server.Expect(MessageType.C_2_S_SELECT_ROLE).GetInt());
        Assert.True(GameFixture.Frames(900, () => Control.gameStatus == Control.STATUS_GAMELOOP));
        GameFixture.Frames(30, () => false);

        Assert.Equal(1001, Assert.Single(PlayerManager.AlreadyCreateRoleList).iRoleID);
        Assert.Equal(1001, PlayerManager.player.id);
        Assert.True(GameFixture.Shows("新手引导"));
    }

    [Fact]
    public void TheRoleListShowsEveryRoleAndStartSelectsTheChosenOne()
    {
        GameServer.ReplyScript script = GameFixture.Server.Script;
        // With the script off, every request below has to be answered by the test itself, and the
        // finally block restores the script even if an assertion fails.
        GameFixture.Server.Script = null;
        try
        {
            EnterWithRoleList(RoleList(1001, new object[] { 1001, "无名侠客", 1, 102, "谋士" }, new object[] { 1002, "赵云", 12, 101, "猛将" }));
            Assert.True(GameFixture.Frames(600, () => GameFixture.Shows("赵云") && Enabled("开始")));
            Assert.True(GameFixture.Shows("无名侠客"));
            Assert.True(GameFixture.Shows("LV12"));
            Assert.Equal(2, PlayerManager.AlreadyCreateRoleList.Count);

            // The empty third row opens role creation, whose back button returns to the list.
            GUIRecord.Entry slot = GUIRecord.Entries.Last(e => e.Kind == "button" && e.TextureName == "UI3/sys1_jsxe_up");
            // The last empty-slot button is clicked at its centre because the caption lookup Click
            // uses cannot find a row that has no text.
            GUIRecord.Click(slot.Rect.x + slot.Rect.width / 2, slot.Rect.y + slot.Rect.height / 2);
            Assert.True(GameFixture.Frames(60, () => Enabled("创建")));
            // On the way in, role creation asks for a random name, and the test's answer 关羽 must
            // show before it goes back.
            GameFixture.Server.Expect(MessageType.C_2_S_RANDOM_NICKNAME);
            Message name = Result(0);
            name.PutString("关羽");
            GameFixture.Server.Send(MessageType.S_2_C_RANDOM_NICKNAME, name);
            Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("关羽")));
            Assert.True(GameFixture.Click("UI3/sys1_fanhui_up"));
            Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("赵云") && Enabled("开始")));
            Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_CreateRoleGUI));

            // The second row (the first not selected), picked by its name on its box: its model shows,
            // then 开始 selects that role.
            Assert.Empty(GameFixture.Unreachable(new Rect(0, 0, 800, 480)));
            // The row is stored before the click so its rectangle can be matched with the
            // sys1_jsxe_down highlight that marks the selected row.
            GUIRecord.Entry row = GUIRecord.Entries.First(e => e.Text == "赵云");
            Assert.True(GameFixture.Click("赵云"));
            Assert.True(GameFixture.Frames(60, () => Enabled("开始") &&
                GUIRecord.Entries.Any(e => e.TextureName == "UI3/sys1_jsxe_down" && e.Rect.Contains(row.Rect.center))));
            Assert.Equal("猛将", PlayerManager.curShowRoleGameObj.name.Replace("(Clone)", ""));
            // The script is restored before 开始, so the script and not the test answers the select
            // request.
            GameFixture.Server.Script = script;
            GameFixture.Server.Clear();
            Assert.True(GameFixture.Click("开始"));
            // read before the script's reply (role 1001) is handled
            Assert.Equal(1002, NetManager.roleid);
            Assert.Equal(101, PlayerManager.player.iGeneralID);
            Assert.Equal(1002, GameFixture.Server.Expect(MessageType.C_2_S_SELECT_ROLE).GetInt());

            // A role that was played before goes back to its scene, which it asks the server for
            // (the answer refuses it, so no field scene is entered here).
            Assert.Equal(1, GameFixture.Server.Expect(MessageID.REQSCENEDATAREQ).GetInt());
            GameFixture.Server.Send(MessageID.REQSCENEDATAREP, Result(-1));
            // Zero pending requests shows the client has handled the refusal and is not left
            // waiting.
            Assert.True(GameFixture.Frames(30, () => MessageHandler.isHaveReq() == 0));
        }
        finally
        {
            GameFixture.Server.Script = script;
        }
        // The client is now off the normal path, so the test logs in again to leave the world
        // state later tests expect.
        LoginFlow.Relogin();
    }

    [Fact]
    public void CreationRefusesABadNameAndShowsTheServersRefusals()
    {
        GameServer.ReplyScript script = GameFixture.Server.Script;
        GameFixture.Server.Script = null;
        try
        {
            EnterWithRoleList(RoleList(0));
            // An empty role list sends the client straight to creation, which asks for a random 谋士
            // name at once.
            Assert.Equal(4, GameFixture.Server.Expect(MessageType.C_2_S_RANDOM_NICKNAME).GetByte());
            Message noName = Result(-1);
            GameFixture.Server.Send(MessageType.S_2_C_RANDOM_NICKNAME, noName);
            Assert.True(GameFixture.Frames(600, () => GameFixture.Shows("随机获取昵称，操作失败！") && Enabled("创建")));

            GUIRecord.Entry field = GUIRecord.Entries.Single(e => e.Kind == "field");
            // After the refused random name, the name field stays empty.
            Assert.Equal(string.Empty, field.Text);
            GUIRecord.Click(field.Rect.x + field.Rect.width / 2, field.Rect.y + field.Rect.height / 2);
            // A space in the name makes the client refuse it itself: the tip shows and no create
            // request goes out.
            GUIRecord.Type("赵 云");
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("创建"));
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("昵称长度不符或存在非法字符!")));
            GameFixture.Frames(10, () => false);
            Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_CREATE_ROLE));

            // Three backspaces remove the three characters of "赵 云", space included.
            for (int i = 0; i < 3; i++) GUIRecord.Key("Backspace");
            GUIRecord.Type("赵云");
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("创建"));
            Assert.Equal("赵云", GameFixture.Server.Expect(MessageType.C_2_S_CREATE_ROLE).GetString());
            // Result -4 is the duplicate-name refusal; the client stays in creation and sends no
            // select request.
            GameFixture.Server.Send(MessageStruct.ID_MESSAGE_CREATEROLE, Result(-4));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("昵称已存在，请重新命名！")));
            Assert.NotNull(Control.guiManager.FindGUI(GUIDef.GUI_CreateRoleGUI));
            Assert.Null(PlayerManager.AlreadyCreateRoleList);
            Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_SELECT_ROLE));
        }
        finally
        {
            GameFixture.Server.Script = script;
        }
        // With the script back, clicking 创建 again lets the scripted server finish creation and
        // enter the game.
        Assert.True(GameFixture.Click("创建"));
        Assert.True(GameFixture.Frames(900, () => Control.gameStatus == Control.STATUS_GAMELOOP));
        Assert.True(GameFixture.Frames(60, () => GameFixture.Shows("新手引导")));
    }

    [Fact]
    public void DeletingNeedsAnUpperCaseYesAndARefusalKeepsTheRole()
    {
        ReturnToRoles();
        GameFixture.Server.Clear();
        // A lower-case "yes" is not accepted, so no delete request is sent.
        DeleteSelectedRole("yes");
        GameFixture.Frames(10, () => false);
        Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_DELETE_ROLE));

        DeleteSelectedRole("YES");
        Assert.Equal(1001, GameFixture.Server.Expect(MessageType.C_2_S_DELETE_ROLE).GetInt());
        // Result -3 makes the client show its tip and keep the role in the list and on screen.
        GameFixture.Server.Send(MessageStruct.ID_MESSAGE_DELETEROLE, Result(-3));
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("删除角色，角色不存在！")));
        Assert.True(GameFixture.Shows("无名侠客"));
        Assert.Equal(1001, Assert.Single(PlayerManager.AlreadyCreateRoleList).iRoleID);
        LoginFlow.Relogin();
    }

    [Fact]
    public void LeavingTheWorldRefusedShowsATipAndStaysInTheWorld()
    {
        // The scene name is kept so the test can check that a refused exit leaves the client in
        // the same scene.
        string scene = Control.sceneManager.GetName();
        LoginFlow.OpenSettings();
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("返回角色"));
        GameFixture.Server.Expect(MessageType.C_2_S_ROLE_EXIT_GAME);
        GameFixture.Server.Send(MessageType.S_2_C_ROLE_EXIT_GAME, Result(-1));
        Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("角色退出失败，请稍后再试！")));
        GameFixture.Frames(30, () => false);
        Assert.Equal(Control.STATUS_GAMELOOP, Control.gameStatus);
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_SelectRoleGUI));
        Assert.Equal(scene, Control.sceneManager.GetName());
        Assert.Equal(0, MessageHandler.isHaveReq());

        // The tip's layout fills the screen, which hides the HUD until a window closes.
        Assert.True(GameFixture.Frames(200, () => Control.guiManager.tipsInfoGUI == null));
        // Opening and closing the settings window is the window close that brings the HUD and its
        // 新手引导 control back.
        LoginFlow.OpenSettings();
        Assert.True(GameFixture.Click("UI3/sys1_guanbi_up"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("新手引导")));
    }

    [Fact]
    public void ARoleListRefusalGoesBackToTheServerChoice()
    {
        GameServer.ReplyScript script = GameFixture.Server.Script;
        GameFixture.Server.Script = null;
        try
        {
            // A bare Result(-1) as the role-list reply makes the client show its tip and go back
            // to server choice without opening creation.
            EnterWithRoleList(Result(-1));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("获取角色列表，失败！")));
            Assert.True(GameFixture.Frames(30, () => Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI) != null));
            Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_CreateRoleGUI));
        }
        finally
        {
            GameFixture.Server.Script = script;
        }
        GameFixture.Frames(3, () => false);
        // After server choice, the test enters and creates a role again so later tests start in
        // the world.
        LoginFlow.EnterAndCreate();
    }
}
