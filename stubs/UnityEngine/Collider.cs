// Stand-in for UnityEngine's Collider, CapsuleCollider and BoxCollider: shapes reduced to world-space bounds.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        // World axis-aligned bounds of the local box centre +- extents.
        internal virtual void Bounds(out Vector3 min, out Vector3 max)
        {
            Box(Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), out min, out max);
        }

        protected void Box(Vector3 center, Vector3 extents, out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 c = t.position + t.rotation * Vector3.Scale(center, s);
            Vector3 e = Vector3.Scale(extents, s);
            Vector3 ax = t.rotation * new Vector3(e.x, 0f, 0f), ay = t.rotation * new Vector3(0f, e.y, 0f), az = t.rotation * new Vector3(0f, 0f, e.z);
            Vector3 h = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - h;
            max = c + h;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            // The direction field is ignored, so the height always runs along local y, whereas
            // Unity lays it along x or z for direction 0 or 2.
            Box(center, new Vector3(radius, Math.Max(height * 0.5f, radius), radius), out min, out max);
        }
    }

    public class BoxCollider : Collider
    {
    }
}
