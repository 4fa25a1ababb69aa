// Stand-in for UnityEngine's Input: keys and taps that the host sets for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> downs = new Dictionary<KeyCode, int>(), ups = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static int tapFrame = -1;
        static Vector2 tapAt;

        // Host: a short press, down in the next frame and up in the one after.
        public static void PressKey(KeyCode key)
        {
            downs[key] = Time.frame + 1;
            ups[key] = Time.frame + 2;
        }

        public static void SetKey(KeyCode key, bool hold)
        {
            if (hold ? held.Add(key) : held.Remove(key))
            {
                (hold ? downs : ups)[key] = Time.frame + 1;
            }
        }

        // Host: a one-frame touch (also the left mouse button) at a screen position in the next frame.
        public static void Tap(Vector2 position)
        {
            tapFrame = Time.frame + 1;
            tapAt = position;
        }

        static bool At(Dictionary<KeyCode, int> d, KeyCode key) { return d.TryGetValue(key, out int f) && f == Time.frame; }

        public static bool GetKey(KeyCode key) { return held.Contains(key) || At(downs, key); }
        public static bool GetKeyDown(KeyCode key) { return At(downs, key); }
        public static bool GetKeyUp(KeyCode key) { return At(ups, key); }
        public static bool GetMouseButton(int button) { return button == 0 && tapFrame == Time.frame; }
        public static bool GetMouseButtonDown(int button) { return GetMouseButton(button); }
        public static Vector3 mousePosition { get { return tapAt; } }
        public static int touchCount { get { return tapFrame == Time.frame ? 1 : 0; } }
        public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Began, position = tapAt }; }

        internal static void Clear()
        {
            downs.Clear();
            ups.Clear();
            held.Clear();
            tapFrame = -1;
            tapAt = Vector2.zero;
        }
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public enum TouchPhase
    {
        Began
    }

    public enum KeyCode
    {
        A = 97,
        D = 100,
        J = 106,
        Alpha1 = 49,
        Space = 32,
        Escape = 27
    }
}
