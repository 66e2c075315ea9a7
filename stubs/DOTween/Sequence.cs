// Stand-in for the DOTween plug-in (DG.Tweening, not available here): Sequence, tweens and callbacks run one after another.
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>Runs its appended tweens and callbacks in order (a sequence runs once; loops are not supported).</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<object> items = new List<object>();
        private int index;

        internal void Add(object item)
        {
            items.Add(item);
            Tween tween = item as Tween;
            if (tween != null)
            {
                tween.isSequenced = true;
                duration += tween.delay + tween.duration * (tween.loops < 0 ? 1 : tween.loops);
            }
        }

        /// <summary>
        /// The sequence's own ease and loops are never applied: each child runs on its own timing,
        /// whereas DOTween eases the whole sequence timeline with SetEase.
        /// </summary>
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
                Fire(onStart);
            }
            while (index < items.Count && !killed)
            {
                Tween child = items[index] as Tween;
                if (child != null)
                {
                    float left = child.Step(dt);
                    if (left < 0f)
                    {
                        Fire(onUpdate);
                        return killed ? 0f : -1f;
                    }
                    dt = left;
                }
                else
                {
                    Fire((TweenCallback)items[index]);
                }
                index++;
            }
            if (killed)
            {
                return 0f;
            }
            Fire(onUpdate);
            Fire(onComplete);
            killed = true;
            return dt;
        }

        internal override void Complete()
        {
            if (!started)
            {
                started = true;
                Fire(onStart);
            }
            while (index < items.Count && !killed)
            {
                Tween child = items[index] as Tween;
                if (child != null)
                {
                    child.Complete();
                }
                else
                {
                    Fire((TweenCallback)items[index]);
                }
                index++;
            }
            Fire(onUpdate);
            Fire(onComplete);
            killed = true;
        }
    }
}
