/*
 * A signal with no arguments, bound as a singleton by the bonuses installer.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    public class BonusInventoryUpdated : strange.extensions.signal.impl.Signal
    {
    }
}
