/*
 * Moves this object toward a target on every LateUpdate and does nothing while no target is set.
 */
using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    public class PvpGameplayCameraController : MonoBehaviour
    {
        [SerializeField]
        float speed = 10;
        Transform target;

        public virtual void FocusTarget(Transform target)
        {
            this.target = target;
        }

        protected virtual void LateUpdate()
        {
            if (target == null) return;
            // The blend factor is speed times the smoothed frame time. For example, 10 × 0.016 =
            // 0.16 covers 16% of the remaining distance in that frame, and Lerp clamps the factor
            // at 1.
            transform.position = Vector3.Lerp(transform.position, target.position, speed * Time.smoothDeltaTime);
        }
    }
}
