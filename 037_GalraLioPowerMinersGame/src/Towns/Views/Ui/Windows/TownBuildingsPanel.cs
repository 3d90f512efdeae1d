/*
 * The buildings tab of the town window. It lists the current town's buildings as view models and
 * buys them through the shop. TownWindow creates it and injects it, then calls Prepare. Prepare
 * fills the bindable list and subscribes to shop purchases. CleanUp unsubscribes again, so the
 * subscription lasts only while the panel is current.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Fenradex.Utils;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Views.Carousel;
using UnityWeld;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    [Binding]
    public class TownBuildingsPanel : TownWindowPanel, INotifyPropertyChanged
    {
        [NotNull, Inject]
        public ITownsManager TownsManager { get; set; }

        [NotNull, Inject]
        public IShop Shop { get; set; }

        [NotNull, Inject]
        public IBuildingImageProvider ImageProvider { get; set; }
       
        [NotNull, Inject]
        public ShopItemBought ShopItemBought { get; set; }

        [NotNull, Inject]
        public RequestCarouselSwitch RequestCarouselSwitch { get; set; }
       
        public override string HeaderKey => "windowTownBuildingsHeader";

        public override bool ShowCoins => true;

        private ObservableList<BuildingViewModel> _buildings = new ObservableList<BuildingViewModel>();
        [Binding]
        public ObservableList<BuildingViewModel> Buildings
        {
            get { return _buildings; }
            private set
            {
                // Change notification fires only when a different list instance is assigned, not
                // when items change inside it.
                if (Equals(_buildings, value))
                    return;
                _buildings = value;
                OnPropertyChanged("Buildings");
            }
        }

        public override void Prepare()
        {
            var town = TownsManager.GetCurrentTown();
            var buildingShopItems = Shop.GetAll<BuildingShopItem>().Where(item => item.Building.Town == town).ToList();
            // The list is cleared first, so calling Prepare again rebuilds the list instead of
            // appending duplicates.
            Buildings.Clear();
            foreach (var item in buildingShopItems)
            {
                // Each view model gets TryBuy as its buy callback, so purchases come back through
                // this panel.
                Buildings.Add(new BuildingViewModel(item, ImageProvider, TryBuy));
            }

            // The matching removal happens in CleanUp.
            ShopItemBought.AddListener(OnItemBought);
        }

        private void OnItemBought(ShopItemBoughtArgs item)
        {
            // Any shop purchase, including ones not made from this panel, refreshes the price on
            // every listed building.
            foreach (var building in Buildings)
            {
                building.RefreshPrice();
            }
        }

        /// <summary>
        /// Purchases run as async void, so the result is handled inside this method and nothing
        /// awaits it.
        /// </summary>
        private async void TryBuy(BuildingShopItem item)
        {
            var success = await Shop.TryBuy(item);
            if (success)
            {
                // After a successful purchase the carousel is asked to show the town plate. Every
                // listed building then gets a full refresh, not only the one bought.
                RequestCarouselSwitch.Dispatch(CarouselPlateType.Town);
                foreach (var building in Buildings)
                {
                    building.FullRefresh();
                }
            }
        }

        public override void CleanUp()
        {
            // Null-conditional, so CleanUp does not throw when the event was never injected.
            ShopItemBought?.RemoveListener(OnItemBought);
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
