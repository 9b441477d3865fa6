// Stand-in for the Unity engine (not Unity's code): box colliders turned by their object's yaw,
// trigger messages and raycasts. No bodies, forces or collisions.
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

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        /// <summary>p in the box's own frame, measured from its centre.</summary>
        internal Vector3 ToLocal(Vector3 p) => Transform.Turn(p - WorldCenter, -transform.Yaw);
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static bool autoSyncTransforms = true;
        internal static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Colliders() =>
            World.Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();

        /// <summary>The nearest non-trigger box that the ray meets within maxDistance; boxes that hold the origin are skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction * (1 / direction.magnitude);
            float best = float.MaxValue;
            foreach (BoxCollider box in Colliders())
            {
                if (box.isTrigger) continue;
                Vector3 o = box.ToLocal(origin), d = Transform.Turn(direction, -box.transform.Yaw);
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
                    hitInfo = new RaycastHit { transform = box.transform, collider = box, distance = near };
                }
            }
            return best < float.MaxValue;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter, d = cb - ca;
            if (Math.Abs(d.y) >= (a.size.y + b.size.y) / 2) return false;
            Vector3[] axes = { Transform.Turn(Vector3.right, a.transform.Yaw), Transform.Turn(Vector3.forward, a.transform.Yaw),
                               Transform.Turn(Vector3.right, b.transform.Yaw), Transform.Turn(Vector3.forward, b.transform.Yaw) };
            float Reach(BoxCollider box, int first, Vector3 u) =>
                box.size.x / 2 * Math.Abs(Dot(axes[first], u)) + box.size.z / 2 * Math.Abs(Dot(axes[first + 1], u));
            foreach (Vector3 u in axes)
                if (Math.Abs(Dot(d, u)) >= Reach(a, 0, u) + Reach(b, 2, u)) return false;
            return true;
        }

        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.z * b.z;

        /// <summary>
        /// OnTriggerEnter on the first frame two boxes (one a trigger) overlap, OnTriggerStay while they do,
        /// OnTriggerExit when they part. As in Unity, a box that is disabled, deactivated or destroyed gets no exit.
        /// </summary>
        internal static void Simulate()
        {
            List<BoxCollider> all = Colliders();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && Overlap(all[i], all[j]))
                        now.Add(all[i].id < all[j].id ? (all[i], all[j]) : (all[j], all[i]));
            foreach ((BoxCollider a, BoxCollider b) in contacts.Where(p => !now.Contains(p)).ToList())
                Send(a, b, "OnTriggerExit");
            foreach ((BoxCollider a, BoxCollider b) in now.ToList())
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
