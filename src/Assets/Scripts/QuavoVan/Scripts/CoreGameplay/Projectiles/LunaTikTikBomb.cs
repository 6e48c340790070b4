/*
 * Bomb that first arcs along the inherited parabola, then waits, then homes in on an entity or a
 * point. Refresh replaces the parabola base behavior. Fly reaches the landing point, switches to
 * WaitForCommand, plays the jump trigger and fires onWaitForCommand; nothing more happens until
 * SetGoToTarget or SetGoToPosition is called. Both go-to states count the lifetime down and remove
 * the bomb on timeout or on arrival, which raises onDie through the parabola removal. CanMove and
 * CanRotate report false only while flying.
 */
using System;
using Helper.Logger;
using Helper.Math;
using Unity.Mathematics;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class LunaTikTikBomb : ParabolaProjectile
    {
        public Action onWaitForCommand;
        
        protected TikTikBombState currentState;
        private IArenaEntity targetEntity;

        public override void Refresh(float delta)
        {
            if (!IsActivated)
            {
                return;
            }

            switch (currentState)
            {   
                case TikTikBombState.Fly:
                    FlyUpdate(delta);
                    break;
                case TikTikBombState.WaitForCommand:
                    break;
                case TikTikBombState.GoToTarget:
                    GoToTargetUpdate(delta);
                    break;
                case TikTikBombState.GoToPosition:
                    GoToPositionUpdate(delta);
                    break;
                default:
                    break;
            }
        }

        private void FlyUpdate(float delta)
        {
            // Same arc progress as the parabola base, capped at 1.
            animationTime += delta * CurrentSpeed / 1000f;
            animationTime = Mathf.Min(animationTime, 1f);

            SetPosition(MathParabola.Parabola(initPosition, targetPosition, calculateMaxHeight, animationTime));
            // Arrival means within 0.1 units (squared distance under 0.01); leaving Fly here makes
            // the callback and the jump trigger fire only once.
            if (Vector3.SqrMagnitude(Transform.Position - targetPosition) < 0.01f)
            {
                currentState = TikTikBombState.WaitForCommand;
                TriggerAnimator("jump");
                onWaitForCommand?.Invoke();
            }
        }

        private void GoToPositionUpdate(float delta)
        {
            CurrentLifeTime = (int)Mathf.Max(CurrentLifeTime - delta * TimeHelper.MILLISECONDS_PER_SECOND, 0);

            if (CurrentLifeTime == 0)
            {
                SetRemoved();
                return;
            }

            if (Vector3.SqrMagnitude(targetPosition - Transform.Position) <= 0.01f)
            {
                SetRemoved();
                return;
            }

            // MoveToPosition receives CurrentSpeed unscaled, unlike the division by 1000 used for
            // the arc progress.
            Transform.MoveToPosition(targetPosition, CurrentSpeed);
            RotateTo(MathHelper.ConvertDirectionToQuaternionOXZ(targetPosition - Transform.Position), CurrentSpeed);
        }

        private void GoToTargetUpdate(float delta)
        {
            CurrentLifeTime = (int)Mathf.Max(CurrentLifeTime - delta * TimeHelper.MILLISECONDS_PER_SECOND, 0);

            if (CurrentLifeTime == 0)
            {
                SetRemoved();
                return;
            }

            // The target position follows the entity each refresh; with a null entity the last
            // targetPosition is kept, which after a plain Fly is the landing point the bomb
            // already sits on, so it is removed on this same refresh.
            if (targetEntity != null)
            {
                targetPosition = targetEntity.Transform.Position;
            }

            if (Vector3.SqrMagnitude(targetPosition - Transform.Position) <= 0.01f)
            {
                SetRemoved();
                return;
            }

            Transform.MoveToPosition(targetPosition, CurrentSpeed);
            RotateTo(MathHelper.ConvertDirectionToQuaternionOXZ(targetPosition - Transform.Position), CurrentSpeed);
        }

        public override bool CanMove()
        {
            return currentState != TikTikBombState.Fly;
        }

        public override bool CanRotate()
        {
            return currentState != TikTikBombState.Fly;
        }

        /// <summary>
        /// targetPosition is not updated here; GoToTargetUpdate reads the entity on the next
        /// refresh.
        /// </summary>
        public void SetGoToTarget(IArenaEntity entity)
        {
            currentState = TikTikBombState.GoToTarget;
            targetEntity = entity;
        }
        
        public void SetGoToPosition(Vector3 position)
        {
            currentState = TikTikBombState.GoToPosition;
            targetPosition = position;
        }

        public enum TikTikBombState
        {
            Fly,
            WaitForCommand,
            GoToTarget,
            GoToPosition,
        }
    }
}
