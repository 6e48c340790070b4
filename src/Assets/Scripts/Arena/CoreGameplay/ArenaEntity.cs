/*
 * A FishNet networked arena entity that keeps its identity, tag, name, activation, layer and model
 * transform matched between server and clients. Most setters follow one pattern: the public Set
 * method applies the change locally through a Do method, and on the server it also sends an
 * ObserversRpc that runs the same Do method on clients. When a client starts, it asks the server
 * for a sync, and the server answers only that connection with id, tag, activation and name, which
 * are then applied through the setters. The visual model is loaded asynchronously by path and
 * skin, parented under graphicHolder, and then queried through bone, body part and graphic part
 * managers found on the model. Collision hooks, refresh methods and movement abilities are empty
 * or disabled here so that subclasses can override them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core;
using CombatSystem.Core;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    /// <summary>
    /// The animation, collider and bush-vision members use entityAnimator, entityCollider and
    /// bushVisionHandler, so these should be assigned in the inspector. Only bushVisionHandler is
    /// read with a null-conditional; the animator and ApplyColliderData calls are not null-checked.
    /// </summary>
    public class ArenaEntity : NetworkBehaviour, IArenaEntity, IEntityGraphic, IUpdatable
    {
        [Space]
        [SerializeField] protected Transform graphicHolder;
        [SerializeField] protected AEntityAnimator entityAnimator;
        [SerializeField] protected AEntityTransform entityTransform;
        [SerializeField] protected AEntityCollider entityCollider;
        [SerializeField] protected AEntityVfxVisualizer vfxVisualizer;
        [SerializeField] protected BushVisionHandler bushVisionHandler;

        /// <summary>
        /// These stay null until InitGraphic runs on a loaded model. Until then every model query
        /// below returns null through the null-conditional operators.
        /// </summary>
        protected IBoneManager boneManager;
        protected IBodyPartManager bodyPartManager;
        protected IGraphicPartManager graphicPartManager;

        /// <summary>
        /// The backing field is serialized, so ID can be set in the inspector while the setter
        /// stays private.
        /// </summary>
        [field: SerializeField]
        public int ID { get; private set; }
        public EntityTag Tag { get; protected set; }
        public bool IsActivated { get; protected set; }
        public IEntityTransform Transform => entityTransform;
        public string Name { get; protected set; }
        /// <summary>
        /// ShouldRemoved is only a request flag set by SetRemoved. IsRemoved is set by Remove just
        /// before the object is despawned.
        /// </summary>
        public bool ShouldRemoved { get; protected set; }
        public bool IsRemoved { get; protected set; }
        /// <summary>
        /// This is true while the model is hidden because the viewer cannot see through the bush;
        /// ShowBushGraphic and HideBushGraphic set it.
        /// </summary>
        public bool IsShowBushGraphic { get; protected set; }
        public GameObject Model { get; protected set; }

        public Transform GraphicHolder => graphicHolder;
        public IEntityAnimator Animator => entityAnimator;
        public IEntityCollider EntityCollider => entityCollider;
        public IEntityVfxVisualizer VfxVisualizer => vfxVisualizer;
        public IEntityBushVision BushVisionHandler => bushVisionHandler;

        #region FUNCTIONALITIES

        /// <summary>
        /// The ObserversRpc is not buffered, so clients that join later get the ID through the sync
        /// request in OnStartClient instead.
        /// </summary>
        public void SetID(int ID)
        {
            this.ID = ID;
            if (IsServer)
            {
                ClientRpcSetID(ID);
            }
        }

        [ObserversRpc]
        private void ClientRpcSetID(int id) => this.ID = id;

        #endregion

        #region NETWORK

        /// <summary>
        /// Collider listeners are subscribed only on the server, so the OnDetect hooks below run
        /// only there.
        /// </summary>
        public override void OnStartServer()
        {
            base.OnStartServer();
            RegisterListeners();
        }

        public override void OnStopServer()
        {
            base.OnStopServer();
            RemoveListeners();
        }

        public override void OnStartClient()
        {
            base.OnStartClient();
            CheckAndRequestSyncData();
        }

        /// <summary>
        /// This is virtual, so a subclass can skip the request or extend it. The client passes its
        /// own LocalConnection so the server knows where to send the answer.
        /// </summary>
        protected virtual void CheckAndRequestSyncData()
        {
            ServerRpcRequestSync(LocalConnection);
        }

        public override void OnStopClient()
        {
            base.OnStopClient();
            if (Model != null) Destroy(Model);
        }

        /// <summary>
        /// RequireOwnership = false lets any observing client request a sync, not just the owner.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcRequestSync(NetworkConnection connection)
        {
            ServerSyncData(connection);
        }

        /// <summary>
        /// Subclasses can override this to send extra data to the same connection, alongside or
        /// instead of the base payload.
        /// </summary>
        protected virtual void ServerSyncData(NetworkConnection connection)
        {
            TargetRpcSyncEntityData(connection, CreateEntitySyncData());
        }

        /// <summary>
        /// A TargetRpc runs only on the given connection's client, so other clients are not
        /// re-synced.
        /// </summary>
        [TargetRpc]
        private void TargetRpcSyncEntityData(NetworkConnection connection, BaseArenaEntitySyncData syncData)
        {
            ApplySyncEntityData(syncData);
        }

        private BaseArenaEntitySyncData CreateEntitySyncData()
        {
            return new BaseArenaEntitySyncData()
            {
                id = ID,
                tag = Tag,
                isActivated = IsActivated,
                name = Name
            };
        }
        #endregion

        #region APPLY SYNC DATA

        /// <summary>
        /// ID is assigned directly instead of through SetID. The other fields go through their
        /// setters so that subclass overrides of the Do methods also run. Bush vision is synced
        /// last, after the entity state it may depend on has been applied.
        /// </summary>
        protected void ApplySyncEntityData(BaseArenaEntitySyncData syncData)
        {
            ID = syncData.id;
            SetObjectTag(syncData.tag);
            SetActivated(syncData.isActivated);
            SetName(syncData.name);
            BushVisionHandler?.SyncVision();
        }

        #endregion

        #region Tools

        /// <summary>
        /// All six collider events are subscribed together. Skipping this when the collider or
        /// detector is missing means the hooks simply never fire.
        /// </summary>
        protected virtual void RegisterListeners()
        {
            if (EntityCollider != null && EntityCollider.ColliderDetector != null)
            {
                EntityCollider.ColliderDetector.onCollisionEnter += OnDetectCollisionEnter;
                EntityCollider.ColliderDetector.onCollisionExit += OnDetectCollisionExit;
                EntityCollider.ColliderDetector.onCollisionStay += OnDetectCollisionStay;
                EntityCollider.ColliderDetector.onTriggerEnter += OnDetectTriggerEnter;
                EntityCollider.ColliderDetector.onTriggerExit += OnDetectTriggerExit;
                EntityCollider.ColliderDetector.onTriggerStay += OnDetectTriggerStay;
            }
        }

        /// <summary>
        /// This must unsubscribe exactly the handlers RegisterListeners added; otherwise the
        /// detector would keep references to a stopped entity.
        /// </summary>
        protected virtual void RemoveListeners()
        {
            if (EntityCollider != null && EntityCollider.ColliderDetector != null)
            {
                EntityCollider.ColliderDetector.onCollisionEnter -= OnDetectCollisionEnter;
                EntityCollider.ColliderDetector.onCollisionExit -= OnDetectCollisionExit;
                EntityCollider.ColliderDetector.onCollisionStay -= OnDetectCollisionStay;
                EntityCollider.ColliderDetector.onTriggerEnter -= OnDetectTriggerEnter;
                EntityCollider.ColliderDetector.onTriggerExit -= OnDetectTriggerExit;
                EntityCollider.ColliderDetector.onTriggerStay -= OnDetectTriggerStay;
            }
        }

        /// <summary>
        /// Position is set before rotation, and both go through Transform. If Transform is null,
        /// neither is applied.
        /// </summary>
        public virtual void Initialize(Vector3 position, Quaternion rotation)
        {
            SetPosition(position);
            SetRotation(rotation);
        }

        #endregion

        #region ABILITY-CONTROL

        /// <summary>
        /// Both default to false, so MoveDirection and RotateTo do nothing unless a subclass
        /// enables them or the caller passes force.
        /// </summary>
        public virtual bool CanMove() => false;
        public virtual bool CanRotate() => false;

        #endregion

        #region MODEL

        public virtual GameObject GetContainer() => this.gameObject;

        public virtual Transform FindModelBone(string boneName) => boneManager?.GetBone(boneName);
        /// <summary>
        /// With no bone manager this returns null, not an empty sequence, so callers must check
        /// before enumerating. The same holds for the two part listings below.
        /// </summary>
        public virtual IEnumerable<Transform> GetAllModelBone() => boneManager?.Bones.Values.Select(bone => bone.Bone);

        public virtual IEnumerable<Renderer> GetAllModelGraphicPart() =>
            graphicPartManager?.Parts.Values.Select(part => part.Graphic);

        public virtual IEnumerable<GameObject> GetAllModelPart() =>
            bodyPartManager?.Parts.Values.Select(part => part.Part);

        public virtual Renderer GetGraphicPart(string partName) => graphicPartManager?.GetGraphicPart(partName);
        public virtual GameObject GetModelPart(string partName) => bodyPartManager?.GetBodyPart(partName);

        #endregion

        #region GRAPHIC

        /// <summary>
        /// A dedicated server only broadcasts and never loads a model itself. A client-only caller
        /// loads locally without notifying anyone, and a host takes both branches.
        /// </summary>
        public virtual async Task LoadGraphic(string modelPath, string animatorPath, int skinId,
            Vector3 graphicPositionOffset, Quaternion graphicRotationOffset)
        {
            if (IsServer)
                ClientRpcLoadGraphic(modelPath, animatorPath, skinId, graphicPositionOffset, graphicRotationOffset);
            if (IsClient)
                await DoLoadGraphic(modelPath, animatorPath, skinId, graphicPositionOffset, graphicRotationOffset);
        }

        /// <summary>
        /// Because this is async void, FishNet gets control back at the first await, and failures
        /// in DoLoadGraphic do not reach any awaiting caller.
        /// </summary>
        [ObserversRpc]
        private async void ClientRpcLoadGraphic(string modelPath, string animatorPath, int skinId,
            Vector3 graphicPositionOffset, Quaternion graphicRotationOffset)
        {
            await DoLoadGraphic(modelPath, animatorPath, skinId, graphicPositionOffset, graphicRotationOffset);
        }

        protected virtual async Task DoLoadGraphic(string modelPath, string animatorPath, int skinId,
            Vector3 graphicPositionOffset, Quaternion graphicRotationOffset)
        {
            IGraphicLoader graphicLoader = ArenaServiceLocator.GetService<IGraphicLoader>();
            try
            {
                // The skin id is formatted as two digits. For example, modelPath "Hero" with
                // skinId 3 loads "Hero_03", and skinId 12 loads "Hero_12".
                GameObject modelPrefab = await graphicLoader.LoadCharacterModelAsync($"{modelPath}_{skinId:00}");
                RuntimeAnimatorController animatorController = await graphicLoader.LoadAnimatorAsync(animatorPath);
                GameObject model = Instantiate(modelPrefab, graphicHolder);
                model.transform.SetLocalPositionAndRotation(graphicPositionOffset, graphicRotationOffset);
                // An Animator component is added only when a controller was actually loaded. A
                // model with neither a controller nor an Animator passes null to SetAnimator.
                model.TryGetComponent(out Animator animator);
                if (animatorController != null && animator == null)
                {
                    animator = model.AddComponent<Animator>();
                }

                // Animator here is the entity's IEntityAnimator property, not the Unity component.
                Animator.SetAnimator(animator, animatorController);
                InitGraphic(model);
                // The previous model is destroyed only after the new one is fully set up, so Model
                // is never null between two loads.
                if (Model != null) Destroy(Model);
                Model = model;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// GetComponent looks only on the model's root object, so the managers must sit there. Any
        /// that are missing stay null and their queries return null.
        /// </summary>
        protected virtual void InitGraphic(GameObject model)
        {
            boneManager = model.GetComponent<IBoneManager>();
            boneManager?.InitBones();
            bodyPartManager = model.GetComponent<IBodyPartManager>();
            bodyPartManager?.InitParts();
            graphicPartManager = model.GetComponent<IGraphicPartManager>();
            graphicPartManager?.InitParts();
        }
        #endregion
        #region MOVEMENT

        /// <summary>
        /// force bypasses CanMove. The move animation still plays even when Transform is null and
        /// nothing moves.
        /// </summary>
        public virtual void MoveDirection(Vector3 direction, float speed, bool playMoveAnimation = true,
            float moveAnimationSpeed = 1, bool force = false)
        {
            if (!CanMove() && !force) return;
            if (Transform != null)
            {
                Transform.MoveDirection(direction, speed);
            }

            if (!playMoveAnimation) return;
            PlayMoveAnimation(direction, moveAnimationSpeed);
        }

        /// <summary>
        /// The direction is ignored here. The parameter names "running" and "running_speed" must
        /// exist in the loaded animator controller.
        /// </summary>
        protected virtual void PlayMoveAnimation(Vector3 direction, float moveAnimationSpeed)
        {
            SetBoolAnimator("running", true);
            SetFloatAnimator("running_speed", moveAnimationSpeed);
        }

        #endregion

        #region REMOVE

        /// <summary>
        /// IsRemoved is set before Despawn, so code reacting to the despawn already sees the flag.
        /// DespawnType.Destroy destroys the GameObject instead of pooling it.
        /// </summary>
        public virtual void Remove()
        {
            IsRemoved = true;
            Despawn(gameObject, DespawnType.Destroy);
        }

        #endregion

        #region MODEL_ADJUSTMENT

        /// <summary>
        /// Unlike the model setters further down, this ObserversRpc is not buffered, so
        /// late-joining clients do not replay the reset.
        /// </summary>
        public virtual void ResetModelPosition()
        {
            DoResetModelPosition();
            if (IsServer)
            {
                ClientRpcResetModelPosition();
            }
        }

        protected virtual void DoResetModelPosition()
        {
            if (Model != null) Model.transform.localPosition = Vector3.zero;
        }

        [ObserversRpc]
        private void ClientRpcResetModelPosition()
        {
            DoResetModelPosition();
        }

        public virtual void ResetModelRotation()
        {
            DoResetModelRotation();
            if (IsServer)
            {
                ClientRpcResetModelRotation();
            }
        }

        protected virtual void DoResetModelRotation()
        {
            if (Model != null) Model.transform.localRotation = Quaternion.identity;
        }

        [ObserversRpc]
        private void ClientRpcResetModelRotation()
        {
            DoResetModelRotation();
        }

        #endregion

        #region ANIMATION

        public virtual void ResetTriggerAnimator(string triggerName)
        {
            Animator.ResetTriggerAnimator(triggerName);
        }

        #endregion

        #region CONTROL

        public virtual void RotateTo(Quaternion rotation, float speed, bool force = false)
        {
            if (!CanRotate() && !force) return;
            if (Transform != null)
            {
                Transform.RotateTo(rotation, speed);
            }
        }

        #endregion

        #region SET_DATA

        /// <summary>
        /// BufferLast = true makes FishNet resend the latest value to clients that begin observing
        /// later. Their value then matches without a sync request.
        /// </summary>
        public virtual void SetActivated(bool value)
        {
            DoSetActivated(value);
            if (IsServer)
            {
                ClientRpcSetActivated(value);
            }
        }

        protected virtual void DoSetActivated(bool value)
        {
            IsActivated = value;
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetActivated(bool value)
        {
            DoSetActivated(value);
        }

        public virtual void SetBoolAnimator(string boolName, bool value)
        {
            Animator.SetBoolAnimator(boolName, value);
        }

        public virtual void SetFloatAnimator(string floatName, float value)
        {
            Animator.SetFloatAnimator(floatName, value);
        }

        public virtual void SetIntAnimator(string intName, int value)
        {
            Animator.SetIntAnimator(intName, value);
        }

        /// <summary>
        /// If a client receives the buffered RPC before its model has loaded,
        /// DoSetModelLocalPosition does nothing and the offset is not applied afterward.
        /// </summary>
        public virtual void SetModelLocalPosition(Vector3 localPosition)
        {
            DoSetModelLocalPosition(localPosition);
            if (IsServer)
            {
                ClientRpcSetLocalPosition(localPosition);
            }
        }

        protected virtual void DoSetModelLocalPosition(Vector3 localPosition)
        {
            if (Model != null) Model.transform.localPosition = localPosition;
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetLocalPosition(Vector3 localPosition)
        {
            DoSetModelLocalPosition(localPosition);
        }

        /// <summary>
        /// This writes the transform inline rather than through a Do method, so subclasses cannot
        /// override how the client side applies it.
        /// </summary>
        public virtual void SetModelLocalRotation(Quaternion rotation)
        {
            if (Model != null) Model.transform.localRotation = rotation;

            if (IsServer)
            {
                ClientRpcSetLocalRotation(rotation);
            }
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetLocalRotation(Quaternion rotation)
        {
            if (Model != null) Model.transform.localRotation = rotation;
        }

        /// <summary>
        /// The value is applied uniformly on all three axes, so 2 gives a local scale of (2, 2, 2).
        /// This overload and the Vector3 one below send different RPCs, chosen by parameter type.
        /// </summary>
        public virtual void SetModelScale(float value = 1)
        {
            DoSetModelScale(value);
            if (IsServer)
            {
                ClientRpcSetModelScale(value);
            }
        }

        protected virtual void DoSetModelScale(float value)
        {
            if (Model != null) Model.transform.localScale = Vector3.one * value;
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetModelScale(float value)
        {
            DoSetModelScale(value);
        }

        public virtual void SetModelScale(Vector3 scale)
        {
            DoSetModelScale(scale);
            if (IsServer)
            {
                ClientRpcSetModelScale(scale);
            }
        }

        protected virtual void DoSetModelScale(Vector3 scale)
        {
            if (Model != null) Model.transform.localScale = scale;
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcSetModelScale(Vector3 scale)
        {
            DoSetModelScale(scale);
        }

        public virtual void SetName(string name)
        {
            DoSetName(name);
            if (IsServer)
            {
                ClientRpcSetName(name);
            }
        }

        /// <summary>
        /// Besides the property, this renames the GameObject, which changes what appears in the
        /// scene hierarchy.
        /// </summary>
        protected virtual void DoSetName(string name)
        {
            Name = name;
            gameObject.name = name;
        }

        [ObserversRpc]
        private void ClientRpcSetName(string name)
        {
            DoSetName(name);
        }

        public virtual void SetObjectTag(EntityTag tag)
        {
            DoSetObjectTag(tag);
            if (IsServer)
            {
                ClientRpcSetObjectTag(tag);
            }
        }

        /// <summary>
        /// This is private and non-virtual; subclasses can change tag handling only by overriding
        /// the public setter or the RPC.
        /// </summary>
        void DoSetObjectTag(EntityTag tag)
        {
            Tag = tag;
        }

        [ObserversRpc]
        protected virtual void ClientRpcSetObjectTag(EntityTag tag)
        {
            DoSetObjectTag(tag);
        }

        /// <summary>
        /// The value is assigned directly to GameObject.layer, which Unity limits to 0 through 31.
        /// </summary>
        public virtual void SetObjectLayer(int layer)
        {
            DoSetLayer(layer);
            if (IsServer)
                ClientRpcSetObjectLayer(layer);
        }

        [ObserversRpc(BufferLast = true)]
        protected virtual void ClientRpcSetObjectLayer(int layer)
        {
            DoSetLayer(layer);
        }

        protected virtual void DoSetLayer(int layer) => gameObject.layer = layer;

        public virtual void SetPosition(Vector3 position)
        {
            if (Transform != null)
            {
                Transform.SetPosition(position);
            }
        }

        /// <summary>
        /// This only raises a flag; nothing here despawns the entity. Compare Remove.
        /// </summary>
        public virtual void SetRemoved()
        {
            ShouldRemoved = true;
        }

        public virtual void SetRotation(Quaternion quaternion)
        {
            if (Transform != null)
            {
                Transform.SetRotation(quaternion);
            }
        }

        public virtual void StartMovement()
        {
        }

        /// <summary>
        /// Only the "running" bool is cleared; "running_speed" keeps its last value.
        /// </summary>
        public virtual void StopMovement()
        {
            SetBoolAnimator("running", false);
        }

        public virtual void TriggerAnimator(string triggerName)
        {
            Animator.TriggerAnimator(triggerName);
        }

        /// <summary>
        /// EntityCollider is called without a null check, so this needs a collider component
        /// assigned.
        /// </summary>
        public virtual void ApplyColliderData(IColliderSize colliderSize)
        {
            EntityCollider.SetColliderSize(colliderSize);
        }

        #endregion

        #region COLLISION EVENT HANDLER
        /// <summary>
        /// These six hooks are empty by default and are reached only through the server-side
        /// subscription in RegisterListeners.
        /// </summary>
        protected virtual void OnDetectCollisionEnter(Collision other, IEntityColliderDetector collisionDetector)
        {
        }

        protected virtual void OnDetectCollisionExit(Collision other, IEntityColliderDetector collisionDetector)
        {
        }

        protected virtual void OnDetectCollisionStay(Collision other, IEntityColliderDetector collisionDetector)
        {
        }

        protected virtual void OnDetectTriggerEnter(Collider collider, IEntityColliderDetector collisionDetector)
        {
        }

        protected virtual void OnDetectTriggerExit(Collider collider, IEntityColliderDetector collisionDetector)
        {
        }

        protected virtual void OnDetectTriggerStay(Collider collider, IEntityColliderDetector collisionDetector)
        {
        }

        #endregion

        #region UPDATION

        /// <summary>
        /// Empty by default; subclasses put per-frame logic in these three refresh methods.
        /// </summary>
        public virtual void Refresh(float delta)
        {
        }

        public virtual void LateRefresh(float lateDelta)
        {
        }

        public virtual void FixedRefresh(float fixedDelta)
        {
        }

        #endregion

        #region INTERRUPTION

        /// <summary>
        /// Empty by default; subclasses decide what counts as an action to cancel.
        /// </summary>
        public virtual void CancelCurrentActions()
        {
        }

        #endregion

        #region VISION

        //Handle Visualizer By Itself
        public virtual async void ShowBushGraphic(bool canSeeThrough)
        {
            // canSeeThrough false sets IsShowBushGraphic true and deactivates the model; true does
            // the opposite. If the model has not loaded yet, the call waits each Update until it
            // has. If the model never loads, the wait never ends.
            IsShowBushGraphic = !canSeeThrough;
            if (Model == null)
                await UniTask.WaitUntil(() => Model != null, PlayerLoopTiming.Update);
            Model.SetActive(canSeeThrough);
        }

        /// <summary>
        /// This clears the hidden flag and always reactivates the model, waiting for it to load
        /// first if needed.
        /// </summary>
        public virtual async void HideBushGraphic()
        {
            IsShowBushGraphic = false;
            if (Model == null)
                await UniTask.WaitUntil(() => Model != null, PlayerLoopTiming.Update);
            Model.SetActive(true);
        }
        #endregion
    }
}
