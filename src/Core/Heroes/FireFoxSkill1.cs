/*
 * A straight dash that leaves burning trails. BeginDash fixes the end point and turns its distance
 * into channelDuration. Each channel frame moves the owner and drops a trail projectile after
 * every distancePerTrail of travel. Trail trigger callbacks gather the valid entities standing in
 * any trail into hitEntities. LateRefresh applies the burn buff to that set on a fixed tick, then
 * clears it so entities still inside are gathered again. Deaths and trigger exits take entities
 * out before the next tick.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class FireFoxSkill1 : HeroActiveSpell
    {
        protected FoxSkill1Data foxSkill1Data;
        private int dashDistanceInterval;
        /// <summary>
        /// Maps each live trail to the direction and target it was spawned with. An entry is
        /// removed when its trail dies.
        /// </summary>
        protected Dictionary<IArenaProjectile, SpellExecuteData> trailDatas = new Dictionary<IArenaProjectile, SpellExecuteData>();
        /// <summary>
        /// Colliders already handled since the last burn tick. This list is cleared together with
        /// hitEntities on each tick.
        /// </summary>
        private readonly List<Collider> hitCollider = new List<Collider>();
        private readonly List<IArenaEntity> hitEntities = new List<IArenaEntity>();
        private float applyBuffTick = 0.05f;
        private float currentBuffTick = 0;

        
        public override void SetActive(bool value)
        {
            base.SetActive(value);
            if (value)
            {
                CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.CharacterDie,
                    OnCharacterDie);
            }
            else
            {
                CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.CharacterDie,
                    OnCharacterDie);
            }
        }

        protected override void ProcessExecuteData(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            // A zero input falls back to the owner's facing, so the dash always has a direction.
            if (inputDirection.sqrMagnitude == 0)
            {
                inputDirection = SpellOwner.Transform.FaceDirection;
            }
            selectedDirection = inputDirection;
        }
        
        protected override void FinishCast()
        {
            ChangeState((int)BaseSpellState.Channeling);
        }
        
        /// <summary>
        /// The base method is not called. This clears hits left from an earlier dash, then sets up
        /// the dash so channelDuration is known before channel time starts.
        /// </summary>
        protected override void ChangeToChanneling()
        {
            hitEntities.Clear();
            BeginDash();
            currentChannelTime = 0;
            CheckAndLockChannelMovement();
            CheckAndLockChannelRotation();
            PlayChannelAnimation();
        }

        protected void BeginDash()
        {
            SpellOwner.SetObjectLayer(foxSkill1Data.dashLayer.LayerIndex);
            SpellOwner.StopMovement();
            SpellOwner.SetRotation(Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(selectedDirection));
            // The end point is CastRange along the direction, then pulled back by ValidatePosition
            // using the owner's collider radius.
            Vector3 dashEndPosition = SpellOwner.Transform.Position + selectedDirection.normalized * foxSkill1Data.CastRange; 
            Vector3 newEndPosition = ValidatePosition(SpellOwner.Transform.Position, dashEndPosition, SpellOwner.EntityCollider.GetBoundaryRadius()); 
            dashDistanceInterval = 0;
            float distance = (newEndPosition - SpellOwner.Transform.Position).magnitude;
            // The duration scales with the clamped distance. Example: distance 5 and dashSpeed
            // 10000 give 5 × 1000 / 10 = 500.
            channelDuration = (int)(distance * 1000 / (foxSkill1Data.dashSpeed / 1000));
        }

        protected override void ChannelingUpdate(float delta)
        {
            base.ChannelingUpdate(delta);
            DashUpdate(delta);
        }

        protected override async void FinishChannel()
        {
            // The state changes to Cooldown at once. The movement and rotation locks and the
            // casting-spell reference are released 100 ms later, after the awaited UniTask delay.
            ChangeState((int)BaseSpellState.Cooldown);
            FinishDash();
            PlayFinishChannelAnimation();
            await UniTask.Delay(100);
            CheckAndUnlockChannelMovement();
            CheckAndUnlockChannelRotation();
            SpellOwner.SetCastingSpell(null);
        }
        
        protected virtual void FinishDash()
        {
            SpellOwner.SetObjectLayer(LayerMask.NameToLayer("Character"));
        }
        

        private void DashUpdate(float delta)
        {
            SpellOwner.Transform.MoveDirection(selectedDirection.normalized, foxSkill1Data.dashSpeed / 1000 );
            // Example: dashSpeed 10000 and delta 0.02 add 200 per frame, so with distancePerTrail
            // 600 a trail drops every third frame. Min clamps any overshoot, so the equality check
            // is reached and the excess is not carried toward the next trail.
            dashDistanceInterval = (int)Mathf.Min(dashDistanceInterval + foxSkill1Data.dashSpeed * delta, foxSkill1Data.distancePerTrail);
            if (dashDistanceInterval == foxSkill1Data.distancePerTrail)
            {
                dashDistanceInterval = 0;
                CreateTrail(new SpellExecuteData { selectedDirection = selectedDirection, selectedTarget = selectedTarget});
            }
        }
        
        protected void CreateTrail(SpellExecuteData spellExecuteData)
        {
            Vector3 pos = SpellOwner.Transform.Position;
            IProjectileData trailProjectileData = AContentProvider.Instance.GetProjectileData(foxSkill1Data.trailProjectileID);
            IArenaProjectile trail = AGameController.Instance.CreateProjectile(trailProjectileData.EntityLogicController, pos, Quaternion.identity);
            // If no projectile is created, no trail is recorded and no handlers are attached.
            if (trail == null)
            {
                return;
            }
            trail.LoadProjectileData(trailProjectileData);
            trail.onDie += OnProjectileDie;
            trail.EntityCollider.ColliderDetector.onTriggerStay += OnTrailTriggerStay;
            trail.EntityCollider.ColliderDetector.onTriggerExit += OnTrailTriggerExit;
            trail.Initialize(pos, Quaternion.identity);
            trail.SetCurrentLifeTime(foxSkill1Data.trailLifeTime);
            AGameController.Instance.AddEntityToManager(trail);
            trail.SetActivated(true);
            trailDatas.Add(trail, spellExecuteData);
        }

        private void OnProjectileDie(IArenaProjectile projectile)
        {
            trailDatas.Remove(projectile);
        }

        public override void LateRefresh(float lateDelta)
        {
            base.LateRefresh(lateDelta);
            ApplyBuffHitEntities(lateDelta);
        }

        private void ApplyBuffHitEntities(float lateDelta)
        {
            currentBuffTick += lateDelta;
            // Example: with lateDelta 0.02 the buff fires on the third call, at 0.06. The counter
            // then resets to 0, dropping the 0.01 overflow, and it resets even when no entity was
            // hit.
            if (currentBuffTick >= applyBuffTick)
            {
                if (hitEntities.Count > 0)
                {
                    for (int i = hitEntities.Count - 1; i >= 0; i--)
                    {
                        if (hitEntities[i] != null)
                        {
                            RaiseTakeBuffEvent(new TakeBuffData(SpellOwner, hitEntities[i],
                                foxSkill1Data.burnBuffID, null));    
                        }
                    }
                    // Clearing both lists lets the next OnTrailTriggerStay gather entities that
                    // are still inside. The burn therefore repeats every tick while an entity
                    // stands in a trail.
                    hitEntities.Clear();
                    hitCollider.Clear();
                }
                currentBuffTick = 0;
            }
        }
        
        private void OnTrailTriggerStay(Collider collider, IEntityColliderDetector collisionDetector)
        {
            if (hitCollider.Contains(collider))
            {
                return;
            }
            // The collider is marked before the component checks. A collider that isn't an arena
            // entity is therefore also skipped until the next tick.
            hitCollider.Add(collider);

            if (!collider.TryGetComponent<IEntityColliderDetector>(out var colliderDetector))
            {
                return;
            }

            if (!colliderDetector.GetActor().TryGetComponent<IArenaEntity>(out var entity))
            {
                return;
            }

            // An entity with several colliders, or one inside overlapping trails, is gathered only
            // once per tick.
            if (hitEntities.Contains(entity))
            {
                return;
            }

            if (!ValidateTarget(entity))
            {
                return;
            }
            
            hitEntities.Add(entity);
        }

        private void OnTrailTriggerExit(Collider collider, IEntityColliderDetector collisionDetector)
        {
            // An entity that leaves a trail before the tick is removed here, so it takes no burn
            // for that interval.
            hitCollider.Remove(collider);
            if (!collider.TryGetComponent<IEntityColliderDetector>(out var colliderDetector))
            {
                return;
            }

            if (!colliderDetector.GetActor().TryGetComponent<IArenaEntity>(out var entity))
            {
                return;
            }
            if (!ValidateTarget(entity))
            {
                return;
            }
            hitEntities.Remove(entity);
        }

        private void OnCharacterDie(object obj)
        {
            CharacterDieData characterDieData = (CharacterDieData)obj;
            
            // The victim is cast to ArenaEntity. A victim of any other type becomes null, and
            // nothing is removed.
            hitEntities.Remove(characterDieData.victim as ArenaEntity);
        }

        public override void Execute(Vector3 inputDirection, IArenaEntity inputTarget = null)
        {
            base.Execute(inputDirection, inputTarget);
        }

        /// <summary>
        /// The typed field is set before the base load. It is null when the data isn't
        /// FoxSkill1Data.
        /// </summary>
        public override void LoadSpellData(IArenaSpellData spellData)
        {
            foxSkill1Data = spellData as FoxSkill1Data;
            base.LoadSpellData(spellData);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            foxSkill1Data = spellData as FoxSkill1Data;
        }
    }
}
