/*
 * Turns ShowGameVfx events from the gameplay event dispatcher into spawned visual effects. Awake
 * subscribes and OnDestroy unsubscribes, so the handler runs only while the component exists. Each
 * event's effect definition is looked up by id. On the server, an effect whose definition is not
 * networked is sent to observers through an RPC, and each of them builds it locally. In every
 * other case the effect is built right here.
 */
using System;
using CombatSystem.Core;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class CoreGameplayEventVfxService : NetworkBehaviour
    {

        protected virtual void Awake()
        {
            CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.ShowGameVfx, OnShowGameVfx);
        }

        protected virtual void OnDestroy()
        {
            CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.ShowGameVfx, OnShowGameVfx);

        }

        protected virtual void OnShowGameVfx(object obj)
        {
            // A payload of any other type makes this cast throw.
            ShowVfxData showVfxData = (ShowVfxData)obj;

            if (string.IsNullOrEmpty(showVfxData.vfxId))
                return;

            IArenaVfxData vfxData = AContentProvider.Instance.GetVfxData(showVfxData.vfxId);
            if (vfxData == null)
                return;

            // Networked definitions, and any call made off the server, skip the RPC and build the
            // effect directly.
            if (!vfxData.UseNetwork && IsServer)
            {
                ClientRpcShowVfxData(showVfxData, TimeUtil.ToTimestampSeconds(DateTime.UtcNow));
            }
            else
            {
                DoShowVfx(showVfxData, vfxData);
            }
        }

        [ObserversRpc]
        void ClientRpcShowVfxData(ShowVfxData showVfxData, long serverTimestamp)
        {
            // Only the id travels over the wire, and each receiver resolves the definition again.
            IArenaVfxData vfxData = AContentProvider.Instance.GetVfxData(showVfxData.vfxId);

            DoShowVfx(showVfxData, vfxData);
        }

        private static void DoShowVfx(ShowVfxData showVfxData, IArenaVfxData vfxData)
        {
            IArenaVfxHandler vfxHandler = AGameController.Instance.CreateVfx(vfxData.ControllerPath, vfxData.UseNetwork, showVfxData.position, showVfxData.rotation);

            if (vfxHandler == null)
                return;

            // The handler is initialized before the requester's callback and shown after it, so
            // the callback gets a ready handler and can act before the effect appears.
            vfxHandler.InitializeVfx(vfxData);

            showVfxData.createdVfxHandler?.Invoke(vfxHandler);

            vfxHandler.Show(showVfxData.attachTarget);
        }
    }
}
