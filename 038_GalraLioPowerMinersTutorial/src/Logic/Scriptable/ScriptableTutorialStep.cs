/*
 * A step collects actions through a fluent builder, and each WithAction call injects the action it
 * adds. Execute then runs them in a fixed order: every OnStepStart hook, then every Execute
 * (either in sequence or all together), then every OnStepEnd hook. A step can be skipped by a
 * checker that is evaluated just before it runs. The analytics action here sends a named game
 * event at either the start or the end of its step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions;
using GalraLio.Shared.Localization;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable
{
    public class ScriptableTutorialStep
    {
        #region Inject

        [Inject] public IInjectionBinder Binder { get; set; }

        #endregion

        /// <summary>
        /// Actions keep the order they were added in, and both the hooks and sequential execution
        /// follow that order.
        /// </summary>
        readonly List<ScriptableTutorialAction> actions = new List<ScriptableTutorialAction>();
        /// <summary>
        /// Applies to the whole step, whatever its position in the builder chain. Whichever of
        /// InParallel or InSequence is called last wins, and the default is sequential.
        /// </summary>
        bool parallelExecution;
        /// <summary>
        /// Evaluated when Execute runs, not when the step is built; only the last SkipIf is kept.
        /// </summary>
        Func<bool> skipChecker;
        public string Description { get; private set; }

        public ScriptableTutorialStep(string description)
        {
            Description = description;
        }

        /// <summary>
        /// Binder must already be injected, which AddStep on the tutorial does; otherwise Binder is
        /// still null here.
        /// </summary>
        public ScriptableTutorialStep WithAction([NotNull] ScriptableTutorialAction action)
        {
            actions.Add(action);
            Binder.injector.Inject(action);
            return this;
        }

        /// <summary>
        /// Turns a component getter into a RectTransform getter that is called each time the focus
        /// action reads it, and forwards every option unchanged.
        /// </summary>
        public ScriptableTutorialStep WithFocus(Func<Component> getter, int extraRadius = 0,
            bool showCircularRadius = true, bool animate = false, bool quickHideOnEnd = false,
            bool fadeOutOnEnd = false)
        {
            return WithFocus(() => getter().GetComponent<RectTransform>(), extraRadius, showCircularRadius, animate,
                quickHideOnEnd, fadeOutOnEnd);
        }

        /// <summary>
        /// A host action keeps the step running until its window closes, so in a sequential step
        /// the later actions wait for that.
        /// </summary>
        public ScriptableTutorialStep WithHostSaying(string key, bool showBack = true, bool showFromRight = false,
            bool goldAvatar = false)
        {
            return WithAction(new ShowHostTutorialAction
            {
                LocKey = key,
                ShowBack = showBack,
                GoldAvatar = goldAvatar,
                ShowFromRight = showFromRight
            });
        }

        public ScriptableTutorialStep WithHintOver(Func<Component> getter, string key, Vector2 offset)
        {
            return WithAction(new ShowHintTutorialAction
            {
                Key = key,
                PositionGetter = () => getter().GetComponent<Transform>().position,
                Offset = offset
            });
        }

        /// <summary>
        /// SizeGetter is left unset, so the focus size comes from the rect itself.
        /// </summary>
        public ScriptableTutorialStep WithFocus(Func<RectTransform> getter, int extraRadius = 0,
            bool showCircularRadius = true, bool animate = false, bool quickHideOnEnd = false,
            bool fadeOutOnEnd = false)
        {
            return WithAction(new ShowFocusTutorialAction
            {
                RectGetter = getter,
                ShowCircularFocus = showCircularRadius,
                ExtraRadius = extraRadius,
                AnimateFocus = animate,
                QuickHideOnEnd = quickHideOnEnd,
                FadeOutFocusOnEnd = fadeOutOnEnd
            });
        }

        /// <summary>
        /// The offset is captured once here, while the position is read from the component's
        /// transform each time the action executes.
        /// </summary>
        public ScriptableTutorialStep WithPointingFinger(Func<Component> getter, Vector2 offset = default, float? angle = null)
        {
            return WithAction(new PointWithFingerTutorialAction
            {
                PositionGetter = () => getter().transform.position,
                OffsetGetter = () => offset,
                Angle = angle
            });
        }

        public ScriptableTutorialStep WithPointingFinger(Func<Vector3> getter, Vector2 offset, float? angle = null)
        {
            return WithAction(new PointWithFingerTutorialAction
            {
                PositionGetter = getter,
                OffsetGetter = () => offset,
                Angle = angle
            });
        }

        /// <summary>
        /// With a null condition, the first dispatch of T ends the wait.
        /// </summary>
        public ScriptableTutorialStep WaitForSignal<T, TArg1, TArg2>([CanBeNull] Func<TArg1, TArg2, bool> condition = null) where T : Signal<TArg1, TArg2>
        {
            return WithAction(new WaitForSignalTutorialAction<T, TArg1, TArg2>
            {
                Condition = condition
            });
        }

        public ScriptableTutorialStep WaitForSignal<T, TArg1>([CanBeNull] Func<TArg1, bool> condition = null) where T : Signal<TArg1>
        {
            return WithAction(new WaitForSignalTutorialAction<T, TArg1>
            {
                Condition = condition
            });
        }

        public ScriptableTutorialStep WaitForSignal<T>([CanBeNull] Func<bool> condition = null) where T : Signal
        {
            return WithAction(new WaitForSignalTutorialAction<T>
            {
                Condition = condition
            });
        }

        /// <summary>
        /// Only OnStart is set, so the action does nothing during execution and the step never
        /// waits on it.
        /// </summary>
        public ScriptableTutorialStep WithStepStartAction([NotNull] Action action)
        {
            return WithAction(new CallbackTutorialAction
            {
                OnStart = action
            });
        }


        /// <summary>
        /// Parallel mode starts every action's Execute before awaiting any of them, so a wait or
        /// signal action no longer delays the others; the step still ends only after all of them
        /// finish.
        /// </summary>
        public ScriptableTutorialStep InParallel()
        {
            parallelExecution = true;
            return this;
        }

        public ScriptableTutorialStep InSequence()
        {
            parallelExecution = false;
            return this;
        }

        /// <summary>
        /// Input is blocked at step start and released at step end, so it stays blocked for as long
        /// as the step's other actions take.
        /// </summary>
        public ScriptableTutorialStep BlockInput()
        {
            return WithAction(new BlockInputTutorialAction());
        }

        public ScriptableTutorialStep WaitSeconds(float seconds)
        {
            return WithAction(new WaitTutorialAction(seconds));
        }

        /// <summary>
        /// For example, SkipIf(() =&gt; true) makes Execute log and return without calling any
        /// hook, including OnStepEnd.
        /// </summary>
        public ScriptableTutorialStep SkipIf(Func<bool> checker)
        {
            skipChecker = checker;
            return this;
        }

        public async Task Execute()
        {
            if (skipChecker != null && skipChecker())
            {
                Debug.Log("Skipping!");
                return;
            }

            // All start hooks run before any Execute, which lets signal waits subscribe before
            // another action can cause the signal.
            foreach (var action in actions)
            {
                action.OnStepStart();
            }

            if (parallelExecution)
            {
                // For example, a 2-second wait and a host window run in parallel finish when both
                // have, so the longer one governs; in sequence, the host opens only after the
                // wait.
                await Task.WhenAll(actions.Select(action => action.Execute()));
            }
            else
            {
                foreach (var action in actions)
                {
                    await action.Execute();
                }
            }

            // Leaving play mode skips the end hooks, so fingers, focus and hints are not disabled
            // or hidden.
            if (!Application.isPlaying)
            {
                return;
            }

            foreach (var action in actions)
            {
                action.OnStepEnd();
            }
        }

        /// <summary>
        /// The event is tracked from OnStepStart, before any action of the step executes.
        /// </summary>
        public ScriptableTutorialStep WithAnalyticsEventWhenStepStarts(string eventName)
        {
            return WithAction(new SendAnalyticsGameEventAction(eventName));
        }

        /// <summary>
        /// The event is tracked from OnStepEnd, so it is not sent when the step is skipped or when
        /// play mode ends early.
        /// </summary>
        public ScriptableTutorialStep WithAnalyticsEventWhenStepEnds(string eventName)
        {
            return WithAction(new SendAnalyticsGameEventAction(eventName, atTheEndOfStep: true));
        }
    }

    /// <summary>
    /// Sends one analytics game event per run of its step, from either the start hook or the end
    /// hook according to atTheEndOfStep, and does nothing during execution.
    /// </summary>
    class SendAnalyticsGameEventAction : ScriptableTutorialAction
    {
        [Inject] public Fenradex.Analytics.IAnalytics Analytics { get; set; }
        private readonly string eventName;
        private readonly bool atTheEndOfStep;

        public SendAnalyticsGameEventAction(string eventName, bool atTheEndOfStep = false)
        {
            this.eventName = eventName;
            this.atTheEndOfStep = atTheEndOfStep;
        }

        public override void OnStepStart()
        {
            if (atTheEndOfStep) return;
            Analytics.TrackGameEvent(eventName);
        }

        public override void OnStepEnd()
        {
            if (!atTheEndOfStep) return;
            Analytics.TrackGameEvent(eventName);
        }
    }
}
