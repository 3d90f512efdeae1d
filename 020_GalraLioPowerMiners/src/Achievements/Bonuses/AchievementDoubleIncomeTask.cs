/*
 * Counts purchases of the double-income-everywhere shop item. It listens to shop purchases between
 * Subscribe and UnSubscribe, increments progress for each such item bought, and can always start.
 */
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Achievements.Bonuses
{
    public sealed class AchievementDoubleIncomeTask: AchievementBaseTask<AchievementDoubleIncomeTaskData>
    {
        [Inject]
        public ShopItemBought ShopItemBought { private get; set; }

        public override bool CanStarted => true;

        protected internal override void Subscribe()
        {
            base.Subscribe();
            ShopItemBought.AddListener(OnShopItemBought);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            // The null-conditional call keeps UnSubscribe from throwing if the signal was never
            // injected.
            ShopItemBought?.RemoveListener(OnShopItemBought);
        }

        private void OnShopItemBought(ShopItemBoughtArgs shopItemBoughtArgs)
        {
            // The match is by type, so a subclass of that shop item also counts.
            if (shopItemBoughtArgs.Item is DoubleIncomeEverywhereShopItem)
            {
                IncrementProgress();
            }
        }

        protected internal override string GenerateDescription() => L10n.Localize("achievementDoubleIncome", Data.Progress);
    }
}
