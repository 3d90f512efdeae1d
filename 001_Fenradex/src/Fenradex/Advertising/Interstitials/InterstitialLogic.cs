/*
 * Decides when an interstitial actually plays. Tasks built from config raise placement requests,
 * and TryShowAd filters them by the disabled flag, the verifier, the placement's config, an hourly
 * cap and a show rate before asking the advertiser. Watched outcomes arrive through the
 * InterstitialAdWatched signal and are stored as show times, which are saved and restored. Once
 * the verifier reports disabled, the history is cleared and no further requests pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.Advertising.Interstitials.Configs;
using Fenradex.Advertising.Interstitials.Data;
using JetBrains.Annotations;
using GalraLio.Shared.Data;
using GalraLio.Shared.Saves.Data.Components;

namespace Fenradex.Advertising.Interstitials
{
	internal sealed class InterstitialLogic : SaveableComponent<InterstitialSaveData>
	{
		[Inject] public IInterstitialVerifier InterstitialVerifier { private get; set; }
		[Inject] public InterstitialConfig Config { private get; set; }
		[Inject] public IAdvertiser Advertiser { private get; set; }
		[Inject] public ITimeProvider TimeProvider { private get; set; }
		[Inject] public InterstitialAdWatched InterstitialAdWatched { private get; set; }

		private List<InterstitialTask> currentTasks = new List<InterstitialTask>();
		private const  int             AdvertisementTimeInHours = 1;

		private Dictionary<string, InterstitialData> placementForItems = new Dictionary<string, InterstitialData>();
		private bool isInterstitialDisable;


		[PostConstruct]
		public void Init()
		{
			InterstitialAdWatched.AddListener(OnInterstitialAdWatched);
			InterstitialVerifier.DisabledStateChanged += OnDisabledStateChanged;
		}

		public override void CleanUp()
		{
			foreach (var task in currentTasks)
			{
				task.UnSubscribe();
			}

			currentTasks.Clear();
		}

		/// <summary>
		/// Nothing is set up if a loaded save already marked interstitials as disabled. Otherwise
		/// the verifier's current state is applied first. Then each task is hooked to TryShowAd and
		/// injected before it subscribes.
		/// </summary>
		public override async Task Start()
		{
			base.Start();

			if (isInterstitialDisable) return;

			OnDisabledStateChanged(InterstitialVerifier.IsDisabled);

			if (Config?.General?.Tasks == null)
			{
				return;
			}

			foreach (var taskData in Config.General.Tasks)
			{
				var task = taskData.GenerateTask();
				task.ShowAd += TryShowAd;

				Binder.injector.Inject(task, false);

				task.Subscribe();
				currentTasks.Add(task);
			}
		}

		private void TryShowAd(string placement)
		{
			if (isInterstitialDisable) return;
			
			if (InterstitialVerifier?.CanShowAds == false) return;

			if (!Config.General.PlacementsForConfigs.TryGetValue(placement, out var config)) return;


			// Show times older than one hour are dropped, and any removal schedules a save. An
			// unknown placement gets a fresh entry with an empty list.
			if (placementForItems.TryGetValue(placement, out var placementData))
			{
				int? removedItemCount = placementData.Items?.RemoveAll(t => !IsValid(t));
				if (removedItemCount > 0)
				{
					ScheduleSave();
				}
			}
			else
			{
				placementForItems[placement] = new InterstitialData();
				placementData                = placementForItems[placement];
				placementData.Items          = new List<InterstitialItemSaveData>();
			}

			// With AdvertisementPerHour 2 and two watched ads within the last hour, the request
			// stops here.
			if (placementData.Items?.Count(IsValid) >= config.AdvertisementPerHour) return;

			// The counter rises on every request that passes the cap. With AdvertisementShowRate
			// 3, only the third, sixth and later multiples show an ad. The counter lives only in
			// memory and restarts at zero after loading.
			if (++placementData.AdvertisementShowCount % config.AdvertisementShowRate == 0)
			{
				Advertiser.ShowAd(placement);
			}
		}

		/// <summary>
		/// Only Watched outcomes for placements already tracked are recorded, each stamped with the
		/// current time.
		/// </summary>
		private void OnInterstitialAdWatched(AdWatchResult result, string placement)
		{
			if (result != AdWatchResult.Watched) return;

			if (!placementForItems.TryGetValue(placement, out var data)) return;

			if (data.Items == null)
			{
				data.Items = new List<InterstitialItemSaveData>();
			}

			data.Items.Add(new InterstitialItemSaveData
			{
				ShowTime = TimeProvider.CurrentTime,
			});
			ScheduleSave();
		}

		/// <summary>
		/// Acts only on true: it sets the flag, discards all show history and saves. No path here
		/// clears the flag again.
		/// </summary>
		private void OnDisabledStateChanged(bool value)
		{
			if (!value)
				return;

			isInterstitialDisable = true;
			placementForItems     = new Dictionary<string, InterstitialData>();
			ScheduleSave();
		}

		protected override InterstitialSaveData PrepareInitialSave()
		{
			return new InterstitialSaveData
			{
				PlacementForItems = new Dictionary<string, List<InterstitialItemSaveData>>(),
			};
		}

		/// <summary>
		/// The lists are copied, so the save does not share the live collections.
		/// </summary>
		public override InterstitialSaveData Serialize()
		{
			return new InterstitialSaveData
			{
				IsInterstitialDisable = isInterstitialDisable,
				PlacementForItems     = placementForItems.ToDictionary(t => t.Key, t => new List<InterstitialItemSaveData>(t.Value.Items)),
			};
		}

		public override bool Deserialize(InterstitialSaveData save, DateTime lastSaveTime)
		{
			isInterstitialDisable = save.IsInterstitialDisable;
			placementForItems = save.PlacementForItems.ToDictionary(t => t.Key, t => new InterstitialData
			{
				Items = t.Value ?? new List<InterstitialItemSaveData>(),
			});
			return true;
		}

		/// <summary>
		/// An item counts for one hour: an ad shown at 10:00 stays valid until just before 11:00.
		/// </summary>
		private bool IsValid(InterstitialItemSaveData item) { return item.ShowTime.AddHours(AdvertisementTimeInHours) > TimeProvider.CurrentTime; }

		private sealed class InterstitialData
		{
			public List<InterstitialItemSaveData> Items { get; set; }
			public int                            AdvertisementShowCount { get; set; }
		}
	}
}
