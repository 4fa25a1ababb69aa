// Stand-in for UnityEngine's coroutine handle and yield instructions (run by Engine).
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    // A scene load: its progress climbs over a few frames to 0.9, then the old scene goes and the new one is made.
    public class AsyncOperation
    {
        internal string scene;
        float loaded;
        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : loaded; } }

        internal bool Load()
        {
            loaded += 0.15f;
            if (loaded < 0.9f)
            {
                return false;
            }
            Engine.LoadScene(scene);
            isDone = true;
            return true;
        }
    }
}
