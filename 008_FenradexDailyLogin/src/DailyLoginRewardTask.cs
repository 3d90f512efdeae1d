/*
 * Abstract runnable reward; Give is awaited before a claim is recorded.
 */
using System.Threading.Tasks;
using Fenradex.DailyLogin.Domain;

namespace Fenradex.DailyLogin
{
    public abstract class DailyLoginRewardTask
    {
        public abstract DailyLoginReward Reward { get; }

        public abstract Task Give();
    }
}
