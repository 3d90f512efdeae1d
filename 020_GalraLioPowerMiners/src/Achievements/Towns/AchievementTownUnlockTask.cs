/*
 * Completes when the configured town is unlocked. At game start it checks the town directly. If
 * the town is not yet unlocked, it starts listening to shop purchases and increments progress when
 * a town shop item for that index is bought. UnSubscribe removes both listeners.
 */
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Achievements.Towns
{
    public sealed class AchievementTownUnlockTask: AchievementBaseTask<AchievementTownUnlockTaskData>
    {
        [Inject]
        public ITownsManager TownsManager { private get; set; }

        [Inject]
        public ShopItemBought ShopItemBought { private get; set; }

        [Inject]
        public GameStarted GameStarted { private get; set; }

        public override bool CanStarted => true;

        protected internal override void Subscribe()
        {
            base.Subscribe();
            GameStarted.AddListener(OnGameStarted);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            GameStarted?.RemoveListener(OnGameStarted);
            // This listener exists only if OnGameStarted found the town locked.
            ShopItemBought?.RemoveListener(OnShopItemBought);
        }

        private void OnGameStarted()
        {
            var town = TownsManager.GetTownByIndex(Data.TownId);
            // A town index that is not found is treated like a locked town and falls through to
            // waiting for a purchase.
            if (town != null && town.Unlocked)
            {
                IncrementProgress();
            }
            else
            {
                ShopItemBought.AddListener(OnShopItemBought);
            }
        }

        private void OnShopItemBought(ShopItemBoughtArgs shopItem)
        {
            if (!(shopItem?.Item is TownShopItem item))
            {
                return;
            }

            // A TownShopItem with a null Town gives null, which never equals the int TownId.
            if (Data.TownId == item.Town?.Index)
            {
                IncrementProgress();
            }
        }

        protected internal override string GenerateDescription() => L10n.Localize("achievementTownUnlock", TownsManager.GetTownByIndex(Data.TownId)?.Name ?? string.Empty);
    }
}
