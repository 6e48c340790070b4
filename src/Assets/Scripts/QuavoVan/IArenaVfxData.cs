/*
 * Read-only definition of a visual effect: graphic and controller paths, a float lifetime, a bone
 * name to attach to, position and rotation offsets, and a UseNetwork flag.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface IArenaVfxData
    {
        string ID { get; }
        bool UseNetwork { get; }
        string GraphicPath { get; }
        float LifeTime { get; }
        string AttachBoneName { get; }
        Vector3 GraphicPositionOffset { get; }
        Quaternion GraphicRotationOffset { get; }
        string ControllerPath { get; } 
    }
}
