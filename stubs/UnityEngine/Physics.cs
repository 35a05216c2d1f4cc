// Plain stand-in for the Unity engine, written from what the scripts in src/ call: bodies that
// forces move, box colliders, ray casts, collisions and an orthographic camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Forces and torques gather until the physics step turns them into velocity, then position and
    /// rotation. Plain: no gravity, and the mass stands for the inertia too.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f;
        public Vector3 velocity, angularVelocity;

        private Vector3 force, torque;

        public void AddForce(Vector3 f) => force = force + f;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        public void AddRelativeForce(float x, float y, float z) => AddForce(transform.rotation * new Vector3(x, y, z));
        public void AddTorque(float x, float y, float z) => torque = torque + new Vector3(x, y, z);
        public void AddRelativeTorque(float x, float y, float z) => torque = torque + transform.rotation * new Vector3(x, y, z);

        internal void step(float dt)
        {
            velocity = (velocity + force * (dt / mass)) * Mathf.Clamp01(1f - drag * dt);
            angularVelocity = (angularVelocity + torque * (dt / mass)) * Mathf.Clamp01(1f - angularDrag * dt);
            force = Vector3.zero;
            torque = Vector3.zero;

            transform.position = transform.position + velocity * dt;
            float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
        }
    }

    /// <summary>
    /// An axis-aligned box of the given size around its object's world position.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        private static IEnumerable<Collider> activeColliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).Where(c => c != null);

        /// <summary>
        /// The nearest active collider that the ray enters within the distance; a collider that
        /// holds the ray's origin is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            Vector3 o = ray.origin, d = ray.direction.normalized;
            foreach (Collider c in activeColliders())
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                Vector3 lo = c.min, hi = c.max;
                float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, los = { lo.x, lo.y, lo.z }, his = { hi.x, hi.y, hi.z };
                for (int i = 0; i < 3; i++)
                {
                    if (MathF.Abs(ds[i]) < 1e-8f)
                    {
                        if (os[i] < los[i] || os[i] > his[i]) exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (los[i] - os[i]) / ds[i], t2 = (his[i] - os[i]) / ds[i];
                    enter = MathF.Max(enter, MathF.Min(t1, t2));
                    exit = MathF.Min(exit, MathF.Max(t1, t2));
                }
                if (enter >= 0f && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Clear() => contacts.Clear();

        /// <summary>
        /// Moves every active body, then sends OnCollisionEnter, OnCollisionStay and OnCollisionExit
        /// for the pairs of active colliders that overlap, where at least one has a Rigidbody. Plain:
        /// no bounce and no push-back.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy).ToList())
            {
                o.GetComponent<Rigidbody>()?.step(dt);
            }

            List<Collider> colliders = activeColliders().ToList();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.rigidbody != null || b.rigidbody != null) && overlap(a, b).magnitude > 0f) touching.Add((a, b));
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                send(a, b, contacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter");
            }
            foreach ((Collider a, Collider b) in contacts.Where(c => !touching.Contains(c)))
            {
                send(a, b, "OnCollisionExit");
            }
            contacts = touching;
        }

        /// <summary>
        /// The depth of overlap on each axis, or zero where the boxes are apart.
        /// </summary>
        private static Vector3 overlap(Collider a, Collider b)
        {
            Vector3 d = new Vector3(
                MathF.Min(a.max.x, b.max.x) - MathF.Max(a.min.x, b.min.x),
                MathF.Min(a.max.y, b.max.y) - MathF.Max(a.min.y, b.min.y),
                MathF.Min(a.max.z, b.max.z) - MathF.Max(a.min.z, b.min.z));
            return d.x > 0f && d.y > 0f && d.z > 0f ? d : Vector3.zero;
        }

        /// <summary>
        /// Each object's scripts get a Collision naming the other collider, with one contact whose
        /// normal is the axis of least overlap, pointing towards the object.
        /// </summary>
        private static void send(Collider a, Collider b, string message)
        {
            Vector3 d = overlap(a, b), between = a.transform.position - b.transform.position;
            Vector3 normal = d.x > 0f && d.x <= d.y && d.x <= d.z ? new Vector3(between.x < 0f ? -1f : 1f, 0f, 0f)
                : d.y > 0f && d.y <= d.z ? new Vector3(0f, between.y < 0f ? -1f : 1f, 0f)
                : new Vector3(0f, 0f, between.z < 0f ? -1f : 1f);
            Vector3 velocity = (a.rigidbody?.velocity ?? Vector3.zero) - (b.rigidbody?.velocity ?? Vector3.zero);
            notify(a, b, velocity, normal, message);
            notify(b, a, velocity * -1f, normal * -1f, message);
        }

        private static void notify(Collider self, Collider other, Vector3 velocity, Vector3 normal, string message)
        {
            if (!self.gameObject.activeInHierarchy) return;
            Collision c = new Collision { collider = other, relativeVelocity = velocity, contacts = new[] { new ContactPoint { normal = normal } } };
            foreach (MonoBehaviour m in self.gameObject.GetComponents<MonoBehaviour>()) Engine.Call(m, message, c);
        }
    }

    /// <summary>
    /// Orthographic: the screen spans twice orthographicSize up and the screen's ratio of that across.
    /// </summary>
    public class Camera : Component
    {
        public float nearClipPlane = 0.3f;
        public float orthographicSize = 5f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * w, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
