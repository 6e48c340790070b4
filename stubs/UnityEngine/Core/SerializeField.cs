// Stand-in for UnityEngine.SerializeField (Unity engine): marks a non-public field as saved in assets/prefabs and copied by Instantiate.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
