/*
 * A purchase window for one special offer, opened with SpecialOfferWindowOptions. Prepare fills
 * the bound texts from the offer: gems, bucks, an optional time warp with its estimated income,
 * the header and an optional discount. It also instantiates the offer's view with TryBuy as its
 * click action and reads the price once the in-app store is initialized. TryBuy buys the offer's
 * store item and closes the window, but only once the store is ready.
 */
using System;
using System.ComponentModel;
using strange.extensions.mediation.impl;
using GalraLio.Core.Shop.Store;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.PowerMiners.Game.Miners.Logic;
using GalraLio.Shared.Data;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityWeld.Binding;
using Window = LanvoVel.Shared.Ui.Window;

namespace Fenradex.StarterPack.Views.Windows
{
    [Binding]
    public class SpecialOfferWindow : Window<SpecialOfferWindowOptions>, INotifyPropertyChanged
    {
        private StoreInitialized storeInitialized;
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

        private IOfferViewProvider viewProvider;
        [Inject]
        public IOfferViewProvider ViewProvider
        {
            get => viewProvider;
            set
            {
                if (Equals(viewProvider, value))
                    return;

                viewProvider = value;
                OnPropertyChanged(nameof(ViewProvider));
            }
        }

        private IInAppStore store;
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

        private IMineIncomeInPeriodCalculator incomeCalculator;
        [Inject]
        public IMineIncomeInPeriodCalculator IncomeCalculator
        {
            get => incomeCalculator;
            set
            {
                if (Equals(incomeCalculator, value))
                    return;

                incomeCalculator = value;
                OnPropertyChanged(nameof(IncomeCalculator));
            }
        }

        private string gemsString = "";
        [Binding]
        public string GemsString
        {
            get => gemsString;
            private set
            {
                if (string.Equals(gemsString, value))
                    return;

                gemsString = value;
                OnPropertyChanged(nameof(GemsString));
            }
        }

        private string bucksString = "";
        [Binding]
        public string BucksString
        {
            get => bucksString;
            private set
            {
                if (string.Equals(bucksString, value))
                    return;

                bucksString = value;
                OnPropertyChanged(nameof(BucksString));
            }
        }

        private string timeWarpString = string.Empty;
        [Binding]
        public string TimeWarpString
        {
            get => timeWarpString;
            private set
            {
                if (string.Equals(timeWarpString, value))
                    return;

                timeWarpString = value;
                OnPropertyChanged(nameof(TimeWarpString));
            }
        }

        private bool isTimeWarpActive;
        [Binding]
        public bool IsTimeWarpActive
        {
            get => isTimeWarpActive;
            private set
            {
                if (isTimeWarpActive == value)
                    return;

                isTimeWarpActive = value;
                OnPropertyChanged(nameof(IsTimeWarpActive));
            }
        }

        private bool storeReady;
        [Binding]
        public bool StoreReady
        {
            get => storeReady;
            private set
            {
                if (storeReady == value)
                    return;

                storeReady = value;
                OnPropertyChanged(nameof(StoreReady));
            }
        }

        private string price = "";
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
        
        private string header = "";
        [Binding]
        public string Header
        {
            get => header;
            private set
            {
                if (string.Equals(header, value))
                    return;

                header = value;
                OnPropertyChanged(nameof(Header));
            }
        }
        
        private string discount = "";
        [Binding]
        public string Discount
        {
            get => discount;
            private set
            {
                if (string.Equals(discount, value))
                    return;

                discount = value;
                OnPropertyChanged(nameof(Discount));
            }
        }

        [SerializeField]
        private Transform offerViewParent;

        private SpecialOffer offer;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The default options carry no offer, while Prepare dereferences Options.Offer, so the
        /// window must be opened with options that set one.
        /// </summary>
        protected override SpecialOfferWindowOptions DefaultOptions =>
            new SpecialOfferWindowOptions();

        protected override void Prepare()
        {
            offer = Options.Offer;
            GemsString = L10n.Localize("windowStarterPackGemsString", offer.Content.Gems);
            BucksString = L10n.Localize("windowStarterPackBucksString", offer.Content.Bucks);

            // The time-warp row is filled and marked active only for a positive duration;
            // otherwise TimeWarpString stays empty and IsTimeWarpActive stays false.
            if (offer.Content.TimeWarpDurationInHours > 0)
            {
                var timeWarpSpan = TimeSpan.FromHours(offer.Content.TimeWarpDurationInHours);
                // As in the compact view, 48 hours reads as 2 days and 6 hours as 6 hours, but
                // here with the miner time-warp keys.
                var timeWarpText = timeWarpSpan.TotalDays >= 1 ?
                    L10n.Localize("labelMinerTimeWarpShopItemDescDays", timeWarpSpan.TotalDays) :
                    L10n.Localize("labelMinerTimeWarpShopItemDescHours", timeWarpSpan.TotalHours);
                // The income estimate for the same span comes from the mine income calculator and
                // is inserted into the time-warp text.
                TimeWarpString = L10n.Localize("windowStarterPackTimeWarpString", timeWarpText, IncomeCalculator.CalculateIncomeIn(timeWarpSpan));
                IsTimeWarpActive = true;
            }

            Header = L10n.Localize(offer.Descriptor.LocalisationHeaderKey);

            // A zero or negative discount leaves the discount label empty.
            if (offer.Descriptor.Discount > 0)
            {
                Discount = L10n.Localize("windowSpecialOfferDiscount", offer.Descriptor.Discount);
            }
            
            // StoreReady is set before the view is created, so TryBuy, wired as the view's click
            // action, refuses purchases until the store reports initialization.
            StoreReady = Store.IsInitialized;
            var view = Instantiate(ViewProvider.GetViewFor(offer), offerViewParent);
            view.InitWith(offer, TryBuy);

            // Without an initialized store, the price stays empty until OnStoreInitialized fills
            // it and sets StoreReady.
            if (!StoreReady)
            {
                StoreInitialized.AddListener(OnStoreInitialized);
                return;
            }

            RefreshPrice();
        }

        private void OnStoreInitialized()
        {
            StoreReady = true;
            RefreshPrice();
        }

        private void RefreshPrice()
        {
            // Unlike the compact view, no reference price is computed here; a missing store item
            // or product gives an empty price.
            Price = offer.StoreItem?.Product?.metadata.localizedPriceString ?? "";
        }

        /// <inheritdoc />
        protected override void OnDestroy()
        {
            // Removing the listener covers windows closed before the store finished initializing;
            // the null check covers a missing injection.
            StoreInitialized?.RemoveListener(OnStoreInitialized);
            base.OnDestroy();
        }

        public void TryBuy()
        {
            // Clicks made before the store is ready are ignored without notice, and the window
            // stays open.
            if (StoreReady)
            {
                // Close is called as soon as Store.Buy returns.
                Store.Buy(offer.StoreItem);
                Close();
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
