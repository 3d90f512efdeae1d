/*
 * UI view that shows the current offers and the time until they refresh, bound through UnityWeld.
 * It subscribes to OfferStatusChanged in Start and on each signal rebuilds Items from the
 * provider's CurrentOffers, one view model per offer. Each view model calls back into
 * TryBuyOfferItem, which buys through the provider and refreshes that single entry on success.
 */
using System.ComponentModel;
using System.Linq;
using Fenradex.Shop.Offers.Logic;
using Fenradex.Shop.Offers.Views;
using Fenradex.Localization;
using strange.extensions.mediation.impl;
using GalraLio.Shared.Localization;
using UnityWeld.Binding;

namespace Fenradex.Shop.Offers.Views
{
	[Binding]
	public sealed class ShopOfferView : View, INotifyPropertyChanged
	{
		private IShopOffersProvider shopOffersProvider;
		private OfferStatusChanged offerStatusChanged;

		[Inject]
		public IShopOffersProvider ShopOffersProvider
		{
			private get => shopOffersProvider;
			set
			{
				if (Equals(shopOffersProvider, value)) return;
				shopOffersProvider = value;
				// TimeLeft is raised here only because it is derived from the provider; nothing in
				// this class raises it again as time passes.
				OnPropertyChanged(nameof(TimeLeft));
				OnPropertyChanged(nameof(ShopOffersProvider));
			}
		}

		[Inject]
		public OfferStatusChanged OfferStatusChanged
		{
			private get => offerStatusChanged;
			set
			{
				if (Equals(offerStatusChanged, value)) return;
				offerStatusChanged = value;
				OnPropertyChanged(nameof(OfferStatusChanged));
			}
		}

		[Binding]
		public ObservableList<StoreOfferItemViewModel> Items
		{
			get => items;
			set
			{
				if (Equals(items, value)) return;
				items = value;
				OnPropertyChanged(nameof(Items));
			}
		}

		[Binding]
		public string TimeLeft => ShopOffersProvider?.TimeLeft?.ToReadableFormat()
								  is {} formattedTime
			? L10n.Localize("labelRefreshIn", formattedTime)
			: "";

		protected override void Start()
		{
			base.Start();
			// Items is filled only by signals dispatched after Start; until then the list stays
			// empty.
			OfferStatusChanged?.AddListener(OnOfferStatusChanged);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Removing the listener keeps the signal from calling a destroyed view.
			OfferStatusChanged?.RemoveListener(OnOfferStatusChanged);
		}

		private ObservableList<StoreOfferItemViewModel> items = new ObservableList<StoreOfferItemViewModel>();

		private void OnOfferStatusChanged()
		{
			if (ShopOffersProvider.CurrentOffers is {} offers)
			{
				// Clearing first prevents duplicate entries when the set regenerates.
				Items.Clear();
				Items.AddRange(offers.Select(t => new StoreOfferItemViewModel(t, TryBuyOfferItem)));
			}
		}

		/// <summary>
		/// Async void because it is invoked as an Action; only a successful purchase refreshes the
		/// entry, so a failed one leaves it unchanged.
		/// </summary>
		private async void TryBuyOfferItem(StoreOfferItemViewModel offerItemViewModel)
		{
			if (await ShopOffersProvider.TryBuy(offerItemViewModel.OfferItem))
			{
				offerItemViewModel.Refresh();
			}
		}

		[field: System.NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
