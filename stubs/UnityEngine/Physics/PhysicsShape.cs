// Stand-in for Unity's physics engine geometry (PhysX): world-space sphere/capsule/box shapes, their gaps and ray hits.
using System;
using UnityEngine;

namespace StandIn
{
    /// <summary>
    /// Models world-space collision geometry as one struct that holds either a capsule (a segment
    /// swollen by a radius, with a sphere as a zero-length capsule) or an oriented box;
    /// Collider.GetWorldShape builds these through the Sphere, Capsule and Box factories. Gap picks
    /// its method by the pair of kinds: closest points of two segments for capsule-capsule, a
    /// bounded golden-section search along the segment for capsule-box, and a separating-axis test
    /// for box-box. Overlap first rejects pairs whose axis-aligned bounds do not touch. Raycast
    /// normalises the direction, then uses a slab test for boxes or a cylinder test plus two
    /// end-sphere tests for capsules, keeping the nearest entry within maxDistance. Only these two
    /// kinds exist, so Unity's mesh and terrain colliders have no counterpart here.
    /// </summary>
    internal enum ShapeKind
    {
        Capsule,
        Box
    }

    // A capsule is the segment A-B swollen by Radius (a sphere when A == B);
    // a box is Center with unit axes AxisX/AxisY/AxisZ and half extents Half (an oriented box).
    internal struct PhysicsShape
    {
        private const float Epsilon = 1e-6f;

        public ShapeKind Kind;
        public Vector3 A;
        public Vector3 B;
        public float Radius;
        public Vector3 Center;
        public Vector3 AxisX;
        public Vector3 AxisY;
        public Vector3 AxisZ;
        public Vector3 Half;

        public static PhysicsShape Sphere(Vector3 center, float radius)
        {
            return Capsule(center, center, radius);
        }

        public static PhysicsShape Capsule(Vector3 a, Vector3 b, float radius)
        {
            PhysicsShape shape = new PhysicsShape();
            shape.Kind = ShapeKind.Capsule;
            shape.A = a;
            shape.B = b;
            shape.Radius = Math.Max(0f, radius);
            shape.Center = (a + b) * 0.5f;
            return shape;
        }

