// Stand-in for DOTween (DG.Tweening), the tween library: not DOTween's code. Tweens move a transform
// linearly each frame, driven by a hidden engine object; a shake offsets the position at random,
// fading to nothing by its end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear
    }

    public enum LoopType
    {
        Yoyo
    }

    public enum LogBehaviour
    {
        ErrorsOnly
    }

    /// <summary>
    /// One running tween of a transform.
    /// </summary>
    public class Tweener
    {
        internal Transform target;
        internal float duration;
        internal Action<float> apply;
        private float elapsed;
        private int loops = 1;

        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        /// <summary>
        /// Plays the tween that many times (-1: endlessly), turning back at each end.
        /// </summary>
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        /// <summary>
        /// Moves the tween on; true once it has ended.
        /// </summary>
        internal bool update(float deltaTime)
        {
            elapsed += deltaTime;
            float cycles = elapsed / duration;
            bool ended = loops >= 0 && cycles >= loops;
            float position = (ended ? loops : cycles) % 2f;
            apply(position > 1f ? 2f - position : position);
            return ended;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();
        private static DOTweenComponent runner;

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        public static void Kill(object target)
        {
            tweens.RemoveAll(tween => ReferenceEquals(tween.target, target));
        }

        internal static Tweener add(Transform target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                var obj = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(obj);
                runner = obj.AddComponent<DOTweenComponent>();
            }
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target == null || tween.update(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.update();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localPosition;
            return DOTween.add(target, duration, factor => target.localPosition = start + (endValue - start) * factor);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localScale;
            return DOTween.add(target, duration, factor => target.localScale = start + (endValue - start) * factor);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            var start = target.localPosition;
            var random = new System.Random();
            return DOTween.add(target, duration, factor => target.localPosition = start
                + new Vector3((float)random.NextDouble() * 2f - 1f, (float)random.NextDouble() * 2f - 1f, 0f) * (strength * (1f - factor)));
        }
    }
}
