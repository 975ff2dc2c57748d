// Stand-in for DOTween (DG.Tweening), a small working replacement: tweens run each frame on scaled
// time with DOTween's default ease (OutQuad), set their values, then call onUpdate, and onComplete
// at the end; DOKill kills the tweens of its target; a tween of a destroyed target stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum ShakeRandomnessMode
    {
        Full
    }

    public class Tween
    {
        public TweenCallback onUpdate, onComplete;
        internal object m_Target;
        internal float m_Duration, m_Elapsed;
        internal Action<float> m_Apply;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        /// <summary>
        /// This does nothing in the stub, whereas DOTween's Init sets up its engine and settings.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// The counts are ignored here, whereas DOTween uses them to size its tween pools.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var start = getter();
            return Run(null, duration, t => setter(Mathf.Lerp(start, endValue, t)));
        }

        /// <summary>
        /// Starts a tween that hands apply its eased progress, from 0 to 1.
        /// </summary>
        internal static Tweener Run(object target, float duration, Action<float> apply)
        {
            var tween = new Tweener { m_Target = target, m_Duration = duration, m_Apply = apply };
            s_Tweens.Add(tween);
            return tween;
        }

        internal static int Kill(object target) => s_Tweens.RemoveAll(tween => tween.m_Target == target);

        internal static void Step(float deltaTime)
        {
            foreach (var tween in s_Tweens.ToArray())
            {
                if (!s_Tweens.Contains(tween))
                {
                    continue;
                }
                if (tween.m_Target is UnityEngine.Object target && target == null)
                {
                    s_Tweens.Remove(tween);
                    continue;
                }
                tween.m_Elapsed = Math.Min(tween.m_Elapsed + deltaTime, tween.m_Duration);
                var t = tween.m_Duration > 0 ? tween.m_Elapsed / tween.m_Duration : 1;
                tween.m_Apply(t * (2 - t));
                tween.onUpdate?.Invoke();
                if (tween.m_Elapsed >= tween.m_Duration)
                {
                    s_Tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            var start = target.localScale.x;
            return DOTween.Run(target, duration, t => target.localScale = new Vector3(Mathf.Lerp(start, endValue, t), target.localScale.y, target.localScale.z));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.position;
            return DOTween.Run(target, duration, t => target.position = start + (endValue - start) * t);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            DOColor(target, target.color, color => target.color = color, endValue, duration);

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            DOColor(target, target.color, color => target.color = color, endValue, duration);

        public static Tweener DOColor(this Material target, Color endValue, float duration) =>
            DOColor(target, target.color, color => target.color = color, endValue, duration);

        static Tweener DOColor(object target, Color start, Action<Color> setter, Color endValue, float duration) =>
            DOTween.Run(target, duration, t => setter(Color.Lerp(start, endValue, t)));

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            var start = target.alpha;
            return DOTween.Run(target, duration, t => target.alpha = Mathf.Lerp(start, endValue, t));
        }

        /// <summary>
        /// Moves the camera to random points around where it was, then puts it back there.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness, bool fadeOut, ShakeRandomnessMode randomnessMode)
        {
            // vibrato, randomness and randomnessMode are ignored here, and each frame takes a
            // fresh random point, whereas DOTween uses vibrato to set how many shakes happen.
            var start = target.transform.position;
            return DOTween.Run(target, duration, t => target.transform.position =
                start + (t < 1 ? (Vector3)(UnityEngine.Random.insideUnitCircle * strength * (fadeOut ? 1 - t : 1)) : Vector3.zero));
        }

        /// <summary>
        /// complete is ignored, so killed tweens stop where they are, whereas DOTween with complete
        /// set to true first sends them to their end values and runs onComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
