/*
 * Contract for one converter that maps a runtime reward object to its serializable data type and
 * back, with checks that tell a caller which kind of value it accepts.
 */
namespace GalraLio.MyGym.Logic.Rewards.Data
{
    public interface IRewardDataConverter
    {
        bool CanConvertData(Reward reward);

        RewardData CreateData(Reward reward);

        bool CanConvertObject(RewardData rewardData);

        Reward CreateObject(RewardData rewardData);
    }
}
