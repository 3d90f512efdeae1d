namespace Fenradex.Notifications
{
    /// <summary>
    /// A local notification to schedule; the Id lets a scheduled one be cancelled or replaced.
    /// </summary>
    public class Notification
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string Body { get; set; }

        public string Category { get; set; }

        public override string ToString()
        {
            return $"[{Id}] {Title}: {Body} ({Category})";
        }
    }
}
