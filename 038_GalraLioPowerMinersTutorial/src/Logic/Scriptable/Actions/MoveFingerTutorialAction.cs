/*
 * Moves the tutorial finger from one position to another over Duration. Both positions are read
 * from getters when the action executes, so they follow objects that moved after the step was
 * built, and the fingers are disabled at step end.
 */
using System;
using System.Threading.Tasks;
using strange.extensions.injector.api;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using GalraLio.PowerMiners.Tutorial.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class MoveFingerTutorialAction : ScriptableTutorialAction
    {
        [Inject] public LazyInject<TutorialView> Tutorial { get; set; }
        
        public Func<Vector3> FromGetter { get; set; }
        public Func<Vector3> ToGetter { get; set; }
        public float Duration { get; set; } = 1f;

        protected override async Task ExecuteInternal()
        {
            // There is no await here, so the step does not wait for the finger motion to finish.
            Tutorial.Value.PointerTargeter.MoveFingerBetween(FromGetter(), ToGetter(), Duration);
        }

        public override void OnStepEnd()
        {
            Tutorial.Value.PointerTargeter.DisableFingers();
        }
    }
}
