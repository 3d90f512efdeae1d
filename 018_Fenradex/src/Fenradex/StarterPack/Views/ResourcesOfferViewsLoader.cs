/*
 * Loads a special-offer view prefab from Resources under Content/Offers, named by the offer's
 * ViewId.
 */
using GalraLio.MyGym.Logic.SpecialOffers;
using UnityEngine;

namespace Fenradex.StarterPack.Views
{
  public class ResourcesOfferViewsLoader: IOfferViewProvider
  {
    public SpecialOfferView GetViewFor(SpecialOfferBase offer)
    {
      return Resources.Load<SpecialOfferView>("Content/Offers/" + offer.ViewId);
    }
  }
}
