/*
 * Cone-shaped aim indicator: SetData sizes the range transform, passes the cone angle to the
 * shader and applies the offset, and SetDirection rotates the holder to aim.
 */
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ConeSpellIndicator : SpellIndicator
    {
        [SerializeField] private Transform directionHolder;
        [SerializeField] private Transform range;
        [SerializeField] private Renderer coneRenderer;

        public override void SetData(ISpellIndicatorData data, IArenaSpell spell)
        {
            base.SetData(data, spell);
            var rangeIndicatorData = data as ConeRangeIndicatorData;
            // Uniform scale of twice the range, so range 5 gives 10.
            range.localScale = Vector3.one * rangeIndicatorData.Range * 2;

            // Reading material gives this renderer its own material instance, so the angle affects
            // only this cone.
            coneRenderer.material.SetFloat("_Angle", rangeIndicatorData.ConeAngle);
            range.localPosition += data.PositionOffset;
        }

        public override void SetDirection(Vector3 direction)
        {
            directionHolder.rotation = MathHelper.ConvertDirectionToQuaternion(direction);
        }
    }
}
