/*
 * Represents one slot in the reward cycle; the logic recomputes its claimed and active flags
 * whenever Items is read.
 */
namespace Fenradex.DailyLogin
{
    public sealed class DailyLoginItem
    {
        public readonly string Id;
        public readonly DailyLoginRewardTask RewardTask;

        public bool IsClaimed { get; internal set; }
        public bool IsActive { get; internal set; }

        internal DailyLoginItem(string id, DailyLoginRewardTask rewardTask)
        {
            Id = id;
            RewardTask = rewardTask;
        }
    }
}
