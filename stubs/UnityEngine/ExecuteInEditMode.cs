// Stand-in for the Unity engine: only the members the game calls (see README).
using System;

namespace UnityEngine
{
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
