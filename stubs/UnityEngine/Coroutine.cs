// Stand-in for UnityEngine's coroutine handle and yield instructions (run by Engine).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A scene load: the old scene goes and the new one is made at the start of the next frame.
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : 0f; } }

        internal void Load()
        {
            Engine.LoadScene(scene);
            isDone = true;
        }
    }
}
