/*
 * Supplies candidate offers; the provider pools every registered generator's output.
 */
using System.Collections.Generic;

namespace Fenradex.Shop.Offers
{
    public interface IShopOffersGenerator
    {
        IEnumerable<OfferItem> Generate();
    }
}
