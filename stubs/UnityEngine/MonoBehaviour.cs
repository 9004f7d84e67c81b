// Stand-in for the Unity engine: only the members the game calls (see README).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield now; Host.Frame resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Host.coroutines.Add(c);
            Host.Resume(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Host.Find(GetType(), methodName, 0);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
    }
}
