/*
 * Shows the miners on sale for the current mine in a pooled scroll list. Start calls Prepare,
 * which filters shop items to the current mine, wraps each in a view model whose click runs Buy,
 * and rebuilds the list from a clone of the preset. Account, price and rewarded-ad events all lead
 * to RefreshItems, which refreshes the visible cells. OnDestroy removes those listeners again.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Fenradex.Advertising;
using JetBrains.Annotations;
using strange.extensions.signal.impl;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.Shared.Views.UI;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
	[Binding]
	[WindowMeta("MinersShopWindow")]
	public class MinersShopWindow : LanvoVel.Shared.Ui.Window, INotifyPropertyChanged
	{
		[Inject] public IShop Shop { get; set; }
		[Inject] public MineSwitched MineSwitched { get; set; }
		[Inject] public IAdvertiser Advertiser { get; set; }
		[Inject] public IMinesManager MinesManager { get; set; }
		[Inject] public AccountValueChanged AccountValueChanged { get; set; }
		[Inject] public PricesModified PricesModified { get; set; }


		[EditorAssigned]
		[SerializeField]
		private PooledScrollRect poolPreset;
		private PooledScrollRect pool;

		protected override void Start()
		{
			base.Start();
			Prepare();
		}

		protected virtual void Prepare()
		{
			// The filter compares each item's mine with the current mine, fetched again for every
			// item. It runs when ToList below enumerates the query.
			var items = Shop.GetAll<MinerShopItem>().Where(item => item.Mine == MinesManager.GetCurrentMine());
			
			// The pool is still null only on the first Prepare. Listeners are therefore added
			// once, even if Prepare runs again.
			if (!pool)
			{
				AccountValueChanged.AddListener(OnAccountValueChanged);
				PricesModified.AddListener(RefreshItems);
				Advertiser.RewardedAdAvailabilityChanged += OnAdsChanged;
			}

			UpdatePool(items.Select(t =>
				new TypedDraggableOptions<MinerShopItemViewModel>
				{
					Thing = new MinerShopItemViewModel(t, Buy, () => Advertiser.HasRewardedVideos)
				}).ToList<TypedDraggableOptions>());
		}

		private void OnAdsChanged(bool value)
		{
			RefreshItems();
		}

		private void OnAccountValueChanged(AccountChangedArgs args)
		{
			RefreshItems();
		}

		protected void RefreshItems()
		{
			// Events arriving before Prepare has built a pool are ignored.
			if (pool != null)
			{
				pool.RefreshVisible();
			}
		}

		private void UpdatePool(System.Collections.Generic.List<TypedDraggableOptions> options)
		{
			if (pool)
			{
				Destroy(pool.gameObject);
			}

			// The preset stays as a template. A fresh clone is created under the same parent and
			// activated, after any previous clone has been destroyed.
			pool = Instantiate(poolPreset, poolPreset.transform.parent);
			pool.gameObject.SetActive(true);

			pool.SetOptions(options);
		}

		private async void Buy(MinerShopItem miner)
		{
			// An ad is used only when the price allows one and a rewarded video is ready at click
			// time. Visible cells are refreshed after the purchase attempt completes.
			await Shop.TryBuy(miner, miner.CurrentPrice.AvailableForAd && Advertiser.HasRewardedVideos); 
			RefreshItems();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// The null checks let OnDestroy run even when the injected properties were never set.
			AccountValueChanged?.RemoveListener(OnAccountValueChanged);
			PricesModified?.RemoveListener(RefreshItems);
			if (Advertiser != null)
				Advertiser.RewardedAdAvailabilityChanged -= OnAdsChanged;
		}

		#region Availability data binding

		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(
			[CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}

	/// <summary>
	/// Holds no state and only exposes the fixed placement name "Offline".
	/// </summary>
	public struct PlacementOffline
	{
		public string PlacementString => "Offline";
	}
}
