/*
 * Polls Fetcher until it yields a component, then hands that component to Setter, so an object
 * that only appears after the step began can still be captured.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class FetchObjectTutorialAction<T> : ScriptableTutorialAction where T : Component
    {
        private float delay;
        public Func<T> Fetcher { get; set; }
        public Action<T> Setter { get; set; }

        public FetchObjectTutorialAction(float delay = 0.25f)
        {
            this.delay = delay;
        }

        protected override async Task ExecuteInternal()
        {
            var fetched = Fetcher?.Invoke();
            // Each null result leads to an await on delay (0.25 by default) and another call to
            // Fetcher.
            while (fetched == null)
            {
                await delay;
                fetched = Fetcher?.Invoke();
            }

            Setter?.Invoke(fetched);
        }
    }
}
