using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// Carries the bonus and the scope it acts in (null: everywhere).
    /// </summary>
    public class BonusActivated : strange.extensions.signal.impl.Signal<Bonus, GameParametersScope>
    {
    }
}
