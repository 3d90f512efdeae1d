/*
 * Holds the retention notification entries read from remote configuration under the
 * retention_notifications key.
 */
using GalraLio.Data.RemoteConfiguration;

namespace GalraLio.PowerMiners.Notifications.Configs
{
  public class NotificationsConfigs
  {
    [ConfigJsonProperty(Key = "retention_notifications")] public RetentionNotificationConfig[] RetentionNotifications { get; set; }
  }
}
