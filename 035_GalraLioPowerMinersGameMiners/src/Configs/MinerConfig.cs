/*
 * Balance values for one miner level, read from config.
 */
namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    public class MinerConfig
    {
        public int Level { get; set; }

        public int Gems { get; set; }

        public double Price { get; set; }

        public int Stars { get; set; }

        public double CoinsForFirstMerge { get; set; }

        public int GemsPrize { get; set; }

        public float Speed { get; set; }

        public double Performance { get; set; }

        /// <summary>
        /// Performance 10 with Speed 2 gives 5 per second. Performance may already have been scaled
        /// by MiningConfig.PostProcess when this is read.
        /// </summary>
        public double ProductionPerSecond => Performance / Speed;
    }
}
