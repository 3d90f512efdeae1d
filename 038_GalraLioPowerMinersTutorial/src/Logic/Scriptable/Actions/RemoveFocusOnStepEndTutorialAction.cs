/*
 * Hides the circular focus only at step end: it fades out when Animate is set and is hidden at
 * once otherwise. Nothing happens at step start or during execution.
 */
using strange.extensions.injector.api;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using GalraLio.PowerMiners.Tutorial.Views;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class RemoveFocusOnStepEndTutorialAction : ScriptableTutorialAction
    {
        [Inject] public LazyInject<TutorialView> Tutorial { get; set; }

        /// <summary>
        /// Defaults to false, so the quick hide is used unless this is set.
        /// </summary>
        public bool Animate { get; set; }

        public override void OnStepEnd()
        {
            if (Animate)
            {
                Tutorial.Value.CircularFocus.FadeOut();
            }
            else
            {
                Tutorial.Value.CircularFocus.QuickHide();
            }
        }
    }
}
