/*
 * Save metadata holding the highest town index and a miner level, used to pick the better of two
 * saves: a higher town wins, ties fall to the higher miner level, and full ties report equality.
 */
using GalraLio.PowerMiners.Game.Saves.Data;

namespace GalraLio.PowerMiners.Game.Towns.Logic.Saves
{
    public class BiggestTownAndMinerSaveMeta : SaveMeta<BiggestTownAndMinerSaveMeta>
    {
        public int Town { get; set; }
        public int Miner { get; set; }

        protected override bool IsEqualToInternal(BiggestTownAndMinerSaveMeta typedMeta) => 
            Town == typedMeta.Town && Miner == typedMeta.Miner;

        /// <summary>
        /// For example, Town 3 with Miner 5 beats Town 2 with Miner 9, because towns are compared
        /// first.
        /// </summary>
        protected override CompareResult CompareToInternal(BiggestTownAndMinerSaveMeta typedMeta)
        {
            if (Town != typedMeta.Town)
            {
                var best = Town > typedMeta.Town ? this : typedMeta;
                return new CompareResult{BestOne = best};
            }

            if (Miner != typedMeta.Miner)
            {
                var best = Miner > typedMeta.Miner ? this : typedMeta;
                return new CompareResult{BestOne = best};
            }

            return new CompareResult {AreEqual = true};
        }
    }
}
