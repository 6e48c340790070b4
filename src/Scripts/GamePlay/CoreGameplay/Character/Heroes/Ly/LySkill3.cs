/*
 * Buffs the owner for the channel's duration. At the trigger it enhances the normal attack and
 * adds attack-speed, attack and move-speed modifiers. At the end of the channel it reverses both
 * and enters cooldown. Normal-attack kills reported by the hero subtract a per-kill bonus from
 * currentChannelTime, up to a total of maxBonusDuration per activation.
 */
using System.Collections.Generic;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LySkill3 : HeroActiveSpell
    {
        protected LySkill3Data lySkill3Data;

        private LyHero lyHero;
        protected int addedBonusTime;
        /// <summary>
        /// Built from the data in LoadSpellData; the same instances are added and later removed.
        /// </summary>
        private List<CharacterStatModifier> modifiers = new List<CharacterStatModifier>();

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            lySkill3Data = spellData as LySkill3Data;

            // Cleared first so loading data again does not stack duplicate modifiers.
            modifiers.Clear();
            modifiers.Add(new CharacterStatModifier()
            {
                stat = CharacterStatType.AtkSpeed,
                flatBonus = lySkill3Data.bonusAttackSpeed,
            });

            modifiers.Add(new CharacterStatModifier()
            {
                stat = CharacterStatType.ATK,
                flatBonus = lySkill3Data.bonusAttackFlatDamage,
                percentBonus = lySkill3Data.bonusAttackPercentDamage,
            });

            modifiers.Add(new CharacterStatModifier()
            {
                stat = CharacterStatType.MoveSpeed,
                percentBonus = lySkill3Data.bonusMoveSpeedPercent,
            });
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            lySkill3Data = spellData as LySkill3Data;
        }

        protected override void DoSetSpellOwner(IArenaCharacter character)
        {
            base.DoSetSpellOwner(character);

            if(character != null)
            {
                lyHero = character as LyHero;
                // The bool test uses UnityEngine.Object's implicit conversion, which is false for
                // both null and destroyed objects.
                if(lyHero)
                {
                    // Assigned with =, which replaces any earlier handler on the hero.
                    lyHero.onNormalAttackSpellKill = OnNormalAttackKill;
                }

            }
        }

        protected override void TriggerCast()
        {
            base.TriggerCast();
            ApplyEffect(true);
        }

        protected override void FinishCast()
        {
            CheckAndUnlockCastMovement();
            CheckAndUnlockCastRotation();
            SpellOwner.SetCastingSpell(null);
            // Like the cast finish of the other channeled spells, this clears the casting spell
            // and keeps the buff running in Channeling.
            ChangeState((int)BaseSpellState.Channeling);
        }

        protected override void FinishChannel()
        {
            // Replaces the base finish entirely: the animation, the unlocks, the buff removal and
            // the move to Cooldown all happen here.
            PlayFinishChannelAnimation();
            CheckAndUnlockChannelMovement();
            CheckAndUnlockChannelRotation();
            ApplyEffect(false);
            ChangeState((int)BaseSpellState.Cooldown);
        }

        private void ApplyEffect(bool value)
        {
            // The kill bonus counter starts over both when the buff starts and when it ends.
            addedBonusTime = 0;
            (lyHero.GetNormalAttackSpell() as LyAttackSpell).SetEnhanced(value);

            if (value)
            {
                lyHero.AddStatModifiers(modifiers);
            }
            else
            {
                lyHero.RemoveStatModifiers(modifiers);
            }
        }

        private void OnNormalAttackKill()
        {
            // Once the cap is reached, further kills add nothing.
            if(addedBonusTime == lySkill3Data.maxBonusDuration)
            {
                return;
            }

            var previousBonusTime = addedBonusTime;
            // The total is capped: with a 1000 bonus and a 2500 cap, kills add 1000, 1000, then
            // 500.
            addedBonusTime = Mathf.Min(lySkill3Data.maxBonusDuration, addedBonusTime + lySkill3Data.killBonusDuration);
            Debug.Log($"before reduce channel time: {currentChannelTime}");
            // Only the newly granted part, the difference from the previous total, is subtracted
            // from currentChannelTime.
            currentChannelTime = currentChannelTime - (addedBonusTime - previousBonusTime);
            Debug.Log($"reduced channel time: {currentChannelTime}");
        }
    }
}
