/*
 * Runs a shrinking safe zone. While activated, each Refresh alternates between a counting wait and
 * a timed shrink of a box trigger, and damages every tracked entity outside that trigger at a
 * fixed tick. The safe size is a percentage of the collider size captured by SetActivated, and it
 * drops by a fixed amount each cycle until it reaches zero and the zone stops. Trigger enter and
 * exit callbacks keep the list of outside entities current. The visuals run on their own path: the
 * server broadcasts each shrink start, and a joining client asks for a snapshot and replays any
 * shrink in progress, moved forward by the seconds the request took.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    /// <summary>
    /// Snapshot sent to one client on request. currentState holds the int value of State,
    /// currentSizeChangeDuration is the seconds already elapsed in the current shrink, and
    /// sizeChangeDuration is the shrink's total length.
    /// </summary>
    public class DeadZoneEntitySyncData
    {
        public int currentState;
        public float currentSize;
        public float nextSize;
        public float currentSizeChangeDuration;
        public float sizeChangeDuration;
    }

    public class DeadZoneEntity : NetworkBehaviour, IArenaEntity, IEntityGraphic, IUpdatable, IEntityTransform
    {
        [Space]
        [SerializeField]
        private float damageTick = 0.5f;
        [SerializeField]
        private float damage = 100f;

        [SerializeField]
        protected Transform graphicHolder;
        [SerializeField]
        GameObject model;

        /// <summary>
        /// Seconds spent in Counting before each shrink starts.
        /// </summary>
        [SerializeField]
        private float safeZoneCountTime = 10f;
        [SerializeField]
        private float safeZoneChangeDuration;
        /// <summary>
        /// Percentage points of the initial collider size removed per shrink. A value of 10 gives
        /// 100, 90, 80 and so on down to 0, rather than a tenth of the current size each time.
        /// </summary>
        [SerializeField]
        private float sizeDecreasePercent = 10f;
        [Space]
        [SerializeField]
        BoxCollider safeZoneCollider;

        [SerializeField]
        private float currentZoneCountTime;
        [SerializeField]
        private float currentZoneChangeDuration;
        /// <summary>
        /// Safe size as a percentage of initSafeZoneSize, where 100 is the full collider.
        /// </summary>
        private float currentSafeZoneSize = 100f;
        private float nextSafeZoneSize;
        [SerializeField]
        private Vector3 initSafeZoneSize;

        [SerializeField]
        DeadZoneEntity.State currentState;
        /// <summary>
        /// Seconds left until the next damage event; zero means the next Refresh fires one.
        /// </summary>
        private float currentTick;
        /// <summary>
        /// Entities that have left the safe-zone trigger and have not come back; each one is
        /// damaged every tick.
        /// </summary>
        List<IArenaEntity> outSideSafeZoneUnits = new();
        /// <summary>
        /// Colliders currently inside the trigger, kept so that a repeated enter for the same
        /// collider is ignored.
        /// </summary>
        List<Collider> stayingColliders = new List<Collider>();
        DeadZoneVfxHandler deadZoneVfxHandler;

        #region NETWORK
        public override void OnStartClient()
        {
            base.OnStartClient();
            // The client stamps the request with its own UTC seconds so the reply can measure how
            // long the round trip took.
            long clientTimestamp = TimeUtil.ToTimestampSeconds(DateTime.UtcNow);
            ServerRpcRequestSyncData(base.LocalConnection, clientTimestamp);
        }

        #region RPC

        /// <summary>
        /// RequireOwnership is off so any client can ask. The server answers only the requesting
        /// connection, with its current timer and size values.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        void ServerRpcRequestSyncData(NetworkConnection connection, long syncTime)
        {
            #region SERVER CODE
            TargetRpcSyncData(connection, new DeadZoneEntitySyncData()
            {
                currentState = (int)(currentState),
                currentSize = currentSafeZoneSize,
                nextSize = nextSafeZoneSize,
                currentSizeChangeDuration = currentZoneChangeDuration,
                sizeChangeDuration = safeZoneChangeDuration,
            }, syncTime);
            #endregion
        }

        [TargetRpc]
        void TargetRpcSyncData(NetworkConnection connection, DeadZoneEntitySyncData data, long syncTime)
        {
            #region CLIENT CODE
            // Drops the reply if it lands on an instance whose local connection is not the one
            // that asked.
            if (base.LocalConnection != connection)
            {
                return;
            }
            DoApplySyncData(data, syncTime);
            #endregion
        }

        /// <summary>
        /// Broadcast by the server when a shrink begins, so every observer animates the same start
        /// size, end size and timing.
        /// </summary>
        [ObserversRpc]
        void ClientRpcChangeToChangeSize(float currentSafeZoneSize, float nextSafeZoneSize, float currentZoneChangeDuration, float safeZoneChangeDuration)
        {
            DoChangeDeadZoneSize(currentSafeZoneSize, nextSafeZoneSize, currentZoneChangeDuration, safeZoneChangeDuration);
        }
        #endregion
        #endregion

        /// <summary>
        /// Looked up on the model on first use and then cached; the model must carry a
        /// DeadZoneVfxHandler.
        /// </summary>
        DeadZoneVfxHandler DeadZoneVfxHandler
        {
            get
            {
                if (deadZoneVfxHandler == null)
                {
                    deadZoneVfxHandler = model.GetComponent<DeadZoneVfxHandler>();
                }
                return deadZoneVfxHandler;
            }
        }

        /// <summary>
        /// Restores the visual zone from a snapshot. A counting or stopped zone is set at once. A
        /// shrinking zone resumes its animation with the elapsed time advanced by the whole seconds
        /// between request and reply: for example, 3 s elapsed plus a 1 s delay starts the
        /// animation at 4 s.
        /// </summary>
        private void DoApplySyncData(DeadZoneEntitySyncData data, long syncTime)
        {
            switch ((State)data.currentState)
            {
                case State.Counting:
                    DeadZoneVfxHandler.SetDeadZone(data.currentSize);
                    break;
                case State.SizeChanging:
                    {
                        long syncTimestamp = TimeUtil.ToTimestampSeconds(DateTime.UtcNow);
                        long diffInSeconds = syncTimestamp - syncTime;
                        DoChangeDeadZoneSize(data.currentSize, data.nextSize, data.currentSizeChangeDuration + diffInSeconds, data.sizeChangeDuration);
                        break;
                    }
                case State.Stopped:
                    // A stopped zone is shown at size zero.
                    DeadZoneVfxHandler.SetDeadZone(0);
                    break;
            }
        }

        public EntityTag Tag => EntityTag.Undefined;
        public bool IsActivated { get; protected set; }

        public bool IsInBush => false;

        /// <summary>
        /// The entity serves as its own transform wrapper; the position and rotation values read
        /// straight from the Unity transform.
        /// </summary>
        public IEntityTransform Transform => this;

        public IEntityCollider EntityCollider { get; protected set; }
        public string Name => "Dead Zone";
        public bool ShouldRemoved => false;
        public bool IsRemoved => false;

        public GameObject Model => model;
        public Transform GraphicHolder => graphicHolder;
        public IEntityAnimator Animator { get; protected set; }
        public IEntityVfxVisualizer VfxVisualizer { get; protected set; }

        public Vector3 Position => transform.position;
        public Quaternion Rotation => transform.rotation;
        public Vector3 FaceDirection => transform.forward;

        /// <summary>
        /// Restarts the shrink schedule from full size. It clears the timers, stores the current
        /// collider size as the baseline and sets the first target to 100 minus
        /// sizeDecreasePercent. currentState is left as it was.
        /// </summary>
        public void SetActivated(bool value)
        {
            IsActivated = value;
            currentZoneCountTime = 0;
            currentZoneChangeDuration = 0;
            currentSafeZoneSize = 100;
            initSafeZoneSize = safeZoneCollider.size;
            nextSafeZoneSize = currentSafeZoneSize - sizeDecreasePercent;
        }

        public void ApplyColliderData(IColliderSize colliderSize)
        {
        }

        public void CancelCurrentActions()
        {
        }

        public bool CanMove()
        {
            return false;
        }

        public bool CanRotate()
        {
            return false;
        }

        public Transform FindModelBone(string boneName)
        {
            return null;
        }

        public void FixedRefresh(float fixedDelta)
        {
        }

        public IEnumerable<Transform> GetAllModelBone()
        {
            return null;
        }

        public IEnumerable<Renderer> GetAllModelGraphicPart()
        {
            return null;
        }

        public IEnumerable<GameObject> GetAllModelPart()
        {
            return null;
        }

        public GameObject GetContainer()
        {
            return null;
        }

        public Renderer GetGraphicPart(string partName)
        {
            return null;
        }

        public GameObject GetModelPart(string partName)
        {
            return null;
        }

        public void Initialize(Vector3 position, Quaternion rotation)
        {
        }

        /// <summary>
        /// Advances the state machine by delta seconds, then the damage tick; nothing runs until
        /// SetActivated(true). The damage step also runs while Stopped, so entities outside keep
        /// taking damage.
        /// </summary>
        public void Refresh(float delta)
        {
            if (!IsActivated)
            {
                return;
            }
            switch (currentState)
            {
                case State.Counting:
                    // Clamping to safeZoneCountTime makes the equality test below exact, so the
                    // shrink starts on the first frame the wait is used up.
                    currentZoneCountTime = Mathf.Min(currentZoneCountTime + delta, safeZoneCountTime);
                    if (currentZoneCountTime == safeZoneCountTime)
                    {
                        ChangeToSizeChanging();
                    }
                    break;
                case State.SizeChanging:
                    currentZoneChangeDuration = Mathf.Min(currentZoneChangeDuration + delta, safeZoneChangeDuration);
                    // Interpolates the percentage by the fraction of time elapsed. With
                    // initSafeZoneSize (40, 5, 40), a shrink from 100 to 90 and half the duration
                    // gone, currentSize is 95 and the collider becomes (38, 5, 38).
                    float currentSize = Mathf.Lerp(currentSafeZoneSize, nextSafeZoneSize, currentZoneChangeDuration / safeZoneChangeDuration);
                    Vector3 newSize = initSafeZoneSize * currentSize / 100;
                    // Height stays at the baseline, so only the horizontal footprint shrinks.
                    newSize.y = initSafeZoneSize.y;
                    safeZoneCollider.size = newSize;
                    // Commits the reached size before counting again, so the next shrink starts
                    // from it.
                    if (currentZoneChangeDuration == safeZoneChangeDuration)
                    {
                        FinishChangeSafeZoneSize();
                        ChangeToCounting();
                    }
                    break;
            }
            ApplyDamageForEntities(delta);
        }

        /// <summary>
        /// Counts currentTick down and fires when it hits zero, then rearms it to damageTick. With
        /// a tick of 0.5 and 0.2 s frames it goes 0.5, 0.3, 0.1, 0 and fires every third frame.
        /// Because currentTick starts at zero, the first call fires at once.
        /// </summary>
        private void ApplyDamageForEntities(float delta)
        {
            currentTick = Mathf.Max(0, currentTick - delta);
            if (currentTick > 0)
            {
                return;
            }
            currentTick = damageTick;

            foreach (IArenaEntity entity in outSideSafeZoneUnits)
            {
                // Damage is posted as an event rather than applied here, with this zone as the
                // source.
                CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.EntityTakeDamage, new TakeDamageData(this, entity, damage));
            }
        }

        void ChangeToCounting()
        {
            currentZoneCountTime = 0f;
            currentState = DeadZoneEntity.State.Counting;
        }

        void FinishChangeSafeZoneSize()
        {
            currentSafeZoneSize = nextSafeZoneSize;
        }

        /// <summary>
        /// Runs when a wait ends. A zone already at zero stops for good; otherwise the next target
        /// is sizeDecreasePercent lower, floored at 0, and the shrink begins. Only the server
        /// broadcasts the new shrink to observers.
        /// </summary>
        void ChangeToSizeChanging()
        {
            if (currentSafeZoneSize <= 0)
            {
                currentState = DeadZoneEntity.State.Stopped;
                return;
            }
            currentZoneChangeDuration = 0f;
            nextSafeZoneSize = Mathf.Max(0, currentSafeZoneSize - sizeDecreasePercent);
            currentState = DeadZoneEntity.State.SizeChanging;
            if (IsServer)
            {
                ClientRpcChangeToChangeSize(currentSafeZoneSize, nextSafeZoneSize, currentZoneChangeDuration, safeZoneChangeDuration);
            }
        }

        /// <summary>
        /// Client-side animation that runs apart from Refresh. Each frame it advances its own copy
        /// of elapsed time by Time.deltaTime, passes that to the vfx handler, then yields one
        /// frame. When the time reaches the duration it exits and sets the final size. An elapsed
        /// time already past the duration ends the loop on the first pass.
        /// </summary>
        async void DoChangeDeadZoneSize(float currentSafeZoneSize, float nextSafeZoneSize, float currentZoneChangeDuration, float safeZoneChangeDuration)
        {
            float currentTime = currentZoneChangeDuration;
            while (true)
            {
                currentTime = Mathf.Min(safeZoneChangeDuration, currentTime + Time.deltaTime);
                DeadZoneVfxHandler.ShowDeadZone(currentSafeZoneSize, nextSafeZoneSize, currentTime, safeZoneChangeDuration);
                if (currentTime == safeZoneChangeDuration)
                {
                    break;
                }
                await UniTask.Yield();
            }
            DeadZoneVfxHandler.SetDeadZone(nextSafeZoneSize);
        }

        public void LateRefresh(float lateDelta)
        {
        }

        /// <summary>
        /// Fires when a collider enters the safe-zone box, and an entity back inside the safe area
        /// leaves the outside list. Colliders without a detector, and static map props, are
        /// ignored.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (stayingColliders.Contains(other))
            {
                return;
            }
            stayingColliders.Add(other);
            if (!other.TryGetComponent(out IEntityColliderDetector detector))
            {
                return;
            }

            if (detector.GetActor().TryGetComponent(out IStaticMapProp _))
            {
                return;
            }

            if (detector.GetActor().TryGetComponent(out IArenaEntity arenaEntity))
            {
                if (!outSideSafeZoneUnits.Contains(arenaEntity))
                {
                    return;
                }
                outSideSafeZoneUnits.Remove(arenaEntity);
            }
        }

        /// <summary>
        /// The reverse of OnTriggerEnter: an entity leaving the safe box joins the outside list,
        /// and duplicates are skipped. This is the only place entries are added.
        /// </summary>
        private void OnTriggerExit(Collider other)
        {
            stayingColliders.Remove(other);
            if (!other.TryGetComponent(out IEntityColliderDetector detector))
            {
                return;
            }

            if (detector.GetActor().TryGetComponent(out IStaticMapProp _))
            {
                return;
            }

            if (detector.GetActor().TryGetComponent(out IArenaEntity arenaEntity))
            {
                if (outSideSafeZoneUnits.Contains(arenaEntity))
                {
                    return;
                }
                outSideSafeZoneUnits.Add(arenaEntity);
            }
        }

        public async System.Threading.Tasks.Task LoadGraphic(string modelPath, string animatorPath, int skinId, Vector3 graphicPositionOffset, Quaternion graphicRotationOffset)
        {
        }

        public void MoveDirection(Vector3 direction, float speed, bool playMoveAnimation = true, float moveAnimationSpeed = 1, bool force = false)
        {
        }

        public void Remove()
        {
        }

        public void ResetModelPosition()
        {
        }

        public void ResetModelRotation()
        {
        }

        public void ResetTriggerAnimator(string triggerName)
        {
        }

        public void RotateTo(Quaternion rotation, float speed, bool force = false)
        {
        }

        public void SetBoolAnimator(string boolName, bool value)
        {
        }

        public void SetFloatAnimator(string floatName, float value)
        {
        }

        public void SetIntAnimator(string intName, int value)
        {
        }

        public void SetIsInBush(bool value)
        {
        }

        public void SetModelLocalPosition(Vector3 localPosition)
        {
        }

        public void SetModelLocalRotation(Quaternion rotation)
        {
        }

        public void SetModelScale(float value = 1)
        {
        }

        public void SetModelScale(Vector3 scale)
        {
        }

        public void SetName(string name)
        {
        }

        public void SetObjectLayer(int layer)
        {
        }

        public void SetObjectTag(EntityTag tag)
        {
        }

        public void SetPosition(Vector3 position)
        {
        }

        public void SetRemoved()
        {
        }

        public void SetRotation(Quaternion quaternion)
        {
        }

        public void StartMovement()
        {
        }

        public void StopMovement()
        {
        }

        public void TriggerAnimator(string triggerName)
        {
        }

        public Transform GetTransform()
        {
            return transform;
        }

        public void RotateTo(Quaternion rotation, float speed)
        {
        }

        public void MoveDirection(Vector3 direction, float speed)
        {
        }

        public void MoveToPosition(Vector3 destination, float speed)
        {
        }

        public void AIWarpPosition(Vector3 position)
        {
        }

        public int ID { get; set; }

        public IEntityBushVision BushVisionHandler { get; set; }
        public bool IsShowBushGraphic { get; set; }

        public void SetID(int ID)
        {
            this.ID = ID;
        }

        public void ShowBushGraphic(bool canSeeThrough)
        {
        }

        public void HideBushGraphic()
        {
        }

        /// <summary>
        /// Counting waits safeZoneCountTime, SizeChanging shrinks over safeZoneChangeDuration, and
        /// Stopped is the end state once the size is zero. Refresh has no branch for Stopped.
        /// </summary>
        public enum State
        {
            Counting,
            SizeChanging,
            Stopped,
        }
    }
}
