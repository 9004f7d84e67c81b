// Stand-in for the Unity engine: only the members the game calls (see README).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Kept in "PlayerPrefs.json" in Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs;

        static string File() { return Host.PersistentDataPath == null ? null : Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json"); }

        static Dictionary<string, JsonElement> Prefs()
        {
            if (prefs == null)
            {
                string f = File();
                prefs = f != null && System.IO.File.Exists(f)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(f))
                    : new Dictionary<string, JsonElement>();
            }
            return prefs;
        }

        static void Set(string key, object value)
        {
            Prefs()[key] = JsonSerializer.SerializeToElement(value);
            string f = File();
            // With no data path the values live only in memory for this run, while Unity always
            // keeps them on the device.
            if (f == null) return;
            Directory.CreateDirectory(Host.PersistentDataPath);
            System.IO.File.WriteAllText(f, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Prefs().Remove(key) && File() != null) System.IO.File.WriteAllText(File(), JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key)
        {
            JsonElement v;
            return Prefs().TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
        }

        public static string GetString(string key)
        {
            JsonElement v;
            return Prefs().TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}
