// Stand-in for UnityEngine.CreateAssetMenuAttribute (Unity engine): editor menu entry for a ScriptableObject type; no effect at run time.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }

        public string fileName { get; set; }

        public int order { get; set; }
    }
}
