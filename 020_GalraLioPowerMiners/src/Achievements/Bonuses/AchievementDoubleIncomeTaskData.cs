/*
 * Task data for the double-income achievement, with no fields of its own.
 */
using Fenradex.ProgressTasks.Domain;

namespace GalraLio.PowerMiners.Achievements.Bonuses
{
    public sealed class AchievementDoubleIncomeTaskData: ProgressTaskData<AchievementDoubleIncomeTask>
    {
    }
}
