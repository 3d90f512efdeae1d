/*
 * Editor implementation of INotificationsService that always reports notifications as enabled and
 * ignores both scheduling and cancellation.
 */
using System;

namespace Fenradex.Notifications.Unity.Platforms
{
    public class EditorNotificationsService : INotificationsService
    {
        public bool NotificationsEnabled => true;

        public void ScheduleNotificationIn(Notification notification, TimeSpan span)
        {
        }

        public void CancelNotification(string id)
        {
        }
    }
}
