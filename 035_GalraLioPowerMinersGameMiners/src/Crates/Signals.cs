/*
 * Signal carrying a miner, its crate, and whether that crate was opened manually.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners.Crates
{
    public class MinerSpawned : Signal<MinerSpawnedArgs>
    {
    }

    public class MinerSpawnedArgs
    {
        public Miner Miner { get; set; }
        public Crate Crate { get; set; }
        public bool CrateOpenedManually { get; set; }
    }
}
