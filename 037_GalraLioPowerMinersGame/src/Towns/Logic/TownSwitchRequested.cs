/*
 * Signal carrying the Town chosen as a switch target.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class TownSwitchRequested : Signal<Town>
    {
    }
}
