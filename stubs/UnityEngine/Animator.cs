// Stand-in for UnityEngine's Animator: starts in its controller's default state, Play sets the state, whose normalizedTime runs 1.0 per scaled second (no controller graph).
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] string state;
        [NonSerialized] float time;

        static Animator()
        {
            Engine.OnFrame += Advance;
        }

        static void Advance()
        {
            foreach (GameObject go in Engine.objects)
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Animator a && a.enabled)
                        {
                            a.time += Time.deltaTime * a.speed;
                        }
                    }
                }
            }
        }

        // As in Unity, an animator that is enabled again starts over from its default state.
        void OnEnable()
        {
            state = null;
            time = 0f;
        }

        internal static string ShortName(string stateName) { return stateName.Substring(stateName.LastIndexOf('.') + 1); }

        // As in Unity, playing the state that is already playing does not restart it.
        public void Play(string stateName, int layer = -1)
        {
            string s = ShortName(stateName);
            if (s != State)
            {
                state = s;
                time = 0f;
            }
        }

        public void SetInteger(string name, int value)
        {
            if (!runtimeAnimatorController)
            {
                return;
            }
            foreach (RuntimeAnimatorController.IntParameter p in runtimeAnimatorController.parameters)
            {
                if (p.name == name && value >= 0 && value < p.states.Length && p.states[value] != "")
                {
                    Play(p.states[value]);
                }
            }
        }
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }

        // Until a Play, the controller's default state, playing since the animator was made.
        string State { get { return state ?? (state = runtimeAnimatorController ? runtimeAnimatorController.defaultState : ""); } }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(State, time); }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        readonly float time;

        internal AnimatorStateInfo(string state, float time)
        {
            this.state = state;
            this.time = time;
        }

        public float normalizedTime { get { return time; } }

        public bool IsName(string name) { return Animator.ShortName(name) == state; }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
