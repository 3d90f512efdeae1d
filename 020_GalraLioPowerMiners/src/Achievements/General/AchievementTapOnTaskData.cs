/*
 * Tap achievement settings: the tap type that counts and an optional town index, where null means
 * any town.
 */
using Fenradex.ProgressTasks.Domain;
using GalraLio.PowerMiners.Game.Miners.Views.Game;

namespace GalraLio.PowerMiners.Achievements.General
{
    public sealed class AchievementTapOnTaskData : ProgressTaskData<AchievementTapOnTask>
    {
        public TapType TapType { get; set; }
        public int? TownId { get; set; }
    }
}
