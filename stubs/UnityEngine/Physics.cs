// Stand-in for UnityEngine's physics (Unity engine), kept plain: BoxColliders as world-space boxes,
// trigger enter/exit messages between overlapping colliders (one of them a trigger) once per pair,
// Raycast and OverlapSphere against them, and Rigidbody velocity moving its object each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        static int lastId;
        internal readonly int id = ++lastId;

        [SerializeField]
        bool m_Enabled = true;

        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>Takes part in physics: enabled, on an active scene object, not destroyed.</summary>
        internal bool Working
        {
            get { return m_Enabled && !m_Destroyed && gameObject.isScene && gameObject.activeInHierarchy; }
        }

        /// <summary>The world-space axis-aligned box around the collider.</summary>
        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            // Any collider type but BoxCollider is a single point at its object's position here,
            // unlike Unity, where each collider shape has bounds of its own size.
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// There is no center offset, and a rotated box is replaced by the world axis-aligned box
        /// that encloses it, so rays and overlap tests reach past its corners, unlike Unity, which
        /// tests the oriented box itself.
        /// </summary>
        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Transform transform = this.transform;
            Vector3 middle = transform.position;
            Vector3 half = Vector3.Scale(transform.lossyScale, size * 0.5f);
            Quaternion rotation = transform.rotation;
            Vector3 extent;
            if (rotation == Quaternion.identity)
                extent = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            else
            {
                Vector3 ax = rotation * new Vector3(half.x, 0f, 0f);
                Vector3 ay = rotation * new Vector3(0f, half.y, 0f);
                Vector3 az = rotation * new Vector3(0f, 0f, half.z);
                extent = new Vector3(
                    Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            }
            min = middle - extent;
            max = middle + extent;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;

        /// <summary>
        /// A push away from the explosion (moved down by upwardsModifier), fading to nothing at the
        /// radius, applied as a force over one physics step (Unity's default force mode).
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            Vector3 center = explosionPosition;
            center.y -= upwardsModifier;
            Vector3 away = transform.position - center;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
                return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = distance > 1e-6f ? away / distance : Vector3.up;
            // Velocity changes at once, where Unity gathers added forces and applies them in the
            // next physics step.
            velocity += direction * (explosionForce * falloff * Time.FixedStep / Math.Max(mass, 1e-6f));
        }
    }

    public struct RaycastHit
    {
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        const int IgnoreRaycastLayer = 1 << 2;
        const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        const int AllLayers = ~0;

        static Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        /// <summary>The nearest collider the ray enters within maxDistance (rays starting inside a box don't hit it).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 unit = direction.normalized;
            if (unit.sqrMagnitude == 0f)
                return false;
            float best = maxDistance;
            bool hit = false;
            foreach (Collider collider in Engine.colliders)
            {
                if (!collider.Working || (layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                Vector3 min, max;
                collider.GetBounds(out min, out max);
                float distance;
                if (RayBox(origin, unit, min, max, out distance) && distance <= best)
                {
                    best = distance;
                    hit = true;
                    hitInfo.collider = collider;
                }
            }
            return hit;
        }

        static bool RayBox(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float distance)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                float low = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float high = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(d) < 1e-12f)
                {
                    if (o < low || o > high)
                        return false;
                    continue;
                }
                float t1 = (low - o) / d;
                float t2 = (high - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                near = Math.Max(near, t1);
                far = Math.Min(far, t2);
                if (near > far)
                    return false;
            }
            if (near < 0f)
                return false;
            distance = near;
            return true;
        }

        /// <summary>Colliders whose box comes within the radius of the point.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in Engine.colliders)
            {
                if (!collider.Working || (layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                Vector3 min, max;
                collider.GetBounds(out min, out max);
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((closest - position).sqrMagnitude <= radius * radius)
                    found.Add(collider);
            }
            return found.ToArray();
        }

        /// <summary>
        /// One physics step (not run while time is stopped): bodies move by their velocity, then
        /// OnTriggerEnter/OnTriggerExit go to both sides of each pair that starts or stops
        /// overlapping. A pair whose collider is switched off, deactivated or destroyed is dropped
        /// without OnTriggerExit, as in Unity.
        /// </summary>
        internal static void Simulate(float deltaTime)
        {
            // Bodies move only by their set velocity, with no gravity and no collisions to stop
            // them, unlike Unity, where a Rigidbody falls by default and solid colliders block
            // each other.
            foreach (Rigidbody body in Engine.bodies)
            {
                if (!body.m_Destroyed && body.gameObject.activeInHierarchy && body.velocity.sqrMagnitude > 0f)
                    body.transform.position += body.velocity * deltaTime;
            }

            List<Collider> working = new List<Collider>();
            foreach (Collider collider in Engine.colliders)
            {
                if (collider.Working)
                    working.Add(collider);
            }
            int count = working.Count;
            Vector3[] mins = new Vector3[count];
            Vector3[] maxs = new Vector3[count];
            for (int i = 0; i < count; i++)
                working[i].GetBounds(out mins[i], out maxs[i]);
            int[] order = new int[count];
            for (int i = 0; i < count; i++)
                order[i] = i;
            Array.Sort(order, (a, b) => mins[a].x.CompareTo(mins[b].x));

            Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < count; i++)
            {
                int a = order[i];
                for (int j = i + 1; j < count && mins[order[j]].x <= maxs[a].x; j++)
                {
                    int b = order[j];
                    Collider first = working[a];
                    Collider second = working[b];
                    // Any pair with a trigger counts, even with no Rigidbody on either object,
                    // where Unity sends trigger messages only when one side has a Rigidbody.
                    if (!first.isTrigger && !second.isTrigger)
                        continue;
                    if (mins[a].y > maxs[b].y || mins[b].y > maxs[a].y || mins[a].z > maxs[b].z || mins[b].z > maxs[a].z)
                        continue;
                    if (first.id > second.id)
                    {
                        Collider swap = first;
                        first = second;
                        second = swap;
                    }
                    now[((long)first.id << 32) | (uint)second.id] = new KeyValuePair<Collider, Collider>(first, second);
                }
            }

            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> exited = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in now)
            {
                if (!touching.ContainsKey(pair.Key))
                    entered.Add(pair.Value);
            }
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in touching)
            {
                if (!now.ContainsKey(pair.Key) && pair.Value.Key.Working && pair.Value.Value.Working)
                    exited.Add(pair.Value);
            }
            touching = now;

            // Only enter and exit are sent, while Unity also sends OnTriggerStay on each step that
            // a pair still overlaps.
            foreach (KeyValuePair<Collider, Collider> pair in entered)
            {
                SendTrigger(pair.Key, pair.Value, true);
                SendTrigger(pair.Value, pair.Key, true);
            }
            foreach (KeyValuePair<Collider, Collider> pair in exited)
            {
                SendTrigger(pair.Key, pair.Value, false);
                SendTrigger(pair.Value, pair.Key, false);
            }
        }

        /// <summary>To every MonoBehaviour of the collider's object, enabled or not (as Unity does).</summary>
        static void SendTrigger(Collider receiver, Collider other, bool enter)
        {
            if (receiver.m_Destroyed || receiver.gameObject.m_Destroyed)
                return;
            foreach (Component component in receiver.gameObject.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.m_Destroyed)
                    continue;
                Engine.Methods methods = Engine.MethodsOf(behaviour.GetType());
                Engine.Call(behaviour, enter ? methods.onTriggerEnter : methods.onTriggerExit, other);
            }
        }

        internal static void Reset()
        {
            touching.Clear();
        }
    }
}