        public static PhysicsShape Box(Vector3 center, Quaternion rotation, Vector3 halfExtents)
        {
            PhysicsShape shape = new PhysicsShape();
            shape.Kind = ShapeKind.Box;
            shape.Center = center;
            shape.AxisX = Unit(rotation * new Vector3(1f, 0f, 0f), new Vector3(1f, 0f, 0f));
            shape.AxisY = Unit(rotation * new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, 0f));
            shape.AxisZ = Unit(rotation * new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, 1f));
            shape.Half = new Vector3(Math.Abs(halfExtents.x), Math.Abs(halfExtents.y), Math.Abs(halfExtents.z));
            return shape;
        }

        public PhysicsShape Translated(Vector3 offset)
        {
            PhysicsShape shape = this;
            shape.A = A + offset;
            shape.B = B + offset;
            shape.Center = Center + offset;
            return shape;
        }

        public void GetMinMax(out Vector3 min, out Vector3 max)
        {
            if (Kind == ShapeKind.Capsule)
            {
                Vector3 r = new Vector3(Radius, Radius, Radius);
                min = new Vector3(Math.Min(A.x, B.x), Math.Min(A.y, B.y), Math.Min(A.z, B.z)) - r;
                max = new Vector3(Math.Max(A.x, B.x), Math.Max(A.y, B.y), Math.Max(A.z, B.z)) + r;
                return;
            }
            Vector3 e = new Vector3(
                Math.Abs(AxisX.x) * Half.x + Math.Abs(AxisY.x) * Half.y + Math.Abs(AxisZ.x) * Half.z,
                Math.Abs(AxisX.y) * Half.x + Math.Abs(AxisY.y) * Half.y + Math.Abs(AxisZ.y) * Half.z,
                Math.Abs(AxisX.z) * Half.x + Math.Abs(AxisY.z) * Half.y + Math.Abs(AxisZ.z) * Half.z);
            min = Center - e;
            max = Center + e;
        }

        public Bounds GetBounds()
        {
            GetMinMax(out Vector3 min, out Vector3 max);
            return new Bounds((min + max) * 0.5f, max - min);
        }

        // True when the axis-aligned boxes around both shapes, grown by margin, touch (cheap pre-test).
        public static bool BoundsTouch(PhysicsShape s, PhysicsShape t, float margin)
        {
            s.GetMinMax(out Vector3 smin, out Vector3 smax);
            t.GetMinMax(out Vector3 tmin, out Vector3 tmax);
            return smin.x <= tmax.x + margin && tmin.x <= smax.x + margin
                && smin.y <= tmax.y + margin && tmin.y <= smax.y + margin
                && smin.z <= tmax.z + margin && tmin.z <= smax.z + margin;
        }

        public static bool Overlap(PhysicsShape s, PhysicsShape t)
        {
            return BoundsTouch(s, t, 0f) && Gap(s, t) <= 0f;
        }

        // Distance between the surfaces; zero or less when the shapes touch or overlap
        // (for overlapping shapes it is a rough penetration measure: smaller means deeper).
        public static float Gap(PhysicsShape s, PhysicsShape t)
        {
            if (s.Kind == ShapeKind.Capsule && t.Kind == ShapeKind.Capsule)
            {
                SegmentSegment(s.A, s.B, t.A, t.B, out Vector3 p, out Vector3 q);
                return (p - q).magnitude - s.Radius - t.Radius;
            }
            if (s.Kind == ShapeKind.Capsule)
            {
                return SegmentBoxGap(s, t);
            }
            if (t.Kind == ShapeKind.Capsule)
            {
                return SegmentBoxGap(t, s);
            }
            return BoxBoxGap(s, t);
        }

        public Vector3 ClosestPointOnBox(Vector3 point)
        {
            Vector3 d = point - Center;
            Vector3 result = Center;
            result += AxisX * Clamp(Vector3.Dot(d, AxisX), Half.x);
            result += AxisY * Clamp(Vector3.Dot(d, AxisY), Half.y);
            result += AxisZ * Clamp(Vector3.Dot(d, AxisZ), Half.z);
            return result;
        }

        // First point where the ray enters the shape, within maxDistance. A ray that starts inside does not hit it (as in Unity).
        public bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            float length = direction.magnitude;
            if (length < Epsilon || maxDistance < 0f)
            {
                return false;
            }
            Vector3 dir = direction / length;
            bool hit = Kind == ShapeKind.Box
                ? RaycastBox(origin, dir, out distance, out normal)
                : RaycastCapsule(origin, dir, out distance, out normal);
            return hit && distance <= maxDistance;
        }

        private bool RaycastBox(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 rel = origin - Center;
            Vector3[] axes = { AxisX, AxisY, AxisZ };
            float[] half = { Half.x, Half.y, Half.z };
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            Vector3 enterNormal = Vector3.zero;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(rel, axes[i]);
                float d = Vector3.Dot(dir, axes[i]);
                if (Math.Abs(o) > half[i])
                {
                    inside = false;
                }
                if (Math.Abs(d) < Epsilon)
                {
                    if (Math.Abs(o) > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half[i] - o) / d;
                float t2 = (half[i] - o) / d;
                Vector3 n = d > 0f ? axes[i] * -1f : axes[i];
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    enterNormal = n;
                }
                tExit = Math.Min(tExit, t2);
                if (tEnter > tExit)
                {
                    return false;
                }
            }
            if (inside || tEnter < 0f || float.IsNegativeInfinity(tEnter))
            {
                return false;
            }
            distance = tEnter;
            normal = enterNormal;
            return true;
        }

        private bool RaycastCapsule(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if ((origin - ClosestOnSegment(origin, A, B)).sqrMagnitude < Radius * Radius)
            {
                return false;
            }
            bool found = false;
            float best = float.PositiveInfinity;
            Vector3 axis = B - A;
            float axisLength = axis.magnitude;
            if (axisLength > Epsilon)
            {
                Vector3 u = axis / axisLength;
                Vector3 m = origin - A;
                Vector3 dPerp = dir - u * Vector3.Dot(dir, u);
                Vector3 mPerp = m - u * Vector3.Dot(m, u);
                float a = Vector3.Dot(dPerp, dPerp);
                if (a > Epsilon)
                {
                    float b = Vector3.Dot(mPerp, dPerp);
                    float c = Vector3.Dot(mPerp, mPerp) - Radius * Radius;
                    float disc = b * b - a * c;
                    if (disc >= 0f)
                    {
                        float t = (-b - (float)Math.Sqrt(disc)) / a;
                        float along = Vector3.Dot(m + dir * t, u);
                        if (t >= 0f && along >= 0f && along <= axisLength)
                        {
                            best = t;
                            found = true;
                        }
                    }
                }
            }
            if (RaySphere(origin, dir, A, Radius, out float ta) && ta < best)
            {
                best = ta;
                found = true;
            }
            if (RaySphere(origin, dir, B, Radius, out float tb) && tb < best)
            {
                best = tb;
                found = true;
            }
            if (!found)
            {
                return false;
            }
            distance = best;
            Vector3 point = origin + dir * best;
            normal = Unit(point - ClosestOnSegment(point, A, B), dir * -1f);
            return true;
        }

        private static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 center, float radius, out float t)
        {
            t = 0f;
            Vector3 m = origin - center;
            float b = Vector3.Dot(m, dir);
            float c = Vector3.Dot(m, m) - radius * radius;
            if (c > 0f && b > 0f)
            {
                return false;
            }
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            t = -b - (float)Math.Sqrt(disc);
            return t >= 0f;
        }

        private static float SegmentBoxGap(PhysicsShape capsule, PhysicsShape box)
        {
            // The distance from a point moving along the segment to a convex box is convex in the segment
            // parameter, so a golden-section search finds its minimum.
            const float ratio = 0.618034f;
            float lo = 0f;
            float hi = 1f;
            Vector3 seg = capsule.B - capsule.A;
            if (seg.sqrMagnitude < Epsilon)
            {
                return PointBoxDistance(box, capsule.A) - capsule.Radius;
            }
            float x1 = hi - ratio * (hi - lo);
            float x2 = lo + ratio * (hi - lo);
            float f1 = PointBoxDistance(box, capsule.A + seg * x1);
            float f2 = PointBoxDistance(box, capsule.A + seg * x2);
            for (int i = 0; i < 40 && f1 > 0f && f2 > 0f; i++)
            {
                if (f1 <= f2)
                {
                    hi = x2;
                    x2 = x1;
                    f2 = f1;
                    x1 = hi - ratio * (hi - lo);
                    f1 = PointBoxDistance(box, capsule.A + seg * x1);
                }
                else
                {
                    lo = x1;
                    x1 = x2;
                    f1 = f2;
                    x2 = lo + ratio * (hi - lo);
                    f2 = PointBoxDistance(box, capsule.A + seg * x2);
                }
            }
            float best = Math.Min(f1, f2);
            best = Math.Min(best, PointBoxDistance(box, capsule.A));
            best = Math.Min(best, PointBoxDistance(box, capsule.B));
            if (best <= 0f)
            {
                // The segment enters the box: report how deep the centre line is (negative).
                float depth = Math.Min(BoxDepth(box, capsule.A + seg * x1), BoxDepth(box, capsule.A + seg * x2));
                return -depth - capsule.Radius;
            }
            return best - capsule.Radius;
        }

        private static float PointBoxDistance(PhysicsShape box, Vector3 point)
        {
            return (point - box.ClosestPointOnBox(point)).magnitude;
        }

        // How far inside the box a point is (distance to the nearest face), 0 when outside.
        private static float BoxDepth(PhysicsShape box, Vector3 point)
        {
            Vector3 d = point - box.Center;
            float dx = box.Half.x - Math.Abs(Vector3.Dot(d, box.AxisX));
            float dy = box.Half.y - Math.Abs(Vector3.Dot(d, box.AxisY));
            float dz = box.Half.z - Math.Abs(Vector3.Dot(d, box.AxisZ));
            return Math.Max(0f, Math.Min(dx, Math.Min(dy, dz)));
        }

        // Separating-axis test over the 15 candidate axes; the largest separation found is the gap.
        private static float BoxBoxGap(PhysicsShape s, PhysicsShape t)
        {
            Vector3[] sa = { s.AxisX, s.AxisY, s.AxisZ };
            Vector3[] ta = { t.AxisX, t.AxisY, t.AxisZ };
            Vector3 between = t.Center - s.Center;
            float gap = float.NegativeInfinity;
            for (int i = 0; i < 3; i++)
            {
                gap = Math.Max(gap, AxisGap(sa[i], between, s, t));
                gap = Math.Max(gap, AxisGap(ta[i], between, s, t));
            }
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Vector3 axis = Vector3.Cross(sa[i], ta[j]);
                    float length = axis.magnitude;
                    if (length > 1e-4f)
                    {
                        gap = Math.Max(gap, AxisGap(axis / length, between, s, t));
                    }
                }
            }
            return gap;
        }

        private static float AxisGap(Vector3 axis, Vector3 between, PhysicsShape s, PhysicsShape t)
        {
            return Math.Abs(Vector3.Dot(between, axis)) - Extent(s, axis) - Extent(t, axis);
        }

        private static float Extent(PhysicsShape box, Vector3 axis)
        {
            return Math.Abs(Vector3.Dot(box.AxisX, axis)) * box.Half.x
                + Math.Abs(Vector3.Dot(box.AxisY, axis)) * box.Half.y
                + Math.Abs(Vector3.Dot(box.AxisZ, axis)) * box.Half.z;
        }

        private static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float lengthSq = ab.sqrMagnitude;
            if (lengthSq < Epsilon)
            {
                return a;
            }
            float t = Math.Max(0f, Math.Min(1f, Vector3.Dot(p - a, ab) / lengthSq));
            return a + ab * t;
        }

        // Closest points p (on p1-q1) and q (on p2-q2) of two segments.
        private static void SegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 p, out Vector3 q)
        {
            Vector3 d1 = q1 - p1;
            Vector3 d2 = q2 - p2;
            Vector3 r = p1 - p2;
            float a = Vector3.Dot(d1, d1);
            float e = Vector3.Dot(d2, d2);
            float f = Vector3.Dot(d2, r);
            float s;
            float t;
            if (a <= Epsilon && e <= Epsilon)
            {
                p = p1;
                q = p2;
                return;
            }
            if (a <= Epsilon)
            {
                s = 0f;
                t = Clamp01(f / e);
            }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= Epsilon)
                {
                    t = 0f;
                    s = Clamp01(-c / a);
                }
                else
                {
                    float b = Vector3.Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom > Epsilon ? Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f)
                    {
                        t = 0f;
                        s = Clamp01(-c / a);
                    }
                    else if (t > 1f)
                    {
                        t = 1f;
                        s = Clamp01((b - c) / a);
                    }
                }
            }
            p = p1 + d1 * s;
            q = p2 + d2 * t;
        }

        private static float Clamp(float value, float half)
        {
            return Math.Max(-half, Math.Min(half, value));
        }

        private static float Clamp01(float value)
        {
            return Math.Max(0f, Math.Min(1f, value));
        }

        private static Vector3 Unit(Vector3 v, Vector3 fallback)
        {
            float length = v.magnitude;
            return length > Epsilon ? v / length : fallback;
        }
    }
}
