/*
 * Top-bar notification payload carrying the achievement to show. The achievement is null when no
 * achievement matched the event.
 */
using Fenradex.Achievements;
using GalraLio.PowerMiners.Views.Ui.TopNotifications;

namespace GalraLio.PowerMiners.Game.Achievements.Views
{
    public class AchievementTopNotification : TopNotification
    {
        public AchievementItem Achievement { get; set; }
    }
}
