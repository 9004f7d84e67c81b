// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    public class Object
    {
        internal string m_Name;
        internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_Name; }
        // A null name is stored as an empty one, as Unity does.
        internal virtual void SetName(string value) { m_Name = value ?? string.Empty; }

        public HideFlags hideFlags { get; set; }

        // A destroyed object compares equal to null and tests false, as in Unity.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Destroy takes effect at the end of the frame; DestroyImmediate at once.
        public static void Destroy(Object obj) { if (!IsNull(obj)) Host.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

        // A GameObject (or a component's GameObject) is copied with its components and children;
        // any other object is copied shallowly.
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is GameObject) return GameObject.CloneTree((GameObject)original, position, rotation);
            if (original is Component)
            {
                Component c = (Component)original;
                GameObject copy = GameObject.CloneTree(c.gameObject, position, rotation);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            Object o = original.ShallowCopy();
            o.m_Name = original.name + "(Clone)";
            return o;
        }

        // Used by GameObject cloning: copies a component's fields onto a fresh instance of its type.
        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
    }
}
