/*
 * Contract for miner collection sets: looks up miner ids by mine and order, finds sets and names,
 * tracks unseen miners and completes sets.
 */
using System.Collections.Generic;

namespace GalraLio.PowerMiners.Game.Miners.Collections
{
    public interface IMinersCollection
    {
        string GetMinerId(int mine, int order);
        List<MinersCollectionSet> GetAllSets();
        MinersCollectionSet GetSet(string id);
        MinersCollectionSet GetSetByMinerId(string id);
        string GetMinerName(string id);
        List<string> GetNewMiners();
        void MarkMinersAsSeen(List<string> miners);
        bool TryCompleteSet(string setId);
    }
}
