/*
 * Performs the same activation step as ActivatePendingOffersAndShowCommand but opens no window, so
 * the command finishes when Execute returns.
 */
using Fenradex.StarterPack.Views.Windows;
using strange.extensions.command.impl;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace Fenradex.SpecialOffers.Logic
{
    public class ActivatePendingOffersCommand : Command
    {
	    [Inject]
	    public IOffersProvider OffersProvider { get; set; }
	    
	    [Inject]
	    public UiBuilder UiBuilder { get; set; }

        public override void Execute()
        {
            Debug.Log($"Activate pending offers...");
            
            // With SpecialOffersProvider this is a fresh list, so approving offers inside the loop
            // never changes the collection being iterated.
            var pendingOffers = OffersProvider.FetchPendingOffers();
            
            foreach (var offer in pendingOffers)
            {
                offer.ApproveActivation();
            }
        }
    }
}
