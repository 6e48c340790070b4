/*
 * Read-only setup data for an arena entity: display text and image paths, the model and animator
 * codes that build its graphic, graphic offsets, collider shape, a logic controller name and extra
 * key-value pairs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan
{
    public interface IArenaEntityData
    {
        string Name { get; }
        string Description { get; }
        string IconPath { get; }
        string AvatarPath { get; }
        string ModelCode { get; }
        string AnimatorCode { get; }
        /// <summary>
        /// These two offsets match the Vector3 and Quaternion parameters of
        /// IEntityGraphic.LoadGraphic.
        /// </summary>
        Vector3 GraphicPositionOffset { get; }
        Quaternion GraphicRotationOffset { get; }
        IColliderSize ColliderSize { get; } 
        string EntityLogicController { get; }
        IEnumerable<KeyValuePairData> AdditionalData { get; }
    }
}
