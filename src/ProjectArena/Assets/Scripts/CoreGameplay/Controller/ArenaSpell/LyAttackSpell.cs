/*
 * Adds an enhanced mode to the melee attack. While isEnhanced is set, the cone hit at the trigger
 * frame is replaced by a slash projectile. The slash flies along the selected direction with the
 * lifetime and speed from lyAttackData. It damages each valid entity its collider enters through
 * the inherited CreateTakeDamageData. A kill by a slash invokes onKillEnemy. SetEnhanced can be
 * called at any time and takes effect on the next trigger frame.
 */
using System.Collections.Generic;
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LyAttackSpell : MeleeAttackSpell
    {
        /// <summary>
        /// Maps each live slash projectile to the direction and position it was fired with; entries
        /// are added on creation and removed in OnProjectileDie.
        /// </summary>
        private Dictionary<IArenaProjectile, SpellExecuteData> rangeExecuteDatas = new Dictionary<IArenaProjectile, SpellExecuteData>();

        public System.Action onKillEnemy;

        public override void SetActive(bool value)
        {
            base.SetActive(value);
            // The die listener is registered only while active and removed on deactivation, so an
            // inactive spell does not observe deaths.
            if (value)
            {
                CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.CharacterDie, OnEntityDie);
            }
            else
            {
                CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.CharacterDie, OnEntityDie);
            }
        }

        private void OnEntityDie(object obj)
        {
            var dieData = (CharacterDieData)obj;
            if (dieData == null)
            {
                return;
            }

            // Deaths matter only while enhanced, and the one case acted on, the owner being the
            // recorded killer, is only logged.
            if (!isEnhanced)
            {
                return;
            }

            if (dieData.suspect == this.SpellOwner)
            {
                Debug.Log("reset buff skill");
            }

        }

        private ScriptableLyMeleeAttackSpell lyAttackData;
        private bool isEnhanced;

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            base.LoadSpellData(spellData);
            lyAttackData = SpellData as ScriptableLyMeleeAttackSpell;
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            lyAttackData = SpellData as ScriptableLyMeleeAttackSpell;
        }

        public void SetEnhanced(bool value)
        {
            this.isEnhanced = value;
        }

        protected override void TriggerCast()
        {
            base.TriggerCast();
        }

        protected override void ApplyAoe(Vector3 position)
        {
            // Called from the melee TriggerCast with the owner's position, so an enhanced cast
            // fires a slash instead of the cone check and deals no immediate damage.
            if (isEnhanced)
            {
                EnhancedAoe(position);
            }
            else
            {
                base.ApplyAoe(position);
            }
        }

        private void EnhancedAoe(Vector3 position)
        {
            CreateProjectileData(new SpellExecuteData()
            {
                selectedDirection = this.selectedDirection,
                selectPosition = position,
            });
        }
        private void CreateProjectileData(SpellExecuteData spellExecuteData)
        {
            // The spawn point is the cast position moved by an offset computed from the selected
            // direction and slashPositionOffset, and the rotation faces that direction.
            Vector3 projectileOffsetPosition = GetProjectileOffsetPosition(spellExecuteData.selectedDirection, lyAttackData.slashPositionOffset);
            var position = spellExecuteData.selectPosition + projectileOffsetPosition;
            var quaternion = MathHelper.ConvertDirectionToQuaternionOXZ(spellExecuteData.selectedDirection);

            var projectileData = AContentProvider.Instance.GetProjectileData(lyAttackData.slashProjectileId);
            var projectile = AGameController.Instance.CreateProjectile(projectileData.EntityLogicController, position, quaternion);

            if (projectile == null)
            {
                return;
            }

            projectile.LoadProjectileData(projectileData);

            // Both handlers are attached before the projectile is activated, so a hit right after
            // activation already reaches OnProjectileHit.
            projectile.onDie += OnProjectileDie;
            projectile.EntityCollider.ColliderDetector.onTriggerEnter += OnProjectileHit;

            projectile.Initialize(position, quaternion);
            projectile.SetCurrentLifeTime(lyAttackData.slashLifeTime);
            projectile.SetCurrentSpeed(lyAttackData.slashSpeed);
            AGameController.Instance.AddEntityToManager(projectile);

            projectile.SetActivated(true);

            // Dictionary.Add throws if the same projectile is still a key, so a projectile must
            // have passed through OnProjectileDie before it can be tracked again.
            rangeExecuteDatas.Add(projectile, spellExecuteData);
        }

        private void OnProjectileDie(IArenaProjectile projectile)
        {
            rangeExecuteDatas.Remove(projectile);
        }

        private void OnProjectileHit(Collider collider, IEntityColliderDetector collisionDetector)
        {
            // A hit counts only when the collider carries an entity collider detector whose actor
            // is an arena entity that passes ValidateTarget; anything else is ignored.
            if (!collider.TryGetComponent<IEntityColliderDetector>(out var entityColliderDelegate))
            {
                return;
            }
            if (!entityColliderDelegate.GetActor().TryGetComponent<IArenaEntity>(out var entity))
            {
                return;
            }
            if (!ValidateTarget(entity))
            {
                return;
            }

            //Projectiles refer to this spell
            collisionDetector.GetActor().TryGetComponent<IArenaProjectile>(out var projectile);

            ApplyEffect(entity, projectile);
        }

        private void ApplyEffect(IArenaEntity entity, IArenaProjectile projectile)
        {
            //check and apply effect
            var takeDamageData = CreateTakeDamageData(entity);
            if (takeDamageData == null)
            {
                return;
            }

            // The kill check runs right after the damage event, so onKillEnemy fires only if the
            // target is already dead by then; a missed hit still raises the event but shows no
            // VFX.
            RaiseTakeDamageEvent(takeDamageData);
            CheckAndRaiseKillEntity(entity);

            if (!takeDamageData.isMissed)
            {
                ShowHitVfx(entity);
            }
        }

        private void CheckAndRaiseKillEntity(IArenaEntity entity)
        {
            if (!(entity != SpellOwner && entity is IArenaCharacter))
            {
                return;
            }
            var character = (IArenaCharacter)entity;
            if (!character.IsDead())
            {
                return;
            }

            onKillEnemy?.Invoke();
        }
    }
}
