/*
 * Turns the injected achievement-completed and achievement-claimed signals into "Achievement"
 * analytics game events. Each handler builds a fresh dictionary from the base events, plus an
 * achievement id joined with its level and an action type. Claims also carry the gems received.
 * Listeners are attached in Subscribe and detached in Unsubscribe.
 */
using System.Collections.Generic;
using Fenradex.Achievements;
using strange.extensions.injector.api;

namespace GalraLio.PowerMiners.Analytics.Achievements
{
    internal sealed class AchievementEventsRouter : BaseAnalyticEventsRouter
    {
        [Inject]
        public AchievementCompleted AchievementCompleted { private get; set; }

        [Inject]
        public AchievementClaimed AchievementClaimed { private get; set; }

        protected override void Subscribe()
        {
            AchievementCompleted.AddListener(OnAchievementCompleted);
            AchievementClaimed.AddListener(OnAchievementClaimed);
        }

        protected override void Unsubscribe()
        {
            // The null-conditional removal lets this run even when a signal property was never
            // injected.
            AchievementCompleted?.RemoveListener(OnAchievementCompleted);
            AchievementClaimed?.RemoveListener(OnAchievementClaimed);
        }
        
        private void OnAchievementClaimed(AchievementClaimedEventData eventData)
        {
            var events = GetBaseAchievementEvents(eventData, ActionType.Claimed);
            // The claimed payload is accepted as AchievementEventData, so only the gem count is
            // added on top of the shared keys.
            events.Add("GemsReceived", eventData.GemsReceived);
            
            SendAnalytics(events);
        }

        private void OnAchievementCompleted(AchievementEventData eventData)
        {
            var events = GetBaseAchievementEvents(eventData, ActionType.Completed);
            SendAnalytics(events);
        }

        private void SendAnalytics(Dictionary<string, object> events)
        {
            Analytics.TrackGameEvent("Achievement", events);
        }

        private Dictionary<string, object> GetBaseAchievementEvents(AchievementEventData eventData,
            ActionType actionType)
        {
            // Copying into a new dictionary keeps the added keys out of whatever GetBaseEvents
            // returned. For example, Id "mine" at level 2 gives achievementId "mine.2", and
            // actionType is stored as the enum value itself rather than a string.
            var events = new Dictionary<string, object>(GetBaseEvents())
            {
                ["achievementId"] = $"{eventData.Id}.{eventData.CurrentLevel}",
                ["actionType"] = actionType,
            };

            return events;
        }

        private enum ActionType
        {
            Completed,
            Claimed,
        }
    }
}
