/*
 * A shop offer that drops a gold crate holding a miner into the current mine. The miner's level is
 * chosen from a table keyed by the mine's highest merged level. After the drop it asks the
 * carousel to switch to the mine plate.
 */
using System.Collections.Generic;
using System.Linq;
using Fenradex.Shop.Offers;
using Fenradex.Shop.Offers.Domain;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Views.Carousel;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Game.Bonuses.Shop.Offers
{
    public class MinerShopOffer : OfferItem
    {
        /// <summary>
        /// Maps the current mine's MergedMaximum to the level of miner to give.
        /// </summary>
        private readonly Dictionary<int, int> minerLevels;

        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public RequestCarouselSwitch RequestCarouselSwitch { get; set; }

        public MinerShopOffer(
            string id,
            string iconId,
            Dictionary<int, int> minerLevels,
            DropRate dropRate,
            ItemPrice price,
            int count
        ) : base(id, iconId, dropRate, price, count)
        {
            this.minerLevels = minerLevels;
        }

        /// <summary>
        /// Always a fixed localized text, whatever miner level the offer will grant.
        /// </summary>
        public override string Description => L10n.Localize("windowShopChestOffer");

        public override void Give()
        {
            var mergedMaximum = this.MinesManager.GetCurrentMine().MergedMaximum;

            // A missing key leaves level at 0. A key mapped to 0 has the same effect.
            this.minerLevels.TryGetValue(mergedMaximum, out var level);
            // Falls back to the largest level in the table. With {3:2, 5:4}, a MergedMaximum of 5
            // gives level 4, and 7 is not a key, so it also gives Max() = 4. An empty table makes
            // Max() throw InvalidOperationException.
            if (level == 0)
            {
                level = minerLevels.Values.Max();
            }

            // The crate is gold with origin CoolStuff. GetCurrentMine is called again here, so it
            // targets whatever mine is current at this moment.
            this.MinesManager.GetCurrentMine().DropCrate(new Miner(level), CrateType.Gold, CrateOrigin.CoolStuff, true);

            // Moves the carousel to the mine plate so the dropped crate is in view.
            this.RequestCarouselSwitch.Dispatch(CarouselPlateType.Mine);
        }
    }
}
