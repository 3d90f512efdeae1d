/*
 * Contract for a registry of reward converters: it picks the matching converter for a reward or
 * its data and returns the converted value.
 */
namespace GalraLio.MyGym.Logic.Rewards.Data
{
    public interface IRewardDataFactory
    {
        void RegisterConverter<TReward, TRewardData>(RewardDataConverter<TReward, TRewardData> converter) where TReward : Reward where TRewardData : RewardData;

        Reward CreateReward(RewardData rewardData);
        RewardData CreateData(Reward reward);
    }
}
