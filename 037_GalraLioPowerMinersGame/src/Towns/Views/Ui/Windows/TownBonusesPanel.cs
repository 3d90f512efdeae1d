/*
 * Window panel that lists one TownBonusViewModel per building of the current town. Prepare builds,
 * injects and prepares each model, routes their switch-to-building requests to one handler, and
 * starts passing every BonusDeactivated signal on to all models; CleanUp removes that signal
 * listener.
 */
namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using Bonuses;
    using Bonuses.Views.Ui.Windows;
    using Core.Shop;
    using Logic;
    using Miners.Bonuses;
    using Miners.Parameters.Scopes;
    using Miners.Views.Ui.Windows;
    using Shop;
    using strange.extensions.injector.api;
    using GalraLio.PowerMiners.Views.Carousel;
    using UnityWeld.Binding;
    using Utils;

    [Binding]
    public class TownBonusesPanel : TownWindowPanel, INotifyPropertyChanged
    {
        [Inject] public BonusDeactivated BonusDeactivated { get; set; }
        [Inject] public RequestCarouselSwitch RequestCarouselSwitch { get; set; }
        [Inject] public BuildingTapped BuildingTapped { get; set; }
        [Inject] public IInjectionBinder Binder { get; set; }
        [Inject] public IShop Shop { get; set; }
        [Inject] public ITownsManager TownsManager { get; set; }

        public override bool ShowBucks
        {
            get { return true; }
        }

        private ObservableList<TownBonusViewModel> buildings = new ObservableList<TownBonusViewModel>();

        [Binding]
        public ObservableList<TownBonusViewModel> Buildings
        {
            get
            {
                return buildings;
            }
            private set
            {
                if (Equals(buildings, value)) return;
				
                buildings = value;
				
                OnPropertyChanged("Buildings");
            }
        }

        public override string HeaderKey
        {
            get { return "windowTownBonusesHeader"; }
        }

        public override void Prepare()
        {
            var town = TownsManager.GetCurrentTown();
            // Only shop items whose building belongs to the current town become rows.
            var buildingModels = Shop.GetAll<BuildingShopItem>()
                                     .Where(item => item.Building.Town == town)
                                     .ToList();
            foreach (var building in buildingModels)
            {
                var model = new TownBonusViewModel(building);
                // Injected before Prepare, because Prepare relies on the injected image provider
                // and parameter provider.
                Binder.injector.Inject(model, false);
                model.Prepare();
                // Added to the observable list, so bound views get one row per model.
                Buildings.Add(model);
                model.SwitchToBuildingRequested += SwitchToBuildingRequested;
            }

            BonusDeactivated.AddListener(OnBonusDeactivated);
        }

        private void SwitchToBuildingRequested(Building building)
        {
            // Switches to the town plate, dispatches the building as a tap so BuildingDetailsView
            // opens its details, and then closes this window through CloseAction if one is set.
            RequestCarouselSwitch.Dispatch(CarouselPlateType.Town);
            BuildingTapped.Dispatch(building);
            CloseAction?.Invoke();
        }

        private void OnBonusDeactivated(Bonus bonus, GameParametersScope scope)
        {
            // Every model receives each deactivation and filters for its own bonuses.
            foreach (var building in Buildings)
            {
                building.OnBonusDeactivated(bonus);
            }
        }

        public override void CleanUp()
        {
            // Null-conditional so CleanUp doesn't throw if injection never happened.
            BonusDeactivated?.RemoveListener(OnBonusDeactivated);
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
