/*
 * Strange command that, when run with an injected watch result and placement, sends an "AdWatched"
 * game event to the injected analytics service.
 */
using Fenradex.Advertising;
using Fenradex.Analytics;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace GalraLio.Core.Advertising
{
    public class SendAdWatchedAnalyticsCommand : Command
    {
        [Inject]
        public AdWatchResult Result { get; set; }

        [Inject]
        public string Placement { get; set; }

        [Inject]
        public IAnalytics Analytics { get; set; }

        
        #region implemented abstract members of Command

        public override void Execute()
        {
            // Any result other than Watched ends the command here, so no event is sent.
            if(Result != AdWatchResult.Watched)
                return;

            // The injected placement string is sent as the "placement" parameter.
            Analytics.TrackGameEvent("AdWatched", "placement", Placement);
        }

        #endregion
    }
}
