/*
 * View model for one building's row in the town bonuses window; it is built from the building's
 * shop item and must be injected before Prepare is called. Prepare creates the building model,
 * evaluates the optional purchasable active bonus, then the combined bonus, and then loads an
 * image asynchronously. The IsUsed flag links these steps: RefreshActiveBonus sets it from the
 * active bonus's state, and RefreshCumulativeBonus reads it to decide whether the active bonus is
 * added to the passive one. Purchases through TryActivateBonus and deactivation notices both
 * update IsUsed and recompute the combined bonus.
 */
namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    using System;
    using System.ComponentModel;
    using Bonuses.Views.Ui.Windows;
    using Core.Shop;
    using JetBrains.Annotations;
    using Logic;
    using Miners.Bonuses;
    using Miners.Parameters;
    using Miners.Views.Ui.Windows;
    using Shop;
    using GalraLio.PowerMiners.Views.Carousel;
    using GalraLio.Shared.Localization;
    using GalraLio.Shared.Views.Ui;
    using GalraLio.Utils;
    using UnityEngine;
    using UnityWeld.Binding;

    [Binding]    
    public class TownBonusViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Filled by the injector; Prepare, RefreshCumulativeBonus and LoadImages use these, so
        /// injection has to come before Prepare.
        /// </summary>
        [Inject] public IBuildingImageProvider BuildingImageProvider { get; set; }
        [Inject] public IGameParameterProvider GameParameterProvider { get; set; }
        [Inject] public IShop Shop { get; set; }
        [Inject] public IBonusActivator Activator { get; set; }
        [Inject] public RequestCarouselSwitch RequestCarouselSwitch { get; set; }

        [Binding]
        public string BuildToUseString
        {
            get
            {
                // Needs Building to be set by Prepare first; the Building setter raises this
                // property as well, so the bound text follows the model.
                return L10n.Localize(
                    "buildingBuildToUse",
                    Building.BuildingName,
                    Building.PassiveBonus.BonusName);
            }
        }

        private Sprite maxBuildingImage = Icons.NullImage;

        [Binding]
        public Sprite MaxBuildingImage
        {
            get
            {
                return maxBuildingImage;
            }
            set
            {
                if (Equals(maxBuildingImage, value)) return;
                
                maxBuildingImage = value;
                
                OnPropertyChanged("MaxBuildingImage");
            }
        }

        private BuildingViewModel buildingViewModel;

        [Binding]
        public BuildingViewModel Building
        {
            get
            {
                return buildingViewModel;
            }
            private set
            {
                if (Equals(buildingViewModel, value)) return;
                
                buildingViewModel = value;
                
                OnPropertyChanged("BuildToUseString");
                OnPropertyChanged("Building");
            }
        }
        
        private ContinuousBonusViewModel bonus;

        [Binding]
        public ContinuousBonusViewModel Bonus
        {
            get
            {
                return bonus;
            }
            private set
            {
                if (Equals(bonus, value)) return;
				
                bonus = value;
				
                OnPropertyChanged("Bonus");
            }
        }
        
        private ContinuousBonusViewModel activeBonus;

        [Binding]
        public ContinuousBonusViewModel ActiveBonus
        {
            get
            {
                return activeBonus;
            }
            private set
            {
                if (Equals(activeBonus, value)) return;
                
                activeBonus = value;
                
                OnPropertyChanged("ActiveBonus");
            }
        }

        /// <summary>
        /// True while the active bonus is running or pending activation, or right after a purchase;
        /// it makes RefreshCumulativeBonus include the active bonus even before IsActive reports
        /// true.
        /// </summary>
        private bool isUsed;

        [Binding]
        public bool IsUsed
        {
            get
            {
                return isUsed;
            }
            private set
            {
                if (isUsed == value) return;
                
                isUsed = value;
                
                OnPropertyChanged("IsUsed");
            }
        }

        [Binding]
        public string BonusPrice
        {
            // Empty when the building has no purchasable active bonus.
            get { return building.ActiveBonusShopItem?.CurrentPrice.Currency.AsText(false) ?? string.Empty; }
        }

        private readonly Building building;
        private readonly BuildingShopItem shopItem;

        public TownBonusViewModel(BuildingShopItem shopItem)
        {
            this.shopItem = shopItem;
            building = shopItem.Building;
        }

        public void Prepare()
        {
            // The purchase callback is a no-op here, because buying goes through TryActivateBonus.
            Building = new BuildingViewModel(
                shopItem, BuildingImageProvider,
                item => { });
            // Order matters: RefreshActiveBonus sets IsUsed, which RefreshCumulativeBonus then
            // reads.
            RefreshActiveBonus();
            RefreshCumulativeBonus();
            LoadImages();
        }

        private void RefreshActiveBonus()
        {
            // Without an active bonus item the default model is shown and IsUsed is left
            // unchanged.
            if (building.ActiveBonusShopItem == null)
            {
                ActiveBonus = ContinuousBonusViewModel.Default;
                return;
            }
            var scopeInfo = building.ActiveBonusShopItem.GetActiveBonus();
            ActiveBonus = new ContinuousBonusViewModel(scopeInfo,bonus =>{ }, null);
            // Pending activation counts as used, so the row stays used until a deactivation notice
            // arrives.
            IsUsed = scopeInfo.IsActive() || building.ActiveBonusShopItem.IsPendingActivation;
        }

        [Binding]
        public async void TryActivateBonus()
        {
            // Does nothing while the bonus is already active. When the purchase succeeds, the
            // carousel switches to the mine plate, IsUsed is set and the combined bonus is rebuilt
            // to include it.
            if (!building.ActiveBonusShopItem.Bonus.IsActive())
            {
                if (await Shop.TryBuy(building.ActiveBonusShopItem, false))
                {
                    RequestCarouselSwitch.Dispatch(CarouselPlateType.Mine);
                    IsUsed = true;
                    RefreshCumulativeBonus();
                }
            }
        }

        [Binding]
        public void OnPlateClick()
        {
            // Only unbuilt buildings raise the request; clicking a built one does nothing.
            if (!Building.IsBuilt)
            {
                SwitchToBuildingRequested?.Invoke(building);
            }
        }

        public event Action<Building> SwitchToBuildingRequested; 

        public void OnBonusDeactivated(Bonus bonus)
        {
            // Ignores any bonus that is neither this building's current nor its previous active
            // bonus, so each row reacts only to its own.
            if (bonus != building.ActiveBonusShopItem?.PreviousBonus && 
                bonus != building.ActiveBonusShopItem?.Bonus) return;
            
            // Cleared before RefreshActiveBonus, which sets it again if the item is still pending
            // activation, and before RefreshCumulativeBonus reads it.
            IsUsed = false;
            RefreshActiveBonus();
            RefreshCumulativeBonus();
        }

        public void RefreshCumulativeBonus()
        {
            var activeBonus = building.ActiveBonusShopItem?.GetActiveBonus();
            if (activeBonus != null)
            {
                // Whether the bonus is running or IsUsed is set, the passive and active
                // descriptors are summed and prepared against the game parameters into one
                // combined bonus.
                if (activeBonus.IsActive() || IsUsed)
                {
                    var cumulativeDescriptor = building.CurrentPassiveBonus.Descriptor
                                                       .SumWith(activeBonus.Descriptor);
                    var cumulativeBonus = cumulativeDescriptor.PrepareBonus(GameParameterProvider);
                    Bonus = new ContinuousBonusViewModel(cumulativeBonus, bonus =>{ }, null);
                    return;
                }
            }
          
            // Otherwise only the passive bonus is shown; a building with no passive bonus falls
            // back to the second item of GetNextBonus as a preview.
            var descriptor = building.CurrentPassiveBonus;
            descriptor = descriptor ?? building.GetNextBonus().Item2;
            Bonus = new ContinuousBonusViewModel(descriptor, bonus =>{ }, null);
        }

        private async void LoadImages()
        {
            // Completes after Prepare has returned; until then the image stays Icons.NullImage,
            // and the setter notifies bindings when it arrives.
            MaxBuildingImage = await BuildingImageProvider.GetImageFor(building, 1);
        }
        
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged([JetBrains.Annotations.NotNull] string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
