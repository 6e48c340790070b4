// Stand-in for FishNet.Component.Animating.NetworkAnimator (FishNet 3.10): synchronizes an Animator; in one process it just holds the animator it was given.
using UnityEngine;

namespace FishNet.Component.Animating
{
    public sealed class NetworkAnimator : FishNet.Object.NetworkBehaviour
    {
        [SerializeField]
        private Animator _animator;

        /// <summary>Sets the animator to synchronize.</summary>
        public void SetAnimator(Animator animator)
        {
            _animator = animator;
        }
    }
}
