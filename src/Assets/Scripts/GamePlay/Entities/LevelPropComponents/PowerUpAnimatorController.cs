/*
 * Holds the Animator for a power-up and assigns it the given runtime controller. Unlike the level
 * prop animator, its parameter, trigger and reset calls change nothing and send nothing over the
 * network.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class PowerUpAnimatorController : AEntityAnimator
    {
        public override Animator Animator { get; protected set; }

        public override void ResetTriggerAnimator(string triggerName)
        {

        }

        public override void SetAnimator(Animator animator, RuntimeAnimatorController animatorController)
        {
            // The Animator is kept even when null, and the controller is set only when an Animator
            // exists.
            Animator = animator;
            if (Animator != null)
            {
                Animator.runtimeAnimatorController = animatorController;
            }
        }

        public override void SetBoolAnimator(string boolName, bool value)
        {

        }

        public override void SetFloatAnimator(string floatName, float value)
        {

        }

        public override void SetIntAnimator(string intName, int value)
        {

        }

        public override void TriggerAnimator(string triggerName)
        {

        }
    }
}
