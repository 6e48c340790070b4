/*
 * Serializable set of a character's starting stat values, edited in the Unity Inspector and read
 * through ICharacterBaseStatData; ACharacterStatController.Initialize accepts that interface.
 */
using System;
using UnityEngine;

namespace QuavoVan
{
    [Serializable]
    public class CharacterBaseStatData : ICharacterBaseStatData
    {
        /// <summary>
        /// [field: SerializeField] targets the auto-property's backing field, so Unity saves and
        /// shows the value in the Inspector while the private setter keeps other code from writing
        /// it.
        /// </summary>
        [field: SerializeField]
        public float HP { get; private set; }

        [field: SerializeField]
        public float ATK { get; private set; }

        [field: SerializeField]
        public float DEF { get; private set; }

        /// <summary>
        /// Nothing in this class clamps values: Const.CharacterStatConst gives evade and crit rate
        /// a 0 to 0.8 range, but a base value of 0.95 would stay 0.95 here.
        /// </summary>
        [field: SerializeField]
        public float EvadeRate { get; private set; }

        [field: SerializeField]
        public float CritRate { get; private set; }

        /// <summary>
        /// Const bounds this at 1.5 to 4, so a serialized 1.0 lies below that range unless some
        /// other code clamps it.
        /// </summary>
        [field: SerializeField]
        public float CritDmgRate { get; private set; }

        [field: SerializeField]
        public float MoveSpeed { get; private set; }

        [field: SerializeField]
        public float AttackSpeed { get; private set; }

        [field: SerializeField]
        public float HpRegen { get; private set; }

        [field: SerializeField]
        public float ReloadSpeed { get; private set; }

        [field: SerializeField]
        public float MaxBullet { get; private set; }

        [field: SerializeField]
        public float HeroSkillCdRate { get; private set; }

        [field: SerializeField]
        public float MaxHpPercentRegen { get; private set; }

        [field: SerializeField]
        public float LifeSteal { get; private set; }
        
        [field: SerializeField]
        public float HealingModify { get; private set; }

        [field: SerializeField]
        public float TurnSpeed { get; private set; }
    }
}
