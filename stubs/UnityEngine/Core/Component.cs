// Stand-in for UnityEngine.Component (Unity engine): something attached to a GameObject; component lookups.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        // The GameObject this component is attached to (set when it is added).
        internal GameObject Owner;

        public GameObject gameObject
        {
            get { return Owner; }
        }

        public Transform transform
        {
            get { return Owner != null ? Owner.transform : null; }
        }

        internal override string GetObjectName()
        {
            return Owner != null ? Owner.name : base.GetObjectName();
        }

        internal override void SetObjectName(string value)
        {
            if (Owner != null)
            {
                Owner.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            return Owner.TryGetComponent(out component);
        }

        public T GetComponentInChildren<T>()
        {
            return Owner.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Owner.GetComponentsInChildren<T>(false);
        }

        public T GetComponentInParent<T>()
        {
            return Owner.GetComponentInParent<T>();
        }
    }
}
