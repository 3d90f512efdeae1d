/*
 * Data-binding view model for an item price. It exposes whether the price has a currency, a
 * currency view model, and the ad and free flags, and raises PropertyChanged only when a value
 * actually changes. RefreshWith updates everything from a new price and reuses the existing
 * currency view model.
 */
using System.ComponentModel;
using System.Linq;
using GalraLio.Core.Wallet.Views;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.Core.Shop.Views {
	[Binding]
	public class ItemPriceViewModel : INotifyPropertyChanged {
		bool hasCurrency;
		CurrencyViewModel currency;
		ItemPrice price = ItemPrice.Default;

		[Binding]
		public bool HasCurrency {
			get { return hasCurrency; }
			private set {
				if (hasCurrency == value) {
					return;
				}

				hasCurrency = value;
				OnPropertyChanged("HasCurrency");
			}
		}

		[Binding]
		public CurrencyViewModel Currency {
			get { return currency; }
			private set {
				if (Equals(currency, value)) {
					return;
				}

				currency = value;
				OnPropertyChanged("Currency");
			}
		}

		[Binding]
		public bool AvailableForAd => Price.AvailableForAd;

		[Binding]
		public bool IsFree => Price.IsFree;

		/// <summary>
		/// Private property; its setter raises change events for the two derived bindings,
		/// AvailableForAd and IsFree, as well as for Price itself.
		/// </summary>
		ItemPrice Price {
			get { return price; }
			set {
				if (Equals(price, value)) {
					return;
				}

				price = value;
				OnPropertyChanged("AvailableForAd");
				OnPropertyChanged("IsFree");
				OnPropertyChanged("Price");
			}
		}

		public ItemPriceViewModel(ItemPrice price) {
			RefreshWith(price);
		}

		public void RefreshWith(ItemPrice price) {
			Price = price;
			// Requires price.Currencies to be non-null; price.Currency is read only when at least
			// one currency exists.
			HasCurrency = price.Currencies.Any();
			if (HasCurrency) {
				// The first currency creates the view model, and later ones refresh it in place,
				// so bindings keep the same object.
				if (Currency == null) {
					Currency = new CurrencyViewModel(price.Currency);
				} else {
					Currency.RefreshWith(price.Currency);
				}
			} else if (Currency == null) {
				Currency = CurrencyViewModel.Default;
			}
		}

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName) {
			// Copying the handler first means a listener removed between the null check and the
			// call cannot cause a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) {
				handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
