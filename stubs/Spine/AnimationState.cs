// Plain stand-in for the Spine runtime (namespace Spine): skeleton data, animations, and an AnimationState whose
// tracks play named animations over time and raise Start/Interrupt/End/Complete/Dispose events. No bones are
// posed. An animation lasts 1 s unless its Duration (or the entry's AnimationEnd) is set.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }

        public float Duration { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class SkeletonData
    {
        public const float DefaultAnimationDuration = 1f;
        private readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public string Name { get; set; }

        /// <summary>The named animation; one of the default duration is made the first time a name is asked for.</summary>
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            // An unknown name gives a new animation of the default duration in this stub and is
            // kept for later lookups, unlike Spine, whose FindAnimation returns null for a name
            // the skeleton does not have.
            if (!animations.TryGetValue(animationName, out var animation))
            {
                animation = new Animation(animationName, DefaultAnimationDuration);
                animations.Add(animationName, animation);
            }
            return animation;
        }
    }

    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public float Time { get; }
        public EventData Data { get; }

        public override string ToString()
        {
            return Data != null ? Data.Name : "<none>";
        }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData ?? new SkeletonData();
        }

        public SkeletonData SkeletonData { get; }

        /// <summary>
        /// DefaultMix is stored but never read in this stub, so there are no crossfades; in Spine
        /// it is the mix duration given to new entries when no pair-specific mix is set.
        /// </summary>
        public float DefaultMix { get; set; }
    }

    public class TrackEntry
    {
        internal int completedLoops;
        internal bool completeRaised;
        internal bool ended;

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float AnimationStart { get; set; }
        public float AnimationEnd { get; set; }
        public TrackEntry Next { get; internal set; }

        /// <summary>True once the animation has played to its end at least once.</summary>
        public bool IsComplete
        {
            get
            {
                float length = AnimationEnd - AnimationStart;
                return length <= 0f || TrackTime >= length;
            }
        }

        public event AnimationState.TrackEntryDelegate Start;
        public event AnimationState.TrackEntryDelegate Interrupt;
        public event AnimationState.TrackEntryDelegate End;
        public event AnimationState.TrackEntryDelegate Dispose;
        public event AnimationState.TrackEntryDelegate Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        internal void OnStart() { Start?.Invoke(this); }
        internal void OnInterrupt() { Interrupt?.Invoke(this); }
        internal void OnEnd() { End?.Invoke(this); }
        internal void OnDispose() { Dispose?.Invoke(this); }
        internal void OnComplete() { Complete?.Invoke(this); }
        internal void OnEvent(Event e) { Event?.Invoke(this, e); }

        public override string ToString()
        {
            return Animation == null ? "<none>" : Animation.Name;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public AnimationStateData Data { get; }

        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Interrupt;
        public event TrackEntryDelegate End;
        public event TrackEntryDelegate Dispose;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Plays the animation on the track now; the track's current entry (and its queue) ends.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            var current = GetCurrent(trackIndex);
            if (current != null)
            {
                DisposeQueue(current.Next);
                current.Next = null;
                EndEntry(current, true);
            }
            var entry = NewEntry(trackIndex, animation, loop);
            SetCurrent(trackIndex, entry);
            RaiseStart(entry);
            return entry;
        }

        /// <summary>Queues the animation after the track's last entry; with delay &lt;= 0 it starts when that one ends.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop, delay);
        }

        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                var first = NewEntry(trackIndex, animation, loop);
                // A current entry's Delay is not waited out in this stub: Update grows its
                // TrackTime from the first call on, while Spine holds TrackTime still until the
                // delay has passed.
                first.Delay = Math.Max(0f, delay);
                SetCurrent(trackIndex, first);
                RaiseStart(first);
                return first;
            }
            while (last.Next != null) last = last.Next;
            var entry = NewEntry(trackIndex, animation, loop);
            if (delay <= 0f)
                delay = Math.Max(0f, (last.AnimationEnd - last.AnimationStart) + delay);
            entry.Delay = delay;
            last.Next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
        }

        public void ClearTrack(int trackIndex)
        {
            var current = GetCurrent(trackIndex);
            if (current == null) return;
            DisposeQueue(current.Next);
            current.Next = null;
            tracks[trackIndex] = null;
            EndEntry(current, false);
        }

        /// <summary>Advances every track by <paramref name="delta"/> seconds, raising Complete at each loop end
        /// (once for a non-looping animation) and moving on to queued entries.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null) continue;
                float entryDelta = delta * entry.TimeScale;
                entry.TrackTime += entryDelta;
                CheckComplete(entry);

                var next = entry.Next;
                if (next != null && tracks[i] == entry && entry.TrackTime >= next.Delay)
                {
                    float overshoot = entry.TrackTime - next.Delay;
                    entry.Next = null;
                    EndEntry(entry, true);
                    SetCurrent(i, next);
                    next.TrackTime = overshoot * next.TimeScale;
                    RaiseStart(next);
                    CheckComplete(next);
                }
            }
        }

        /// <summary>Raises a user event on the entry and the state, as a keyed event in the animation would.</summary>
        public void RaiseEvent(TrackEntry entry, Event e)
        {
            // Spine's AnimationState has no such method; there, user events fire only from event
            // keys that the animation passes while it is applied.
            if (entry == null) return;
            entry.OnEvent(e);
            Event?.Invoke(entry, e);
        }

        private void CheckComplete(TrackEntry entry)
        {
            if (entry.ended) return;
            float length = entry.AnimationEnd - entry.AnimationStart;
            if (entry.Loop)
            {
                if (length <= 0f) return;
                int loops = (int)Math.Floor(entry.TrackTime / length);
                if (loops > entry.completedLoops)
                {
                    entry.completedLoops = loops;
                    RaiseComplete(entry);
                }
            }
            else if (!entry.completeRaised && entry.TrackTime >= length)
            {
                entry.completeRaised = true;
                RaiseComplete(entry);
            }
        }

        private TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
        {
            return new TrackEntry
            {
                Animation = animation,
                TrackIndex = trackIndex,
                Loop = loop,
                AnimationStart = 0f,
                AnimationEnd = animation.Duration,
            };
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
        }

        private void RaiseStart(TrackEntry entry)
        {
            entry.OnStart();
            Start?.Invoke(entry);
        }

        private void RaiseComplete(TrackEntry entry)
        {
            entry.OnComplete();
            Complete?.Invoke(entry);
        }

        private void EndEntry(TrackEntry entry, bool interrupted)
        {
            if (entry.ended) return;
            entry.ended = true;
            if (interrupted)
            {
                entry.OnInterrupt();
                Interrupt?.Invoke(entry);
            }
            entry.OnEnd();
            End?.Invoke(entry);
            entry.OnDispose();
            Dispose?.Invoke(entry);
        }

        private void DisposeQueue(TrackEntry entry)
        {
            while (entry != null)
            {
                var next = entry.Next;
                entry.ended = true;
                entry.OnDispose();
                Dispose?.Invoke(entry);
                entry = next;
            }
        }
    }
}
