/*
 * Turns rewarded and interstitial ad signals into analytics events. Each event carries the base
 * event fields plus the placement. Both handlers drop any result other than Watched, so ads that
 * are not watched send no event.
 */
using Fenradex.Advertising;
using Fenradex.Analytics;
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Analytics.Advertising
{
    internal sealed class AdvertisingEventsRouter : BaseAnalyticEventsRouter
    {
        [Inject]
        public RewardedAdWatched RewardedAdWatched { private get; set; }
        
        [Inject]
        public InterstitialAdWatched InterstitialAdWatched { private get; set; }

        protected override void Subscribe()
        {
            RewardedAdWatched.AddListener(OnRewardedAdWatched);
            InterstitialAdWatched.AddListener(OnInterstitialAdWatched);
        }

        protected override void Unsubscribe()
        {
            // The null-conditional calls let teardown run even when a signal was never injected.
            RewardedAdWatched?.RemoveListener(OnRewardedAdWatched);
            InterstitialAdWatched?.RemoveListener(OnInterstitialAdWatched);
        }

        private void OnRewardedAdWatched(AdWatchResult result, string placement)
        {
            // Any result other than Watched ends here, so only completed views are counted.
            if (result != AdWatchResult.Watched)
            {
                return;
            }

            // The base fields are copied into a fresh dictionary, so adding placement here leaves
            // the dictionary from GetBaseEvents untouched.
            Analytics.TrackGameEvent("AdWatched", new System.Collections.Generic.Dictionary<string, object>(GetBaseEvents())
            {
                ["placement"] = placement
            });
        }

        private void OnInterstitialAdWatched(AdWatchResult result, string placement)
        {
            if (result != AdWatchResult.Watched)
            {
                return;
            }
            
            Analytics.TrackGameEvent("InterstitialWatched", new System.Collections.Generic.Dictionary<string, object>(GetBaseEvents())
            {
                ["placement"] = placement
            });
        }
    }
}
