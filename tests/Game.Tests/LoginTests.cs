/*
 * Tools and tests for the way from the login window to the world. HttpLoginServer takes each JSON
 * post the game makes and lets a test answer it, and LoginFlow strings the user's clicks into
 * steps. LoginTests and ServerTests check what is posted or sent and what is shown. Any test that
 * leaves the world logs in again, through Relogin or EnterAndCreate, so the next test finds a role
 * in the world.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The login server's http end for one test: config's login_server_http points at it until Dispose.
/// The game posts its JSON from a thread of its own (SocketManager.HttpRequest); the reply is handled
/// there too (MessageHandler.RunHttpMessage).
/// </summary>
public sealed class HttpLoginServer : IDisposable
{
    /// <summary>
    /// The listener serves this test's one loopback prefix until Dispose closes it.
    /// </summary>
    readonly HttpListener listener = new HttpListener();
    /// <summary>
    /// The address is captured when the field is initialised, before the constructor points the
    /// config here, so Dispose can put the earlier address back.
    /// </summary>
    readonly string saved = NetworkConfig.LOGIN_SERVER_HTTP;
    /// <summary>
    /// next is the pending accept of the game's next post, and it completes once a post arrives.
    /// current is the post taken last, the one Reply answers.
    /// </summary>
    Task<HttpListenerContext> next;
    HttpListenerContext current;

    public HttpLoginServer()
    {
        // Binding to port 0 lets the system pick a free port. The probe is stopped, so the
        // HttpListener can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(url);
        listener.Start();
        NetworkConfig.LOGIN_SERVER_HTTP = url;
        // Accepting starts right away, so Requested can tell whether the game posted before Expect
        // was called.
        next = listener.GetContextAsync();
    }

    /// <summary>Whether the game posted a request that was not taken yet.</summary>
    public bool Requested { get { return next.IsCompleted; } }

    /// <summary>Runs frames until the game posted a request; returns its JSON.</summary>
    public JsonElement Expect()
    {
        // Up to 300 frames are run for the game's thread to post.
        Assert.True(GameFixture.Frames(300, () => next.IsCompleted), "the game posted nothing to the login server");
        current = next.Result;
        // A new accept is started before the body is read, so a second post is awaited and not
        // missed.
        next = listener.GetContextAsync();
        using (StreamReader r = new StreamReader(current.Request.InputStream, Encoding.UTF8))
            return JsonDocument.Parse(r.ReadToEnd()).RootElement;
    }

    /// <summary>Answers the request taken last.</summary>
    public void Reply(string json)
    {
        // Reply needs an earlier Expect, since current is only set there and holds the post to
        // answer.
        byte[] body = Encoding.UTF8.GetBytes(json);
        current.Response.OutputStream.Write(body, 0, body.Length);
        // Closing the response ends the exchange, and only then does the game's waiting request
        // get its body.
        current.Response.Close();
    }

    public void Dispose()
    {
        // The config is restored before the listener closes, so later posts go back to the earlier
        // address.
        NetworkConfig.LOGIN_SERVER_HTTP = saved;
        listener.Close();
    }

    /// <summary>A login answer as RunHttpMessage reads it; servers are Server(...) texts.</summary>
    public static string LoginJson(int result, int lastServer, string notice, params string[] servers)
    {
        // user_id 10001 and session 20001 are fixed, and a test checks NetManager.userid against
        // 10001. dongjie_shijian starts at 0 for tests to replace. The notice and server texts are
        // pasted in as they are, so they must not hold quotes or backslashes.
        return "{\"method\":\"login\",\"result\":" + result + ",\"user_id\":10001,\"session\":20001,\"last_server\":" + lastServer +
            ",\"servers\":[" + string.Join(",", servers) + "],\"gong_gao\":\"" + notice +
            "\",\"binding_phone\":\"\",\"binding_email\":\"\",\"dongjie_shijian\":0}";
    }

    /// <summary>One server of the login answer: id, name, ip, port, status, type.</summary>
    public static string Server(int id, string name, string ip, int port, int status, int type)
    {
        // The fields are written as a JSON array in the order id, name, ip, port, status, type.
        // Names and ips are quoted, the numbers are not.
        return "[" + id + ",\"" + name + "\",\"" + ip + "\"," + port + "," + status + "," + type + "]";
    }

    /// <summary>The answer of a request that carries only a result (register, modify_password).</summary>
    public static string ResultJson(string method, int result)
    {
        return "{\"method\":\"" + method + "\",\"result\":" + result + "}";
    }

    public static string[] Params(JsonElement request)
    {
        // Every entry of "params" is read as a string, so the tests compare numbers such as "0" as
        // text.
        return request.GetProperty("params").EnumerateArray().Select(e => e.GetString()).ToArray();
    }
}

/// <summary>
/// The ways in and out of the world these tests take, each as a user does it: the system settings'
/// 返回登录, the login window, the server choice, role creation.
/// </summary>
public static class LoginFlow
{
    public const string Account = "tester";
    public const string Password = "123456";

    /// <summary>The one server the game server stand-in is, as the login answer lists it.</summary>
    public static string TestServer(int id = 1, string name = "一区")
    {
        // Server Port is the game server the tests talk to, listed with status 0 and type 0.
        return HttpLoginServer.Server(id, name, "127.0.0.1", GameFixture.Server.Port, 0, 0);
    }

    /// <summary>Opens the system settings as the HUD's settings button does.</summary>
    public static void OpenSettings()
    {
        // Up to 700 frames are allowed for any pending reply to come in, so that closing all
        // windows does not drop a window still waiting.
        Assert.True(GameFixture.Frames(700, () => MessageHandler.isHaveReq() != 1), "the game still waits for a reply");
        Control.guiManager.CloseAllGUI();
        Control.guiManager.OpenGUI(new SystemSetupGUI());
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("返回登录")));
    }

    /// <summary>From anywhere to an empty login window through the settings' 返回登录 (the saved
    /// account and password are forgotten first, so that the fields start empty).</summary>
    public static void ToLoginWindow()
    {
        // The saved account and password are cleared before the window opens, since the window
        // fills its fields from them.
        Config.SaveUsername(string.Empty);
        PlayerPrefs.SetString("password", string.Empty);
        OpenSettings();
        Assert.True(GameFixture.Click("返回登录"));
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("点击输入账号.")));
        // The settings' 返回登录 must have put the game back in its login status.
        Assert.Equal(Control.STATUS_LOGIN, Control.gameStatus);
    }

    /// <summary>Types the account and the password into the login window's fields.</summary>
    public static void TypeAccount(string account, string password)
    {
        // Clicking the placeholder text focuses that field, and Type then fills it. Two frames let
        // the text land before the next field is clicked.
        Assert.True(GameFixture.Click("点击输入账号."));
        GUIRecord.Type(account);
        GameFixture.Frames(2, () => false);
        Assert.True(GameFixture.Click("点击输入密码."));
        GUIRecord.Type(password);
        GameFixture.Frames(2, () => false);
    }

    /// <summary>Logs in from the login window, the login server answering; returns the request.</summary>
    public static JsonElement LogIn(HttpLoginServer http, string reply)
    {
        TypeAccount(Account, Password);
        Assert.True(GameFixture.Click("登录"));
        // The post is taken and answered before the wait, since the server choice only opens on
        // the answer.
        JsonElement request = http.Expect();
        http.Reply(reply);
        Assert.True(GameFixture.Frames(100, () => Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI) != null));
        // Three frames let the choice and its announcement finish laying out before the caller
        // clicks.
        GameFixture.Frames(3, () => false);
        return request;
    }

    /// <summary>Closes the announcement that opens over the server choice.</summary>
    public static void CloseAnnouncement()
    {
        Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(GUIDef.GUI_ServerSelectPostGUI) != null));
        GameFixture.Frames(2, () => false);
        // The close texture is clicked by name, and the announcement is its only close button on
        // the screen.
        Assert.True(GameFixture.Click("UI3/sys1_guanbi_up"));
        Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(GUIDef.GUI_ServerSelectPostGUI) == null));
        GameFixture.Frames(2, () => false);
    }

    /// <summary>From the server choice (announcement closed): enters the game on the shown server,
    /// creates the role offered (the example replies: none created yet) and waits for the world.</summary>
    public static void EnterAndCreate()
    {
        // 进入游戏 is only clicked once any tip window has gone, so the click is not taken by a tip.
        Assert.True(GameFixture.Frames(200, () => Control.guiManager.tipsInfoGUI == null));
        Assert.True(GameFixture.Click("进入游戏"));
        CreateOffered();
    }

    /// <summary>Once role creation opens with the random name: creates the role and waits for the world.</summary>
    public static void CreateOffered()
    {
        Assert.True(GameFixture.Frames(600, () => GameFixture.Shows("无名侠客") && GameFixture.Shows("创建")));
        Assert.True(GameFixture.Click("创建"));
        // Up to 900 frames are allowed for loading the world after 创建.
        Assert.True(GameFixture.Frames(900, () => Control.gameStatus == Control.STATUS_GAMELOOP));
        GameFixture.Frames(30, () => false);
        Assert.True(GameFixture.Frames(30, () => GameFixture.Shows("新手引导")));
        // Once the module table is loaded (a city or an instance was entered before), the lottery
        // module is open at level 1: arriving, the game asks for its lottery bags and waits. There are none.
        if (MessageHandler.GetReqProtocol() == MessageInfo4.S2C_RESPONSE_LOTTERIES && MessageHandler.isHaveReq() == 1)
        {
            GameFixture.Server.Expect(MessageInfo4.C2S_REQUEST_LOTTERIES);
            Message none = new Message();
            // The answer is result 0 with a count of 0 bags, followed by the trailing bytes and
            // int.
            none.PutShort(0); none.PutShort(0); none.PutByte(0); none.PutByte(0); none.PutByte(0); none.PutInt(0);
            GameFixture.Server.Send(MessageInfo4.S2C_RESPONSE_LOTTERIES, none);
            Assert.True(GameFixture.Frames(100, () => Control.lotteryManager.IsInited && MessageHandler.isHaveReq() == 0));
        }
    }

    /// <summary>Back into the world as the fixture left it: login, the test server, a new role.</summary>
    public static void Relogin()
    {
        // The login server is only needed for the login post. Dispose restores the config address
        // before the game-server steps that follow.
        using (HttpLoginServer http = new HttpLoginServer())
        {
            ToLoginWindow();
            LogIn(http, HttpLoginServer.LoginJson(0, -1, "公告", TestServer()));
        }
        CloseAnnouncement();
        EnterAndCreate();
        Assert.Equal("无名侠客", PlayerManager.player.strName);
    }

    /// <summary>Clicks the first control drawn after the entry with that text (a label beside a
    /// control, or an invisible button laid over a box: the layouts give every rect its own place).</summary>
    public static void ClickControlAfter(string caption)
    {
        // The index comes from the same draw-ordered entries that Skip walks next, so the control
        // found is drawn right after the caption.
        int i = GUIRecord.Entries.ToList().FindIndex(x => x.Text == caption);
        Assert.True(i >= 0, caption + " not on the screen");
        // Only buttons and toggles count, so labels between the caption and its control are passed
        // over.
        GUIRecord.Entry e = GUIRecord.Entries.Skip(i + 1).First(x => x.Kind == "button" || x.Kind == "toggle");
        GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
        // One frame runs, so the click is handled before the caller checks its effect.
        Host.Frame();
    }

    /// <summary>Clicks the n-th (from 0) entry of the last screen with that text or texture name.</summary>
    public static void ClickNth(string caption, int n)
    {
        // A texture matches when its name ends in "/" plus the caption. ElementAt throws when
        // fewer than n+1 entries match.
        GUIRecord.Entry e = GUIRecord.Entries.Where(x => x.Text == caption || x.TextureName != null && x.TextureName.EndsWith("/" + caption)).ElementAt(n);
        GUIRecord.Click(e.Rect.x + e.Rect.width / 2, e.Rect.y + e.Rect.height / 2);
        Host.Frame();
    }
}

[Collection("game")]
public class LoginTests
{
    [Fact]
    public void LoggingInPostsTheAccountAndOpensTheServerChoice()
    {
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            // The notice's "|" separators are shown as blank lines, so "欢迎|维护公告" is drawn as
            // "欢迎\n\n维护公告\n\n".
            JsonElement request = LoginFlow.LogIn(http, HttpLoginServer.LoginJson(0, -1, "欢迎|维护公告", LoginFlow.TestServer(1, "桃园")));

            Assert.Equal("login", request.GetProperty("method").GetString());
            // The login params are "0", the account, the password encrypted by SimpleEncrypt,
            // "1.0.0", "0" and "0".
            Assert.Equal(new[] { "0", LoginFlow.Account, Utils.SimpleEncrypt(LoginFlow.Password), "1.0.0", "0", "0" }, HttpLoginServer.Params(request));
        }
        // The user id comes from the answer's user_id, and the game stays in login status while
        // the server is chosen.
        Assert.Equal(10001, NetManager.userid);
        Assert.Equal(Control.STATUS_LOGIN, Control.gameStatus);
        Assert.Equal(LoginFlow.Account, Config.GetUsernameString());
        Assert.True(GameFixture.Shows("桃园"));
        Assert.True(GameFixture.Shows("欢迎\n\n维护公告\n\n"));

        // Opened again from the server choice, the announcement reads the same.
        LoginFlow.CloseAnnouncement();
        // The server choice's button reopens the announcement, and its text must match the first
        // showing.
        Assert.True(GameFixture.Click("UI3/ServerFirstChoiceGUI_11"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("欢迎\n\n维护公告\n\n")));
        LoginFlow.CloseAnnouncement();
        // A new account (no last server): the select-server request names the server picked, 桃园 (1).
        Assert.True(GameFixture.Frames(200, () => Control.guiManager.tipsInfoGUI == null));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("进入游戏"));
        // With last_server -1 the select request names the one listed server, id 1.
        Assert.Equal(1, GameFixture.Server.Expect(MessageHandler.C2S_SELECT_SERVER).GetByte());
        LoginFlow.CreateOffered();
        Assert.Equal("无名侠客", PlayerManager.player.strName);
    }

    [Fact]
    public void AnEmptyAccountOrPasswordShowsTheWindowsWarningAndPostsNothing()
    {
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            // With both fields empty, the account is the one warned about.
            Assert.True(GameFixture.Click("登录"));
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("请输入您的账号！")));

            Assert.True(GameFixture.Click("点击输入账号."));
            GUIRecord.Type(LoginFlow.Account);
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("登录"));
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("请输入您的密码！")));

            // Twenty idle frames give the game's thread time to post, so Requested being false
            // means nothing was posted.
            GameFixture.Frames(20, () => false);
            Assert.False(http.Requested);
        }
        LoginFlow.Relogin();
    }

    [Theory]
    [InlineData(-1, 0, "登录失败！")]
    [InlineData(-8, -1, "您的账号已被永久封停！")]
    [InlineData(-8, 7200, "您的账号已被封停，解封时间剩余：2小时！")]
    public void ALoginRefusalShowsItsTipAndGoesBackToTheLogo(int result, int banTime, string tip)
    {
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            LoginFlow.TypeAccount(LoginFlow.Account, LoginFlow.Password);
            Assert.True(GameFixture.Click("登录"));
            http.Expect();
            // The ban time replaces the 0 in the answer. For result -8, -1 means a permanent ban
            // and 7200 seconds is shown as 2小时.
            http.Reply(HttpLoginServer.LoginJson(result, -1, "公告", LoginFlow.TestServer()).Replace("\"dongjie_shijian\":0", "\"dongjie_shijian\":" + banTime));

            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows(tip)));
            // A refusal sends the game back to the logo status, with no server choice opened.
            Assert.Equal(Control.STATUS_LOGO, Control.gameStatus);
            Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI));
        }
        // The logo waits for a tap, which opens a fresh login window.
        Control.guiManager.CloseAllGUI();
        GameFixture.Frames(2, () => false);
        GUIRecord.Click(80, 80);
        Assert.True(GameFixture.Frames(10, () => Control.gameStatus == Control.STATUS_LOGIN && Control.guiManager.FindGUI(GUIDef.GUI_UserLoginGUI) != null));
        LoginFlow.Relogin();
    }

    [Fact]
    public void AnUnreachableLoginServerShowsItIsClosed()
    {
        string url = NetworkConfig.LOGIN_SERVER_HTTP;
        try
        {
            LoginFlow.ToLoginWindow();
            // The address is set after the login window is open, so only the login post goes to
            // port 1.
            NetworkConfig.LOGIN_SERVER_HTTP = "http://127.0.0.1:1/";
            LoginFlow.TypeAccount(LoginFlow.Account, LoginFlow.Password);
            Assert.True(GameFixture.Click("登录"));
            Assert.True(GameFixture.Frames(300, () => GameFixture.Shows("登录服务器处于关闭状态！")));
            Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI));
            // The failed post must show the closed-server tip and not ask the host to quit.
            Assert.False(Host.QuitRequested);
        }
        finally
        {
            NetworkConfig.LOGIN_SERVER_HTTP = url;
        }
        LoginFlow.Relogin();
    }

    [Fact]
    public void AUdpLoginSendsTheAccountAsADatagramAndAWrongPasswordClearsItsField()
    {
        string loginType = Config.loginType;
        string[] servers = NetworkConfig.LOGIN_SERVER_LIST;
        int[] ports = NetworkConfig.PORT_LIST;
        // The UDP socket takes a free loopback port, which the port list is then pointed at.
        using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            try
            {
                Config.loginType = "udp";
                NetworkConfig.LOGIN_SERVER_LIST = new[] { "127.0.0.1" };
                NetworkConfig.PORT_LIST = new[] { ((IPEndPoint)udp.Client.LocalEndPoint).Port };
                LoginFlow.ToLoginWindow();
                LoginFlow.TypeAccount(LoginFlow.Account, LoginFlow.Password);
                Assert.True(GameFixture.Click("登录"));

                Task<UdpReceiveResult> received = udp.ReceiveAsync();
                Assert.True(GameFixture.Frames(100, () => received.IsCompleted));
                byte[] datagram = received.Result.Buffer;
                // The message id is the little-endian Int16 at offset 4 of the datagram.
                Assert.Equal(MessageHandler.C2S_LOGIN, BitConverter.ToInt16(datagram, 4));
                // The payload starts at offset 22, and Message reads the account, the encrypted
                // password and the version from it in that order.
                Message request = new Message(datagram[22..], true);
                Assert.Equal(LoginFlow.Account, request.GetString());
                Assert.Equal(Utils.SimpleEncrypt(LoginFlow.Password), request.GetString());
                Assert.Equal("1.0.0", request.GetString());

                // Result -3 is packed as a login reply and sent back to the address the datagram
                // came from.
                byte[] reply = GameFixture.Frame(MessageHandler.S2C_LOGIN, GameFixture.LoginReply(-3, "一区", (short)GameFixture.Server.Port));
                udp.Send(reply, reply.Length, received.Result.RemoteEndPoint);
                Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("账号或密码错误，请重新输入！")));
                GameFixture.Frames(2, () => false);
                // The password field shows its placeholder again while the account stays typed.
                Assert.True(GameFixture.Shows("点击输入密码."));
                Assert.True(GameFixture.Shows(LoginFlow.Account));
                Assert.Equal(Control.STATUS_LOGIN, Control.gameStatus);
            }
            finally
            {
                Config.loginType = loginType;
                NetworkConfig.LOGIN_SERVER_LIST = servers;
                NetworkConfig.PORT_LIST = ports;
                // The UDP connection is closed, so the relogin after this test posts over http.
                NetManager.socketManager.CloseUDP();
            }
        }
        LoginFlow.Relogin();
    }

    [Fact]
    public void ThePasswordIsKeptForTheNextLoginOnlyWhileRememberIsTicked()
    {
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            LoginFlow.LogIn(http, HttpLoginServer.LoginJson(0, -1, "公告", LoginFlow.TestServer()));
            // A successful login with remember ticked keeps the plain password in the config.
            Assert.Equal(LoginFlow.Password, Config.GetPasswordString());
            LoginFlow.CloseAnnouncement();

            // Back from the server choice: the login window holds the saved account and password.
            Assert.True(GameFixture.Click("UI3/sys1_fanhui_up"));
            // The saved password is drawn masked as six stars, one for each of its six characters.
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("******")));
            Assert.True(GameFixture.Shows(LoginFlow.Account));

            // The control right after the 记住密码 caption is the remember box, and this click unticks
            // it.
            LoginFlow.ClickControlAfter("记住密码");
            GameFixture.Frames(2, () => false);
            Assert.Contains(GUIRecord.Entries, e => e.TextureName == "UI3/UserLoginGUI_1");
            Assert.True(GameFixture.Click("登录"));
            // The account sent is the one the window filled in from the saved config.
            Assert.Equal(LoginFlow.Account, HttpLoginServer.Params(http.Expect())[1]);
            http.Reply(HttpLoginServer.LoginJson(0, -1, "公告", LoginFlow.TestServer()));
            Assert.True(GameFixture.Frames(100, () => Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI) != null));
            // With remember unticked, the login clears the saved password and the flag.
            Assert.Equal(string.Empty, Config.GetPasswordString());
            Assert.False(Config.GetRememberPwdFlag());
            // The flag is set again, so later tests start with remember ticked.
            Config.SetRememberPwdFlag(true);
        }
        LoginFlow.CloseAnnouncement();
        LoginFlow.EnterAndCreate();
    }

    [Fact]
    public void RegisteringPostsTheNewAccountAndBringsItToTheLoginWindow()
    {
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            Assert.True(GameFixture.Click("注册"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("确定注册")));
            Assert.True(GameFixture.Click("确定注册"));
            // Clicking 确定注册 with empty fields shows the error tip, and its window must be gone
            // before fields are clicked.
            Assert.True(GameFixture.Frames(5, () => GameFixture.Shows("信息填写不正确！")));
            Assert.True(GameFixture.Frames(100, () => Control.guiManager.tipsInfoGUI == null));

            // Both new account and password show the same placeholder, so the first is chosen by
            // position. Once it holds newbie01, the remaining placeholder is the password.
            LoginFlow.ClickNth("请输入6-12位英文和数字.", 0);
            GUIRecord.Type("newbie01");
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("请输入6-12位英文和数字."));
            GUIRecord.Type("abc123");
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("请再次输入密码."));
            GUIRecord.Type("abc123");
            GameFixture.Frames(2, () => false);
            // Nothing is posted while the fields are filled, only on 确定注册.
            Assert.False(http.Requested);
            Assert.True(GameFixture.Click("确定注册"));
            JsonElement request = http.Expect();
            Assert.Equal("register", request.GetProperty("method").GetString());
            // The register params have the same order as the login ones, with the new account and
            // its encrypted password.
            Assert.Equal(new[] { "0", "newbie01", Utils.SimpleEncrypt("abc123"), "1.0.0", "0", "0" }, HttpLoginServer.Params(request));

            // A taken account: the tip, and the filled-in window stays for another try.
            http.Reply(HttpLoginServer.ResultJson("register", -3));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("账号已存在，请重新输入！")));
            Assert.True(GameFixture.Shows("newbie01"));
            Assert.True(GameFixture.Click("确定注册"));
            http.Expect();
            http.Reply(HttpLoginServer.ResultJson("register", 0));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("恭喜您！注册成功！")));
            Assert.True(GameFixture.Click("确定"));
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(GUIDef.GUI_UserLoginGUI) != null && GameFixture.Shows("newbie01")));
            // A successful registration saves the new account as the login window's account.
            Assert.Equal("newbie01", Config.GetUsernameString());
        }
        LoginFlow.Relogin();
    }

    [Fact]
    public void QuickEnterRegistersAMadeUpAccountAndLogsInWithIt()
    {
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            Assert.True(GameFixture.Click("快速进入"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("完成注册")));
            Assert.True(GameFixture.Click("请输入密码."));
            GUIRecord.Type("abc123");
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("完成注册"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("注册成功")));
            Assert.True(GameFixture.Click("进入游戏"));

            // 进入游戏 first posts a register for the made-up account, then a login with it once the
            // register succeeds.
            JsonElement register = http.Expect();
            string account = HttpLoginServer.Params(register)[1];
            Assert.Equal("register", register.GetProperty("method").GetString());
            // The made-up account is six digits, one capital letter and four digits.
            Assert.Matches("^[0-9]{6}[A-Z][0-9]{4}$", account);
            Assert.Equal(Utils.SimpleEncrypt("abc123"), HttpLoginServer.Params(register)[2]);
            http.Reply(HttpLoginServer.ResultJson("register", 0));

            JsonElement login = http.Expect();
            Assert.Equal("login", login.GetProperty("method").GetString());
            Assert.Equal(account, HttpLoginServer.Params(login)[1]);
            Assert.Equal(Utils.SimpleEncrypt("abc123"), HttpLoginServer.Params(login)[2]);
            http.Reply(HttpLoginServer.LoginJson(0, -1, "公告", LoginFlow.TestServer()));
            Assert.True(GameFixture.Frames(100, () => Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI) != null));
            GameFixture.Frames(2, () => false);
            Assert.Equal(account, Config.GetUsernameString());
        }
        LoginFlow.CloseAnnouncement();
        LoginFlow.EnterAndCreate();
    }
}

[Collection("game")]
public class ServerTests
{
    /// <summary>
    /// The login server is only held until the server choice opens. Later steps use the game
    /// server.
    /// </summary>
    static void LogIn(string reply)
    {
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            LoginFlow.LogIn(http, reply);
        }
    }

    [Fact]
    public void PickingTheLastServerInTheListConnectsToItAndSelectsIt()
    {
        int port = GameFixture.Server.Port;
        LogIn(HttpLoginServer.LoginJson(0, 2, "公告",
            HttpLoginServer.Server(1, "一区", "127.0.0.2", 7102, 0, 0), HttpLoginServer.Server(2, "二区", "127.0.0.1", port, 2, 1)));
        LoginFlow.CloseAnnouncement();
        Assert.True(GameFixture.Shows("二区"));
        Assert.True(GameFixture.Click("UI3/ServerFirstChoiceGUI_11"));
        LoginFlow.CloseAnnouncement();

        // The list goes back to the choice (without the announcement) and opens again.
        Assert.True(GameFixture.Click("点击换区"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("服务器列表")));
        Assert.True(GameFixture.Click("UI3/sys1_guanbi_up"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("点击换区")));
        GameFixture.Frames(2, () => false);
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_ServerSelectPostGUI));
        Assert.True(GameFixture.Click("点击换区"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("服务器列表")));
        Assert.Equal(Control.STATUS_SELECT_SERVER, Control.gameStatus);
        Assert.True(GameFixture.Shows("(良好)"));
        Assert.True(GameFixture.Shows("(爆满)"));

        GameFixture.Server.Clear();
        // The control after the 上次登录： caption is the last server's row, which connects and sends
        // the select.
        LoginFlow.ClickControlAfter("上次登录：");
        Message select = GameFixture.Server.Expect(MessageHandler.C2S_SELECT_SERVER);
        // The select names server 2, followed by the int 1.
        Assert.Equal(2, select.GetByte());
        Assert.Equal(1, select.GetInt());
        Assert.True(GameFixture.Frames(600, () => GameFixture.Shows("创建")));
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_ServerSelectGUI));
        // Selecting goes on to the role selection scene, and the current login server is the
        // picked one.
        Assert.Equal("selectrole", Control.sceneManager.selectRoleSceneName);
        Assert.Equal("二区", MessageHandler.serverList.GetCurLoginSever().name);

        LoginFlow.CreateOffered();
    }

    [Fact]
    public void TheStartsSecondServerHasAnAddressOfItsOwnAndIsSelectedByIt()
    {
        // The example replies' login answer: 一区 桃园 at 127.0.0.1, 二区 赤壁 at localhost, both the stand-in.
        string reply = GameServer.ReplyScript.Load(Path.Combine(GameFixture.Repo, "stubs", "GameServer", "example.replies"))
            .Next("http login").Json.ToString().Replace(",7102,", "," + GameFixture.Server.Port + ",");
        LogIn(reply);
        LoginFlow.CloseAnnouncement();
        Assert.True(GameFixture.Click("点击换区"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("服务器列表")));
        GameFixture.Server.Clear();
        // The server's button is found by its full drawn name.
        Assert.True(GameFixture.Click("二区 赤壁"));
        Assert.Equal(2, GameFixture.Server.Expect(MessageHandler.C2S_SELECT_SERVER).GetByte());
        LoginFlow.CreateOffered();
        Assert.Equal("二区 赤壁", MessageHandler.serverList.GetCurLoginSever().name);
    }

    [Theory]
    [InlineData(2, 2, 1, "二区")]     // the last server, whatever its type
    [InlineData(-1, 1, 0, "二区")]    // else the first busy one (type 0)
    [InlineData(-1, 2, 1, "二区")]    // else the first new one (type 1)
    [InlineData(-1, 2, 2, "一区")]    // else the first
    public void TheServerChoiceShowsTheLastServerElseABusyOneElseANewOne(int last, int firstType, int secondType, string shown)
    {
        int port = GameFixture.Server.Port;
        // Both servers reach the game server and differ only in type, so the choice shown depends
        // only on last_server and the types.
        LogIn(HttpLoginServer.LoginJson(0, last, "公告",
            HttpLoginServer.Server(1, "一区", "127.0.0.1", port, 0, firstType), HttpLoginServer.Server(2, "二区", "127.0.0.1", port, 0, secondType)));
        LoginFlow.CloseAnnouncement();
        Assert.True(GameFixture.Shows(shown));
        // Only the chosen server's name is drawn, never both.
        Assert.False(GameFixture.Shows(shown == "一区" ? "二区" : "一区"));
        LoginFlow.EnterAndCreate();
    }

    [Fact]
    public void WithNoServerListedTheGameCannotBeEntered()
    {
        LogIn(HttpLoginServer.LoginJson(0, -1, "公告"));
        // With no servers the choice shows the dotted notice before the announcement is closed,
        // and a plain one after.
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("...当前无可用服务器，请留意系统公告...")));
        LoginFlow.CloseAnnouncement();
        Assert.True(GameFixture.Shows("当前无可用服务器，请留意系统公告"));
        Assert.True(GameFixture.Frames(200, () => Control.guiManager.tipsInfoGUI == null));
        GameFixture.Server.Clear();
        Assert.True(GameFixture.Click("进入游戏"));
        GameFixture.Frames(30, () => false);
        // 进入游戏 starts nothing: no time sync is sent, and the game stays in login status.
        Assert.False(GameFixture.Server.Sent(MessageHandler.C2S_TIME_SYN));
        Assert.Equal(Control.STATUS_LOGIN, Control.gameStatus);
        LoginFlow.Relogin();
    }

    [Theory]
    [InlineData(-3, "服务器爆满，暂时无法进入！")]
    [InlineData(-4, "服务器维护中，请稍后再试！")]
    public void ASelectServerRefusalShowsItsTipAndStaysAtTheServerChoice(short result, string tip)
    {
        LogIn(HttpLoginServer.LoginJson(0, -1, "公告", LoginFlow.TestServer()));
        LoginFlow.CloseAnnouncement();
        // The script is set aside, so the time sync and select are answered by hand here. The
        // finally block restores it for the next test.
        GameServer.ReplyScript script = GameFixture.Server.Script;
        GameFixture.Server.Script = null;
        GameFixture.Server.Clear();
        try
        {
            Assert.True(GameFixture.Click("进入游戏"));
            GameFixture.Server.Expect(MessageHandler.C2S_TIME_SYN);
            Message time = new Message();
            time.PutShort(0);
            // The time reply is result 0 and a time in milliseconds.
            time.PutLong(1700000000000);
            GameFixture.Server.Send(MessageHandler.S2C_TIME_SYN, time);
            GameFixture.Server.Expect(MessageHandler.C2S_SELECT_SERVER);
            Message refusal = new Message();
            refusal.PutShort(result);
            GameFixture.Server.Send(MessageHandler.S2C_SELECT_SERVER, refusal);
            // After a refusal the game stays at the server choice in login status and never asks
            // for the role list.
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows(tip)));
            GameFixture.Frames(10, () => false);
            Assert.NotNull(Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI));
            Assert.Equal(Control.STATUS_LOGIN, Control.gameStatus);
            Assert.False(GameFixture.Server.Sent(MessageType.C_2_S_ROLE_LIST));
        }
        finally
        {
            GameFixture.Server.Script = script;
        }
        LoginFlow.EnterAndCreate();
    }

    [Fact]
    public void ASelectServerTimeOutGoesBackToTheLoginWindow()
    {
        LogIn(HttpLoginServer.LoginJson(0, -1, "公告", LoginFlow.TestServer()));
        LoginFlow.CloseAnnouncement();
        GameServer.ReplyScript script = GameFixture.Server.Script;
        GameFixture.Server.Script = null;
        GameFixture.Server.Clear();
        try
        {
            Assert.True(GameFixture.Click("进入游戏"));
            GameFixture.Server.Expect(MessageHandler.C2S_TIME_SYN);
            Message time = new Message();
            time.PutShort(0);
            time.PutLong(1700000000000);
            GameFixture.Server.Send(MessageHandler.S2C_TIME_SYN, time);
            GameFixture.Server.Expect(MessageHandler.C2S_SELECT_SERVER);
            Message timeout = new Message();
            // Result -5 is the timeout, whose 确定 goes back to the login window and closes the
            // server choice.
            timeout.PutShort(-5);
            GameFixture.Server.Send(MessageHandler.S2C_SELECT_SERVER, timeout);
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("连接超时！")));
            Assert.True(GameFixture.Click("确定"));
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(GUIDef.GUI_UserLoginGUI) != null));
            Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_ServerFirstChoiceGUI));
            Assert.Equal(Control.STATUS_LOGIN, Control.gameStatus);
        }
        finally
        {
            GameFixture.Server.Script = script;
        }
        // The login window is left open, so the relogin starts from it and goes through the login
        // server again.
        LoginFlow.Relogin();
    }
}
