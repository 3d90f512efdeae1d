/*
 * Contract to query notification enablement, schedule one after a delay, and cancel by id.
 */
using System;

namespace Fenradex.Notifications
{
    public interface INotificationsService
    {
        bool NotificationsEnabled { get; }
        void ScheduleNotificationIn(Notification notification, TimeSpan span);
        void CancelNotification(string id);
    }
}
