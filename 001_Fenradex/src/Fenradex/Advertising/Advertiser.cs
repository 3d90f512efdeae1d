/*
 * Wraps an injected ad provider: it mutes game sound while an ad plays, reports each outcome with
 * its placement through two signals, and forwards the provider's availability events. Initialize
 * must run first; it starts the provider, subscribes to its events and starts a once-per-second
 * poll of rewarded-ad availability on the coroutine provider. WatchAd lets coroutines wait for an
 * interstitial to finish.
 */
using System.Collections;
using System.Threading.Tasks;
using GalraLio.Shared.Sounds;
using LanvoVel.Shared.Strange;
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace Fenradex.Advertising
{
	public class RewardedAdWatched : strange.extensions.signal.impl.Signal<AdWatchResult, string>
	{
	}

	public class InterstitialAdWatched : strange.extensions.signal.impl.Signal<AdWatchResult, string>
	{
	}

	public class Advertiser : IAdvertiser, IAdEventTracker
	{
		[Inject] public IAdProvider               AdProvider     { get; set; } = null!;
		[Inject] public ICoroutineProvider        Coroutiner     { get; set; } = null!;
		[Inject] public ISounds                   Sounds         { get; set; } = null!;
		[Inject] public RewardedAdWatched         RewardedAdWatched   { get; set; } = null!;
		[Inject] public InterstitialAdWatched     InterstitialAdWatched   { get; set; } = null!;

		public void Initialize()
		{
			AdProvider.Start();
			AdProvider.RewardedAdAvailabilityChanged += OnRewardedVideoAvailabilityChanged;
			AdProvider.InterstitialAdAvailabilityChanged += OnInterstitialAdAvailabilityChanged;
			Coroutiner.StartCoroutine(CheckRoutine());
		}

		public bool HasRewardedVideos => AdProvider.HasRewardedVideos;

		public bool HasInterstitialVideos => AdProvider.HasInterstitialVideos;

		public event System.Action<bool> RewardedAdAvailabilityChanged;
		public event System.Action<bool> InterstitialAdAvailabilityChanged;

		/// <summary>
		/// Sound stays muted for the whole await, and the interstitial signal fires only after
		/// unmuting. Listeners such as the interstitial logic therefore receive the final result.
		/// </summary>
		public async Task<AdWatchResult> ShowAd(string placement)
		{
			Sounds.Mute();
			var adWatchResult = await AdProvider.ShowAd(placement);
			Sounds.Unmute();
			InterstitialAdWatched.Dispatch(adWatchResult, placement);
			return adWatchResult;
		}

		public async Task<AdWatchResult> ShowRewardedAd(string placement)
		{
			Sounds.Mute();
			var adWatchResult = await AdProvider.ShowRewardedAd(placement);
			Sounds.Unmute();
			// The null check runs only after the ad has played. A missing placement is replaced
			// with "Generic", so the dispatched signal carries a name.
			if (placement == null)
			{
				Debug.LogError("Placement was not set, using generic");
				placement = "Generic";
			}

			RewardedAdWatched.Dispatch(adWatchResult, placement);
			return adWatchResult;
		}

		/// <summary>
		/// Compares rewarded availability with the last seen value once a second while the
		/// application plays. The event is raised only on a change, so false followed by true
		/// raises it once, with true.
		/// </summary>
		private IEnumerator CheckRoutine()
		{
			var hasRewardedVideos = HasRewardedVideos;
			while (Application.isPlaying)
			{
				if (HasRewardedVideos != hasRewardedVideos)
				{
					hasRewardedVideos = HasRewardedVideos;
					RewardedAdAvailabilityChanged?.Invoke(hasRewardedVideos);
				}

				yield return new WaitForSeconds(1);
			}
		}

		/// <summary>
		/// The interstitial starts immediately, and the returned instruction keeps a coroutine
		/// waiting until it completes.
		/// </summary>
		public WaitForAdComplete WatchAd(string placement)
		{
			var wait = new WaitForAdComplete();
			wait.WaitFor(ShowAd(placement));
			return wait;
		}


		protected virtual void OnRewardedVideoAvailabilityChanged(bool isAvailable) { RewardedAdAvailabilityChanged?.Invoke(isAvailable); }

		private void OnInterstitialAdAvailabilityChanged(bool isAvailable) { InterstitialAdAvailabilityChanged?.Invoke(isAvailable); }
	}
}
