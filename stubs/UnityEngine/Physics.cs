// Stand-in for the Unity engine: colliders, rigidbodies, raycasts and trigger/collision messages. Unity itself is not available here.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        // World-space axis-aligned box around the collider.
        public abstract Bounds bounds { get; }

        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        // Bounds of the 8 corners of a local box (center, size) after the transform's TransformPoint;
        // the transform is affine, so the world centre and the three transformed half-edges give the same box.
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
                float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                float r = Mathf.Abs(radius) * scale;
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, 2f * r, 2f * r));
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        internal override bool HasShape => sharedMesh != null;

        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = sharedMesh.bounds;
                return WorldBox(local.center, local.size);
            }
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        private Vector3 currentVelocity;
        private Vector3 pendingAcceleration;
        private Vector3 pendingVelocityChange;

        public Vector3 velocity { get => currentVelocity; set => currentVelocity = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force:
                    pendingAcceleration += force / m;
                    break;
                case ForceMode.Acceleration:
                    pendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    pendingVelocityChange += force / m;
                    break;
                default:
                    pendingVelocityChange += force;
                    break;
            }
        }

        internal void Integrate(float dt)
        {
            if (isKinematic)
            {
                currentVelocity = Vector3.zero;
            }
            else
            {
                Vector3 v = currentVelocity + pendingVelocityChange + pendingAcceleration * dt;
                if (useGravity)
                {
                    v += Physics.gravity * dt;
                }
                v *= Mathf.Clamp01(1f - drag * dt);
                if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
                if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
                if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
                currentVelocity = v;
                transform.position += v * dt;
                if (v.y < 0f && Physics.Supports(this))
                {
                    transform.position -= new Vector3(0f, v.y * dt, 0f);
                    currentVelocity.y = 0f;
                }
            }
            pendingAcceleration = Vector3.zero;
            pendingVelocityChange = Vector3.zero;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform => collider == null ? null : (collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform);
    }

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
        public Transform transform => gameObject.transform;
    }

    public static class Physics
    {
        private struct Pair : IEquatable<Pair>
        {
            public readonly Collider a;
            public readonly Collider b;

            public Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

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

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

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

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
            {
                return false;
            }
            Ray ray = new Ray(origin, dir);
            Collider best = null;
            Bounds bestBounds = default(Bounds);
            float bestDistance = maxDistance;
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (!c.enabled || c.isTrigger || !c.HasShape)
                    {
                        continue;
                    }
                    Bounds b = c.bounds;
                    if (b.Contains(origin))
                    {
                        continue;
                    }
                    float distance;
                    if (b.IntersectRay(ray, out distance) && distance >= 0f && distance <= bestDistance)
                    {
                        best = c;
                        bestBounds = b;
                        bestDistance = distance;
                    }
                }
            }
            if (best == null)
            {
                return false;
            }
            Vector3 point = origin + dir * bestDistance;
            hitInfo.collider = best;
            hitInfo.point = point;
            hitInfo.distance = bestDistance;
            hitInfo.normal = FaceNormal(bestBounds, point);
            return true;
        }

        // Normal of the box face the point lies on.
        private static Vector3 FaceNormal(Bounds b, Vector3 point)
        {
            Vector3 d = point - b.center;
            Vector3 e = b.extents;
            float nx = e.x > 0f ? Mathf.Abs(d.x) / e.x : 0f;
            float ny = e.y > 0f ? Mathf.Abs(d.y) / e.y : 0f;
            float nz = e.z > 0f ? Mathf.Abs(d.z) / e.z : 0f;
            if (nx >= ny && nx >= nz)
            {
                return new Vector3(Mathf.Sign(d.x), 0f, 0f);
            }
            if (ny >= nz)
            {
                return new Vector3(0f, Mathf.Sign(d.y), 0f);
            }
            return new Vector3(0f, 0f, Mathf.Sign(d.z));
        }

        // A falling body rests on the static, solid colliders it touches.
        internal static bool Supports(Rigidbody body)
        {
            foreach (Collider own in body.GetComponentsInChildren<Collider>())
            {
                if (own.isTrigger || !own.enabled || !own.HasShape)
                {
                    continue;
                }
                foreach (Collider other in colliders)
                {
                    if (!other.isTrigger && other.enabled && other.HasShape && other.attachedRigidbody == null
                        && !ignored.Contains(new Pair(own, other)) && own.bounds.Intersects(other.bounds))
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
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                bodies.AddRange(go.GetComponents<Rigidbody>());
                colliders.AddRange(go.GetComponents<Collider>());
            }

            for (int i = 0; i < bodies.Count; i++)
            {
                bodies[i].Integrate(dt);
            }

            entries.Clear();
            bodyEntries.Clear();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider c = colliders[i];
                if (!c.enabled || !c.HasShape)
                {
                    continue;
                }
                Entry e = new Entry { collider = c, bounds = c.bounds, body = c.attachedRigidbody };
                if (e.body != null)
                {
                    bodyEntries.Add(entries.Count);
                }
                entries.Add(e);
            }

            List<Action> messages = new List<Action>();
            for (int k = 0; k < bodyEntries.Count; k++)
            {
                int i = bodyEntries[k];
                Entry self = entries[i];
                for (int j = 0; j < entries.Count; j++)
                {
                    Entry other = entries[j];
                    if (j == i || (other.body != null && j < i))
                    {
                        continue;
                    }
                    if (ReferenceEquals(self.body, other.body) || ReferenceEquals(self.collider.gameObject, other.collider.gameObject))
                    {
                        continue;
                    }
                    Pair pair = new Pair(self.collider, other.collider);
                    if (ignored.Count > 0 && ignored.Contains(pair))
                    {
                        continue;
                    }
                    if (!self.bounds.Intersects(other.bounds))
                    {
                        continue;
                    }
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

            foreach (Pair pair in triggerPairs)
            {
                if (!nextTriggerPairs.Contains(pair))
                {
                    Pair ended = pair;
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

            HashSet<Pair> swap = triggerPairs;
            triggerPairs = nextTriggerPairs;
            nextTriggerPairs = swap;
            nextTriggerPairs.Clear();
            swap = collisionPairs;
            collisionPairs = nextCollisionPairs;
            nextCollisionPairs = swap;
            nextCollisionPairs.Clear();

            for (int i = 0; i < messages.Count; i++)
            {
                messages[i]();
            }
        }

        private static bool Alive(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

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
