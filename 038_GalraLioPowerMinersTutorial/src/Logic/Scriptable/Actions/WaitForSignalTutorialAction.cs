/*
 * Three variants, for signals with two, one or no arguments, hold their step open until the
 * injected signal fires with arguments that pass Condition. Each one retains a completion source
 * at step start and then subscribes. The callback unsubscribes and releases that source, which
 * lets the base Execute return. A null Condition accepts the first dispatch.
 */
using System;
using System.Threading.Tasks;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class WaitForSignalTutorialAction<T, TArg1, TArg2> : ScriptableTutorialAction where T : Signal<TArg1, TArg2>
    {
        [Inject]
        public T Signal { get; set; }

        /// <summary>
        /// Returning true ends the wait; returning false keeps listening for the next dispatch.
        /// </summary>
        public Func<TArg1, TArg2, bool> Condition { get; set; }

        public override void OnStepStart()
        {
            base.OnStepStart();
            // Retains in OnStepStart, before subscribing, so a signal raised before Execute
            // still finds its completion source.
            Retain();
            Signal.AddListener(Callback);
        }

        void Callback(TArg1 arg1, TArg2 arg2)
        {
            // The listener is removed before Release, so a later dispatch cannot complete the same
            // source a second time. That matters because SetResult throws on an already completed
            // source.
            if (Condition == null || Condition(arg1, arg2))
            {
                Signal.RemoveListener(Callback);
                Release();
            }
        }

        /// <summary>
        /// The body is empty on purpose: all waiting happens through the retained source in the
        /// base Execute.
        /// </summary>
        protected override async Task ExecuteInternal()
        {
        }
    }

    public class WaitForSignalTutorialAction<T, TArg1> : ScriptableTutorialAction where T : Signal<TArg1>
    {
        [Inject]
        public T Signal { get; set; }

        public Func<TArg1, bool> Condition { get; set; }

        public override void OnStepStart()
        {
            base.OnStepStart();
            // Uses the same retain-then-subscribe order as the two-argument variant.
            Retain();
            Signal.AddListener(Callback);
        }

        void Callback(TArg1 arg1)
        {
            if (Condition == null || Condition(arg1))
            {
                Signal.RemoveListener(Callback);
                Release();
            }
        }

        protected override async Task ExecuteInternal()
        {
        }
    }

    public class WaitForSignalTutorialAction<T> : ScriptableTutorialAction where T : Signal
    {
        [Inject]
        public T Signal { get; set; }

        public Func<bool> Condition { get; set; }

        public override void OnStepStart()
        {
            base.OnStepStart();
            // Uses the same order again: the source exists before the listener can be called.
            Retain();
            Signal.AddListener(Callback);
        }

        void Callback()
        {
            if (Condition == null || Condition())
            {
                Signal.RemoveListener(Callback);
                Release();
            }
        }

        protected override async Task ExecuteInternal()
        {
        }
    }
}
