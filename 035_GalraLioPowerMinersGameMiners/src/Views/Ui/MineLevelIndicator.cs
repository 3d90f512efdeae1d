/*
 * Feeds the shared level-indicator logic with the current mine's mining zone: its level, its
 * maximum level and the capacity upgrade shop item. The label therefore updates on
 * MineLevelUpgraded, and the upgrade action opens UpgradeMineWindow.
 */
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    [Binding]
    public class MineLevelIndicator : LevelIndicator<MineLevelUpgraded, UpgradeMineWindow> {
        private IMinesManager minesManager;

        [Inject]
        public IMinesManager MinesManager {
            get => minesManager;
            set {
                if (Equals(minesManager, value)) {
                    return;
                }

                minesManager = value;
                OnPropertyChanged(nameof(MinesManager));
            }
        }


        protected override int GetLevel() {
            // Re-read on every call, so after a mine switch it reports the new current mine's
            // zone.
            return MinesManager.GetCurrentMine().MiningZone.Level;
        }


        protected override int GetMaxLevel() {
            return MinesManager.GetCurrentMine().MiningZone.MaxLevel;
        }


        protected override ShopItem GetShopItem() {
            // First throws InvalidOperationException when no capacity upgrade item belongs to the
            // current mine.
            return Shop.GetAll<UpgradeMineCapacityShopItem>()
                      .First(shopItem => shopItem.Mine == MinesManager.GetCurrentMine());
        }
    }
}
