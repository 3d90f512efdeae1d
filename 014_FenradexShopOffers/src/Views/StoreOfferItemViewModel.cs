/*
 * Bindable view model for one offer: price, icon, description, stock label and availability. The
 * constructor starts an async icon load and then fills every other property through Refresh, which
 * the owner calls again after a purchase changes the remaining count. Each setter raises
 * PropertyChanged only when the value really changes, and TryBuy hands this instance back to the
 * buy callback supplied by the list view.
 */
using System;
using System.ComponentModel;
using GalraLio.Core.Shop.Views;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Views.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace Fenradex.Shop.Offers.Views
{
	[Binding]
	public sealed class StoreOfferItemViewModel : INotifyPropertyChanged
	{
		[Binding]
		public ItemPriceViewModel Price
		{
			get => price;
			private set
			{
				if (Equals(price, value)) return;
				price = value;
				OnPropertyChanged(nameof(Price));
			}
		}

		[Binding]
		public Sprite Image
		{
			get => image;
			private set
			{
				if (Equals(image, value)) return;
				image = value;
				OnPropertyChanged(nameof(Image));
			}
		}

		[Binding]
		public string Description
		{
			get => description;
			private set
			{
				if (string.Equals(description, value, StringComparison.Ordinal)) return;
				description = value;
				OnPropertyChanged(nameof(Description));
			}
		}

		[Binding]
		public string CountLeft
		{
			get => countLeft;
			private set
			{
				if (string.Equals(countLeft, value, StringComparison.Ordinal)) return;
				countLeft = value;
				OnPropertyChanged(nameof(CountLeft));
			}
		}

		[Binding]
		public bool IsAvailable
		{
			get => isAvailable;
			private set
			{
				if (isAvailable == value) return;
				isAvailable = value;
				OnPropertyChanged(nameof(IsAvailable));
			}
		}

		public OfferItem OfferItem => item;

		/// <summary>
		/// Shown until the asynchronous icon load completes and replaces it.
		/// </summary>
		private Sprite image = Icons.NullImage;
		private ItemPriceViewModel price;
		private string description;
		private string countLeft;
		private bool isAvailable;
		private readonly OfferItem item;
		private readonly Action<StoreOfferItemViewModel> action;

		public StoreOfferItemViewModel(OfferItem item, Action<StoreOfferItemViewModel> buyAction)
		{
			this.item = item;
			action = buyAction;
			// Started before Refresh and not awaited; Image is assigned whenever the lookup
			// finishes.
			LoadIcon(item);
			Refresh();
		}

		private async void LoadIcon(OfferItem offerItem)
		{
			Image = await offerItem.GetIcon();
		}

		public void Refresh()
		{
			// The price view model is created once and updated in place afterwards, so bindings to
			// the existing instance keep working.
			if (Price is null)
			{
				Price = new ItemPriceViewModel(item.Price);
			}
			else
			{
				Price.RefreshWith(item.Price);
			}
			Description = item.Description;
			// A count of 1 shows no stock label, 0 shows the out-of-stock label, and any other
			// count, e.g. 3, is passed into the in-stock label.
			switch (item.ItemLeftCount)
			{
				case 0:
					CountLeft =  L10n.Localize("labelShopFreeOutOfStock");
					break;
				case 1:
					CountLeft = string.Empty;
					break;
				default:
					CountLeft = L10n.Localize("labelShopFreeInStock", item.ItemLeftCount);
					break;
			}
			// Drives whether the buy control is enabled, matching the provider's refusal to sell
			// at zero.
			IsAvailable = item.ItemLeftCount > 0;
		}
		
		[Binding]
		public void TryBuy()
		{
			// Delegates the purchase to the owner's callback, passing this instance so the owner
			// can refresh it after a successful buy.
			action?.Invoke(this);
		}

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
