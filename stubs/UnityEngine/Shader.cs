// Stand-in for the Unity engine: only the members the game calls (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    // Every name is found: Find gives one shader object for each name.
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        Shader() { }

        public static Shader Find(string name)
        {
            Shader shader;
            if (!found.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                found[name] = shader;
            }
            return shader;
        }

        public bool isSupported { get { return true; } }
        public int maximumLOD { get; set; }
    }
}
