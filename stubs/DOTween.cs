// Stand-in for DOTween (DG.Tweening): tweens that reach their end value over the frames the host runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float delay, duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(float duration, Action<float> apply)
        {
            var tween = new Tween { duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Tweens advance only when this is called, whereas DOTween itself updates its tweens every
        /// frame.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                tween.elapsed += deltaTime;
                if (tween.elapsed < tween.delay) continue;
                var progress = Mathf.Clamp((tween.elapsed - tween.delay) / tween.duration, 0.0f, 1.0f);
                tween.apply(progress);
                if (progress < 1.0f) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.position;
            // Interpolates linearly here, whereas DOTween's default ease is OutQuad.
            return DOTween.Add(duration, progress => target.position = start + (endValue - start) * progress);
        }

        public static Tween DOFade(this AudioSource target, float endValue, float duration)
        {
            var start = target.volume;
            return DOTween.Add(duration, progress => target.volume = start + (endValue - start) * progress);
        }

        public static Tween SetDelay(this Tween tween, float delay)
        {
            tween.delay = delay;
            return tween;
        }

        public static Tween OnComplete(this Tween tween, TweenCallback action)
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
