/*
 * Stores one visual effect's settings in an asset and exposes them read-only through
 * IArenaVfxData. The settings are a network flag, controller and graphic paths, a lifetime,
 * graphic offsets and a bone name. Each getter returns its field unchanged.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableBaseVfxData", menuName = "Arena/CoreGameplay/Config/Vfxs/ScriptableBaseVfxData")]
    public class ScriptableBaseVfxData : ScriptableObject, IArenaVfxData
    {
        [SerializeField] bool useNetwork;

        [Space]
        [SerializeField] string controllerPath;

        /// <summary>
        /// lifeTime is a float, unlike the int timing fields in the spell data classes.
        /// </summary>
        [Space]
        [SerializeField] float lifeTime;

        [Space]
        [SerializeField] string graphicPath;
        [SerializeField] Vector3 graphicPositionOffset;
        [SerializeField] Quaternion graphicRotationOffset;

        [Space]
        [SerializeField] string attachBoneName;

        /// <summary>
        /// ID is the asset's object name, so renaming the asset changes it.
        /// </summary>
        public string ID => name;
        public bool UseNetwork => useNetwork;
        public string GraphicPath => graphicPath;
        public float LifeTime => lifeTime;
        public Vector3 GraphicPositionOffset => graphicPositionOffset;
        public Quaternion GraphicRotationOffset => graphicRotationOffset;
        public string ControllerPath => controllerPath;
        public string AttachBoneName => attachBoneName;
    }
}
