/*
 * Shop entry that grants currency amounts built from its config. When the config has a soft price,
 * its first entry sets the price and the id is derived from that currency. Otherwise the id is the
 * config's in-app id, and the price text comes from the store product's localized price. Buying
 * hands the first currency to the injected rewarder.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.Core.Wallet.Configs;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;
using Newtonsoft.Json.Linq;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;

namespace GalraLio.Core.Shop.Store
{
    public class CurrencyStoreItem : StoreItem
    {
        private readonly List<ICurrency> currencies;

        [Inject] public IRewarder Rewarder { get; set; }

        public override ItemPrice SoftPrice { get; }
        public override StoreItemType Type => StoreItemType.Consumable;
        public override string Id { get; }

        public CurrencyStoreItem(StoreItemConfig config) : base(config)
        {
            // Each config entry becomes the amount in its value, in the currency named by its key.
            currencies = config.Currencies.Select(pair => ((Amount)pair.Value).Of(pair.Key)).ToList();

            if (config.SoftPrice != null && config.SoftPrice.Any())
            {
                var pair = config.SoftPrice.First();

                SoftPrice = new ItemPrice(((Amount)pair.Value).Of(pair.Key));
                Id = $"soft.pack.[{SoftPrice.Currency}]";
            }
            else
            {
                Id = config.InAppId;
            }
        }

        /// <summary>
        /// True only for a single-currency pack whose currency is T; the grid panels use this to
        /// filter.
        /// </summary>
        public bool IsCurrencyItem<T>() where T : ICurrency => currencies.Count == 1 && currencies.First() is T;

        /// <summary>
        /// First throws if the config listed no currencies.
        /// </summary>
        public ICurrency Currency => currencies.First();

        public string PriceString
        {
            get
            {
                if (HasSoftPrice)
                {
                    return SoftPrice.Currency.AsText();
                }

                // Product is assigned by StoreInternal only after the store initializes, so this
                // needs initialization first.
                return Product.metadata.localizedPriceString;
            }
        }

        protected override void GiveInternal()
        {
            // Grants only Currency, the first listed amount; the reward's source string joins the
            // class name and Id.
            Rewarder.GiveReward(new RewardOptions
            {
                Reward = new CurrencyReward(Currency, $"{nameof(CurrencyStoreItem)}.{Id}")
            });
        }
    }
}
