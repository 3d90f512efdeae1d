/*
 * Sends a parameterless BeforeSplashScreen event; StartApp runs it right after analytics
 * initialization.
 */
using Fenradex.Analytics;
using strange.extensions.command.impl;

namespace GalraLio.PowerMiners.Strange.Contexts
{
    internal class SendSplashShownAnalyticsCommand : Command
    {
        [Inject] public IAnalytics Analytics { get; set; }
        

        public override void Execute()
        {
            Analytics.TrackGameEvent("BeforeSplashScreen");
        }
    }
}
