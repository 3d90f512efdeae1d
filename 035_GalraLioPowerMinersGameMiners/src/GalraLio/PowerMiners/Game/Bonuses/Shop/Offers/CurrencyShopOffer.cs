/*
 * A shop offer that grants a fixed currency amount. Its description is that amount, and buying it
 * hands the currency to the injected rewarder.
 */
using Fenradex.Shop.Offers;
using Fenradex.Shop.Offers.Domain;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Bonuses.Shop.Offers
{
    public class CurrencyShopOffer : OfferItem
    {
        /// <summary>
        /// The currency and amount granted on purchase. It is set once in the constructor.
        /// </summary>
        private readonly ICurrency value;

        [Inject]
        public IRewarder Rewarder { get; set; }

        public CurrencyShopOffer(
            string id,
            string iconId,
            ICurrency value,
            DropRate dropRate,
            ItemPrice price,
            int count
        ) : base(id, iconId, dropRate, price, count)
        {
            this.value = value;
        }

        /// <summary>
        /// Shows only the raw amount, for example "250", with no currency name.
        /// </summary>
        public override string Description => this.value.Amount.ToString();

        public override void Give()
        {
            // Tags the reward with the source string "CoolStuffOffer". Rewarder is an injected
            // property, so Give depends on injection having run after construction.
            this.Rewarder.GiveReward(new CurrencyReward(value, "CoolStuffOffer"));
        }
    }
}
