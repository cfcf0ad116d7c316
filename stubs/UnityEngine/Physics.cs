// Stand-in for the Unity engine's physics, written from the game's callers; no engine source.
// Plain: colliders are axis-aligned boxes around their transformed shape; queries test those
// boxes; each fixed step sends trigger and collision messages where boxes meet. No gravity and no
// collision response are simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Vector3 center = Vector3.zero;

        protected abstract Vector3 HalfSize { get; }

        // The box around the collider's eight transformed corners.
        public Bounds bounds
        {
            get
            {
                Vector3 h = HalfSize;
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.IsAsset; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 HalfSize { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        protected override Vector3 HalfSize { get { return new Vector3(radius, radius, radius); } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        protected override Vector3 HalfSize
        {
            get
            {
                float along = Mathf.Max(height / 2, radius);
                return new Vector3(direction == 0 ? along : radius, direction == 1 ? along : radius, direction == 2 ? along : radius);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// Moves the transform at once, where Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion q) { transform.rotation = q; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Velocity changes at once, where Unity applies the force during the next physics
            // step.
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// Both this and transform give the hit collider's object, where Unity gives those of its
        /// attached Rigidbody when there is one.
        /// </summary>
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider { get; internal set; }
        /// <summary>
        /// Gives the collider's transform, where Unity gives the attached Rigidbody's transform
        /// when there is one.
        /// </summary>
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider, Collider)> contacts = new Dictionary<(int, int), (Collider, Collider)>();

        static (int, int) Key(Object a, Object b) { int x = a.GetInstanceID(), y = b.GetInstanceID(); return x < y ? (x, y) : (y, x); }
        static (int, int) LayerKey(int a, int b) { return a < b ? (a, b) : (b, a); }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) ignoredPairs.Add(Key(a, b)); else ignoredPairs.Remove(Key(a, b));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(LayerKey(layer1, layer2)); else ignoredLayers.Remove(LayerKey(layer1, layer2));
        }

        static bool Ignored(Collider a, Collider b)
        {
            return ignoredPairs.Contains(Key(a, b)) || ignoredLayers.Contains(LayerKey(a.gameObject.layer, b.gameObject.layer));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = Cast(origin, direction, 0, maxDistance, layerMask);
            hit = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }

        /// <summary>
        /// Hits come sorted nearest first, where Unity's RaycastAll gives them in no set order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0, maxDistance, layerMask).ToArray();
        }

        /// <summary>
        /// A box the sphere already overlaps comes back at distance 0, as Unity's SphereCastAll
        /// does, whereas Unity's SphereCast skips such colliders.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = Cast(origin, direction, radius, maxDistance, layerMask);
            hit = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask).ToArray();
        }

        // Hits sorted nearest first. A ray ignores a box that holds its origin; a sphere cast
        // reports such a box at distance 0, as the engine does.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits;
            foreach (var c in Host.SceneComponents(typeof(Collider)).Cast<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                Vector3 min = b.min - Vector3.one * radius, max = b.max + Vector3.one * radius;
                float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = origin[i], d = dir[i];
                    if (Mathf.Abs(d) < 1e-9f)
                    {
                        miss = o < min[i] || o > max[i];
                        continue;
                    }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tEnter) { tEnter = t1; axis = i; }
                    tExit = Mathf.Min(tExit, t2);
                    miss = tEnter > tExit;
                }
                if (miss || tExit < 0) continue;
                // A ray starting on a face and going in meets it at 0 (a body resting on a floor
                // sits on its face, where the engine keeps it a contact offset above).
                if (tEnter < 0 || (tEnter == 0 && radius > 0))
                {
                    if (radius > 0) hits.Add(new RaycastHit { collider = c, distance = 0, point = Vector3.zero, normal = -dir });
                    continue;
                }
                if (tEnter > maxDistance) continue;
                var normal = Vector3.zero;
                normal[axis] = dir[axis] > 0 ? -1 : 1;
                hits.Add(new RaycastHit { collider = c, distance = tEnter, point = origin + dir * tEnter - normal * radius, normal = normal });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        // After each fixed step: trigger messages where a trigger's box meets another collider's,
        // collision messages where two solid boxes meet and one of them has a Rigidbody.
        internal static void Step()
        {
            var live = Host.SceneComponents(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || Ignored(a, b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger pairs pass with no Rigidbody at all, where Unity sends trigger
                    // messages only when one collider has a Rigidbody. Solid pairs also pass when
                    // their only Rigidbody is kinematic, where Unity needs a non-kinematic one for
                    // collision messages.
                    if (!trigger && a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    // Solid boxes touch within the engine's default contact offset (0.01), so a body
                    // resting on a moving one keeps its contact.
                    Bounds near = a.bounds;
                    if (!trigger) near.extents += Vector3.one * 0.01f;
                    if (!near.Intersects(b.bounds)) continue;
                    var key = Key(a, b);
                    now[key] = (a, b);
                    // A lasting solid contact gets no OnCollisionStay, where Unity sends it on
                    // every physics step.
                    if (!contacts.ContainsKey(key)) Send(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                    else if (trigger) Send(a, b, "OnTriggerStay");
                }
            foreach (var gone in contacts.Where(kv => !now.ContainsKey(kv.Key)).ToList())
            {
                Collider a = gone.Value.Item1, b = gone.Value.Item2;
                if (a.Live && b.Live && a.enabled && b.enabled)
                    Send(a, b, a.isTrigger || b.isTrigger ? "OnTriggerExit" : "OnCollisionExit");
            }
            contacts = now;
        }

        static void Send(Collider a, Collider b, string message)
        {
            bool collision = message.StartsWith("OnCollision");
            Host.SendToObject(a.gameObject, message, collision ? new Collision { collider = b } : (object)b);
            Host.SendToObject(b.gameObject, message, collision ? new Collision { collider = a } : (object)a);
        }

        internal static void Reset()
        {
            ignoredPairs.Clear();
            ignoredLayers.Clear();
            contacts.Clear();
        }
    }
}
