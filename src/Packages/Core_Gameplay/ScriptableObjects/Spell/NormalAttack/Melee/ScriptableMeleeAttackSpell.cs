/*
 * Spell data for melee normal attacks that adds extra cast animations, an area radius and angle,
 * and a hit effect ID. These are exposed through IMeleeAttackSpellData alongside the inherited
 * spell settings.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableMeleeAttackSpell", menuName = "Arena/CoreGameplay/Config/Spell/NormalAttack/MeleeAttackSpell", order = 11)]
    public class ScriptableMeleeAttackSpell : ScriptableBaseSpellData, IMeleeAttackSpellData
    {
        [Space]
        [SerializeField] string[] additionalCastAnimations;

        [Space]
        [SerializeField] int aoeRadius;
        [SerializeField] int aoeAngle;

        [Space]
        [SerializeField] string hitVfxId;

        /// <summary>
        /// AdditionalCastAnimations returns the serialized array itself, not a copy.
        /// </summary>
        public string[] AdditionalCastAnimations => additionalCastAnimations;
        public int AoeRadius => aoeRadius;
        public int AoeAngle => aoeAngle;
        public string HitVfxId => hitVfxId;
    }
}
