// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    // Reads "file:" urls and http on 127.0.0.1 at once, so it is done when made; other hosts fail.
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly string url;
        readonly byte[] data;
        readonly string file;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file:"))
            {
                string path = url.Substring(5);
                if (path.StartsWith("//")) path = path.Substring(2);
                if (File.Exists(path)) { data = File.ReadAllBytes(path); file = path; }
                else error = "Couldn't open file " + path;
            }
            else if (url.StartsWith("http://127.0.0.1") || url.StartsWith("http://localhost"))
            {
                try { data = http.GetByteArrayAsync(url).GetAwaiter().GetResult(); }
                catch (Exception e) { error = e.Message; }
            }
            else error = "Couldn't resolve host";
        }

        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get; private set; }

        public Texture2D texture
        {
            get
            {
                Texture2D t = (Texture2D)Resources.Make(typeof(Texture2D), url, null);
                if (data != null) t.LoadImage(data);
                return t;
            }
        }

        // The main asset's type is named by the file's first line, else it is a prefab, which a
        // read file describes as a prefab file in Resources does.
        public AssetBundle assetBundle
        {
            get
            {
                if (error != null) return null;
                if (bundle == null)
                {
                    string name = Path.GetFileNameWithoutExtension(url);
                    string first = new StringReader(Encoding.UTF8.GetString(data)).ReadLine() ?? "";
                    Type type = typeof(Object).Assembly.GetType("UnityEngine." + first.Trim());
                    if (type == null || !typeof(Object).IsAssignableFrom(type)) type = typeof(GameObject);
                    bundle = new AssetBundle();
                    bundle.name = name;
                    bundle.m_MainAsset = Resources.Make(type, name, type == typeof(GameObject) ? file : null);
                }
                return bundle;
            }
        }

        public void Dispose() { }
    }
}
