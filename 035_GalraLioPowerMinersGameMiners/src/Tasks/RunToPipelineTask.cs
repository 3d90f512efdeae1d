/*
 * Plays the carry animation and tweens the miner view to the conveyor's goal position over the
 * miner run time passed through Randomize(0.2f), completing when the tween ends; Abort kills the
 * tween without completing the task.
 */
using DG.Tweening;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Production;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    public class RunToPipelineTask : MinerTask
    {
        [Inject] public LazyInject<ConveyorView> Pipeline { get; set; }
        [Inject] public IGameParameterProvider GameParameterProvider { private get; set; }

        private Tween tween;
        

        protected override bool OnStart()
        {
            View.Portrait.Carry();
            Vector3 goal = Pipeline.Value.GetMinerGoalPosition();
            // The goal comes in world space, while DOLocalMove expects coordinates in the parent's
            // local space, hence the conversion.
            Vector3 localGoal = View.transform.parent.InverseTransformPoint(goal);
            float time = (float) GameParameterProvider.GetCurrent<MinersRunTime>().For(Miner).Calculate();
            tween = View.transform
                .DOLocalMove(localGoal, time.Randomize(0.2f))
                .SetEase(Ease.InOutSine)
                .OnComplete(() => Complete());
            return base.OnStart();
        }

        public override void Abort()
        {
            tween.Kill();
        }
    }
}
