/*
 * Drives a level prop's Unity Animator from the server. Each public setter (bool, float, int,
 * trigger) does nothing when called outside the server. On the server it forwards the change
 * through an observers RPC, so each observing client applies it to its own Animator. SetAnimator
 * must bind an Animator on each instance first; until then the RPC handlers skip every update.
 */
using FishNet;
using FishNet.Transporting;
using FishNet.Serializing;
using FishNet.Object;
using UnityEngine;
using FishNet.Object.Synchronizing;
using FishNet.CodeGenerating;
using FishNet.Managing;

namespace QuavoVan.CoreGameplay
{
    public class LevelPropAnimator : AEntityAnimator
    {
        public override Animator Animator { get; protected set; }

        public override void ResetTriggerAnimator(string triggerName)
        {

        }

        public override void SetAnimator(Animator animator, RuntimeAnimatorController animatorController)
        {
            // The reference is stored even when null, which makes every later RPC handler a no-op
            // for this instance.
            Animator = animator;
            if (Animator != null)
            {
                // The controller is assigned only when there is an Animator to hold it.
                Animator.runtimeAnimatorController = animatorController;
            }
        }

        public override void SetBoolAnimator(string boolName, bool value)
        {
            // Calls made outside the server are dropped silently, so parameter changes must be
            // issued server-side to reach anyone.
            if (IsServer)
            {
                ClientRpcSetBoolAnimator(boolName, value);
            }
        }

        [ObserversRpc]
        private void ClientRpcSetBoolAnimator(string boolName, bool value)
        {
            // This null check keeps a client that has not bound an Animator yet from throwing when
            // a server update arrives.
            if (Animator != null)
            {
                Animator.SetBool(boolName, value);
            }
        }

        public override void SetFloatAnimator(string floatName, float value)
        {
            if (IsServer)
            {
                ClientRpcSetFloat(floatName, value);
            }
        }

        [ObserversRpc]
        private void ClientRpcSetFloat(string floatName, float value)
        {
            if (Animator != null)
            {
                Animator.SetFloat(floatName, value);
            }
        }

        public override void SetIntAnimator(string intName, int value)
        {
            if (IsServer)
            {
                ClientRpcSetInt(intName, value);
            }

        }

        [ObserversRpc]
        private void ClientRpcSetInt(string intName, int value)
        {
            if (Animator != null)
            {
                Animator.SetInteger(intName, value);
            }
        }

        public override void TriggerAnimator(string triggerName)
        {
            if (IsServer)
            {
                ClientRpcTriggerAnimator(triggerName);
            }
        }

        [ObserversRpc]
        private void ClientRpcTriggerAnimator(string triggerName)
        {
            if (Animator != null)
            {
                Animator.SetTrigger(triggerName);
            }
        }
    }
}
