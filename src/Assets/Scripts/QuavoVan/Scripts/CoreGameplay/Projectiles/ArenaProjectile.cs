/*
 * Networked projectile base built on FishNet: it holds speed, lifetime, the projectile data and
 * the entity that fired it. On the spawning side LoadProjectileData must run before Initialize,
 * because Initialize loads the graphic from ProjectileData. A connection the server syncs gets a
 * ProjectileSyncData through a target RPC instead, looks the data up again by id through the
 * content provider and rebuilds graphic and collider from it. Refresh counts the lifetime down and
 * removes the projectile at zero, and SetSource mirrors the source to observers when run on the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CombatSystem.Core;
using FishNet.Connection;
using FishNet.Object;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ArenaProjectile : ArenaEntity, IArenaProjectile
    {
        public int CurrentSpeed { get; protected set; }
        public int CurrentLifeTime { get; protected set; }
        public IProjectileData ProjectileData { get; protected set; }
        public IArenaEntity Source => source;
        
        /// <summary>
        /// Stored as ArenaEntity; SetSource casts with as, so a source of any other IArenaEntity
        /// type ends up null here and in Source.
        /// </summary>
        protected ArenaEntity source;

        /// <summary>
        /// Raised only through RaiseDie, with the dying projectile as argument.
        /// </summary>
        public event ProjectileEvent onDie;

        /// <summary>
        /// Snapshot for one client; ProjectileData must be set, since only its ID is sent and the
        /// receiver looks the data up again.
        /// </summary>
        protected ProjectileSyncData CreateProjectileSyncData()
        {
            return new ProjectileSyncData()
            {
                id = ID,
                tag = Tag,
                isActivated = IsActivated,
                name = Name,
                projectileDataId = ProjectileData.ID,
                source = source,
            };
        }

        protected override void ServerSyncData(NetworkConnection connection)
        {
            TargetRpcSyncProjectileData(connection, CreateProjectileSyncData());
        }

        [TargetRpc]
        private void TargetRpcSyncProjectileData(NetworkConnection connection, ProjectileSyncData data)
        {
            // Entity fields go first, then the projectile fields that need the looked-up data.
            ApplySyncEntityData(data);
            ApplySyncProjectileData(data);
        }

        private void ApplySyncProjectileData(ProjectileSyncData data)
        {
            // The data is resolved before the graphic and the collider, because both read
            // ProjectileData.
            ProjectileData = AContentProvider.Instance.GetProjectileData(data.projectileDataId);
            source = data.source;
            InitializeGraphic();
            ApplyColliderData(ProjectileData.ColliderSize);
        }

        protected void InitializeGraphic()
        {
            // Always passes 1 as the skin id, together with the model, animator and offset values
            // from the data.
            LoadGraphic(ProjectileData.ModelCode, ProjectileData.AnimatorCode, 1, ProjectileData.GraphicPositionOffset, ProjectileData.GraphicRotationOffset);
        }

        protected override async Task DoLoadGraphic(string modelPath, string animatorPath, int skinId, Vector3 graphicPositionOffset, Quaternion graphicRotationOffset)
        {
            var graphicLoader = ArenaServiceLocator.GetService<IGraphicLoader>();
            try
            {
                //Load model
                var modelPrefab = await graphicLoader.LoadProjectileModelAsync(modelPath);

                //Load to scene
                if (modelPrefab == null)
                {
                    // A missing prefab returns early and leaves the current Model untouched.
                    return;
                }

                var model = Instantiate(modelPrefab, transform.position, transform.rotation);
                model.transform.SetParent(graphicHolder);
                model.transform.SetLocalPositionAndRotation(graphicPositionOffset, graphicRotationOffset);
                // The new model is placed under graphicHolder at the data offsets and kept
                // inactive until its animator is set and InitGraphic has run.
                model.SetActive(false);

                //Load animator controller
                RuntimeAnimatorController animatorController = null;

                if (!string.IsNullOrEmpty(animatorPath))
                {
                    animatorController = await graphicLoader.LoadAnimatorAsync(animatorPath);
                }

                //Get or add animator
                model.TryGetComponent(out Animator animator);

                // An Animator is added only when a controller was loaded and the model has none;
                // with no animator path the model's own animator, or null, is passed on with a
                // null controller.
                if (animatorController != null && animator == null)
                {
                    animator = model.AddComponent<Animator>();
                }

                //Set animator controller
                Animator.SetAnimator(animator, animatorController);

                //Do some stuff in init model step
                InitGraphic(model);

                //Destroy old model
                if (Model != null)
                {
                    // The old model is destroyed only after the new one is fully set up, so an
                    // exception earlier in the load keeps the previous graphic.
                    Destroy(Model);
                }

                //Apply new model
                Model = model;
                Model.SetActive(true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override void Initialize(Vector3 position, Quaternion rotation)
        {
            // ProjectileData must already be loaded here, because InitializeGraphic reads it.
            base.Initialize(position, rotation);
            InitializeGraphic();
        }
        
        public virtual void LoadProjectileData(IProjectileData projectileData)
        {
            // Does not load the graphic; that happens in Initialize or on the client sync path.
            ProjectileData = projectileData;
            SetName(projectileData.Name);
            // The additional-data hook runs before the collider is applied; the base hook does
            // nothing.
            LoadAdditionalData(projectileData.AdditionalData);
            ApplyColliderData(projectileData.ColliderSize);
        }

        public virtual void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalDatas)
        {
        }

        public override void Refresh(float delta)
        {
            if (!IsActivated)
            {
                return;
            }

            // Lifetime drops by delta times TimeHelper.MILLISECONDS_PER_SECOND, floored at 0 and
            // truncated to int; if that constant is 1000, 500 with delta 0.0166 becomes 483.
            CurrentLifeTime = (int)Mathf.Max(CurrentLifeTime - delta * TimeHelper.MILLISECONDS_PER_SECOND, 0);

            if (CurrentLifeTime == 0)
            {
                // A lifetime that is already 0 removes the projectile on its first active refresh.
                SetRemoved();
                return;
            }
        }

        public virtual void SetCurrentLifeTime(int lifeTime)
        {
            CurrentLifeTime = lifeTime;
        }

        public virtual void SetCurrentSpeed(int speed)
        {
            CurrentSpeed = speed;
        }

        protected virtual void RaiseDie()
        {
            onDie?.Invoke(this);
        }

        public virtual void SetSource(IArenaEntity source)
        {
            this.source = source as ArenaEntity;

            // Only the server forwards the value; a client calling this changes just its own copy.
            if (IsServer)
            {
                ClientRpcSetSource(this.source);
            }
        }

        [ObserversRpc]
        private void ClientRpcSetSource(ArenaEntity source)
        {
            this.source = source;
        }
    }
}
