// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Reads Host.ResourcesPath. A path has no extension: it names the file "path" or "path.<ext>".
    // A TextAsset comes from the file (missing: null, as in Unity); a texture, prefab or other asset
    // with no file is a blank placeholder named after its path. A load of no type gives a TextAsset
    // for a file that is not an image, else a texture. A prefab file lists the objects below the
    // prefab's root, one a line: its path ("." for the root), then the types of its components.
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
            else if (type == typeof(GameObject)) o = Prefab(Path.GetFileName(name), file);
            else o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
            if (o is Texture2D && file != null) ((Texture2D)o).LoadImage(File.ReadAllBytes(file));
            if (!(o is GameObject)) o.name = name;
            return o;
        }

        static GameObject Prefab(string name, string file)
        {
            GameObject root = new GameObject(name, true);
            if (file == null) return root;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
                GameObject go = root;
                if (parts[0] != ".")
                {
                    foreach (string step in parts[0].Split('/'))
                    {
                        Transform child = go.transform.Find(step);
                        if (child == null)
                        {
                            child = new GameObject(step, true).transform;
                            child.parent = go.transform;
                        }
                        go = child.gameObject;
                    }
                }
                for (int i = 1; i < parts.Length; i++)
                {
                    Type t = null;
                    foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                        t = t ?? a.GetType(parts[i]) ?? a.GetType("UnityEngine." + parts[i]);
                    go.AddComponent(t);
                }
            }
            return root;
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
