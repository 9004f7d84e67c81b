// Stand-in for the TalkingData game analytics SDK: records the calls, sends nothing (see README).
using System.Collections.Generic;

public static class TalkingDataGA
{
    // Every SDK call, as "Class.Method(arg, ...)".
    public static readonly List<string> calls = new List<string>();

    internal static void Record(string call, params object[] args)
    {
        calls.Add(call + "(" + string.Join(", ", args) + ")");
    }

    public static void OnStart(string appID, string channelId) { Record("TalkingDataGA.OnStart", appID, channelId); }
    public static void OnEnd() { Record("TalkingDataGA.OnEnd"); }
    public static void OnKill() { Record("TalkingDataGA.OnKill"); }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        List<string> pairs = new List<string>();
        if (parameters != null)
            foreach (KeyValuePair<string, object> p in parameters) pairs.Add(p.Key + "=" + p.Value);
        Record("TalkingDataGA.OnEvent", actionId, "{" + string.Join(", ", pairs) + "}");
    }
}
