// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        // The game is a phone client.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath { get { return Host.DataPath; } }
        public static string persistentDataPath { get { return Host.PersistentDataPath; } }

        // The level loads at the end of the frame (see Host).
        public static void LoadLevel(string name)
        {
            Host.pendingLevel = name;
            Host.pendingLevelOp = null;
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Host.pendingLevel = levelName;
            Host.pendingLevelOp = new AsyncOperation();
            return Host.pendingLevelOp;
        }

        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
        public static void Quit() { Host.QuitRequested = true; }
    }
}
