/*
 * A networked, data-driven map prop. LoadPropData copies the walkable and bullet-blocking flags,
 * layer, collider size and additional data from an IMapPropData, and InitializeProp then loads the
 * skinned model. Clients that join receive a snapshot through a targeted RPC, and
 * ApplySyncPropData rebuilds the same state by looking up the prop data by ID through the content
 * provider. On the server, team changes are also sent as a buffered observers RPC, so later
 * joiners still get the latest team.
 */
using System.Threading.Tasks;
using CombatSystem.Core;
using FishNet.Connection;
using FishNet.Object;
using FishNet.Transporting;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BaseDynamicProp : ArenaEntity, IDynamicMapProp
    {
        public bool Walkable { get; protected set; }
        public bool PreventBulletGoThrough { get; protected set; }
        public int SelectedSkinId { get; protected set; }
        public IMapPropData PropData { get; protected set; }
        public ArenaTeam Team { get; protected set; }

        #region Networking

        protected override void CheckAndRequestSyncData()
        {
            // A client that already holds prop data skips the request. The base request runs only
            // when data is still missing or when this instance is the host.
            if (PropData == null || IsHost) base.CheckAndRequestSyncData();
        }
        protected override void ServerSyncData(NetworkConnection connection)
        {
            TargetRpcSyncPropData(connection, CreatePropSyncData());
        }
        [TargetRpc]
        private void TargetRpcSyncPropData(NetworkConnection connection, BaseDynamicPropSyncData data)
        {
            // Entity fields go first. ApplySyncPropData then resolves the prop data ID that the
            // graphic and collider steps depend on.
            ApplySyncEntityData(data);
            ApplySyncPropData(data);
        }

        #endregion
        protected void ApplySyncPropData(BaseDynamicPropSyncData data)
        {
            // PropData must be set first, because InitializeGraphic and ApplyColliderData both
            // read it.
            PropData = AContentProvider.Instance.GetMapPropData(data.propDataId);
            SelectedSkinId = data.skinId;
            SetTeam(data.team);
            InitializeGraphic();
            ApplyColliderData(PropData.ColliderSize);
        }
        public override void ApplyColliderData(IColliderSize colliderSize)
        {
            base.ApplyColliderData(colliderSize);
            // A walkable prop's collider becomes a trigger, so units pass through it but are still
            // detected. Other collider controllers are left as the base set them.
            if (EntityCollider is LevelPropColliderController controller && controller.PropCollider != null)
                controller.PropCollider.isTrigger = PropData.Walkable;
        }
        protected BaseDynamicPropSyncData CreatePropSyncData()
        {
            // Reads PropData.ID, so this can only run after prop data has been loaded.
            return new BaseDynamicPropSyncData()
            {
                id = ID,
                tag = Tag,
                isActivated = IsActivated,
                team = Team,
                name = Name,
                skinId = SelectedSkinId,
                propDataId = PropData.ID,
            };
        }
        public virtual void InitializeProp(IMapPropData propData, int skinId)
        {
            SelectedSkinId = skinId;
            // The skin ID is stored before loading, because InitializeGraphic reads SelectedSkinId
            // to choose the model.
            LoadPropData(propData);
            InitializeGraphic();
        }
        protected virtual void InitializeGraphic()
        {
            LoadGraphic(PropData.ModelCode, PropData.AnimatorCode, SelectedSkinId, PropData.GraphicPositionOffset, PropData.GraphicRotationOffset);
        }

        public virtual void LoadAdditionalData(System.Collections.Generic.IEnumerable<KeyValuePairData> additionalDatas) { }

        public virtual void LoadPropData(IMapPropData propData)
        {
            PropData = propData;
            Walkable = propData.Walkable;
            PreventBulletGoThrough = propData.PreventBulletGoThrough;
            SetObjectLayer(propData.ObjectLayer.LayerIndex);
            ApplyColliderData(PropData.ColliderSize);
            LoadAdditionalData(PropData.AdditionalData);
        }

        protected override async Task DoLoadGraphic(string modelPath, string animatorPath,
            int skinId, Vector3 graphicPositionOffset,
            Quaternion graphicRotationOffset)
        {
            IGraphicLoader graphicLoader = ArenaServiceLocator.GetService<IGraphicLoader>();
            try
            {
                // The skin ID is padded to two digits and appended, so model code Box with skin 3
                // loads Box_03.
                GameObject modelPrefab = await graphicLoader.LoadMapPropModelAsync(modelPath + "_" + skinId.ToString("00"));
                RuntimeAnimatorController animatorController = null;
                // A null or empty animator path skips the animator load and leaves the controller
                // null.
                if (!string.IsNullOrEmpty(animatorPath))
                {
                    animatorController = await graphicLoader.LoadAnimatorAsync(animatorPath);
                }
                GameObject modelObject = Object.Instantiate(modelPrefab, graphicHolder);
                modelObject.transform.SetLocalPositionAndRotation(graphicPositionOffset, graphicRotationOffset);
                // An Animator is added only when the model has none and a controller was loaded.
                // Otherwise animator may stay null and is passed on to SetAnimator as it is.
                if (!modelObject.TryGetComponent(out Animator animator))
                {
                    if (animatorController != null)
                        animator = modelObject.AddComponent<Animator>();
                }
                Animator.SetAnimator(animator, animatorController);
                InitGraphic(modelObject);
                // The old model is destroyed only after the new one is built, so a load that
                // throws earlier leaves the old model in place.
                if (Model != null) Destroy(Model);
                Model = modelObject;
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
        }

        public virtual bool CanBeTargeted()
        {
            return false;
        }
        #region Networking

        public virtual void SetTeam(ArenaTeam team)
        {
            Team = team;
            // Only the server broadcasts. A client calling SetTeam changes just its own local
            // value.
            if (IsServer) ClientRpcSetTeam(team);
        }

        /// <summary>
        /// BufferLast keeps the last call, so observers that arrive later still receive the current
        /// team.
        /// </summary>
        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetTeam(ArenaTeam team)
        {
            Team = team;
        }

        #endregion
    }
}
