/*
 * Signal carrying a single Building to its listeners.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class BuildingTapped : Signal<Building>
    {
    }
}
