/*
 * Holds registered supportive tutorials in order and starts at most one per StartIfNeeded call.
 * When the subclass's IsReady gate passes, the first registered tutorial whose own IsReady is true
 * is removed, OnTutorialStarting runs, and that tutorial goes to the callback set by
 * OnBecomeReady. The checker counts as finished once no registered tutorial is left.
 */
using System;
using System.Collections.Generic;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable
{
    public abstract class SupportiveTutorialsConditionChecker : ITutorialConditionChecker
    {
        readonly List<ITutorial> tutorials = new List<ITutorial>();
        Action<ITutorial> becomeReadyCallback;
        public abstract void Subscribe();

        public abstract void Unsubscribe();

        public bool StartIfNeeded()
        {
            if (!IsReady())
            {
                return false;
            }

            // Iterates over a copy so that removing the match does not break enumeration. For
            // example, with A not ready and both B and C ready, B is removed and started, and C
            // waits for a later call.
            foreach (var tutorial in new List<ITutorial>(tutorials))
            {
                if (tutorial.IsReady)
                {
                    tutorials.Remove(tutorial);
                    OnTutorialStarting();
                    // OnBecomeReady must have been called first, because the callback is invoked
                    // without a null check.
                    becomeReadyCallback.Invoke(tutorial);
                    return true;
                }
            }

            return false;
        }

        protected virtual bool IsReady()
        {
            return true;
        }

        protected virtual void OnTutorialStarting()
        {
        }

        public void OnBecomeReady(Action<ITutorial> action)
        {
            becomeReadyCallback = action;
        }

        public void Register(ITutorial tutorial)
        {
            // There is no duplicate check, and List.Remove later drops only the first occurrence.
            tutorials.Add(tutorial);
        }

        public bool IsFinished()
        {
            return tutorials.Count == 0;
        }

        public void OnTutorialRestarted(SupportiveScriptableTutorial tutorial)
        {
            tutorials.Remove(tutorial);
        }
    }
}
