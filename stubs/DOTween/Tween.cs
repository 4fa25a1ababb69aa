// Stand-in for DOTween's Tween: a value moved from its start to its end over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        const float Slack = 1e-4f; // float sums of the fixed frame time end a tween on the frame its time is reached
        static readonly List<Tween> running = new List<Tween>();

        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin; // reads the start value when the tween starts; gives the setter for a position 0..1
        Action<float> apply;
        float delay, elapsed;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        bool unscaled, killed;
        TweenCallback onComplete;

        static Tween()
        {
            Engine.OnFrame += Update;
        }

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            // DOTween turns a count of 0 into 1, but here 0 is kept: on the first step, elapsed +
            // Slack >= 0 sets done, so loop is 0, p is 1 and the tween jumps to its end value.
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        internal static void Kill(UnityEngine.Object target)
        {
            foreach (Tween t in running)
            {
                if (t.target == target)
                {
                    t.killed = true;
                }
            }
        }

        static void Update()
        {
            foreach (Tween t in running.ToArray())
            {
                if (!t.killed)
                {
                    t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            running.RemoveAll(t => t.killed);
        }

        void Step(float dt)
        {
            if (target == null)
            {
                killed = true;
                return;
            }
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > Slack)
                {
                    return;
                }
                dt = Math.Max(-delay, 0f);
            }
            if (apply == null)
            {
                apply = begin();
            }
            elapsed += dt;
            bool done = duration <= 0f || (loops >= 0 && elapsed + Slack >= duration * loops);
            int loop = done ? Math.Max(loops, 1) - 1 : (int)(elapsed / duration);
            float p = done ? 1f : elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1f - p;
            }
            apply(Evaluate(p));
            if (done)
            {
                killed = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        float Evaluate(float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InExpo:
                    return p == 0f ? 0f : MathF.Pow(2f, 10f * (p - 1f));
                case Ease.OutCubic:
                    return 1f - (1f - p) * (1f - p) * (1f - p);
                default:
                    return 1f - (1f - p) * (1f - p);
            }
        }
    }
}
