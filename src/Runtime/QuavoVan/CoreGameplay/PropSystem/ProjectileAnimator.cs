/*
 * Animator driver for projectiles in which the server sets animation state and observers apply it.
 * Each Set or Trigger call does nothing unless IsServer is true. On the server, each call sends an
 * ObserversRpc, and receivers apply the parameter to their own Animator. SetAnimator stores the
 * Animator and assigns its controller locally, with no networking, so every instance needs it set
 * before updates arrive. ResetTriggerAnimator is empty, so triggers are never cleared here.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class ProjectileAnimator : AEntityAnimator
    {
        public override Animator Animator { get; protected set; }
        public override void ResetTriggerAnimator(string triggerName)
        {
        }
        public override void SetAnimator(Animator animator, RuntimeAnimatorController animatorController)
        {
            Animator = animator;
            if (Animator != null)
                Animator.runtimeAnimatorController = animatorController;
        }
        public override void SetBoolAnimator(string boolName, bool value)
        {
            // Calls made on a client stop here and never reach any Animator.
            if (IsServer)
                ClientRpcSetBoolAnimator(boolName, value);
        }
        [ObserversRpc]
        void ClientRpcSetBoolAnimator(string boolName, bool value)
        {
            // An observer with no Animator yet drops the update; the value is not queued for
            // later.
            if (Animator != null)
                Animator.SetBool(boolName, value);

        }
        public override void SetFloatAnimator(string floatName, float value)
        {
            if (IsServer)
                ClientRpcSetFloat(floatName, value);
        }
        [ObserversRpc]
        void ClientRpcSetFloat(string floatName, float value)
        {
            if (Animator != null)
                Animator.SetFloat(floatName, value);

        }

        public override void SetIntAnimator(string intName, int value)
        {
            if (IsServer)
                ClientRpcSetInt(intName, value);
        }
        [ObserversRpc]
        void ClientRpcSetInt(string intName, int value)
        {
            if (Animator != null)
                Animator.SetInteger(intName, value);

        }
        public override void TriggerAnimator(string triggerName)
        {
            if (IsServer)
                ClientRpcTriggerAnimator(triggerName);
        }
        [ObserversRpc]
        void ClientRpcTriggerAnimator(string triggerName)
        {
            if (Animator != null)
                Animator.SetTrigger(triggerName);
        }
    }
}
