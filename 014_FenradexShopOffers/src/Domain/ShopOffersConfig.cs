/*
 * Remote configuration for shop offers: the slot rarities to fill and how many minutes each offer
 * set lasts.
 */
using GalraLio.Data.RemoteConfiguration;

namespace Fenradex.Shop.Offers.Domain
{
    public sealed class ShopOffersConfig
    {
        [ConfigJsonProperty(Key = "shop_offers_config")]
        public OfferGeneralConfig General { get; set; }
    }
    public sealed class OfferGeneralConfig
    {
        public DropRate[] OfferSlots { get; set; }
        public long OfferDurationInMin { get; set; }
    }
}
