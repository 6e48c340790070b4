/*
 * Represents a collectible power-up whose definition comes from IPowerUpEntityData. The
 * authoritative side sets it up with InitializePowerUpEntity, which stores the data, sizes the
 * collider and loads the graphic. Other clients receive only the data id in a sync reply, resolve
 * it through the content provider, and then do the same setup. When an actor with a
 * PowerUpCollector touches the trigger, the entity is handed to that collector unless it is
 * already marked collected.
 */
using System;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class PowerUpEntitySyncData : BaseArenaEntitySyncData
    {
        public string powerUpDataId;
    }

    public class PowerUpEntity : ArenaEntity
    {
        public bool IsCollected { get; protected set; }

        public IPowerUpEntityData PowerUpData { get; protected set; }

        /// <summary>
        /// Clients that already have data skip the sync request; the host always goes through the
        /// base request.
        /// </summary>
        protected override void CheckAndRequestSyncData()
        {
            if (PowerUpData == null || IsHost)
            {
                base.CheckAndRequestSyncData();
            }
        }

        public void SetCollected()
        {
            IsCollected = true;
        }

        /// <summary>
        /// Sends nothing once the power-up is collected or before its data is set, so the requester
        /// gets no power-up reply.
        /// </summary>
        protected override void ServerSyncData(NetworkConnection connection)
        {
            if (IsCollected || PowerUpData == null)
            {
                return;
            }
            TargetRpcSyncPowerUpData(connection, new PowerUpEntitySyncData()
            {
                id = ID,
                tag = Tag,
                isActivated = IsActivated,
                name = Name,
                powerUpDataId = PowerUpData.ID
            });
        }

        [TargetRpc]
        void TargetRpcSyncPowerUpData(NetworkConnection connection, PowerUpEntitySyncData data)
        {
            // Base entity fields are applied first, so id and activation are set before the
            // power-up data is resolved.
            ApplySyncEntityData(data);
            ApplySyncPowerUpData(data);
        }

        void ApplySyncPowerUpData(PowerUpEntitySyncData data)
        {
            // The data is looked up by id; the collider is sized after the graphic load has
            // started.
            PowerUpData = AContentProvider.Instance.GetPowerUpEntityData(data.powerUpDataId);
            InitializeGraphic();
            ApplyColliderData(PowerUpData.ColliderSize);
        }

        public void InitializePowerUpEntity(IPowerUpEntityData powerUpData)
        {
            LoadPowerUpData(powerUpData);
            InitializeGraphic();
        }

        void LoadPowerUpData(IPowerUpEntityData powerUpData)
        {
            PowerUpData = powerUpData;
            ApplyColliderData(powerUpData.ColliderSize);
        }

        protected virtual void InitializeGraphic()
        {
            // Loads with skin 0 and the data's offsets; the returned task is not awaited.
            LoadGraphic(PowerUpData.ModelCode, PowerUpData.AnimatorCode, 0, PowerUpData.GraphicPositionOffset, PowerUpData.GraphicRotationOffset);
        }

        protected override void OnDetectTriggerEnter(Collider collider, IEntityColliderDetector detector)
        {
            if (IsRemoved)
            {
                return;
            }
            // Uses the entering collider's own detector, not the detector argument.
            if (!collider.TryGetComponent(out IEntityColliderDetector entityColliderDetector))
            {
                return;
            }

            if (entityColliderDetector.GetActor().TryGetComponent(out PowerUpCollector powerUpCollector))
            {
                if (IsCollected)
                {
                    return;
                }
                powerUpCollector.CollectPowerUp(this);
            }
        }

        protected async override System.Threading.Tasks.Task DoLoadGraphic(string modelPath, string animatorPath, int skinId, Vector3 graphicPositionOffset, Quaternion graphicRotationOffset)
        {
            var graphicLoader = ArenaServiceLocator.GetService<CombatSystem.Core.IGraphicLoader>();
            try
            {
                GameObject modelPrefab = await graphicLoader.LoadMapPropModelAsync(modelPath);

                RuntimeAnimatorController animatorController = null;
                if (!String.IsNullOrEmpty(animatorPath))
                {
                    animatorController = await graphicLoader.LoadAnimatorAsync(animatorPath);
                }

                GameObject modelObject = GameObject.Instantiate(modelPrefab, this.graphicHolder);
                modelObject.transform.SetLocalPositionAndRotation(graphicPositionOffset, graphicRotationOffset);

                // An Animator is added only when a controller was loaded and the model has none. A
                // model without an Animator and without a controller passes null to SetAnimator.
                modelObject.TryGetComponent(out Animator animator);

                if (animatorController != null &&
                    animator == null)
                {
                    animator = modelObject.AddComponent<Animator>();
                }

                this.Animator.SetAnimator(animator, animatorController);

                InitGraphic(modelObject);

                // The old model is destroyed only after the new one is built and initialized, so a
                // load that throws leaves the previous model in place.
                if (this.Model != null)
                {
                    GameObject.Destroy(this.Model);
                }
                this.Model = modelObject;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
    }
}
