// Stand-in for UnityEngine.Renderer (Unity engine): holds its materials; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // The copy made by the first read of material; a copied renderer makes its own.
        [NonSerialized] private Material instance;

        // The material as assigned (an asset shared with other renderers).
        [field: SerializeField]
        public Material sharedMaterial { get; set; }

        // This renderer's own material: the first read copies the shared material and uses the copy from then on
        // (a renderer without one gets a blank material of its own).
        public Material material
        {
            get
            {
                if (instance == null || !ReferenceEquals(instance, sharedMaterial))
                {
                    Material source = sharedMaterial;
                    instance = source != null ? new Material(source) : new Material();
                    instance.name = (source != null ? source.name : "Default-Material") + " (Instance)";
                    sharedMaterial = instance;
                }
                return instance;
            }
            set
            {
                instance = value;
                sharedMaterial = value;
            }
        }
    }
}
