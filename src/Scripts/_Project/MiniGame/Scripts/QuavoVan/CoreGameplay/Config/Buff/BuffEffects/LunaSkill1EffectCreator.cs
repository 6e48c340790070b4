/*
 * A config asset creates a LunaSkill1Effect. On add the effect reads the target character's
 * current total attack speed and reload speed and adds each back as a flat bonus of the same size.
 * On end it removes those two modifier objects. Non-character targets get nothing.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "LunaSkill1EffectCreator",
        menuName = "Arena/CoreGameplay/Config/BuffEffect/LunaSkill1EffectCreator")]
    public class LunaSkill1EffectCreator : ABuffEffectCreator
    {
        public override IArenaBuffEffect CreateEffect()
        {
            return new LunaSkill1Effect();
        }
    }

    /// <summary>
    /// For this special buff, you need to update the stats for the hero if the buff opration finished
    /// </summary>
    public class LunaSkill1Effect : IArenaBuffEffect
    {
        /// <summary>
        /// Held from add to end so that removal passes the same instances that were added. Each add
        /// replaces both, so end only removes the latest pair.
        /// </summary>
        private CharacterStatModifier reloadSpeedStatModifier;
        private CharacterStatModifier attackSpeedModifier;

        public void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            switch (moment) {
                case BuffMoment.OnAdd:
                    OnAddTrigger(buff);
                    break;
                case BuffMoment.OnEnd:
                    OnEndTrigger(buff);
                    break;
            }
        }

        private void OnAddTrigger(IArenaBuff buff)
        {
            if (buff.Target == null)
            {
                return;
            }

            if (buff.Target is IArenaCharacter character)
            {
                // Totals are snapshotted at add time: with attack speed 1.2 the modifier's flat
                // bonus is 1.2, and it stays 1.2 even if other modifiers change later.
                float atkSpeed = character.Stats.GetStatTotal(CharacterStatType.AtkSpeed);
                float reloadSpeed = character.Stats.GetStatTotal(CharacterStatType.Reload_Speed);
                
                reloadSpeedStatModifier = new CharacterStatModifier
                {
                    stat = CharacterStatType.Reload_Speed,
                    flatBonus = reloadSpeed
                };

                attackSpeedModifier = new CharacterStatModifier
                {
                    stat = CharacterStatType.AtkSpeed,
                    flatBonus = atkSpeed
                };
                
                character.AddStatModifier(attackSpeedModifier);
                character.AddStatModifier(reloadSpeedStatModifier);
            }
        }
        
        /// <summary>
        /// Removes by the stored references, so OnAddTrigger must have set them on this instance.
        /// </summary>
        private void OnEndTrigger(IArenaBuff buff)
        {
            if (buff.Target == null)
            {
                return;
            }

            if (buff.Target is IArenaCharacter character)
            {
                character.RemoveStatModifier(attackSpeedModifier);
                character.RemoveStatModifier(reloadSpeedStatModifier);
            }
        }
    }
}
