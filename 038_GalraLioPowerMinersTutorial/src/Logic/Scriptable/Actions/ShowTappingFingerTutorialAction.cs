/*
 * Shows a tapping finger at a position read when the action executes, with an optional offset, and
 * disables the fingers at step end.
 */
using System;
using System.Threading.Tasks;
using strange.extensions.injector.api;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using GalraLio.PowerMiners.Tutorial.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class ShowTappingFingerTutorialAction : ScriptableTutorialAction
    {
        [Inject] public LazyInject<TutorialView> Tutorial { get; set; }
        public Func<Vector3> PositionGetter { get; set; }
        public Func<Vector2> OffsetGetter { get; set; }

        protected override async Task ExecuteInternal()
        {
            // A null OffsetGetter gives a zero offset. There is no await, so the step does not
            // wait on the tapping animation.
            Tutorial.Value.PointerTargeter.TapAt(PositionGetter(), OffsetGetter?.Invoke() ?? Vector2.zero);
        }

        public override void OnStepEnd()
        {
            Tutorial.Value.PointerTargeter.DisableFingers();
        }
    }
}
