// Stand-in for the Unity engine: rigidbodies that move by their velocity, box colliders, trigger
// messages and raycasts. Boxes are axis-aligned; there is no gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual (Vector3 min, Vector3 max) Bounds => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override (Vector3 min, Vector3 max) Bounds =>
            (transform.position + center - size / 2, transform.position + center + size / 2);
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider body, Collider trigger)> contacts =
            new HashSet<(Collider, Collider)>();

        /// <summary>One fixed step: bodies move, then trigger messages go to both sides.</summary>
        internal static void Step()
        {
            var colliders = Engine.components.OfType<Collider>()
                .Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();
            foreach (var body in Engine.components.OfType<Rigidbody>().Where(b => !b.destroyed).ToList())
            {
                body.transform.position += body.linearVelocity * Time.fixedDeltaTime;
                // Stands in for the ground's friction: horizontal speed lasts one step.
                body.linearVelocity = new Vector3(0, body.linearVelocity.y, 0);
            }
            var touching = new HashSet<(Collider, Collider)>();
            foreach (var body in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (var trigger in colliders.Where(c => c.isTrigger && c.gameObject != body.gameObject))
                    if (Overlap(body.Bounds, trigger.Bounds)) touching.Add((body, trigger));
            foreach (var pair in contacts.Where(p => !touching.Contains(p)).ToList())
                if (pair.body != null && pair.trigger != null) Tell(pair, "OnTriggerExit");
            foreach (var pair in touching.Where(p => !contacts.Contains(p))) Tell(pair, "OnTriggerEnter");
            foreach (var pair in touching) Tell(pair, "OnTriggerStay");
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        private static void Tell((Collider body, Collider trigger) pair, string message)
        {
            foreach (var script in pair.body.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(script, message, pair.trigger);
            foreach (var script in pair.trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(script, message, pair.body);
        }

        private static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
            && a.min.z <= b.max.z && b.min.z <= a.max.z;

        /// <summary>Whether the ray meets the box of a non-trigger collider on the mask's layers.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            direction.Normalize();
            foreach (var collider in Engine.components.OfType<Collider>())
            {
                if (collider.destroyed || collider.isTrigger || !collider.gameObject.activeInHierarchy
                    || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                var (min, max) = collider.Bounds;
                // Because near starts at zero, a box that contains the origin counts as a hit.
                // Unity's Physics.Raycast does not detect colliders whose inside the ray starts
                // from.
                float near = 0, far = maxDistance;
                if (Slab(origin.x, direction.x, min.x, max.x, ref near, ref far)
                    && Slab(origin.y, direction.y, min.y, max.y, ref near, ref far)
                    && Slab(origin.z, direction.z, min.z, max.z, ref near, ref far)) return true;
            }
            return false;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
