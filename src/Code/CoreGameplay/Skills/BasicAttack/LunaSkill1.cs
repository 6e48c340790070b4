/*
 * Throws a carrot to an aimed point; when the carrot dies a time field spawns where it fell, and
 * valid entities inside receive the effect buff in 0.05 second batches. Trigger-stay callbacks
 * collect entities into hitEntities, while trigger-exit and character deaths remove them.
 * LateRefresh raises one buff event per collected entity each tick, then empties the lists so the
 * next tick re-collects whoever is still inside. The current carrot and field are tracked through
 * two key-value fields whose keys identify them when they die.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LunaSkill1 : HeroActiveSpell
    {
        protected LunaSkill1Data lunaSkill1Data;
        /// <summary>
        /// Pairs the live carrot with its launch data; the default pair with a null key means none.
        /// </summary>
        protected KeyValuePair<IArenaProjectile, SpellExecuteData> lunaCarrotData;
        protected KeyValuePair<IArenaProjectile, SpellExecuteData> timeFieldData;


        /// <summary>
        /// Colliders seen in the current tick, so each is inspected once per tick.
        /// </summary>
        private readonly List<Collider> hitCollider = new List<Collider>();
        private readonly List<IArenaEntity> hitEntities = new List<IArenaEntity>();
        /// <summary>
        /// Seconds between buff batches.
        /// </summary>
        private float applyBuffTick = 0.05f;
        private float currentBuffTick;
        public override void SetActive(bool value)
        {
            base.SetActive(value);
            // The CharacterDie listener follows the active state and is removed when the spell is
            // deactivated.
            if (value)
            {
                CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.CharacterDie, OnCharacterDie);
            }
            else
            {
                CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.CharacterDie, OnCharacterDie);
            }
        }
        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            if (inputDirection.sqrMagnitude == 0)
            {
                selectedPosition = spellOwner.Transform.Position;
            }
            else
            {
                // Input length scales the throw: magnitude 0.5 with CastRange 8 lands 4 units
                // away.
                selectedPosition = spellOwner.Transform.Position + inputDirection.normalized * SpellData.CastRange * inputDirection.magnitude;
            }
            selectedPosition.y = 0;
            selectedDirection = Vector3.Normalize(selectedPosition - spellOwner.Transform.Position);
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            lunaSkill1Data = spellData as LunaSkill1Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            lunaSkill1Data = spellData as LunaSkill1Data;
        }

        protected override void ChangeToCasting()
        {
            spellOwner.SetRotation(Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            base.ChangeToCasting();
        }
        protected override void TriggerCast()
        {
            // The carrot spawns before base.TriggerCast runs.
            LaunchCarrot(new SpellExecuteData { selectPosition = selectedPosition, selectedDirection = Vector3.Normalize(selectedPosition - spellOwner.Transform.Position) });
            base.TriggerCast();
        }
        private void LaunchCarrot(SpellExecuteData spellExecuteData)
        {
            Vector3 selectedDirection = spellExecuteData.selectedDirection;
            Vector3 projectileOffsetPosition = GetProjectileOffsetPosition(selectedDirection, lunaSkill1Data.launchCarrotOffset);
            Vector3 spawnPosition = spellOwner.Transform.Position + projectileOffsetPosition;
            Quaternion projectileRotation = Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection);
            IProjectileData projectileData = AContentProvider.Instance.GetProjectileData(lunaSkill1Data.carrotProjectileId);

            IArenaProjectile instance = AGameController.Instance.CreateProjectile(projectileData.EntityLogicController, spawnPosition, projectileRotation);
            if (instance == null) return;
            instance.LoadProjectileData(projectileData);
            instance.onDie += OnProjectileDie;
            instance.Initialize(spawnPosition, projectileRotation);
            if (instance is ParabolaProjectile parabolaProjectile)
            {
                parabolaProjectile.SetTargetPosition(spellExecuteData.selectPosition);
            }
            instance.SetCurrentLifeTime(-1);
            instance.SetCurrentSpeed(lunaSkill1Data.carrotProjectileSpeed);


            // Replaces any earlier carrot entry.
            lunaCarrotData = new KeyValuePair<IArenaProjectile, SpellExecuteData>(instance, spellExecuteData);
            AGameController.Instance.AddEntityToManager(instance);
            instance.SetActivated(true);
        }

        private void OnProjectileDie(IArenaProjectile projectile)
        {
            // Comparing keys tells which projectile died; a cleared pair has a null key and never
            // matches.
            if (lunaCarrotData.Key != null && projectile == lunaCarrotData.Key)
            {
                // The field appears where the carrot actually died.
                CreateTimeField(projectile.Transform.Position);
                lunaCarrotData = default;
                projectile.SetRemoved();
            }
            if (timeFieldData.Key != null && projectile == timeFieldData.Key)
            {
                timeFieldData = default;
                projectile.SetRemoved();
            }
        }
        private void CreateTimeField(Vector3 position)
        {
            IProjectileData projectileData = AContentProvider.Instance.GetProjectileData(lunaSkill1Data.timeFieldProjectileId);
            IArenaProjectile instance = AGameController.Instance.CreateProjectile(projectileData.EntityLogicController, position, Quaternion.identity);
            if (instance == null) return;

            instance.LoadProjectileData(projectileData);
            instance.Initialize(position, Quaternion.identity);
            instance.onDie += OnProjectileDie;
            instance.EntityCollider.ColliderDetector.onTriggerStay += OnTimeFieldTriggerStay;
            instance.EntityCollider.ColliderDetector.onTriggerExit += OnTimeFieldTriggerExit;
            instance.SetCurrentLifeTime(lunaSkill1Data.timeFieldProjectileLifeTime);
            timeFieldData = new KeyValuePair<IArenaProjectile, SpellExecuteData>(instance, new SpellExecuteData { selectPosition = position });
            AGameController.Instance.AddEntityToManager(instance);
            instance.SetActivated(true);
        }
        private void OnCharacterDie(object obj)
        {
            CharacterDieData characterDieData = (CharacterDieData)obj;
            // Drops a dead victim so the next batch doesn't buff it.
            hitEntities.Remove(characterDieData.victim as ArenaEntity);
        }
        public override void LateRefresh(float lateDelta)
        {
            base.LateRefresh(lateDelta);
            ApplyBuffHitEntities(lateDelta);
        }
        private void ApplyBuffHitEntities(float lateDelta)
        {
            currentBuffTick += lateDelta;
            // Accumulated from late-update deltas; at 60 frames per second a batch fires about
            // every third frame, and any overshoot is dropped when the counter resets.
            if (currentBuffTick >= applyBuffTick)
            {
                if (hitEntities.Count > 0)
                {
                    for (int i = hitEntities.Count - 1; i >= 0; i--)
                    {
                        if (hitEntities[i] != null)
                        {
                            RaiseTakeBuffEvent(new TakeBuffData(spellOwner, hitEntities[i], lunaSkill1Data.effectBuffId));
                        }
                    }
                    // After clearing, only entities reported again by trigger-stay in the next
                    // window get the next buff.
                    hitEntities.Clear();
                    hitCollider.Clear();
                }
                currentBuffTick = 0;
            }
        }
        private void OnTimeFieldTriggerStay(Collider collider, IEntityColliderDetector collisionDetector)
        {
            if (hitCollider.Contains(collider))
            {
                return;
            }
            // The collider is recorded before the checks, so one that fails them isn't re-examined
            // until the lists are cleared.
            hitCollider.Add(collider);
            if (!collider.TryGetComponent<IEntityColliderDetector>(out IEntityColliderDetector entityDetector)) { return; }
            if (!entityDetector.GetActor().TryGetComponent<IArenaEntity>(out IArenaEntity entity)) { return; }
            // An entity with several colliders is added once.
            if (hitEntities.Contains(entity)) { return; }

            //check character state
            if (!ValidateTarget(entity)) { return; }
            //should apply effects

            hitEntities.Add(entity);
        }
        private void OnTimeFieldTriggerExit(Collider collider, IEntityColliderDetector collisionDetector)
        {
            hitCollider.Remove(collider);
            if (!collider.TryGetComponent<IEntityColliderDetector>(out IEntityColliderDetector entityDetector)) { return; }
            if (!entityDetector.GetActor().TryGetComponent<IArenaEntity>(out IArenaEntity entity)) { return; }
            //check character state
            if (!ValidateTarget(entity)) { return; }
            // An entity that leaves before the tick misses that batch; leaving with any one of its
            // colliders removes it.
            hitEntities.Remove(entity);
        }


    }
}
