/*
 * Base for a skill control bound to one spell: owners set the four public callbacks. SetData
 * subscribes to the spell's state changes, first unhooking any earlier spell so that a rebound
 * control follows only its new one.
 */
using System;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public abstract class BaseSpellUIVirtualController : MonoBehaviour
    {
        public Action<int> onPressDown;
        public Action<int, bool> onPressUp;
        public Action<int, Vector2> onDragging;
        public Action<int, Vector2> onEndDragging;

        private IArenaSpell boundSpell;

        public abstract bool IsButtonSpell();

        public virtual void SetData(int index, IArenaSpell spell)
        {
            if (boundSpell != null)
            {
                boundSpell.onChangeState -= OnSpellStateChange;
            }

            boundSpell = spell;
            boundSpell.onChangeState += OnSpellStateChange;
        }

        protected abstract void OnSpellStateChange(int spellState);

        protected virtual void OnDestroy()
        {
            // Unhooking on destroy keeps the spell from calling into a destroyed control.
            if (boundSpell != null)
            {
                boundSpell.onChangeState -= OnSpellStateChange;
            }
        }
    }
}
