/*
 * Contract for a balloon offer source that signals readiness, builds offers and hears each offer's
 * outcome.
 */
using System;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    public interface IBalloonOfferGenerator
    {
        event Action ReadyToPropose;
        bool IsReadyToGenerate { get; }
        void OnOfferAccepted(BalloonOffer offer);
        void OnOfferRefused(BalloonOffer offer);
        BalloonOffer Generate();
    }
}
