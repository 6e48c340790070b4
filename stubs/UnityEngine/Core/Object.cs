// Stand-in for UnityEngine.Object (Unity engine): names, identity, "fake null", Instantiate, Destroy, FindObjectsOfType.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;

        private readonly int instanceId = ++nextInstanceId;
        private string objectName = "";

        // Set once the object has been destroyed (end of frame after Destroy, or Engine.Reset): it then equals null.
        internal bool IsDestroyed;

        // Set by Destroy until the end of the frame.
        internal bool IsMarkedForDestroy;

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName()
        {
            return objectName;
        }

        internal virtual void SetObjectName(string value)
        {
            objectName = value ?? "";
        }

        internal bool IsAlive
        {
            get { return !IsDestroyed; }
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && exists.IsAlive;
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareObjects(x, y);
        }

        private static bool CompareObjects(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null);
            bool yNull = ReferenceEquals(y, null);
            if (xNull && yNull)
            {
                return true;
            }
            if (yNull)
            {
                return !x.IsAlive;
            }
            if (xNull)
            {
                return !y.IsAlive;
            }
            return ReferenceEquals(x, y);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return !IsAlive;
            }
            Object otherObject = other as Object;
            return !ReferenceEquals(otherObject, null) && CompareObjects(this, otherObject);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)ObjectCloner.Instantiate(original, null, true, position, rotation);
        }

        // Marks the object; it is destroyed (OnDestroy, then "== null") at the end of the current frame.
        public static void Destroy(Object obj)
        {
            Engine.MarkForDestroy(obj);
        }

        // Live scene objects of type T on active GameObjects (components) or the active GameObjects themselves.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T asObject)
                {
                    found.Add(asObject);
                    continue;
                }
                foreach (Component component in go.ComponentList)
                {
                    if (component is T match && component.IsAlive)
                    {
                        found.Add(match);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
