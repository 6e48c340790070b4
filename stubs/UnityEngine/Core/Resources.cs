// Stand-in for UnityEngine.Resources (Unity engine): loads assets and prefabs from the JSON files under Assets/Resources.
using StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        // The asset at Assets/Resources/<path>.json as T (a prefab's root component when T is a component); null when missing.
        public static T Load<T>(string path) where T : Object
        {
            return AssetLoader.Adapt(AssetLoader.Load(path), typeof(T)) as T;
        }
    }
}
