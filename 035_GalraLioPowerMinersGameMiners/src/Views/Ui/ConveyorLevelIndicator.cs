/*
 * Supplies the shared level-indicator logic with the current mine's conveyor: its level, its
 * maximum level and the shop item that upgrades it. The label therefore refreshes on
 * ConveyorLevelUpgraded, and the upgrade action opens UpgradeConveyorWindow.
 */
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    [Binding]
    public class ConveyorLevelIndicator : LevelIndicator<ConveyorLevelUpgraded, UpgradeConveyorWindow> {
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
            // Read on every call rather than cached, so after a mine switch the value follows the
            // newly current mine.
            return MinesManager.GetCurrentMine().Conveyor.Level;
        }


        protected override int GetMaxLevel() {
            return MinesManager.GetCurrentMine().Conveyor.MaxLevel;
        }


        /// <summary>
        /// First throws InvalidOperationException when no conveyor upgrade item is tied to the
        /// current mine; the match is by equality with the current mine.
        /// </summary>
        protected override ShopItem GetShopItem() {
            return Shop.GetAll<UpgradeConveyorShopItem>()
                      .First(shopItem => shopItem.Mine == MinesManager.GetCurrentMine());
        }
    }
}
