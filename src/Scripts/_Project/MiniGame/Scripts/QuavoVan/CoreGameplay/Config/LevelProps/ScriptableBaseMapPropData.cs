/*
 * Inspector-authored base definition for a map prop, read through IMapPropData and extended by the
 * crate and healing point configs. It holds name, art paths, model and animator codes, graphic
 * offsets, collider size, controller name and key-value data. It also carries a walkable flag, a
 * bullet-blocking flag and a single Unity layer, each exposed as a read-only property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableBaseMapPropData",
        menuName = "Arena/CoreGameplay/Config/LevelProps/ScriptableBaseMapPropData")]
    public class ScriptableBaseMapPropData : ScriptableObject, IMapPropData
    {
        [SerializeField] private string propName;
        [SerializeField] private string description;
        [SerializeField] private string iconPath;
        [SerializeField] private string avatarPath;
        [SerializeField] private string modelCode;
        [SerializeField] private string animatorCode;
        [SerializeField] private Vector3 graphicPositionOffset;
        [SerializeField] private Quaternion graphicRotationOffset;
        /// <summary>
        /// SerializeReference allows any AColliderSizeData subclass here. With no initializer, the
        /// field stays null until one is assigned.
        /// </summary>
        [SerializeReference] private AColliderSizeData colliderSize;
        [SerializeField] private string entityLogicController;
        [SerializeField] private KeyValuePairData[] additionalData;
        
        [Space]
        [SerializeField] private bool walkable;
        [SerializeField] private bool preventBulletGoThrough;
        [SerializeField] private SingleUnityLayer objectLayer;
        
        /// <summary>
        /// ID is the asset's object name, which subclasses inherit, so renaming a crate or healing
        /// asset changes its id.
        /// </summary>
        public string ID => name;
        public string Name => propName;
        public string Description => description;
        public string IconPath => iconPath;
        public string AvatarPath => avatarPath;
        public string ModelCode => modelCode;
        public string AnimatorCode => animatorCode;
        public Vector3 GraphicPositionOffset => graphicPositionOffset;
        public Quaternion GraphicRotationOffset => graphicRotationOffset;
        public IColliderSize ColliderSize => colliderSize;
        public string EntityLogicController => entityLogicController;
        public IEnumerable<KeyValuePairData> AdditionalData => additionalData;
        public bool Walkable => walkable;
        public bool PreventBulletGoThrough => preventBulletGoThrough;

        public SingleUnityLayer ObjectLayer => objectLayer;
    }
}
