// Stand-in for the DOTween plug-in (DG.Tweening, not available here): the tween manager, ticked by EngineHost.TweenTick.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.TweenTick += Update;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        /// <summary>One frame: advances every running root tween (tweens inside sequences are driven by them).</summary>
        private static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.killed && !tween.isSequenced)
                {
                    tween.Step(deltaTime);
                }
            }
            tweens.RemoveAll(t => t.killed || t.isSequenced);
        }

        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            return Add(new ValueTweener<T>(getter, setter, endValue, duration, lerp, add));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, LerpFloat, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b);
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, t) => (long)Math.Round(a + (b - a) * (double)t), (a, b) => a + b);
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Kills the running tweens of that target (not those inside sequences); complete=true first jumps them to the end.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                // Only a target matched by reference counts here. DOTween's Kill also matches
                // tweens by the id given with SetId, which this stub does not keep.
                if (!tween.killed && !tween.isSequenced && ReferenceEquals(tween.target, targetOrId))
                {
                    if (complete)
                    {
                        tween.Complete();
                    }
                    tween.killed = true;
                    count++;
                }
            }
            return count;
        }

        public static int KillAll(bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.killed && !tween.isSequenced)
                {
                    if (complete)
                    {
                        tween.Complete();
                    }
                    tween.killed = true;
                    count++;
                }
            }
            return count;
        }

        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween tween in tweens)
            {
                // As in Kill, a tween is found only by its target reference, whereas DOTween would
                // also find it by its id.
                if (!tween.killed && !tween.isSequenced && ReferenceEquals(tween.target, targetOrId))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>loops -1 runs forever and never completes.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens and sequences start playing when made (DOTween's autoplay), so this only hands the tween back.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete)
            {
                t.Complete();
            }
            t.killed = true;
        }
    }
}
