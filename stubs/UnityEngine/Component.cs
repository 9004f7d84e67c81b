// Stand-in for the Unity engine: only the members the game calls (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;    // Awake has run
        internal bool started;   // Start has run

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal override string GetName() { return gameObject.name; }
        internal override void SetName(string value) { gameObject.name = value; }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponents<T>() where T : Component
        {
            List<Component> found = new List<Component>();
            gameObject.CollectComponents(typeof(T), false, found);
            return GameObject.ToArray<T>(found);
        }

        // Unity's shortcuts: GetComponent of that type.
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName, null, false); }
    }
}
