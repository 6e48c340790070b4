/*
 * Throws a fan of knife projectiles and resolves their hits. The aim comes from the input, else
 * from the nearest entity, else from the facing direction, and the owner turns that way as the
 * cast begins. When the cast triggers, one knife is spawned per configured count, each rotated by
 * an evenly spaced angle around the aim. Each knife's launch data is kept in a dictionary until
 * the knife dies. The knives' trigger callbacks filter what they touch, damaging attackable
 * targets and stopping against blocking props.
 */
using System.Collections.Generic;
using UnityEngine;
using Helper.Math;

namespace QuavoVan.CoreGameplay
{
    public class BuckSkill3 : HeroActiveSpell
    {
        protected BuckSkill3Data buckSkill3Data;
        /// <summary>
        /// An entry is added per spawned knife and removed in OnProjectileDie.
        /// </summary>
        protected Dictionary<IArenaProjectile, SpellExecuteData> knifeExecuteDatas = new();

        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            if (inputDirection.sqrMagnitude == 0)
            {
                // With no input, the nearest entity is used as the target, if one exists.
                inputTarget = FindNearestEntity();
                if (inputTarget == null)
                {
                    inputDirection = SpellOwner.Transform.FaceDirection;
                }
                else
                {
                    inputDirection = Vector3.Normalize(inputTarget.Transform.Position - SpellOwner.Transform.Position);
                }
            }

            selectedDirection = inputDirection;
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            buckSkill3Data = spellData as BuckSkill3Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            buckSkill3Data = spellData as BuckSkill3Data;
        }

        protected override void ChangeToCasting()
        {
            SpellOwner.SetRotation(MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            base.ChangeToCasting();
        }

        protected override void TriggerCast()
        {
            LaunchKnives();
            base.TriggerCast();
        }

        private void LaunchKnives()
        {
            // Every knife gets the same base direction, and the spread is added per index in
            // CreateKnife.
            var launchDirection = selectedDirection;
            for (var i = 0; i < buckSkill3Data.numberOfKnives; ++i)
            {
                var spellExecuteData = new SpellExecuteData()
                {
                    selectedDirection = launchDirection
                };
                CreateKnife(i, spellExecuteData);
            }
        }

        private void CreateKnife(int index, SpellExecuteData spellExecuteData)
        {
            // Rotates the base direction around the world up axis by this knife's fan angle.
            var direction = Quaternion.AngleAxis(CalculateRecoil(index), Vector3.up) *
                            spellExecuteData.selectedDirection;
            var positionOffset = GetProjectileOffsetPosition(direction, buckSkill3Data.knifePositionOffset);

            var position = SpellOwner.Transform.Position + positionOffset;
            var rotation = MathHelper.ConvertDirectionToQuaternionOXZ(direction);
            var projectileData = AContentProvider.Instance.GetProjectileData(buckSkill3Data.knifeId);
            var knife = AGameController.Instance.CreateProjectile(projectileData.EntityLogicController, position, rotation);
            // If the spawn fails, this knife is skipped and gets no dictionary entry.
            if (knife == null)
            {
                return;
            }

            knife.LoadProjectileData(projectileData);
            // The death and hit handlers are attached before the knife is initialized and
            // activated.
            knife.onDie += OnProjectileDie;
            knife.EntityCollider.ColliderDetector.onTriggerEnter += OnProjectileTriggerHit;
            knife.Initialize(position, rotation);
            knife.SetCurrentLifeTime(buckSkill3Data.knifeLifetime);
            knife.SetCurrentSpeed(buckSkill3Data.knifeSpeed);
            AGameController.Instance.AddEntityToManager(knife);
            knife.SetActivated(true);
            // Dictionary.Add throws if this projectile is still a key.
            knifeExecuteDatas.Add(knife, spellExecuteData);
        }

        private void OnProjectileDie(IArenaProjectile projectile)
        {
            knifeExecuteDatas.Remove(projectile);
        }

        private void OnProjectileTriggerHit(Collider collider, IEntityColliderDetector collisionDetector)
        {
            // Resolves the touched collider to an arena entity through its detector's actor,
            // ignoring anything without one.
            if (!collider.TryGetComponent<IEntityColliderDetector>(out var targetDetector))
            {
                return;
            }

            if (!targetDetector.GetActor().TryGetComponent<IArenaEntity>(out var arenaEntity))
            {
                return;
            }

            if (!ValidateTarget(arenaEntity))
            {
                return;
            }

            // The knife is found through the detector that raised the trigger.
            collisionDetector.GetActor().TryGetComponent<IArenaProjectile>(out var projectile);
            ApplyEffect(arenaEntity, projectile);
        }

        private void ApplyEffect(IArenaEntity entity, IArenaProjectile projectile)
        {
            // A damageable target takes the hit and the knife is removed there. A prop that blocks
            // bullets only removes the knife. Anything else lets the knife fly on.
            if (entity is IArenaAttackableEntity attackableEntity && attackableEntity.CanTakeDamage())
            {
                var damage = SpellData.FlatDamage + SpellOwner.Stats.GetStatTotal(CharacterStatType.ATK) * (SpellData.DamageScale / 100f);
                ApplyDamage(damage, entity);
                projectile.SetRemoved();
                ShowHitVfx(projectile.Transform.Position);
            }
            else if(entity is IStaticMapProp mapProp && mapProp.PreventBulletGoThrough)
            {
                projectile.SetRemoved();
                ShowHitVfx(projectile.Transform.Position);
            }
        }

        private void ShowHitVfx(Vector3 position)
        {
            RaiseShowVfx(new ShowVfxData(buckSkill3Data.knifeHitVfxId, position, Quaternion.identity));
        }

        protected float CalculateRecoil(int index)
        {
            // Centres the fan on the aim. For example, recoil 30 with 3 knives gives -10, 0 and 10
            // degrees, and a single knife gives 0.
            return (index + 0.5f) * buckSkill3Data.recoil / buckSkill3Data.numberOfKnives - buckSkill3Data.recoil / 2;
        }
        
        public override bool ValidateTarget(IArenaEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            // Props are accepted here so knives can reach the blocking check in ApplyEffect.
            // Everything else uses the base rule.
            if (entity is IStaticMapProp)
            {
                return true;
            }

            return base.ValidateTarget(entity);
        }
    }
}
