/*
 * Builds map props from the PropPlaceHolder children under this object, removes those placeholders
 * on clients, and hands out spawn points in turn. InitializeLevel always runs the prop-building
 * pass, and when IsServer is true it also tells observers to strip their placeholders. A client
 * that starts later asks the server through ServerRpcRequestSyncData. The server answers that
 * connection alone with TargetRpcSyncData, so the late client strips its own copies too. The only
 * mutable state is the spawn point index, which advances on each call.
 */
using UnityEngine;
using QuavoVan.CoreGameplay;
using FishNet.Connection;
using FishNet.Object;

namespace QuavoVan.SolePvpGameplay
{
    public class ArenaPvpMapController : NetworkBehaviour
    {
        [SerializeField]
        Transform[] spawnPoints;
        /// <summary>
        /// Next spawn point to return; with three points successive calls give indexes 0, 1, 2, 0,
        /// 1 and so on.
        /// </summary>
        int nextSpawnPointIndex;

        /// <summary>
        /// Needs at least one assigned spawn point: with an empty array the index is reset to 0 and
        /// the access throws.
        /// </summary>
        public Transform GetSpawnPoint()
        {
            if (nextSpawnPointIndex >= spawnPoints.Length)
            {
                nextSpawnPointIndex = 0;
            }

            return spawnPoints[nextSpawnPointIndex++];
        }

        public override void OnStartClient()
        {
            base.OnStartClient();
            // LocalConnection is sent so the server's reply is targeted back at this client only.
            ServerRpcRequestSyncData(LocalConnection);
        }

        /// <summary>
        /// RequireOwnership = false lets any client call this on an object it does not own.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcRequestSyncData(NetworkConnection connection)
        {
            TargetRpcSyncData(connection);
        }

        [TargetRpc]
        private void TargetRpcSyncData(NetworkConnection connection)
        {
            DoClientInitialize();
        }

        public void InitializeLevel()
        {
            ServerInitializeLevel();
            if (IsServer)
            {
                ClientRpcInitializeLevel();
            }
        }

        void ServerInitializeLevel()
        {
            // Every pass over the children sees nested placeholders as well, and a
            // PowerUpDropPlaceHolder is found here because it derives from PropPlaceHolder.
            var propPlaceHolders = transform.GetComponentsInChildren<PropPlaceHolder>();
            if (propPlaceHolders is null) return;
            foreach (var ph in propPlaceHolders)
            {
                if (ph == null) continue;
                CreatePropAt(ph);
            }
        }

        void CreatePropAt(PropPlaceHolder placeHolder)
        {
            Vector3 propPosition = placeHolder.transform.position;
            Quaternion rotation = placeHolder.transform.rotation;
            var shouldReplacePropId = placeHolder.shouldReplacePropId;
            // Position, rotation and id are copied first. The later reads of propSkinId and the
            // PowerUpDropPlaceHolder component still work because Unity's Destroy takes effect at
            // the end of the frame.
            Destroy(placeHolder.gameObject);

            var propData = AContentProvider.Instance.GetMapPropData(shouldReplacePropId);
            // When no data exists for the id, no prop is created, but the placeholder is still
            // removed.
            if (propData == null) return;
            var mapProp = AGameController.Instance.CreateMapProp(propData.EntityLogicController, propPosition, rotation);
            if (mapProp == null) return;
            mapProp.InitializeProp(propData, placeHolder.propSkinId);
            mapProp.Initialize(propPosition, rotation);
            mapProp.SetTeam(ArenaTeam.Neutral);
            mapProp.SetName(propData.Name);
            if (placeHolder.TryGetComponent<PowerUpDropPlaceHolder>(out var powerUpDropPlaceHolder))
            {
                // The drop list is handed to a handler on the prop's container, and the handler
                // posts a CreatePowerUp event when the prop dies.
                mapProp.GetContainer().AddComponent<PowerUpDropHandler>().SetPowerUpIds(powerUpDropPlaceHolder.powerUpIdsShouldDrop);
            }

            // The prop is registered only after its data, skin, transform, neutral team and name
            // are all set.
            AGameController.Instance.AddEntityToManager(mapProp);
        }

        [ObserversRpc]
        void ClientRpcInitializeLevel()
        {
            DoClientInitialize();
        }

        void DoClientInitialize()
        {
            // Clients only delete the placeholders here and create no props, so no placeholder
            // object is left standing in their scene.
            var propPlaceHolders = transform.GetComponentsInChildren<PropPlaceHolder>();
            if (propPlaceHolders is null) return;
            foreach (var ph in propPlaceHolders)
            {
                if (ph == null) continue;
                Destroy(ph.gameObject);
            }
        }
    }
}
