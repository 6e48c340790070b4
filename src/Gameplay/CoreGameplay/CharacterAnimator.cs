/*
 * Relays animator parameter changes from the server to every client. Each public setter does
 * nothing unless it runs on the server, where it sends an ObserversRpc, and each client applies
 * the value to its local Animator. A client defers applying the value until the Animator's
 * GameObject is active, checking every frame, so a value sent while the model is hidden still
 * takes effect once it is shown. SetAnimator must have run on a client before changes apply there,
 * since a null Animator drops the call.
 */
using Cysharp.Threading.Tasks;
using FishNet.Component.Animating;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class CharacterAnimator : AEntityAnimator
    {
        /// <summary>
        /// Optional reference that SetAnimator hands the current Animator to; it is left alone when
        /// unassigned.
        /// </summary>
        [SerializeField] protected NetworkAnimator networkAnimator;

        public override Animator Animator { get; protected set; }

        #region Reset trigger animator

        public override void ResetTriggerAnimator(string triggerName)
        {
            // Calls on a non-server instance are dropped.
            if (IsServer)
                ClientRpcResetTriggerAnimator(triggerName);
        }

        [ObserversRpc]
        void ClientRpcResetTriggerAnimator(string triggerName)
        {
            DoResetTriggerAnimator(triggerName);
        }

        async void DoResetTriggerAnimator(string triggerName)
        {
            if (Animator != null)
            {
                // activeSelf checks only this object's own flag, so an inactive parent does not
                // delay the call; the wait reads the Animator property on each check, so the value
                // goes to whichever Animator is current when the wait ends.
                if (!Animator.gameObject.activeSelf)
                    await UniTask.WaitUntil(() => Animator.gameObject.activeSelf);
                Animator.ResetTrigger(triggerName);
            }
        }

        #endregion

        /// <summary>
        /// Swaps in the model's Animator and assigns the controller only when an Animator is given;
        /// the network animator is told about the new Animator, even when it is null.
        /// </summary>
        public override void SetAnimator(Animator animator, RuntimeAnimatorController animatorController)
        {
            Animator = animator;
            if (Animator != null)
                Animator.runtimeAnimatorController = animatorController;
            if (networkAnimator != null)
                networkAnimator.SetAnimator(Animator);
        }


        #region Set bool animator

        public override void SetBoolAnimator(string boolName, bool value)
        {
            // As with every setter here, only the server broadcasts the value.
            if (IsServer)
                ClientRpcSetBoolAnimator(boolName, value);
        }

        [ObserversRpc]
        void ClientRpcSetBoolAnimator(string boolName, bool value)
        {
            DoSetBoolAnimator(boolName, value);
        }

        async void DoSetBoolAnimator(string boolName, bool value)
        {
            if (Animator != null)
            {
                // Same deferral until active as the trigger reset.
                if (!Animator.gameObject.activeSelf)
                    await UniTask.WaitUntil(() => Animator.gameObject.activeSelf);
                Animator.SetBool(boolName, value);
            }
        }

        #endregion

        #region Set float animator

        public override void SetFloatAnimator(string floatName, float value)
        {
            if (IsServer)
                ClientRpcSetFloat(floatName, value);
        }

        [ObserversRpc]
        void ClientRpcSetFloat(string floatName, float value)
        {
            DoSetFloat(floatName, value);
        }

        async void DoSetFloat(string floatName, float value)
        {
            if (Animator != null)
            {
                // Same deferral until active as the trigger reset.
                if (!Animator.gameObject.activeSelf)
                    await UniTask.WaitUntil(() => Animator.gameObject.activeSelf);
                Animator.SetFloat(floatName, value);
            }
        }

        #endregion

        #region Set int animator

        public override void SetIntAnimator(string intName, int value)
        {
            if (IsServer)
                ClientRpcSetInt(intName, value);
        }

        [ObserversRpc]
        void ClientRpcSetInt(string intName, int value)
        {
            DoSetIntAnimator(intName, value);
        }

        async void DoSetIntAnimator(string intName, int value)
        {
            if (Animator != null)
            {
                // Same deferral until active as the trigger reset.
                if (!Animator.gameObject.activeSelf)
                    await UniTask.WaitUntil(() => Animator.gameObject.activeSelf);
                Animator.SetInteger(intName, value);
            }
        }

        #endregion

        #region Set trigger animator

        /// <summary>
        /// Unlike the bool, float and int values, the Animator consumes a trigger once a transition
        /// uses it, and ResetTriggerAnimator clears a trigger that was set but not used.
        /// </summary>
        public override void TriggerAnimator(string triggerName)
        {
            if (IsServer)
                ClientRpcTriggerAnimator(triggerName);
        }

        [ObserversRpc]
        void ClientRpcTriggerAnimator(string triggerName)
        {
            DoTriggerAnimator(triggerName);
        }

        async void DoTriggerAnimator(string triggerName)
        {
            if (Animator != null)
            {
                // Same deferral until active as the other setters.
                if (!Animator.gameObject.activeSelf)
                    await UniTask.WaitUntil(() => Animator.gameObject.activeSelf);
                Animator.SetTrigger(triggerName);
            }
        }

        #endregion
    }
}
