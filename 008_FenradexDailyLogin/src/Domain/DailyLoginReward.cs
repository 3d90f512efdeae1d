/*
 * Config-side reward description that produces the runnable task for its slot.
 */
namespace Fenradex.DailyLogin.Domain
{
    public abstract class DailyLoginReward
    {
        public abstract DailyLoginRewardTask GenerateTask();
    }
}
