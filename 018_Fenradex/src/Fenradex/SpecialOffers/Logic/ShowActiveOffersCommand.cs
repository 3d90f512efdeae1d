/*
 * Opens a special-offer window for the first active starter-pack or promo-bundle offer and keeps
 * the command retained until that window starts closing.
 */
using System.Linq;
using Fenradex.StarterPack.Views.Windows;
using strange.extensions.command.impl;
using GalraLio.MyGym.Logic.SpecialOffers;
using LanvoVel.Shared.Ui;

namespace Fenradex.SpecialOffers.Logic
{

    public class ShowActiveOffersCommand : Command
    {
        [Inject]
        public IOffersProvider OffersProvider { get; set; }

        [Inject]
        public UiBuilder UiBuilder { get; set; }

        public override void Execute()
        {
            // The first match follows the provider's order, which for SpecialOffersProvider is
            // Type first, then descending Priority.
            var activeOffer = OffersProvider
                .GetAvailableOffersByType(OfferType.StarterPack, OfferType.PromoBundle)
                .FirstOrDefault();

            if (activeOffer == null)
            {
                return;
            }
            
            Retain();

            var window = UiBuilder.CreateWindowWithOptions<SpecialOfferWindow>(new SpecialOfferWindowOptions
            {
                Offer = activeOffer
            });
            
            window.Closing += Release;
        }
    }
}
