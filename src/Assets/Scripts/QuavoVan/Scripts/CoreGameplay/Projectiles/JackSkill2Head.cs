/*
 * Head projectile driven by a three-state machine instead of the base lifetime countdown. In
 * Normal it flies along its facing until its lifetime runs out and then signals onFinishJourney.
 * In Attaching it sticks to a target at a fixed horizontal offset, and TurnBackToNeck is entered
 * on request. AttachToTarget computes the offset direction on the server and sends it to
 * observers, so every client places the head on the same side of the target.
 */
using System;
using FishNet.Object;
using Helper.Logger;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class JackSkill2Head : ArenaProjectile
    {
        public Action onFinishJourney;
        
        private ArenaEntity attachedTarget;
        private Vector3 initAttachDirection;
        protected HeadState currentState;

        public override bool CanMove() => true;
        public override bool CanRotate() => true;

        public override void Refresh(float delta)
        {
            if (!IsActivated)
            {
                return;
            }

            // base.Refresh is not called, so the lifetime only counts down in the Normal state and
            // never removes the head.
            switch (currentState)
            {
                case HeadState.Normal:
                    NormalStateUpdate(delta);
                    break;
                case HeadState.Attaching:
                    AttachingStateUpdate(delta);
                    break;
                case HeadState.TurnBackToNeck:
                    TurnBackToNeckUpdate(delta);
                    break;
                default:
                    break;
            }
        }

        private void TurnBackToNeckUpdate(float delta)
        {
            
        }

        private void AttachingStateUpdate(float delta)
        {
            if (attachedTarget == null)
            {
                return;
            }
            // Example: head at (0,1,2) and target at (0,1,0) give direction (0,0,1), so the head
            // sits at the target position plus (0,0,1.2) and follows the target each refresh.
            SetPosition(attachedTarget.Transform.Position + initAttachDirection * 1.2f);
        }

        private void NormalStateUpdate(float delta)
        {
            CurrentLifeTime = (int)Mathf.Max(CurrentLifeTime - delta * TimeHelper.MILLISECONDS_PER_SECOND, 0);

            if (CurrentLifeTime == 0)
            {
                // The head is not removed and stays Normal, so this callback fires again on every
                // later active refresh until the state changes.
                onFinishJourney?.Invoke();
                return;
            }

            MoveDirection(Transform.FaceDirection.normalized, CurrentSpeed / 1000f);
        }

        public void TurnBackToNeck()
        {
            currentState = HeadState.TurnBackToNeck;
        }

        public void AttachToTarget(ArenaEntity target)
        {
            currentState = HeadState.Attaching;
            initAttachDirection = Vector3.Normalize(Transform.Position - target.Transform.Position);
            // The vector is normalized before y is zeroed, so a height difference leaves a flat
            // vector shorter than 1 and the head sits closer than 1.2.
            initAttachDirection.y = 0;
            DoAttachToTarget(target);


            if (IsServer)
            {
                // Observers receive the server's direction rather than computing their own from
                // their local positions.
                ClientRpcAttachToTarget(target, initAttachDirection);
            }
        }

        private void DoAttachToTarget(ArenaEntity target)
        {
            if (target == null)
            {
                return;
            }
            attachedTarget = target;
        }

        [ObserversRpc]
        private void ClientRpcAttachToTarget(ArenaEntity target, Vector3 attachDirection)
        {
            currentState = HeadState.Attaching;
            initAttachDirection = attachDirection;
            DoAttachToTarget(target);
        }

        protected enum HeadState
        {
            Normal,
            Attaching,
            TurnBackToNeck,
        }
    }
}
