/*
 * Building achievement settings: text that the bought building's config name must contain.
 */
using Fenradex.ProgressTasks.Domain;

namespace GalraLio.PowerMiners.Achievements.Towns
{
    public sealed class AchievementBuildingUpgradeTaskData: ProgressTaskData<AchievementBuildingUpgradeTask>
    {
        public string BuildingName { get; set; }
    }
}
