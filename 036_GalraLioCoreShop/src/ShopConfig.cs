using System.Collections.Generic;
using GalraLio.Core.Shop.Store;
using GalraLio.Data.RemoteConfiguration;

namespace GalraLio.Core.Shop
{
    /// <summary>
    /// Shop settings from the remote config: when the shop opens, exchange rates and the in-app
    /// store items.
    /// </summary>
    public class ShopConfig
    {
        [ConfigJsonProperty(Key = "shop_general")]
        public ShopGeneralConfig General { get; set; }

        [ConfigJsonProperty(Key = "shop_exchange")]
        public ShopExchangeConfig Exchange { get; set; }

        [ConfigJsonProperty(Key = "store_items")]
        public List<StoreItemConfig> StoreItems { get; set; }
    }

    public class ShopGeneralConfig
    {
        /// <summary>
        /// The shop opens once mine 1 has merged a miner of this level.
        /// </summary>
        public int ShopUnlockLevel { get; set; }
    }

    public class ShopExchangeConfig
    {
        public double GoldForOneGem { get; set; }

        /// <summary>
        /// Gems paid for a whole day of idle coins income.
        /// </summary>
        public float IdleCoinsIncomeIn24HoursInGems { get; set; }

        public double MinGemsPriceForIdleCoins { get; set; }
    }
}
