/*
 * Strange signal whose listeners receive the completed Town.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class TownCompleted : Signal<Town>
    {
    }
}
