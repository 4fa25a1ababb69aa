// Stand-in for the Unity player loop: frames, life-cycle messages, coroutines, destruction, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A frame passes only when the host calls Step (Run calls it enough times to cover a span of
    /// seconds, so 1 s gives 30 Steps), not with the real clock as in Unity. Within a Step the
    /// order is: pending loads, Start, Update, ordinary coroutine resumes, LateUpdate, OnFrame
    /// listeners, end-of-frame coroutine resumes, then due Destroy calls. This differs from Unity,
    /// which finishes destruction before rendering and so before WaitForEndOfFrame resumes; here,
    /// objects that are due to be destroyed are still present while end-of-frame coroutines run.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        public static event Action OnFrame;
        public static string DataFolder = "save";
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool NetworkOn = true;
        public static bool Quitted;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        public static IEnumerable<GameObject> Roots { get { return objects.Where(o => o.transform.parent == null).ToList(); } }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--)
            {
                Step();
            }
        }

        public static void Step()
        {
            Time.Advance();
            foreach (AsyncOperation op in loads.ToList())
            {
                if (op.Load())
                {
                    loads.Remove(op);
                }
            }
            foreach (MonoBehaviour m in Live())
            {
                if (!m.started && Running(m))
                {
                    m.started = true;
                    Message(m, "Start");
                }
            }
            Each("Update");
            Resume(false);
            Each("LateUpdate");
            OnFrame?.Invoke();
            Resume(true);
            foreach (KeyValuePair<Object, double> d in doomed.ToList())
            {
                if (d.Value <= Time.now)
                {
                    doomed.Remove(d);
                    Kill(d.Key, true);
                }
            }
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(m => m.awoken).ToList();
        }

        static bool Running(MonoBehaviour m) { return !m.destroyed && m.enabled && m.go.activeInHierarchy; }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Live())
            {
                if (m.started && Running(m))
                {
                    Message(m, message);
                }
            }
        }

        // Calls a message by name (private and inherited ones too); an exception is printed and the frame goes on.
        internal static bool Message(MonoBehaviour m, string name, object arg = null)
        {
            Type type = m.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo mi))
            {
                for (Type t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = mi;
            }
            if (mi == null)
            {
                return false;
            }
            try
            {
                if (mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator e)
                {
                    StartCoroutine(m, e);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
            return true;
        }

        internal static void Awaken(Component c)
        {
            c.awoken = true;
            if (c is MonoBehaviour m)
            {
                Message(m, "Awake");
                Enable(m, true);
            }
        }

        // OnEnable/OnDisable, each once per change of the behaviour's running state.
        internal static void Enable(MonoBehaviour m, bool on)
        {
            if (m.awoken && m.live != on && Running(m) == on)
            {
                m.live = on;
                Message(m, on ? "OnEnable" : "OnDisable");
            }
        }

        // A subtree became active or inactive in the hierarchy (a message may change it again meanwhile).
        internal static void Activate(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToList())
            {
                if (on && !go.activeInHierarchy)
                {
                    return;
                }
                if (on && !c.awoken)
                {
                    Awaken(c);
                }
                else if (c is MonoBehaviour m)
                {
                    Enable(m, on);
                    if (!on)
                    {
                        StopCoroutines(m);
                    }
                }
            }
            foreach (Transform t in go.transform.children.ToList())
            {
                if (!on || t.go.activeInHierarchy)
                {
                    Activate(t.go, on);
                }
            }
        }

        // A template's subtree enters the scene: Awake/OnEnable where active.
        internal static void Enter(GameObject go)
        {
            foreach (GameObject o in Tree(go))
            {
                o.inScene = true;
                objects.Add(o);
            }
            if (go.activeInHierarchy)
            {
                Activate(go, true);
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Tree(t.go)));
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
            }
        }

        static void Kill(Object obj, bool messages)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.children.ToList())
                {
                    Kill(t.go, messages);
                }
                foreach (Component c in go.components.ToList())
                {
                    Kill(c, messages);
                }
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is MonoBehaviour m)
            {
                if (messages && m.live)
                {
                    m.live = false;
                    Message(m, "OnDisable");
                }
                if (messages && m.awoken)
                {
                    Message(m, "OnDestroy");
                }
                StopCoroutines(m);
            }
            if (obj is Component k)
            {
                k.go.components.Remove(k);
            }
            obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
        {
            if (!m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = m, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (Coroutine c in routines.Where(c => c.owner == m).ToList())
            {
                c.done = true;
                routines.Remove(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.frame = Time.frame;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
            }
            if (c.done)
            {
                routines.Remove(c);
                return;
            }
            object y = c.routine.Current;
            c.wait = y is IEnumerator nested ? StartCoroutine(c.owner, nested) : y;
            if (y is WaitForSeconds w)
            {
                c.until = Time.now + w.seconds;
            }
            else if (y is WaitForSecondsRealtime r)
            {
                c.until = Time.unscaledNow + r.seconds;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToList())
            {
                bool ready;
                if (c.wait is WaitForEndOfFrame)
                {
                    ready = endOfFrame;
                }
                else if (c.frame == Time.frame)
                {
                    ready = false;
                }
                else
                {
                    switch (c.wait)
                    {
                        case Coroutine n: ready = n.done; break;
                        case WaitForSeconds _: ready = !endOfFrame && Time.now >= c.until - 1e-6; break;
                        case WaitForSecondsRealtime _: ready = !endOfFrame && Time.unscaledNow >= c.until - 1e-6; break;
                        case AsyncOperation a: ready = a.isDone; break;
                        default: ready = !endOfFrame; break;
                    }
                }
                if (ready && !c.done)
                {
                    Advance(c);
                }
            }
        }

        internal static void LoadScene(string name)
        {
            // Unity loads a scene in the next frame, but here the old roots are destroyed at once,
            // with OnDisable and OnDestroy, and the new scene's builder runs before this returns.
            foreach (GameObject go in Roots)
            {
                if (!go.keep)
                {
                    Kill(go, true);
                }
            }
            Scenes[name]();
        }

        public static GameObject MakeObject(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, false);
            foreach (Type t in components)
            {
                Serializer.Fill(go.AddComponent(t), null);
            }
            Enter(go);
            return go;
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            // The process and the loop do not stop here: Steps still run if the host keeps calling
            // them, so the host has to check Quitted.
            Quitted = true;
        }

        static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour m in Live())
            {
                Message(m, message, arg);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                Kill(go, false);
            }
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            loads.Clear();
            Time.now = Time.unscaledNow = 0;
            Time.frame = 0;
            Quitted = false;
            Time.timeScale = 1f;
            Time.deltaTime = FrameTime;
            Input.Clear();
            PlayerPrefs.Forget();
            Resources.Forget();
        }
    }
}
