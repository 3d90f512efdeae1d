/*
 * Shows the hint for Key at a world position read when the action executes, shifted by Offset, and
 * hides it when the step ends.
 */
using System;
using System.Threading.Tasks;
using strange.extensions.injector.api;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using GalraLio.PowerMiners.Tutorial.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions
{
    public class ShowHintTutorialAction : ScriptableTutorialAction
    {
        [Inject] public LazyInject<TutorialView> Tutorial { get; set; }

        public string Key { get; set; }
        public Vector2 Offset { get; set; }
        public Func<Vector3> PositionGetter { get; set; }

        protected override async Task ExecuteInternal()
        {
            // There is no await, so the hint stays visible while the step's other actions run and
            // until OnStepEnd.
            Tutorial.Value.HintTargeter.ShowAt(PositionGetter(), Key, Offset);
        }

        public override void OnStepEnd()
        {
            Tutorial.Value.HintTargeter.Hide();
        }
    }
}
