/*
 * Aim indicator that fans out several ray markers. SetData creates one instance of the direction
 * prefab per ray, yaws each by its share of the total spread, stretches it to the range and shifts
 * it by the data's position offset in that ray's own frame. SetDirection then turns the whole fan
 * through directionHolder.
 */
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BuckSkill3Indicator : SpellIndicator
    {
        [SerializeField] private Transform directionHolder, raysHolder;
        [SerializeField] private GameObject directionPrefab;

        public override void SetData(ISpellIndicatorData data, IArenaSpell spell)
        {
            base.SetData(data, spell);

            var indicatorData = data as BuckSkill3IndicatorData;

            for (int i = 0; i < indicatorData.NumberOfRay; i++)
            {
                var recoil = CalculateRecoil(i, indicatorData.NumberOfRay, indicatorData.Recoil);
                CreateDirection(indicatorData.Range, recoil);
            }
        }

        private void CreateDirection(float range, float recoil)
        {
            // The prefab is tipped -90 degrees around X and yawed by the ray's recoil angle.
            var directionRotation = Quaternion.Euler(-90, recoil, 0);
            var direction = Instantiate(directionPrefab, raysHolder);
            var directionFace = Quaternion.AngleAxis(recoil, Vector3.up) * Vector3.forward;

            // Offset x runs along Cross(face, up), which for a straight-ahead ray is (-1,0,0); y
            // is world up and z runs along the ray.
            var positionOffset = GetRayPositionOffset(directionFace, Data.PositionOffset);

            direction.transform.SetLocalPositionAndRotation(direction.transform.localPosition + positionOffset, directionRotation);

            var localScale = direction.transform.localScale;
            localScale.y = range;
            direction.transform.localScale = localScale;
            direction.SetActive(true);
        }

        protected Vector3 GetRayPositionOffset(Vector3 direction, Vector3 offSet)
        {
            var rightInDirection = Vector3.Cross(direction, Vector3.up);
            return offSet.x * rightInDirection + offSet.y * Vector3.up + offSet.z * direction.normalized;
        }

        protected float CalculateRecoil(int index, int numberOfKnives, float recoil)
        {
            // Centers each ray in an equal slice of the spread: 3 rays over 60 give -20, 0 and 20,
            // and a single ray gives 0.
            return (index + 0.5f) * recoil / numberOfKnives - recoil / 2;
        }

        public override void SetDirection(Vector3 direction)
        {
            directionHolder.rotation = MathHelper.ConvertDirectionToQuaternion(direction);
        }
    }
}
