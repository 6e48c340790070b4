// Stand-in for UnityEngine.RuntimeInitializeOnLoadMethodAttribute (Unity engine): static methods StandIn.Engine.Boot runs at start.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}
