/*
 * Immediately has the mining zone place the miner, passing the Animated flag given at
 * construction; PrepareWorkRoutineTask passes its own flag on the first cycle and
 * Animated.Disabled on every repeat.
 */
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Shared.Utils;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    public class QuickMoveToMineTask : ImmediateMinerTask
    {
        [Inject] public LazyInject<MiningZoneView> MiningZone { get; set; }
        private readonly Animated animated;


        public QuickMoveToMineTask(Animated animated)
        {
            this.animated = animated;
        }

        protected override void PerformAction()
        {
            MiningZone.Value.PlaceMiner(Miner, animated);
        }
    }
}
