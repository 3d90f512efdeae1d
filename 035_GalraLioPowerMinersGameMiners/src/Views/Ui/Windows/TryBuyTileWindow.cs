/*
 * A window that shows the price of one tile shop item and whether it can be afforded, and lets the
 * player buy it. Prepare copies both values from Options.Item into bindable properties, so they
 * are a snapshot taken at preparation time. Buy hands the same item to the injected shop and
 * closes the window once the attempt finishes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using LanvoVel.Shared.Ui.Windows;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    [WindowMeta("TryBuyTileWindow")]
    [Binding]
    public class TryBuyTileWindow :
        LanvoVel.Shared.Ui.Window<BuyTileWindowOptions>,
        INotifyPropertyChanged
    {
        private Amount price;
        private bool affordable;

        [Inject]
        public IShop Shop { get; set; }

        [Binding]
        public Amount Price
        {
            get => price;
            set
            {
                // Uses Amount's default equality, so an equal price raises no change notification.
                if (EqualityComparer<Amount>.Default.Equals(price, value))
                {
                    return;
                }

                price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        [Binding]
        public bool Affordable
        {
            get => affordable;
            set
            {
                if (affordable == value)
                {
                    return;
                }

                affordable = value;
                OnPropertyChanged(nameof(Affordable));
            }
        }

        /// <summary>
        /// The default options leave Item unset, so Prepare and Buy need a real item passed in.
        /// </summary>
        protected override BuyTileWindowOptions DefaultOptions => new BuyTileWindowOptions();

        protected override void Prepare()
        {
            // Displays only the amount of the item's current price, not its currency.
            Price = Options.Item.CurrentPrice.Currency.Amount;
            Affordable = Options.Item.Affordable;
        }
        
        [Binding]
        public async void Buy()
        {
            // The window closes after the attempt whether or not the purchase went through.
            await Shop.TryBuy<CellShopItem>(Options.Item, false);
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
