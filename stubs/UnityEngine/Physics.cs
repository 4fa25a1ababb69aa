// Stand-in for UnityEngine's Physics: queries over the enabled colliders in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.destroyed && go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider col && col.enabled && !col.destroyed)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 min, max;
                // Each collider is tested as the axis-aligned box between its Bounds corners, not
                // by its own shape as in Unity.
                c.Bounds(out min, out max);
                // Slab test; a ray that starts inside a collider does not hit it.
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float o = origin[i], v = d[i], lo = min[i], hi = max[i];
                    if (Math.Abs(v) < 1e-8f)
                    {
                        if (o < lo || o > hi)
                        {
                            far = -1f;
                        }
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near >= 0f && near <= maxDistance)
                {
                    return true;
                }
            }
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 min, max;
                // As in Raycast, the box between the Bounds corners is tested instead of the
                // collider's shape.
                c.Bounds(out min, out max);
                Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if (Vector3.Distance(p, position) <= radius)
                {
                    hits.Add(c);
                }
            }
            return hits.ToArray();
        }
    }
}
