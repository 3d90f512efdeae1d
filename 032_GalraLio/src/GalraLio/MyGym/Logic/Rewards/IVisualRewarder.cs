/*
 * Contract for reward visuals: granting through particles, a popup listing rewards at a position
 * and scale, a particle explosion, and per-reward visual options.
 */
using UnityEngine;

namespace GalraLio.MyGym.Logic.Rewards
{
    public interface IVisualRewarder
    {
        void GiveRewardWithParticles(RewardOptions options);
        void ShowRewardsPopup(Vector3 position, float scale, params Reward[] rewards);
        void ShowParticlesExplosion(Reward reward, Vector3 position); 
        View.Rewards.RewardVisualOptions PrepareVisualOptionsFor(Reward reward);
    }
}
