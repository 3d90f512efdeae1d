/*
 * Signal carrying a bonus that was bought but is not yet activated.
 */
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class BonusBecomePending : Signal<Bonus>
    {
    }
}
