// Stand-in for the Unity engine: the host's side, which the player calls to set folders and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // As in Unity's player, an exception that escapes a thread of the game's (a socket callback,
        // a timer) is logged and the program runs on.
        static Host()
        {
            System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e => { Debug.LogException(e); return true; });
        }

        // Folders of the run: Resources.Load reads ResourcesPath; the others are Application's paths.
        public static string ResourcesPath { get; set; }
        public static string DataPath { get; set; }
        public static string PersistentDataPath { get; set; }

        // Game time added each frame (before Time.timeScale).
        public static float FrameStep { get; set; } = 1f / 30f;

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }
        // Every Application.OpenURL, in order.
        public static readonly List<string> OpenedUrls = new List<string>();

        // The scene: every live GameObject in creation order (prefab assets are not in it).
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingLevel;
        internal static AsyncOperation pendingLevelOp;
        static readonly List<string> levels = new List<string> { "" };

        // One frame, in Unity's order.
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameStep;
            float dt = Time.deltaTime;
            StartPass();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Pass("FixedUpdate");
                Physics.StepTriggers();
            }
            Time.deltaTime = dt;
            StartPass();
            Pass("Update");
            StepCoroutines(false);
            StartPass();
            Pass("LateUpdate");
            StartPass();
            List<Event> evs = GUIRecord.BeginFrame();
            foreach (Event e in evs)
            {
                Event.current = e;
                Pass("OnGUI");
            }
            Event.current = null;
            GUIRecord.EndFrame();
            StepCoroutines(true);
            EndOfFrame();
        }

        // Sends OnApplicationQuit to every script, as Unity does when the application closes.
        public static void Stop()
        {
            foreach (Component c in Live(false)) Call(c, "OnApplicationQuit", null, false);
        }

        // The components of active objects, optionally only started and enabled ones.
        static List<Component> Live(bool running)
        {
            List<Component> list = new List<Component>();
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c.awoken && (!running || c.started && (!(c is Behaviour) || ((Behaviour)c).m_Enabled))) list.Add(c);
            }
            return list;
        }

        static void StartPass()
        {
            foreach (Component c in Live(false))
            {
                if (c.started || c.destroyed || c is Behaviour && !((Behaviour)c).m_Enabled) continue;
                c.started = true;
                Call(c, "Start", null, false);
            }
        }

        static void Pass(string message)
        {
            foreach (Component c in Live(true))
                if (!c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).m_Enabled))
                {
                    // Each script's OnGUI starts with the default colour, enabled state and matrix, as in Unity.
                    if (message == "OnGUI") { GUI.color = Color.white; GUI.enabled = true; GUI.matrix = Matrix4x4.identity; }
                    Call(c, message, null, false);
                }
        }

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (pendingLevel == null) return;
            // Loading a level: everything not kept by DontDestroyOnLoad goes.
            string name = pendingLevel;
            AsyncOperation op = pendingLevelOp;
            pendingLevel = null;
            pendingLevelOp = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.dontDestroyOnLoad) DestroyNow(g);
            // The level's own objects are not written; it holds what a new Unity scene holds, the
            // camera tagged MainCamera that the game looks up after a load.
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            int index = levels.IndexOf(name);
            if (index < 0) { levels.Add(name); index = levels.Count - 1; }
            foreach (Component c in Live(false)) if (!c.destroyed) Call(c, "OnLevelWasLoaded", index, true);
            if (op != null) op.isDone = true;
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject)
            {
                GameObject g = (GameObject)o;
                bool active = g.activeInHierarchy;
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToArray()) Retire(c, active);
                g.destroyed = true;
                objects.Remove(g);
                if (g.transform.m_Parent != null) g.transform.m_Parent.children.Remove(g.transform);
            }
            else if (o is Component)
            {
                Component c = (Component)o;
                if (c is Transform) return;
                Retire(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Retire(Component c, bool active)
        {
            if (c.awoken)
            {
                if (active && (!(c is Behaviour) || ((Behaviour)c).m_Enabled)) Call(c, "OnDisable", null, false);
                Call(c, "OnDestroy", null, false);
            }
            c.destroyed = true;
            StopCoroutines(c);
        }

        // Awake, then OnEnable if enabled.
        internal static void Awaken(Component c)
        {
            c.awoken = true;
            Call(c, "Awake", null, false);
            if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).m_Enabled)) Call(c, "OnEnable", null, false);
        }

        // g's activeInHierarchy has changed: wake or enable its tree, or disable it and stop its coroutines.
        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c.destroyed) continue;
                bool enabled = !(c is Behaviour) || ((Behaviour)c).m_Enabled;
                if (nowActive && !c.awoken) Awaken(c);
                else if (c.awoken && enabled) Call(c, nowActive ? "OnEnable" : "OnDisable", null, false);
                if (!nowActive) StopCoroutines(c);
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.m_Active) ActiveChanged(child.gameObject, nowActive);
        }

        static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        // Runs a coroutine to its next yield and notes what it waits for.
        internal static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    // A routine waiting on this one goes on at once, as in Unity.
                    c.done = true;
                    foreach (Coroutine w in coroutines.ToArray()) if (w.wait == (object)c && !w.done) Resume(w);
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            object y = c.routine.Current;
            if (y is IEnumerator) y = c.owner.StartCoroutine((IEnumerator)y);
            c.wait = y;
            c.frame = Time.frameCount;
            if (y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (Time.frameCount <= c.frame) return false;
            if (w is WaitForSeconds) return Time.time >= c.until;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            return true;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The instance method of that name and parameter count, private ones and base classes' included.
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, parameters), out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
            methods[(type, name, parameters)] = found;
            return found;
        }

        // Calls a message method by name as Unity does; an exception is logged and the frame goes on.
        // A method that returns IEnumerator runs as a coroutine.
        internal static bool Call(Component c, string name, object value, bool withValue)
        {
            MethodInfo m = Find(c.GetType(), name, withValue ? 1 : 0);
            if (m == null && withValue) { m = Find(c.GetType(), name, 0); withValue = false; }
            if (m == null) return false;
            try
            {
                object r = m.Invoke(c, withValue ? new object[] { value } : null);
                if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
