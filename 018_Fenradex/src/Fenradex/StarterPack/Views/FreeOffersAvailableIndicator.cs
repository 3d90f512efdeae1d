/*
 * Shows a "free_offers" badge count on the sibling NotificationIcon. The count adds shop offers
 * that are free and still in stock to the special offers activated while this view lives. Start
 * waits for the game to start, then subscribes to the offer-accepted, offer-status, special-offer
 * activation and deactivation signals and does a first Refresh. Every signal ends in the same
 * recount, and OnDestroy removes the same four listeners.
 */
using System.Collections.Generic;
using System.Linq;
using Fenradex.Game.Flow;
using Fenradex.Shop.Offers;
using Fenradex.Shop.Offers.Logic;
using Fenradex.SpecialOffers.Logic;
using strange.extensions.mediation.impl;
using GalraLio.Shared.Ui.Components;
using GalraLio.MyGym.Logic.SpecialOffers;
using UnityEngine;

namespace Fenradex.StarterPack.Views
{    
    [RequireComponent(typeof(NotificationIcon))]
    public class FreeOffersAvailableIndicator : View
    {
        [Inject] public IShopOffersProvider  ShopOffersProvider  { get; set; }
        [Inject] public GameStartedAwaiter   GameStartedAwaiter   { get; set; }
        [Inject] public OfferAccepted        OfferAccepted        { get; set; }
        [Inject] public OfferStatusChanged   OfferStatusChanged   { get; set; }
        [Inject] public SpecialOfferActivated SpecialOfferActivated { private get; set; }
        [Inject] public SpecialOfferDeactivated SpecialOfferDeactivated { private get; set; }

        private NotificationIcon icon;
        /// <summary>
        /// Holds offers activated during this view's lifetime. As a set, it counts a repeated
        /// activation of the same offer once. It is filled only by the activation signal, so offers
        /// already active before Start are not in it.
        /// </summary>
        private readonly HashSet<SpecialOfferBase> sessionActivatedOffers = new HashSet<SpecialOfferBase>();

        protected override void Start()
        {
            base.Start();

            icon = GetComponent<NotificationIcon>();
            GameStartedAwaiter.OnGameStarted(() =>
            {
                OfferAccepted.AddListener(OnOfferAccepted);
                OfferStatusChanged.AddListener(Refresh);
                
                SpecialOfferActivated.AddListener(OnSpecialOfferActivated);
                SpecialOfferDeactivated.AddListener(OnSpecialOfferDeactivated);
                
                Refresh();
            });
        }

        private void OnOfferAccepted(OfferItem obj)
        {
            Refresh();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            OfferAccepted?.RemoveListener(OnOfferAccepted);
            OfferStatusChanged?.RemoveListener(Refresh);
            SpecialOfferActivated?.RemoveListener(OnSpecialOfferActivated);
            SpecialOfferDeactivated?.RemoveListener(OnSpecialOfferDeactivated);
        }

        private void OnSpecialOfferActivated(SpecialOfferBase offer)
        {
            sessionActivatedOffers.Add(offer);
            Refresh();
        }

        private void OnSpecialOfferDeactivated(SpecialOfferBase offer)
        {
            // Remove returns false for an offer never seen activated here, which skips the
            // recount.
            if (sessionActivatedOffers.Remove(offer))
                Refresh();
        }

        private void Refresh()
        {
            // Example: three current offers, two with ItemLeftCount above zero and a free price,
            // plus one session offer, give a badge of 3.
            var freeOffersCount = ShopOffersProvider.CurrentOffers.Count(item => item.ItemLeftCount > 0 && item.Price.IsFree);
            icon.Set("free_offers", freeOffersCount + sessionActivatedOffers.Count);
        }
    }
}
