// Stand-in for the Unity engine: only the members the game calls (see README).
using System;

namespace UnityEngine
{
    // Writes to the standard error stream and hands each entry to Application's log callback.
    public static class Debug
    {
        public static void LogError(object message) { Write(message + "", new System.Diagnostics.StackTrace(1, true).ToString(), LogType.Error); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace + "", LogType.Exception); }

        static void Write(string condition, string stackTrace, LogType type)
        {
            Console.Error.WriteLine(type + ": " + condition + "\n" + stackTrace);
            if (Application.logCallback != null) Application.logCallback(condition, stackTrace, type);
        }
    }
}
