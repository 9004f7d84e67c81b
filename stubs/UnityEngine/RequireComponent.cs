// Stand-in for the Unity engine: only the members the game calls (see README).
using System;

namespace UnityEngine
{
    // AddComponent adds the named types first when the object lacks them.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
