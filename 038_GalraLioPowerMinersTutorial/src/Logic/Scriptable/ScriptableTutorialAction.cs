/*
 * Base action with two step hooks. Its Execute first runs ExecuteInternal and then, if Retain was
 * called, waits until Release completes the pending source.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable
{
    public class ScriptableTutorialAction
    {
        /// <summary>
        /// Null until Retain is called; each later Retain replaces the previous source.
        /// </summary>
        TaskCompletionSource<bool> tcs;

        public virtual void OnStepStart()
        {
        }

        public virtual void OnStepEnd()
        {
        }

        public async Task Execute()
        {
            await ExecuteInternal();
            // With no retained source, or outside play mode, Execute ends as soon as
            // ExecuteInternal does.
            if (tcs == null || !Application.isPlaying)
            {
                return;
            }

            await tcs.Task;
        }

        protected virtual async Task ExecuteInternal()
        {
        }

        protected void Retain()
        {
            tcs = new TaskCompletionSource<bool>();
        }

        protected void Release()
        {
            // Requires a prior Retain. A second Release on the same source throws.
            tcs.SetResult(true);
        }
    }
}
