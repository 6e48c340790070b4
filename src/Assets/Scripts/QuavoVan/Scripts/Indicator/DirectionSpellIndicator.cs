/*
 * Straight-line aim indicator: SetData stretches the direction transform's y scale to the range
 * and adds the position offset, and SetDirection rotates the holder toward the aim.
 */
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class DirectionSpellIndicator : SpellIndicator
    {
        [SerializeField] private Transform directionHolder;
        [SerializeField] private Transform directionTransform;

        public override void SetData(ISpellIndicatorData data, IArenaSpell spell)
        {
            base.SetData(data, spell);
            var rangeIndicatorData = data as RangeIndicatorData;

            var localScale = directionTransform.localScale;
            localScale.y = rangeIndicatorData.Range;
            directionTransform.localScale = localScale;
            // The offset is added to the transform's existing local position, not assigned.
            directionTransform.localPosition += data.PositionOffset;
        }

        public override void SetDirection(Vector3 direction)
        {
            directionHolder.rotation = MathHelper.ConvertDirectionToQuaternion(direction);
        }
    }
}
