/*
 * Base indicator object that keeps the data and spell it was set up with, copies an assigned
 * transform's position every LateUpdate, and shows or hides by toggling its GameObject. The first
 * Show after a Hide aims it along the spell owner's facing. Once Remove runs, Show, Hide,
 * AssignTransform and LateUpdate do nothing.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class SpellIndicator : MonoBehaviour, ISpellIndicator
    {
        public ISpellIndicatorData Data { get; protected set; }
        public Transform FollowTransform { get; protected set; }
        
        protected bool isDestroyed;
        protected IArenaSpell spell;

        public virtual void SetData(ISpellIndicatorData data, IArenaSpell spell)
        {
            this.Data = data;
            this.spell = spell;
        }

        protected virtual void LateUpdate()
        {
            if (this.isDestroyed)
            {
                return;
            }

            // Unity's bool check on a Transform is false when it is unassigned or its object has
            // been destroyed, so a destroyed follow target is skipped.
            if (FollowTransform)
            {
                transform.position = this.FollowTransform.position;
            }
        }

        public virtual void Hide()
        {
            if (this.isDestroyed)
            {
                return;
            }

            gameObject.SetActive(false);
            isStartedShow = false;
        }

        /// <summary>
        /// True between the first Show and the next Hide, so StartShow aims only once per show
        /// cycle.
        /// </summary>
        bool isStartedShow;
        protected virtual void StartShow()
        {
            if (isStartedShow) return;
            isStartedShow = true;
            if (spell != null && spell.SpellOwner != null)
            {
                // The owner's XZ facing is passed as a Vector2, which becomes a Vector3 with z 0;
                // SelectPositionIndicator reads this input's x and y.
                SetDirection(new Vector2(spell.SpellOwner.Transform.FaceDirection.x, spell.SpellOwner.Transform.FaceDirection.z));
            }
        }
        
        public virtual void Show()
        {
            if (this.isDestroyed)
            {
                return;
            }
            StartShow();
            gameObject.SetActive(true);
        }

        public virtual void SetDirection(Vector3 direction)
        {
            
        }

        public virtual void AssignTransform(Transform transform)
        {
            if (isDestroyed)
            {
                return;
            }
            this.FollowTransform = transform;
        }

        public void Remove()
        {
            // Set before Destroy, which only takes effect at the end of the frame, so calls made
            // before then are ignored.
            this.isDestroyed = true;
            Destroy(this.gameObject);
        }
    }
}
