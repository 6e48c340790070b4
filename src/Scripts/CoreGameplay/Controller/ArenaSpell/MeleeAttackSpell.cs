/*
 * Makes the normal attack a melee cone. At the cast trigger frame it finds the entities inside a
 * cone around the selected direction and rolls evasion and crit for each valid one. It raises one
 * damage event per target and shows hit VFX for those not missed. Cast animations are gathered
 * from the primary clip and any extra clips and played in rotation, one per cast.
 */
using System.Collections.Generic;
using System.Linq;
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class MeleeAttackSpell : BaseArenaNormalAttackSpell
    {
        private IMeleeAttackSpellData meleeAttackSpellData;

        /// <summary>
        /// Index of the next clip in castAnimations; kept across casts and wrapped to zero when it
        /// runs past the end.
        /// </summary>
        protected int currentCastAnimationIndex;
        protected List<string> castAnimations;

        public override void SetActive(bool value)
        {
            base.SetActive(value);

            // Runs on both activation and deactivation, hiding the owner's bullet bar if it has
            // one.
            if (spellOwner.TryGetComponent<CharacterBulletBarHandler>(out var bulletBarHandler))
            {
                bulletBarHandler.ShowBulletBar(false);
            }
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            base.LoadSpellData(spellData);
            this.meleeAttackSpellData = SpellData as IMeleeAttackSpellData;
            castAnimations = new List<string>();

            if (!string.IsNullOrEmpty(SpellData.CastAnimation))
            {
                castAnimations.Add(SpellData.CastAnimation);
            }

            // Extra clips are appended after the primary one, skipping empty names, so the
            // rotation starts with the primary clip.
            if (meleeAttackSpellData != null && meleeAttackSpellData.AdditionalCastAnimations != null)
            {
                foreach (var animation in meleeAttackSpellData.AdditionalCastAnimations)
                {
                    if (string.IsNullOrEmpty(animation))
                    {
                        continue;
                    }
                    castAnimations.Add(animation);
                }
            }
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            this.meleeAttackSpellData = SpellData as IMeleeAttackSpellData;
        }
        protected override void TriggerCast()
        {
            ApplyAoe(SpellOwner.Transform.Position);
            base.TriggerCast();
        }

        protected virtual void ApplyAoe(Vector3 position)
        {
            // Radius is in thousandths of a unit and the angle is halved per side: AoeRadius 1500
            // and AoeAngle 90 give a 1.5 unit reach and 45 on either side.
            var overlappedEntities = OverlapsCone(position, meleeAttackSpellData.AoeRadius / 1000f, selectedDirection, meleeAttackSpellData.AoeAngle / 2);
            if (overlappedEntities == null)
            {
                return;
            }

            var validEntity = overlappedEntities.Where((entity) => ValidateTarget(entity)).ToList();
            // ToList runs every roll before any event is raised; null entries stand for entities
            // that cannot take damage.
            var takeDamageDatas = CalculateDamageOnEntities(validEntity).ToList();
            foreach (var takeDamageData in takeDamageDatas)
            {
                if (takeDamageData == null)
                {
                    continue;
                }

                RaiseTakeDamageEvent(takeDamageData);

                if (takeDamageData.isMissed)
                {
                    continue;
                }
                ShowHitVfx(takeDamageData.target);
            }
        }

        protected virtual void ShowHitVfx(IArenaEntity target)
        {
            if (target == null)
            {
                return;
            }
            // The effect is turned along the owner-to-target direction and is passed the target as
            // an ArenaCharacter, which is null for other entity types.
            var rotation = MathHelper.ConvertDirectionToQuaternionOXZ((target.Transform.Position - SpellOwner.Transform.Position));
            RaiseShowVfx(new ShowVfxData(meleeAttackSpellData.HitVfxId, target.Transform.Position, rotation, target as ArenaCharacter));
        }

        private IEnumerable<TakeDamageData> CalculateDamageOnEntities(IEnumerable<IArenaEntity> entities)
        {
            foreach (var entity in entities)
            {
                yield return CreateTakeDamageData(entity);
            }
        }

        protected virtual TakeDamageData CreateTakeDamageData(IArenaEntity entity)
        {
            if (!(entity is IArenaAttackableEntity && (entity as IArenaAttackableEntity).CanTakeDamage()))
            {
                return null;
            }
            var target = (IArenaAttackableEntity)entity;
            var damage = GetAttackDamage();
            var isCrit = false;
            // Evasion is decided by the target before the crit roll, and damage is still computed
            // for a miss.
            var isMissed = target.EvadeHit();
            if (CalculateCrit(SpellOwner.Stats.GetStatTotal(CharacterStatType.CritRate)))
            {
                isCrit = true;
                // A crit adds CritDmgRate times the damage, so 100 with CritDmgRate 0.5 becomes
                // 150 before the target's reduction, which is then floored at zero.
                damage += damage * SpellOwner.Stats.GetStatTotal(CharacterStatType.CritDmgRate);
            }
            damage = Mathf.Max(0, target.ReduceDamage(damage));
            return new TakeDamageData(SpellOwner, entity, damage, isCrit, isMissed);
        }

        #region Cast Animation

        protected override void PlayCastAnimation()
        {
            if (castAnimations.Count == 0)
            {
                return;
            }

            // Wraps the index even if the list shrank on reload; with three clips, successive
            // casts play indices 0, 1, 2, 0.
            if (currentCastAnimationIndex >= castAnimations.Count)
            {
                currentCastAnimationIndex = 0;
            }

            var castAnimation = castAnimations[currentCastAnimationIndex++];

            var attackSpeed = SpellOwner.Stats.GetStatTotal(CharacterStatType.AtkSpeed);
            SpellOwner.SetFloatAnimator(castAnimation + "_speed", attackSpeed);
            SpellOwner.TriggerAnimator(castAnimation);
        }
        #endregion
    }
}
