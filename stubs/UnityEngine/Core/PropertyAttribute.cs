// Stand-in for UnityEngine.PropertyAttribute (Unity engine): base of the inspector decoration attributes.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }
}
