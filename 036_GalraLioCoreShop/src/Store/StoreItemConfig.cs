using System.Collections.Generic;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// One entry of the "store_items" config: the currencies it gives, and either the in-app
    /// product id or a soft price in game currency.
    /// </summary>
    public class StoreItemConfig
    {
        public string InAppId { get; set; }

        public string Image { get; set; }

        public Dictionary<CurrencyType, double> Currencies { get; set; } = new Dictionary<CurrencyType, double>();

        /// <summary>
        /// Set only for items paid with game currency; such items never reach the platform store.
        /// </summary>
        public Dictionary<CurrencyType, double> SoftPrice { get; set; }

        /// <summary>
        /// Bonus shown on the item, in percent.
        /// </summary>
        public int ExtraPercent { get; set; }
    }
}
