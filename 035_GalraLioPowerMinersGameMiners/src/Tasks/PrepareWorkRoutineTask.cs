/*
 * Immediately appends one full work cycle to the queue: move to the mine, mine, run to the
 * pipeline, drop the coins, return, and another PrepareWorkRoutineTask with animation disabled, so
 * the cycle repeats until the queue is reset.
 */
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    public class PrepareWorkRoutineTask : ImmediateMinerTask
    {
        private readonly MinerTasksQueue queue;
        private readonly Animated animated;

        public PrepareWorkRoutineTask(MinerTasksQueue queue, Animated animated)
        {
            this.animated = animated;
            this.queue = queue;
        }

        protected override void PerformAction()
        {
            queue.AddTasks(new QuickMoveToMineTask(animated), new MineCoinsTask(), new RunToPipelineTask(), new DropCoinsToPipelineTask(),
                new ReturnToMineTask(), new PrepareWorkRoutineTask(queue, Animated.Disabled));
        }
    }
}
