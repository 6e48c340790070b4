/*
 * Projectile that travels on an arc from its spawn point to a set target point, driven by a
 * progress value from 0 to 1, and removes itself with onDie on landing. Initialize records the
 * start point and peak height, and SetTargetPosition must be called before refreshing.
 */
using Helper.Math;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ParabolaProjectile : ArenaProjectile
    {
        [SerializeField] protected float maxHeight = 2f;
        
        protected float calculateMaxHeight;
        protected float animationTime;
        protected Vector3 targetPosition;
        protected Vector3 initPosition;

        public override void Initialize(Vector3 position, Quaternion rotation)
        {
            base.Initialize(position, rotation);
            initPosition = position;
            // The peak is relative to the spawn height: spawn y 1 with maxHeight 2 gives 3.
            calculateMaxHeight = position.y + maxHeight;
        }

        public void SetTargetPosition(Vector3 position)
        {
            targetPosition = position;
        }

        public override bool CanMove() => true;
        public override bool CanRotate() => true;

        public override void Refresh(float delta)
        {
            if (!IsActivated)
            {
                return;
            }

            // Progress grows by delta * CurrentSpeed / 1000, capped at 1; speed 2000 and delta 0.1
            // add 0.2, so landing comes after five such refreshes.
            animationTime += delta * CurrentSpeed / 1000f;
            animationTime = Mathf.Min(animationTime, 1f);

            SetPosition(MathParabola.Parabola(initPosition, targetPosition, calculateMaxHeight, animationTime));
            // Landing means within 0.1 units of the target (squared distance under 0.01).
            if (Vector3.SqrMagnitude(Transform.Position - targetPosition) < 0.01f)
            {
                SetRemoved();
            }
        }

        public override void SetRemoved()
        {
            RaiseDie();
            base.SetRemoved();
        }
    }
}
