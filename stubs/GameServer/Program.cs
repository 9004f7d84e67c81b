// Stand-in for the game's login and game servers. It holds no game rules and no built-in answers:
// it answers only what a reply script written by whoever runs it lists, and logs every request.
//
// Command line:
//   GameServer <reply script> <port> [<port>...] [--http <port>] [--log <file>]
// Each <port> listens on 127.0.0.1 for TCP (the game server connection: NetManager.ConnectServer
// dials the ip and port of the server the player picks from the login reply's server list) and for
// UDP (the login requests MessageHandler sends with SendUDP when Config.loginType is "udp"; the
// game dials the "ip:port" entries of config's login_server). --http listens on 127.0.0.1 for the
// http login (Config.loginType "http", the default: SocketManager.HttpRequest POSTs a JSON text to
// config's login_server_http). The log goes to stdout unless --log names a file.
//
// Frames, as src/Message.cs writes and reads them (little-endian): a 22-byte header
//   int length (header included), short type, short 0, int session, int, int user id, short type
// then the body. A string is a short byte count and that many UTF-8 bytes (Message.PutString).
// The stand-in's frames carry the session and user id of the last request of the connection (the
// game stores them from every frame it reads) and 0 in the other int. Over UDP a datagram is one
// message; the game writes 100 in place of the length there.
//
// Reply script: plain lines, one item a line; blank lines and lines starting with # are skipped.
//   on <type>            what the stand-in sends when a request of that type comes in
//   on connect           what it sends right after it accepts a TCP connection
//   on http <method>     what it answers an http POST whose JSON "method" is <method>
//   send <type>          in an "on <type>"/"on connect" block: starts a message of that type;
//                        the field lines after it make its body, in order
//   byte|bool|short|int|long|float <value>
//                        a field; integers may be written 0x..., bools true/false/1/0;
//                        a # after the value starts a comment
//   string <text>        a field written as Message.PutString writes it; the text is the rest of
//                        the line up to a # that follows a space (a comment), or "quoted"
//                        (\" \\ \n \t escapes) for an empty text, outer spaces or " #" in it
//   bytes <hex>          raw bytes put into the body as they are
//   json <text>          in an "on http" block: one line of the reply body, taken as written
//                        (no comment); the lines are joined with newlines
//   request <type> <field types...>
//                        the layout of a request (byte bool short int long float string), so the
//                        log shows its fields; the bytes after the layout are logged as hex
// A list is written out field by field: its count, then every element's fields.
// A reply to request N is usually "send N+10000"; any other type sent is a push. An "on" given
// again for the same request type (or connect, or http method) answers its 2nd, 3rd... occurrence;
// the last one given answers every later one. A request with no "on" gets no answer (logged).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public static class Program
    {
        private const int HeaderSize = 22;
        private static ReplyScript script;
        private static TextWriter log;
        private static int connections;

        public static int Main(string[] args)
        {
            string scriptPath = null;
            string logPath = null;
            List<int> ports = new List<int>();
            int httpPort = 0;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] == "--log")
                    {
                        logPath = args[++i];
                    }
                    else if (args[i] == "--http")
                    {
                        httpPort = int.Parse(args[++i], CultureInfo.InvariantCulture);
                    }
                    else if (scriptPath == null)
                    {
                        scriptPath = args[i];
                    }
                    else
                    {
                        ports.Add(int.Parse(args[i], CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                scriptPath = null;
            }
            if (scriptPath == null || (ports.Count == 0 && httpPort == 0))
            {
                Console.Error.WriteLine("usage: GameServer <reply script> <port> [<port>...] [--http <port>] [--log <file>]");
                return 2;
            }
            try
            {
                script = ReplyScript.Load(scriptPath);
            }
            catch (Exception e) when (e is FormatException || e is IOException)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            log = logPath == null ? Console.Out : new StreamWriter(logPath, true, new UTF8Encoding(false));
            log = TextWriter.Synchronized(log);

            List<Task> tasks = new List<Task>();
            foreach (int port in ports)
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                tasks.Add(Task.Run(() => AcceptLoop(listener)));
                UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
                tasks.Add(Task.Run(() => UdpLoop(udp)));
                Log("listening on 127.0.0.1:" + port + " (tcp, udp)");
            }
            if (httpPort != 0)
            {
                HttpListener http = new HttpListener();
                http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
                http.Start();
                tasks.Add(Task.Run(() => HttpLoop(http)));
                Log("listening on http://127.0.0.1:" + httpPort + "/");
            }
            Task.WaitAny(tasks.ToArray());
            return 1;
        }

        private static void Log(string text)
        {
            log.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + text);
            log.Flush();
        }

        private static async Task AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                int id = Interlocked.Increment(ref connections);
                _ = Task.Run(() => Serve(client, id));
            }
        }

        private static void Serve(TcpClient client, int id)
        {
            string name = "#" + id + " tcp";
            Log(name + " connected from " + client.Client.RemoteEndPoint);
            int session = 0;
            int user = 0;
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    ScriptBlock block = script.Next("connect");
                    if (block != null)
                    {
                        foreach (ScriptMessage m in block.Messages)
                        {
                            Write(stream, m, session, user, name);
                        }
                    }
                    byte[] head = new byte[4];
                    while (ReadFully(stream, head, 4))
                    {
                        int length = BitConverter.ToInt32(head, 0);
                        if (length < HeaderSize)
                        {
                            Log(name + " bad frame length " + length + ", closing");
                            return;
                        }
                        byte[] frame = new byte[length];
                        Array.Copy(head, frame, 4);
                        if (!ReadFully(stream, frame, length - 4, 4))
                        {
                            break;
                        }
                        short type = BitConverter.ToInt16(frame, 4);
                        session = BitConverter.ToInt32(frame, 8);
                        user = BitConverter.ToInt32(frame, 16);
                        LogRequest(name, frame, type);
                        block = script.Next(type.ToString(CultureInfo.InvariantCulture));
                        if (block == null)
                        {
                            Log(name + "    (no reply in the script)");
                            continue;
                        }
                        foreach (ScriptMessage m in block.Messages)
                        {
                            Write(stream, m, session, user, name);
                        }
                    }
                }
            }
            catch (IOException e)
            {
                Log(name + " " + e.Message);
            }
            Log(name + " closed");
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count, int offset = 0)
        {
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, offset + done, count - done);
                if (n <= 0)
                {
                    return false;
                }
                done += n;
            }
            return true;
        }

        private static byte[] Frame(ScriptMessage m, int session, int user)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(HeaderSize + m.Body.Length);
            w.Write(m.Type);
            w.Write((short)0);
            w.Write(session);
            w.Write(0);
            w.Write(user);
            w.Write(m.Type);
            w.Write(m.Body);
            return ms.ToArray();
        }

        private static void Write(Stream stream, ScriptMessage m, int session, int user, string name)
        {
            byte[] frame = Frame(m, session, user);
            stream.Write(frame, 0, frame.Length);
            Log(name + " -> " + m.Type + " (" + m.Body.Length + " bytes)");
        }

        private static async Task UdpLoop(UdpClient udp)
        {
            while (true)
            {
                UdpReceiveResult r = await udp.ReceiveAsync();
                string name = "udp " + r.RemoteEndPoint;
                byte[] data = r.Buffer;
                if (data.Length < HeaderSize)
                {
                    Log(name + " datagram of " + data.Length + " bytes: " + Convert.ToHexString(data));
                    continue;
                }
                short type = BitConverter.ToInt16(data, 4);
                int session = BitConverter.ToInt32(data, 8);
                int user = BitConverter.ToInt32(data, 16);
                LogRequest(name, data, type);
                ScriptBlock block = script.Next(type.ToString(CultureInfo.InvariantCulture));
                if (block == null)
                {
                    Log(name + "    (no reply in the script)");
                    continue;
                }
                foreach (ScriptMessage m in block.Messages)
                {
                    byte[] frame = Frame(m, session, user);
                    await udp.SendAsync(frame, frame.Length, r.RemoteEndPoint);
                    Log(name + " -> " + m.Type + " (" + m.Body.Length + " bytes)");
                }
            }
        }

        private static async Task HttpLoop(HttpListener http)
        {
            while (true)
            {
                HttpListenerContext context = await http.GetContextAsync();
                int id = Interlocked.Increment(ref connections);
                string name = "#" + id + " http";
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string method = null;
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(body))
                    {
                        JsonElement m;
                        if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("method", out m) && m.ValueKind == JsonValueKind.String)
                        {
                            method = m.GetString();
                        }
                    }
                }
                catch (JsonException)
                {
                }
                Log(name + " <- " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " method=" + (method ?? "?") + " " + body);
                ScriptBlock block = method == null ? null : script.Next("http " + method);
                if (block == null)
                {
                    Log(name + "    (no reply in the script) -> 404");
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    continue;
                }
                byte[] reply = Encoding.UTF8.GetBytes(block.Json.ToString());
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
                Log(name + " -> " + reply.Length + " bytes");
            }
        }

        private static void LogRequest(string name, byte[] frame, short type)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(name).Append(" <- ").Append(type)
              .Append(" session=").Append(BitConverter.ToInt32(frame, 8))
              .Append(" role=").Append(BitConverter.ToInt32(frame, 12))
              .Append(" user=").Append(BitConverter.ToInt32(frame, 16))
              .Append(" (").Append(frame.Length - HeaderSize).Append(" bytes)");
            int pos = HeaderSize;
            string[] layout;
            if (script.Layouts.TryGetValue(type, out layout))
            {
                foreach (string field in layout)
                {
                    string text = ReadField(frame, ref pos, field);
                    if (text == null)
                    {
                        sb.Append(" [ends before ").Append(field).Append(']');
                        break;
                    }
                    sb.Append(' ').Append(field).Append(' ').Append(text);
                }
            }
            if (pos < frame.Length)
            {
                sb.Append(layout == null ? " " : " + ").Append(Convert.ToHexString(frame, pos, frame.Length - pos));
            }
            Log(sb.ToString());
        }

        private static string ReadField(byte[] b, ref int pos, string type)
        {
            int size;
            switch (type)
            {
                case "byte": case "bool": size = 1; break;
                case "short": size = 2; break;
                case "int": case "float": size = 4; break;
                case "long": size = 8; break;
                default: size = 2; break;
            }
            if (pos + size > b.Length)
            {
                return null;
            }
            string text;
            switch (type)
            {
                case "byte": text = b[pos].ToString(CultureInfo.InvariantCulture); break;
                case "bool": text = b[pos] != 0 ? "true" : "false"; break;
                case "short": text = BitConverter.ToInt16(b, pos).ToString(CultureInfo.InvariantCulture); break;
                case "int": text = BitConverter.ToInt32(b, pos).ToString(CultureInfo.InvariantCulture); break;
                case "float": text = BitConverter.ToSingle(b, pos).ToString(CultureInfo.InvariantCulture); break;
                case "long": text = BitConverter.ToInt64(b, pos).ToString(CultureInfo.InvariantCulture); break;
                default:
                    int length = BitConverter.ToInt16(b, pos);
                    if (length < 0 || pos + 2 + length > b.Length)
                    {
                        return null;
                    }
                    text = JsonSerializer.Serialize(Encoding.UTF8.GetString(b, pos + 2, length), new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
                    size = 2 + length;
                    break;
            }
            pos += size;
            return text;
        }
    }
}
