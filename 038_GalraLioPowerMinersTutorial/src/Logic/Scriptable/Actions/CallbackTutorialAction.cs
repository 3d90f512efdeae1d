/*
 * Runs caller-supplied delegates at two points of a step: OnStart from OnStepStart, and OnExecute
 * while the step executes; either may be left null.
 */
using System;
using System.Threading.Tasks;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class CallbackTutorialAction : ScriptableTutorialAction
    {
        public Action OnExecute { get; set; }
        public Action OnStart { get; set; }

        public override void OnStepStart()
        {
            OnStart?.Invoke();
        }

        /// <summary>
        /// There is no await here, so the step moves on as soon as OnExecute returns.
        /// </summary>
        protected override async Task ExecuteInternal()
        {
            OnExecute?.Invoke();
        }
    }
}
