/*
 * Inspector-authored character definition read through IArenaCharacterData. It holds model and
 * animator codes with graphic offsets, icon and avatar paths, a logic controller name, sight
 * ranges, classification enums, spell ids, collider size, base stats and extra key-value data.
 * Each property returns its field unchanged, with arrays behind IEnumerable and the collider data
 * behind IColliderSize.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "ScriptableBaseCharacterData",
        menuName = "Arena/CoreGameplay/Config/Character/ScriptableBaseCharacterData")]
    public class ScriptableBaseCharacterData : ScriptableObject, IArenaCharacterData
    {
        [SerializeField] private string characterName;
        [SerializeField] private string description;
        [Space]
        [SerializeField] private string modelCode;
        [SerializeField] private string animatorCode;
        [SerializeField] private Vector3 graphicPositionOffset;
        [SerializeField] private Quaternion graphicRotationOffset;
        [Space]
        [SerializeField] private string iconPath;
        [SerializeField] private string avatarPath;
        [Space] 
        [SerializeField] private string entityLogicController;
        [Space] 
        [SerializeField] private float sightRange;
        [SerializeField] private float bushSightRange;
        [Space] 
        [SerializeField] private AttackType attackType;
        [SerializeField] private CharacterType characterType;
        [SerializeField] private CharacterClass characterClass;
        [Space]
        [SerializeField] private string normalAttackSpellID;
        /// <summary>
        /// These arrays are returned behind IEnumerable as the same instances, not copies.
        /// </summary>
        [SerializeField] private string[] activeSpellIDs;
        [SerializeField] private string[] passiveSpellIDs;
        [Space] 
        [SerializeReference] private AColliderSizeData colliderSize = null;
        [Space] 
        [SerializeField] private CharacterBaseStatData baseStatData;

        [Space] 
        [SerializeField] private KeyValuePairData[] additionalData;

        /// <summary>
        /// ID is the asset's object name, so renaming the asset changes the id.
        /// </summary>
        public string ID => name;
        
        public AttackType AttackType => attackType;
        public CharacterType CharacterType => characterType;
        public CharacterClass CharacterClass => characterClass;

        public string NormalAttackSpellID => normalAttackSpellID;
        public IEnumerable<string> ActiveSpellIDs => activeSpellIDs;
        public IEnumerable<string> PassiveSpellIDs => passiveSpellIDs;
        public string Name => characterName;
        public string Description => description;
        public string ModelCode => modelCode;
        public string AnimatorCode => animatorCode;
        public string IconPath => iconPath;
        public Vector3 GraphicPositionOffset => graphicPositionOffset;
        public Quaternion GraphicRotationOffset => graphicRotationOffset;
        public string AvatarPath => avatarPath;
        public IColliderSize ColliderSize => colliderSize;
        public string EntityLogicController => entityLogicController;
        public IEnumerable<KeyValuePairData> AdditionalData => additionalData;
        public ICharacterBaseStatData BaseStats => baseStatData;
        public float SightRange => sightRange;
        public float BushSightRange => bushSightRange;
    }
}
