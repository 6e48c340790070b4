// Stand-in for UnityEngine.CharacterController (Unity engine): an upright capsule moved by SimpleMove, stopped by solid colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        // How far a move may push into a solid collider before it counts as blocked.
        private const float Skin = 0.001f;

        [field: SerializeField]
        public Vector3 center { get; set; }

        [field: SerializeField]
        public float radius { get; set; } = 0.5f;

        [field: SerializeField]
        public float height { get; set; } = 2f;

        // Moves along the ground plane at speed (units per second) for this frame's Time.deltaTime; the Y part is ignored,
        // as in Unity. There is no gravity (the stand-in world has no floor). Returns whether the last move ended on something.
        public bool SimpleMove(Vector3 speed)
        {
            Vector3 motion = new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            return (Move(motion) & MoveBlock.Below) != 0;
        }

        [Flags]
        internal enum MoveBlock
        {
            None = 0,
            Sides = 1,
            Above = 2,
            Below = 4
        }

        // Moves the transform by motion in small steps, one axis at a time (X, Z, then Y). An axis that would push the
        // capsule into a solid (non-trigger) collider of another body is advanced only up to the contact and then stops for
        // the rest of the move, so the capsule slides along the free axes. Solid colliders it already overlaps at the start
        // only stop it from going deeper.
        internal MoveBlock Move(Vector3 motion)
        {
            MoveBlock flags = MoveBlock.None;
            // A disabled controller or one on an inactive object does not move (Unity logs a warning and ignores the call).
            if (!IsActiveInWorld || motion.sqrMagnitude <= 0f)
            {
                return flags;
            }

            Vector3 start = transform.position;
            PhysicsShapeAt home = new PhysicsShapeAt(GetWorldShape(), start);
            List<Collider> blockers = new List<Collider>();
            List<StandIn.PhysicsShape> shapes = new List<StandIn.PhysicsShape>();
            List<float> limits = new List<float>();
            float reach = motion.magnitude + Skin;
            foreach (Collider other in Physics.ActiveColliders())
            {
                if (other.isTrigger || !Physics.Interacts(this, other) || other.transform.IsChildOf(transform))
                {
                    continue;
                }
                StandIn.PhysicsShape shape = other.GetWorldShape();
                if (!StandIn.PhysicsShape.BoundsTouch(home.Shape, shape, reach))
                {
                    continue;
                }
                blockers.Add(other);
                shapes.Add(shape);
                limits.Add(Math.Min(-Skin, StandIn.PhysicsShape.Gap(home.Shape, shape)));
            }

            Vector3 position = start;
            if (blockers.Count > 0)
            {
                float step = Math.Max(0.05f, home.Shape.Radius * 0.5f);
                int count = Math.Max(1, (int)Math.Ceiling(motion.magnitude / step));
                count = Math.Min(count, 1000);
                Vector3 delta = motion / count;
                bool[] stopped = new bool[3];
                for (int i = 0; i < count; i++)
                {
                    for (int axis = 0; axis < 3; axis++)
                    {
                        int index = axis == 0 ? 0 : (axis == 1 ? 2 : 1);
                        float amount = index == 0 ? delta.x : (index == 1 ? delta.y : delta.z);
                        if (amount == 0f || stopped[index])
                        {
                            continue;
                        }
                        Vector3 direction = index == 0 ? new Vector3(1f, 0f, 0f) : (index == 1 ? new Vector3(0f, 1f, 0f) : new Vector3(0f, 0f, 1f));
                        Vector3 full = direction * amount;
                        if (IsFree(home, position + full, shapes, limits))
                        {
                            position += full;
                            continue;
                        }
                        float lo = 0f;
                        float hi = 1f;
                        for (int k = 0; k < 12; k++)
                        {
                            float mid = (lo + hi) * 0.5f;
                            if (IsFree(home, position + full * mid, shapes, limits))
                            {
                                lo = mid;
                            }
                            else
                            {
                                hi = mid;
                            }
                        }
                        position += full * lo;
                        stopped[index] = true;
                        flags |= index != 1 ? MoveBlock.Sides : (amount < 0f ? MoveBlock.Below : MoveBlock.Above);
                    }
                }
            }
            else
            {
                position = start + motion;
            }
            transform.position = position;
            return flags;
        }

        private static bool IsFree(PhysicsShapeAt home, Vector3 position, List<StandIn.PhysicsShape> shapes, List<float> limits)
        {
            StandIn.PhysicsShape moved = home.Shape.Translated(position - home.Position);
            for (int i = 0; i < shapes.Count; i++)
            {
                if (StandIn.PhysicsShape.BoundsTouch(moved, shapes[i], 0f) && StandIn.PhysicsShape.Gap(moved, shapes[i]) < limits[i])
                {
                    return false;
                }
            }
            return true;
        }

        // Upright capsule: the controller does not turn with its transform (as in Unity); scaled by Y (height) and X/Z (radius).
        internal override StandIn.PhysicsShape GetWorldShape()
        {
            Vector3 scale = transform.lossyScale;
            float worldRadius = radius * MaxAbs(scale.x, scale.z);
            float worldHeight = height * Math.Abs(scale.y);
            float halfSegment = Math.Max(0f, worldHeight * 0.5f - worldRadius);
            Vector3 worldCenter = transform.TransformPoint(center);
            Vector3 up = new Vector3(0f, halfSegment, 0f);
            return StandIn.PhysicsShape.Capsule(worldCenter - up, worldCenter + up, worldRadius);
        }

        private struct PhysicsShapeAt
        {
            public readonly StandIn.PhysicsShape Shape;
            public readonly Vector3 Position;

            public PhysicsShapeAt(StandIn.PhysicsShape shape, Vector3 position)
            {
                Shape = shape;
                Position = position;
            }
        }
    }
}
