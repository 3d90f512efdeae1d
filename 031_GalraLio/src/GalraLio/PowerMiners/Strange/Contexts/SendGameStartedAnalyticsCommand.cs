/*
 * Stops the startup stopwatch and sends a GameStarted event whose time_ms is the elapsed
 * milliseconds since AppContext construction.
 */
using Fenradex.Analytics;
using strange.extensions.command.impl;

namespace GalraLio.PowerMiners.Strange.Contexts
{
    internal class SendGameStartedAnalyticsCommand : Command
    {
        [Inject] public IAnalytics Analytics { get; set; }
        
        public override void Execute()
        {
            int value = TimeTrackerBeforeGameStart.StopTimer();
            Analytics.TrackGameEvent("GameStarted", "time_ms", value);
        }
    }
}
