/*
 * Decides on the server whether an arena entity is hidden by bushes, and which other entities may
 * still see it, then pushes that state to clients. Entering and leaving bushes adjusts a counter,
 * and a reveal countdown ticks down in Update. A child trigger detector lets a hidden entity
 * register itself as a viewer of other hidden entities nearby. Every change goes through
 * SyncVision: the server broadcasts a snapshot to all observers, and a client can ask the server
 * to send the current snapshot back to it alone. Clients only read the synced copies and raise an
 * event so visuals can refresh.
 */
using System.Collections.Generic;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    /// <summary>
    /// Control entity's can are seen or not
    /// </summary>
    [RequireComponent(typeof(IArenaEntity))]
    public class BushVisionHandler : NetworkBehaviour, IEntityBushVision
    {
        #region Editor

        /// <summary>
        /// Server-side count of bush volumes the entity overlaps; with two overlapping bushes it is
        /// 2, and leaving one leaves 1, so the entity stays hidden.
        /// </summary>
        [SerializeField] int numberOfBush;

        /// <summary>
        /// Seconds of forced visibility left on the server; 0 means not revealed.
        /// </summary>
        [SerializeField] float revealTimeOut;
        /// <summary>
        /// IDs of other entities allowed to see this one while it hides; other handlers add their
        /// own ID through AddEntityCanSee, and on clients each sync replaces the whole list.
        /// </summary>
        [field: SerializeField] public List<int> EntityIdsCanSee { get; protected set; } = new List<int>();

        #endregion

        /// <summary>
        /// Client-side copy from the last sync; the server ignores it and derives the answer from
        /// numberOfBush, as it does for isRevealed from revealTimeOut.
        /// </summary>
        bool isInBush;

        public IArenaEntity Entity { get; private set; }

        bool isRevealed;
        /// <summary>
        /// Once Disable sets this, bush entry, bush exit and the reveal countdown stop changing
        /// state.
        /// </summary>
        bool isDisable;

        #region Bush vision detector

        BushVisionDetector bushVisionDetector;
        /// <summary>
        /// Entities this one has registered itself as a viewer of, so it can withdraw from all of
        /// them when it leaves its last bush.
        /// </summary>
        List<IArenaEntity> seeableEntities = new List<IArenaEntity>();

        #endregion

        /// <summary>
        /// Server and clients read different sources: the server reads its live counter, clients
        /// read the last synced flag.
        /// </summary>
        public bool IsInBush => IsServer ? numberOfBush > 0 : isInBush;
        public bool IsRevealed => IsServer ? revealTimeOut > 0 : isRevealed;

        public override void Awake()
        {
            Entity = GetComponent<IArenaEntity>();
        }

        private void Update()
        {
            //update only in backend
            if (!IsServer)
                return;

            RevealTimeoutUpdate();
        }

        private void RevealTimeoutUpdate()
        {
            if (isDisable)
                return;

            if (!IsServer) //we will sync this later no need to call it in client
                return;

            // Returning at 0 avoids sending a sync every frame while nothing is counting down.
            if (revealTimeOut == 0)
                return;

            // Clamped so that a frame longer than the time left lands on exactly 0; for example,
            // 0.01 left and a 0.02 frame give 0, so the check below fires once.
            revealTimeOut = Mathf.Max(0, revealTimeOut - Time.deltaTime);

            if (revealTimeOut == 0) //reveal time out
                SyncVision();
        }

        /// <summary>
        /// Check if this bush vision can see arena entity
        /// </summary>
        /// <param name="arenaEntity"></param>
        public bool CanSeeMe(IArenaEntity arenaEntity)
        {
            // The entity is hidden only when all three hold: it is in a bush, it is not revealed,
            // and the asking entity's ID is not registered as a viewer of it.
            if (!IsInBush || IsRevealed || EntityIdsCanSee.Contains(arenaEntity.ID))
                return true;

            return false;
        }

        /// <summary>
        /// entering the bush, entity will be able to hide yourself
        /// </summary>
        public void EnterBush()
        {
            if (isDisable)
                return;

            // Only the server counts bushes; client calls change nothing.
            if (!IsServer)
                return;

            numberOfBush++;

            SyncVision();
        }

        /// <summary>
        /// exit the bush make yourself visible 
        /// </summary>
        public void ExitBush()
        {
            if (isDisable)
                return;

            if (!IsServer)
                return;

            numberOfBush--;

            SyncVision();

            // Only when the last overlapping bush is left does this entity stop being a viewer of
            // the hidden entities it had spotted.
            if (!IsInBush)
                ClearAllSeeableEntities();
        }

        private void ClearAllSeeableEntities()
        {
            if (seeableEntities.Count == 0)
                return;

            for (int i = 0; i < seeableEntities.Count; i++)
            {
                if (seeableEntities != null)
                {
                    // Removes this entity's ID from the other entity's viewer list, and that
                    // handler syncs its own state.
                    seeableEntities[i].BushVisionHandler.RemoveEntityCanSee(Entity.ID);
                }
            }

            seeableEntities.Clear();
        }

        /// <summary>
        /// make entity stay visible for a certain time
        /// </summary>
        /// <param name="time">time</param>
        public void TemporaryRevealedAll(float time)
        {
            // Only ever extends the reveal: with 2 seconds left, a call with 1 changes nothing,
            // while a call with 3 sets 3 and syncs.
            if (revealTimeOut < time)
            {
                revealTimeOut = time;
                SyncVision();
            }
        }

        /// <summary>
        /// Allow this entity can see target entityId
        /// </summary>
        public void AddEntityCanSee(int entityId)
        {
            // Duplicate IDs are ignored, so repeated trigger-stay calls sync only on the first
            // add.
            if (!EntityIdsCanSee.Contains(entityId))
            {
                Debug.Log($"{Entity.ID} add entity can see: {entityId}");
                EntityIdsCanSee.Add(entityId);
                SyncVision();
            }
        }

        /// <summary>
        /// Denial this entity can see target entityId
        /// </summary>
        public void RemoveEntityCanSee(int entityId)
        {
            // Syncs only when the ID was actually present.
            if (EntityIdsCanSee.Contains(entityId))
            {
                Debug.Log($"{Entity.ID} remove entity can see: {entityId}");
                EntityIdsCanSee.Remove(entityId);
                SyncVision();
            }
        }

        /// <summary>
        /// Update current to client.
        /// </summary>
        public void SyncVision()
        {
            if (IsServer)
            {
                // The server pushes the snapshot to every observer of this object.
                ObserverRpcSyncVisionData(new BushVisionSyncData
                {
                    isInBush = IsInBush,
                    isTemporaryReveal = IsRevealed,
                    entityIdCanSee = EntityIdsCanSee
                });
            }

            if (IsClient)
            {
                // A client cannot change the state itself; it asks the server to send the current
                // snapshot back to its own connection.
                ServerRpcSyncVision(LocalConnection);
            }
        }

        [ServerRpc(RequireOwnership = false)]
        void ServerRpcSyncVision(FishNet.Connection.NetworkConnection connection)
        {
            TargetRpcSyncVision(connection, new BushVisionSyncData
            {
                isInBush = IsInBush,
                isTemporaryReveal = IsRevealed,
                entityIdCanSee = EntityIdsCanSee
            });
        }

        [TargetRpc]
        void TargetRpcSyncVision(FishNet.Connection.NetworkConnection connection,
            BushVisionSyncData bushVisionSyncData)
        {
            // Ignores delivery on any connection other than the one that asked.
            if (LocalConnection != connection)
                return;

            OnClientSyncVision(bushVisionSyncData);
        }

        [ObserversRpc]
        void ObserverRpcSyncVisionData(BushVisionSyncData syncVisionData)
        {
            OnClientSyncVision(syncVisionData);
        }

        void OnClientSyncVision(BushVisionSyncData data)
        {
            isInBush = data.isInBush;
            isRevealed = data.isTemporaryReveal;
            // Replaces the list with the received one rather than merging the two.
            EntityIdsCanSee = data.entityIdCanSee;

            Debug.Log("client bush vision changed");
            // Listeners receive this handler and read the refreshed IsInBush, IsRevealed and
            // EntityIdsCanSee.
            CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.EntityBushVisionChange,
                this);
        }

        /// <summary>
        /// When ball entity is in bush and get to goal will disable and this entity will becomes visible
        /// </summary>
        public virtual void Disable()
        {
            isDisable = true;
        }

        /// <summary>
        /// Use for setting up bush vision when entity is spawned or changed
        /// </summary>
        /// <param name="range">detect range</param>
        public virtual void SetUpBushVision(float range)
        {
            // Each call creates a new child detector, placed at the entity's local origin so the
            // detection range is centred on it.
            var detector =
                new GameObject("Bush Vision Detector", new[] { typeof(BushVisionDetector) });

            detector.transform.parent = transform;
            detector.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);

            bushVisionDetector = detector.GetComponent<BushVisionDetector>();
            bushVisionDetector.SetUp(range);
            // The detector reports colliders through these callbacks, and stay fires repeatedly
            // while a collider overlaps.
            bushVisionDetector.onTriggerStay = OnVisionTriggerStay;
            bushVisionDetector.onTriggerExit = OnVisionTriggerExit;
        }

        private void OnVisionTriggerStay(Collider collider)
        {
            // Only an entity that is itself in a bush registers as a viewer of others.
            if (!IsInBush)
                return;

            // Resolves the collider to an arena entity through its detector's actor; anything
            // else, including this entity's own collider, is ignored.
            if (!collider.TryGetComponent(out IEntityColliderDetector entityColliderDetector))
                return;

            if (!entityColliderDetector.GetActor().TryGetComponent(out IArenaEntity arenaEntity))
                return;
            if (arenaEntity == Entity)
                return;

            if (arenaEntity.BushVisionHandler == null)
                return;

            // Targets outside a bush are visible already and need no viewer entry.
            if (!arenaEntity.BushVisionHandler.IsInBush)
                return;

            if (!seeableEntities.Contains(arenaEntity))
                seeableEntities.Add(arenaEntity);

            // Records this entity's ID on the target, so the target's CanSeeMe returns true for
            // this entity.
            arenaEntity.BushVisionHandler.AddEntityCanSee(Entity.ID);
        }

        private void OnVisionTriggerExit(Collider collider)
        {
            if (!collider.TryGetComponent(out IEntityColliderDetector entityColliderDetector))
                return;
            if (!entityColliderDetector.GetActor().TryGetComponent(out IArenaEntity arenaEntity))
                return;
            if (arenaEntity == Entity)
                return;

            if (arenaEntity.BushVisionHandler == null)
                return;

            // Exit removes the viewer entry whether or not either side is still in a bush;
            // seeableEntities keeps the target until ClearAllSeeableEntities runs.
            arenaEntity.BushVisionHandler.RemoveEntityCanSee(Entity.ID);
        }
    }
}
