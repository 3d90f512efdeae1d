/*
 * Wraps a MinerTimeWarpShopItem for UnityWeld binding. The constructor derives the price, the
 * earned currency, a localized duration text, an optional bonus label and an icon, and TryBuy
 * passes the item to the buy callback supplied by the caller. Each property setter is private and
 * raises PropertyChanged only when the value actually changes. UpdateView recomputes the item's
 * earnings and refreshes the existing earn view model.
 */
using System;
using System.ComponentModel;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet.Views;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Views.Ui;
using Fenradex.Shop.Offers.Views;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.TimeWarp
{
    [Binding]
    public sealed class MinerTimeWarpShopItemViewModel : INotifyPropertyChanged
    {
        private CurrencyViewModel price;
        private CurrencyViewModel earnCurrency;
        private Sprite image;
        private string description;
        private string extraValue;
        private bool hasExtraValue;
        
        private readonly MinerTimeWarpShopItem item;
        private readonly Action<MinerTimeWarpShopItem> action;
        
        [Binding]
        public CurrencyViewModel Price
        {
            get => price;
            private set
            {
                // Setting the same value again raises no PropertyChanged, and the other setters
                // follow the same pattern.
                if (Equals(price, value))
                {
                    return;
                }
                price = value;
                OnPropertyChanged(nameof(Price));
            }
        }
        
        [Binding]
        public CurrencyViewModel EarnCurrency
        {
            get => earnCurrency;
            private set
            {
                if (Equals(earnCurrency, value))
                {
                    return;
                }
                earnCurrency = value;
                OnPropertyChanged(nameof(EarnCurrency));
            }
        }
        
        [Binding]
        public Sprite Image
        {
            get => image;
            private set
            {
                if (Equals(image, value))
                {
                    return;
                }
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
                // Strings are compared ordinally, so only an exact character match counts as
                // unchanged.
                if (string.Equals(description, value, StringComparison.Ordinal))
                {
                    return;
                }
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        
        [Binding]
        public string ExtraValue
        {
            get => extraValue;
            private set
            {
                if (string.Equals(extraValue, value, StringComparison.Ordinal))
                {
                    return;
                }
                extraValue = value;
                OnPropertyChanged(nameof(ExtraValue));
            }
        }
        
        [Binding]
        public bool HasExtraValue
        {
            get => hasExtraValue;
            private set
            {
                if(hasExtraValue == value)
                {
                    return;
                }
                
                hasExtraValue = value;
                OnPropertyChanged(nameof(HasExtraValue));
            }
        }           

        /// <summary>
        /// Properties are assigned while the object is still being built, so no handler can be
        /// attached yet and those change notifications reach no one.
        /// </summary>
        public MinerTimeWarpShopItemViewModel(MinerTimeWarpShopItem item, Action<MinerTimeWarpShopItem> buyAction)
        {
            this.item = item;
            action = buyAction;
            Price = new CurrencyViewModel(item.CurrentPrice.Currency);
            EarnCurrency = new CurrencyViewModel(item.EarnCurrency);
            // Durations of one day or more are shown in days and shorter ones in hours. For
            // example, 36 hours gives TotalDays 1.5 and the days label, while 12 hours gives
            // TotalDays 0.5 and the hours label with 12.
            if (item.EarnDuration.TotalDays >= 1)
            {
                Description = L10n.Localize("labelMinerTimeWarpShopItemDescDays", item.EarnDuration.TotalDays);
            }
            else
            {
                Description = L10n.Localize("labelMinerTimeWarpShopItemDescHours", item.EarnDuration.TotalHours);
            }

            // With no bonus, ExtraValue stays null and HasExtraValue keeps its default of false. A
            // bonus of 20 shows as +20%.
            if (item.ExtraValue > 0)
            {
                ExtraValue = $"+{item.ExtraValue}%";
                HasExtraValue = true; 
            }

            Image = Icons.Get<OfferIcons>().IconById(this.item.IconId);
        }
        
        [Binding]
        public void TryBuy()
        {
            // A null callback makes the buy a no-op.
            action?.Invoke(item);
        }

        public void UpdateView()
        {
            item.UpdateEarn();
            // The existing EarnCurrency object is refreshed in place, so no EarnCurrency change is
            // raised here, and Price stays as the constructor built it.
            EarnCurrency.RefreshWith(item.EarnCurrency);
        }

        // INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
