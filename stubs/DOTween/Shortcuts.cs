// Stand-in for the DOTween plug-in (DG.Tweening, not available here): shortcut tweens on transforms and UI (ShortcutExtensions, DOTweenModuleUI).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener Vector3Tween(Component target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            DOSetter<Vector3> set = snapping ? v => setter(new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z))) : setter;
            Tweener t = DOTween.Make(getter, set, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
            t.target = target;
            return t;
        }

        internal static Tweener FloatTween(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            DOSetter<float> set = snapping ? v => setter(Mathf.Round(v)) : setter;
            Tweener t = DOTween.Make(getter, set, endValue, duration, DOTween.LerpFloat, (a, b) => a + b);
            t.target = target;
            return t;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotateTween(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotateTween(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
        }

        /// <summary>
        /// Euler-angle tween. Fast takes the shortest way on each axis, FastBeyond360 goes all the way to the given angles,
        /// the AxisAdd modes turn by the given angles.
        /// </summary>
        private static Tweener RotateTween(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            ValueTweener<Vector3> t = (ValueTweener<Vector3>)Vector3Tween(target, getter, setter, endValue, duration, false);
            if (mode == RotateMode.Fast)
            {
                t.adjustEnd = (from, to) => from + new Vector3(DeltaAngle(from.x, to.x), DeltaAngle(from.y, to.y), DeltaAngle(from.z, to.z));
            }
            else if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                // Both AxisAdd modes simply add the angles to the start Euler angles, so world and
                // local axes give the same result here; DOTween's WorldAxisAdd turns around the
                // world axes instead.
                t.adjustEnd = (from, to) => t.isRelative ? to : from + to;
            }
            return t;
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        /// <summary>Shakes the local position around where it started and ends back there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 origin = Vector3.zero;
            // This shake follows three sine waves that make vibrato cycles over the whole tween,
            // and randomness only shifts their phases. DOTween's own shake instead jumps between
            // random points whose count comes from vibrato and duration, with randomness as their
            // angle spread.
            System.Random random = new System.Random();
            float[] phase = new float[3];
            DOGetter<float> getter = () =>
            {
                origin = target.localPosition;
                for (int i = 0; i < 3; i++)
                {
                    phase[i] = (float)(random.NextDouble() * randomness / 90.0 * System.Math.PI);
                }
                return 0f;
            };
            DOSetter<float> setter = p =>
            {
                float fade = fadeOut ? 1f - p : (p >= 1f ? 0f : 1f);
                float w = 2f * Mathf.PI * vibrato * p;
                Vector3 offset = new Vector3(strength.x * Mathf.Sin(w + phase[0]), strength.y * Mathf.Sin(w * 1.3f + phase[1]), strength.z * Mathf.Sin(w * 0.7f + phase[2])) * fade;
                if (snapping)
                {
                    offset = new Vector3(Mathf.Round(offset.x), Mathf.Round(offset.y), Mathf.Round(offset.z));
                }
                target.localPosition = origin + offset;
            };
            return FloatTween(target, getter, setter, 1f, duration, false).SetEase(Ease.Linear);
        }

        /// <summary>Kills the tweens whose target is this component (complete=true first jumps them to the end).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.FloatTween(target, () => target.alpha, a => target.alpha = a, endValue, duration, false);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.FloatTween(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, false);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.FloatTween(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.FloatTween(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, snapping);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            DOSetter<Vector2> set = v => target.sizeDelta = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
            Tweener t = DOTween.Make(() => target.sizeDelta, set, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b);
            t.target = target;
            return t;
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.FloatTween(target, () => target.value, v => target.value = v, endValue, duration, snapping);
        }
    }
}
