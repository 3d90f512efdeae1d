/*
 * Reports balloon offers that the player accepts or refuses as a single "Balloon" analytics event.
 * Both signal handlers go through SendBalloonEvent and differ only in the userAction value: the
 * offer's Id on accept, and the fixed text "Refused" on refusal.
 */
using System.Collections.Generic;
using Fenradex.Analytics;
using strange.extensions.signal.impl;
using GalraLio.PowerMiners.Game.Miners.Bonuses;

namespace GalraLio.PowerMiners.Analytics.Miners
{
    internal sealed class BalloonEventsRouter : BaseAnalyticEventsRouter
    {
        [Inject]
        public BalloonOfferAccepted BalloonOfferAccepted { private get; set; }
        
        [Inject]
        public BalloonOfferRefused BalloonOfferRefused { private get; set; }
        
        protected override void Subscribe()
        {
            BalloonOfferAccepted.AddListener(OnBalloonOfferAccepted);
            BalloonOfferRefused.AddListener(OnBalloonOfferRefused);
        }
        
        protected override void Unsubscribe()
        {
            // The null checks let unsubscribing go ahead even when a signal was never injected.
            BalloonOfferAccepted?.RemoveListener(OnBalloonOfferAccepted);
            BalloonOfferRefused?.RemoveListener(OnBalloonOfferRefused);
        }

        private void OnBalloonOfferAccepted(BalloonOffer balloonOffer)
        {
            SendBalloonEvent(balloonOffer.Id);
        }

        private void OnBalloonOfferRefused(BalloonOffer balloonOffer)
        {
            SendBalloonEvent("Refused");
        }

        private void SendBalloonEvent(string userAction)
        {
            // Copying the base fields into a fresh dictionary lets the indexer set userAction
            // without changing the dictionary that GetBaseEvents returned.
            var events = new Dictionary<string, object>(GetBaseEvents());
            events["userAction"] = userAction;
            Analytics.TrackGameEvent("Balloon", events);
        }
    }
}
