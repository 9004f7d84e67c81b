using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using Xunit;

/// <summary>
/// The server end of the game's connection in the tests. Requests that the reply script answers are
/// answered from it at once, as the server stand-in does; every request is kept, in order, for the
/// tests to take with Expect, and the tests send their own replies with Send.
/// </summary>
public class TestServer
{
    public readonly int Port;
    public ReplyScript Script;
    readonly TcpListener listener;
    readonly List<KeyValuePair<short, byte[]>> requests = new List<KeyValuePair<short, byte[]>>();
    Socket peer;
    public readonly List<short> Log = new List<short>();
    int session, user;
    volatile bool busy;
    long lastWrite;
    // Leaving an instance the tests answer themselves, though the example script answers it with the
    // city: the tests stay in the guide instance and try the leave's own replies.
    const short Unscripted = MessageType.C_2_S_LOGOUT_FUBEN;

    public TestServer(ReplyScript script)
    {
        Script = script;
        // The login reply carries the port as a short: stay below 32768.
        for (Port = 20000 + Environment.ProcessId % 10000; ; Port++)
        {
            try
            {
                listener = new TcpListener(IPAddress.Loopback, Port);
                listener.Start();
                break;
            }
            catch (SocketException)
            {
            }
        }
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (true)
        {
            Socket s = listener.AcceptSocket();
            peer = s;
            NetworkStream stream = new NetworkStream(s);
            BinaryReader r = new BinaryReader(stream);
            try
            {
                while (true)
                {
                    int length = r.ReadInt32();
                    busy = true;
                    byte[] frame = r.ReadBytes(length - 4);
                    short type = BitConverter.ToInt16(frame, 0);
                    session = BitConverter.ToInt32(frame, 4);
                    user = BitConverter.ToInt32(frame, 12);
                    byte[] body = new byte[frame.Length - 18];
                    Array.Copy(frame, 18, body, 0, body.Length);
                    lock (requests) { requests.Add(new KeyValuePair<short, byte[]>(type, body)); Log.Add(type); }
                    ScriptBlock block = Script == null || type == Unscripted ? null : Script.Next(type.ToString());
                    if (block != null)
                        foreach (ScriptMessage m in block.Messages) Write(m.Type, m.Body);
                    busy = false;
                }
            }
            catch (Exception)
            {
                busy = false;
            }
        }
    }

    void Write(short type, byte[] body)
    {
        using (MemoryStream ms = new MemoryStream())
        using (BinaryWriter w = new BinaryWriter(ms))
        {
            w.Write(22 + body.Length);
            w.Write(type);
            w.Write((short)0);
            w.Write(session);
            w.Write(0);
            w.Write(user);
            w.Write(type);
            w.Write(body);
            peer.Send(ms.ToArray());
            lastWrite = Environment.TickCount64;
        }
    }

    /// <summary>Waits, at most a second, until the server has read and answered every request that
    /// reached it, its last write is 20 ms old, time to reach the game's socket, and the game has read
    /// all its socket holds (its receive runs on a pool thread, which a loaded machine may start late):
    /// a frame then sees the replies as a device on a fast network would, whatever the machine's load.</summary>
    public void Settle()
    {
        long start = Environment.TickCount64;
        while (Environment.TickCount64 - start < 1000 && (busy || peer != null && peer.Available > 0)) Thread.Sleep(1);
        long since = Environment.TickCount64 - lastWrite;
        if (since < 20) Thread.Sleep((int)(20 - since));
        while (Environment.TickCount64 - start < 1000 && GameUnread() > 0) Thread.Sleep(1);
    }

    static readonly System.Reflection.FieldInfo gameSocket = typeof(SocketManager).GetField("socket",
        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

    /// <summary>The bytes waiting in the game's socket that its receive has not taken yet.</summary>
    static int GameUnread()
    {
        try
        {
            Socket s = NetManager.socketManager == null ? null : (Socket)gameSocket.GetValue(NetManager.socketManager);
            return s == null ? 0 : s.Available;
        }
        catch (ObjectDisposedException)
        {
            return 0;
        }
    }

    /// <summary>Sends a reply or push whose body the game's Message holds.</summary>
    public void Send(short type, Message body)
    {
        Write(type, body.GetData());
    }

    /// <summary>Sends a reply or push whose body the action writes.</summary>
    public void Send(short type, Action<Message> body)
    {
        Message m = new Message();
        body(m);
        Send(type, m);
    }

    /// <summary>Forgets the requests seen so far.</summary>
    public void Clear()
    {
        lock (requests) requests.Clear();
    }

    /// <summary>Runs frames until the game has sent a request of the type; returns its body to read.</summary>
    public Message Expect(short type, int frames = 300)
    {
        Message found = null;
        GameFixture.Frames(frames, () =>
        {
            lock (requests)
            {
                int i = requests.FindIndex(p => p.Key == type);
                if (i < 0) return false;
                found = new Message(requests[i].Value, true);
                requests.RemoveRange(0, i + 1);
                return true;
            }
        });
        Assert.True(found != null, "the game sent no request " + type);
        return found;
    }

    /// <summary>Whether the game sent a request of the type since the last Clear.</summary>
    public bool Sent(short type)
    {
        lock (requests) return requests.Exists(p => p.Key == type);
    }
}
