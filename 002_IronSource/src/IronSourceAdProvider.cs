/*
 * Drives the IronSource SDK for rewarded and interstitial ads and returns each show request as a
 * task from an AdWatchWrapper. Start must run first: it initialises the SDK, subscribes the
 * handlers to the static IronSourceEvents and requests the first interstitial. Only one ad is
 * tracked at a time in currentAd. The SDK callbacks feed reward, failure and close signals into
 * it, and Reset settles and drops it after a close. After state changes, the availability flags
 * are re-read from the SDK and pushed to subscribers through the two availability events.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using Fenradex.Advertising;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Advertising.IronSource;
using LanvoVel.Shared.Strange;
using UnityEngine;
using UnityEngine.Analytics;


    public class IronSourceAdProvider : IAdProvider, IAdEventTracker
    {
        /// <summary>
        /// Seconds of unscaled real time to wait before requesting another interstitial after a
        /// load failure.
        /// </summary>
        private const float DelayAfterInterstitialAdLoadFail = 3f;

        /// <summary>
        /// Null between shows. Each show request replaces it, so an unfinished previous wrapper is
        /// failed first.
        /// </summary>
        private AdWatchWrapper currentAd;

        private bool rewardedVideoAvailability;

        private bool InterstitialVideosAvailability;
        
        /// <summary>
        /// Property-injected, and it must be set before any interstitial load failure arrives,
        /// because the retry coroutine runs through it.
        /// </summary>
        [Inject]
        public ICoroutineProvider CoroutineProvider { private get; set; }

        public void Start()
        {
            IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY");

            IronSource.Agent.shouldTrackNetworkState(true);

            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

            IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

            // This is only the first load; later loads are requested after each show outcome or by
            // the delayed retry.
            IronSource.Agent.loadInterstitial();
        }

        public Task<AdWatchResult> ShowRewardedAd(string placementString)
        {
            // A wrapper still tracked here means no close callback came. Failing it resolves its
            // caller's task as NotAvailable, if still pending, before the reference is
            // overwritten.
            if (currentAd != null)
            {
                Debug.LogError("ShowRewardedAd called, but currently shown ad is supposedly not over yet. Closing previous.");
                
                currentAd.OnWatchFailed();
            }

            IronSource.Agent.showRewardedVideo(placementString);

            currentAd = new AdWatchWrapper();
            
            // Reports the SDK's current availability to subscribers right after the show call.
            ChangeRewardedAvailability();

            return currentAd.Task;
        }

        public Task<AdWatchResult> ShowAd(string placementString)
        {
            if (currentAd != null)
            {
                Debug.LogError("ShowRewardedAd called, but currently shown ad is supposedly not over yet. Closing previous.");
                
                currentAd.OnWatchFailed();
            }

            IronSource.Agent.showInterstitial(placementString);

            currentAd = new AdWatchWrapper();
            
            ChangeInterstitialAvailability();

            return currentAd.Task;
        }
        
        public bool HasRewardedVideos => rewardedVideoAvailability;
        public bool HasInterstitialVideos => InterstitialVideosAvailability;

        public event Action<bool> RewardedAdAvailabilityChanged;
        public event Action<bool> InterstitialAdAvailabilityChanged;

        private void RewardedVideoAdOpenedEvent()
        {
        }

        private void RewardedVideoAdClosedEvent()
        {
            currentAd.OnVideoClosed();
            
            Reset();
        }

        private void RewardedVideoAvailabilityChangedEvent(bool available)
        {
            // Overwritten at once by ChangeRewardedAvailability, which asks the SDK directly, so
            // subscribers get the SDK's answer.
            rewardedVideoAvailability = available;
            
            ChangeRewardedAvailability();
        }

        private void ChangeRewardedAvailability()
        {
            rewardedVideoAvailability = IronSource.Agent.isRewardedVideoAvailable();
            
            RewardedAdAvailabilityChanged?.Invoke(HasRewardedVideos);
        }

        private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
        {
            // Only records the reward; the task completes as Watched when the close callback
            // follows.
            currentAd?.OnWatchFinishedSuccessfully();
        }

        private void RewardedVideoAdShowFailedEvent(IronSourceError error)
        {
            currentAd?.OnWatchFailed();
        }

        private void InterstitialAdLoadFailedEvent(IronSourceError error)
        {
            ChangeInterstitialAvailability();

            // Each failure schedules another retry, so while loading keeps failing a new load is
            // requested roughly every 3 seconds.
            CoroutineProvider.StartCoroutine(DelayLoadInterstitial());
        }

        private void InterstitialAdShowSucceededEvent()
        {
            // For interstitials a successful show counts as watched, so the later close resolves
            // the task as Watched.
            currentAd?.OnWatchFinishedSuccessfully();
            
            // The next interstitial is requested as soon as this one is shown.
            IronSource.Agent.loadInterstitial();
        }

        private void InterstitialAdShowFailedEvent(IronSourceError error)
        {
            currentAd?.OnWatchFailed();
            
            IronSource.Agent.loadInterstitial();
        }

        private void InterstitialAdClickedEvent()
        {
        }

        private void InterstitialAdClosedEvent()
        {
            currentAd?.OnVideoClosed();

            ChangeInterstitialAvailability();
            
            Reset();
        }

        private void InterstitialAdReadyEvent()
        {
            ChangeInterstitialAvailability();
        }

        private void InterstitialAdOpenedEvent()
        {
        }

        private void ChangeInterstitialAvailability()
        {
            InterstitialVideosAvailability = IronSource.Agent.isInterstitialReady();

            InterstitialAdAvailabilityChanged?.Invoke(HasInterstitialVideos);
        }

        /// <summary>
        /// currentAd may be null; clean-up fails the task if no close result
        /// was set.
        /// </summary>
        private void Reset()
        {
            // The existing doc comment aside, CleanUp resolves a still-pending task as Closed.
            currentAd?.CleanUp();
            
            // Clearing it keeps the next show request off the "not over yet" path.
            currentAd = null;

            // Both flags are refreshed because Reset runs after either kind of ad closes.
            ChangeRewardedAvailability();
            ChangeInterstitialAvailability();
        }

        private IEnumerator DelayLoadInterstitial()
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so the retry still fires while the
            // game is paused.
            yield return new WaitForSecondsRealtime(DelayAfterInterstitialAdLoadFail);
            
            IronSource.Agent.loadInterstitial();
        }
    }
