// Stand-in for DOTween's shortcut extensions: the DO... methods src calls on Transform, RectTransform and Image.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                return To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);
            }
            return new Tween(target, duration, () =>
            {
                Quaternion from = target.localRotation, end = Quaternion.Euler(endValue);
                return p => target.localRotation = Quaternion.Slerp(from, end, p);
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// The snapping argument is ignored here, while DOTween rounds each value to an integer
        /// when it is true.
        /// </summary>
        public static Tween DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue);
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                Color c = target.color;
                return p => target.color = new Color(c.r + (endValue.r - c.r) * p, c.g + (endValue.g - c.g) * p, c.b + (endValue.b - c.b) * p, c.a + (endValue.a - c.a) * p);
            });
        }

        /// <summary>
        /// Unlike DOTween's DOKill, this returns no count of killed tweens and takes no argument
        /// for completing them first.
        /// </summary>
        public static void DOKill(this Component target)
        {
            Tween.Kill(target);
        }

        // A tween of a Vector3 from its value when the tween starts to endValue.
        static Tween To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            return new Tween(target, duration, () =>
            {
                Vector3 from = get();
                return p => set(from + (endValue - from) * p);
            });
        }
    }
}
