/*
 * Holds a character's current HP, virtual HP and projectile and bullet bonuses. The server sets HP
 * from the stat totals and broadcasts every HP change to observers. On the server, Initialize
 * subscribes to stat changes and fills HP to the stat maximum. Clients skip initialization and
 * accept the values they receive as given. The bonus setters only change the local instance and
 * send no RPC.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class CharacterAttributeController : ACharacterAttributeController
    {
        #region Members
        [SerializeField]
        protected float currentHP;
        [SerializeField]
        protected float currentVirtualHP;

        protected float flatProjectileSpeedBonus;
        protected float percentProjectileSpeedBonus;

        protected float flatProjectileLifeTimeBonus;
        protected float percentProjectileLifeTimeBonus;

        protected int flatBulletCountBonus;
        protected float percentBulletCountBonus;

        /// <summary>
        /// Assigned only on the server. It stays unset on clients, which is why the client HP path
        /// never reads it.
        /// </summary>
        protected ICharacterStats characterStats;

        #endregion // Members

        #region Properties

        public override float CurrentHP          => currentHP;
        public override float CurrentVirtualHP   => currentVirtualHP;

        public override float FlatProjectileSpeedBonus      => flatProjectileSpeedBonus;
        public override float PercentProjectileSpeedBonus   => percentProjectileSpeedBonus;

        public override float FlatProjectileLifeTimeBonus       => flatProjectileLifeTimeBonus;
        public override float PercentProjectileLifeTimeBonus    => percentProjectileLifeTimeBonus;

        public override int FlatBulletCountBonus        => flatBulletCountBonus;
        public override float PercentBulletCountBonus   => percentBulletCountBonus;

        #endregion // Properties

        #region Method

        /// <summary>
        /// Must run after the stats are initialized, because the starting HP is read from the HP
        /// stat total.
        /// </summary>
        public override void Initialize(ICharacterStats stats)
        {
            // Only the server may initialize and then handle any runtime updates
            // Clients will receive state updates via RPCs
            if (!IsServer)
            {
                return;
            }
            
            // Cache
            this.characterStats = stats;
            characterStats.onStatsChanged += OnStatsChanged;

            SetCurrentHp(characterStats.GetStatTotal(CharacterStatType.HP));
        }

        /// <summary>
        /// Empty hook called whenever the cached stats raise onStatsChanged, for subclasses to
        /// override.
        /// </summary>
        protected virtual void OnStatsChanged() { }
        public override void FixedRefresh(float fixedDelta) { }

        public override void LateRefresh(float lateDelta) { }

        public override void Refresh(float delta) { }

        /// <summary>
        /// On the server the value is clamped first, and the clamped CurrentHP is what is sent. For
        /// example, with max HP 100, SetCurrentHp(130) stores 100 and clients receive 100. Called
        /// on a client, it only sets the local value, unclamped.
        /// </summary>
        public override void SetCurrentHp(float newHp)
        {
            DoSetCurrentHp(newHp, IsServer);
            
            if (IsServer)
            {
                ClientRpcSetCurrentHp(CurrentHP);
            }
        }

        [ObserversRpc]
        private void ClientRpcSetCurrentHp(float newHp) => DoSetCurrentHp(newHp, false);

        /// <summary>
        /// The clamp uses the live HP total, so HP is capped at the current maximum and held at or
        /// above 0. Clients take the value unchanged because they have no stats reference.
        /// </summary>
        protected virtual void DoSetCurrentHp(float newHp, bool asServer)
        {
            currentHP = asServer ? Mathf.Clamp(newHp, 0, characterStats.GetStatTotal(CharacterStatType.HP)) : newHp;
            
            RaiseCurrentHpChanged(currentHP);
        }

        /// <summary>
        /// Same flow as SetCurrentHp, but with no upper bound. For example, -20 becomes 0 on the
        /// server before it is broadcast.
        /// </summary>
        public override void SetCurrentVirtualHp(float newHp)
        {
            DoSetCurrentVirtualHp(newHp, IsServer);
            
            if (IsServer)
            {
                ClientRpcSetCurrentVirtualHp(CurrentVirtualHP);
            }
        }

        [ObserversRpc]
        private void ClientRpcSetCurrentVirtualHp(float newHp) => DoSetCurrentVirtualHp(newHp, false);
        
        protected virtual void DoSetCurrentVirtualHp(float newHp, bool asServer)
        {
            currentVirtualHP = asServer ? Mathf.Max(0, newHp) : newHp;
            
            RaiseCurrentVirtualHpChanged(currentVirtualHP);
        }

        /// <summary>
        /// This is the only bonus setter that raises a change event.
        /// </summary>
        public override void SetFlatBulletCountBonus(int value)
        {
            flatBulletCountBonus = value;

            RaiseFlatBulletCountBonusChanged(flatBulletCountBonus);
        }

        public override void SetFlatProjectileLifeTimeBonus(float value) => flatProjectileLifeTimeBonus = value;

        public override void SetFlatProjectileSpeedBonus(float value) => flatProjectileSpeedBonus = value;

        /// <summary>
        /// Takes an int but stores it in a float field.
        /// </summary>
        public override void SetPercentBulletCountBonus(int value) => percentBulletCountBonus = value;

        public override void SetPercentProjectileLifeTimeBonus(float value) => percentProjectileLifeTimeBonus = value;

        public override void SetPercentProjectileSpeedBonus(float value) => percentProjectileSpeedBonus = value;

        #endregion // Method
    }
}
