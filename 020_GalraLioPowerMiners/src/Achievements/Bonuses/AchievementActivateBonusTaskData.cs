/*
 * Saved settings for the bonus-activation achievement: the bonus kind whose activations count.
 */
using Fenradex.ProgressTasks.Domain;
using GalraLio.PowerMiners.Game.Miners.Bonuses;

namespace GalraLio.PowerMiners.Achievements.Bonuses
{
    public sealed class AchievementActivateBonusTaskData : ProgressTaskData<AchievementActivateBonusTask>
    {
        public BonusType BonusType { get; set; }
    }
}
