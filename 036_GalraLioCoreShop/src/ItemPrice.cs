/*
 * Holds what an item costs: a currency list, an optional fixed gems price used when converting,
 * and whether the item can be had free or for an ad.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Utils;

namespace GalraLio.Core.Shop
{
    public class ItemPrice
    {
        public bool AvailableForAd { get; set; }
        public bool IsFree { get; private set; }

        public string Placement { get; set; }

        public List<ICurrency> Currencies { get; set; } = new List<ICurrency>();

        /// <summary>
        /// Throws when the list is empty, as it is for Default.
        /// </summary>
        public ICurrency Currency => Currencies.First();

        public Gems FixedGemsPrice { get; private set; }

        public bool HasFixedGemsPrice => FixedGemsPrice != null;

        /// <summary>
        /// A price without any currency, for views that have no item yet.
        /// </summary>
        public static ItemPrice Default => new ItemPrice();

        private ItemPrice()
        {
        }

        public ItemPrice(ICurrency amount)
        {
            Currencies = new List<ICurrency>() { amount };
        }

        public ItemPrice(ItemPriceConfig config)
        {
            // Keeps the config's own list instance, so a change made through either object shows
            // in both.
            Currencies = config.Currencies;
            AvailableForAd = config.AvailableForAd;
            IsFree = config.IsFree;
            Placement = config.Placement;
            // A zero config value means no fixed gems price, which leaves HasFixedGemsPrice false.
            if (config.FixedGemsPrice != 0)
            {
                FixedGemsPrice = CurrencyExt.Of<Gems>(config.FixedGemsPrice);
            }
        }

        public void MakeFree()
        {
            // A free price makes Shop skip both the ad and the payment.
            IsFree = true;
            AvailableForAd = false;
        }

        public override string ToString()
        {
            return string.Join(",", Currencies) ?? "";
        }
    }
}
