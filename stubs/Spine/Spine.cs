// Stand-in for the Spine runtime (spine-csharp and spine-unity, not available here): skeleton data and animation state only, nothing is drawn.
using UnityEngine;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[0];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length)
            {
                T[] grown = new T[Items.Length == 0 ? 4 : Items.Length * 2];
                System.Array.Copy(Items, grown, Count);
                Items = grown;
            }
            Items[Count++] = item;
        }
    }

    public class Animation
    {
        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class SkeletonData
    {
        public string name;
        public ExposedList<Animation> animations = new ExposedList<Animation>();
    }
}

namespace Spine.Unity
{
    /// <summary>
    /// A skeleton asset. There are no exported skeleton files here, so its data is the list of animations given in
    /// animationNames/animationDurations; by default one animation named "animation" of one second.
    /// </summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        public string[] animationNames = new string[] { "animation" };
        public float[] animationDurations = new float[] { 1f };

        private SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null)
            {
                skeletonData = new SkeletonData();
                skeletonData.name = name;
                for (int i = 0; i < animationNames.Length; i++)
                {
                    skeletonData.animations.Add(new Animation(animationNames[i], i < animationDurations.Length ? animationDurations[i] : 0f));
                }
            }
            return skeletonData;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        private string animationName = string.Empty;

        public bool loop;

        /// <summary>The animation playing (empty clears it).</summary>
        public string AnimationName
        {
            get { return animationName; }
            set { animationName = value ?? string.Empty; }
        }
    }
}
