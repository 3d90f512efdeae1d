/*
 * Source of the current time used for offer expiry and scheduling.
 */
using System;

namespace Fenradex.Shop.Offers
{
    internal interface IOfferTimeProvider
    {
        DateTime CurrentTime { get; }
    }
}
