using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    // Sits on a model prefab and names the bones that the code looks up (such as "Body").
    public class BoneManager : MonoBehaviour, IBoneManager
    {
        [SerializeField]
        private List<BoneEntry> bones = new List<BoneEntry>();

        private readonly Dictionary<string, BoneEntry> boneMap = new Dictionary<string, BoneEntry>();

        public IReadOnlyDictionary<string, BoneEntry> Bones => boneMap;

        public void InitBones()
        {
            boneMap.Clear();
            foreach (var bone in bones)
            {
                boneMap[bone.name] = bone;
            }
        }

        public Transform GetBone(string boneName)
        {
            return boneMap.TryGetValue(boneName, out var bone) ? bone.Bone : null;
        }
    }
}
