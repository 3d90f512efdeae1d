// Plain stand-in for DOTween (namespace DG.Tweening): Tween, Tweener and Sequence. A tween runs over its
// delay and duration on the frame loop (see TweenManager), applies its end value and raises its callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;
        public bool isRelative;

        public TweenCallback onStart;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;

        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool ignoreTimeScale;
        internal bool autoKill = true;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool started;
        internal float elapsedDelay;
        internal float position;
        internal Sequence sequenceParent;

        /// <summary>Delay plus every loop; infinite for endless loops.</summary>
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

        /// <summary>Captures start values the first time the tween runs.</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Sets the target to the state at <paramref name="loopTime"/> (0..duration) of one loop.</summary>
        internal abstract void ApplyAt(float loopTime, int loopIndex);

        /// <summary>Advances the tween by <paramref name="deltaTime"/> seconds (delay first).</summary>
        internal void Step(float deltaTime)
        {
            if (!active || !isPlaying || isComplete) return;
            GotoElapsed(elapsedDelay + position + deltaTime);
        }

        /// <summary>Moves to the absolute time <paramref name="time"/> since the tween began, delay included.</summary>
        internal void GotoElapsed(float time)
        {
            if (!active || isComplete) return;
            if (time < delay)
            {
                elapsedDelay = Math.Max(0f, time);
                return;
            }
            elapsedDelay = delay;
            if (!started)
            {
                started = true;
                Startup();
                SafeCall(onStart);
            }

            position = time - delay;
            if (loops >= 0 && position >= duration * loops)
            {
                position = duration * Math.Max(loops, 1);
                ApplyAt(duration, Math.Max(loops, 1) - 1);
                SafeCall(onUpdate);
                Finish();
                return;
            }

            int loopIndex = duration > 0f ? (int)(position / duration) : 0;
            float loopTime = duration > 0f ? position - loopIndex * duration : 0f;
            ApplyAt(loopTime, loopIndex);
            SafeCall(onUpdate);
        }

        internal float EasedFraction(float loopTime, int loopIndex)
        {
            // Only Yoyo reads loopIndex, so Incremental loops replay like Restart here, whereas
            // DOTween adds the change again on each loop.
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
                loopTime = duration - loopTime;
            if (duration <= 0f) return 1f;
            if (easeCurve != null)
                return easeCurve.Evaluate(Math.Min(Math.Max(loopTime / duration, 0f), 1f));
            return EaseManager.Evaluate(easeType, loopTime, duration);
        }

        private void Finish()
        {
            isComplete = true;
            // OnStepComplete fires only here, once at the very end and never for endless loops,
            // while DOTween raises it at the end of each loop.
            SafeCall(onStepComplete);
            SafeCall(onComplete);
            if (autoKill && sequenceParent == null)
                KillTween(false);
        }

        /// <summary>Jumps to the end, applies the end value and raises OnComplete. Endless loops are left alone.</summary>
        internal void CompleteTween()
        {
            if (!active || isComplete || loops < 0) return;
            GotoElapsed(FullDuration);
        }

        internal void KillTween(bool complete)
        {
            if (!active) return;
            if (complete) CompleteTween();
            if (!active) return;
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            OnKilled();
            SafeCall(onKill);
        }

        internal virtual void OnKilled()
        {
        }

        internal void RewindTween(bool includeDelay)
        {
            if (!active) return;
            if (started)
                ApplyAt(0f, 0);
            position = 0f;
            elapsedDelay = includeDelay ? 0f : delay;
            isComplete = false;
            isPlaying = false;
        }

        /// <summary>Safe mode (DOTween's default): an error inside a callback, as one that reaches a destroyed object,
        /// is logged as a warning and kills the tween instead of reaching the frame loop.</summary>
        internal void SafeCall(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween safe mode: an error inside a tween callback was taken care of: " + e);
                KillTween(false);
            }
        }

        /// <summary>True when the tween's target is a destroyed Unity object (DOTween's safe mode kills these).</summary>
        internal bool TargetDestroyed()
        {
            var unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom;

        /// <summary>Makes the tween go from <paramref name="value"/> (or current + value) to the current value.</summary>
        internal abstract void SetFrom(bool relative);
    }

    /// <summary>A tweener between two values of <typeparamref name="T"/> read and written through a getter/setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private readonly T endValue;
        private T startValue;
        private T finalValue;
        private bool valuesSet;

        public ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            if (valuesSet) return;
            valuesSet = true;
            startValue = getter();
            finalValue = isRelative && add != null ? add(startValue, endValue) : endValue;
        }

        internal override void SetFrom(bool relative)
        {
            var current = getter();
            var from = relative && add != null ? add(current, endValue) : endValue;
            startValue = from;
            finalValue = current;
            valuesSet = true;
            isFrom = true;
            setter(from);
        }

        internal override void ApplyAt(float loopTime, int loopIndex)
        {
            setter(lerp(startValue, finalValue, EasedFraction(loopTime, loopIndex)));
        }
    }

    /// <summary>Moves a Vector3 through waypoints, starting at the value the target has when the tween starts.</summary>
    internal sealed class PathTweener : Tweener
    {
        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly Vector3[] waypoints;
        private Vector3[] points;

        public PathTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] waypoints, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.waypoints = waypoints ?? new Vector3[0];
            this.duration = Math.Max(0f, duration);
        }

        internal override void Startup()
        {
            if (points != null) return;
            var list = new List<Vector3> { getter() };
            list.AddRange(waypoints);
            points = list.ToArray();
        }

        internal override void SetFrom(bool relative)
        {
            // A path played backwards: it begins at the last waypoint and ends where the target is now.
            var list = new List<Vector3>(waypoints);
            list.Reverse();
            list.Add(getter());
            points = list.ToArray();
            isFrom = true;
            setter(points[0]);
        }

        internal override void ApplyAt(float loopTime, int loopIndex)
        {
            if (points.Length == 1)
            {
                setter(points[0]);
                return;
            }
            // Time is split evenly by segment count, not by segment length. With 3 points and an
            // eased fraction of 0.75, f is 1.5 and segment is 1, so the target sits halfway along
            // the second segment whatever its length. DOTween moves at a steady speed along the
            // path's length.
            float f = EasedFraction(loopTime, loopIndex) * (points.Length - 1);
            int segment = Math.Min((int)Math.Floor(Math.Max(f, 0f)), points.Length - 2);
            setter(Vector3.LerpUnclamped(points[segment], points[segment + 1], f - segment));
        }
    }

    /// <summary>Shakes a Vector3 around the value it has at start and puts it back at the end.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly float strength;
        private readonly bool fadeOut;
        private readonly System.Random random = new System.Random();
        private Vector3 origin;

        public ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, bool fadeOut)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = Math.Max(0f, duration);
            this.strength = strength;
            this.fadeOut = fadeOut;
        }

        internal override void Startup()
        {
            origin = getter();
        }

        internal override void SetFrom(bool relative)
        {
        }

        internal override void ApplyAt(float loopTime, int loopIndex)
        {
            float f = EasedFraction(loopTime, loopIndex);
            if (f >= 1f || duration <= 0f)
            {
                setter(origin);
                return;
            }
            float amount = fadeOut ? strength * (1f - f) : strength;
            var offset = new Vector3((float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1), 0f);
            setter(origin + offset * amount);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();
        private readonly List<SequenceCallback> callbacks = new List<SequenceCallback>();
        private float lastAppendAt;

        private sealed class SequenceCallback
        {
            public float At;
            public TweenCallback Callback;
            public bool Fired;
        }

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t, true);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastAppendAt, t, false);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            return Insert(atPosition, t, false);
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback(duration, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (callback != null)
                callbacks.Add(new SequenceCallback { At = atPosition, Callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastAppendAt = duration;
            duration += Math.Max(0f, interval);
            return this;
        }

        private Sequence Insert(float at, Tween t, bool isAppend)
        {
            if (t == null || !t.active) return this;
            TweenManager.Remove(t);
            t.sequenceParent = this;
            t.isPlaying = true;
            children.Add(new KeyValuePair<float, Tween>(at, t));
            if (isAppend) lastAppendAt = at;
            float childDuration = t.loops < 0 ? t.delay + t.duration : t.FullDuration;
            duration = Math.Max(duration, at + childDuration);
            return this;
        }

        internal override void ApplyAt(float loopTime, int loopIndex)
        {
            // Children and callbacks are visited in time order, so callbacks fire between the tweens around them.
            float time = loopTime;
            // loopTime is used as it comes and loopIndex is never read, so SetEase and Yoyo have
            // no effect on a sequence here, while DOTween eases and yoyos a sequence's own time.
            var events = new List<KeyValuePair<float, object>>();
            foreach (var child in children) events.Add(new KeyValuePair<float, object>(child.Key, child.Value));
            foreach (var cb in callbacks) events.Add(new KeyValuePair<float, object>(cb.At, cb));
            events.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (var e in events)
            {
                if (!active) return;
                if (e.Key > time) break;
                if (e.Value is Tween child)
                {
                    // A child that has completed is skipped and never reset, so a looping sequence
                    // doesn't replay its tweens after the first loop, unlike DOTween.
                    if (child.active && !child.isComplete)
                        child.GotoElapsed(time - e.Key);
                }
                else
                {
                    var cb = (SequenceCallback)e.Value;
                    // Fired is never cleared, not by a new loop nor by Rewind, so each callback
                    // runs once per sequence, while DOTween fires them again on every pass.
                    if (!cb.Fired)
                    {
                        cb.Fired = true;
                        SafeCall(cb.Callback);
                    }
                }
            }
        }

        internal override void OnKilled()
        {
            foreach (var child in children)
                child.Value.KillTween(false);
        }
    }
}
