// Stand-in for the Unity engine (not Unity's code): box colliders turned by their object's yaw,
// trigger messages and raycasts. Rigidbody only marks a body; no forces or collisions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        static int serial;
        internal readonly int id = ++serial;
        public bool enabled = true;
        public bool isTrigger;
        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    /// <summary>Marks a moving body: its colliders and its children's take part in trigger messages, never with each other.</summary>
    public class Rigidbody : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 WorldCenter => transform.TransformPoint(center);
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        public static bool autoSyncTransforms = true;
        internal static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> colliders;
        static int collidersVersion = -1;

        /// <summary>The live boxes; the list is gathered again only after the hierarchy changed.</summary>
        static IEnumerable<BoxCollider> Colliders()
        {
            if (collidersVersion != World.version)
            {
                colliders = World.Active().SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
                collidersVersion = World.version;
            }
            return colliders.Where(c => c.Live);
        }

        /// <summary>The nearest non-trigger box that the ray meets within maxDistance; boxes that hold the origin are skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction * (1 / direction.magnitude);
            float best = float.MaxValue;
            foreach (BoxCollider box in Colliders())
            {
                if (box.isTrigger) continue;
                Vector3 c = box.WorldCenter;
                if ((c - origin).magnitude > maxDistance + box.size.magnitude / 2) continue;
                // The ray in the box's own frame, measured from its centre.
                Vector3 o = Transform.Turn(origin - c, -box.transform.Yaw), d = Transform.Turn(direction, -box.transform.Yaw);
                float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, h = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                if (Enumerable.Range(0, 3).All(i => Math.Abs(oo[i]) < h[i])) continue;
                float near = float.MinValue, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dd[i]) < 1e-9f)
                    {
                        if (Math.Abs(oo[i]) > h[i]) far = -1;
                        continue;
                    }
                    float t1 = (-h[i] - oo[i]) / dd[i], t2 = (h[i] - oo[i]) / dd[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (far >= near && near >= 0 && near <= maxDistance && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { transform = box.transform };
                }
            }
            return best < float.MaxValue;
        }

        /// <summary>A box as placed this frame: centre, half size, its own x and z axes in the world.</summary>
        sealed class Placed
        {
            public BoxCollider box;
            public Rigidbody body;
            public Vector3 center, half, ax, az;
            public float reach;
        }

        static Placed Place(BoxCollider box)
        {
            float yaw = box.transform.Yaw;
            Vector3 half = box.size * 0.5f;
            return new Placed
            {
                box = box, body = Body(box.transform), center = box.WorldCenter, half = half,
                ax = Transform.Turn(Vector3.right, yaw), az = Transform.Turn(Vector3.forward, yaw),
                reach = (float)Math.Sqrt(half.x * half.x + half.z * half.z)
            };
        }

        static Rigidbody Body(Transform t) => t == null ? null : t.GetComponent<Rigidbody>() ?? Body(t.parent);

        static bool Overlap(Placed a, Placed b)
        {
            Vector3 d = b.center - a.center;
            if (Math.Abs(d.y) >= a.half.y + b.half.y) return false;
            foreach (Vector3 u in new[] { a.ax, a.az, b.ax, b.az })
                if (Math.Abs(Dot(d, u)) >= a.half.x * Math.Abs(Dot(a.ax, u)) + a.half.z * Math.Abs(Dot(a.az, u))
                                          + b.half.x * Math.Abs(Dot(b.ax, u)) + b.half.z * Math.Abs(Dot(b.az, u))) return false;
            return true;
        }

        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.z * b.z;

        /// <summary>
        /// OnTriggerEnter on the first frame two boxes (one a trigger, one on a body) overlap, OnTriggerStay while they do,
        /// OnTriggerExit when they part. As in Unity, a box that is disabled, deactivated or destroyed gets no exit.
        /// </summary>
        internal static void Simulate()
        {
            // Sorted by their left edge along x, so each box is paired only with those it may reach.
            List<Placed> all = Colliders().Select(Place).OrderBy(p => p.center.x - p.reach).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count && all[j].center.x - all[j].reach < all[i].center.x + all[i].reach; j++)
                {
                    BoxCollider a = all[i].box, b = all[j].box;
                    // As in Unity: a trigger pair needs a body, and one body's colliders never meet each other.
                    if ((a.isTrigger || b.isTrigger) && all[i].body != all[j].body && Overlap(all[i], all[j]))
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            // In a fixed order, so that a run plays the same every time.
            foreach ((BoxCollider a, BoxCollider b) in contacts.Where(p => !now.Contains(p)).OrderBy(p => (p.Item1.id, p.Item2.id)).ToList())
                Send(a, b, "OnTriggerExit");
            foreach ((BoxCollider a, BoxCollider b) in now.OrderBy(p => (p.Item1.id, p.Item2.id)).ToList())
                Send(a, b, contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            contacts = now;
        }

        static void Send(BoxCollider a, BoxCollider b, string message)
        {
            foreach ((BoxCollider self, BoxCollider other) in new[] { (a, b), (b, a) })
                foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (a.Live && b.Live) World.Call(m, message, other);
        }
    }
}
