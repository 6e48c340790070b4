/*
 * A destructible crate that adds hit points to a dynamic prop. Loading CratePropData sets MaxHP
 * and the destroy effect ID and starts the crate at full health. TakeDamage lowers CurrentHP with
 * a floor of zero, sends the new value to observers when run on the server, raises the damage
 * event and calls Die when HP reaches zero. Every HP change passes through DoSetCurrentHp, which
 * fires onHpChange. The sync data carries both HP values, so clients that join later see the
 * crate's current health.
 */
using System;
using System.Threading.Tasks;
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LevelCratePropSyncData : BaseDynamicPropSyncData 
    {
        public float maxHP;
        public float currentHP;
    }
    public class LevelCrateProp : BaseDynamicProp, IArenaAttackableEntity
    {
        public float MaxHP { get; protected set; }
        public float CurrentHP { get; protected set; }
        public Action onHpChange;
        private string destroyVfxId;
        public event EntityDieAction onUnitDie;
        public event ArenaEntityTakeDamageAction onUnitTakeDamage;
        public event ArenaEntityTakeDamageAction onUnitTakeHeal;

        #region Networking

        /// <summary>
        /// Replaces the base snapshot, so a joining client gets entity, prop and HP data in one
        /// RPC.
        /// </summary>
        protected override void ServerSyncData(NetworkConnection connection)
        {
            TargetRpcSyncCrateData(connection, CreateCrateSyncData());
        }
        [TargetRpc]
        private void TargetRpcSyncCrateData(NetworkConnection connection, LevelCratePropSyncData data)
        {
            ApplySyncEntityData(data);
            ApplySyncPropData(data);
            // ApplySyncPropData does not call LoadPropData, so HP is not reset to max, and the
            // synced values set here stand.
            ApplyCrateData(data);
        }
        #endregion
        private void ApplyCrateData(LevelCratePropSyncData data)
        {
            MaxHP = data.maxHP;
            DoSetCurrentHp(data.currentHP);
        }
        private void DoSetCurrentHp(float currentHP)
        {
            CurrentHP = currentHP;
            onHpChange?.Invoke();
        }
        protected LevelCratePropSyncData CreateCrateSyncData()
        {
            return new LevelCratePropSyncData()
            {
                id = ID,
                tag = Tag,
                isActivated = IsActivated,
                team = Team,
                name = Name,
                skinId = SelectedSkinId,
                propDataId = PropData.ID,
                maxHP = MaxHP,
                currentHP = CurrentHP,
            };
        }
        public override void LoadPropData(IMapPropData propData)
        {
            base.LoadPropData(propData);
            // Prop data of any other type leaves MaxHP and CurrentHP at their earlier values.
            // Those start at 0, and at 0 IsDead reports true.
            if (propData is CratePropData data)
            {
                MaxHP = data.MaxHP;
                destroyVfxId = data.DestroyVfxId;
                SetCurrentHp(MaxHP);                
            }
        }
        private void SetCurrentHp(float hp)
        {
            DoSetCurrentHp(hp);
            if (IsServer) ClientRpcSetCurrentHp(CurrentHP);
        }
        #region Attackable
        public bool CanDie()
        {
            // Liveness depends only on CurrentHP. At 0 or below, the crate cannot die again, take
            // damage or be targeted.
            return !IsDead();
        }

        public bool CanTakeDamage()
        {
            return !IsDead();
        }

        public bool CanTakeHeal()
        {
            return false;
        }

        public override bool CanBeTargeted()
        {
            return !IsDead();
        }

        public void Die(IArenaEntity suspect)
        {
            // Listeners are told first. Then a show-VFX event is posted at the crate's position,
            // using the destroy effect ID taken from the prop data.
            onUnitDie?.Invoke(suspect, this);
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(
                CoreGameplayEventID.ShowGameVfx,
                new ShowVfxData(destroyVfxId, Transform.Position, Quaternion.identity));
        }

        public bool IsDead()
        {
            return CurrentHP <= 0;
        }
        public async Task<bool> IsDeadAsync()
        {
            return CurrentHP <= 0;
        }

        public void TakeDamage(IArenaEntity from, float damage)
        {
            // Damage is subtracted with a floor of zero: a crate at 30 HP hit for 45 drops to 0,
            // which then triggers Die.
            SetCurrentHp(Mathf.Max(0, CurrentHP - damage));
            if (IsServer) ClientRpcSetCurrentHp(CurrentHP);
            onUnitTakeDamage?.Invoke(this, damage);
            if (CurrentHP == 0) Die(from);
        }
        /// <summary>
        /// Without BufferLast this reaches only the observers present at the time, so later joiners
        /// get HP from the sync data.
        /// </summary>
        [ObserversRpc]
        private void ClientRpcSetCurrentHp(float currentHP)
        {
            DoSetCurrentHp(currentHP);
        }
        public void TakeHeal(IArenaEntity from, float heal)
        {
        }

        public virtual float ReduceDamage(float inputDamage)
        {
            return inputDamage;
        }

        public virtual float AmplifyHeal(float inputHeal)
        {
            return inputHeal;
        }

        public virtual float GetMaxHp()
        {
            return MaxHP;
        }

        public virtual float GetCurrentHp()
        {
            return CurrentHP;
        }

        public virtual bool EvadeHit()
        {
            return false;
        }

        public virtual float GetAttackDamage()
        {
            return 0;
        }
        #endregion
    }
}
