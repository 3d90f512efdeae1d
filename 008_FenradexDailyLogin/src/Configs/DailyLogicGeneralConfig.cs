/*
 * Holds daily login settings; the Rewards array's order and length define the claim cycle.
 */
using Fenradex.DailyLogin.Domain;

namespace Fenradex.DailyLogin.Configs
{
    public sealed class DailyLogicGeneralConfig
    {
        public long RewardFrequencyInSec { get; set; }

        public DailyLoginReward[] Rewards { get; set; }
    }
}
