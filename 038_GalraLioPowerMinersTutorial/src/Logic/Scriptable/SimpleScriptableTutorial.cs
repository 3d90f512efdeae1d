/*
 * A tutorial that acts as its own condition checker. StartIfNeeded asks the subclass's IsReady
 * and, when that is true, marks the tutorial ready and hands it to the callback set by
 * OnBecomeReady. The private isReady flag, not the IsReady property, backs IsFinished.
 */
using System;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable
{
    public abstract class SimpleScriptableTutorial : ScriptableTutorial, ITutorialConditionChecker
    {
        Action<ITutorial> becomeReadyCallback;
        bool isReady;

        public override ITutorialConditionChecker ConditionChecker => this;

        /// <summary>
        /// Every call made while IsReady is true fires the callback again.
        /// </summary>
        public bool StartIfNeeded()
        {
            if (!IsReady)
            {
                return IsReady;
            }

            FireTutorialIsReady();
            return IsReady;
        }

        public virtual void Subscribe()
        {
        }

        /// <summary>
        /// Returns the private flag, which turns true once the tutorial has fired or been
        /// restarted; from then on it reports finished.
        /// </summary>
        public bool IsFinished()
        {
            return isReady;
        }

        public override void OnTutorialRestarted()
        {
            isReady = true;
        }

        public virtual void Unsubscribe()
        {
        }

        public void OnBecomeReady(Action<ITutorial> action)
        {
            becomeReadyCallback = action;
        }

        protected void FireTutorialIsReady()
        {
            isReady = true;
            becomeReadyCallback?.Invoke(this);
        }
    }
}
