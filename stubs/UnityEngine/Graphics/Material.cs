// Stand-in for UnityEngine.Material (Unity engine): named shader properties that keep their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public Material()
        {
        }

        // A copy of another material, as Renderer.material makes.
        public Material(Material source)
        {
            name = source.name;
            foreach (KeyValuePair<string, float> pair in source.floats)
            {
                floats[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, int> pair in source.ints)
            {
                ints[pair.Key] = pair.Value;
            }
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetInt(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInt(string name)
        {
            if (ints.TryGetValue(name, out int value))
            {
                return value;
            }
            return floats.TryGetValue(name, out float number) ? (int)number : 0;
        }
    }
}
