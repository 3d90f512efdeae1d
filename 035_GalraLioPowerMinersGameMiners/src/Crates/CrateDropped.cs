/*
 * Signal whose one argument bundles a crate and its origin.
 */
using strange.extensions.signal.impl;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Views.Game;

namespace GalraLio.PowerMiners.Game.Miners.Crates
{
    public class CrateDropped : Signal<CrateDroppedArgs>
    {
    }

    public class CrateDroppedArgs
    {
        public Crate Crate { get; set; }
        public CrateOrigin Origin { get; set; }
    }
}
