/*
 * Converts a StarReward to StarRewardData and back, carrying only the amount; the attribute
 * registers this converter for reward data.
 */
using GalraLio.MyGym.Logic.Rewards.Data;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    [RegisterRewardDataConverter]
    public sealed class StarRewardDataConverter :
        RewardDataConverter<StarReward, StarRewardData>
    {
        protected override StarRewardData CreateData(StarReward reward) => new StarRewardData(reward.Amount);

        protected override StarReward CreateObject(StarRewardData rewardData) => new StarReward(rewardData.Amount);
    }
}
