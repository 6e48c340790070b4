using System;
using UnityEngine;

namespace QuavoVan
{
    [Serializable]
    public class SingleUnityLayer
    {
        [SerializeField]
        private int layerIndex;

        public int LayerIndex => layerIndex;
    }
}
