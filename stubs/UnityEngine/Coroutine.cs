// Stand-in for the Unity engine: only the members the game calls (see README).
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal object wait;     // what the routine last yielded
        internal int frame;       // the frame it yielded in
        internal float until;     // for WaitForSeconds

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }
}
