/*
 * Describes one retention notification: its id, title and body localization keys, its category,
 * and a delay split into days, hours, minutes and seconds.
 */
using System;

namespace GalraLio.PowerMiners.Notifications.Configs
{
  public class RetentionNotificationConfig
  {
    public string Id { get; set; }
    public int Days { get; set; }
    public int Hours { get; set; }
    public int Minutes { get; set; }
    public int Seconds { get; set; }
    public string TitleLocKey { get; set; }
    public string DescriptionLocKey { get; set; }
    public string Category { get; set; }

    /// <summary>
    /// Sums the four parts into one delay, so Days = 1 and Hours = 2 give 26 hours.
    /// </summary>
    public TimeSpan GetTimeSpan() => TimeSpan.FromDays(Days) + TimeSpan.FromHours(Hours) + TimeSpan.FromMinutes(Minutes) + TimeSpan.FromSeconds(Seconds);
  }
}
