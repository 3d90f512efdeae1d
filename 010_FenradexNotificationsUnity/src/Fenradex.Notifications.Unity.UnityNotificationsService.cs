/*
 * Sends each notification call on to a platform service that Init creates, which here is always
 * the editor implementation, and logs a warning before each scheduling call. Init, marked
 * PostConstruct, must run before any member is used, because platformService stays null until
 * then.
 */
using System;
using UnityEngine;

namespace Fenradex.Notifications.Unity
{
    public class UnityNotificationsService : INotificationsService
    {
        private INotificationsService platformService;

        [PostConstruct]
        public void Init()
        {
            platformService = new Platforms.EditorNotificationsService();
        }

        public bool NotificationsEnabled => platformService.NotificationsEnabled;

        public void ScheduleNotificationIn(Notification notification, TimeSpan span)
        {
        	// The warning is written before the call is passed on, so it appears even when the
        	// platform service does nothing with the notification.
        	UnityEngine.Debug.LogWarning($"scheduling notification for {span}: {notification}; platform: {platformService}");
            platformService.ScheduleNotificationIn(notification, span);
        }

        public void CancelNotification(string id)
        {
            platformService.CancelNotification(id);
        }
    }
}
