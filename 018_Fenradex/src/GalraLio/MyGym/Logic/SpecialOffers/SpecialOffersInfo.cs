/*
 * Shared special-offer vocabulary: the info contract offers are described by, the two offer types
 * and the lifecycle states. OfferType order matters because SpecialOffersProvider sorts by it.
 */
using System;
using System.Collections.Generic;
using GalraLio.MyGym.Logic.Common.Triggers;

namespace GalraLio.MyGym.Logic.SpecialOffers
{
    public interface ISpecialOfferInfo
    {
        string Id { get; }
        OfferType Type { get; }
        string ViewId { get; }
        int Priority { get; }
        List<Trigger> Conditions { get; }
        TimeTrigger Limit { get; }
        string MinVersion { get; }
        string MaxVersion { get; }
    }
    
    public enum OfferType
    {
        StarterPack,
        PromoBundle
    }

    public enum SpecialOfferState
    {
        /// <summary>
        /// SpecialOffersProvider gives Waiting to offers first seen in the config.
        /// </summary>
        Waiting,
        Pending,
        Activated,
        Purchased,
        Outdated,
        Suspended
    }
}
