// Plain stand-in for DOTween's static entry points (DOTween, DOVirtual).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new ValueTweener<float>(getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            return Register(new ValueTweener<double>(getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Register(new ValueTweener<int>(getter, setter, endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b));
        }

        /// <summary>Virtual tween: calls <paramref name="setter"/> with a float going from start to end.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float value = startValue;
            return To(() => value, v =>
            {
                value = v;
                setter(v);
            }, endValue, duration);
        }

        /// <summary>Kills the tweens whose id or target is <paramref name="targetOrId"/>; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (var t in Matching(targetOrId))
            {
                t.KillTween(complete);
                count++;
            }
            return count;
        }

        /// <summary>Completes the tweens whose id or target is <paramref name="targetOrId"/>; returns how many.</summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            // withCallbacks is never read. Completing jumps to the end through Sequence.ApplyAt,
            // which fires every sequence callback not yet fired on the way. DOTween fires those
            // callbacks only when withCallbacks is true.
            int count = 0;
            foreach (var t in Matching(targetOrId))
            {
                if (t.isComplete || t.loops < 0) continue;
                t.CompleteTween();
                count++;
            }
            return count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var t in Matching(targetOrId))
            {
                if (!t.isComplete && (!alsoCheckIfIsPlaying || t.isPlaying))
                    return true;
            }
            return false;
        }

        public static int KillAll(bool complete = false)
        {
            int count = 0;
            foreach (var t in TweenManager.Active)
            {
                t.KillTween(complete);
                count++;
            }
            return count;
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            TweenManager.Add(tween);
            return tween;
        }

        private static List<Tween> Matching(object targetOrId)
        {
            var result = new List<Tween>();
            if (targetOrId == null) return result;
            foreach (var t in TweenManager.Active)
            {
                if (t.active && (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId)))
                    result.Add(t);
            }
            return result;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().AppendInterval(delay);
            s.ignoreTimeScale = ignoreTimeScale;
            s.onComplete = callback;
            return s;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, v =>
            {
                value = v;
                onVirtualUpdate?.Invoke(v);
            }, to, duration);
        }
    }
}
