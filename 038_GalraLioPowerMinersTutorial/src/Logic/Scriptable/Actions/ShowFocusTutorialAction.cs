/*
 * Focuses the tutorial on a RectTransform and, when asked, draws a circular highlight around it
 * with an extra radius. At step end it always disables the focus, and it can also fade out or
 * quickly hide the circle.
 */
using System;
using System.Threading.Tasks;
using strange.extensions.injector.api;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using GalraLio.PowerMiners.Tutorial.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class ShowFocusTutorialAction : ScriptableTutorialAction
    {
        [Inject] public LazyInject<TutorialView> Tutorial { get; set; }

        public Func<RectTransform> RectGetter { get; set; }
        public Func<Vector2> SizeGetter { get; set; }
        public bool ShowCircularFocus { get; set; }
        public float ExtraRadius { get; set; }
        public bool AnimateFocus { get; set; }
        public bool FadeOutFocusOnEnd { get; set; }
        public bool QuickHideOnEnd { get; set; }

        protected override async Task ExecuteInternal()
        {
            // Size comes from SizeGetter when set, else from the rect itself; for example, a
            // 200x80 rect gives a focus size of 200x80. RectGetter is called again for each use
            // below.
            var size = SizeGetter?.Invoke() ?? RectGetter().rect.size;
            Tutorial.Value.FocusTargeter.FocusOn(RectGetter(), size);
            if (ShowCircularFocus)
            {
                Tutorial.Value.CircularFocus.TargetOn(RectGetter(), size, AnimateFocus, ExtraRadius);
            }
        }

        public override void OnStepEnd()
        {
            Tutorial.Value.FocusTargeter.DisableFocus();
            // The two flags are checked independently, so setting both runs FadeOut and then
            // QuickHide.
            if (FadeOutFocusOnEnd)
            {
                Tutorial.Value.CircularFocus.FadeOut();
            }
            if (QuickHideOnEnd)
            {
                Tutorial.Value.CircularFocus.QuickHide();
            }
        }
    }
}
