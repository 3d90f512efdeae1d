/*
 * Consumable store item for one special offer's in-app purchase. When granted, GiveInternal pays
 * out the content's currencies, adds IdleCoins equal to mine income over the time-warp hours, then
 * marks the offer purchased. The offer comes from SetSpecialOffer and must be set before a grant.
 */
using System;
using System.Linq;
using GalraLio.Core.Shop.Store;
using GalraLio.PowerMiners.Game.Miners.Logic;
using GalraLio.MyGym.Logic.Common.Triggers;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;

namespace Fenradex.SpecialOffers.Logic.Store
{

    public class SpecialOfferStoreItem : StoreItem
    {
        [Inject]
        public IRewarder Rewarder { get; set; }

        [Inject]
        public IMineIncomeInPeriodCalculator IncomeCalculator { get; set; }
        
        public override string Id { get; }

        public override StoreItemType Type => StoreItemType.Consumable;

        private SpecialOffer offer;

        /// <summary>
        /// The id is the in-app product id from the config.
        /// </summary>
        public SpecialOfferStoreItem(string id) : base(null)
        {
            Id = id;
        }

        protected override void GiveInternal()
        {
            // A null currency list is skipped rather than treated as an error.
            var rewards = offer.Content.Currencies()?.ToList();

            if (rewards != null)
            {
                foreach (var reward in rewards)
                {
                    Rewarder.GiveReward(reward);       
                }
            }

            // Zero hours give no coins; 4 hours would reward four hours of computed income as
            // IdleCoins.
            if (offer.Content.TimeWarpDurationInHours > 0)
            {
                var income = IncomeCalculator.CalculateIncomeIn(TimeSpan.FromHours(offer.Content.TimeWarpDurationInHours));

                Rewarder.GiveReward(new CurrencyReward(income.Of<IdleCoins>(), "SpecialOfferContent", true));
            }
            
            // The offer is marked purchased only after all rewards have been handed out.
            offer.Purchase();
        }

        public void SetSpecialOffer(SpecialOffer offer)
        {
            this.offer = offer;
        }
    }
}
