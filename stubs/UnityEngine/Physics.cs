// Stand-in for UnityEngine's physics, plain and axis-aligned: written from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned shape at transform.position + center: a box core grown by a radius.
    /// </summary>
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal bool Live => enabled && gameObject.activeInHierarchy;

        internal abstract void Shape(out Vector3 lo, out Vector3 hi, out float r);

        internal void Round(Vector3 center, float radius, float height, out Vector3 lo, out Vector3 hi, out float r)
        {
            // The transform's rotation and scale are ignored, and the shape sits at position plus
            // center, whereas Unity turns and scales colliders with their transform.
            Vector3 c = transform.position + center, h = new Vector3(0, Math.Max(0, height / 2 - radius), 0);
            lo = c - h;
            hi = c + h;
            r = radius;
        }

        internal void Box(Vector3 center, Vector3 size, out Vector3 lo, out Vector3 hi, out float r)
        {
            // Box faces always stay parallel to the world axes, so a rotated object keeps an
            // unrotated box, unlike Unity.
            Vector3 c = transform.position + center, h = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
            lo = c - h;
            hi = c + h;
            r = 0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void Shape(out Vector3 lo, out Vector3 hi, out float r) => Box(center, size, out lo, out hi, out r);
    }

    /// <summary>
    /// A box of `size` (not a mesh).
    /// </summary>
    public class MeshCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void Shape(out Vector3 lo, out Vector3 hi, out float r) => Box(center, size, out lo, out hi, out r);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void Shape(out Vector3 lo, out Vector3 hi, out float r) => Round(center, radius, 0, out lo, out hi, out r);
    }

    /// <summary>
    /// A vertical capsule; Move stops its fall on the top of a solid collider beneath it. No wall collision.
    /// </summary>
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        public bool isGrounded { get; private set; }

        internal override void Shape(out Vector3 lo, out Vector3 hi, out float r) => Round(center, radius, height, out lo, out hi, out r);

        /// <summary>
        /// Unlike Unity's Move, this returns no collision flags, and slope limit, step offset and
        /// skin width play no part. Ground is only sought when motion.y is zero or negative, so a
        /// jump never hits a ceiling.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 to = transform.position + motion;
            float foot = transform.position.y + center.y - Math.Max(height / 2, radius), best = float.NegativeInfinity;
            if (motion.y <= 0)
            {
                foreach (Collider c in Physics.Live())
                {
                    if (c.isTrigger || c.gameObject == gameObject)
                    {
                        continue;
                    }
                    c.Shape(out Vector3 lo, out Vector3 hi, out float r);
                    float top = hi.y + r, x = Physics.Gap(to.x + center.x, to.x + center.x, lo.x, hi.x), z = Physics.Gap(to.z + center.z, to.z + center.z, lo.z, hi.z);
                    if (x * x + z * z < (radius + r) * (radius + r) && top <= foot + 0.01f && top >= foot + motion.y - 0.01f)
                    {
                        best = Math.Max(best, top);
                    }
                }
            }
            isGrounded = best > float.NegativeInfinity;
            if (isGrounded)
            {
                to.y += best - foot - motion.y;
            }
            transform.position = to;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    /// <summary>
    /// Queries over the enabled colliders of active objects; triggers count too.
    /// </summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        private static List<(Collider a, Collider b)> pairs = new List<(Collider a, Collider b)>();

        static Physics()
        {
            Engine.Resetting += () => pairs.Clear();
        }

        internal static List<Collider> Live()
        {
            List<Collider> all = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.Live)
                {
                    all.Add(c);
                }
            }
            return all;
        }

        /// <summary>
        /// Distance between the intervals [a0, a1] and [b0, b1].
        /// </summary>
        internal static float Gap(float a0, float a1, float b0, float b1) => Math.Max(0, Math.Max(b0 - a1, a0 - b1));

        private static float Dist2(Vector3 alo, Vector3 ahi, Vector3 blo, Vector3 bhi)
        {
            float x = Gap(alo.x, ahi.x, blo.x, bhi.x), y = Gap(alo.y, ahi.y, blo.y, bhi.y), z = Gap(alo.z, ahi.z, blo.z, bhi.z);
            return x * x + y * y + z * z;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = direction.normalized;
            hitInfo = default;
            hitInfo.distance = float.PositiveInfinity;
            if (d.sqrMagnitude == 0)
            {
                return false;
            }
            foreach (Collider c in Live())
            {
                c.Shape(out Vector3 lo, out Vector3 hi, out float r);
                // As in Unity, a ray that starts inside a collider does not hit it.
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || Dist2(origin, origin, lo, hi) <= r * r)
                {
                    continue;
                }
                float t = r == 0 ? RayBox(origin, d, lo, hi) : RayRound(origin, d, lo, hi, r);
                if (t <= maxDistance && t < hitInfo.distance)
                {
                    hitInfo.distance = t;
                    hitInfo.collider = c;
                    hitInfo.point = origin + d * t;
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        private static float RayBox(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi)
        {
            float t0 = 0, t1 = float.PositiveInfinity;
            Slab(o.x, d.x, lo.x, hi.x, ref t0, ref t1);
            Slab(o.y, d.y, lo.y, hi.y, ref t0, ref t1);
            Slab(o.z, d.z, lo.z, hi.z, ref t0, ref t1);
            return t0 <= t1 ? t0 : float.PositiveInfinity;
        }

        private static void Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (d == 0)
            {
                t0 = o < lo || o > hi ? float.PositiveInfinity : t0;
                return;
            }
            float a = (lo - o) / d, b = (hi - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
        }

        /// <summary>
        /// Entry distance into a vertical capsule (segment lo..hi grown by r) from outside.
        /// </summary>
        private static float RayRound(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, float r)
        {
            float t = Math.Min(RaySphere(o, d, lo, r), RaySphere(o, d, hi, r));
            float a = d.x * d.x + d.z * d.z, mx = o.x - lo.x, mz = o.z - lo.z;
            float b = mx * d.x + mz * d.z, disc = b * b - a * (mx * mx + mz * mz - r * r);
            if (a > 1e-12f && disc >= 0)
            {
                float tc = (-b - MathF.Sqrt(disc)) / a, y = o.y + tc * d.y;
                if (tc >= 0 && y >= lo.y && y <= hi.y)
                {
                    t = Math.Min(t, tc);
                }
            }
            return t;
        }

        private static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), disc = b * b - Vector3.Dot(m, m) + r * r;
            float t = -b - MathF.Sqrt(Math.Max(0, disc));
            return disc >= 0 && t >= 0 ? t : float.PositiveInfinity;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers)
        {
            int n = 0;
            foreach (Collider c in Live())
            {
                c.Shape(out Vector3 lo, out Vector3 hi, out float r);
                if (n < results.Length && (layerMask & (1 << c.gameObject.layer)) != 0 && Dist2(position, position, lo, hi) <= (radius + r) * (radius + r))
                {
                    results[n++] = c;
                }
            }
            return n;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            a.Shape(out Vector3 alo, out Vector3 ahi, out float ar);
            b.Shape(out Vector3 blo, out Vector3 bhi, out float br);
            float r = ar + br;
            if (r > 0)
            {
                return Dist2(alo, ahi, blo, bhi) < r * r;
            }
            return alo.x < bhi.x && blo.x < ahi.x && alo.y < bhi.y && blo.y < ahi.y && alo.z < bhi.z && blo.z < ahi.z;
        }

        private static bool Same((Collider a, Collider b) p, (Collider a, Collider b) q)
        {
            return ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b) || ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a);
        }

        /// <summary>
        /// To each side whose object still exists and is active.
        /// </summary>
        private static void Send((Collider a, Collider b) p, string message)
        {
            if (p.a && p.a.gameObject.activeInHierarchy)
            {
                p.a.gameObject.SendMessage(message, p.b);
            }
            if (p.b && p.b.gameObject.activeInHierarchy)
            {
                p.b.gameObject.SendMessage(message, p.a);
            }
        }

        /// <summary>
        /// Each frame: OnTriggerEnter/Stay/Exit to both objects of every overlapping pair with a trigger.
        /// </summary>
        internal static void Step()
        {
            List<Collider> all = Live();
            List<(Collider a, Collider b)> now = new List<(Collider a, Collider b)>(), old = pairs;
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Any overlapping pair that includes a trigger counts here, whereas Unity
                    // needs a Rigidbody on one side and honours the layer collision matrix. Pairs
                    // of two solid colliders get no OnCollision messages at all.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            pairs = now;
            foreach ((Collider a, Collider b) p in old)
            {
                if (!now.Exists(q => Same(p, q)))
                {
                    Send(p, "OnTriggerExit");
                }
            }
            foreach ((Collider a, Collider b) p in now)
            {
                Send(p, old.Exists(q => Same(p, q)) ? "OnTriggerStay" : "OnTriggerEnter");
            }
        }
    }

    /// <summary>
    /// A bit mask of layers; the layer table holds Unity's built-in names and those the host sets.
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                mask |= layer < 0 ? 0 : 1 << layer;
            }
            return mask;
        }

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);

        /// <summary>
        /// Host: names a user layer, as the project's tag manager does.
        /// </summary>
        public static void SetLayerName(int layer, string name) => names[layer] = name;
    }
}
