// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data object that lives outside GameObjects (assets).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            StandIn.SerializedFields.ApplyUnityDefaults(instance);
            return instance;
        }
    }
}
