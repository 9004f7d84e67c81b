// Stand-in for the game's login and game servers (see the comment at the top of Program.cs):
// reads the reply script that says what the stand-in answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GameServer
{
    /// <summary>One message of the script, already laid out as the body Message.Get* reads.</summary>
    public class ScriptMessage
    {
        public short Type;
        public byte[] Body;
    }

    /// <summary>What one "on" line of the script answers: frames, or the body of an http reply.</summary>
    public class ScriptBlock
    {
        public List<ScriptMessage> Messages = new List<ScriptMessage>();
        public StringBuilder Json;
    }

    public class ReplyScript
    {
        private readonly Dictionary<string, List<ScriptBlock>> blocks = new Dictionary<string, List<ScriptBlock>>();
        private readonly Dictionary<string, int> used = new Dictionary<string, int>();
        public readonly Dictionary<short, string[]> Layouts = new Dictionary<short, string[]>();
        // Bodies of the messages while their field lines are read.
        private readonly Dictionary<ScriptMessage, MemoryStream> pending = new Dictionary<ScriptMessage, MemoryStream>();

        public static readonly string[] FieldTypes = { "byte", "bool", "short", "int", "long", "float", "string" };

        /// <summary>The block for the next use of a key ("connect", "501", "http login"), or null.
        /// The n-th use gets the n-th block given for the key; the last one repeats.</summary>
        public ScriptBlock Next(string key)
        {
            lock (used)
            {
                List<ScriptBlock> list;
                if (!blocks.TryGetValue(key, out list))
                {
                    return null;
                }
                int n;
                used.TryGetValue(key, out n);
                used[key] = n + 1;
                return list[Math.Min(n, list.Count - 1)];
            }
        }

        public static ReplyScript Load(string path)
        {
            ReplyScript script = new ReplyScript();
            ScriptBlock block = null;
            MemoryStream body = null;
            BinaryWriter writer = null;
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int sp = IndexOfSpace(line);
                string word = sp < 0 ? line : line.Substring(0, sp);
                string rest = sp < 0 ? string.Empty : line.Substring(sp).TrimStart();
                try
                {
                    if (word == "string")
                    {
                        RequireMessage(writer);
                        byte[] data = Encoding.UTF8.GetBytes(ParseText(rest));
                        writer.Write((short)data.Length);
                        writer.Write(data);
                        continue;
                    }
                    if (word == "json")
                    {
                        if (block == null || block.Json == null)
                        {
                            throw new FormatException("json outside an \"on http\" block");
                        }
                        block.Json.Append(rest).Append('\n');
                        continue;
                    }
                    string value = StripComment(rest);
                    string[] args = value.Length == 0 ? new string[0] : value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    switch (word)
                    {
                        case "on":
                            if (args.Length == 0)
                            {
                                throw new FormatException("on what?");
                            }
                            block = new ScriptBlock();
                            writer = null;
                            string key;
                            if (args[0] == "http")
                            {
                                if (args.Length != 2)
                                {
                                    throw new FormatException("on http <method>");
                                }
                                block.Json = new StringBuilder();
                                key = "http " + args[1];
                            }
                            else if (args[0] == "connect")
                            {
                                key = "connect";
                            }
                            else
                            {
                                key = ParseInteger(args[0], short.MinValue, short.MaxValue).ToString(CultureInfo.InvariantCulture);
                            }
                            List<ScriptBlock> list;
                            if (!script.blocks.TryGetValue(key, out list))
                            {
                                list = new List<ScriptBlock>();
                                script.blocks[key] = list;
                            }
                            list.Add(block);
                            break;
                        case "send":
                            if (block == null || block.Json != null)
                            {
                                throw new FormatException("send outside an \"on <type>\" or \"on connect\" block");
                            }
                            body = new MemoryStream();
                            writer = new BinaryWriter(body);
                            ScriptMessage message = new ScriptMessage();
                            message.Type = (short)ParseInteger(One(args), short.MinValue, short.MaxValue);
                            block.Messages.Add(message);
                            script.pending[message] = body;
                            break;
                        case "request":
                            if (args.Length == 0)
                            {
                                throw new FormatException("request <type> <field types...>");
                            }
                            short type = (short)ParseInteger(args[0], short.MinValue, short.MaxValue);
                            string[] layout = new string[args.Length - 1];
                            for (int k = 1; k < args.Length; k++)
                            {
                                if (Array.IndexOf(FieldTypes, args[k]) < 0)
                                {
                                    throw new FormatException("unknown field type " + args[k]);
                                }
                                layout[k - 1] = args[k];
                            }
                            script.Layouts[type] = layout;
                            break;
                        case "byte":
                            RequireMessage(writer);
                            writer.Write((byte)ParseInteger(One(args), sbyte.MinValue, byte.MaxValue));
                            break;
                        case "bool":
                            RequireMessage(writer);
                            writer.Write(ParseBool(One(args)));
                            break;
                        case "short":
                            RequireMessage(writer);
                            writer.Write((short)ParseInteger(One(args), short.MinValue, ushort.MaxValue));
                            break;
                        case "int":
                            RequireMessage(writer);
                            writer.Write((int)ParseInteger(One(args), int.MinValue, uint.MaxValue));
                            break;
                        case "long":
                            RequireMessage(writer);
                            writer.Write(ParseInteger(One(args), long.MinValue, long.MaxValue));
                            break;
                        case "float":
                            RequireMessage(writer);
                            writer.Write(float.Parse(One(args), NumberStyles.Float, CultureInfo.InvariantCulture));
                            break;
                        case "bytes":
                            RequireMessage(writer);
                            writer.Write(Convert.FromHexString(string.Concat(args)));
                            break;
                        default:
                            throw new FormatException("unknown word " + word);
                    }
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    throw new FormatException(path + ":" + (i + 1) + ": " + e.Message + ": " + lines[i]);
                }
            }
            foreach (KeyValuePair<ScriptMessage, MemoryStream> p in script.pending)
            {
                p.Key.Body = p.Value.ToArray();
            }
            script.pending.Clear();
            return script;
        }

        private static void RequireMessage(BinaryWriter writer)
        {
            if (writer == null)
            {
                throw new FormatException("field before a \"send <type>\" line");
            }
        }

        private static int IndexOfSpace(string s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                if (char.IsWhiteSpace(s[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        private static string One(string[] args)
        {
            if (args.Length != 1)
            {
                throw new FormatException("one value expected");
            }
            return args[0];
        }

        private static string StripComment(string s)
        {
            int hash = s.IndexOf('#');
            return (hash < 0 ? s : s.Substring(0, hash)).Trim();
        }

        private static long ParseInteger(string s, long min, long max)
        {
            long v;
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                v = long.Parse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            else
            {
                v = long.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            if (v < min || v > max)
            {
                throw new OverflowException(s + " out of range");
            }
            return v;
        }

        private static bool ParseBool(string s)
        {
            switch (s)
            {
                case "true": case "1": return true;
                case "false": case "0": return false;
            }
            throw new FormatException("bool is true, false, 1 or 0");
        }

        /// <summary>The rest of the line up to a # that follows a space, or a "quoted" text
        /// (\" \\ \n \t escapes) that may be followed by a # comment.</summary>
        private static string ParseText(string rest)
        {
            if (!rest.StartsWith("\""))
            {
                for (int k = 1; k < rest.Length; k++)
                {
                    if (rest[k] == '#' && char.IsWhiteSpace(rest[k - 1]))
                    {
                        return rest.Substring(0, k).TrimEnd();
                    }
                }
                return rest;
            }
            StringBuilder sb = new StringBuilder();
            int i = 1;
            for (; i < rest.Length && rest[i] != '"'; i++)
            {
                char c = rest[i];
                if (c == '\\' && i + 1 < rest.Length)
                {
                    i++;
                    c = rest[i];
                    c = c == 'n' ? '\n' : c == 't' ? '\t' : c;
                }
                sb.Append(c);
            }
            if (i >= rest.Length)
            {
                throw new FormatException("missing closing quote");
            }
            string after = rest.Substring(i + 1).Trim();
            if (after.Length > 0 && !after.StartsWith("#"))
            {
                throw new FormatException("text after the closing quote");
            }
            return sb.ToString();
        }
    }
}
