/*
 * Networked effect that follows an arena entity: on the server, Show records the entity,
 * subscribes to its death to hide, and tells all observers to parent the effect's graphic to a
 * bone of that entity. A client that asks for sync data later gets a targeted RPC with the effect
 * ID and entity instead, unless the effect has no data or entity or the attached character is
 * dead. Visibility of the loaded model tracks the entity's bush graphic flag, reapplied on load
 * and on bush vision changes.
 */
using CombatSystem.Core;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class AttachVfxHandler : DefaultVfxHandler
    {
        #region Variable
        /// <summary>
        /// Set on the server by Show and on clients by either attach RPC; null means there is
        /// nothing to follow yet.
        /// </summary>
        protected ArenaEntity attachEntity;
        #endregion

        #region Inherit Methods
        protected override void RequestSyncData()
        {
            // Both attach RPCs set attachEntity, so once one has arrived the base request no
            // longer runs.
            if (attachEntity != null)
            {
                return;
            }

            base.RequestSyncData();
        }

        protected override void ServerSyncData(NetworkConnection connection)
        {
            if (VfxData == null || attachEntity == null || (attachEntity as IArenaCharacter) is { } attachChar && attachChar.IsDead())
            {
                return;
            }

            TargetRpcSyncDataAttach(connection, VfxData.ID, attachEntity);
        }

        [TargetRpc]
        private void TargetRpcSyncDataAttach(NetworkConnection connection, string vfxId, ArenaEntity attachEntity)
        {
            // Only the ID crosses the network; the client resolves it to its own data and returns
            // if the ID is unknown.
            IArenaVfxData vfxData = AContentProvider.Instance.GetVfxData(vfxId);
            if (vfxData == null)
            {
                return;
            }

            InitializeVfx(vfxData);
            this.attachEntity = attachEntity;
            DoAttachTarget(attachEntity, vfxData.AttachBoneName);
        }

        public override void Show(IArenaEntity attachEntity)
        {
            base.Show(attachEntity);

            this.attachEntity = attachEntity as ArenaEntity;
            if (attachEntity is IArenaAttackableEntity attackableEntity)
            {
                attackableEntity.onUnitDie += OnUnitDie;
            }

            // Clients get their entity through this broadcast; the server already holds it from
            // the line above.
            if (this.attachEntity != null && IsServer)
            {
                ClientRpcDoAttachTarget(this.attachEntity, VfxData.AttachBoneName);
            }
        }

        private void OnUnitDie(IArenaEntity suspect, IArenaEntity victim)
        {
            Hide();
        }

        public override void Hide()
        {
            if (attachEntity is IArenaAttackableEntity attackableEntity)
            {
                attackableEntity.onUnitDie -= OnUnitDie;
            }

            base.Hide();
        }

        [ObserversRpc]
        private void ClientRpcDoAttachTarget(ArenaEntity attachEntity, string attachBoneName)
        {
            this.attachEntity = attachEntity;
            DoAttachTarget(attachEntity, attachBoneName);
        }

        protected virtual async void DoAttachTarget(IArenaEntity attachEntity, string attachBoneName)
        {
            if (attachEntity == null)
            {
                return;
            }

            // Falls back to the entity's graphic holder when the named bone is missing, then
            // zeroes the local pose so the effect sits exactly on the socket.
            Transform socket = attachEntity.FindModelBone(attachBoneName);
            if (socket == null)
            {
                socket = attachEntity.GraphicHolder;
            }

            GraphicHolder.SetParent(socket);
            GraphicHolder.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
            if (Model == null)
            {
                // The model may still be loading; this waits frame by frame until it exists so the
                // bush visibility below is applied to it.
                await UniTask.WaitUntil(() => Model != null);
            }

            Model.SetActive(!attachEntity.IsShowBushGraphic);
        }

        protected override void DoClientHide()
        {
            if (Model != null)
            {
                Object.Destroy(Model);
            }

            if (GraphicHolder != null)
            {
                Object.Destroy(GraphicHolder.gameObject);
            }
        }

        protected override void OnBushVisionChange(object obj)
        {
            if (attachEntity == null)
            {
                return;
            }

            base.OnBushVisionChange(obj);
            var bushVisionHandler = (BushVisionHandler)obj;
            Debug.Log("vfx bush change: " + bushVisionHandler.Entity.Name + " " +  attachEntity.name);
            if (bushVisionHandler == null
                || bushVisionHandler.Entity != attachEntity)
                return;

            if (Model == null)
                return;

            Model.SetActive(!attachEntity.IsShowBushGraphic);
        }

        protected override void OnModelFinishedLoad(GameObject model)
        {
            if (attachEntity == null)
            {
                return;
            }

            Model.SetActive(!attachEntity.IsShowBushGraphic);
        }
        #endregion
    }
}
