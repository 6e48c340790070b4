/*
 * A designer-authored power-up definition that exposes its serialized fields through read-only
 * IPowerUpEntityData properties. The fields are private and carry SerializeField, so they are
 * edited in the inspector and read only through the properties. Its ID is the asset's own object
 * name, not a field, so renaming the asset changes the ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuavoVan.CoreGameplay;

namespace QuavoVan.SolePvpGameplay
{
    [CreateAssetMenu(fileName = "ScriptablePowerUpEntityData", menuName = "Arena/PvpGameplay/Config/Entity/ScriptablePowerUpEntityData", order = 0)]
    public class ScriptablePowerUpEntityData : ScriptableObject, IPowerUpEntityData
    {
        [SerializeField]
        string powerUpName;

        [SerializeField]
        string powerUpBuffID;

        [Space]
        [SerializeField]
        string description;

        [SerializeField]
        string iconPath;

        [SerializeField]
        string modelCode;

        [SerializeField]
        string animatorCode;

        [Space]
        [SerializeField]
        Vector3 graphicPositionOffset;

        [SerializeField]
        Quaternion graphicRotationOffset;

        [Space]
        [SerializeReference]
        AColliderSizeData colliderSize;

        [Space]
        [SerializeField]
        string entityLogicController;

        /// <summary>
        /// Comes from the Unity object name, meaning the asset's file name.
        /// </summary>
        public string ID => name;
        public string PowerUpBuffID => powerUpBuffID;
        public string Name => powerUpName;
        public string Description => description;
        public string IconPath => iconPath;
        public string AvatarPath { get; }
        public string ModelCode => modelCode;
        public string AnimatorCode => animatorCode;
        public Vector3 GraphicPositionOffset => graphicPositionOffset;
        public Quaternion GraphicRotationOffset => graphicRotationOffset;
        public IColliderSize ColliderSize => colliderSize;
        public string EntityLogicController => entityLogicController;
        public IEnumerable<KeyValuePairData> AdditionalData { get; }
    }
}
