/*
 * Strange signals about special offers: one carries an offer and a SpecialOfferState, two carry
 * only the offer.
 */
using GalraLio.MyGym.Logic.SpecialOffers;

namespace Fenradex.SpecialOffers.Logic
{

    public class SpecialOfferStateChanged : strange.extensions.signal.impl.Signal<SpecialOfferBase, SpecialOfferState>
    {
    }
    
    public class SpecialOfferActivated : strange.extensions.signal.impl.Signal<SpecialOfferBase>
    {
    }

    public class SpecialOfferDeactivated : strange.extensions.signal.impl.Signal<SpecialOfferBase>
    {
    }
}
