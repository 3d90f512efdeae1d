/*
 * Carries the special offer that a SpecialOfferWindow shows and sells.
 */
using GalraLio.MyGym.Logic.SpecialOffers;
using LanvoVel.Shared.Ui;

namespace Fenradex.StarterPack.Views.Windows
{
    public class SpecialOfferWindowOptions : IWindowOptions
    {
        public SpecialOffer Offer { get; set; }
    }
}
