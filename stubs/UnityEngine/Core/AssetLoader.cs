// Stand-in for Unity's asset database at run time: reads JSON assets (ScriptableObjects) and prefabs, with references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class AssetLoader
    {
        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>(StringComparer.Ordinal);
        private static readonly Dictionary<string, Type> TypeCache = new Dictionary<string, Type>(StringComparer.Ordinal);

        // Where the JSON files are; Assets/Resources beside the program unless set.
        internal static string Root { get; set; }

        private static string RootDirectory
        {
            get { return Root ?? Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); }
        }

        // The state of one file being read: its path and, for a prefab, its root and the fields to fill afterwards.
        private sealed class LoadContext
        {
            public string Path;
            public GameObject Root;
            public readonly List<KeyValuePair<object, JsonElement>> Pending = new List<KeyValuePair<object, JsonElement>>();
        }

        public static void Clear()
        {
            foreach (Object asset in Cache.Values)
            {
                if (asset is GameObject go)
                {
                    Engine.MarkDestroyed(go);
                }
                else if (!ReferenceEquals(asset, null))
                {
                    asset.IsDestroyed = true;
                }
            }
            Cache.Clear();
        }

        /// <summary>
        /// The asset is read from a JSON file under Root (the key plus ".json"), where Unity loads
        /// assets built from Resources folders into the player; both give null when nothing is
        /// found at the path.
        /// </summary>
        public static Object Load(string path)
        {
            if (path == null)
            {
                return null;
            }
            string key = path.Replace('\\', '/').Trim().Trim('/');
            if (Cache.TryGetValue(key, out Object cached) && cached.IsAlive)
            {
                return cached;
            }
            string file = System.IO.Path.Combine(RootDirectory, key + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            JsonElement root;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file),
                    new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                {
                    root = document.RootElement.Clone();
                }
            }
            catch (JsonException exception)
            {
                Debug.LogError("Resources: cannot read " + file + ": " + exception.Message);
                return null;
            }
            if (root.ValueKind != JsonValueKind.Object)
            {
                Debug.LogError("Resources: " + file + " is not a JSON object");
                return null;
            }

            LoadContext context = new LoadContext { Path = key };
            string fileName = System.IO.Path.GetFileName(key);
            Type assetType = root.TryGetProperty("$type", out JsonElement typeName) ? FindType(typeName.GetString()) : null;
            if (assetType != null && !typeof(Component).IsAssignableFrom(assetType))
            {
                if (!typeof(Object).IsAssignableFrom(assetType) || typeof(GameObject) == assetType)
                {
                    Debug.LogError("Resources: " + key + ": $type " + assetType.FullName + " is not an asset type");
                    return null;
                }
                Object asset = CreateAssetObject(assetType);
                Cache[key] = asset;
                FillObject(asset, root, context);
                asset.name = fileName;
                return asset;
            }
            if (root.TryGetProperty("$type", out _) && assetType == null)
            {
                return null;
            }
            GameObject prefab = BuildObject(root, null, fileName, context);
            foreach (KeyValuePair<object, JsonElement> pending in context.Pending)
            {
                FillObject(pending.Key, pending.Value, context);
            }
            return prefab;
        }

        // The loaded asset as the requested type: itself, or the component of a prefab's root GameObject.
        public static Object Adapt(Object asset, Type type)
        {
            if (asset == null)
            {
                return null;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject go)
            {
                return type == typeof(Transform) ? go.transform : go.GetComponent(type);
            }
            if (asset is Component component && type == typeof(GameObject))
            {
                return component.gameObject;
            }
            return null;
        }

        private static Object CreateAssetObject(Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return ScriptableObject.CreateInstance(type);
            }
            Object instance = (Object)Activator.CreateInstance(type, true);
            SerializedFields.ApplyUnityDefaults(instance);
            return instance;
        }

        private static GameObject BuildObject(JsonElement data, Transform parent, string defaultName, LoadContext context)
        {
            string name = data.TryGetProperty("name", out JsonElement nameElement) && nameElement.ValueKind == JsonValueKind.String
                ? nameElement.GetString()
                : defaultName;
            GameObject go = new GameObject(name, true);
            if (context.Root == null)
            {
                context.Root = go;
                Cache[context.Path] = go;
            }
            go.transform.SetParentRaw(parent);
            if (data.TryGetProperty("layer", out JsonElement layer))
            {
                go.layer = layer.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(layer.GetString()) : layer.GetInt32();
            }
            if (data.TryGetProperty("active", out JsonElement active) || data.TryGetProperty("activeSelf", out active))
            {
                go.SetActive(active.ValueKind != JsonValueKind.False);
            }
            ApplyTransformKeys(go.transform, data, context);

            IEnumerable<JsonElement> components = data.TryGetProperty("components", out JsonElement list)
                ? list.EnumerateArray()
                : data.TryGetProperty("$type", out _) ? new[] { data } : Enumerable.Empty<JsonElement>();
            foreach (JsonElement componentData in components)
            {
                string typeName = componentData.TryGetProperty("$type", out JsonElement t) ? t.GetString() : null;
                Type type = FindType(typeName);
                if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                {
                    Debug.LogError("Resources: " + context.Path + ": '" + typeName + "' is not a component type");
                    continue;
                }
                Component component;
                if (type == typeof(Transform))
                {
                    component = go.transform;
                }
                else
                {
                    component = (Component)Activator.CreateInstance(type, true);
                    go.AttachComponent(component);
                }
                context.Pending.Add(new KeyValuePair<object, JsonElement>(component, componentData));
            }

            if (data.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement childData in children.EnumerateArray())
                {
                    BuildObject(childData, go.transform, "GameObject", context);
                }
            }
            return go;
        }

        // Transform values written on the GameObject itself: localPosition/position, localRotation/rotation, eulerAngles, localScale.
        private static void ApplyTransformKeys(Transform transform, JsonElement data, LoadContext context)
        {
            foreach (JsonProperty property in data.EnumerateObject())
            {
                switch (property.Name)
                {
                    case "position":
                    case "localPosition":
                        transform.localPosition = (Vector3)Convert(property.Value, typeof(Vector3), false, context);
                        break;
                    case "rotation":
                    case "localRotation":
                        transform.localRotation = (Quaternion)Convert(property.Value, typeof(Quaternion), false, context);
                        break;
                    case "eulerAngles":
                    case "localEulerAngles":
                        transform.localRotation = Quaternion.Euler((Vector3)Convert(property.Value, typeof(Vector3), false, context));
                        break;
                    case "scale":
                    case "localScale":
                        transform.localScale = (Vector3)Convert(property.Value, typeof(Vector3), false, context);
                        break;
                }
            }
        }

        // Sets target's serialized fields (or, failing that, public settable properties) from a JSON object.
        private static object FillObject(object target, JsonElement data, LoadContext context)
        {
            Type type = target.GetType();
            SerializedField[] fields = SerializedFields.Get(type);
            foreach (JsonProperty property in data.EnumerateObject())
            {
                if (property.Name.StartsWith("$", StringComparison.Ordinal))
                {
                    continue;
                }
                SerializedField field = fields.FirstOrDefault(f => f.Key == property.Name)
                    ?? fields.FirstOrDefault(f => f.Field.Name == property.Name);
                if (field != null)
                {
                    field.Field.SetValue(target, Convert(property.Value, field.Field.FieldType, field.ByReference, context));
                    continue;
                }
                PropertyInfo settable = type.GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (settable != null && settable.SetMethod != null && settable.SetMethod.IsPublic
                    && settable.GetIndexParameters().Length == 0)
                {
                    settable.SetValue(target, Convert(property.Value, settable.PropertyType, false, context));
                    continue;
                }
                if (target is Component && (property.Name == "name" || property.Name == "enabled"))
                {
                    continue;
                }
                Debug.LogWarning("Resources: " + context.Path + ": " + type.FullName + " has no serialized field '"
                    + property.Name + "'");
            }
            return target;
        }

        private static object Convert(JsonElement value, Type type, bool byReference, LoadContext context)
        {
            if (value.ValueKind == JsonValueKind.Null || value.ValueKind == JsonValueKind.Undefined)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            switch (value.ValueKind)
            {
                case JsonValueKind.Object:
                    return ConvertObject(value, type, context);
                case JsonValueKind.Array:
                    return ConvertArray(value, type, byReference, context);
                case JsonValueKind.String:
                    return ConvertString(value.GetString(), type, context);
                case JsonValueKind.Number:
                    return ConvertNumber(value, type, context);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if (type == typeof(bool) || type == typeof(object))
                    {
                        return value.ValueKind == JsonValueKind.True;
                    }
                    break;
            }
            return Mismatch(value, type, context);
        }

        private static object ConvertObject(JsonElement value, Type type, LoadContext context)
        {
            if (value.TryGetProperty("$asset", out JsonElement assetPath))
            {
                Object asset = Load(assetPath.GetString());
                if (asset == null)
                {
                    Debug.LogWarning("Resources: " + context.Path + ": asset '" + assetPath.GetString() + "' not found");
                    return null;
                }
                return AdaptOrWarn(asset, type, context, assetPath.GetString());
            }
            if (value.TryGetProperty("$ref", out JsonElement reference))
            {
                return ResolveReference(reference.GetString(), type, context);
            }
            Type concrete = type;
            if (value.TryGetProperty("$type", out JsonElement typeName))
            {
                concrete = FindType(typeName.GetString());
                if (concrete == null || !type.IsAssignableFrom(concrete))
                {
                    Debug.LogWarning("Resources: " + context.Path + ": '" + typeName.GetString() + "' does not fit " + type.FullName);
                    return null;
                }
            }
            if (typeof(Object).IsAssignableFrom(concrete))
            {
                if (concrete.IsAbstract || typeof(Component).IsAssignableFrom(concrete) || concrete == typeof(GameObject))
                {
                    return Mismatch(value, type, context);
                }
                Object inline = CreateAssetObject(concrete);
                FillObject(inline, value, context);
                return inline;
            }
            if (concrete.IsAbstract || concrete.IsInterface)
            {
                return Mismatch(value, type, context);
            }
            object instance = SerializedFields.CreatePlain(concrete);
            SerializedFields.ApplyUnityDefaults(instance);
            return FillObject(instance, value, context);
        }

        private static object ConvertArray(JsonElement value, Type type, bool byReference, LoadContext context)
        {
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, value.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in value.EnumerateArray())
                {
                    array.SetValue(Convert(item, elementType, byReference, context), i++);
                }
                return array;
            }
            if (SerializedFields.IsList(type))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in value.EnumerateArray())
                {
                    list.Add(Convert(item, elementType, byReference, context));
                }
                return list;
            }
            if (type.IsValueType && !type.IsPrimitive && !type.IsEnum)
            {
                // [x, y, z(, w)] or [r, g, b(, a)] for vectors, quaternions and colours.
                object boxed = Activator.CreateInstance(type);
                string[] names = type.GetField("r") != null ? new[] { "r", "g", "b", "a" } : new[] { "x", "y", "z", "w" };
                int i = 0;
                foreach (JsonElement item in value.EnumerateArray())
                {
                    FieldInfo field = i < names.Length ? type.GetField(names[i]) : null;
                    if (field != null)
                    {
                        field.SetValue(boxed, Convert(item, field.FieldType, false, context));
                    }
                    i++;
                }
                return boxed;
            }
            return Mismatch(value, type, context);
        }

        private static object ConvertString(string text, Type type, LoadContext context)
        {
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type.IsEnum)
            {
                try
                {
                    return Enum.Parse(type, text, true);
                }
                catch (ArgumentException)
                {
                    Debug.LogWarning("Resources: " + context.Path + ": '" + text + "' is not a " + type.Name);
                    return Activator.CreateInstance(type);
                }
            }
            if (type == typeof(char))
            {
                return text.Length > 0 ? text[0] : '\0';
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            return Mismatch(text, type, context);
        }

        private static object ConvertNumber(JsonElement value, Type type, LoadContext context)
        {
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value.GetInt64());
            }
            if (type == typeof(string))
            {
                return value.GetRawText();
            }
            if (type == typeof(object))
            {
                return value.GetDouble();
            }
            if (type.IsPrimitive && type != typeof(bool))
            {
                if (value.TryGetInt64(out long integer) && type != typeof(float) && type != typeof(double))
                {
                    return System.Convert.ChangeType(integer, type, CultureInfo.InvariantCulture);
                }
                return System.Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            // Types with an implicit conversion from a number, e.g. LayerMask from int.
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (method.Name != "op_Implicit" || method.ReturnType != type)
                {
                    continue;
                }
                Type from = method.GetParameters()[0].ParameterType;
                if (from == typeof(int) && value.TryGetInt32(out int asInt))
                {
                    return method.Invoke(null, new object[] { asInt });
                }
                if (from == typeof(float))
                {
                    return method.Invoke(null, new object[] { value.GetSingle() });
                }
            }
            return Mismatch(value, type, context);
        }

        private static object Mismatch(object value, Type type, LoadContext context)
        {
            Debug.LogWarning("Resources: " + context.Path + ": cannot use " + value + " as " + type.FullName);
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static object AdaptOrWarn(Object found, Type type, LoadContext context, string what)
        {
            if (type == typeof(object))
            {
                return found;
            }
            Object adapted = Adapt(found, type);
            if (adapted == null)
            {
                Debug.LogWarning("Resources: " + context.Path + ": '" + what + "' has no " + type.FullName);
            }
            return adapted;
        }

        // "Child/Path" or "Child/Path:TypeName" inside the prefab being read ("" or "." is its root).
        private static object ResolveReference(string reference, Type type, LoadContext context)
        {
            if (context.Root == null)
            {
                Debug.LogWarning("Resources: " + context.Path + ": $ref '" + reference + "' outside a prefab");
                return null;
            }
            string path = reference ?? "";
            string typeName = null;
            int colon = path.LastIndexOf(':');
            if (colon >= 0)
            {
                typeName = path.Substring(colon + 1);
                path = path.Substring(0, colon);
            }
            GameObject go = FindPath(context.Root, path);
            if (go == null)
            {
                Debug.LogWarning("Resources: " + context.Path + ": $ref '" + reference + "' not found");
                return null;
            }
            Object found = go;
            if (!string.IsNullOrEmpty(typeName))
            {
                Type wanted = FindType(typeName);
                found = go.ComponentList.FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName
                    || (wanted != null && wanted.IsInstanceOfType(c)));
                if (found == null)
                {
                    Debug.LogWarning("Resources: " + context.Path + ": $ref '" + reference + "' has no such component");
                    return null;
                }
            }
            return AdaptOrWarn(found, type, context, reference);
        }

        private static GameObject FindPath(GameObject root, string path)
        {
            if (path == "" || path == ".")
            {
                return root;
            }
            Transform found = root.transform.Find(path);
            if (found == null && path.StartsWith(root.name + "/", StringComparison.Ordinal))
            {
                found = root.transform.Find(path.Substring(root.name.Length + 1));
            }
            return found != null ? found.gameObject : null;
        }

        // A type by full name in the booted assemblies, then any loaded assembly; a unique short name also works.
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (TypeCache)
            {
                if (TypeCache.TryGetValue(name, out Type cached))
                {
                    return cached;
                }
            }
            IEnumerable<Assembly> assemblies = Engine.Assemblies.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct();
            Type found = assemblies.Select(a => a.GetType(name, false)).FirstOrDefault(t => t != null);
            if (found == null)
            {
                Type[] matches = assemblies.Where(a => !a.IsDynamic).SelectMany(SafeTypes)
                    .Where(t => t.Name == name || (t.FullName != null && t.FullName.Replace('+', '.') == name))
                    .ToArray();
                found = matches.Length == 1 ? matches[0] : null;
            }
            if (found == null)
            {
                Debug.LogError("Resources: unknown type '" + name + "'");
            }
            lock (TypeCache)
            {
                TypeCache[name] = found;
            }
            return found;
        }

        private static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(t => t != null);
            }
        }
    }
}
