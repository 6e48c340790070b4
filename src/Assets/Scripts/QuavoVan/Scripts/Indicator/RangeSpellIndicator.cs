/*
 * Circular range indicator with no direction handling: SetData shifts the range transform by the
 * offset and scales it uniformly to twice the range, so range 3 gives 6.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class RangeSpellIndicator : SpellIndicator
    {
        [SerializeField] private Transform rangeTransform;

        public override void SetData(ISpellIndicatorData data, IArenaSpell spell)
        {
            base.SetData(data, spell);
            var rangeIndicatorData = data as RangeIndicatorData;
            rangeTransform.localPosition += data.PositionOffset;
            rangeTransform.localScale = Vector3.one * rangeIndicatorData.Range * 2;
        }


    }
}
