/*
 * Straight bullet: after the base lifetime countdown, which may remove it, each active refresh
 * moves it along its facing by CurrentSpeed / 1000, and removal raises onDie first.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BaseWeaponBullet : ArenaProjectile
    {
        public override bool CanMove() => true;
        public override bool CanRotate() => true;

        public override void Refresh(float delta)
        {
            base.Refresh(delta);

            if (!IsActivated)
            {
                return;
            }

            MoveDirection(Transform.FaceDirection, CurrentSpeed / 1000f);
        }

        public override void SetRemoved()
        {
            RaiseDie();
            base.SetRemoved();
        }
    }
}
