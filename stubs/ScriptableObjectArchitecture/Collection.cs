// Stand-in for ScriptableObjectArchitecture.Collection<T> (ScriptableObject-Architecture): a list asset of T.
using System.Collections.Generic;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    public class Collection<T> : ScriptableObject
    {
        [SerializeField]
        private List<T> _list = new List<T>();
    }
}
