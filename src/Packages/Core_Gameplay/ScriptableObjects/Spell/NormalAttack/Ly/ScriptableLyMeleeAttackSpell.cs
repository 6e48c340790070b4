/*
 * Extends the melee attack data with a slash projectile's ID, speed, lifetime and offset, so this
 * asset also carries the inherited area radius, angle and hit effect.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableLyMeleeAttackSpell", menuName = "Arena/CoreGameplay/Config/Spell/NormalAttack/LyMeleeAttackSpell", order = 11)]
    public class ScriptableLyMeleeAttackSpell : ScriptableMeleeAttackSpell
    {
        [Space]
        public string slashProjectileId;
        public int slashSpeed;
        public int slashLifeTime;

        [Space]
        public Vector3 slashPositionOffset;
    }
}
