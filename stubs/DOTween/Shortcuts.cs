// Stand-in for DOTween's DOTween.To and its DO* shortcut extensions on Unity components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), endValue, duration);
        }

        internal static Tween Make(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return Make(target, get, set, duration, (a, b, p) => a + (b - a) * p, (from, rel) => rel ? from + end : end);
        }

        internal static Tween Make(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return Make(target, get, set, duration, (from, rel) => rel ? from + end : end);
        }

        internal static Tween Make(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, float duration,
            Func<Vector3, bool, Vector3> destination)
        {
            return Make(target, get, set, duration, (a, b, p) => a + (b - a) * p, destination);
        }

        internal static Tween Make(UnityEngine.Object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            return Make(target, get, set, duration,
                (a, b, p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p),
                (from, rel) => rel ? new Color(from.r + end.r, from.g + end.g, from.b + end.b, from.a + end.a) : end);
        }

        static Tween Make<T>(UnityEngine.Object target, Func<T> get, Action<T> set, float duration,
            Func<T, T, float, T> lerp, Func<T, bool, T> destination)
        {
            Tween t = new Tween();
            t.target = target;
            t.hasTarget = !ReferenceEquals(target, null);
            t.duration = duration;
            T from = default(T);
            T to = default(T);
            t.begin = () =>
            {
                from = get();
                to = destination(from, t.relative);
            };
            t.apply = p => set(lerp(from, to, p));
            TweenRunner.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.position.y, v =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, Snap(v, snapping), p.z);
            }, endValue, duration);
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.localPosition.x, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(Snap(v, snapping), p.y, p.z);
            }, endValue, duration);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, Snap(v, snapping), p.z);
            }, endValue, duration);
        }

        public static Tween DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.localPosition.z, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, p.y, Snap(v, snapping));
            }, endValue, duration);
        }

        // Absolute rotations take the short way round on each axis; relative ones turn by the given angles.
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, duration,
                (from, rel) => from + (rel ? endValue : new Vector3(Shortest(from.x, endValue.x), Shortest(from.y, endValue.y), Shortest(from.z, endValue.z))));
        }

        static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);
        }

        public static Tween DOIntensity(this Light target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.intensity, v => target.intensity = v, endValue, duration);
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }
    }
}
