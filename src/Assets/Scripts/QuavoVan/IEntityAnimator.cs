/*
 * Wraps a Unity Animator: SetAnimator binds an Animator with a RuntimeAnimatorController, and the
 * other methods set trigger, bool, float and int parameters by name.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface IEntityAnimator
    {
        Animator Animator { get; }
        void SetAnimator(Animator animator, RuntimeAnimatorController controller);
        void TriggerAnimator(string triggerName);
        void ResetTriggerAnimator(string triggerName);
        void SetBoolAnimator(string boolName, bool value);
        void SetFloatAnimator(string floatName, float value);
        void SetIntAnimator(string intName, int value);
    }
}
