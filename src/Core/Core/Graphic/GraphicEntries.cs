/*
 * Serializable name-and-object pairs filled in the inspector; the bone and part managers key their
 * lookups on each entry's name.
 */
using System;
using UnityEngine;

namespace Core
{
    [Serializable]
    public class BoneEntry
    {
        public string name;
        public Transform Bone;
    }

    [Serializable]
    public class BodyPartEntry
    {
        public string name;
        public GameObject Part;
    }

    [Serializable]
    public class GraphicPartEntry
    {
        public string name;
        public Renderer Graphic;
    }
}
