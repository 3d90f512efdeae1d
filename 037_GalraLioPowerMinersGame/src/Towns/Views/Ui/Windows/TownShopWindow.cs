/*
 * A shop window that lists the current town's buildings and buys one through the shop, closing
 * itself on success. BuildButton opens it with empty options. Prepare builds one view model per
 * building. It hands each the window's TryBuy as the buy callback.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Fenradex.Utils;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.Shared.Localization;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityEngine.UI;
using UnityWeld;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    [WindowMeta("TownShopWindow")]
    [Binding]
    public class TownShopWindow:Window<TownShopWindowOptions>,INotifyPropertyChanged
    {
        /// <summary>
        /// Serialized but not read by any code shown here.
        /// </summary>
        [SerializeField, EditorAssigned]
        private BonusDescriptionSmartHint hint;

        [NotNull,Inject] 
        public ITownsManager TownsManager { get; set; }

        [NotNull,Inject] 
        public IShop Shop { get; set; }

        [NotNull, Inject]
        public IBuildingImageProvider BuildingImageProvider { get; set; }

        protected override TownShopWindowOptions DefaultOptions => new TownShopWindowOptions();

        ObservableList<BuildingViewModel> items = new ObservableList<BuildingViewModel>();
        [Binding]
        public ObservableList<BuildingViewModel> Items
        {
            get { return items; }
            private set
            {
                // Notification fires only when a different list instance is assigned. Items added
                // to the existing list do not trigger it.
                if (Equals(items, value))
                    return;
                items = value;
                OnPropertyChanged("Items");
            }
        }

        protected override void Prepare()
        {
            var town = TownsManager.GetCurrentTown();
            // Only buildings whose town equals the current town are listed.
            var buildingShopItems = Shop.GetAll<BuildingShopItem>().Where(item => item.Building.Town==town).ToList();
            // Items are appended without clearing, so the list starts from its initial empty state
            // each time the window is prepared.
            foreach (var item in buildingShopItems)
            {
                Items.Add(new BuildingViewModel(item, BuildingImageProvider, TryBuy));
            }
        }

        private async void TryBuy(BuildingShopItem item)
        {
            // If the purchase fails, the window stays open and nothing else changes.
            var success = await Shop.TryBuy(item);
            if (success)
                Close();
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    
    /// <summary>
    /// Carries no settings; it exists so the window can be opened through the options-based API.
    /// </summary>
    public class TownShopWindowOptions : IWindowOptions
    {

    }
}
