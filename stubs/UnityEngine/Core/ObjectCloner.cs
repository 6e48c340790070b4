// Stand-in for Unity's Object.Instantiate: copies a GameObject hierarchy (or a ScriptableObject) with its serialized fields.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class ObjectCloner
    {
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays,
            Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            if (sourceRoot == null && original is Component component)
            {
                sourceRoot = component.gameObject;
            }
            if (sourceRoot == null)
            {
                return CloneObject(original);
            }

            CloneMap map = new CloneMap();
            GameObject copy = CloneHierarchy(sourceRoot, map);
            copy.name = sourceRoot.name + "(Clone)";
            Transform source = sourceRoot.transform;
            Transform target = copy.transform;
            if (position.HasValue)
            {
                target.SetParentRaw(parent);
                target.position = position.Value;
                target.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent != null)
            {
                target.SetParentRaw(parent);
                if (worldPositionStays)
                {
                    target.position = source.position;
                    target.rotation = source.rotation;
                }
            }
            else
            {
                target.position = source.position;
                target.rotation = source.rotation;
            }
            if (parent == null || parent.gameObject.IsInScene)
            {
                Engine.AddTreeToScene(copy);
            }
            return map.Remap(original);
        }

        // A ScriptableObject (or other non-scene object): a new instance with its serialized fields copied.
        private static Object CloneObject(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            SerializedFields.CopyFields(original, copy, new CloneMap());
            SerializedFields.ApplyUnityDefaults(copy);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // Builds the copies (outside the scene), then copies fields once every copy exists so references can be remapped.
        internal static GameObject CloneHierarchy(GameObject sourceRoot, CloneMap map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CreateCopies(sourceRoot, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                SerializedFields.CopyFields(pair.Key, pair.Value, map);
                SerializedFields.ApplyUnityDefaults(pair.Value);
            }
            return copy;
        }

        private static GameObject CreateCopies(GameObject source, Transform parentCopy, CloneMap map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            Transform sourceTransform = source.transform;
            if (sourceTransform.GetType() != typeof(Transform))
            {
                copy.ReplaceTransform((Transform)Activator.CreateInstance(sourceTransform.GetType(), true));
            }
            Transform copyTransform = copy.transform;
            copyTransform.SetLocalPositionAndRotation(sourceTransform.localPosition, sourceTransform.localRotation);
            copyTransform.localScale = sourceTransform.localScale;
            copyTransform.SetParentRaw(parentCopy);
            map.Add(source, copy);
            map.Add(sourceTransform, copyTransform);
            pairs.Add(new KeyValuePair<Component, Component>(sourceTransform, copyTransform));

            foreach (Component component in source.ComponentList)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.Owner = copy;
                copy.ComponentList.Add(componentCopy);
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)componentCopy).enabled = behaviour.enabled;
                }
                map.Add(component, componentCopy);
                pairs.Add(new KeyValuePair<Component, Component>(component, componentCopy));
            }
            foreach (Transform child in sourceTransform.ChildList.ToArray())
            {
                CreateCopies(child.gameObject, copyTransform, map, pairs);
            }
            return copy;
        }
    }
}
