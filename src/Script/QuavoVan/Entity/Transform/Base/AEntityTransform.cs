/*
 * Abstract networked transform for an entity. Subclasses implement the position, rotation and
 * movement methods. When the object starts on a client, that client sends a server RPC with its
 * own connection, and the server hands that connection to DoRequestSync, which does nothing unless
 * a subclass overrides it to send state back.
 */
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
    public abstract class AEntityTransform : NetworkBehaviour, IEntityTransform
    {
        public abstract Vector3 Position { get; }
        public abstract Quaternion Rotation { get; }
        public abstract Vector3 FaceDirection { get; }

        public abstract void AIWarpPosition(Vector3 position);
        public abstract Transform GetTransform();
        public abstract void MoveDirection(Vector3 direction, float speed);
        public abstract void MoveToPosition(Vector3 destination, float speed);
        public abstract void RotateTo(Quaternion rotation, float speed);
        public abstract void SetPosition(Vector3 position);
        public abstract void SetRotation(Quaternion rotation);
        
        public override void OnStartClient()
        {
            base.OnStartClient();
            // LocalConnection is this client's own connection, which tells the server whom to
            // answer.
            ServerRpcRequestSync(LocalConnection);
        }

        /// <summary>
        /// RequireOwnership = false lets every client, not only the owner, send this request, so
        /// non-owner clients can also ask for a sync when they start.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcRequestSync(NetworkConnection connection)
        {
            DoRequestSync(connection);
        }

        /// <summary>
        /// Runs on the server with the requesting client's connection; the empty body means no
        /// state is sent back unless a subclass overrides it.
        /// </summary>
        protected virtual void DoRequestSync(NetworkConnection connection)
        { }
    }
}
