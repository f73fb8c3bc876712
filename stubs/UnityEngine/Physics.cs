// Stand-in for UnityEngine physics (engine): colliders and rigidbodies hold their settings; 3D bodies are not
// simulated. 2D bodies are (Physics2D.Step, after FixedUpdate): each moves by its velocity, a dynamic one after its
// forces, and two box colliders (one on a body) that start to overlap send OnTriggerEnter2D or OnCollisionEnter2D to
// both objects (none that is being destroyed); a body's gravity is what its scripts add (gravity scale 0). Raycasts test the ray against the boxes of the enabled colliders of active objects (a sphere or
// capsule by the box around it, a mesh by its mesh's bounds), carried by their transforms. Plane does its real
// arithmetic.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
    }

    public struct Plane
    {
        Vector3 m_Normal;
        float m_Distance;
        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }
        public Vector3 normal { get { return m_Normal; } }
        public float distance { get { return m_Distance; } }

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_Normal);
            float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Abs(vdot) < 1e-6f) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Collider2D collider { get; set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The collider's box in its object's local space (none: nothing to hit).
        internal virtual Bounds? LocalBox() => null;

        // Where the ray enters the box (the ray carried into local space, where the box is axis-aligned).
        internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Bounds? box = LocalBox();
            if (box == null) return false;
            Transform t = transform;
            Vector3 s = t.lossyScale;
            if (s.x == 0f || s.y == 0f || s.z == 0f) return false;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 o = Vector3.Scale(inv * (ray.origin - t.position), new Vector3(1f / s.x, 1f / s.y, 1f / s.z));
            Vector3 d = Vector3.Scale(inv * ray.direction, new Vector3(1f / s.x, 1f / s.y, 1f / s.z));
            Vector3 lo = box.Value.min, hi = box.Value.max;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                if (a > b) { float x = a; a = b; b = x; }
                if (a > enter) { enter = a; axis = i; }
                exit = Mathf.Min(exit, b);
            }
            // As in the engine, a ray that starts inside the collider does not hit it.
            if (axis < 0 || enter > exit || enter < 0f || enter > maxDistance) return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            hit = new RaycastHit
            {
                collider = this, distance = enter, point = ray.GetPoint(enter),
                normal = (t.rotation * new Vector3(n.x / s.x, n.y / s.y, n.z / s.z)).normalized
            };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center; public Vector3 size = new Vector3(1f, 1f, 1f);
        internal override Bounds? LocalBox() => new Bounds(center, size);
    }
    public class SphereCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f;
        internal override Bounds? LocalBox() => new Bounds(center, Vector3.one * radius * 2f);
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f; public float height = 2f; public int direction = 1;
        internal override Bounds? LocalBox()
        {
            Vector3 size = Vector3.one * radius * 2f;
            size[direction] = Mathf.Max(height, radius * 2f);
            return new Bounds(center, size);
        }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override Bounds? LocalBox() => sharedMesh != null ? sharedMesh.bounds : (Bounds?)null;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1f, 1f); }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        public float mass = 1f;
        public bool isKinematic;
        // No simulation: forces are taken and have no effect.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        internal Vector2 m_Force;
        // A force acts over the next physics step; an impulse changes the velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass; else m_Force += force;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits.OrderBy(h => h.distance).First() : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        // Every enabled collider of an active object on a layer of the mask that the ray meets within maxDistance.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, maxDistance, out RaycastHit hit))
                    hits.Add(hit);
            return hits.ToArray();
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            return default(RaycastHit2D);
        }

        static HashSet<(BoxCollider2D, BoxCollider2D)> s_Touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // One step: the bodies move, then each pair of boxes that begins to overlap (a trigger: OnTriggerEnter2D with the other
        // collider; else OnCollisionEnter2D with the contact, its normal pointing from the other into the receiver along the axis
        // of least overlap, and the dynamic bodies stop).
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!rb.isKinematic) rb.velocity += rb.m_Force / rb.mass * dt;
                rb.m_Force = Vector2.zero;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToArray();
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Rigidbody2D ra = a.GetComponentInParent<Rigidbody2D>(), rbb = b.GetComponentInParent<Rigidbody2D>();
                    if (ra == null && rbb == null || !Overlap(a, b, out Vector2 normal)) continue;
                    touching.Add((a, b));
                    if (s_Touching.Contains((a, b)) || Internal.EngineRuntime.Destroying(a.gameObject) || Internal.EngineRuntime.Destroying(b.gameObject)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
                        continue;
                    }
                    foreach (Rigidbody2D r in new[] { ra, rbb })
                        if (r != null && !r.isKinematic) r.velocity = Vector2.zero;
                    a.gameObject.SendMessage("OnCollisionEnter2D", Contact(b, normal), SendMessageOptions.DontRequireReceiver);
                    b.gameObject.SendMessage("OnCollisionEnter2D", Contact(a, -normal), SendMessageOptions.DontRequireReceiver);
                }
            s_Touching = touching;
        }

        static Collision2D Contact(BoxCollider2D other, Vector2 normal) =>
            new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { normal = normal, collider = other, point = other.transform.position } } };

        // Whether the boxes (carried and scaled by their transforms) overlap; normal: from b into a.
        static bool Overlap(BoxCollider2D a, BoxCollider2D b, out Vector2 normal)
        {
            Vector2 d = (Vector2)(a.transform.position - b.transform.position);
            Vector2 sa = a.size * (Vector2)a.transform.lossyScale, sb = b.size * (Vector2)b.transform.lossyScale;
            float ox = (Mathf.Abs(sa.x) + Mathf.Abs(sb.x)) / 2f - Mathf.Abs(d.x), oy = (Mathf.Abs(sa.y) + Mathf.Abs(sb.y)) / 2f - Mathf.Abs(d.y);
            normal = ox < oy ? new Vector2(d.x < 0f ? -1f : 1f, 0f) : new Vector2(0f, d.y < 0f ? -1f : 1f);
            return ox > 0f && oy > 0f;
        }
    }
}
