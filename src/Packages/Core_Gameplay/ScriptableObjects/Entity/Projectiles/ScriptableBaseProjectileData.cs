/*
 * Stores one projectile's settings in an asset and exposes them read-only through IProjectileData.
 * Each getter returns its backing field directly, with no conversion or checks. Because the class
 * has a CreateAssetMenu entry, assets can be made from the Create menu.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableBaseProjectileData", menuName = "Arena/CoreGameplay/Config/Projectile/ScriptableBaseProjectileData")]
    public class ScriptableBaseProjectileData : ScriptableObject, IProjectileData
    {
        [SerializeField] string projectileName;
        [SerializeField] string description;

        [Space]
        [SerializeField] string modelCode;
        [SerializeField] string animatorCode;
        [SerializeField] Vector3 graphicPositionOffset;
        [SerializeField] Quaternion graphicRotationOffset;

        [Space]
        [SerializeField] string iconPath;
        [SerializeField] string avatarPath;

        [Space]
        [SerializeField] string entityLogicController;

        /// <summary>
        /// [SerializeReference] lets this abstract-typed field hold an instance of a concrete
        /// AColliderSizeData subclass, so ColliderSize returns that subclass through IColliderSize.
        /// </summary>
        [Space]
        [SerializeReference] AColliderSizeData colliderSize;

        [Space]
        [SerializeField] KeyValuePairData[] additionalData;

        /// <summary>
        /// ID is the asset's object name rather than a serialized field, so renaming the asset
        /// changes the ID it reports.
        /// </summary>
        public string ID => name;
        public string Name => projectileName;
        public string Description => description;
        public string ModelCode => modelCode;
        public string AnimatorCode => animatorCode;
        public string IconPath => iconPath;
        public string AvatarPath => avatarPath;
        public IColliderSize ColliderSize => colliderSize;
        public string EntityLogicController => entityLogicController;
        public System.Collections.Generic.IEnumerable<KeyValuePairData> AdditionalData => additionalData;
        public Vector3 GraphicPositionOffset => graphicPositionOffset;
        public Quaternion GraphicRotationOffset => graphicRotationOffset;
    }
}
