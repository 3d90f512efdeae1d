/*
 * Command that reports the notifications service's enabled flag to analytics as a
 * NotificationsStatus game event.
 */
using Fenradex.Analytics;
using strange.extensions.command.impl;

namespace Fenradex.Notifications
{
    public class SendNotificationsAnalyticsCommand : Command
    {
        [Inject] public IAnalytics Analytics { get; set; }
        [Inject] public INotificationsService NotificationsService { get; set; }

        public override void Execute()
        {
            // The flag is sent as the lowercase string "true" or "false".
            Analytics.TrackGameEvent("NotificationsStatus", "notificationsEnabled",
                NotificationsService.NotificationsEnabled ? "true" : "false");
        }
    }
}
