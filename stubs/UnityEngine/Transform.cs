// Stand-in for UnityEngine's Transform: hierarchy, local and world position/rotation/scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return up; } set { SetParent(value, true); } }
        /// <summary>
        /// Internal here, while Unity's root is public.
        /// </summary>
        internal Transform root { get { return up == null ? this : up.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// A transform with no parent keeps its place, unlike Unity, which moves a root object last
        /// among the scene's roots.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (up != null)
            {
                up.children.Remove(this);
                up.children.Add(this);
            }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Div(scale, p.lossyScale);
            }
            if (go.inScene && was != go.activeInHierarchy)
            {
                Engine.Activate(go, !was);
            }
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part && !c.destroyed);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        [System.Obsolete("Use Find")] public Transform FindChild(string n) { return Find(n); }

        /// <summary>
        /// Internal here, unlike Unity's public lossyScale.
        /// </summary>
        internal Vector3 lossyScale { get { return up == null ? localScale : Vector3.Scale(up.lossyScale, localScale); } }

        Vector3 ToWorld(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return up == null ? v : up.ToWorld(v);
        }

        Vector3 ToLocal(Vector3 w)
        {
            return Div(Quaternion.Inverse(localRotation) * ((up == null ? w : up.ToLocal(w)) - localPosition), localScale);
        }

        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 position
        {
            get { return up == null ? localPosition : up.ToWorld(localPosition); }
            set { localPosition = up == null ? value : up.ToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return up == null ? localRotation : up.rotation * localRotation; }
            set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Read-only here; Unity's forward can also be set to turn the transform.
        /// </summary>
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position)
            {
                rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public enum Space
    {
        World,
        Self
    }
}
