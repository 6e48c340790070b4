/*
 * Implements a healing pad prop. After LoadPropData sets it up from HealingPointPropData, Refresh
 * counts up a cooldown; when the cooldown is reached, the pad becomes ready and the server tells
 * observers to turn on the ready VFX. The first entity staying in the trigger that can take heal
 * uses up the charge. It is healed by a percentage of its max HP, passed through its heal
 * amplifier, and the heal and VFX are posted on the core gameplay dispatcher. Late joiners get the
 * current ready state through ServerSyncData and a targeted RPC.
 */
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LevelHealingPointProp : BaseDynamicProp
    {
        /// <summary>
        /// All of these stay at their defaults until LoadPropData receives a HealingPointPropData.
        /// </summary>
        private float cooldown;
        private float healingPercent;
        private float currentCooldown;
        private bool isHealingReady;
        private string healingPointTriggerVfxId;
        
        [SerializeField] private GameObject healingOnVfx;

        protected override void ServerSyncData(NetworkConnection connection)
        {
            // CreateHealingPointSyncData reads PropData.ID, so the sync is skipped until prop data
            // has been loaded.
            if (PropData == null)
            {
                return;
            }

            TargetRpcSyncHealingPointData(connection, CreateHealingPointSyncData());
        }

        /// <summary>
        /// Sent to the one connection only. It applies the base entity fields, then the prop
        /// fields, then the ready flag that toggles the VFX.
        /// </summary>
        [TargetRpc]
        private void TargetRpcSyncHealingPointData(
            NetworkConnection connection,
            LevelHealingPointPropSyncData data)
        {
            ApplySyncEntityData(data);
            ApplySyncPropData(data);
            ApplySyncHealingPointData(data);
        }

        private void ApplySyncHealingPointData(LevelHealingPointPropSyncData data)
        {
            DoShowHealingStatus(data.isHealingReady);
        }
        
        protected LevelHealingPointPropSyncData CreateHealingPointSyncData()
        {
            return new LevelHealingPointPropSyncData()
            {
                id = ID,
                isActivated = IsActivated,
                team = Team,
                name = Name,
                skinId = SelectedSkinId,
                propDataId = PropData.ID,
                isHealingReady = isHealingReady
            };
        }
        
        /// <summary>
        /// The base load always runs. Only a HealingPointPropData sets the cooldown and percent,
        /// and each such load resets the pad to not ready with no cooldown counted.
        /// </summary>
        public override void LoadPropData(IMapPropData propData)
        {
            base.LoadPropData(propData);

            if (propData is HealingPointPropData healingPointPropData)
            {
                cooldown = healingPointPropData.CooldownTime;
                healingPercent = healingPointPropData.HpHealingPercent;
                currentCooldown = 0.0f;
                isHealingReady = false;
                healingPointTriggerVfxId = healingPointPropData.HealingTriggerVfxId;
            }
        }
        
        private void DoShowHealingStatus(bool isHealingReady)
        {
            healingOnVfx.gameObject.SetActive(isHealingReady);
        }
        
        /// <summary>
        /// Refresh does nothing while the prop is inactive or already ready, so no cooldown builds
        /// up while a charge is waiting.
        /// </summary>
        public override void Refresh(float delta)
        {
            if (!IsActivated)
            {
                return;
            }

            if (isHealingReady)
            {
                return;
            }

            // Clamping with Mathf.Min lets the exact equality test below hit. For example, with a
            // cooldown of 5 and a delta of 0.3 each time, the seventeenth call gives min(5, 5.1) =
            // 5, so the pad turns ready. With a cooldown of 0, the first active Refresh makes the
            // pad ready.
            currentCooldown = Mathf.Min(cooldown, currentCooldown + delta);

            if (currentCooldown == cooldown)
            {
                isHealingReady = true;
                currentCooldown = 0.0f;
                ShowHealingStatus();
            }
        }

        /// <summary>
        /// Only the server sends the RPC. On a client that runs Refresh, this call changes no
        /// visuals.
        /// </summary>
        private void ShowHealingStatus()
        {
            if (IsServer)
            {
                ClientRpcSyncHealingStatus(isHealingReady);
            }
        }

        [ObserversRpc]
        private void ClientRpcSyncHealingStatus(bool isHealingReady)
        {
            DoShowHealingStatus(isHealingReady);
        }

        protected override void OnDetectTriggerStay(Collider collider, IEntityColliderDetector collisionDetector)
        {
            // This is checked first so that an entity standing in the trigger does nothing until
            // the pad is ready again.
            if (!isHealingReady)
            {
                return;
            }
            
            if (collider.TryGetComponent<IEntityColliderDetector>(out var detector) &&
                detector.GetActor().TryGetComponent<IArenaAttackableEntity>(out var attackableEntity))
            {
                if (!attackableEntity.CanTakeHeal())
                {
                    return;
                }

                // The charge is used up before healing, so later stay callbacks in the same ready
                // period return early, and only one entity is healed per charge.
                isHealingReady = false;
                ShowHealingStatus();
                HealTarget(attackableEntity);
            }
        }

        private void HealTarget(IArenaAttackableEntity entity)
        {
            // For example, healingPercent 25 and max HP 400 give 25 / 100 * 400 = 100 before
            // amplification. The pad posts the amplified amount as an event and does not change HP
            // itself here.
            var healAmount = healingPercent / 100 * entity.GetMaxHp();
            var amplifiedHeal = entity.AmplifyHeal(healAmount);

            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.EntityTakeHeal,
                new TakeHealData(this, entity as IArenaEntity, amplifiedHeal));
            
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.ShowGameVfx,
                new ShowVfxData(healingPointTriggerVfxId, Transform.Position, Quaternion.identity, null));
        }
    }
}
