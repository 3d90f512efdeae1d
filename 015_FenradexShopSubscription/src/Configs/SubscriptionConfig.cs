/*
 * Remote configuration for the subscription, read from the "subscription" key: the store id, the
 * miner level that unlocks it, the gem reward and its period, and the boost percentages.
 */
using GalraLio.Data.RemoteConfiguration;

namespace Fenradex.Shop.Subscription.Configs
{
    public sealed class SubscriptionConfig
    {
        [ConfigJsonProperty(Key = "subscription")]
        public SubscriptionGeneralConfig General { get; set; }
    }

    public sealed class SubscriptionGeneralConfig
    {
        public string InAppId { get; set; }

        public int MinerLvl { get; set; }

        public int GemsReward { get; set; }

        /// <summary>
        /// Seconds that must pass between claimable gem rewards.
        /// </summary>
        public long RewardFrequencyInSec { get; set; }

        public int OfflineEarningsPercents { get; set; }

        public int MinerSpeedPercents { get; set; }

        public int BonusDurationPercents { get; set; }
    }
}
