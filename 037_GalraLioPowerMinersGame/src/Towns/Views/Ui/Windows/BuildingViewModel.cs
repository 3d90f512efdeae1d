/*
 * Bindable view model for a building sold through the shop. Name, level text and progress
 * fractions are computed from the Building on every read, while image, price, passive bonus, the
 * stage list and the current and next stage are stored values. Because the computed properties
 * have no setters, the Building setter raises PropertyChanged for most of them, and FullRefresh
 * assigns Building to itself to push fresh values after the building changes. The constructor
 * stores the shop item and click action, runs FullRefresh, then starts the image load. Default
 * builds a placeholder with a default price and building and no shop item.
 */
using System;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using GalraLio.Core.Wallet.Views;
using GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Views.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    [Binding]
    public class BuildingViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the PropertyChanged event for a particular property.
        /// <param name="propertyName">The name of the property that changed.</param>
        /// </summary>
        [NotifyPropertyChangedInvocator]
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        [Binding]
        public bool IsCompleted => Building.Completed;

        [Binding]
        public Sprite Image
        {
            get { return image; }
            set
            {
                if (Equals(image, value)) return;
                image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        [Binding]
        public CurrencyViewModel Price
        {
            get { return price; }
            private set
            {
                if (Equals(price, value)) return;
                price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        [Binding]
        public string BuildingName => L10n.Localize(Building.Config.Name);

        /// <summary>
        /// For example, level 3 of 10 gives "3/10".
        /// </summary>
        [Binding]
        public string BuildingProgress => $"{Building.Level}/{Building.MaxLevel}";

        [Binding]
        public int Stage => Building.Level;

        [Binding]
        public string LevelString => L10n.Localize("labelLevel", Building.Level);

        [Binding]
        public bool IsBuilt => Building.Level > 0;

        [Binding]
        public bool BuiltAndUpgradable => IsBuilt && !IsCompleted;

        /// <summary>
        /// Casting to float avoids integer division: level 3 of 10 gives 0.3 rather than 0.
        /// </summary>
        [Binding]
        public float Progress => (float) Building.Level / Building.MaxLevel;

        [Binding]
        public bool CanBeUpgraded
        {
            get { return canBeUpgraded; }
            private set
            {
                if (canBeUpgraded == value) return;
                canBeUpgraded = value;
                OnPropertyChanged(nameof(CanBeUpgraded));
            }
        }

        [Binding]
        public ObservableList<BuildingStageViewModel> Stages
        {
            get { return stages; }
            private set
            {
                if (Equals(stages, value)) return;
                stages = value;
                OnPropertyChanged(nameof(Stages));
            }
        }

        [Binding]
        public BuildingStageViewModel CurrentStage
        {
            get { return currentStage; }
            private set
            {
                if (Equals(currentStage, value)) return;
                currentStage = value;
                OnPropertyChanged(nameof(CurrentStage));
            }
        }

        [Binding]
        public BuildingStageViewModel NextStage
        {
            get { return nextStage; }
            private set
            {
                if (Equals(nextStage, value)) return;
                nextStage = value;
                OnPropertyChanged(nameof(NextStage));
            }
        }

        /// <summary>
        /// The setter has no equality check, so assigning the same building again still re-raises
        /// every computed property; Price, CanBeUpgraded and the stage properties are not included.
        /// </summary>
        [Binding]
        public Building Building
        {
            get { return building; }
            private set
            {
                building = value;

                OnPropertyChanged(nameof(IsCompleted));
                OnPropertyChanged(nameof(BuiltAndUpgradable));
                OnPropertyChanged(nameof(BuildingName));
                OnPropertyChanged(nameof(BuildingProgress));
                OnPropertyChanged(nameof(Stage));
                OnPropertyChanged(nameof(LevelString));
                OnPropertyChanged(nameof(IsBuilt));
                OnPropertyChanged(nameof(Progress));
                OnPropertyChanged(nameof(CurrentStageProgress));
                OnPropertyChanged(nameof(StagesProgress));
                OnPropertyChanged(nameof(Building));
            }
        }

        [Binding]
        public ContinuousBonusViewModel PassiveBonus
        {
            get { return passiveBonus; }
            private set
            {
                if (Equals(passiveBonus, value)) return;
                passiveBonus = value;
                OnPropertyChanged(nameof(PassiveBonus));
            }
        }

        [Binding]
        public float CurrentStageProgress
        {
            get
            {
                if (Building.Completed)
                    return 1;

                var current = Building.CurrentStage;
                // Mathf.InverseLerp clamps to 0..1; for example, current stage level 5, next stage
                // level 10 and building level 7 give 0.4.
                var next = Building.Stages[current.Stage]; // current.Stage is index origin 1  
                return Mathf.InverseLerp(current.Level, next.Level, Building.Level);
            }
        }

        [Binding]
        public float StagesProgress
        {
            get
            {
                var currentStage = Building.CurrentStage;
                if (currentStage.Stage == 0) // Not started
                    return 0;

                // Compares the stage objects themselves, not their numbers or levels.
                if (Building.CurrentStage == Building.MaxStage) // Full
                    return 1;

                // One entry is left out of the count, so four segments are used when there are
                // five stages.
                var stagesCount = Building.Stages.Count - 1;
                var previousStage = Building.Stages[currentStage.Stage];

                var lvlFrom = currentStage.Stage == -1 ? currentStage.Level - 1 : currentStage.Level;

                var stageProgress = Mathf.InverseLerp(lvlFrom, previousStage.Level, Building.Level);
                // For example, with five stages (four segments), stage 2 and half-way stage
                // progress give (2 - 1 + 0.5) / 4 = 0.375.
                return (currentStage.Stage - 1 + stageProgress) / stagesCount;
            }
        }

        [Binding]
        public void OnClick()
        {
            // The Default instance has no click action, so clicking it does nothing.
            clickAction?.Invoke(shopItem);
        }
        
        /// <summary>
        /// Default never calls FullRefresh or LoadImages; its shop item and image provider stay
        /// null.
        /// </summary>
        public static BuildingViewModel Default()
        {
            return new BuildingViewModel
            {
                Price = CurrencyViewModel.Default,
                Building = Building.Default()
            };
        }

        private Sprite image = Icons.NullImage;
        private CurrencyViewModel price;
        private bool canBeUpgraded;
        private ObservableList<BuildingStageViewModel> stages = new ObservableList<BuildingStageViewModel>();
        private BuildingStageViewModel currentStage;
        private BuildingStageViewModel nextStage;
        private Building building;
        private ContinuousBonusViewModel passiveBonus;
        private readonly BuildingShopItem shopItem;
        private readonly IBuildingImageProvider provider;
        private Action<BuildingShopItem> clickAction;

        private BuildingViewModel()
        {
        }

        public BuildingViewModel(BuildingShopItem shopItem,
            IBuildingImageProvider buildingImageProvider, Action<BuildingShopItem> clickAction)
        {
            this.shopItem = shopItem;
            this.clickAction = clickAction;
            // The provider is assigned before FullRefresh because FullRefresh passes it to each
            // new stage view model.
            Building = shopItem.Building;
            provider = buildingImageProvider;

            FullRefresh();
            LoadImages();
        }

        /// <summary>
        /// Image is updated when the provider's task completes, after the constructor has returned.
        /// </summary>
        private async void LoadImages()
        {
            Image = await provider.GetImageFor(Building);
        }

        public void FullRefresh()
        {
            // The price model is created once and then refreshed in place, so views bound to it
            // keep the same object.
            if (Price == null)
                Price = new CurrencyViewModel(shopItem.CurrentPrice.Currency);
            else
                Price.RefreshWith(shopItem.CurrentPrice.Currency);

            // Update passive bonus
            var futureBonus = Building.GetPassiveBonusAtNextLevel();
            // With no current bonus, the next-level bonus is shown as the main bonus with nothing
            // to compare; otherwise the current bonus is shown with the next-level one as its
            // future value.
            if (Building.CurrentPassiveBonus == null)
            {
                PassiveBonus =
                    new ContinuousBonusViewModel(futureBonus, bonus => { }, null);
            }
            else
            {
                PassiveBonus = new ContinuousBonusViewModel(Building.CurrentPassiveBonus, bonus => { }, futureBonus);
            }


            // Refresh building model
            Building = Building;

            // Sets only the affordability flag; the price itself was already refreshed at the top
            // of this method.
            RefreshPrice();
        
            // Creating available stages
            
            Stages.Clear();
            
            // The list is rebuilt on every refresh, and each new stage model starts its own image
            // load.
            foreach (var stage in Building.Stages)
                Stages.Add(new BuildingStageViewModel(Building, stage, provider));
            
            // CurrentStage becomes null when no entry has the building's current stage number.
            CurrentStage = Stages.FirstOrDefault(model => model.Stage == Building.CurrentStage.Stage);
            // At the last stage no entry is numbered one higher, so NextStage falls back to a new
            // Default (stage 1, level 1).
            NextStage = Stages.FirstOrDefault(model => model.Stage == (Building.CurrentStage.Stage + 1)) ??
                        BuildingStageViewModel.Default;
        }
        
        /// <summary>
        /// CanBeUpgraded follows the shop item's Affordable value and raises PropertyChanged only
        /// when it changes.
        /// </summary>
        public void RefreshPrice()
        {
            CanBeUpgraded = shopItem.Affordable;
        }
    }
}
