// Stand-in for ScriptableObjectArchitecture.Collection<T> (ScriptableObject-Architecture): a list asset of T.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ScriptableObjectArchitecture
{
    public class Collection<T> : BaseCollection, IEnumerable<T>
    {
        [SerializeField]
        private List<T> _list = new List<T>();

        public T this[int index]
        {
            get { return _list[index]; }
            set { _list[index] = value; }
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        public override IList List
        {
            get { return _list; }
        }

        public void Add(T obj)
        {
            if (!_list.Contains(obj))
            {
                _list.Add(obj);
            }
        }

        public void Remove(T obj)
        {
            _list.Remove(obj);
        }

        public bool Contains(T value)
        {
            return _list.Contains(value);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
