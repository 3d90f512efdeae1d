/*
 * Typed base for reward converters: the public interface methods check the runtime type or cast to
 * the generic types, then pass the call to the two abstract typed methods that subclasses
 * implement.
 */
namespace GalraLio.MyGym.Logic.Rewards.Data
{
    public abstract class RewardDataConverter<TReward, TRewardData> : IRewardDataConverter where TReward : Reward where TRewardData : RewardData
    {
        public bool CanConvertData(Reward reward)
        {
            return reward is TReward;
        }

        public RewardData CreateData(Reward reward)
        {
            // The factory calls this only after CanConvertData matched the same reward, so there
            // the cast yields a TReward.
            return CreateData(reward as TReward);
        }

        public bool CanConvertObject(RewardData rewardData)
        {
            return rewardData is TRewardData;
        }

        public Reward CreateObject(RewardData rewardData)
        {
            // The factory calls this only after CanConvertObject matched, so there the cast yields
            // a TRewardData.
            return CreateObject(rewardData as TRewardData);
        }

        protected abstract TRewardData CreateData(TReward reward);
        protected abstract TReward CreateObject(TRewardData rewardData);
    }
}
