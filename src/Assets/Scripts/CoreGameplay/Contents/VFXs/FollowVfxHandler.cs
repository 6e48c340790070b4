/*
 * Extends the networked effect so its graphic holder follows a bone of an entity, and hides the
 * model while that entity shows its bush graphic. On the server, Show records the entity,
 * subscribes to its death and tells observers to attach. Each client then finds the bone, falls
 * back to the entity's graphic holder, and waits for the model before setting its visibility.
 * Late-joining clients get the vfx ID and the entity together, unless the entity is missing or
 * dead. Every client frame copies the target's position onto the graphic holder.
 */
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class FollowVfxHandler : DefaultVfxHandler
    {
        /// <summary>
        /// Set by Show on the server and by the attach or sync RPCs on clients.
        /// </summary>
        protected ArenaEntity followEntity;

        /// <summary>
        /// The bone transform, or the entity's graphic holder when the bone is not found.
        /// </summary>
        private Transform followTarget;

        protected override void Update()
        {
            base.Update();
            // Following runs only on clients; base Update handles the lifetime on the server.
            if (IsClient)
            {
                FollowTarget();
            }
        }

        private void FollowTarget()
        {
            if (followTarget == null)
                return;

            if (VfxData == null)
                return;

            // Only position is copied; the holder's rotation is left unchanged.
            GraphicHolder.transform.position = followTarget.position;
        }

        protected override void RequestSyncData()
        {
            // A client that already got its target from the attach RPC does not ask again.
            if (followEntity != null)
                return;

            base.RequestSyncData();
        }

        protected override void ServerSyncData(NetworkConnection connection)
        {
            // There is no sync for a missing or dead entity, so a late joiner never shows an
            // effect that is about to end.
            if (VfxData == null || followEntity == null || (followEntity as IArenaCharacter)?.IsDead() == true)
                return;

            TargetRpcSyncDataFollow(connection, VfxData.ID, followEntity);
        }

        [TargetRpc]
        private void TargetRpcSyncDataFollow(NetworkConnection connection, string vfxId, ArenaEntity followEntity)
        {
            IArenaVfxData vfxData = AContentProvider.Instance.GetVfxData(vfxId);
            if (vfxData == null)
                return;
            InitializeVfx(vfxData);
            // The entity is set right after the model load has started; DoFollowTarget waits for
            // that model before setting its visibility.
            this.followEntity = followEntity;
            DoFollowTarget(followEntity, vfxData.AttachBoneName);
        }

        public override void Show(IArenaEntity followEntity)
        {
            base.Show(followEntity);
            this.followEntity = followEntity as ArenaEntity;
            // Subscribing to death makes the effect end together with its unit.
            if (followEntity is IArenaAttackableEntity attackableEntity)
            {
                attackableEntity.onUnitDie += OnUnitDie;
            }

            // VfxData must already be set, through InitializeVfx, because its bone name is read
            // here.
            if (this.followEntity != null && IsServer)
            {
                ClientRpcDoAttachTarget(this.followEntity, VfxData.AttachBoneName);
            }
        }

        private void OnUnitDie(IArenaEntity suspect, IArenaEntity victim)
        {
            Hide();
        }

        public override void Hide()
        {
            // Unsubscribes before base Hide despawns the object, so a later death does not call a
            // despawned handler.
            if (followEntity is IArenaAttackableEntity attackableEntity)
            {
                attackableEntity.onUnitDie -= OnUnitDie;
            }

            base.Hide();
        }

        [ObserversRpc]
        private void ClientRpcDoAttachTarget(ArenaEntity followEntity, string attachBoneName)
        {
            this.followEntity = followEntity;
            DoFollowTarget(followEntity, attachBoneName);
        }

        private async void DoFollowTarget(ArenaEntity followEntity, string attachBoneName)
        {
            if (followEntity == null)
            {
                return;
            }

            followTarget = followEntity.FindModelBone(attachBoneName);
            Debug.Log($"Follow target: {attachBoneName} {followTarget == null}");
            if (followTarget == null)
            {
                // An empty or unknown bone name falls back to the entity's graphic holder.
                followTarget = followEntity.GraphicHolder;
            }

            if (Model == null)
            {
                // Polls until the model from the async load is assigned.
                await UniTask.WaitUntil(() => Model != null);
            }

            // The model is active only while the entity is not showing its bush graphic.
            Model.SetActive(!followEntity.IsShowBushGraphic);
        }

        protected override void OnBushVisionChange(object obj)
        {
            base.OnBushVisionChange(obj);
            BushVisionHandler bushVisionHandler = (BushVisionHandler)obj;
            // Bush-vision events for other entities are ignored.
            if (bushVisionHandler == null || bushVisionHandler.Entity != followEntity)
                return;

            if (Model == null)
                return;
            Model.SetActive(!followEntity.IsShowBushGraphic);
        }

        protected override void OnModelFinishedLoad(GameObject model)
        {
            // If the model arrives before the entity is known, DoFollowTarget sets visibility
            // later.
            if (followEntity == null)
                return;

            Model.SetActive(!followEntity.IsShowBushGraphic);
        }
    }
}
