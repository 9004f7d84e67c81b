// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Reads Host.ResourcesPath. A path has no extension: it names the file "path" or "path.<ext>".
    // A TextAsset comes from the file (missing: null, as in Unity); a texture, prefab or other asset
    // with no file is a blank placeholder named after its path. A load of no type gives a TextAsset
    // for a file that is not an image, else a texture.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Locate(Host.ResourcesPath, path);
            Type type = systemTypeInstance;
            if (type == typeof(Object)) type = file != null && !IsImage(file) ? typeof(TextAsset) : typeof(Texture2D);
            if (type == typeof(TextAsset) && file == null) return null;
            Object o;
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out o) && o) return o;
            o = Make(type, path, file);
            loaded[key] = o;
            return o;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        static bool IsImage(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext == ".png" || ext == ".jpg" || ext == ".jpeg";
        }

        // An asset of the type, from the file if there is one.
        internal static Object Make(Type type, string name, string file)
        {
            Object o;
            if (type == typeof(TextAsset)) o = new TextAsset { m_Bytes = File.ReadAllBytes(file) };
            else if (type == typeof(GameObject)) o = new GameObject(name, true);
            else o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
            if (o is Texture2D && file != null) ((Texture2D)o).LoadImage(File.ReadAllBytes(file));
            o.name = name;
            return o;
        }

        // The file for a path without extension, or null.
        internal static string Locate(string folder, string path)
        {
            string full = Path.Combine(folder, path);
            if (File.Exists(full)) return full;
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? files[0] : null;
        }
    }
}
