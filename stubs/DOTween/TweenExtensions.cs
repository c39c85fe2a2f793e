// Stand-in for DG.Tweening.TweenSettingsExtensions and TweenExtensions (DOTween): chained settings, sequence building and tween control.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // Nothing is drawn between start and end, so the ease changes nothing here.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// Unlike DOTween, where isIndependentUpdate set to true makes the tween run regardless of
        /// Time.timeScale, both arguments are ignored here.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AppendTween(t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.InsertTween(atPosition, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.InsertCallback(s.duration, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Kill(true) completes the tween first: end value and OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.isPlaying = true;
            return t;
        }

        public static bool IsActive(this Tween t)
        {
            return t.isActive;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.isActive && t.isPlaying;
        }

        // A coroutine that yields this waits until the tween is complete or killed.
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTweenCompletion(t);
        }

        private sealed class WaitForTweenCompletion : CustomYieldInstruction
        {
            private readonly Tween _tween;

            public WaitForTweenCompletion(Tween tween)
            {
                _tween = tween;
            }

            public override bool keepWaiting
            {
                get { return _tween.isActive; }
            }
        }
    }
}
