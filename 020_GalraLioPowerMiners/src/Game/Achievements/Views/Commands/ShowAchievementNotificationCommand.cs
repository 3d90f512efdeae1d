/*
 * Command run with an achievement event. It finds the achievement whose Id matches the event and
 * queues a top notification for it. If no achievement has that Id, FirstOrDefault leaves the
 * notification's achievement null, and the notification is queued anyway.
 */
using System.Linq;
using Fenradex.Achievements;
using strange.extensions.command.impl;
using GalraLio.PowerMiners.Views.Ui.TopNotifications;

namespace GalraLio.PowerMiners.Game.Achievements.Views.Commands
{
    public class ShowAchievementNotificationCommand : Command
    {
        [Inject] public AchievementEventData AchievementEventData { get; set; }
        [Inject] public ITopNotificationsService NotificationsService { get; set; }
        [Inject] public IAchievements Achievements { get; set; }

        public override async void Execute()
        {
            NotificationsService.QueueNotification(new AchievementTopNotification
            {
                Achievement = Achievements.Items.FirstOrDefault(a => a.Id == AchievementEventData.Id),
            });
        }
    }
}
