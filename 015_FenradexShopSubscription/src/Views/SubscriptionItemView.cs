/*
 * Fills four bindable texts for one entry of a subscription list, using values from
 * SubscriptionConfig. The texts cover booster duration, miner speed, offline earnings percents and
 * the gem reward. Each text is produced once in Start by passing one config value to L10n.Localize
 * with a fixed key, and the texts are not refreshed afterwards. Every setter compares ordinally
 * and raises PropertyChanged only when the value changes.
 */
namespace Fenradex.Shop.Subscription.Views
{
    using System;
    using System.ComponentModel;
    using Configs;
    using GalraLio.Shared.Localization;
    using strange.extensions.mediation.impl;
    using UnityWeld.Binding;

    /// <summary>
    ///     Item of subscription list.
    /// </summary>
    [Binding]
    public sealed class SubscriptionItemView : View, INotifyPropertyChanged
    {
        /// <summary>
        /// The fields start as empty strings, not null, so bound text stays empty until Start fills
        /// it.
        /// </summary>
        private string boostersDuration = string.Empty;
        private string minerSpeed       = string.Empty;
        private string offlineEarning   = string.Empty;
        private string dailyGems = string.Empty;
        [Inject] public SubscriptionConfig Config { private get; set; }


        [Binding]
        public string BoostersDuration
        {
            get { return boostersDuration; }
            private set
            {
                // Ordinal equality skips the notification when the localized text is unchanged,
                // for example when the same value is assigned twice.
                if (string.Equals(boostersDuration, value, StringComparison.Ordinal))
                {
                    return;
                }

                boostersDuration = value;
                OnPropertyChanged(nameof(BoostersDuration));
            }
        }

        /// <summary>
        ///     Current miner speed increase.
        /// </summary>
        [Binding]
        public string MinerSpeed
        {
            get { return minerSpeed; }
            private set
            {
                if (string.Equals(minerSpeed, value, StringComparison.Ordinal))
                {
                    return;
                }

                minerSpeed = value;
                OnPropertyChanged(nameof(MinerSpeed));
            }
        }

        /// <summary>
        ///     Current offline earning bonus.
        /// </summary>
        [Binding]
        public string OfflineEarning
        {
            get { return offlineEarning; }
            private set
            {
                if (string.Equals(offlineEarning, value, StringComparison.Ordinal))
                {
                    return;
                }

                offlineEarning = value;
                OnPropertyChanged(nameof(OfflineEarning));
            }
        }

        /// <summary>
        /// Daily gems rewards for subscription
        /// </summary>
        [Binding]
        public string DailyGems
        {
            get { return dailyGems; }
            private set
            {
                if (string.Equals(dailyGems, value, StringComparison.Ordinal))
                {
                    return;
                }

                dailyGems = value;
                OnPropertyChanged(nameof(DailyGems));
            }
        }

        protected override void Start()
        {
            // base.Start runs first, then the four texts are set. Config must already be injected
            // here, since every line reads Config.General.
            base.Start();

            // Each key gets one config value as its argument. For example, a BonusDurationPercents
            // of 20 is passed as 20 into the subscriptionBoostersDuration text.
            BoostersDuration = L10n.Localize("subscriptionBoostersDuration", Config.General.BonusDurationPercents);
            MinerSpeed = L10n.Localize("subscriptionMinerSpeed", Config.General.MinerSpeedPercents);
            OfflineEarning = L10n.Localize("subscriptionOfflineEarning", Config.General.OfflineEarningsPercents);
            DailyGems = L10n.Localize("subscriptionDailyGems", Config.General.GemsReward);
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
}
