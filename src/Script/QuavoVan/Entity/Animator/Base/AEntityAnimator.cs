/*
 * Abstract networked wrapper over a Unity Animator. SetAnimator hands it an Animator together with
 * a controller, and the remaining methods set bool, float and int parameters or set and reset
 * triggers by name, leaving all behavior to subclasses.
 */
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
    public abstract class AEntityAnimator : NetworkBehaviour, IEntityAnimator
    {
        public abstract Animator Animator { get; protected set; }
        
        public abstract void ResetTriggerAnimator(string triggerName);
        
        public abstract void SetAnimator(Animator animator, RuntimeAnimatorController animatorController);
        
        public abstract void SetBoolAnimator(string boolName, bool value);
        
        public abstract void SetFloatAnimator(string floatName, float value);
        
        public abstract void SetIntAnimator(string intName, int value);
        
        public abstract void TriggerAnimator(string triggerName);
    }
}
