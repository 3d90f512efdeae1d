/*
 * Counts purchases of building shop items whose building config name contains the configured text.
 * It can start only when the towns feature is available. While subscribed, it listens to shop
 * purchases and increments progress once per matching purchase.
 */
using Fenradex.Core.Features;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Towns;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Achievements.Towns
{
    public sealed class AchievementBuildingUpgradeTask: AchievementBaseTask<AchievementBuildingUpgradeTaskData>
    {
        [Inject]
        public ShopItemBought ShopItemBought { private get; set; }

        [Inject]
        public IFeatureSet FeatureSet { private get; set; }

        public override bool CanStarted => FeatureSet.GetFeature<TownsFeature>().IsAvailable;

        protected internal override void Subscribe()
        {
            base.Subscribe();
            ShopItemBought.AddListener(OnShopItemBought);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            ShopItemBought?.RemoveListener(OnShopItemBought);
        }

        private void OnShopItemBought(ShopItemBoughtArgs shopItem)
        {
            // Null args and any other item type are ignored.
            if (!(shopItem?.Item is BuildingShopItem item))
            {
                return;
            }

            // string.Contains is ordinal and case-sensitive, so "Mine" matches "MineLarge" but not
            // "mine".
            if (item.Building.Config.Name.Contains(Data.BuildingName))
            {
                IncrementProgress();
            }
        }

        protected internal override string GenerateDescription() => L10n.Localize("achievementBuildingUpgrade", Data.BuildingName, Data.Progress);
    }
}
