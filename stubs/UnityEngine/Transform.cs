// Stand-in for the Unity engine (not Unity's code): Transform and RectTransform. Turns are yaw only;
// a child's world position follows its parent's position and yaw.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 local;
        float localYaw;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            float yaw = Yaw;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            World.version++;
            position = pos;
            Yaw = yaw;
        }

        internal float Yaw
        {
            get => (parentTransform == null ? 0 : parentTransform.Yaw) + localYaw;
            set => localYaw = value - (parentTransform == null ? 0 : parentTransform.Yaw);
        }

        internal Vector3 TransformPoint(Vector3 p) => position + Turn(p, Yaw);
        internal static Vector3 Turn(Vector3 v, float yaw)
        {
            if (yaw == 0) return v;
            double r = yaw * Math.PI / 180, s = Math.Sin(r), c = Math.Cos(r);
            return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(v.z * c - v.x * s));
        }

        public Vector3 localPosition { get => local; set => local = value; }

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.TransformPoint(local);
            set => local = parentTransform == null ? value : Turn(value - parentTransform.position, -parentTransform.Yaw);
        }

        public Vector3 eulerAngles
        {
            get { float y = Yaw % 360; return new Vector3(0, y < 0 ? y + 360 : y, 0); }
            // This setter keeps only the y angle and drops x and z, while Unity's eulerAngles
            // setter applies all three.
            set => Yaw = value.y;
        }

        public Vector3 forward => Turn(Vector3.forward, Yaw);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.x * d.x + d.z * d.z < 1e-12f) return;
            Yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
        }

        public void LookAt(Transform target) => LookAt(target.position);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields that change nothing else here, while in Unity setting an offset
        /// also changes the rect's size and anchored position.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 offsetMax;
        public Vector2 offsetMin;
    }
}
