/*
 * Debug view that dispatches the achievement-completed signal for the first achievement in the
 * injected list, so completion listeners can be exercised without earning it. The list must hold
 * at least one item.
 */
using Fenradex.Achievements;
using strange.extensions.mediation.impl;

namespace GalraLio.PowerMiners.Game.Achievements.Debug
{
    public class ForceAchievementNotification : View
    {
        [Inject]
        public AchievementCompleted AchievementCompleted { get; set; }
        
        [Inject]
        public IAchievements Achievements { get; set; }
        
        public void CompleteAchievement()
        {
            AchievementCompleted.Dispatch(new AchievementEventData() {Id = Achievements.Items[0].Id});
        }
    }
}
