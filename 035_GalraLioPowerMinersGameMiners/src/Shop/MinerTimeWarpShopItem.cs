/*
 * Sells a batch of idle coins equal to the mine's income over a configured number of hours. The
 * constructor copies the price, duration, icon and extra percent from config and builds the id
 * from the hours. GiveToPlayer recalculates the earnings first and then hands them out as a reward
 * tagged with the id. UpdateEarn can also be called on its own to refresh EarnCurrency before
 * purchase.
 */
using System;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Logic;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners.Shop
{
    public sealed class MinerTimeWarpShopItem : UncatalogedShopItem
    {
        //–– Injections
        [Inject] public IMineIncomeInPeriodCalculator IncomeCalculator { get; set; }
        [Inject] public IRewarder Rewarder { private get; set; }

        //–– Properties
        public ICurrency EarnCurrency { get; private set; } = CurrencyExt.Of<IdleCoins>(0);

        public MinerTimeWarpShopItem(MinerTimeWarpShopConfig config)
        {
            CurrentPrice = new ItemPrice(config.Price);
            EarnDuration = TimeSpan.FromHours(config.MinerTimeWarpDurationInHours);
            // A config of 4 hours gives the id "time.warp.4", so two configs with the same hours
            // share an id.
            Id = $"time.warp.{config.MinerTimeWarpDurationInHours}";
            IconId = config.IconId;
            ExtraValue = config.ExtraPercent;
        }

        public override string Id { get; }
        public string IconId { get; }
        public override ItemPrice CurrentPrice { get; }
        public int ExtraValue { get; }
        public TimeSpan EarnDuration { get; }

        public override void GiveToPlayer(BuyShopItemInfo info)
        {
            UpdateEarn();
            Rewarder.GiveReward(new CurrencyReward(EarnCurrency, Id));
        }

        public void UpdateEarn()
        {
            EarnCurrency = CurrencyExt.Of<IdleCoins>(IncomeCalculator.CalculateIncomeIn(EarnDuration));
        }
    }
}
