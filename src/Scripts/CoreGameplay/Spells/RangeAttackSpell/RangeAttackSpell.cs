/*
 * Implements a magazine-based ranged normal attack: each cast spends bullets and fires one or more
 * projectiles, and an empty magazine sends the spell into a reload state that refills it one
 * bullet at a time. The bullet count is a SyncVar set on the server. Every change raises
 * onBulletChanged locally and, from the server, on all observers through an RPC, which is what
 * CharacterBulletBarHandler listens to. Each projectile is spawned through the game controller
 * with the direction and target captured at launch. Its trigger hits are filtered down to valid
 * targets before the damage and removal rules apply.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class RangeAttackSpell : BaseArenaNormalAttackSpell, IRangeNormalAttackSpell
    {
        public int CurrentBulletCount => SyncAccessor_currentBulletCount;
        public int CurrentReloadTime => currentReloadTime;

        protected IRangeAttackSpellData rangeAttackSpellData;

        protected int               reloadTime;
        protected int               maxBulletCount;
        protected int               currentReloadTime;
        [SyncVar] public int        currentBulletCount;
        public int SyncAccessor_currentBulletCount => currentBulletCount;

        /// <summary>
        /// Maps each live projectile to the direction and target it was fired with; entries are
        /// added in CreateProjectile and dropped when the projectile dies.
        /// </summary>
        protected Dictionary<IArenaProjectile, SpellExecuteData> rangeExecuteDatas = new Dictionary<IArenaProjectile, SpellExecuteData>();

        public event OnBulletChanged onBulletChanged;

        public override void SetActive(bool value)
        {
            base.SetActive(value);
            // The owner's bar handler is optional; without one, activation still happens and no
            // bar is shown.
            if (spellOwner.TryGetComponent<CharacterBulletBarHandler>(out var bulletBarHandler))
            {
                bulletBarHandler.ShowBulletBar(value, this);
            }
        }

        protected void RaiseBulletChanged(int currentBulletCount, int maxBulletCount)
        {
            onBulletChanged?.Invoke(currentBulletCount, maxBulletCount);
        }

        protected override void ServerSyncData(NetworkConnection connection)
        {
            base.ServerSyncData(connection);
            // Sends a newly synced client the current and max counts so its bullet bar starts
            // correct instead of waiting for the next change.
            TargetRpcSyncBulletCount(connection, this.CurrentBulletCount, this.maxBulletCount);
        }

        [TargetRpc]
        private void TargetRpcSyncBulletCount(NetworkConnection connection, int currentBulletCount, int maxBulletCount)
        {
            RaiseBulletChanged(currentBulletCount, maxBulletCount);
        }

        public override void LoadSpellData(IArenaSpellData spellData)
        {
            base.LoadSpellData(spellData);
            this.rangeAttackSpellData = this.SpellData as IRangeAttackSpellData;
            this.maxBulletCount      = this.GetMaxBulletsCount();
            // Loading spell data always refills the magazine to the computed maximum.
            this.SetCurrentBulletCount(this.maxBulletCount);
        }

        protected override void ApplySyncSpellData(BaseArenaSpellSyncData data)
        {
            base.ApplySyncSpellData(data);
            this.rangeAttackSpellData = this.SpellData as IRangeAttackSpellData;
        }

        public override bool CanCast()
        {
            return base.CanCast() && CurrentBulletCount > 0;
        }

        public override void ChangeState(int nextState)
        {
            // Entering Reload recomputes the per-bullet reload time from current stats and zeroes
            // the timer.
            if (nextState == RangeAttackSpellState.Reload)
                this.ChangeToReload();
            base.ChangeState(nextState);
        }

        public override void Refresh(float delta)
        {
            if (this.CurrentState == RangeAttackSpellState.Reload)
                this.ReloadUpdate(delta);
            base.Refresh(delta);
        }

        protected override void IdleUpdate(float delta)
        {
            base.IdleUpdate(delta);
        }

        protected virtual void ReloadUpdate(float delta)
        {
            // The timer counts milliseconds: delta is converted from seconds and the sum is
            // clamped to reloadTime, so any time past the boundary within one frame is discarded.
            // With reloadTime 500 and frames of 0.2 s, the timer reads 200, 400, then 500, which
            // grants one bullet and restarts from 0 with a freshly computed reloadTime.
            this.currentReloadTime = (int)Mathf.Min(this.currentReloadTime + delta * TimeHelper.MILLISECONDS_PER_SECOND, this.reloadTime);
            if (this.currentReloadTime == this.reloadTime)
            {
                this.currentReloadTime = 0;
                this.reloadTime        = this.CalculateReloadTime();

                this.SetCurrentBulletCount(this.SyncAccessor_currentBulletCount + 1);

                // Reload keeps adding one bullet per cycle until the magazine reaches the maximum
                // as computed now, then returns to Idle.
                if (this.CurrentBulletCount == this.GetMaxBulletsCount())
                {
                    this.FinishReload();
                }
            }
        }

        protected virtual void FinishReload()
        {
            this.SpellOwner.SetCastingSpell(null);
            ChangeState((int)NormalAttackSpellState.Idle);
        }

        protected override void TriggerCast()
        {
            // Bullets are paid on the trigger, before any projectile exists, and PayBullets floors
            // the count at zero.
            this.PayBullets();
            this.LaunchBullets();
            base.TriggerCast();
        }

        protected virtual async void LaunchBullets(CancellationToken cancellationToken = default)
        {
            // Direction and target are copied up front, so a delayed burst keeps firing along the
            // launch-time aim even if the selection changes during the awaits.
            var direction           = this.selectedDirection;
            var target              = this.selectedTarget;
            
            for (int i = 0; i < this.rangeAttackSpellData.BulletPerLaunch; i++)
            {
                this.CreateProjectile(i, new SpellExecuteData { selectedDirection = direction, selectedTarget = target });

                // A positive DelayPerBullet is awaited in milliseconds after each bullet,
                // including the last, spreading the burst over several frames; the method is async
                // void, so the caller does not wait for it.
                if (this.rangeAttackSpellData.DelayPerBullet > 0)
                    await UniTask.Delay(this.rangeAttackSpellData.DelayPerBullet, cancellationToken: cancellationToken);
            }
        }

        protected virtual void CreateProjectile(int index, SpellExecuteData spellExecuteData)
        {
            var recoil         = CalculateRecoil(index);
            var launchDirection = Quaternion.AngleAxis(recoil, Vector3.up) * spellExecuteData.selectedDirection.normalized;

            var projectileOffSetPosition = this.GetProjectileOffsetPosition(launchDirection, this.rangeAttackSpellData.BulletPositionOffset);
            var launchPoint              = this.SpellOwner.Transform.Position + projectileOffSetPosition;

            var rotation   = Helper.Math.MathHelper.ConvertDirectionToQuaternionOXZ(launchDirection);
            var projectileData = AContentProvider.Instance.GetProjectileData(this.rangeAttackSpellData.BulletID);
            var projectile     = AGameController.Instance.CreateProjectile(projectileData.EntityLogicController, launchPoint, rotation);
            
            // A null projectile from the controller skips everything else, so no handlers or
            // dictionary entry are created for it.
            if (projectile == null)
                return;            
            
            projectile.LoadProjectileData(projectileData);
            projectile.onDie += this.OnProjectileDie;            
            projectile.EntityCollider.ColliderDetector.onTriggerEnter += OnProjectileTriggerHit;
            projectile.Initialize(launchPoint, rotation);
            projectile.SetCurrentLifeTime(this.CalculateBulletLifeTime());
            projectile.SetCurrentSpeed(this.CalculateBulletSpeed());            
            AGameController.Instance.AddEntityToManager(projectile);
            projectile.SetActivated(true);     
            
            this.rangeExecuteDatas.Add(projectile, spellExecuteData);
        }

        private void OnProjectileTriggerHit(Collider collider, IEntityColliderDetector collisionDetector)
        {
            // A hit counts only if the collider carries an entity collider detector whose actor is
            // an IArenaEntity that passes ValidateTarget.
            if (!collider.TryGetComponent<IEntityColliderDetector>(out var detector))            
                return;
            
            if (!detector.GetActor().TryGetComponent<IArenaEntity>(out var target))            
                return;

            if (!this.ValidateTarget(target))            
                return;

            collisionDetector.GetActor().TryGetComponent<IArenaProjectile>(out var projectile);
            this.ApplyEffect(target, projectile);
        }

        protected virtual void ApplyEffect(IArenaEntity entity, IArenaProjectile projectile)
        {
            var takeDamageData = DoApplyDamageEffect(entity);

            if (takeDamageData != null)
            {
                this.RaiseTakeDamageEvent(takeDamageData);

                // A missed hit still raises the damage event but leaves the projectile flying.
                if (takeDamageData.isMissed)
                    return;
            }

            // Static props stop the bullet only when they block bullets; any other entity,
            // including one that could not take damage, removes it.
            if (entity is IStaticMapProp prop)
            {
                if (prop.PreventBulletGoThrough)
                {
                    projectile.SetRemoved();
                    return;
                }
            }
            else
            {
                projectile.SetRemoved();
            }
        }

        protected virtual TakeDamageData DoApplyDamageEffect(IArenaEntity entity)
        {
            var target = entity as IArenaAttackableEntity;
            if (target == null || !target.CanTakeDamage())
                return null;

            var damage   = GetAttackDamage();
            var isCrit   = false;
            // Evasion is rolled before crit, and damage is still computed on a miss; the miss is
            // carried in the result for the caller to act on.
            var isMissed = target.EvadeHit();

            if (this.CalculateCrit(this.SpellOwner.Stats.GetStatTotal(CharacterStatType.CritRate)))
            {
                isCrit = true;
                // Crit adds damage times CritDmgRate: 100 damage at rate 0.5 becomes 150, before
                // the target's reduction and the floor at zero.
                damage += damage * this.SpellOwner.Stats.GetStatTotal(CharacterStatType.CritDmgRate);
            }

            damage = Mathf.Max(0, target.ReduceDamage(damage));
            return new TakeDamageData(this.SpellOwner, entity, damage, isCrit, isMissed);
        }

        private int CalculateBulletSpeed()
        {
            // Base speed plus flat bonus plus base times the percent bonus as a fraction,
            // truncated: base 10, flat 2 and percent 0.5 give 17. Lifetime below uses the same
            // formula.
            return (int)(this.rangeAttackSpellData.BulletStartSpeed + this.SpellOwner.Attributes.FlatProjectileSpeedBonus + this.rangeAttackSpellData.BulletStartSpeed * spellOwner.Attributes.PercentProjectileSpeedBonus);
        }

        private int CalculateBulletLifeTime()
        {
            return (int)(this.rangeAttackSpellData.BulletStartLifeTime + this.SpellOwner.Attributes.FlatProjectileLifeTimeBonus + this.rangeAttackSpellData.BulletStartLifeTime * this.SpellOwner.Attributes.PercentProjectileLifeTimeBonus);
        }

        protected float CalculateRecoil(int index)
        {
            if (this.rangeAttackSpellData.UseRandomRecoil)
            {
                // Random spread picks a magnitude up to half the Recoil. The integer
                // Random.Range(-1, 1) returns -1 or 0 and Mathf.Sign maps 0 to 1, so the bullet
                // goes to one side or the other.
                return Random.Range(0f, rangeAttackSpellData.Recoil / 2) * Mathf.Sign(Random.Range(-1, 1));
            }
            else
            {
                // Fixed spread centers each bullet in an equal slice of the Recoil cone: with
                // Recoil 30 and three bullets, indices 0, 1 and 2 get -10, 0 and 10 degrees.
                return (index + 0.5f) * this.rangeAttackSpellData.Recoil / this.rangeAttackSpellData.BulletPerLaunch - rangeAttackSpellData.Recoil / 2;
            }
        }

        private void OnProjectileDie(IArenaProjectile projectile)
        {
            rangeExecuteDatas.Remove(projectile);
        }

        protected override void FinishCast()
        {
            this.SpellOwner.SetCastingSpell(null);

            this.CheckAndUnlockCastMovement();
            this.CheckAndUnlockCastRotation();

            // An empty magazine goes straight to Reload; any remaining bullet leads to the normal
            // cooldown.
            if (this.SyncAccessor_currentBulletCount == 0)
            {
                this.ChangeState(RangeAttackSpellState.Reload);
            }
            else
            {
                this.ChangeState((int)NormalAttackSpellState.Cooldown);                
            }
        }

        protected virtual void PayBullets()
        {
            this.SetCurrentBulletCount(Mathf.Max(0, this.SyncAccessor_currentBulletCount - this.rangeAttackSpellData.BulletCost));
        }

        public virtual void SetCurrentBulletCount(int value)
        {            
            // The SyncVar is assigned and the local event raised on every peer that calls this.
            // Only the server also broadcasts, so clients that never call it still refresh their
            // bars.
            this.currentBulletCount = value;
            this.RaiseBulletChanged(this.CurrentBulletCount, this.maxBulletCount);
            if (IsServer)
            {
                this.ClientRpcSetCurrentBulletCount(this.CurrentBulletCount, this.maxBulletCount);
            }
        }

        [ObserversRpc]
        private void ClientRpcSetCurrentBulletCount(int currentBulletCount, int maxBulletCount)
        {
            this.RaiseBulletChanged(currentBulletCount, maxBulletCount);
        }

        protected virtual void ChangeToReload()
        {
            this.reloadTime        = this.CalculateReloadTime();
            this.currentReloadTime = 0;
        }

        /// <summary>
        /// Reload_Speed acts as a multiplier on the data's ReloadTime, truncated to whole
        /// milliseconds; a result of 0 makes ReloadUpdate grant a bullet every frame.
        /// </summary>
        protected int CalculateReloadTime()
        {
            var reloadSpeedRate = SpellOwner.Stats.GetStatTotal(CharacterStatType.Reload_Speed);
            return (int)(this.rangeAttackSpellData.ReloadTime * reloadSpeedRate);
        }

        public virtual int GetMaxBulletsCount()
        {
            // Only the server recomputes the maximum from the data and the owner's bonuses, with
            // the percent bonus divided by 100; other peers return whatever maxBulletCount already
            // holds.
            if (IsServer)
            {                
                var flatBulletCount    = SpellOwner.Attributes.FlatBulletCountBonus; 
                var percentBulletCount = SpellOwner.Attributes.PercentBulletCountBonus; 
                maxBulletCount         = (int)((this.rangeAttackSpellData.MaxBulletCount + flatBulletCount) * (1 + percentBulletCount / 100));
            }

            return maxBulletCount;
        }
    }
}
