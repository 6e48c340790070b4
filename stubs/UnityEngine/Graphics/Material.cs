// Stand-in for UnityEngine.Material (Unity engine): named shader properties that keep their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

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
            foreach (KeyValuePair<string, Color> pair in source.colors)
            {
                colors[pair.Key] = pair.Value;
            }
        }

        // The main colour, the "_Color" property.
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public bool HasProperty(string name)
        {
            return floats.ContainsKey(name) || ints.ContainsKey(name) || colors.ContainsKey(name);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            if (floats.TryGetValue(name, out float value))
            {
                return value;
            }
            return ints.TryGetValue(name, out int number) ? number : 0f;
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

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : default(Color);
        }
    }
}
