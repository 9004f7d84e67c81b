// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool dontDestroyOnLoad;
        internal bool isAsset;   // a loaded prefab: not in the scene, gets no messages

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            m_Name = name;
            isAsset = asset;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!asset) Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag is set that
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }

        // Unity's shortcuts: GetComponent of that type.
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public bool activeSelf { get { return m_Active; } }
        internal bool activeInHierarchy { get { return !isAsset && activeChain; } }
        bool activeChain { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeChain); } }

        public void SetActive(bool value)
        {
            if (value == m_Active) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (activeInHierarchy != was) Host.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Host.Awaken(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        internal void CollectComponents(Type type, bool children, List<Component> into)
        {
            if (children && !activeChain) return;
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) into.Add(c);
            if (children)
                foreach (Transform child in transform.children) child.gameObject.CollectComponents(type, true, into);
        }

        internal static T[] ToArray<T>(List<Component> list)
        {
            T[] a = new T[list.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)list[i];
            return a;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            List<Component> found = new List<Component>();
            CollectComponents(typeof(T), true, found);
            return found.Count > 0 ? (T)found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<Component> found = new List<Component>();
            CollectComponents(typeof(T), true, found);
            return ToArray<T>(found);
        }

        // Models have no pose here, so sampling a clip changes nothing.
        public void SampleAnimation(AnimationClip clip, float time) { }

        // Calls the named method on every script of this object.
        internal void SendMessage(string methodName, object value, bool withValue)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) received |= Host.Call(c, methodName, value, withValue);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject g in Host.objects)
            {
                if (!g.activeInHierarchy) continue;
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined simply finds nothing here and gives null, unlike Unity, which
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in Host.objects)
                if (g.activeInHierarchy && g.tag == tag) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        /// <summary>
        /// Likewise, an undefined tag gives an empty array here instead of Unity's exception.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in Host.objects)
                if (g.activeInHierarchy && g.tag == tag) found.Add(g);
            return found.ToArray();
        }

        // A primitive gets the collider and renderer of its shape where the stand-in has those types.
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject g = new GameObject(type.ToString());
            string collider = type == PrimitiveType.Cube ? "BoxCollider" : type == PrimitiveType.Sphere ? "SphereCollider"
                : type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder ? "CapsuleCollider" : "MeshCollider";
            foreach (string n in new string[] { "MeshFilter", "MeshRenderer", collider })
            {
                Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + n);
                if (t != null) g.AddComponent(t);
            }
            // As in Unity, the primitive's renderer starts with the default material.
            Renderer r = g.GetComponent<Renderer>();
            if (r != null) r.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" };
            return g;
        }

        // Instantiate: copies the tree, then wakes the copy.
        internal static GameObject CloneTree(GameObject original, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyNode(original, null, map);
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
            copy.m_Name = original.name + "(Clone)";
            copy.transform.position = position ?? original.transform.position;
            copy.transform.rotation = rotation ?? original.transform.rotation;
            if (copy.activeInHierarchy) Host.ActiveChanged(copy, true);
            return copy;
        }

        static GameObject CopyNode(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.tag = src.tag;
            g.layer = src.layer;
            g.hideFlags = src.hideFlags;
            g.m_Active = src.m_Active;
            map[src] = g;
            map[src.transform] = g.transform;
            Transform t = g.transform;
            if (parent != null) { t.m_Parent = parent; parent.children.Add(t); }
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            for (int i = 1; i < src.components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(src.components[i].GetType(), true);
                c.gameObject = g;
                g.components.Add(c);
                map[src.components[i]] = c;
            }
            foreach (Transform child in src.transform.children) CopyNode(child.gameObject, t, map);
            return g;
        }

        // As Unity copies a script's serialized state: the public fields of the game's scripts and the
        // whole state of engine components; references into the copied tree point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Non-public fields of game scripts are always skipped, so a private field
                    // marked SerializeField keeps the copy's initial value, where Unity would copy
                    // it.
                    if (!engine && (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute), false))) continue;
                    object v = f.GetValue(from);
                    if (v is Object) v = Remap((Object)v, map);
                    else if (v is Array || v is IList && v.GetType().IsGenericType)
                    {
                        IList a = v is Array ? (IList)((Array)v).Clone() : (IList)Activator.CreateInstance(v.GetType(), v);
                        for (int i = 0; i < a.Count; i++)
                            if (a[i] is Object) a[i] = Remap((Object)a[i], map);
                        v = a;
                    }
                    // Any other value is assigned as it is, so an object of a plain serializable
                    // class is shared by original and copy, where Unity deep-copies it. A field of
                    // a type Unity does not serialize, such as a Dictionary, is also shared, where
                    // Unity leaves the copy's own initial value. A copied list holds the same
                    // elements, so plain objects inside it are shared too.
                    f.SetValue(to, v);
                }
            }
            if (from is Behaviour) ((Behaviour)to).m_Enabled = ((Behaviour)from).m_Enabled;
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object r;
            return map.TryGetValue(o, out r) ? r : o;
        }
    }
}
