/*
 * Signals that carry the Bonus the player accepted or refused.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    public class BonusAccepted : strange.extensions.signal.impl.Signal<Bonus>
    {
    }

    public class BonusRefused : strange.extensions.signal.impl.Signal<Bonus>
    {
    }
}
