// Stand-in for the DOTween plug-in (DG.Tweening, not available here): tweens on the engine loop's clock (EngineHost.TweenTick).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InBack,
        OutBack,
        InOutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        public object target;
        public float duration;

        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool killed;
        internal bool isSequenced;
        internal bool started;

        private float delayLeft = -1f;

        public bool active
        {
            get { return !killed; }
        }

        /// <summary>
        /// Advances by dt seconds, firing OnComplete at the end. Returns the time left over once the tween is over
        /// (completed or killed), or -1 while it still runs.
        /// </summary>
        internal abstract float Step(float dt);

        /// <summary>Jumps to the end and fires OnComplete, as Kill(target, true) does. Endless loops are left alone.</summary>
        internal abstract void Complete();

        /// <summary>Uses up the delay; false while it is still running, else dt is what is left of this step.</summary>
        internal bool ConsumeDelay(ref float dt)
        {
            if (delayLeft < 0f)
            {
                delayLeft = delay;
            }
            if (delayLeft <= 0f)
            {
                return true;
            }
            delayLeft -= dt;
            if (delayLeft > 0f)
            {
                return false;
            }
            dt = -delayLeft;
            delayLeft = 0f;
            return true;
        }

        internal void Fire(TweenCallback callback)
        {
            if (callback == null || killed)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // DOTween's safe mode: an error inside a tween callback is logged and does not stop the loop.
                Debug.LogError("DOTween: error inside a tween callback: " + e);
            }
        }

        /// <summary>True while the target is usable (a destroyed engine object ends the tween silently).</summary>
        internal bool TargetAlive()
        {
            UnityEngine.Object obj = target as UnityEngine.Object;
            return target == null || !(obj == null);
        }
    }

    public abstract class Tweener : Tween
    {
        private float elapsed;
        private int completedLoops;

        internal override float Step(float dt)
        {
            if (killed)
            {
                return 0f;
            }
            if (!ConsumeDelay(ref dt))
            {
                return -1f;
            }
            if (!started)
            {
                started = true;
                if (!Startup())
                {
                    killed = true;
                    return 0f;
                }
                Fire(onStart);
            }
            elapsed += dt;
            while (elapsed >= duration)
            {
                bool more = loops < 0 || completedLoops + 1 < loops;
                if (!more)
                {
                    float left = elapsed - duration;
                    Apply(LoopPosition(1f));
                    Fire(onUpdate);
                    Fire(onComplete);
                    killed = true;
                    return left;
                }
                if (duration <= 0f)
                {
                    // An endless zero-length loop cannot advance; it just holds its end value.
                    Apply(LoopPosition(1f));
                    Fire(onUpdate);
                    return killed ? 0f : -1f;
                }
                elapsed -= duration;
                completedLoops++;
                if (loopType == LoopType.Incremental)
                {
                    Increment();
                }
            }
            Apply(LoopPosition(elapsed / duration));
            Fire(onUpdate);
            return killed ? 0f : -1f;
        }

        internal override void Complete()
        {
            if (killed || loops < 0)
            {
                return;
            }
            if (!started)
            {
                started = true;
                if (!Startup())
                {
                    killed = true;
                    return;
                }
                Fire(onStart);
            }
            while (loopType == LoopType.Incremental && completedLoops + 1 < loops)
            {
                completedLoops++;
                Increment();
            }
            completedLoops = loops - 1;
            elapsed = duration;
            Apply(LoopPosition(1f));
            Fire(onUpdate);
            Fire(onComplete);
            killed = true;
        }

        private float LoopPosition(float p)
        {
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
            {
                p = 1f - p;
            }
            return p;
        }

        /// <summary>Reads start values; false when the tween cannot run (its target is gone).</summary>
        internal abstract bool Startup();

        /// <summary>Sets the value at position p (0..1) of one loop.</summary>
        internal abstract void Apply(float p);

        /// <summary>Moves start and end on by one loop's change (LoopType.Incremental).</summary>
        internal abstract void Increment();

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.Unset:
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    float s2 = s * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                    {
                        return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                    }
                    t -= 2f;
                    return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
            }
            return t;
        }
    }

    /// <summary>A tween of one value of type T between a start read at startup and an end value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private readonly T endSetting;
        private T startValue;
        private T endValue;

        /// <summary>Rewrites the end value from the start value at startup (shortest rotation, axis constraints); may be null.</summary>
        internal Func<T, T, T> adjustEnd;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endSetting = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override bool Startup()
        {
            if (!TargetAlive())
            {
                return false;
            }
            try
            {
                startValue = getter();
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween: tween getter failed: " + e);
                return false;
            }
            endValue = isRelative ? add(startValue, endSetting) : endSetting;
            if (adjustEnd != null)
            {
                endValue = adjustEnd(startValue, endValue);
            }
            return true;
        }

        internal override void Apply(float p)
        {
            if (!TargetAlive())
            {
                killed = true;
                return;
            }
            try
            {
                setter(lerp(startValue, endValue, Evaluate(easeType, p)));
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween: tween setter failed, tween killed: " + e);
                killed = true;
            }
        }

        internal override void Increment()
        {
            // Each loop goes on from where the last one ended by the same change.
            T next = lerp(startValue, endValue, 2f);
            startValue = endValue;
            endValue = next;
        }
    }
}
