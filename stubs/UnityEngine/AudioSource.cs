// Stand-in for UnityEngine's AudioSource: nothing is heard; each clip lasts one real second.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Not clamped here, unlike Unity, which keeps volume between 0 and 1.
        /// </summary>
        public float volume = 1f;
        [NonSerialized] float endTime = float.NegativeInfinity;

        public bool isPlaying { get { return enabled && gameObject.activeInHierarchy && Time.unscaledTime < endTime; } }

        public void Play()
        {
            if (clip != null)
            {
                endTime = Time.unscaledTime + 1f;
            }
        }

        public void Stop() { endTime = float.NegativeInfinity; }

        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
