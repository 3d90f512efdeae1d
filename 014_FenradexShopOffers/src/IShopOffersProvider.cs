/*
 * Public face of the offer system: register generators, read the current offers and remaining
 * time, and buy one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenradex.Shop.Offers
{
    public interface IShopOffersProvider
    {
        void RegisterGenerator(IShopOffersGenerator generator);
        List<OfferItem> CurrentOffers { get; }
        TimeSpan? TimeLeft { get; }
        Task<bool> TryBuy(OfferItem item);
    }
}
