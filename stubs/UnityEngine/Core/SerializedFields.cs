// Stand-in for Unity's serialization rules: which fields are saved/copied, Unity's non-null defaults, and deep copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal sealed class SerializedField
    {
        public FieldInfo Field;

        // The name used in JSON: the field name, or the property name of a [field: SerializeField] auto-property.
        public string Key;

        // [SerializeReference]: the value keeps its own type and is shared, not copied by value.
        public bool ByReference;

        // Saved by Unity's rules (public or [SerializeField]); false for the native state of engine components.
        public bool UnityRule;
    }

    internal static class SerializedFields
    {
        private const BindingFlags DeclaredInstance =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 10;

        private static readonly object Gate = new object();
        private static readonly Dictionary<Type, SerializedField[]> Cache = new Dictionary<Type, SerializedField[]>();

        // Core classes whose own state (name, owner, hierarchy, transform values) is handled directly.
        private static readonly HashSet<Type> CoreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
            typeof(GameObject), typeof(Transform)
        };

        public static SerializedField[] Get(Type type)
        {
            lock (Gate)
            {
                if (Cache.TryGetValue(type, out SerializedField[] cached))
                {
                    return cached;
                }
            }
            List<SerializedField> fields = new List<SerializedField>();
            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                if (CoreTypes.Contains(current))
                {
                    continue;
                }
                bool engineType = IsEngineType(current);
                foreach (FieldInfo field in current.GetFields(DeclaredInstance))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    bool byReference = field.IsDefined(typeof(SerializeReference), false);
                    bool marked = field.IsPublic || byReference || field.IsDefined(typeof(SerializeField), false);
                    bool unityRule = marked && IsSerializableType(field.FieldType, byReference);
                    bool engineState = !unityRule && engineType && IsSerializableType(field.FieldType, false);
                    if (!unityRule && !engineState)
                    {
                        continue;
                    }
                    fields.Add(new SerializedField
                    {
                        Field = field,
                        Key = KeyOf(field.Name),
                        ByReference = byReference && !typeof(Object).IsAssignableFrom(field.FieldType),
                        UnityRule = unityRule
                    });
                }
            }
            SerializedField[] result = fields.ToArray();
            lock (Gate)
            {
                Cache[type] = result;
            }
            return result;
        }

        private static string KeyOf(string fieldName)
        {
            // An auto-property's backing field is keyed by the property name, so
            // "<Speed>k__BackingField" gives end 6 and key "Speed"; Unity's serializer and
            // JsonUtility keep the full backing-field name.
            if (fieldName.StartsWith("<", StringComparison.Ordinal))
            {
                int end = fieldName.IndexOf(">k__BackingField", StringComparison.Ordinal);
                if (end > 1)
                {
                    return fieldName.Substring(1, end - 1);
                }
            }
            return fieldName;
        }

        // Engine components (stand-ins for Unity's native classes) keep their state in plain fields: copy them all.
        private static bool IsEngineType(Type type)
        {
            string ns = type.Namespace ?? "";
            return type.Assembly == typeof(Object).Assembly
                && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal) || ns == "TMPro");
        }

        public static bool IsSerializableType(Type type, bool byReference)
        {
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsPointer || type.IsByRef)
            {
                return false;
            }
            if (byReference)
            {
                return !type.IsValueType || IsSerializableType(type, false);
            }
            // IsPrimitive also admits IntPtr and UIntPtr, which Unity's serializer does not save.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsElementType(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsElementType(type.GetGenericArguments()[0]);
            }
            if (type.IsInterface || type.IsAbstract || type.ContainsGenericParameters
                || type.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            if (type.IsValueType)
            {
                return type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly;
            }
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsElementType(Type type)
        {
            return !type.IsArray && !IsList(type) && IsSerializableType(type, false);
        }

        public static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        // Unity never leaves serialized strings, arrays, lists or [Serializable] class fields null.
        public static void ApplyUnityDefaults(object target)
        {
            ApplyUnityDefaults(target, 0);
        }

        private static void ApplyUnityDefaults(object target, int depth)
        {
            if (target == null || depth > MaxDepth)
            {
                return;
            }
            foreach (SerializedField entry in Get(target.GetType()))
            {
                if (!entry.UnityRule || entry.ByReference || entry.Field.FieldType.IsValueType
                    || entry.Field.GetValue(target) != null)
                {
                    continue;
                }
                object value = DefaultValue(entry.Field.FieldType, depth);
                if (value != null)
                {
                    entry.Field.SetValue(target, value);
                }
            }
        }

        private static object DefaultValue(Type type, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (IsList(type))
            {
                return Activator.CreateInstance(type);
            }
            if (typeof(Object).IsAssignableFrom(type) || depth >= MaxDepth)
            {
                return null;
            }
            object instance = CreatePlain(type);
            ApplyUnityDefaults(instance, depth + 1);
            return instance;
        }

        // A new instance of a plain (non-Unity-object) class or struct, running its field initializers when it can.
        public static object CreatePlain(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // Copies every serialized field of source into target (same type), deep-copying plain data.
        public static void CopyFields(object source, object target, CloneMap map)
        {
            CopyFields(source, target, map, 0);
        }

        private static void CopyFields(object source, object target, CloneMap map, int depth)
        {
            foreach (SerializedField entry in Get(source.GetType()))
            {
                object value = entry.Field.GetValue(source);
                entry.Field.SetValue(target, CopyValue(value, entry.ByReference, map, depth));
            }
        }

        private static object CopyValue(object value, bool byReference, CloneMap map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object unityObject)
            {
                return map.Remap(unityObject);
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (depth > MaxDepth)
            {
                return null;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), byReference, map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, byReference, map, depth + 1));
                }
                return copy;
            }
            if (type.IsValueType)
            {
                // GetValue already returned a boxed copy: only the nested data needs copying.
                CopyFields(value, value, map, depth + 1);
                return value;
            }
            if (byReference && map.TryGetShared(value, out object shared))
            {
                return shared;
            }
            object instance = CreatePlain(type);
            if (byReference)
            {
                map.AddShared(value, instance);
            }
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }

    // What Instantiate has copied so far: originals to copies, for remapping references inside the copied hierarchy.
    internal sealed class CloneMap
    {
        private readonly Dictionary<object, object> objects = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        private readonly Dictionary<object, object> shared = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        public void Add(Object original, Object copy)
        {
            objects[original] = copy;
        }

        public Object Remap(Object original)
        {
            return objects.TryGetValue(original, out object copy) ? (Object)copy : original;
        }

        public bool TryGetShared(object original, out object copy)
        {
            return shared.TryGetValue(original, out copy);
        }

        public void AddShared(object original, object copy)
        {
            shared[original] = copy;
        }
    }
}
