/*
 * Schedules the configured retention notifications on the device, first through the installer's
 * Prepare call and again each time the app resumes from pause. For every config entry, a localized
 * notification is built, any pending one with the same id is cancelled, and a new one is scheduled
 * after the entry's delay. Each delay therefore restarts from the latest call.
 */
using Fenradex.Notifications;
using GalraLio.PowerMiners.Notifications.Configs;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Notifications.Logic
{
    public class RetentionNotificationsPlanner
    {
        [Inject] public INotificationsService NotificationsService { get; set; }
        [Inject] public ApplicationPaused ApplicationPaused { get; set; }
        [Inject] public NotificationsConfigs Configs { get; set; }

        /// <summary>
        /// Runs after injection, so ApplicationPaused is already set when the listener is added.
        /// </summary>
        [PostConstruct]
        public void Init() => ApplicationPaused.AddListener(OnPause);

        private void OnPause(bool paused)
        {
            // Only resuming reschedules; going into the background leaves pending notifications as
            // they are.
            if(!paused)
                RescheduleNotifications();
        }

        public void RescheduleNotifications()
        {
            foreach (var e in Configs.RetentionNotifications)
            {
                var notification = new Notification
                {
                    Id = e.Id,
                    Title = L10n.Localize(e.TitleLocKey),
                    Body = L10n.Localize(e.DescriptionLocKey),
                    Category = e.Category,
                };
                
                // Cancelling by id first removes the earlier schedule for this entry before it is
                // queued again.
                NotificationsService.CancelNotification(notification.Id);
                NotificationsService.ScheduleNotificationIn(notification, e.GetTimeSpan());
            }
        }
    }
}
