/*
 * Makes the local effect follow an entity's bone and hide while that entity shows its bush
 * graphic, with no networking. Show records the entity, subscribes to its death and starts
 * following at once. Each frame, after the base lifetime step, the graphic holder moves to the
 * target.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class FollowVfxHandler_Local : DefaultVfxHandler_Local
    {
        protected ArenaEntity followEntity;

        /// <summary>
        /// The bone transform, or the entity's graphic holder as a fallback.
        /// </summary>
        private Transform followTarget;

        protected override void Update()
        {
            base.Update();
            // Runs after base Update, which may already have hidden and destroyed this object in
            // the same frame.
            FollowTarget();
        }

        private void FollowTarget()
        {
            if (followTarget == null)
                return;

            if (VfxData == null)
                return;

            // Copies only position, so the holder keeps its own rotation.
            GraphicHolder.transform.position = followTarget.position;
        }

        public override void Show(IArenaEntity followEntity)
        {
            base.Show(followEntity);
            this.followEntity = followEntity as ArenaEntity;
            if (followEntity is IArenaAttackableEntity attackableEntity)
            {
                attackableEntity.onUnitDie += OnUnitDie;
            }

            // InitializeVfx must run before Show, because VfxData supplies the bone name here.
            DoFollowTarget(this.followEntity, VfxData.AttachBoneName);
        }

        private void OnUnitDie(IArenaEntity suspect, IArenaEntity victim)
        {
            Hide();
        }

        public override void Hide()
        {
            if (followEntity is IArenaAttackableEntity attackableEntity)
            {
                // Removing the death handler before base Hide destroys the object keeps a later
                // death from calling Hide on it.
                attackableEntity.onUnitDie -= OnUnitDie;
            }

            base.Hide();
        }

        private async void DoFollowTarget(ArenaEntity followEntity, string attachBoneName)
        {
            if (followEntity == null)
            {
                return;
            }

            followTarget = followEntity.FindModelBone(attachBoneName);
            if (followTarget == null)
            {
                // Falls back to the entity's graphic holder when the bone is missing.
                followTarget = followEntity.GraphicHolder;
            }

            if (Model == null)
            {
                // Waits, checking each frame, until the async load assigns Model.
                await UniTask.WaitUntil(() => Model != null);
            }

            Model.SetActive(!followEntity.IsShowBushGraphic);
        }

        protected override void OnBushVisionChange(object obj)
        {
            base.OnBushVisionChange(obj);
            BushVisionHandler bushVisionHandler = (BushVisionHandler)obj;
            if (bushVisionHandler == null || bushVisionHandler.Entity != followEntity)
                return;

            if (Model == null)
                return;
            Debug.Log($"On bush vision changed: {followEntity.IsShowBushGraphic}");
            // Hides the model while the followed entity shows its bush graphic, and shows it
            // otherwise.
            Model.SetActive(!followEntity.IsShowBushGraphic);
        }

        protected override void OnModelFinishedLoad(GameObject model)
        {
            // The entity is null until Show runs, and DoFollowTarget applies visibility then.
            if (followEntity == null)
                return;

            Debug.Log($"OnModelFinishedLoad: {followEntity.IsShowBushGraphic}");
            Model.SetActive(!followEntity.IsShowBushGraphic);
        }
    }
}
