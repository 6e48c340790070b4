/*
 * Draws the shrinking safe zone. It maps a zone size to a uniform scale for the boundary transform
 * and to a "_TransitionSlide" value on the kill-zone material. ShowDeadZone blends between the
 * current and the next size by how far the change has run. SetDeadZone snaps both to a single
 * size.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class DeadZoneVfxHandler : MonoBehaviour
    {
        [SerializeField] private Transform boundaryScale;
        [SerializeField] private Renderer killZoneRenderer;
        
        private Material killZoneMaterial;

        /// <summary>
        /// The material is fetched lazily and cached. Because it is the renderer's sharedMaterial,
        /// setting floats on it changes the material asset used by every renderer that shares it.
        /// </summary>
        private Material KillZoneMaterial
        {
            get
            {
                if (killZoneMaterial == null)
                {
                    killZoneMaterial = killZoneRenderer.sharedMaterial;
                }

                return killZoneMaterial;
            }
        }

        public void ShowDeadZone(
            float currentSafeZoneSize,
            float nextSafeZoneSize,
            float currentZoneChangeDuration,
            float safeZoneChangeDuration)
        {
            // This is the fraction of the change that has elapsed. For example, 3 seconds into a
            // 6-second change gives 0.5. Mathf.Lerp clamps its t to the range 0 to 1, so overshoot
            // holds at the target size.
            float percent = currentZoneChangeDuration / safeZoneChangeDuration;
            
            ShowKillZoneScale(currentSafeZoneSize, nextSafeZoneSize, percent);
            ShowBoundaryScale(currentSafeZoneSize, nextSafeZoneSize, percent);
        }

        public void SetDeadZone(float size)
        {
            // This applies the same lookups as ShowDeadZone with no blending, for a zone that is
            // not changing.
            boundaryScale.localScale = Vector3.one * GetBoundaryScale(size);
            KillZoneMaterial.SetFloat("_TransitionSlide", GetKillZoneScale(size));
        }
        
        private void ShowBoundaryScale(
            float currentSafeZoneSize,
            float nextSafeZoneSize,
            float percent)
        {
            float fromScale = GetBoundaryScale(currentSafeZoneSize);
            float toScale = GetBoundaryScale(nextSafeZoneSize);

            boundaryScale.localScale = Vector3.one * Mathf.Lerp(fromScale, toScale, percent);
        }
        
        private void ShowKillZoneScale(
            float currentSafeZoneSize,
            float nextSafeZoneSize,
            float percent)
        {
            float fromScale = GetKillZoneScale(currentSafeZoneSize);
            float toScale = GetKillZoneScale(nextSafeZoneSize);

            KillZoneMaterial.SetFloat("_TransitionSlide", Mathf.Lerp(fromScale, toScale, percent));
        }

        /// <summary>
        /// The switch tests the float for exact equality, so only sizes of exactly 0, 10, and so on
        /// up to 90 get a table value. For example, a size of 50 gives 0.646. A size of 100, or any
        /// other value such as 45, falls to the default of 0.
        /// </summary>
        private float GetKillZoneScale(float percent)
        {
            switch (percent)
            {
                case 0:
                    return 1.0f;
                case 10:
                    return 0.929f;
                case 20:
                    return 0.859f;
                case 30:
                    return 0.789f;
                case 40:
                    return 0.718f;
                case 50:
                    return 0.646f;
                case 60:
                    return 0.576f;
                case 70:
                    return 0.505f;
                case 80:
                    return 0.435f;
                case 90:
                    return 0.365f;
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// Same exact-match lookup: 50 gives 0.725 and 100 gives 1.5. Any size not listed gives -1,
        /// which then becomes a negative uniform scale on the boundary transform.
        /// </summary>
        private float GetBoundaryScale(float percent)
        {
            switch (percent)
            {
                case 0:
                    return 0.0f;
                case 10:
                    return 0.145f;
                case 20:
                    return 0.29f;
                case 30:
                    return 0.43f;
                case 40:
                    return 0.58f;
                case 50:
                    return 0.725f;
                case 60:
                    return 0.87f;
                case 70:
                    return 1.02f;
                case 80:
                    return 1.165f;
                case 90:
                    return 1.31f;
                case 100:
                    return 1.5f;
                default:
                    return -1.0f;
            }
        }
    }
}
