using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    /// <summary>
    /// Creates and finds the views of the current mine's miners, their placeholders and portraits.
    /// </summary>
    public interface IMinerViewProvider
    {
        MinerView SpawnMiner(Miner miner, Transform parent);
        void UnregisterView(MinerView view);
        void Unregister(MinerViewPlaceholder minerViewPlaceholder);
        /// <summary>
        /// Null when the miner has no view.
        /// </summary>
        MinerView GetView(Miner miner);
        MinerViewPlaceholder CreateMinerPlaceholder(Miner miner, Transform parent);
        MinerViewPlaceholder GetPlaceholder(Miner miner);
        MinerPortrait SpawnPortrait(string id, Transform parent = null);
        void DespawnPortrait(MinerPortrait prefab, string id);
    }
}
