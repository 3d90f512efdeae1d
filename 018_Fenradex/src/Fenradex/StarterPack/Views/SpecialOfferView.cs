/*
 * A data-bound view for one special offer, showing its gems, bucks, time-warp duration, remaining
 * time and store prices. InitWith supplies the offer and the click action. Setting the offer
 * raises change notifications for every property computed from it, and a null click action makes
 * the button non-interactable. Prices are read from the store product once the in-app store is
 * initialized, either right away in Start or after the StoreInitialized signal.
 */
using System;
using System.ComponentModel;
using Fenradex.Localization;
using strange.extensions.mediation.impl;
using GalraLio.Core.Shop.Store;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Utils.Amounts;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Purchasing;
using UnityWeld.Binding;

namespace Fenradex.StarterPack.Views
{
    [Binding]
    public class SpecialOfferView : View, INotifyPropertyChanged
    {
        [Inject]
        public StoreInitialized StoreInitialized
        {
            get => storeInitialized;
            set
            {
                if (Equals(storeInitialized, value))
                    return;

                storeInitialized = value;
                OnPropertyChanged(nameof(StoreInitialized));
            }
        }

        [Inject]
        public IInAppStore Store
        {
            get => store;
            set
            {
                if (Equals(store, value))
                    return;

                store = value;
                OnPropertyChanged(nameof(Store));
            }
        }

        private bool starterPackVisible;

        [Binding]
        public bool StarterPackVisible
        {
            get => starterPackVisible;
            private set
            {
                if (starterPackVisible == value)
                    return;

                starterPackVisible = value;
                OnPropertyChanged(nameof(StarterPackVisible));
            }
        }

        private string price = string.Empty;

        [Binding]
        public string Price
        {
            get => price;
            private set
            {
                if (string.Equals(price, value))
                    return;

                price = value;
                OnPropertyChanged(nameof(Price));
            }
        }
        
        private string oldPrice = string.Empty;

        [Binding]
        public string OldPrice
        {
            get => oldPrice;
            private set
            {
                if (string.Equals(oldPrice, value))
                    return;
                
                oldPrice = value;
                OnPropertyChanged(nameof(OldPrice));
            }
        }
        
        /// <summary>
        /// Both amounts fall back to zero when no offer is set.
        /// </summary>
        [Binding]
        public Amount Gems => (Amount)(Offer?.Content.Gems ?? 0);

        [Binding]
        public Amount Bucks => (Amount)(Offer?.Content.Bucks ?? 0);

        [Binding]
        public string TimeWarpDurationInHour
        {
            get
            {
                if (Offer?.Content == null)
                {
                    return string.Empty;
                }

                // A zero or negative duration gives an empty label, the same as a missing offer.
                if (Offer?.Content.TimeWarpDurationInHours <= 0)
                {
                    return string.Empty;
                }

                var timeSpan = TimeSpan.FromHours(Offer.Content.TimeWarpDurationInHours);
                // A day or more uses the days key with fractional days: 36 hours gives TotalDays
                // 1.5, while 12 hours uses the hours key with 12.
                return timeSpan.TotalDays >= 1 ?
                    L10n.Localize("labelSpecialShopItemDescDays", timeSpan.TotalDays) :
                    L10n.Localize("labelSpecialShopItemDescHours", timeSpan.TotalHours);
            }
        }

        [Binding]
        public string TimeLeft
        {
            get
            {
                if (offer == null)
                    return "";

                if (!offer.IsActive)
                    return "";

                // Computed on every read as the descriptor's expiration time minus the current UTC
                // time; listeners hear of a change only when Offer is set.
                var timeLeftSpan = offer.Descriptor.Limit.ExpirationTime - DateTime.UtcNow;
                return timeLeftSpan.ToReadableFormat(true, true);
            }
        }

        private SpecialOffer offer;
        private IInAppStore store;
        private StoreInitialized storeInitialized;

        private SpecialOffer Offer
        {
            get { return offer; }
            set
            {
                if (Equals(offer, value))
                    return;

                // Gems, Bucks, TimeWarpDurationInHour, TimeLeft and BubbleText are all computed
                // from the offer, so each one needs its own notification for bound UI to refresh.
                offer = value;
                OnPropertyChanged(nameof(Gems));
                OnPropertyChanged(nameof(Bucks));
                OnPropertyChanged(nameof(TimeWarpDurationInHour));
                OnPropertyChanged(nameof(TimeLeft));
                OnPropertyChanged(nameof(BubbleText));
                OnPropertyChanged(nameof(Offer));
            }
        }

        private Action onClicked;

        private Action OnClicked
        {
            get { return onClicked; }
            set
            {
                if (Equals(onClicked, value))
                    return;

                onClicked = value;
                // IsButtonInteractable is derived from the click action, so it is announced again
                // whenever the action changes.
                OnPropertyChanged(nameof(IsButtonInteractable));
                OnPropertyChanged(nameof(OnClicked));
            }
        }

        [Binding]
        public bool IsButtonInteractable => OnClicked != null;

        [Binding]
        public string BubbleText => L10n.Localize("starterPackBubbleTextTimer", TimeLeft);

        public event PropertyChangedEventHandler PropertyChanged;

        [Binding]
        public void OnClick() => OnClicked?.Invoke();

        public void InitWith(SpecialOffer offer, Action onClicked = null)
        {
            Offer = offer;
            OnClicked = onClicked;
        }

        /// <inheritdoc />
        protected override void Start()
        {
            base.Start();

            // Price needs product metadata from an initialized store; until then, the view waits
            // for the StoreInitialized signal.
            if (!Store.IsInitialized)
            {
                StoreInitialized.AddListener(OnStoreInitialized);
            }
            else
            {
                RefreshPrice();
            }
        }

        private void OnStoreInitialized()
        {
            // The listener is removed before refreshing, so this handler runs only once.
            StoreInitialized?.RemoveListener(OnStoreInitialized);
            RefreshPrice();
        }

        private void RefreshPrice()
        {
            // A missing offer, store item or product leaves the price empty.
            Price = Offer?.StoreItem?.Product?.metadata.localizedPriceString ?? "";
            OldPrice = GetOldPrice();
        }

        private string GetOldPrice()
        {
            var metadata = Offer?.StoreItem?.Product?.metadata;

            if (metadata == null)
                return "";
            
            // The reference price is twice the current localized price, rounded up: 4.99 gives
            // Math.Ceiling(9.98) = 10.
            var doubleDiscountedPrice = Math.Ceiling(metadata.localizedPrice * 2M);
            // The currency symbol is whatever remains after removing digits, dots and commas, so
            // "$4.99" yields "$" and the result becomes "$10.00".
            var currencySymbol = System.Text.RegularExpressions.Regex.Replace(metadata.localizedPriceString, "[0-9.,]", "");
            
            return $"{currencySymbol}{doubleDiscountedPrice:F2}";
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
