/*
 * Saved form of a crate: only its miner's save data.
 */
namespace GalraLio.PowerMiners.Game.Miners.Crates
{
    public class CrateSaveData
    {
        public MinerSaveData Miner { get; set; }
    }
}
