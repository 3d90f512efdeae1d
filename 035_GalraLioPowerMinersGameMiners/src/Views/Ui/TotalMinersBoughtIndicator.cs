/*
 * Returns, as text for the statistics indicator, the number of bought items the shop reports for
 * the ".Miner." argument.
 */
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Views.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    public class TotalMinersBoughtIndicator : StatisticsIndicator {
        [Inject]
        public IShop Shop { get; set; }


        protected override string GetValue() {
            return Shop.GetAmountOfBoughtItems(".Miner.").ToString();
        }
    }
}
