/*
 * Settings for one miner-received achievement task: the miner level that must be received and the
 * index of the town where it must be received.
 */
using Fenradex.ProgressTasks.Domain;

namespace GalraLio.PowerMiners.Game.Achievements.Miners
{
    public sealed class AchievementMinerReceivedTaskData : ProgressTaskData<AchievementMinerReceivedTask>
    {
        public int MinerLevel { get; set; }
        public int TownId { get; set; }
    }
}
