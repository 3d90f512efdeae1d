using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Config;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic
{
    /// <summary>
    /// Double income in one mine, for gems or an ad.
    /// </summary>
    public class DoubleIncomeShopItem : UncatalogedShopItem
    {
        private readonly Mine mine;

        [Inject]
        public DoubleIncomeConfig Config { get; set; }

        [Inject]
        public IDoubleIncomeProvider DoubleIncomeProvider { get; set; }

        public DoubleIncomeShopItem(Mine mine)
        {
            this.mine = mine;
        }

        public override string Id => $"double.income.{mine.Index}";

        public override ItemPrice CurrentPrice =>
            new ItemPrice(Config.General.GemsPrice.Of<Gems>()) { AvailableForAd = true, Placement = Config.General.Placement };

        public override void GiveToPlayer(BuyShopItemInfo info)
        {
            DoubleIncomeProvider.ActivateAt(mine);
        }
    }
}
