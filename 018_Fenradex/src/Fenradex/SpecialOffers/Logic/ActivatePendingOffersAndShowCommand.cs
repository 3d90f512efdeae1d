/*
 * Strange command that approves activation of every pending offer from the provider, then opens a
 * special-offer window for the first one, if there is any.
 */
using System.Linq;
using Fenradex.StarterPack.Views.Windows;
using strange.extensions.command.impl;
using GalraLio.MyGym.Logic.SpecialOffers;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace Fenradex.SpecialOffers.Logic
{
    
    public class ActivatePendingOffersAndShowCommand : Command
    {
	    [Inject]
	    public IOffersProvider OffersProvider { get; set; }
	    
	    [Inject]
	    public UiBuilder UiBuilder { get; set; }

        public override void Execute()
        {
            Debug.Log($"Activate pending offers...");
            
            var pendingOffers = OffersProvider.FetchPendingOffers();
            
            foreach (var offer in pendingOffers)
            {
                offer.ApproveActivation();
            }

            // Only the first pending offer in the provider's list order gets a window; the others
            // are activated without being shown.
            var offerToShow = pendingOffers.FirstOrDefault();

            if (offerToShow == null)
            {
                return;
            }
            
            // Retain keeps the command running after Execute returns, and Release on the window's
            // Closing event ends it.
            Retain();

            var window = UiBuilder.CreateWindowWithOptions<SpecialOfferWindow>(new SpecialOfferWindowOptions
            {
                Offer = offerToShow
            });
            
            window.Closing += Release;
        }
    }
}
