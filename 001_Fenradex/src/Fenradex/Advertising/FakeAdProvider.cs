/*
 * Simulates an ad network. The provider reports ads as available four seconds after Start, and
 * each ad request opens an overlay window whose buttons complete that request. The window counts
 * down waitTime seconds; closing it after the countdown yields Watched, and cancelling yields
 * Closed. The task returned to callers stays pending until one of those happens.
 */
using System.Threading.Tasks;
using Fenradex.Localization;
using DG.Tweening;
using JetBrains.Annotations;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Fenradex.Advertising
{
	public class FakeAdProvider : IAdProvider
	{
		private static FakeAdProvider _editorInstance;

		private float initDelay = 4f;

		private bool isReady;

		[Inject] public UiBuilder UiBuilder { get; set; } = null!;
		public bool HasRewardedVideos => isReady;

		public bool HasInterstitialVideos => isReady;

		public event System.Action<bool> RewardedAdAvailabilityChanged;
		public event System.Action<bool> InterstitialAdAvailabilityChanged;

		/// <summary>
		/// DOTween's delayed call sets isReady after initDelay (4 s), so both availability
		/// properties read false until then.
		/// </summary>
		public void Start() { DOVirtual.DelayedCall(initDelay, () => { isReady = true; }); }

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		private void SetupEditorControls() { _editorInstance = this; }

		public Task<AdWatchResult> ShowRewardedAd(string placementString)
		{
			return ShowAd(placementString, true);
		}

		public Task<AdWatchResult> ShowAd(string placementString) { return ShowAd(placementString, false); }

		/// <summary>
		/// The TaskCompletionSource is handed to the window, which alone completes it. Awaiting its
		/// task suspends the caller until the player closes or cancels the window.
		/// </summary>
		public async Task<AdWatchResult> ShowAd(string placement, bool isRewarded)
		{
			var tcs = new TaskCompletionSource<AdWatchResult>();

			var window = UiBuilder.CreateWindow<FakeAdWindow>(UiRootType.Overlay);
			window.Placement  = placement;
			window.IsRewarded = isRewarded;
			window.Tcs        = tcs;
			return await tcs.Task;
		}
	}

	public class FakeAdWindow : Window
	{
		[SerializeField] [EditorAssigned] private Text timer;
		[SerializeField] [EditorAssigned] private Text placement;
		[SerializeField] [EditorAssigned] private Transform enableWhenRewarded;

		[SerializeField]
		[EditorAssigned]
		[Range(5f, 45f)]
		private float waitTime = 30;

		public string Placement { get; set; }
		public bool IsRewarded { get; set; }
		public System.Threading.Tasks.TaskCompletionSource<AdWatchResult> Tcs { get; set; }

		protected override void Start()
		{
			base.Start();
			StartCoroutine(AdRoutine());
		}

		private System.DateTime endTime;

		/// <summary>
		/// With waitTime 30, endTime is 30 s ahead. The label shows the remaining time, refreshed
		/// once a second, until it switches to "Close".
		/// </summary>
		private System.Collections.IEnumerator AdRoutine()
		{
			placement.text = Placement;
			enableWhenRewarded.gameObject.SetActive(IsRewarded);
			endTime        = System.DateTime.UtcNow + System.TimeSpan.FromSeconds(waitTime);
			while (endTime > System.DateTime.UtcNow)
			{
				timer.text = (endTime - System.DateTime.UtcNow).ToReadableFormat(false, false);
				yield return new WaitForSeconds(1);
			}

			timer.text = "Close";
		}

		/// <summary>
		/// Ignored until the countdown ends, so before endTime no result is set and the window
		/// stays open.
		/// </summary>
		public void TryClose()
		{
			if (System.DateTime.UtcNow < endTime) return;
			Tcs.SetResult(AdWatchResult.Watched);
			Close();
		}

		/// <summary>
		/// Allowed at any time. It reports Closed, which InterstitialLogic does not record as a
		/// watched ad.
		/// </summary>
		public void Cancel()
		{
			Tcs.SetResult(AdWatchResult.Closed);
			Close();
		}
	}
}
