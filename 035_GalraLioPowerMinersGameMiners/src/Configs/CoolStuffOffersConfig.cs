/*
 * Offer configs that become runtime shop offers. CoolStuffOffersConfig groups two currency offers
 * and one miner offer, all sharing the BasicOfferConfig fields. Each ToOffer builds its offer from
 * those fields. Only the currency offer rolls a chance to become a free single item.
 */
using GalraLio.PowerMiners.Game.Bonuses.Shop.Offers;
using System.Collections.Generic;
using System.Linq;
using GalraLio.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    public class CoolStuffOffersConfig
    {
        public CurrencyOfferConfig FirstCurrencyOffer { get; set; }
        public CurrencyOfferConfig SecondCurrencyOffer { get; set; }
        public FreeMinerConfig FreeMinerOffer { get; set; }
    }

    public abstract class BasicOfferConfig
    {
        public string ItemId { get; set; }
        public string IconId { get; set; }
        public int Quantity { get; set; }
        public Fenradex.Shop.Offers.Domain.DropRate DropRate { get; set; }
        public Core.Shop.ItemPriceConfig Price { get; set; }
        public float FreeItemProbability { get; set; }
    }

    public class CurrencyOfferConfig : BasicOfferConfig
    {
        /// Should only contain one currency
        public Dictionary<MyGym.Logic.Currencies.CurrencyType, double> Currencies { get; set; }

        public CurrencyShopOffer ToOffer()
        {
            // UnityEngine.Random.value lies in [0, 1] inclusive. A FreeItemProbability of 0.25
            // makes the offer free about a quarter of the time, and 1 or more always does.
            var isItemFree = UnityEngine.Random.value <= FreeItemProbability;
            var quantity = isItemFree
                ? 1
                : Quantity;

            // First throws if Currencies is empty, and only the first entry is used.
            var currency = Currencies.First();
            var price = new Core.Shop.ItemPrice(Price);
            if (isItemFree)
            {
                // A free roll changes two things: the quantity drops to 1 and MakeFree is applied
                // to the price.
                price.MakeFree();
            }
            
            return new CurrencyShopOffer(
                ItemId,
                IconId,
                currency.Value.Of(currency.Key),
                DropRate,
                price,
                quantity);
        }
    }

    public class FreeMinerConfig : BasicOfferConfig
    {
        public Dictionary<int, int> MinerLevels { get; set; }

        /// <summary>
        /// No free roll happens here. FreeItemProbability is ignored, and Quantity and price pass
        /// through as configured.
        /// </summary>
        public MinerShopOffer ToOffer()
        {
            return new MinerShopOffer(ItemId, IconId, MinerLevels, DropRate, new Core.Shop.ItemPrice(Price), Quantity);
        }
    }
}
