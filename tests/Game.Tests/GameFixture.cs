using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game once, as the player does: the run folders, the Control object of the first scene,
/// frames through the install to the logo; then logs in, picks the test server, creates a role and
/// enters the world as a user does, the server answering from the example reply script. The game
/// keeps its state in statics, so every test shares it.
/// </summary>
public class GameFixture
{
    public static readonly string Run = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    public static string Repo;
    public static TestServer Server;

    public GameFixture()
    {
        if (Control.guiManager != null) return;
        string dir = Path.GetFullPath(typeof(GameFixture).Assembly.GetCustomAttribute<AssemblyMetadataAttribute>().Value);
        Repo = dir;
        Directory.CreateDirectory(Run);
        Directory.SetCurrentDirectory(Run);
        Host.ResourcesPath = Path.Combine(dir, "src", "Resources");
        Host.DataPath = Path.Combine(Run, "data");
        Host.PersistentDataPath = Path.Combine(Run, "persistent");
        Directory.CreateDirectory(Host.PersistentDataPath);
        new GameObject("Control").AddComponent<Control>();
        Assert.True(Frames(400, () => Control.gameStatus == Control.STATUS_LOGO), "status " + Control.gameStatus);

        Server = new TestServer(GameServer.ReplyScript.Load(Path.Combine(dir, "stubs", "GameServer", "example.replies")));
        GUIRecord.Click(400, 300);
        Assert.True(Frames(30, () => Control.guiManager.FindGUI(GUIDef.GUI_UserLoginGUI) != null));
        Frames(3, () => false);
        Assert.True(GUIRecord.Click("UI3/sys1_guanbi_up"));
        Frames(3, () => false);
        Control.messageHandler.ProcessMessage(new Message(Frame(MessageHandler.S2C_LOGIN, LoginReply(0, "一区", (short)Server.Port))));
        Assert.True(Frames(60, () => Control.guiManager.FindGUI(GUIDef.GUI_ServerSelectPostGUI) != null));
        Frames(2, () => false);
        Assert.True(GUIRecord.Click("UI3/sys1_guanbi_up"));
        Frames(2, () => false);
        Assert.True(Click("进入游戏"));
        Assert.True(Frames(600, () => Shows("无名侠客")));
        Assert.True(Click("创建"));
        Assert.True(Frames(900, () => Control.gameStatus == Control.STATUS_GAMELOOP));
        Frames(30, () => false);
    }

    /// <summary>Whether the last screen shows the caption.</summary>
    public static bool Shows(string caption)
    {
        foreach (GUIRecord.Entry e in GUIRecord.Entries)
            if (e.Text == caption) return true;
        return false;
    }

    /// <summary>Whether a screen within the next 30 frames shows the caption.</summary>
    public static bool ShowsSoon(string caption)
    {
        return Frames(30, () => Shows(caption));
    }

    /// <summary>The controls of the last screen whose centre lies in area that a click can't use: less
    /// than 8 px wide or high, or live but not reached by a click at their centre (GUIRecord.Reaches).
    /// Each as its screen-record line; from the entry given on (a window's, to leave out those under it).</summary>
    public static System.Collections.Generic.List<string> Unreachable(Rect area, int from = 0)
    {
        var found = new System.Collections.Generic.List<string>();
        for (int i = from; i < GUIRecord.Entries.Count; i++)
        {
            GUIRecord.Entry e = GUIRecord.Entries[i];
            if (!GUIRecord.IsControl(e) || !area.Contains(e.Rect.center)) continue;
            if (e.Rect.width < 8 || e.Rect.height < 8 || !GUIRecord.Disabled(e) && !GUIRecord.Reaches(i)) found.Add(e.ToString());
        }
        return found;
    }

    /// <summary>The controls of the last screen whose rect shares area with the rect given (a control's own
    /// rect finds the control itself too).</summary>
    public static System.Collections.Generic.List<GUIRecord.Entry> Overlapping(Rect r)
    {
        return GUIRecord.Entries.Where(e => GUIRecord.IsControl(e) && e.Rect.xMin < r.xMax && r.xMin < e.Rect.xMax
            && e.Rect.yMin < r.yMax && r.yMin < e.Rect.yMax).ToList();
    }

    /// <summary>Whether the last screen shows the value on the row of the caption, just right of it.</summary>
    public static bool Beside(string caption, string value)
    {
        return GUIRecord.Entries.Any(c => c.Text == caption && GUIRecord.Entries.Any(v => v.Text == value
            && Math.Abs(c.Rect.center.y - v.Rect.center.y) < 8 && v.Rect.x >= c.Rect.xMax - 4 && v.Rect.x <= c.Rect.xMax + 40));
    }

    /// <summary>Clicks what the last screen shows with that caption or texture, then runs a frame.</summary>
    public static bool Click(string caption)
    {
        if (!GUIRecord.Click(caption)) return false;
        Host.Frame();
        return true;
    }

    /// <summary>The login server's reply: the result, then one server at 127.0.0.1 and the port given.</summary>
    public static Message LoginReply(short result, string name, short port)
    {
        Message m = new Message();
        m.PutShort(result);
        m.PutInt(-1);                // last server
        m.PutShort(1);               // servers
        m.PutInt(1); m.PutString(name); m.PutString("127.0.0.1"); m.PutShort(port); m.PutByte(0); m.PutByte(0);
        m.PutString("公告");
        m.PutString("");
        m.PutString("");
        m.PutInt(0);
        return m;
    }

    /// <summary>Runs frames until the condition holds, at most max frames; returns the condition. Before a
    /// frame the test server settles, so that its replies keep up as they do on a device.</summary>
    public static bool Frames(int max, Func<bool> until)
    {
        for (int i = 0; i < max; i++)
        {
            if (Server != null) Server.Settle();
            if (until()) return true;
            Host.Frame();
            System.Threading.Thread.Sleep(1);
        }
        if (Server != null) Server.Settle();
        return until();
    }

    /// <summary>A server reply framed as the game's Message reads it: the 22-byte header, then the body.</summary>
    public static byte[] Frame(short type, Message body)
    {
        byte[] data = body.GetData();
        using (MemoryStream ms = new MemoryStream())
        using (BinaryWriter w = new BinaryWriter(ms))
        {
            w.Write(22 + data.Length);
            w.Write(type);
            w.Write((short)0);
            w.Write(7);
            w.Write(0);
            w.Write(10001);
            w.Write(type);
            w.Write(data);
            return ms.ToArray();
        }
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
