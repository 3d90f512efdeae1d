/*
 * Picks one hint for the current mine, in priority order. First a merge hint for an idle pair of
 * same-level miners, then a tap hint for a working miner in such a pair. Next, when every
 * purchased cell holds a miner, a tap or remove hint for the lowest-level miner. Last, a waving or
 * send-to-mine hint for an idle miner, or null when nothing applies.
 */
using System.Collections.Generic;
using System.Linq;
using LanvoVel.Shared.Utils;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial.Hints
{
    class InGameHintProvider : IInGameHintProvider
    {
        [Inject]
        public IMinesManager MinesManager { get; set; }

        public InGameHint GetHint()
        {
            var mergibleMiners = GetMinersToMerge();
            var freeMergibleMiners = mergibleMiners.Where(tuple => !tuple.Item1.IsWorking && !tuple.Item2.IsWorking).ToList();

            if (freeMergibleMiners.Any())
            {
                var tuple = freeMergibleMiners.First();
                return new MergeHint(tuple.Item1, tuple.Item2);
            }

            // These are pairs where at least one miner is working. The tap hint points at the
            // working one, Item1 when both are working.
            var notMergibleButWorkingMiners = mergibleMiners.Except(freeMergibleMiners).ToList();
            if (notMergibleButWorkingMiners.Any())
            {
                var tuple = notMergibleButWorkingMiners.First();
                return new TapOnMinerHint(tuple.Item1.IsWorking ? tuple.Item1 : tuple.Item2);
            }

            var currentMine = MinesManager.GetCurrentMine();
            if (currentMine.PurchasedCells.Count == currentMine.Miners.Count)
            {
                //all purchased cells are occupied
                var miner = currentMine.Miners.OrderBy(miner => miner.Level).First();

                if (miner.IsWorking)
                {
                    return new TapOnMinerHint(miner);
                }

                return new RemoveMinerHint(miner);
            }

            var sortedFreeMiners = currentMine.Miners.Where(miner => !miner.IsWorking).OrderByDescending(miner => miner.Level).ToList();

            // While something occupies the mining zone, a random idle miner waves instead of being
            // sent to mine.
            if (currentMine.MiningZone.Occupied > 0 && sortedFreeMiners.Any())
            {
                return new MinerWavingHint(sortedFreeMiners.RandomElement());
            }

            if (sortedFreeMiners.Any())
            {
                return new SendMinerToMineHint(sortedFreeMiners.First());
            }

            return null;
        }

        List<(Miner, Miner)> GetMinersToMerge()
        {
            Mine currentMine = MinesManager.GetCurrentMine();
            List<(Miner, Miner)> gatheredMiners = new List<(Miner, Miner)>();

            var miners = currentMine.Miners.ToList();
            // Each unordered pair is compared once: 4 miners give 6 comparisons, and three level-2
            // miners yield three pairs.
            for (int i = 0; i < miners.Count - 1; i++)
            {
                for (int j = i + 1; j < miners.Count; j++)
                {
                    if (miners[i].Level == miners[j].Level)
                    {
                        gatheredMiners.Add((miners[i], miners[j]));
                    }
                }
            }

            return gatheredMiners;
        }
    }
}
