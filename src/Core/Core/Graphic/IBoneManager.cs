/*
 * Contract for bone transforms looked up by name once InitBones runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    public interface IBoneManager
    {
        IReadOnlyDictionary<string, BoneEntry> Bones { get; }
        void InitBones();
        Transform GetBone(string boneName);
    }
}
