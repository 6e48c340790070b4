/*
 * Client-only counterpart of the attached effect: Show parents the graphic holder straight to the
 * entity's bone, with no RPCs, and hides the effect when that entity dies. The loaded model is
 * shown only while the entity is not showing its bush graphic, rechecked when loading finishes and
 * on bush vision changes.
 */
using CombatSystem.Core;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class AttachVfxHandler_Local : DefaultVfxHandler_Local
    {
        #region Variable
        protected ArenaEntity attachEntity;
        #endregion

        #region Inherit Methods
        public override void Show(IArenaEntity attachEntity)
        {
            base.Show(attachEntity);

            this.attachEntity = attachEntity as ArenaEntity;
            if (attachEntity is IArenaAttackableEntity attackableEntity)
            {
                attackableEntity.onUnitDie += OnUnitDie;
            }

            // Runs after attachEntity is stored; a target that is not an ArenaEntity becomes null
            // here and the attach returns early.
            DoAttachTarget(this.attachEntity, VfxData.AttachBoneName);
        }

        private void OnUnitDie(IArenaEntity suspect, IArenaEntity victim)
        {
            Hide();
        }

        protected virtual async void DoAttachTarget(IArenaEntity attachEntity, string attachBoneName)
        {
            if (attachEntity == null)
            {
                return;
            }

            Transform socket = attachEntity.FindModelBone(attachBoneName);
            if (socket == null)
            {
                socket = attachEntity.GraphicHolder;
            }

            GraphicHolder.SetParent(socket);
            GraphicHolder.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
            if (Model == null)
            {
                await UniTask.WaitUntil(() => Model != null);
            }

            Model.SetActive(!attachEntity.IsShowBushGraphic);
        }

        protected override void OnBushVisionChange(object obj)
        {
            base.OnBushVisionChange(obj);
            var bushVisionHandler = (BushVisionHandler)obj;
            if (bushVisionHandler == null
                || bushVisionHandler.Entity != attachEntity)
                return;

            if (Model == null)
                return;

            Model.SetActive(!attachEntity.IsShowBushGraphic);
        }

        public override void Hide()
        {
            if (attachEntity is IArenaAttackableEntity attackableEntity)
            {
                // Unsubscribing first stops a later death from calling Hide on this handler again.
                attackableEntity.onUnitDie -= OnUnitDie;
            }

            if (GraphicHolder)
            {
                // The graphic holder was reparented under the entity's bone, so it is destroyed
                // here explicitly instead of staying on the entity.
                Destroy(GraphicHolder.gameObject);
            }

            base.Hide();
        }

        protected override void OnModelFinishedLoad(GameObject model)
        {
            if (attachEntity == null)
            {
                // A model that finishes loading before Show has no entity to read the bush flag
                // from, so its active state is left as is.
                return;
            }

            Model.SetActive(!attachEntity.IsShowBushGraphic);
        }
        #endregion
    }
}
