// Stand-in for UnityEngine's Camera: a 60-degree perspective projection onto Screen.width x Screen.height.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed here, while Unity's fieldOfView can be set.
        /// </summary>
        const float FieldOfView = 60f;

        // The first enabled camera in the scene (each scene has one).
        public static Camera main
        {
            // Picks the first enabled camera whatever its tag, while Unity's main is the first
            // enabled camera tagged MainCamera.
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera c = go.destroyed || !go.activeInHierarchy ? null : go.GetComponent<Camera>();
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Half the view's width and height at distance 1.
        Vector2 Half()
        {
            float h = (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * Screen.width / Screen.height, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 h = Half();
            return new Vector3((p.x / (p.z * h.x) + 1f) * 0.5f * Screen.width, (p.y / (p.z * h.y) + 1f) * 0.5f * Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 h = Half();
            Vector3 p = new Vector3((position.x / Screen.width * 2f - 1f) * h.x * position.z, (position.y / Screen.height * 2f - 1f) * h.y * position.z, position.z);
            return transform.position + transform.rotation * p;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 o = transform.position;
            return new Ray(o, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - o);
        }
    }
}
