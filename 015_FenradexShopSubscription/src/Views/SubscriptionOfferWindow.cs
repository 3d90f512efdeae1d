/*
 * Drives the subscription purchase window through bindable properties and commands. Start reads
 * the manager once to get IsActive, whether the purchase history is empty, and the store product's
 * localized price. It then builds every text with L10n.Localize from the config's bonus values,
 * and a first-time buyer gets different price and button keys. TryBuy asks the in-app store to buy
 * the manager's subscription item and closes the window. RestoreInApp asks the store to restore
 * purchases, and two handlers open the terms and privacy addresses from AppSettings.
 * SubscriptionOpener is an opener fixed to this window type.
 */
namespace Fenradex.Shop.Subscription.Views
{
    using System;
    using System.ComponentModel;
    using Configs;
    using Logic;
    using GalraLio.Core.Shop.Store;
    using GalraLio.Shared.Core;
    using GalraLio.Shared.Localization;
    using GalraLio.Shared.Ui.Components;
    using LanvoVel.Shared.Ui.Windows;
    using UnityEngine;
    using UnityWeld.Binding;
    using Window = LanvoVel.Shared.Ui.Window;

    /// <summary>
    /// Binding marks the class for UnityWeld data binding; WindowMeta attaches the window's name
    /// string.
    /// </summary>
    [Binding, WindowMeta("SubscriptionOfferWindow")]
    internal sealed class SubscriptionOfferWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the bound properties. The strings start empty, so nothing is null
        /// before Start, and every field is written only through its private setter.
        /// </summary>
        private bool isActive;
        private bool isFirstTimeSubscription;
        private string header = string.Empty;
        private string subscriptionNotice = string.Empty;
        private string subscriptionNoticeForPlatform = string.Empty;
        private string boostersDurationString = string.Empty;
        private string minerSpeedString = string.Empty;
        private string noAdsString = string.Empty;
        private string offlineEarningString = string.Empty;
        private string dailyGemsString = string.Empty;
        private string priceString = string.Empty;
        private string startString = string.Empty;
        /// <summary>
        /// All four dependencies come from injection. Start reads the manager and the config, the
        /// store is used by the purchase and restore handlers, and AppSettings is used by the two
        /// link handlers.
        /// </summary>
        [Inject] public IInAppStore Store { private get; set; }

        [Inject] public ISubscriptionManager SubscriptionManager { private get; set; }

        [Inject] public SubscriptionConfig Config { private get; set; }

        [Inject] public AppSettings AppSettings { get; set; }

