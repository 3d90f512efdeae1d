/*
 * Declares the advertising contracts: the possible ad outcomes, a tracker that reports ad
 * availability and shows ads, and Unity yield instructions that hold a coroutine until an ad task
 * finishes.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace Fenradex.Advertising
{
	public enum AdWatchResult
	{
		Watched,
		Closed,
		NotAvailable,
		NotTimeForAd,
	}

	public interface IAdvertiser : IAdEventTracker
	{
		void Initialize();
	}

	public interface IAdProvider : IAdEventTracker
	{
		void Start();
	}

	public interface IAdEventTracker
	{
		bool HasRewardedVideos { get; }
		bool HasInterstitialVideos { get; }

		event System.Action<bool> RewardedAdAvailabilityChanged;
		event System.Action<bool> InterstitialAdAvailabilityChanged;
		Task<AdWatchResult> ShowAd(string placement);

		Task<AdWatchResult> ShowRewardedAd(string placement);
	}

	public class WaitForAdComplete : CustomYieldInstruction
	{
		private bool adComplete;
		public override bool keepWaiting => !adComplete;

		/// <summary>
		/// The flag is set only after the task completes, so a coroutine that yields this instance
		/// resumes once the ad has ended.
		/// </summary>
		public async void WaitFor(Task<AdWatchResult> task)
		{
			await task;
			adComplete = true;
		}
	}

	public class DoNotWait : WaitForAdComplete
	{
		/// <summary>
		/// Never waits, so a coroutine that yields this continues at once.
		/// </summary>
		public override bool keepWaiting => false;
	}
}
