// Plain stand-in for the Unity engine: coroutine handles and yield instructions (stepped by EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Coroutine handles record their owner, root enumerator, a stack of nested enumerators and
    /// their wait state, and Stop marks a handle done and removes it from its owner's list. The
    /// wait classes carry their seconds or predicate, and custom ones answer MoveNext through
    /// keepWaiting. AsyncOperation runs its completed handlers once, and runs a handler added after
    /// completion at once.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float waitUntil;
        internal int stepFrame;
        internal bool done;
        internal string methodName;

        internal Coroutine() { }

        internal void Stop()
        {
            if (done) return;
            done = true;
            stack.Clear();
            if (owner != null) owner.coroutines.Remove(this);
        }

        /// <summary>True once the coroutine has run to its end or was stopped (stand-in's own member).</summary>
        public bool IsDone { get { return done; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float waitUntil = -1f;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < waitUntil;
                if (!wait) waitUntil = -1f;
                return wait;
            }
        }

        public override void Reset() { waitUntil = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool doneFlag;
        private Action<AsyncOperation> completedHandlers;

        public bool isDone { get { return doneFlag; } }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Raised when the operation completes; a handler added afterwards runs at once (as Unity).</summary>
        public event Action<AsyncOperation> completed
        {
            add { if (doneFlag) value(this); else completedHandlers += value; }
            remove { completedHandlers -= value; }
        }

        internal void Complete()
        {
            if (doneFlag) return;
            progress = 1f;
            doneFlag = true;
            Action<AsyncOperation> c = completedHandlers;
            completedHandlers = null;
            if (c != null) c(this);
        }
    }
}
