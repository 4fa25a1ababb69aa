// Stand-in for UnityEngine's ParticleSystem: it plays on becoming active and is alive for one second of scaled time.
using System;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [NonSerialized] bool wasActive;
        [NonSerialized] float startTime;

        static ParticleSystem()
        {
            Engine.OnFrame += Watch;
        }

        static void Watch()
        {
            foreach (GameObject go in Engine.objects)
            {
                foreach (ParticleSystem p in go.components.OfType<ParticleSystem>())
                {
                    bool active = !go.destroyed && go.activeInHierarchy;
                    if (active && !p.wasActive)
                    {
                        p.startTime = Time.time;
                    }
                    p.wasActive = active;
                }
            }
        }

        // An active system not yet seen by Watch is about to play, so it counts as alive.
        public bool IsAlive(bool withChildren)
        {
            return gameObject.activeInHierarchy && (!wasActive || Time.time - startTime < 1f) || withChildren && Alive(transform);
        }

        static bool Alive(Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                ParticleSystem p = c.gameObject.GetComponent<ParticleSystem>();
                if (p != null && p.IsAlive(false) || Alive(c))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
