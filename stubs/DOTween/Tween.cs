// Stand-in for DOTween's tween engine: tweens that move their value on the engine's frames in game time.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal Action begin;
        internal Action<float> apply;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal int loopsDone;
        internal LoopType loopType;
        internal AnimationCurve curve;
        internal bool relative;
        internal bool started;
        internal bool active = true;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;

        bool TargetGone
        {
            get { return hasTarget && target == null; }
        }

        internal void Advance(float dt)
        {
            if (TargetGone)
            {
                active = false;
                return;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += dt;
            while (active && elapsed >= duration)
            {
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    SetAt(loopsDone - 1, 1f);
                    active = false;
                    if (onStepComplete != null) onStepComplete();
                    if (onComplete != null) onComplete();
                    return;
                }
                elapsed = duration > 0f ? elapsed - duration : 0f;
                if (onStepComplete != null) onStepComplete();
                if (duration <= 0f) break;
            }
            if (active) SetAt(loopsDone, duration > 0f ? elapsed / duration : 1f);
        }

        internal void Stop(bool complete)
        {
            if (!active) return;
            active = false;
            if (!complete || TargetGone) return;
            if (!started)
            {
                started = true;
                begin();
            }
            SetAt(loops > 0 ? loops - 1 : 0, 1f);
            if (onComplete != null) onComplete();
        }

        // A curve without keys (an ease field left unset) counts as linear.
        void SetAt(int loop, float position)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) position = 1f - position;
            // Without an ease curve, this stub moves the value linearly. DOTween's default ease is
            // OutQuad, so tweens here end at the same time, but their in-between values differ.
            apply(curve != null && curve.length > 0 ? curve.Evaluate(position) : position);
        }
    }

    /// <summary>
    /// In this stub, a Sequence adds nothing to a Tween. In DOTween, a sequence plays the tweens
    /// appended to it in order.
    /// </summary>
    public class Sequence : Tween
    {
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.Stop(complete);
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null) t.relative = isRelative;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            if (t != null) t.curve = curve;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStepComplete = action;
            return t;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner current;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (current == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                current = go.AddComponent<TweenRunner>();
            }
            current.tweens.Add(t);
        }

        // A tween whose setter or callback throws is dropped; the others still run, then the error is passed on.
        void Update()
        {
            float dt = Time.deltaTime;
            ExceptionDispatchInfo error = null;
            for (int i = 0; i < tweens.Count; i++)
            {
                if (!tweens[i].active) continue;
                try
                {
                    tweens[i].Advance(dt);
                }
                catch (Exception e)
                {
                    tweens[i].active = false;
                    if (error == null) error = ExceptionDispatchInfo.Capture(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
            if (error != null) error.Throw();
        }
    }
}
