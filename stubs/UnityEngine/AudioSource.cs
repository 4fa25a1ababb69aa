// Stand-in for UnityEngine's AudioSource: nothing is heard; it records what it plays; each clip lasts one real second.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        // Not in Unity: every clip this source was asked to play (Play and PlayOneShot), oldest first.
        public readonly List<AudioClip> played = new List<AudioClip>();
        [NonSerialized] float endTime = float.NegativeInfinity;

        public bool isPlaying { get { return enabled && gameObject.activeInHierarchy && Time.unscaledTime < endTime; } }

        public void Play()
        {
            if (clip != null)
            {
                played.Add(clip);
                endTime = Time.unscaledTime + 1f;
            }
        }

        public void Stop() { endTime = float.NegativeInfinity; }

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
    }
}
