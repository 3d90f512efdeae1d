/*
 * Blocks all input through the tutorial's focus targeter when its step starts, and disables that
 * focus when the step ends.
 */
using strange.extensions.injector.api;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using GalraLio.PowerMiners.Tutorial.Views;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class BlockInputTutorialAction : ScriptableTutorialAction
    {
        [Inject] public LazyInject<TutorialView> Tutorial { get; set; }

        /// <summary>
        /// ExecuteInternal is not overridden, so this action adds no waiting of its own to the
        /// step.
        /// </summary>
        public override void OnStepStart()
        {
            Tutorial.Value.FocusTargeter.BlockAll();
        }

        public override void OnStepEnd()
        {
            Tutorial.Value.FocusTargeter.DisableFocus();
        }
    }
}
