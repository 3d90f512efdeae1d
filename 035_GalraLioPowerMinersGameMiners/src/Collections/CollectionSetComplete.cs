/*
 * StrangeIoC signal whose single payload is a MinersCollectionSet.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners.Collections
{
    public class CollectionSetComplete : Signal<MinersCollectionSet>
    {
    }
}
