// Stand-in for UnityEngine.SerializeReference (Unity engine): a field saved by reference, keeping the value's own (derived) type.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeReference : Attribute
    {
    }
}
