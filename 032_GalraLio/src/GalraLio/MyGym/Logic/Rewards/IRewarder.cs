/*
 * Contract for granting one or many rewards, given as bare Reward values or with RewardOptions.
 */
using System.Collections.Generic;

namespace GalraLio.MyGym.Logic.Rewards
{
    public interface IRewarder
    {
        void GiveReward(Reward reward);
        void GiveReward(RewardOptions rewardOptions);
        void GiveRewards(params Reward[] reward);
        void GiveRewards(List<RewardOptions> reward); 
    }
}
