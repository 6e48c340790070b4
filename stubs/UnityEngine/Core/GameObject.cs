// Stand-in for UnityEngine.GameObject (Unity engine): a named, layered, activatable holder of components with a Transform.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        private Transform transformComponent;
        private bool activeSelfValue = true;

        // True for live scene objects (messages are sent); false for prefab assets and objects still being built.
        internal bool IsInScene;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
            Engine.AddToScene(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            if (components == null)
            {
                return;
            }
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        // A GameObject that is not (yet) in the scene: used for prefab assets and for copies under construction.
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                transformComponent = new Transform();
                transformComponent.Owner = this;
                ComponentList.Add(transformComponent);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue)
                {
                    return false;
                }
                Transform parent = transformComponent.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            // Deactivating calls nothing on the components here; Unity sends OnDisable to the
            // enabled scripts on objects that leave the active hierarchy.
            if (value && IsInScene && activeInHierarchy)
            {
                Engine.AwakeTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || componentType.IsAbstract || componentType.IsInterface
                || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + componentType);
                return null;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(component);
            return component;
        }

        // Attaches a freshly created component; a Transform subclass (RectTransform) replaces the current Transform.
        internal void AttachComponent(Component component)
        {
            if (component is Transform newTransform)
            {
                ReplaceTransform(newTransform);
                return;
            }
            component.Owner = this;
            ComponentList.Add(component);
            SerializedFields.ApplyUnityDefaults(component);
            if (IsInScene)
            {
                Engine.ComponentAdded(component);
            }
        }

        internal void ReplaceTransform(Transform newTransform)
        {
            Transform old = transformComponent;
            newTransform.Owner = this;
            if (old != null)
            {
                newTransform.TakeOver(old);
                ComponentList[ComponentList.IndexOf(old)] = newTransform;
                old.IsDestroyed = true;
            }
            else
            {
                ComponentList.Insert(0, newTransform);
            }
            transformComponent = newTransform;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in ComponentList)
            {
                if (component is T match)
                {
                    return match;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in ComponentList)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            CollectComponents(found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transformComponent.ChildList)
            {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            Transform current = transformComponent;
            while (current != null)
            {
                if (current.gameObject.activeInHierarchy)
                {
                    T found = current.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
                current = current.parent;
            }
            return default(T);
        }

        private void CollectComponents<T>(List<T> found)
        {
            foreach (Component component in ComponentList)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectComponents(found);
            foreach (Transform child in transformComponent.ChildList)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }
    }
}
