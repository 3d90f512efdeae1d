/*
 * Plays the run animation and tweens the miner view back to the origin of its parent over the
 * miner run time passed through Randomize(0.2f), with InOutSine easing; the task completes when
 * the tween finishes.
 */
using DG.Tweening;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Production;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    public class ReturnToMineTask : MinerTask
    {
        [Inject] public LazyInject<ConveyorView> Pipeline { get; set; }
        [Inject] public IGameParameterProvider GameParameterProvider { private get; set; }
        private Tween tween;

        protected override bool OnStart()
        {
            View.Portrait.Run();
            float time = (float) GameParameterProvider.GetCurrent<MinersRunTime>().For(Miner).Calculate();
            tween = View.transform
                .DOLocalMove(Vector3.zero, time.Randomize(0.2f))
                .SetEase(Ease.InOutSine)
                .OnComplete(() => Complete());
            return base.OnStart();
        }

        public override void Abort()
        {
            // Killing the tween does not fire OnComplete, so an aborted task never reports
            // Complete.
            tween.Kill();
        }
    }
}