        /// <summary>
        ///     Whether subscription is active at the moment.
        /// </summary>
        [Binding]
        public bool IsActive
        {
            get { return isActive; }
            private set
            {
                // Each setter returns early on an equal value, so PropertyChanged fires only on a
                // real change.
                if (isActive == value)
                {
                    return;
                }

                isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

        /// <summary>
        /// True when the manager's history holds no entries; Start uses it to pick the first-time
        /// price and button keys.
        /// </summary>
        [Binding]
        public bool IsFirstTimeSubscription
        {
            get { return isFirstTimeSubscription; }
            private set
            {
                if (isFirstTimeSubscription == value)
                {
                    return;
                }

                isFirstTimeSubscription = value;
                OnPropertyChanged(nameof(IsFirstTimeSubscription));
            }
        }

        /// <summary>
        /// Title of header in subscription offer window
        /// </summary>
        [Binding]
        public string Header
        {
            get { return header; }
            private set
            {
                // Strings are compared ordinally, character by character, so a text that differs
                // only in case still counts as a change.
                if (string.Equals(header, value, StringComparison.Ordinal))
                {
                    return;
                }

                header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        /// <summary>
        /// Notice about the subscription price and bonuses
        /// </summary>
        [Binding]
        public string SubscriptionNotice
        {
            get { return subscriptionNotice; }
            private set
            {
                if (string.Equals(subscriptionNotice, value, StringComparison.Ordinal))
                {
                    return;
                }

                subscriptionNotice = value;
                OnPropertyChanged(nameof(SubscriptionNotice));
            }
        }

        /// <summary>
        /// It's a Notice that will be as a second row of Subscription Notice.
        /// </summary>
        [Binding]
        public string SubscriptionNoticeForPlatform
        {
            get { return subscriptionNoticeForPlatform; }
            private set
            {
                if (string.Equals(subscriptionNoticeForPlatform, value, StringComparison.Ordinal))
                {
                    return;
                }

                subscriptionNoticeForPlatform = value;
                OnPropertyChanged(nameof(SubscriptionNoticeForPlatform));
            }
        }

        /// <summary>
        /// Boosters duration bonus text in the subscription information panel
        /// </summary>
        [Binding]
        public string BoostersDurationString
        {
            get { return boostersDurationString; }
            private set
            {
                if (string.Equals(boostersDurationString, value, StringComparison.Ordinal))
                {
                    return;
                }

                boostersDurationString = value;
                OnPropertyChanged(nameof(BoostersDurationString));
            }
        }

        /// <summary>
        /// Miner speed bonus text in the subscription information panel
        /// </summary>
        [Binding]
        public string MinerSpeedString
        {
            get { return minerSpeedString; }
            private set
            {
                if (string.Equals(minerSpeedString, value, StringComparison.Ordinal))
                {
                    return;
                }

                minerSpeedString = value;
                OnPropertyChanged(nameof(MinerSpeedString));
            }
        }

        /// <summary>
        /// Localized text about playing without ads
        /// </summary>
        [Binding]
        public string NoAdsString
        {
            get { return noAdsString; }
            private set
            {
                if (string.Equals(noAdsString, value, StringComparison.Ordinal))
                {
                    return;
                }

                noAdsString = value;
                OnPropertyChanged(nameof(NoAdsString));
            }
        }

        /// <summary>
        /// Description for Offline Earning Value in window
        /// </summary>
        [Binding]
        public string OfflineEarningString
        {
            get { return offlineEarningString; }
            private set
            {
                if (string.Equals(offlineEarningString, value, StringComparison.Ordinal))
                {
                    return;
                }

                offlineEarningString = value;
                OnPropertyChanged(nameof(OfflineEarningString));
            }
        }

        /// <summary>
        /// Daily rewards value
        /// </summary>
        [Binding]
        public string DailyGemsString
        {
            get { return dailyGemsString; }
            private set
            {
                if (string.Equals(dailyGemsString, value, StringComparison.Ordinal))
                {
                    return;
                }

                dailyGemsString = value;
                OnPropertyChanged(nameof(DailyGemsString));
            }
        }

        /// <summary>
        /// Price of one subscription period
        /// </summary>
        [Binding]
        public string PriceString
        {
            get { return priceString; }
            private set
            {
                if (string.Equals(priceString, value, StringComparison.Ordinal))
                {
                    return;
                }

                priceString = value;
                OnPropertyChanged(nameof(PriceString));
            }
        }

        /// <summary>
        /// Inscription on  subscription button
        /// </summary>
        [Binding]
        public string StartString
        {
            get { return startString; }
            private set
            {
                if (string.Equals(startString, value, StringComparison.Ordinal))
                {
                    return;
                }

                startString = value;
                OnPropertyChanged(nameof(StartString));
            }
        }

        /// <summary>
        /// Runs once when the window starts. State is read a single time, so a purchase or expiry
        /// while the window is open does not update these values.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            IsActive = SubscriptionManager.IsActive;
            // An empty history marks a first-time buyer. For example, with no earlier entries
            // Count is 0 and the first-purchase keys are used below; one or more entries selects
            // the regular keys.
            IsFirstTimeSubscription = SubscriptionManager.History.Count == 0;

            Header = L10n.Localize("windowSubscriptionHeader");
            // The notice gets five arguments in this order: product price text, booster duration,
            // miner speed, offline earnings percents and gem reward. The localized text's
            // placeholders must follow this order.
            SubscriptionNotice = L10n.Localize("subscriptionNotice",
                SubscriptionManager.SubscriptionItem.Product.metadata.localizedPriceString,
                Config.General.BonusDurationPercents,
                Config.General.MinerSpeedPercents,
                Config.General.OfflineEarningsPercents,
                Config.General.GemsReward);
            // Filled from one fixed localization key with no arguments.
            SubscriptionNoticeForPlatform = L10n.Localize("subscriptionNoticeForAndroid");
            BoostersDurationString = L10n.Localize("subscriptionBoostersDurationString",
                Config.General.BonusDurationPercents);
            MinerSpeedString = L10n.Localize("subscriptionMinerSpeedString", Config.General.MinerSpeedPercents);
            NoAdsString = L10n.Localize("subscriptionNoAdsString");
            OfflineEarningString = L10n.Localize("subscriptionOfflineEarningString",
                Config.General.OfflineEarningsPercents);
            DailyGemsString = L10n.Localize("subscriptionDailyGemsString",
                Config.General.GemsReward);
            // Both price keys take the same argument, the store's localized price string, so only
            // the surrounding text differs between first-time and returning buyers.
            PriceString = L10n.Localize(IsFirstTimeSubscription ? "subscriptionFirstPriceString" : "subscriptionPriceString",
                SubscriptionManager.SubscriptionItem.Product.metadata.localizedPriceString);
            // The button text follows the same first-time choice and takes no arguments.
            StartString = L10n.Localize(IsFirstTimeSubscription ? "subscriptionFirstStartButtonString" : "subscriptionStartButtonString");
        }

        [Binding]
        public void TryBuy()
        {
            // Close follows straight after the Buy request; the window neither waits for nor reads
            // a purchase result.
            Store.Buy(SubscriptionManager.SubscriptionItem);
            Close();
        }

        [Binding]
        public void CloseWindow()
        {
            Close();
        }

        [Binding]
        public void RestoreInApp()
        {
            // Restoring leaves the window open.
            Store.Restore();
        }

        [Binding]
        public void ShowTermsOfUse()
        {
            // Passes the terms-of-use address stored in AppSettings to Application.OpenURL; the
            // window stays open.
            Application.OpenURL(AppSettings.Data.TermsOfUse);
        }

        [Binding]
        public void ShowPrivacyPolicy()
        {
            // Same as the terms handler, but with the privacy policy address.
            Application.OpenURL(AppSettings.Data.PrivacyPolicy);
        }


        public event         PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local before the call, so a handler removed between the check
        /// and the invoke cannot cause a null call.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Empty subclass that fixes the window type for WindowOpener; all of its behaviour comes from
    /// the base class.
    /// </summary>
    internal sealed class SubscriptionOpener : WindowOpener<SubscriptionOfferWindow>
    {
    }
}
