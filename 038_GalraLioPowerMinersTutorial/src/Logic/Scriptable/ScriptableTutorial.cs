/*
 * Base for tutorials written as code. A subclass builds its step list in PrepareSteps using
 * AddStep and AddDelay, and Perform runs those steps one after another. When all steps are done,
 * completion is reported through the callback given to OnComplete. Each step is injected as it is
 * added, so its own builder methods can inject their actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using GalraLio.PowerMiners.Tutorial.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable
{
    public abstract class ScriptableTutorial : ITutorial
    {
        #region Inject

        [Inject] public IInjectionBinder Binder { get; set; }

        #endregion

        public abstract bool BlocksSave { get; }

        public abstract ITutorialConditionChecker ConditionChecker { get; }

        public abstract string Id { get; }
        public abstract bool IsReady { get; }
        /// <summary>
        /// Holds a single callback; each OnComplete call replaces the previous one.
        /// </summary>
        Action<ITutorial> onCompleteCallback;
        readonly List<ScriptableTutorialStep> steps = new List<ScriptableTutorialStep>();

        public void OnComplete(Action<ITutorial> action)
        {
            onCompleteCallback = action;
        }

        public abstract void OnTutorialRestarted();

        /// <summary>
        /// Because this is async void, callers get no task and see completion only through
        /// onCompleteCallback. If play mode stops between steps, the loop returns early and the
        /// callback is never invoked.
        /// </summary>
        public async void Perform()
        {
            PrepareSteps();
            foreach (var step in steps)
            {
                if (!Application.isPlaying)
                {
                    return;
                }

                await step.Execute();
            }

            onCompleteCallback?.Invoke(this);
        }

        public virtual void Prepare()
        {
        }

        protected abstract void PrepareSteps();

        /// <summary>
        /// Scans every TutorialAnchor in the scene, optionally sorts them ascending by orderBy, and
        /// returns the first one whose WithId(id) is true. First throws InvalidOperationException
        /// when no anchor matches. For example, if two anchors with order keys 3 and 1 both match,
        /// the one keyed 1 is returned.
        /// </summary>
        protected TutorialAnchor FindAnchor(string id, Func<TutorialAnchor, float> orderBy = null)
        {
            var allAnchors = UnityEngine.Object.FindObjectsOfType<TutorialAnchor>().ToList();
            if (orderBy != null)
            {
                allAnchors = allAnchors.OrderBy(orderBy).ToList();
            }

            return allAnchors.First(anchor => anchor.WithId(id));
        }

        protected ScriptableTutorialStep AddStep(string description)
        {
            var step = new ScriptableTutorialStep(description);
            steps.Add(step);
            // The step must be injected before any action is added, because WithAction uses the
            // step's Binder to inject each action.
            Binder.injector.Inject(step);
            return step;
        }

        protected ScriptableTutorialStep AddDelay(float duration, string description = null, bool blockInput = true)
        {
            // The description defaults to "Delay". Input stays blocked for the whole wait unless
            // blockInput is false.
            var result = AddStep(description ?? "Delay")
                .WaitSeconds(duration);

            if (blockInput)
            {
                result.BlockInput();
            }

            return result;
        }
    }
}
