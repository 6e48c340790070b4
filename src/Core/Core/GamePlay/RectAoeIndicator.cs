/*
 * Sizes and offsets a rectangular area indicator from its data, and turns a holder transform to
 * face the aim direction. The rect's X and Y scale come from the data's X and Z size.
 */
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class RectAoeIndicator : SpellIndicator
    {
        [SerializeField] private Transform directionHolder;
        [SerializeField] private Transform rect;
        
        public override void SetData(ISpellIndicatorData data, IArenaSpell spell)
        {
            base.SetData(data, spell);
            var rectData = data as RectAoeIndicatorData;
            rect.localScale = new Vector3(rectData.RectSize.x, rectData.RectSize.z);
            // The offset is added rather than assigned, so calling SetData twice on the same
            // indicator shifts the rect twice.
            rect.localPosition += rectData.PositionOffset;
        }

        public override void SetDirection(Vector3 direction)
        {
            directionHolder.rotation = MathHelper.ConvertDirectionToQuaternion(direction);
        }
    }
}
