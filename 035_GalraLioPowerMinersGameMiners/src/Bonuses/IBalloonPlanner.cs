/*
 * Contract for forcing a balloon proposal, optionally with a given offer and without animation.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    public interface IBalloonPlanner
    {
        void ForceBalloonProposition(BalloonOffer offer = null, bool animate = true);
    }
}
