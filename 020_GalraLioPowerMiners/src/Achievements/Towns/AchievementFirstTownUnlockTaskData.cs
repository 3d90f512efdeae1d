/*
 * First-town achievement settings: the index of the town to look up.
 */
using Fenradex.ProgressTasks.Domain;

namespace GalraLio.PowerMiners.Achievements.Towns
{
    public sealed class AchievementFirstTownUnlockTaskData: ProgressTaskData<AchievementFirstTownUnlockTask>
    {
        public int TownId { get; set; }
    }
}
