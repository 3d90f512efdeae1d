/*
 * Wraps one Bonus as a shop item priced in gems that can also be taken for an ad. Buying it
 * dispatches BonusAccepted with the wrapped bonus, which InGameBonusesPlanner listens to.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    using GalraLio.Core.Shop;
    using GalraLio.MyGym.Logic.Currencies;
    using GalraLio.Utils;

    public class BalloonBonusShopItem : UncatalogedShopItem
    {
        private readonly Bonus bonus;

        [Inject] public Configs.MiningConfig Config { get; set; }

        [Inject] public BonusAccepted BonusAccepted { get; set; }

        public BalloonBonusShopItem(Bonus bonus)
        {
            this.bonus = bonus;
        }

        public override void GiveToPlayer(BuyShopItemInfo info) => BonusAccepted.Dispatch(bonus);

        public override string Id => $"balloon.bonus.{bonus.Type}";

        /// <summary>
        /// The placement depends on the bonus type: MultiplyEarnings maps to "Balloon_Earning", and
        /// every other type maps to "Balloon_Miners".
        /// </summary>
        public override ItemPrice CurrentPrice => new ItemPrice(Config.Bonuses.GemsPrice.Of<Gems>())
        {
            AvailableForAd = true,
            Placement = bonus.Type == BonusType.MultiplyEarnings ? "Balloon_Earning" : "Balloon_Miners"
        };
    }
}
