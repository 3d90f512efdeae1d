/*
 * Strange signal that TownsManager dispatches with the town it has just made current.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class TownLoaded : Signal<Town>
    {
    }
}
