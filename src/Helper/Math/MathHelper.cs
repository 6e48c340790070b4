using UnityEngine;

namespace Helper.Math
{
    public static class MathHelper
    {
        /// <summary>
        /// Gives a yaw-only rotation. With y dropped, a straight up or down direction returns
        /// identity instead of a degenerate look rotation.
        /// </summary>
        public static Quaternion ConvertDirectionToQuaternionOXZ(this Vector3 direction)
        {
            var flatDirection = new Vector3(direction.x, 0f, direction.z);
            if (flatDirection.sqrMagnitude < Mathf.Epsilon)
            {
                return Quaternion.identity;
            }

            return Quaternion.LookRotation(flatDirection.normalized, Vector3.up);
        }

        /// <summary>
        /// Keeps pitch; a near-zero direction returns identity.
        /// </summary>
        public static Quaternion ConvertDirectionToQuaternion(Vector3 direction)
        {
            if (direction.sqrMagnitude < Mathf.Epsilon)
            {
                return Quaternion.identity;
            }

            return Quaternion.LookRotation(direction.normalized, Vector3.up);
        }

        /// <summary>
        /// Float overload, so max itself can be returned.
        /// </summary>
        public static float Random(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
