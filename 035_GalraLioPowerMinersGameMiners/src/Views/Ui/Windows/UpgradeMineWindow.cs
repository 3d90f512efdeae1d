using GalraLio.PowerMiners.Game.Miners.Production;
using LanvoVel.Shared.Ui.Windows;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    /// <summary>
    /// Upgrade screen for a mine's mining zone, showing how many miners work there now and after
    /// the upgrade.
    /// </summary>
    [WindowMeta("UpgradeMineWindow")]
    [Binding]
    public class UpgradeMineWindow : UpgradeWindow
    {
        private string oldCapacity;
        private string newCapacity;
        private MiningZone zone;

        [Binding]
        public string OldCapacity
        {
            get { return oldCapacity; }
            set
            {
                if (string.Equals(oldCapacity, value)) return;
                oldCapacity = value;
                OnPropertyChanged(nameof(OldCapacity));
            }
        }

        [Binding]
        public string NewCapacity
        {
            get { return newCapacity; }
            set
            {
                if (string.Equals(newCapacity, value)) return;
                newCapacity = value;
                OnPropertyChanged(nameof(NewCapacity));
            }
        }

        protected override int GetLevel() => zone.Level;

        protected override int GetMaxLevel() => zone.MaxLevel;

        protected override void Prepare()
        {
            // Options.ShopItem must be an UpgradeMineCapacityShopItem; zone is read by GetLevel
            // and GetMaxLevel, so it is set before base.Prepare runs.
            zone = ((UpgradeMineCapacityShopItem) Options.ShopItem).Mine.MiningZone;

            base.Prepare();

            OldCapacity = zone.Capacity.ToString();
        }

        protected override void PrepareUpgradePlate()
        {
            NewCapacity = zone.Mine.Config.GetCapacityAfterUpgradeOf(zone).ToString();
        }
    }
}
