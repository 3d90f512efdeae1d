/*
 * Town-unlock achievement settings: the index of the town whose unlock counts.
 */
using Fenradex.ProgressTasks.Domain;

namespace GalraLio.PowerMiners.Achievements.Towns
{
    public class AchievementTownUnlockTaskData: ProgressTaskData<AchievementTownUnlockTask>
    {
        public int TownId { get; set; }
    }
}
