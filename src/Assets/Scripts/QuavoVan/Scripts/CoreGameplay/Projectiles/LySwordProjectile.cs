/*
 * Sword projectile that flies straight along its facing while Normal, counting its own lifetime
 * instead of using the base countdown. It reports onFinishJourney when the lifetime reaches 0,
 * without removing itself. TurnBackToHand switches to TurnBack, which Refresh does not handle, so
 * movement and countdown stop there.
 */
using System;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LySwordProjectile : ArenaProjectile
    {
        public Action onFinishJourney;
        protected SwordState currentState;

        public override bool CanMove() => true;
        public override bool CanRotate() => true;

        public override void Refresh(float delta)
        {
            if (!IsActivated)
            {
                return;
            }

            switch (currentState)
            {
                case SwordState.Normal:
                    NormalStateUpdate(delta);
                    break;
                default:
                    break;
            }
        }

        private void NormalStateUpdate(float delta)
        {
            CurrentLifeTime = (int)Mathf.Max(CurrentLifeTime - delta * TimeHelper.MILLISECONDS_PER_SECOND, 0);

            if (CurrentLifeTime == 0)
            {
                // The sword stays Normal, so this callback repeats on every later active refresh
                // until the state changes.
                onFinishJourney?.Invoke();
                return;
            }

            MoveDirection(Transform.FaceDirection.normalized, CurrentSpeed / 1000f);
        }

        public void TurnBackToHand()
        {
            currentState = SwordState.TurnBack;
        }

        public enum SwordState
        {
            Normal,
            TurnBack,
        }
    }
}
