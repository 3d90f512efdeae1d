/*
 * Bindable view that fills a grid with currency packs once the store has initialized. Start
 * subscribes to StoreInitialized. On that signal, every CurrencyStoreItem that the subclass's
 * ShouldShowItem accepts is wrapped in a view model with the image loader and a buy callback, and
 * the parent layout is rebuilt. Injected properties raise PropertyChanged for data binding, and
 * the listener is removed on destroy.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.Utils;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using UnityWeld.Binding;
using UnityWeld.Binding.Internal;

namespace GalraLio.Core.Shop.Store.Views
{
	[Binding]
	public abstract class GridStorePanelItem : View, INotifyPropertyChanged
	{
		private IInAppStore inAppStore;
		private IStoreItemImageLoader storeItemImageLoader;
		private GameStarted gameStarted;
		private StoreInitialized storeInitialized;

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		[Inject]
		public IInAppStore InAppStore
		{
			get
			{
				return this.inAppStore;
			}
			
			set
			{
				// An equal value returns early, so bindings are only notified on an actual change;
				// the other setters follow the same pattern.
				if (object.Equals(this.inAppStore, value))
				{
					return;
				}
				
				this.inAppStore = value;
				this.OnPropertyChanged(nameof(InAppStore));
			}
		}
		
		[Inject]
		public IStoreItemImageLoader StoreItemImageLoader
		{
			get
			{
				return this.storeItemImageLoader;
			}
			
			set
			{
				if (object.Equals(this.storeItemImageLoader, value))
				{
					return;
				}
				
				this.storeItemImageLoader = value;
				this.OnPropertyChanged(nameof(StoreItemImageLoader));
			}
		}
		
		[Inject]
		public GameStarted GameStarted
		{
			get
			{
				return this.gameStarted;
			}
			
			set
			{
				if (object.Equals(this.gameStarted, value))
				{
					return;
				}
				
				this.gameStarted = value;
				this.OnPropertyChanged(nameof(GameStarted));
			}
		}
		
		[Inject]
		public StoreInitialized StoreInitialized
		{
			get
			{
				return this.storeInitialized;
			}
			
			set
			{
				if (object.Equals(this.storeInitialized, value))
				{
					return;
				}
				
				this.storeInitialized = value;
				this.OnPropertyChanged(nameof(StoreInitialized));
			}
		}

		/// <summary>
		/// Starts empty and is only appended to, so each StoreInitialized dispatch adds the
		/// matching items again.
		/// </summary>
		private ObservableList<StoreItemViewModel> items = new ObservableList<StoreItemViewModel>();

		[Binding]
		public ObservableList<StoreItemViewModel> Items
		{
			get
			{
				return this.items;
			}
			
			set
			{
				if (object.Equals(this.items, value))
				{
					return;
				}
				
				this.items = value;
				this.OnPropertyChanged(nameof(Items));
			}
		}

		protected override void Start()
		{
			base.Start();
			// Subscribing in Start means a dispatch that happened before this view started is not
			// seen.
			StoreInitialized.AddListener(OnStoreInitialized);
		}

		private void OnStoreInitialized()
		{
            Items.AddRange(
                    InAppStore.AllItems
                        .OfType<CurrencyStoreItem>()
                        .Where(ShouldShowItem)
                        .Select(item => new StoreItemViewModel(item, StoreItemImageLoader, Buy))
                        .ToList()
                    );
			
			// Recalculates the parent's layout immediately, so the new entries are sized without
			// waiting for the next layout pass.
			LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform.parent as RectTransform);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// StoreInitialized stays null if injection never ran, hence the null-conditional call.
			StoreInitialized?.RemoveListener(OnStoreInitialized);
		}

		protected abstract bool ShouldShowItem(CurrencyStoreItem item);

		/// <summary>
		/// Passed to each view model as its purchase callback, routing buys to the in-app store.
		/// </summary>
		private void Buy(StoreItem item)
		{
			InAppStore.Buy(item);
		}

		public virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
