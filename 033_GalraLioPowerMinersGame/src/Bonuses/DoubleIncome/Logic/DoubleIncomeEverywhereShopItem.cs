/*
 * A shop item that, when bought, turns on double income at every mine unlocked at that moment. Its
 * price is read from the config on each access: a gem amount that can also be paid by watching an
 * ad at the configured placement.
 */
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Config;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic
{
    public class DoubleIncomeEverywhereShopItem : UncatalogedShopItem
    {
        [Inject]
        public DoubleIncomeConfig Config { get; set; }

        [Inject]
        public IDoubleIncomeProvider DoubleIncomeProvider { get; set; }

        [Inject]
        public IUnlockedMinesProvider MinesManager { get; set; }

        /// <summary>
        /// The unlocked mines are read once, at purchase time. A mine unlocked later is not
        /// activated by this call.
        /// </summary>
        public override void GiveToPlayer(BuyShopItemInfo info)
        {
            foreach (var mine in MinesManager.GetUnlockedMines())
            {
                DoubleIncomeProvider.ActivateAt(mine);
            }
        }

        public override string Id
        {
            get
            {
                return "double.income.everywhere";
            }
        }

        public override ItemPrice CurrentPrice
        {
            get
            {
                // A new ItemPrice is built on each read, so changes to the config show up in the
                // next price shown.
                return new ItemPrice(Config.General.GemsPrice.Of<Gems>()) { AvailableForAd = true, Placement = Config.General.DoubleIncomeEverywherePlacement };
            }
        }
    }
}
