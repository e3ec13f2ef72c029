// A stand-in for the Unity engine, written for this project: physics with axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// Ignores the object's rotation, so the box stays axis-aligned, while Unity turns a
        /// BoxCollider with its Transform.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class CharacterController : Collider
    {
        public float height = 2;
        public float radius = 0.5f;
        public Vector3 center;
        /// <summary>
        /// A box of the capsule's width and height, where Unity uses a capsule.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius));

        // Moves, then leaves each solid box it overlaps along the axis of least overlap.
        public void Move(Vector3 motion)
        {
            // Returns nothing and climbs no steps or slopes, unlike Unity's Move, which returns
            // CollisionFlags and steps up to stepOffset.
            transform.position += motion;
            foreach (Collider other in Physics.Colliders().Where(c => !c.isTrigger && c.gameObject != gameObject))
            {
                Vector3 overlap = Physics.Overlap(bounds, other.bounds);
                if (Physics.Overlaps(overlap))
                {
                    int axis = overlap.x < overlap.y && overlap.x < overlap.z ? 0 : overlap.y < overlap.z ? 1 : 2;
                    float push = bounds.center[axis] < other.bounds.center[axis] ? -overlap[axis] : overlap[axis];
                    transform.position += new Vector3(axis == 0 ? push : 0, axis == 1 ? push : 0, axis == 2 ? push : 0);
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders() => GameObject.ActiveComponents().OfType<Collider>();

        // How far two boxes overlap along each axis; they overlap when all three are positive.
        internal static Vector3 Overlap(Bounds a, Bounds b) => new Vector3(
            Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x),
            Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y),
            Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z));

        internal static bool Overlaps(Vector3 overlap) => overlap.x > 0 && overlap.y > 0 && overlap.z > 0;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // The nearest collider the ray enters within maxDistance; a box that holds the origin is not entered.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            direction = direction.normalized;
            foreach (Collider collider in Colliders())
            {
                if ((layerMask & 1 << collider.gameObject.layer) == 0 || collider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                {
                    continue;
                }
                float distance = Enter(collider.bounds, origin, direction);
                if (distance < Mathf.Infinity && distance <= hitInfo.distance)
                {
                    hitInfo = new RaycastHit { point = origin + direction * distance, distance = distance, collider = collider };
                }
            }
            return hitInfo.collider != null;
        }

        static float Enter(Bounds box, Vector3 origin, Vector3 direction)
        {
            float near = 0, far = Mathf.Infinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float toMin = (box.min[axis] - origin[axis]) / direction[axis], toMax = (box.max[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(toMin, toMax));
                far = Math.Min(far, Math.Max(toMin, toMax));
            }
            return near > 0 && near <= far ? near : Mathf.Infinity;
        }
    }
}
