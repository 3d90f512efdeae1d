/*
 * Supplies the mine bonus shop with its three offers, built from the CoolStuff section of the
 * mining config.
 */
using System.Collections.Generic;
using Fenradex.Shop.Offers;
using GalraLio.PowerMiners.Game.Miners.Configs;

namespace GalraLio.PowerMiners.Game.Bonuses.Shop.Offers
{
    public sealed class MineBonusShopOffersGenerator : IShopOffersGenerator
    {
        private readonly List<OfferItem> items = new List<OfferItem>();

        [Inject]
        public MiningConfig Config { get; set; }

        /// <summary>
        /// Runs as a lazy iterator. The config is read, and ToOffer called, only when the sequence
        /// is enumerated, and again on each enumeration. Offers always come in this order: two
        /// currency offers, then the free miner offer.
        /// </summary>
        public IEnumerable<OfferItem> Generate()
        {
            var config = Config.CoolStuff;

            yield return config.FirstCurrencyOffer.ToOffer();
            yield return config.SecondCurrencyOffer.ToOffer();
            yield return config.FreeMinerOffer.ToOffer();
        }
    }
}
