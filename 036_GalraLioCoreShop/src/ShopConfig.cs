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
}
