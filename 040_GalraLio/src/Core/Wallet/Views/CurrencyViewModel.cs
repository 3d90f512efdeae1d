/*
 * A bindable view model for one currency amount, exposing its icon sprite, amount and icon-encoded
 * strings. RefreshWith replaces all of these at once and notifies bindings. Give does not grant
 * directly: it raises RewardInvoked with a callback, and the view that handles it grants the
 * reward by calling back with a world position for particles.
 */
using System;
using System.ComponentModel;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Views.Ui;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.Core.Wallet.Views
{
    [UnityWeld.Binding.Binding]
    public class CurrencyViewModel : INotifyPropertyChanged
    {
        private ICurrency currency;

        [UnityWeld.Binding.Binding]
        public Sprite Icon { get; private set; }
        
        [UnityWeld.Binding.Binding]
        public Amount Amount { get; private set; }
        
        [UnityWeld.Binding.Binding]
        public string FullString { get; private set; }
        
        [UnityWeld.Binding.Binding]
        public string IconString { get; private set; }

        /// <summary>
        /// The subscriber gets a callback taking a world position; calling it performs the grant.
        /// </summary>
        [UnityWeld.Binding.Binding]
        public event Action<Action<Vector3>> RewardInvoked;

        public CurrencyViewModel(ICurrency currency)
        {
            RefreshWith(currency);
        }

        /// <summary>
        /// Every displayed value is recomputed and all four notifications are raised, even if some
        /// values did not change.
        /// </summary>
        public void RefreshWith(ICurrency currency)
        {
            this.currency = currency;
            
            Icon = Icons.Get<WalletIcons>().IconByType(currency.Type);
            Amount = currency.Amount;

            IconString = currency.EncodedIcon();
            // The icon text comes first, followed by the amount's string form.
            FullString = IconString + Amount;

            OnPropertyChanged(nameof(Icon));
            OnPropertyChanged(nameof(Amount));
            OnPropertyChanged(nameof(IconString));
            OnPropertyChanged(nameof(FullString));
        }

        /// <summary>
        /// Sets only the icon and amount; the currency and strings are left unset.
        /// </summary>
        private CurrencyViewModel(Sprite icon, Amount amount)
        {
            Icon = icon;
            Amount = amount;
        }

        /// <summary>
        /// A placeholder with the null icon and an amount of 1.
        /// </summary>
        public static CurrencyViewModel Default => new CurrencyViewModel(Icons.Get<DefaultIcons>().NullIcon, 1);

        public void Give(IRewarder rewarder, string info)
        {
            // If nothing has subscribed to RewardInvoked, no reward is given; when it is granted,
            // particles play at the given position and no pop-up is shown.
            RewardInvoked?.Invoke(position => rewarder.GiveReward(new RewardOptions
            {
                Reward = new CurrencyReward(currency, info),
                Particles = OptionalPosition.AtPosition(position),
                PopUp = OptionalPosition.Empty,
            }));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
