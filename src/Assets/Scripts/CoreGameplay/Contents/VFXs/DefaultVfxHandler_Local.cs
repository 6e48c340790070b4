/*
 * Plays a visual effect locally, without networking, through the same steps as the networked
 * handler. InitializeVfx stores the data and resets the lifetime, then loads the model
 * asynchronously under the graphic holder. Each frame Refresh counts the lifetime down while the
 * effect is shown, and Hide destroys the model and this GameObject. The bush-vision listener is
 * added in Awake and removed in OnDestroy, so it lasts as long as the object does.
 */
using System.Threading.Tasks;
using CombatSystem.Core;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class DefaultVfxHandler_Local : MonoBehaviour, IArenaVfxHandler, IUpdatable
    {
        /// <summary>
        /// Parent transform for the instantiated model.
        /// </summary>
        [SerializeField] private Transform graphicHolder;
        protected bool isShowed;

        public float CurrentLifeTime { get; protected set; }
        public IArenaVfxData VfxData { get; protected set; }

        public GameObject Model { get; protected set; }
        public Transform GraphicHolder => graphicHolder;


        protected virtual void Awake()
        {
            Debug.Log("register vfx event local");
            // Registered in Awake so the listener exists before any Show, and paired with the
            // removal in OnDestroy.
            CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.EntityBushVisionChange, OnBushVisionChange);
        }

        protected virtual void OnDestroy()
        {
            CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.EntityBushVisionChange, OnBushVisionChange);
        }

        protected virtual void Update()
        {
            // Runs on every instance every frame, because there is no server or client split here.
            Refresh(Time.deltaTime);
        }

        protected virtual void OnBushVisionChange(object obj)
        {
            Debug.Log("on bush vision changed vfx handler");
        }

        public virtual void Refresh(float delta)
        {
            // isShowed is checked first, so an effect that was never shown keeps its full
            // lifetime.
            if (isShowed == false)
                return;
            
            // A LifeTime of -1 means no expiry; such an effect ends only through an explicit Hide.
            if (VfxData != null && VfxData.LifeTime == -1)
                return;

            // For example, 0.3 seconds left with a 0.5 delta clamps to 0 and triggers Hide in the
            // same frame.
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
            // Loading new data always restarts the countdown from the full lifetime.
            CurrentLifeTime = vfxData.LifeTime;
        }

        public void InitializeVfx(IArenaVfxData vfxData)
        {
            LoadVfxData(vfxData);
            // Returns before the model is loaded, because InitializeGraphic is async void.
            InitializeGraphic();
        }

        protected virtual async void InitializeGraphic()
        {
            await LoadGraphic(VfxData.GraphicPath, VfxData.GraphicPositionOffset, VfxData.GraphicRotationOffset);
        }

        public virtual async Task LoadGraphic(string modelPath, Vector3 graphicPositionOffset,
            Quaternion graphicRotationOffset)
        {
            // Always loads directly, since there is no server to forward the load to.
            await DoLoadGraphic(modelPath, graphicPositionOffset, graphicRotationOffset);
        }

        protected virtual async Task DoLoadGraphic(string modelPath, Vector3 graphicPositionOffset, Quaternion graphicRotationOffset)
        {
            IGraphicLoader graphicLoader =
               ArenaServiceLocator.GetService<IGraphicLoader>();
            try
            {
                GameObject model =
                    GameObject.Instantiate(await graphicLoader.LoadVfxAsync(modelPath), graphicHolder);

                model.transform.SetLocalPositionAndRotation(graphicPositionOffset, graphicRotationOffset);

                // The previous model is removed only once the new one is in place.
                if (Model != null)
                {
                    GameObject.Destroy(Model);
                }

                Model = model;
                OnModelFinishedLoad(Model);
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        protected virtual void OnModelFinishedLoad(GameObject model)
        {
            
        }

        public virtual void Show(IArenaEntity attachEntity)
        {
            isShowed = true;
        }

        public virtual void Hide()
        {
            // A second Hide does nothing, for example when both the lifetime ending and a death
            // callback call it.
            if (isShowed == false)
                return;
            
            isShowed = false;

            // Uses Unity's implicit bool, which is also false for a model that is already
            // destroyed.
            if (Model)
            {
                Destroy(Model);
            }

            if (gameObject)
            {
                // Destroying this GameObject triggers OnDestroy, which removes the bush-vision
                // listener.
                GameObject.Destroy(gameObject);
            }
        }
    }
}
