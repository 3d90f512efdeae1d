/*
 * Points the tutorial finger at a position read when the action executes, with an optional screen
 * offset and angle, and disables the fingers when the step ends.
 */
using System;
using System.Threading.Tasks;
using strange.extensions.injector.api;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using GalraLio.PowerMiners.Tutorial.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class PointWithFingerTutorialAction : ScriptableTutorialAction
    {
        [Inject] public LazyInject<TutorialView> Tutorial { get; set; }
        public Func<Vector3> PositionGetter { get; set; }
        public Func<Vector2> OffsetGetter { get; set; }
        public float? Angle { get; set; }

        protected override async Task ExecuteInternal()
        {
            // A null OffsetGetter gives a zero offset, and a null Angle is passed through
            // unchanged. There is no await, so the step does not wait on the pointer.
            Tutorial.Value.PointerTargeter.PointAt(PositionGetter(), OffsetGetter?.Invoke() ?? Vector2.zero, Angle);
        }

        public override void OnStepEnd()
        {
            Tutorial.Value.PointerTargeter.DisableFingers();
        }
    }
}
