// Stand-in for ScriptableObjectArchitecture.BaseCollection (ScriptableObject-Architecture): an untyped list asset.
using System.Collections;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    public abstract class BaseCollection : ScriptableObject, IEnumerable
    {
        public abstract int Count { get; }

        public abstract IList List { get; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }
}
