/*
 * Runs a networked visual effect whose lifetime is counted on the server and whose graphic is
 * loaded on clients. InitializeVfx stores the data and starts the graphic load; on the server
 * LoadGraphic sends the load to observers, and on a client-only peer it loads directly. Each
 * server frame counts CurrentLifeTime down while the effect is shown, and at zero Hide tells
 * clients through an RPC and despawns the object. A client that starts without data asks the
 * server, which replies with the vfx ID for that client to resolve locally. The bush-vision
 * listener is registered when the client starts and removed when it stops.
 */
using System;
using System.Threading.Tasks;
using CombatSystem.Core;
using FishNet;
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class DefaultVfxHandler : NetworkBehaviour, IArenaVfxHandler, IUpdatable
    {
        /// <summary>
        /// Parent transform that each loaded model is instantiated under.
        /// </summary>
        [SerializeField] protected Transform graphicHolder;
        /// <summary>
        /// Set by Show and cleared by Hide; Refresh only counts the lifetime down while this is
        /// true.
        /// </summary>
        protected bool isShowed;

        /// <summary>
        /// Seconds left before Hide, seeded from VfxData.LifeTime in LoadVfxData and lowered by
        /// Refresh.
        /// </summary>
        public float CurrentLifeTime { get; protected set; }
        public IArenaVfxData VfxData { get; protected set; }

        public GameObject Model { get; protected set; }
        public Transform GraphicHolder => graphicHolder;

        protected virtual void OnBushVisionChange(object obj)
        {
            Debug.Log("on bush vision changed vfx handler");
        }

        public override void OnStartClient()
        {
            base.OnStartClient();
            // Lets a client that joins after the effect was set up ask the server for its data.
            RequestSyncData();

            Debug.Log("register event");
            CoreGamePlayEventManager.coreGameplayEventDispatcher
                .RegisterListener(CoreGameplayEventID.EntityBushVisionChange, OnBushVisionChange);
        }

        public override void OnStopClient()
        {
            base.OnStopClient();
            CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.EntityBushVisionChange, OnBushVisionChange);
        }

        protected virtual void RequestSyncData()
        {
            // A peer that already has data, such as one where InitializeVfx already ran, sends no
            // request.
            if (VfxData != null)
                return;

            // The client's own connection is passed so the server can aim its reply at this client
            // alone.
            ServerRpcRequestSyncData(base.LocalConnection);
        }

        /// <summary>
        /// RequireOwnership = false lets any client send this request, not only the owner.
        /// </summary>
        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcRequestSyncData(NetworkConnection connection)
        {
            ServerSyncData(connection);
        }

        protected virtual void ServerSyncData(NetworkConnection connection)
        {
            // The server has nothing to send until InitializeVfx has run on it, so the request is
            // dropped.
            if (VfxData == null)
                return;

            // Only the ID crosses the network; the client looks up the full data itself.
            TargetRpcSyncData(connection, VfxData.ID);
        }

        [TargetRpc]
        private void TargetRpcSyncData(NetworkConnection connection, string vfxId)
        {
            IArenaVfxData vfxData = AContentProvider.Instance.GetVfxData(vfxId);
            // An unknown ID leaves this client with no data and no graphic.
            if (vfxData == null)
                return;

            InitializeVfx(vfxData);
        }

        protected virtual void Update()
        {
            // Lifetime runs only on the server; clients learn that the effect ended through
            // ClientRpcHide and the despawn.
            if (IsServer == false)
                return;

            Refresh(Time.deltaTime);
        }

        public virtual void Refresh(float delta)
        {
            // A LifeTime of -1 means the effect never expires and stays until Hide is called some
            // other way.
            if (VfxData != null && VfxData.LifeTime == -1)
                return;

            if (isShowed == false)
                return;

            // Clamping at zero makes the equality test hit; for example, 0.05 left minus a 0.1
            // delta gives max(-0.05, 0) = 0, so Hide runs.
            CurrentLifeTime = Mathf.Max(CurrentLifeTime - delta, 0);
            if (CurrentLifeTime == 0)
            {
                Hide();
            }
        }

        public virtual void FixedRefresh(float fixedDelta)
        {
        }

        public virtual void LateRefresh(float lateDelta)
        {
        }

        protected virtual void LoadVfxData(IArenaVfxData vfxData)
        {
            VfxData = vfxData;
            // Every load resets the countdown to the full lifetime of the new data.
            CurrentLifeTime = vfxData.LifeTime;
        }

        public void InitializeVfx(IArenaVfxData vfxData)
        {
            LoadVfxData(vfxData);
            // InitializeGraphic is async void, so this returns before the model exists;
            // OnModelFinishedLoad is the hook that runs once it does.
            InitializeGraphic();
        }

        protected virtual async void InitializeGraphic()
        {
            await LoadGraphic(VfxData.GraphicPath, VfxData.GraphicPositionOffset, VfxData.GraphicRotationOffset);
        }

        public virtual async Task LoadGraphic(string modelPath, Vector3 graphicPositionOffset,
            Quaternion graphicRotationOffset)
        {
            // The server does not load a model here; observing clients load it through the RPC.
            if (IsServer)
            {
                ClientRpcLoadGraphic(modelPath, graphicPositionOffset, graphicRotationOffset);
                return;
            }

            if (IsClient)
            {
                await DoLoadGraphic(modelPath, graphicPositionOffset, graphicRotationOffset);
            }
        }

        [ObserversRpc]
        private async void ClientRpcLoadGraphic(string modelPath, Vector3 graphicPositionOffset,
            Quaternion graphicRotationOffset)
        {
            await DoLoadGraphic(modelPath, graphicPositionOffset, graphicRotationOffset);
        }


        protected virtual async Task DoLoadGraphic(string modelPath, Vector3 graphicPositionOffset, Quaternion graphicRotationOffset)
        {
            IGraphicLoader graphicLoader =
               ArenaServiceLocator.GetService<IGraphicLoader>();
            try
            {
                // Waits for the loader to return the prefab, then creates an instance under
                // graphicHolder.
                GameObject model =
                    GameObject.Instantiate(await graphicLoader.LoadVfxAsync(modelPath), graphicHolder);

                model.transform.SetLocalPositionAndRotation(graphicPositionOffset, graphicRotationOffset);

                // The old model is destroyed only after the new one exists, so a reload swaps
                // models without a gap.
                if (Model != null)
                {
                    GameObject.Destroy(Model);
                }

                Model = model;
                OnModelFinishedLoad(Model);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Hook for subclasses, called with the new model after it is placed and stored in Model.
        /// </summary>
        protected virtual void OnModelFinishedLoad(GameObject model)
        {

        }

        public virtual void Show(IArenaEntity attachEntity)
        {
            isShowed = true;
        }

        public virtual void Hide()
        {
            // Tells observing clients to run DoClientHide before the object is despawned.
            if (IsServer)
            {
                ClientRpcHide();
            }

            isShowed = false;

            if (Model != null)
            {
                Destroy(Model);
            }


            // Despawning removes the network object from the server and from every client.
            Despawn();
        }

        [ObserversRpc]
        private void ClientRpcHide()
        {
            DoClientHide();
        }

        /// <summary>
        /// Has no client-side work by default; subclasses add their own.
        /// </summary>
        protected virtual void DoClientHide()
        {
            
        }
    }
}
