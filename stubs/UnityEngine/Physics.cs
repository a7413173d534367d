// Stand-in for the Unity engine's physics, plainly: rigidbodies integrated in the fixed step,
// box and sphere colliders as axis-aligned shapes, solid overlaps pushed apart, trigger and
// collision messages, and ray, line and sphere queries with layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }
        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
        public Vector3 ClosestPoint(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }
    }

    /// <summary>
    /// Bodies here have no mass and no rotation. A force changes velocity as it would on a body of
    /// mass 1, and no angular motion is simulated. Unity's Rigidbody, by contrast, has mass,
    /// angular velocity and torque.
    /// </summary>
    public class Rigidbody : Component
    {
        internal Vector3 force;
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public int solverIterationCount { get; set; } = 6;

        /// <summary>A force on a body of mass 1, applied over the next fixed step.</summary>
        public void AddForce(Vector3 f) { force += f; }
        public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        public Rigidbody attachedRigidbody
        {
            get { foreach (Transform t in transform.Ancestors()) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        public abstract Bounds bounds { get; }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
        internal virtual bool Overlaps(Collider other) { return bounds.Intersects(other.bounds); }
        internal virtual bool Raycast(Vector3 origin, Vector3 dir, float max, out float distance, out Vector3 normal)
        {
            Bounds b = bounds;
            float tMin = 0f, tMax = max; normal = Vector3.zero; distance = 0;
            if (b.Contains(origin)) return false; // a ray does not see the collider it starts in
            Vector3 n = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis], d = dir[axis], lo = b.min[axis], hi = b.max[axis];
                if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tMin) { tMin = t1; n = Vector3.zero; n[axis] = sign; }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = tMin; normal = n;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// The box follows the transform's position and scale but not its rotation, so it stays
        /// axis-aligned in world space. In Unity, a BoxCollider turns with its transform.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center),
                    new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)));
            }
        }
    }
    /// <summary>
    /// Here a mesh collider is only a box of the given size, scaled like a BoxCollider. Unity's
    /// MeshCollider takes the shape of its mesh and is not a kind of BoxCollider.
    /// </summary>
    public class MeshCollider : BoxCollider { }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius)); }
        }
        internal override bool Overlaps(Collider other)
        {
            Vector3 c = bounds.center;
            return (other.ClosestPointOnBounds(c) - c).sqrMagnitude <= WorldRadius * WorldRadius
                && (!(other is SphereCollider s) || (s.bounds.center - c).magnitude <= WorldRadius + s.WorldRadius);
        }
        internal override bool Raycast(Vector3 origin, Vector3 dir, float max, out float distance, out Vector3 normal)
        {
            Vector3 c = bounds.center, m = origin - c;
            float r = WorldRadius, b = Vector3.Dot(m, dir), cc = Vector3.Dot(m, m) - r * r;
            distance = 0; normal = Vector3.zero;
            if (cc <= 0 || b > 0) return false;
            float disc = b * b - cc;
            if (disc < 0) return false;
            distance = Mathf.Max(0f, -b - Mathf.Sqrt(disc));
            if (distance > max) return false;
            normal = (origin + dir * distance - c).normalized;
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        /// <summary>The hit rigidbody's transform, else the collider's, as Unity documents it.</summary>
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static HashSet<int> ignoredLayers = new HashSet<int>();

        internal static void Reset() { touching.Clear(); ignoredLayers.Clear(); gravity = new Vector3(0, -9.81f, 0); }

        /// <summary>The project's layer collision matrix: pairs of layers whose colliders never meet.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) { ignoredLayers.Add(LayerPair(layer1, layer2)); }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains(LayerPair(layer1, layer2)); }
        static int LayerPair(int a, int b) { return Math.Min(a, b) * 32 + Math.Max(a, b); }

        static List<Collider> Colliders()
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();
        }

        internal static void Simulate(float dt)
        {
            List<Rigidbody> bodies = Host.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<Rigidbody>().Where(r => !r.destroyed).ToList();
            foreach (Rigidbody r in bodies)
            {
                if (r.isKinematic) { r.force = Vector3.zero; continue; }
                Vector3 v = r.velocity + (r.force + (r.useGravity ? gravity : Vector3.zero)) * dt;
                r.velocity = v * Mathf.Clamp01(1f - r.drag * dt);
                r.force = Vector3.zero;
                r.transform.position += r.velocity * dt;
            }

            List<Collider> colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra != null && ra == rb) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (!a.Overlaps(b) || !b.Overlaps(a)) continue;
                    now.Add((a, b));
                    if (!a.isTrigger && !b.isTrigger) Separate(a, ra, b, rb);
                }
            foreach (var pair in now)
            {
                string phase = touching.Contains(pair) ? "Stay" : "Enter";
                Notify(pair.Item1, pair.Item2, phase);
            }
            // As in Unity, a collider that was disabled, deactivated or destroyed while touching sends no Exit.
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                if (colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)) Notify(pair.Item1, pair.Item2, "Exit");
            touching = now;
        }

        static Vector3 Normal(Collider from, Collider to, out float depth)
        {
            Bounds a = from.bounds, b = to.bounds;
            depth = float.MaxValue;
            Vector3 n = Vector3.up;
            for (int axis = 0; axis < 3; axis++)
            {
                float push = Mathf.Min(a.max[axis] - b.min[axis], b.max[axis] - a.min[axis]);
                if (push < depth)
                {
                    depth = push;
                    n = Vector3.zero;
                    n[axis] = a.center[axis] < b.center[axis] ? -1f : 1f;
                }
            }
            return n;
        }

        static void Separate(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
        {
            bool moveA = ra != null && !ra.isKinematic, moveB = rb != null && !rb.isKinematic;
            if (!moveA && !moveB) return;
            Vector3 n = Normal(a, b, out float depth);
            float share = moveA && moveB ? 0.5f : 1f;
            if (moveA) { ra.transform.position += n * depth * share; ra.velocity -= n * Mathf.Min(0f, Vector3.Dot(ra.velocity, n)); }
            if (moveB) { rb.transform.position -= n * depth * share; rb.velocity -= n * Mathf.Max(0f, Vector3.Dot(rb.velocity, n)); }
        }

        static void Notify(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
                return;
            }
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if ((ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) return;
            Vector3 n = Normal(a, b, out _);
            Vector3 point = b.ClosestPointOnBounds(a.bounds.center);
            // Each message carries a single contact point: the nearest point of b's box to a's
            // centre. Unity can report several contacts for one collision.
            Send(a, "OnCollision" + phase, new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, normal = n } } });
            Send(b, "OnCollision" + phase, new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, normal = -n } } });
        }

        static void Send(Collider target, string message, object argument)
        {
            var receivers = new List<GameObject> { target.gameObject };
            Rigidbody r = target.attachedRigidbody;
            if (r != null && r.gameObject != target.gameObject) receivers.Add(r.gameObject);
            Host.Deliver(receivers, message, argument, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return Raycast(origin, direction, out _, distance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(origin, dir, distance, out float d, out Vector3 n) && (!found || d < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = d, normal = n, point = origin + dir * d };
                }
            }
            return found;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && (c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }
}
