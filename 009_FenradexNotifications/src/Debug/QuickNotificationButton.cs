/*
 * Debug view whose Schedule call has the injected notifications service deliver a numbered test
 * notification fifteen seconds later.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Fenradex.Notifications.Debug
{
    public class QuickNotificationButton : View
    {
        [Inject] public INotificationsService NotificationsService { get; set; }

        private int counter;

        [UsedImplicitly]
        public void Schedule()
        {
            // Id pre-increments counter, so the first is notification#1 and Body reuses that same
            // number.
            NotificationsService.ScheduleNotificationIn(new Notification
            {
                Id = $"notification#{++counter}",
                Body = $"This is quick notification #{counter}",
                Title = "New notification!",
                Category = "retentions",
                Subtitle = "Subtitle"
            }, System.TimeSpan.FromSeconds(15));
        }
    }
}
