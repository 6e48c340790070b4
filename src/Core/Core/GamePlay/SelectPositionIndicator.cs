/*
 * Shows a range circle and a movable position marker for a spell aimed at a point. The marker is
 * placed at the aim input scaled by the range, and hiding puts it back at the centre.
 */
using System;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class SelectPositionIndicator : SpellIndicator
    {
        [SerializeField] private Transform rangeTransform;
        [SerializeField] private Transform positionTransform;

        private float range;
        
        public override void SetData(ISpellIndicatorData data, IArenaSpell spell)
        {
            base.SetData(data, spell);
            var positionIndicatorData = data as PositionIndicatorData;
            range = positionIndicatorData.Range;
            // The circle is scaled by twice the range, so a range of 5 gives a scale of 10 on each
            // axis.
            this.rangeTransform.localScale = Vector3.one * positionIndicatorData.Range * 2;
            this.positionTransform.localScale = Vector3.one * positionIndicatorData.PositionSize;
        }

        public override void Hide()
        {
            base.Hide();
            this.SetDirection(Vector3.zero);
        }

        public override void SetDirection(Vector3 direction)
        {
            base.SetDirection(direction);
            // This equals direction times range: an input of (0.5, 0) with range 6 puts the marker
            // 3 units out. The input's y becomes the marker's z, and the marker is lifted 0.01 on
            // Y.
            var moveOffset = direction.normalized * (direction.magnitude * this.range);
            this.positionTransform.localPosition = new Vector3(moveOffset.x, 0.01f, moveOffset.y);
        }
    }
}
