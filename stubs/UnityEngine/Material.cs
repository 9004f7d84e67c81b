// Stand-in for the Unity engine: only the members the game calls (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps the values set on it by property name. A property never set is missing (HasProperty is
    // false) and reads as the type's default.
    public class Material : Object
    {
        internal Renderer owner;   // the renderer whose .material made this copy
        Dictionary<string, object> m_Values = new Dictionary<string, object>();
        /// <summary>
        /// Offsets and scales are kept apart from m_Values, so a material given only a texture
        /// offset or scale still answers false to HasProperty for that texture; in Unity,
        /// HasProperty depends on the material's shader instead.
        /// </summary>
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        Material() { }

        public Material(Shader shader)
        {
            name = string.Empty;
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get(m_Offsets, "_MainTex", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return Get(m_Scales, "_MainTex", new Vector2(1f, 1f)); } set { SetTextureScale("_MainTex", value); } }

        public bool HasProperty(string propertyName) { return m_Values.ContainsKey(propertyName); }

        public Color GetColor(string propertyName) { return (Color)Get(m_Values, propertyName, (object)default(Color)); }
        public void SetColor(string propertyName, Color color) { m_Values[propertyName] = color; }
        public Texture GetTexture(string propertyName) { return (Texture)Get(m_Values, propertyName, null); }
        public void SetTexture(string propertyName, Texture texture) { m_Values[propertyName] = texture; }
        public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }
        public void SetVector(string propertyName, Vector4 vector) { m_Values[propertyName] = vector; }
        public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_Values[propertyName] = matrix; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            shader = mat.shader;
            m_Values = new Dictionary<string, object>(mat.m_Values);
            m_Offsets = new Dictionary<string, Vector2>(mat.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(mat.m_Scales);
        }

        static T Get<T>(Dictionary<string, T> values, string key, T missing)
        {
            T value;
            return values.TryGetValue(key, out value) ? value : missing;
        }
    }
}
