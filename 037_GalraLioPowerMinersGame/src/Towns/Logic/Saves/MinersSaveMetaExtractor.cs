/*
 * Builds save metadata from a save model: the highest saved town index, plus the MergedMaximum of
 * the mine whose index is the smaller of the highest town index and the highest mine index.
 */
using System;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Saves.Data;
using GalraLio.MyGym.Logic.Core.Saves.Data;

namespace GalraLio.PowerMiners.Game.Towns.Logic.Saves
{
    public class MinersSaveMetaExtractor : ISaveMetaExtractor
    {
        public SaveMeta GetMeta(SaveModel model)
        {
            int biggestTownIndex = model.Get<TownsSaveData>().Towns.Max(data => data.Index);
            int biggestMineIndex = model.Get<MinesSaveData>().Mines.Max(data => data.Index);
            // For example, towns up to 4 and mines up to 3 select mine 3; Max throws on an empty
            // list, and First throws when no mine has that index.
            var maxMine = Math.Min(biggestTownIndex, biggestMineIndex);
            var minerLevel = model.Get<MinesSaveData>().Mines.First(data => data.Index == maxMine).MergedMaximum;
            
            return new BiggestTownAndMinerSaveMeta
            {
                Town =  biggestTownIndex,
                Miner = minerLevel
            };
        }
    }
}
