// Stand-in for the Unity engine: colliders, rigidbodies, raycasts and trigger/collision messages. Unity itself is not available here.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Only Force and Impulse exist in this stub. Unity also has Acceleration and VelocityChange,
    /// which ignore mass.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        /// <summary>
        /// Rotation is never simulated here, so FreezeRotation has no effect. Unity's enum also has
        /// None, the single-axis rotation flags, FreezePosition and FreezeAll.
        /// </summary>
        FreezeRotation = 112
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        // World-space axis-aligned box around the collider.
        public abstract Bounds bounds { get; }

        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        // The world box around a local box: the transform is affine, so the centre and the three transformed half-edges give it.
        internal Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
        {
            Vector3 e = localSize * 0.5f;
            Vector3 c = transform.TransformPoint(localCenter);
            Vector3 ax = transform.TransformPoint(localCenter + new Vector3(e.x, 0f, 0f)) - c;
            Vector3 ay = transform.TransformPoint(localCenter + new Vector3(0f, e.y, 0f)) - c;
            Vector3 az = transform.TransformPoint(localCenter + new Vector3(0f, 0f, e.z)) - c;
            Vector3 extents = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(c, extents * 2f);
        }

        // False for a collider that can never touch anything (a MeshCollider without a mesh).
        internal virtual bool HasShape => true;

        internal bool Solid => !isTrigger && enabled && HasShape;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => WorldBox(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, 2f * r, 2f * r));
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        /// <summary>
        /// convex is never read, so every mesh collider acts as its mesh's box. Unity uses the mesh
        /// shape itself.
        /// </summary>
        public bool convex;

        internal override bool HasShape => sharedMesh != null;

        public override Bounds bounds =>
            sharedMesh == null ? new Bounds(transform.position, Vector3.zero) : WorldBox(sharedMesh.bounds.center, sharedMesh.bounds.size);
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        private Vector3 velocity;
        private Vector3 pendingAcceleration;
        private Vector3 pendingVelocityChange;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            Vector3 change = force / (mass > 0f ? mass : 1f);
            if (mode == ForceMode.Impulse)
            {
                pendingVelocityChange += change;
            }
            else
            {
                pendingAcceleration += change;
            }
        }

        internal void Integrate(float dt)
        {
            if (isKinematic)
            {
                velocity = Vector3.zero;
            }
            else
            {
                Vector3 v = velocity + pendingVelocityChange + pendingAcceleration * dt;
                if (useGravity)
                {
                    v += Physics.gravity * dt;
                }
                v *= Mathf.Clamp01(1f - drag * dt);
                if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
                if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
                if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
                velocity = v;
                transform.position += v * dt;
                // This stub only stops downward motion on a static collider and lets solids
                // overlap otherwise. Unity resolves every contact between solid colliders.
                if (v.y < 0f && Physics.Supports(this))
                {
                    transform.position -= new Vector3(0f, v.y * dt, 0f);
                    velocity.y = 0f;
                }
            }
            pendingAcceleration = Vector3.zero;
            pendingVelocityChange = Vector3.zero;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    /// <summary>
    /// Only the other collider, body and object are given here. Unity's Collision also carries
    /// contacts, impulse and relative velocity.
    /// </summary>
    public class Collision
    {
        internal Collision(Collider other, Rigidbody otherBody)
        {
            collider = other;
            rigidbody = otherBody;
        }

        public Collider collider { get; }
        public Rigidbody rigidbody { get; }
        // As in Unity: the object of the other body if it has one, else of the other collider.
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
    }

    public static class Physics
    {
        // An unordered pair of colliders.
        private struct Pair : IEquatable<Pair>
        {
            public readonly Collider a;
            public readonly Collider b;

            public Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object obj) => obj is Pair other && Equals(other);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }

        private struct Entry
        {
            public Collider collider;
            public Bounds bounds;
            public Rigidbody body;
        }

        private static readonly HashSet<Pair> ignored = new HashSet<Pair>();
        private static HashSet<Pair> triggerPairs = new HashSet<Pair>();
        private static HashSet<Pair> collisionPairs = new HashSet<Pair>();
        private static HashSet<Pair> nextTriggerPairs = new HashSet<Pair>();
        private static HashSet<Pair> nextCollisionPairs = new HashSet<Pair>();
        private static readonly List<Entry> entries = new List<Entry>();
        private static readonly List<int> bodyEntries = new List<int>();
        private static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        private static readonly List<Collider> colliders = new List<Collider>();

        /// <summary>
        /// This matches Unity's default value, but here it is fixed and internal, unlike Unity's
        /// public, settable Physics.gravity.
        /// </summary>
        internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            Pair pair = new Pair(collider1, collider2);
            if (ignore)
            {
                ignored.Add(pair);
            }
            else
            {
                ignored.Remove(pair);
            }
        }

        // The nearest solid collider's box the ray enters within maxDistance; boxes around the origin are skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            Ray ray = new Ray(origin, dir);
            float bestDistance = maxDistance;
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    // Triggers are skipped here, while Unity's raycasts hit triggers by default.
                    if (!c.Solid) continue;
                    Bounds b = c.bounds;
                    // Hits are tested against world boxes, not collider shapes as in Unity, so a
                    // ray through a sphere's box corner counts as a hit.
                    if (!b.Contains(origin) && b.IntersectRay(ray, out float distance) && distance >= 0f && distance <= bestDistance)
                    {
                        hitInfo.collider = c;
                        bestDistance = distance;
                    }
                }
            }
            return hitInfo.collider != null;
        }

        // A falling body rests on the static, solid colliders it touches.
        internal static bool Supports(Rigidbody body)
        {
            foreach (Collider own in body.GetComponentsInChildren<Collider>())
            {
                if (!own.Solid) continue;
                Bounds box = own.bounds;
                foreach (Collider other in colliders)
                {
                    if (other.Solid && other.attachedRigidbody == null && !ignored.Contains(new Pair(own, other)) && box.Intersects(other.bounds))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal static void Simulate(float dt)
        {
            if (ignored.Count > 0)
            {
                ignored.RemoveWhere(p => p.a == null || p.b == null);
            }
            bodies.Clear();
            colliders.Clear();
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (go != null && go.activeInHierarchy)
                {
                    bodies.AddRange(go.GetComponents<Rigidbody>());
                    colliders.AddRange(go.GetComponents<Collider>());
                }
            }
            bodies.ForEach(body => body.Integrate(dt));

            entries.Clear();
            bodyEntries.Clear();
            foreach (Collider c in colliders)
            {
                if (c.enabled && c.HasShape)
                {
                    Entry e = new Entry { collider = c, bounds = c.bounds, body = c.attachedRigidbody };
                    if (e.body != null)
                    {
                        bodyEntries.Add(entries.Count);
                    }
                    entries.Add(e);
                }
            }

            var messages = new List<Action>();
            foreach (int i in bodyEntries)
            {
                Entry self = entries[i];
                for (int j = 0; j < entries.Count; j++)
                {
                    Entry other = entries[j];
                    if (j == i || (other.body != null && j < i) || ReferenceEquals(self.body, other.body)
                        || ReferenceEquals(self.collider.gameObject, other.collider.gameObject))
                    {
                        continue;
                    }
                    Pair pair = new Pair(self.collider, other.collider);
                    if ((ignored.Count > 0 && ignored.Contains(pair)) || !self.bounds.Intersects(other.bounds)) continue;
                    if (self.collider.isTrigger || other.collider.isTrigger)
                    {
                        nextTriggerPairs.Add(pair);
                        string message = triggerPairs.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                        messages.Add(() =>
                        {
                            Deliver(self.collider, self.body, message, other.collider);
                            Deliver(other.collider, other.body, message, self.collider);
                        });
                    }
                    else
                    {
                        // Kinematic bodies produce collision messages here too. Unity sends
                        // collision messages only when a non-kinematic rigidbody is involved.
                        nextCollisionPairs.Add(pair);
                        string message = collisionPairs.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter";
                        messages.Add(() =>
                        {
                            Deliver(self.collider, self.body, message, new Collision(other.collider, other.body));
                            Deliver(other.collider, other.body, message, new Collision(self.collider, self.body));
                        });
                    }
                }
            }

            foreach (Pair ended in triggerPairs)
            {
                if (!nextTriggerPairs.Contains(ended))
                {
                    messages.Add(() =>
                    {
                        if (Alive(ended.a))
                        {
                            Deliver(ended.a, ended.a.attachedRigidbody, "OnTriggerExit", ended.b);
                        }
                        if (Alive(ended.b))
                        {
                            Deliver(ended.b, ended.b.attachedRigidbody, "OnTriggerExit", ended.a);
                        }
                    });
                }
            }

            (triggerPairs, nextTriggerPairs) = (nextTriggerPairs, triggerPairs);
            nextTriggerPairs.Clear();
            (collisionPairs, nextCollisionPairs) = (nextCollisionPairs, collisionPairs);
            nextCollisionPairs.Clear();
            messages.ForEach(deliver => deliver());
        }

        private static bool Alive(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        // As in Unity: the collider's object gets the message, and the object of its body too when that is another one.
        private static void Deliver(Collider c, Rigidbody body, string message, object argument)
        {
            Engine.Send(c.gameObject, message, argument);
            if (body != null && !ReferenceEquals(body.gameObject, c.gameObject))
            {
                Engine.Send(body.gameObject, message, argument);
            }
        }
    }
}
