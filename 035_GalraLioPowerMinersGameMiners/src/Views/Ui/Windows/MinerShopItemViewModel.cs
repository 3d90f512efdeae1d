/*
 * Presents one miner shop entry to UnityWeld bindings as a set of properties that Refresh
 * recomputes from the wrapped MinerShopItem. The constructor stores the item, the click callback
 * and the ad-availability check, then calls Refresh once. Owners call Refresh again to resync
 * after wallet, price or ad changes. Most setters skip equal values, so PropertyChanged fires only
 * on real changes. OnClick hands the stored item back to the click callback.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet.Views;
using GalraLio.PowerMiners.Game.Miners.Shop;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
	[Binding]
	public class MinerShopItemViewModel : INotifyPropertyChanged
	{
		private int minerLevel;
		private int mineId;
		private bool blocked;
		private bool notEnoughMoney;
		private bool availableToBuy;
		private bool affordable;
		private int starsNeeded;
		private bool availableForAd;
		private CurrencyViewModel price;
		private readonly Action<MinerShopItem> clickAction;
		private readonly Func<bool> adsAvailableCheck;
		private readonly MinerShopItem item;
		/// <summary>
		/// Starts as a NoLockViewModel so bindings have a value before Refresh. Refresh swaps it
		/// only when the item's lock view model has a different concrete type.
		/// </summary>
		private ShopItemLockViewModel shopItemLockViewModel = new NoLockViewModel();

		[Binding]
		public int MinerLevel
		{
			get => minerLevel;
			set
			{
				// Unlike the other setters, this one has no equality check, so every Refresh
				// raises PropertyChanged for MinerLevel.
				minerLevel = value;
				OnPropertyChanged();
			}
		}

		[Binding]
		public int MineId
		{
			get => mineId;
			set
			{
				if (mineId == value)
					return;
				
				mineId = value;
				OnPropertyChanged();
			}
		}
		
		[Binding]
		public bool Blocked
		{
			get => blocked;
			set
			{
				if (blocked == value)
					return;
				
				blocked = value;
				OnPropertyChanged();
			}
		}
		
		[Binding]
		public bool NotEnoughMoney
		{
			get => notEnoughMoney;
			set
			{
				if (notEnoughMoney == value)
					return;
				
				notEnoughMoney = value;
				OnPropertyChanged();
			}
		}
		
		[Binding]
		public bool AvailableToBuy
		{
			get => availableToBuy;
			set
			{
				if (availableToBuy == value)
					return;
				
				availableToBuy = value;
				OnPropertyChanged();
			}
		}
		
		[Binding]
		public bool Affordable
		{
			get => affordable;
			set
			{
				if (affordable == value)
					return;
				
				affordable = value;
				OnPropertyChanged();
			}
		}
		
		[Binding]
		public int StarsNeeded
		{
			get => starsNeeded;
			set
			{
				if (starsNeeded == value)
					return;
				
				starsNeeded = value;
				OnPropertyChanged();
			}
		}

		[Binding]
		public bool AvailableForAd
		{
			get => availableForAd;
			set
			{
				if (availableForAd == value)
					return;
				
				availableForAd = value;
				OnPropertyChanged();
			}
		}

		[Binding]
		public CurrencyViewModel Price
		{
			get => price;
			set
			{
				// Refresh reuses the existing Price instance through RefreshWith, so this setter
				// normally changes it only once, from null to the first instance.
				if (Equals(price, value)) 
					return;
				
				price = value;
				OnPropertyChanged();
			}
		}

		[Binding]
		public ShopItemLockViewModel LockViewModel
		{
			get => shopItemLockViewModel;
			set
			{
				if (Equals(shopItemLockViewModel, value)) 
					return;

				shopItemLockViewModel = value;
				OnPropertyChanged();
			}
		}

		public MinerShopItemViewModel(MinerShopItem item, Action<MinerShopItem> clickAction, Func<bool> adsAvailableCheck)
		{
			this.item = item;
			this.clickAction = clickAction;
			this.adsAvailableCheck = adsAvailableCheck;

			Refresh();
		}

		[Binding]
		public void OnClick()
		{
			// With a null callback, as in the draggable's placeholder, a click does nothing.
			clickAction?.Invoke(item);
		}

		public void Refresh()
		{
			// A null item leaves every property at its default; the placeholder instance relies on
			// this.
			if (item == null)
				return;

			MineId = item.Mine.Index;
			MinerLevel = item.MinerLevel;
			// The tier is blocked when its level is above the current mine's merged maximum; for
			// example, a maximum of 4 and a level of 5 give true.
			Blocked = item.MinesManager.GetCurrentMine().MergedMaximum < MinerLevel;
			StarsNeeded = item.StarsNeeded;
			AvailableToBuy = item.AvailableToBuy;
			var itemLock = item.CurrentLock;
			// A lock of the same type keeps the existing instance and its bound views; only a type
			// change assigns the new view model.
			if (LockViewModel == null || LockViewModel.GetType() != itemLock.ViewModel.GetType())
				LockViewModel =  itemLock.ViewModel;
			// The check is called on every Refresh, so ad availability is read fresh each time; it
			// must be set before the two flags below that read it.
			AvailableForAd = item.CurrentPrice.AvailableForAd && adsAvailableCheck.Invoke();
			if (Price == null)
				Price = new CurrencyViewModel(item.CurrentPrice.Currency);
			else
				Price.RefreshWith(item.CurrentPrice.Currency);
			// Either buying normally or watching an ad counts as affordable. For example, with
			// item.Affordable false and AvailableToBuy true, no ad gives Affordable false and
			// NotEnoughMoney true; an available ad flips both.
			Affordable = (item.Affordable && item.AvailableToBuy) || AvailableForAd;
			NotEnoughMoney = !item.Affordable && item.AvailableToBuy && !AvailableForAd;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(
			[CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
