/*
 * Inspector-authored equipment definition read through IEquipmentData. It holds display text, type
 * and size enums, an animation suffix, normal attack override settings, extra spell ids, a graphic
 * code, a controller name and key-value data, each returned unchanged by a read-only property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableBaseEquipmentData",
        menuName = "Arena/CoreGameplay/Config/Equipment/ScriptableBaseEquipmentData")]
    public class ScriptableBaseEquipmentData : ScriptableObject, IEquipmentData
    {
        [SerializeField] private string equipmentName;
        [SerializeField] private string description;
        [SerializeField] private string iconPath;
        [Space]
        [SerializeField] private EquipmentType equipmentType;
        [SerializeField] private EquipmentSize equipmentSize;
        [Space]
        [SerializeField] private string overrideAnimationSuffix;
        [Space]
        [SerializeField] private bool hasOverrideNormalAttackSpell;
        [SerializeField] private string overrideNormalAttackID;
        [SerializeField] private string[] additionalSpells;
        [Space]
        [SerializeField] private string graphicCode;
        [SerializeField] private string equipmentController;
        [Space]
        [SerializeField] private KeyValuePairData[] additionalDatas;

        /// <summary>
        /// ID is the asset's object name, so renaming the asset changes the id.
        /// </summary>
        public string ID => name;
        public string Name => equipmentName;
        public string Description => description;
        public string IconPath => iconPath;
        public EquipmentType EquipmentType => equipmentType;
        public EquipmentSize EquipmentSize => equipmentSize;
        public string OverrideAnimationSuffix => overrideAnimationSuffix;
        public string OverrideNormalAttackID => overrideNormalAttackID;
        public IEnumerable<string> AdditionalSpells => additionalSpells;
        public string GraphicCode => graphicCode;
        public string EquipmentController => equipmentController;
        public bool HasOverrideNormalAttackSpell => hasOverrideNormalAttackSpell;
        public IEnumerable<KeyValuePairData> AdditionalDatas => additionalDatas;
    }
}
