/*
 * An upgrade window specialized for a mine's conveyor, showing its production rate at the current
 * and the next level. Prepare takes the conveyor from the shop item in the options and then runs
 * the base preparation. GetLevel and GetMaxLevel report the conveyor's level range to the base
 * UpgradeWindow. PrepareUpgradePlate fills the next-level rate.
 */
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.Shared.Ui.Windows;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    [WindowMeta("UpgradeConveyorWindow")]
    [Binding]
    public class UpgradeConveyorWindow : UpgradeWindow
    {
        private string oldProduction;
        private string newProduction;
        private MineConveyor conveyor;

        [Inject]
        public IGameParameterProvider GameParameterProvider { get; set; }

        [Binding]
        public string OldProduction
        {
            get
            {
                return oldProduction;
            }

            set
            {
                if (string.Equals(oldProduction, value))
                {
                    return;
                }

                oldProduction = value;
                OnPropertyChanged(nameof(OldProduction));
            }
        }

        [Binding]
        public string NewProduction
        {
            get
            {
                return newProduction;
            }

            set
            {
                if (string.Equals(newProduction, value))
                {
                    return;
                }

                newProduction = value;
                OnPropertyChanged(nameof(NewProduction));
            }
        }

        protected override int GetLevel()
        {
            return conveyor.Level;
        }

        protected override int GetMaxLevel()
        {
            return conveyor.MaxLevel;
        }

        protected override void Prepare()
        {
            // The conveyor is set before base.Prepare, so any override the base calls already
            // reads it; a shop item of another type makes this cast throw InvalidCastException.
            conveyor = ((UpgradeConveyorShopItem)Options.ShopItem).Mine.Conveyor;

            base.Prepare();

            // Casts the per-second rate to Amount so it uses Amount's text form, followed by "/s".
            OldProduction = $"{(Amount)conveyor.ProductionPerSecond}/s";
        }

        protected override void PrepareUpgradePlate()
        {
            // Computes the rate one level above the current one, so a conveyor at level 3 shows
            // its level-4 production.
            NewProduction = $"{(Amount)conveyor.ProductionPerSecondAtLevel(conveyor.Level + 1)}/s";
        }
    }
}
