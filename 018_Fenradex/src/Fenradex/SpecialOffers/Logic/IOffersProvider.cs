/*
 * Query contract over special offers, implemented by SpecialOffersProvider and consumed by the
 * activate and show commands.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Logic.SpecialOffers;

namespace Fenradex.SpecialOffers.Logic
{
    public interface IOffersProvider
    {
        List<SpecialOffer> FetchPendingOffers();
        List<SpecialOffer> GetAvailableOffersByType(params OfferType[] types);
        List<SpecialOffer> GetAll();
    }
}
