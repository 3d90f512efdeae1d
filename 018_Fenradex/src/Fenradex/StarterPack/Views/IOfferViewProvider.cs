/*
 * Contract that maps a special offer to the view that presents it.
 */
using GalraLio.MyGym.Logic.SpecialOffers;

namespace Fenradex.StarterPack.Views
{
    public interface IOfferViewProvider
    {
        SpecialOfferView GetViewFor(SpecialOfferBase offer);
    }
}
