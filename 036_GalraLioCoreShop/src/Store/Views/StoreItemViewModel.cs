/*
 * Exposes one currency store item to UnityWeld-bound UI. The constructor copies the item's
 * currency, price string and an optional bonus percentage into bindable properties. Each property
 * raises PropertyChanged only when its value actually changes. The constructor then starts an
 * image load that replaces the placeholder icon when it finishes. A bound TryBuy call hands the
 * item to the buy callback supplied at construction.
 */
using System;
using System.ComponentModel;
using GalraLio.Core.Wallet.Views;
using GalraLio.Shared.Views.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.Core.Shop.Store.Views
{
    [Binding]
    public class StoreItemViewModel : INotifyPropertyChanged
    {
        private CurrencyViewModel currency;
        [Binding]
        public CurrencyViewModel Currency {
            get { return currency; }
            private set {
                if (Equals(currency, value)) return;
                currency = value;
                OnPropertyChanged(nameof(Currency));
            }
        }
        /// <summary>
        /// Starts as the null placeholder so the view has a sprite until LoadImage completes.
        /// </summary>
        private Sprite image = Icons.NullImage;
        [Binding]
        public Sprite Image {
            get { return image; }
            private set {
                if (Equals(image, value)) return;
                image = value;
                OnPropertyChanged(nameof(Image));
            }
        }
        private string price;
        [Binding]
        public string Price {
            get { return price; }
            private set {
                if (string.Equals(price, value)) return;
                price = value;
                OnPropertyChanged(nameof(Price));
            }
        }
        private string extraValue;
        [Binding]
        public string ExtraValue {
            get { return extraValue; }
            private set {
                if (string.Equals(extraValue, value)) return;
                extraValue = value;
                OnPropertyChanged(nameof(ExtraValue));
            }
        }
        private bool hasExtraValue;
        [Binding]
        public bool HasExtraValue {
            get { return hasExtraValue; }
            private set {
                if (hasExtraValue == value) return;
                hasExtraValue = value;
                OnPropertyChanged(nameof(HasExtraValue));
            }
        }
        
        private readonly CurrencyStoreItem item;
        private readonly Action<StoreItem> action;

        public StoreItemViewModel(CurrencyStoreItem item, IStoreItemImageLoader loader, Action<StoreItem> buyAction)
        {
            this.item = item;
            Currency = new CurrencyViewModel(item.Currency);
            action = buyAction;
            Price = item.PriceString;
            // The bonus is shown only for positive values: an ExtraValue of 20 gives "+20%" and
            // turns HasExtraValue on. Otherwise ExtraValue stays null and HasExtraValue stays
            // false.
            if (item.ExtraValue > 0) {
                ExtraValue = $"+{item.ExtraValue}%";
                HasExtraValue = true;
            }
            // Runs last because the loader reads the item field assigned above.
            LoadImage(loader);
        }

        /// <summary>
        /// async void lets the constructor start the load without awaiting it. The constructor
        /// returns before the sprite arrives, and Image changes only after the task completes.
        /// </summary>
        private async void LoadImage(IStoreItemImageLoader loader)
        {
            Image = await loader.GetImageFor(item);
        }

        [Binding]
        public void TryBuy()
        {
            action(item);
        }
        
        [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Copies the event to a local first so that an unsubscribe after the null check cannot
        /// leave a null delegate to invoke.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
