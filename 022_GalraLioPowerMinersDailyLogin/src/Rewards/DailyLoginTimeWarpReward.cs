/*
 * Reward that grants a miner time warp of a set number of hours. The reward builds its description
 * from the duration and exposes a shop config that marks the price as free. Its task wraps that
 * config in a time warp shop item, prepares it with the injected shop, and buys it through the
 * shop's normal purchase call.
 */
using System;
using Fenradex.DailyLogin;
using strange.extensions.injector.api;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.DailyLogin.Rewards
{
    public sealed class DailyLoginTimeWarpReward : BaseDailyLoginReward
    {
        public int DurationInHours
        {
            get;
            set;
        }

        public override string IconId
        {
            get
            {
                return $"daily.login.TimeWarp";
            }
        }

        public override string Description
        {
            get
            {
                // Durations of 24 hours or more are shown in days, otherwise in hours. For
                // example, 48 gives the days label with 2, 36 the days label with 1.5, and 12 the
                // hours label with 12.
                TimeSpan timeSpan = TimeSpan.FromHours(DurationInHours);
                // ReSharper disable once ConvertIfStatementToReturnStatement
                if (timeSpan.TotalDays >= 1)
                    return L10n.Localize("labelMinerTimeWarpShopItemDescDays", timeSpan.TotalDays);

                return L10n.Localize("labelMinerTimeWarpShopItemDescHours", timeSpan.TotalHours);
            }
        }

        public override DailyLoginRewardTask GenerateTask()
        {
            return new DailyLoginTimeWarpRewardTask(this);
        }

        /// <summary>
        /// A new config is built on each read, so it always reflects the current DurationInHours.
        /// </summary>
        public MinerTimeWarpShopConfig TimeWarp => new MinerTimeWarpShopConfig
                                                   {
                                                           Price = new ItemPriceConfig
                                                                   {
                                                                           IsFree = true
                                                                   },
                                                           MinerTimeWarpDurationInHours = DurationInHours
                                                   };
    }

    internal sealed class DailyLoginTimeWarpRewardTask : BaseDailyLoginRewardTask<DailyLoginTimeWarpReward>
    {
        [Inject]
        public IShop Shop
        {
            private get;
            set;
        }

        public DailyLoginTimeWarpRewardTask(DailyLoginTimeWarpReward reward)
                : base(reward)
        {
        }

        protected override void GiveInternal()
        {
            // The result of TryBuy is not checked, so GiveInternal gives no sign of whether the
            // purchase went through.
            Shop.TryBuy(Shop.PrepareItem(new MinerTimeWarpShopItem(RewardData.TimeWarp)));
        }
    }
}
