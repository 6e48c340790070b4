// Stand-in for Unity's layer project setting (TagManager): layer names read from UnityEngine/ProjectSettings/Layers.json.
using System;
using System.IO;
using System.Text.Json;

namespace StandIn
{
    internal static class PhysicsLayers
    {
        private static string[] names;

        private static string[] Names
        {
            get
            {
                if (names == null)
                {
                    names = Load();
                }
                return names;
            }
        }

        /// <summary>
        /// Unity's NameToLayer never throws, but here the first lookup throws if Layers.json is
        /// missing or names over 32 layers, and even built-in layers have names only if the file
        /// lists them.
        /// </summary>
        internal static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            string[] all = Names;
            for (int i = 0; i < all.Length; i++)
            {
                if (all[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        private static string[] Load()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "UnityEngine", "ProjectSettings", "Layers.json");
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Layer names file not found (UnityEngine/ProjectSettings/Layers.json next to the program)", path);
            }
            string[] loaded = JsonSerializer.Deserialize<string[]>(File.ReadAllText(path)) ?? new string[0];
            if (loaded.Length > 32)
            {
                throw new InvalidDataException("Layers.json names more than 32 layers: " + path);
            }
            string[] result = new string[32];
            for (int i = 0; i < 32; i++)
            {
                result[i] = i < loaded.Length && loaded[i] != null ? loaded[i] : "";
            }
            return result;
        }
    }
}
