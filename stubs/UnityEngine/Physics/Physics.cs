// Stand-in for UnityEngine.Physics (Unity engine): overlap and ray queries, and the per-frame trigger/collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private const int AllLayers = ~0;
        private const int DefaultRaycastLayers = ~(1 << 2);

        private static List<Contact> contacts = new List<Contact>();
        private static Dictionary<(long, long), Contact> contactsByKey = new Dictionary<(long, long), Contact>();

        static Physics()
        {
            StandIn.Engine.OnReset += ClearContacts;
        }

        /// <summary>
        /// Unity also takes a queryTriggerInteraction argument and follows the global
        /// queriesHitTriggers setting; this stub has neither, so trigger colliders are always among
        /// the results.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Overlap(StandIn.PhysicsShape.Sphere(position, radius), layerMask);
        }

        /// <summary>
        /// Unity lets the orientation default to identity, but here it must be given; as with
        /// OverlapSphere, triggers are always included.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            return Overlap(StandIn.PhysicsShape.Box(center, orientation, halfExtents), layerMask);
        }

        // The nearest collider (triggers too, as Unity's default) on a layer of layerMask that the ray enters within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            float best = float.PositiveInfinity;
            foreach (Collider collider in ActiveColliders())
            {
                if (!InMask(collider, layerMask))
                {
                    continue;
                }
                if (collider.GetWorldShape().Raycast(origin, direction, maxDistance, out float distance, out Vector3 normal) && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit(collider, origin + direction.normalized * distance, normal, distance);
                    found = true;
                }
            }
            return found;
        }

        // Called by StandIn.Engine once a frame, before Update: finds the overlapping pairs of enabled colliders on active
        // objects and sends OnTriggerEnter/Stay/Exit(Collider) (either side a trigger) or OnCollisionEnter/Stay/Exit(Collision)
        // (both solid; character controllers take part in triggers only) to both objects. A pair that stops overlapping,
        // or whose collider is disabled, deactivated or destroyed, gets Exit, except that, as in Unity, a trigger pair whose
        // collider was disabled, deactivated or destroyed gets no OnTriggerExit. Unlike Unity, no Rigidbody is required.
        internal static void Step()
        {
            // Unity finds contacts in its fixed-timestep physics step, which can run zero or
            // several times in one frame; here they are found once per call, from each collider's
            // current world shape.
            List<Collider> colliders = ActiveColliders();
            int count = colliders.Count;
            StandIn.PhysicsShape[] shapes = new StandIn.PhysicsShape[count];
            GameObject[] objects = new GameObject[count];
            Rigidbody[] bodies = new Rigidbody[count];
            for (int i = 0; i < count; i++)
            {
                shapes[i] = colliders[i].GetWorldShape();
                objects[i] = colliders[i].gameObject;
                bodies[i] = colliders[i].AttachedRigidbody;
            }

            List<Contact> current = new List<Contact>();
            Dictionary<(long, long), Contact> currentByKey = new Dictionary<(long, long), Contact>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (!Interacts(a, objects[i], bodies[i], b, objects[j], bodies[j]))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && (a is CharacterController || b is CharacterController))
                    {
                        continue;
                    }
                    if (!StandIn.PhysicsShape.Overlap(shapes[i], shapes[j]))
                    {
                        continue;
                    }
                    Contact contact = new Contact(a, objects[i], bodies[i], b, objects[j], bodies[j], trigger);
                    current.Add(contact);
                    currentByKey[contact.Key] = contact;
                }
            }

            List<Contact> previous = contacts;
            Dictionary<(long, long), Contact> previousByKey = contactsByKey;
            contacts = current;
            contactsByKey = currentByKey;

            foreach (Contact old in previous)
            {
                if (!currentByKey.TryGetValue(old.Key, out Contact now) || now.Trigger != old.Trigger)
                {
                    if (old.Trigger && (!old.A.IsActiveInWorld || !old.B.IsActiveInWorld))
                    {
                        continue;
                    }
                    Send(old, old.Trigger ? "OnTriggerExit" : "OnCollisionExit");
                }
            }
            foreach (Contact now in current)
            {
                bool continuing = previousByKey.TryGetValue(now.Key, out Contact old) && old.Trigger == now.Trigger;
                if (now.Trigger)
                {
                    Send(now, continuing ? "OnTriggerStay" : "OnTriggerEnter");
                }
                else
                {
                    Send(now, continuing ? "OnCollisionStay" : "OnCollisionEnter");
                }
            }
        }

        // Enabled colliders on live, active objects, in creation order.
        internal static List<Collider> ActiveColliders()
        {
            List<Collider> result = new List<Collider>();
            foreach (GameObject go in StandIn.Engine.AllGameObjects)
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    if (collider != null && collider.enabled)
                    {
                        result.Add(collider);
                    }
                }
            }
            result.Sort((x, y) => x.PhysicsId.CompareTo(y.PhysicsId));
            return result;
        }

        // Whether two colliders can touch: not on the same object, not parts of the same Rigidbody, and a character
        // controller ignores the colliders of its own children. All layers collide with each other.
        internal static bool Interacts(Collider a, Collider b)
        {
            return Interacts(a, a.gameObject, a.AttachedRigidbody, b, b.gameObject, b.AttachedRigidbody);
        }

        private static bool Interacts(Collider a, GameObject objectA, Rigidbody bodyA, Collider b, GameObject objectB, Rigidbody bodyB)
        {
            if (ReferenceEquals(a, b) || ReferenceEquals(objectA, objectB))
            {
                return false;
            }
            if (bodyA != null && ReferenceEquals(bodyA, bodyB))
            {
                return false;
            }
            if (a is CharacterController && b.transform.IsChildOf(a.transform))
            {
                return false;
            }
            if (b is CharacterController && a.transform.IsChildOf(b.transform))
            {
                return false;
            }
            return true;
        }

        private static Collider[] Overlap(StandIn.PhysicsShape query, int layerMask)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider collider in ActiveColliders())
            {
                if (InMask(collider, layerMask) && StandIn.PhysicsShape.Overlap(query, collider.GetWorldShape()))
                {
                    result.Add(collider);
                }
            }
            // Results come in collider creation order here, while Unity makes no promise about the
            // order of overlap results.
            return result.ToArray();
        }

        private static bool InMask(Collider collider, int layerMask)
        {
            int layer = collider.gameObject.layer;
            return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
        }

        private static void Send(Contact contact, string message)
        {
            if (contact.Trigger)
            {
                Deliver(contact.ObjectA, message, contact.B);
                Deliver(contact.ObjectB, message, contact.A);
                return;
            }
            Deliver(contact.ObjectA, message, new Collision(contact.B, contact.ObjectB, contact.BodyB));
            Deliver(contact.ObjectB, message, new Collision(contact.A, contact.ObjectA, contact.BodyA));
        }

        private static void Deliver(GameObject target, string message, object argument)
        {
            if (target != null && target.activeInHierarchy)
            {
                StandIn.Engine.SendMessage(target, message, argument);
            }
        }

        private static void ClearContacts()
        {
            contacts = new List<Contact>();
            contactsByKey = new Dictionary<(long, long), Contact>();
        }

        // Two touching colliders, A created before B, with their objects and bodies as they were when the contact was found.
        private sealed class Contact
        {
            public readonly Collider A;
            public readonly Collider B;
            public readonly GameObject ObjectA;
            public readonly GameObject ObjectB;
            public readonly Rigidbody BodyA;
            public readonly Rigidbody BodyB;
            public readonly bool Trigger;
            public readonly (long, long) Key;

            public Contact(Collider a, GameObject objectA, Rigidbody bodyA, Collider b, GameObject objectB, Rigidbody bodyB, bool trigger)
            {
                A = a;
                B = b;
                ObjectA = objectA;
                ObjectB = objectB;
                BodyA = bodyA;
                BodyB = bodyB;
                Trigger = trigger;
                Key = (a.PhysicsId, b.PhysicsId);
            }
        }
    }
}
