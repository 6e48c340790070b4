using UnityEngine;

namespace Helper.Math
{
    public static class MathParabola
    {
        // Point at t (0..1) on the arc from start to end that rises height above the straight line at its middle.
        public static Vector3 Parabola(Vector3 start, Vector3 end, float height, float t)
        {
            float arc = -4f * height * t * t + 4f * height * t;
            var point = Vector3.Lerp(start, end, t);
            return new Vector3(point.x, arc + Mathf.Lerp(start.y, end.y, t), point.z);
        }
    }
}
