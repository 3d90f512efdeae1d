/*
 * Shop panel for time warp items, bound to UI through UnityWeld. When the game starts it builds
 * one view model per configured time warp entry, each wrapping a shop-prepared item and a buy
 * callback. It refreshes them whenever the carousel switches to the shop plate. Injected
 * dependencies and the Items list raise PropertyChanged when replaced, which is what the bindings
 * listen for.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Views.Carousel;
using UnityEngine;
using UnityWeld.Binding;
using strange.extensions.mediation.impl;

namespace GalraLio.PowerMiners.Game.Miners.Views.TimeWarp
{
    [Binding]
    public sealed class MinerTimeWarpShopView : View,
        INotifyPropertyChanged
    {
        [Inject]
        public MiningConfig Config
        {
            // Getters are private: the dependencies can be injected from outside but are read only
            // inside this view.
            private get => config;
            set
            {
                // Assigning an equal value raises no notification.
                if (Equals(config, value)) return;
                config = value;
                OnPropertyChanged(nameof(Config));
            }
        }
        private MiningConfig config;

        [Inject]
        public IShop Shop
        {
            private get => shop;
            set
            {
                if (Equals(shop, value)) return;
                shop = value;
                OnPropertyChanged(nameof(Shop));
            }
        }
        private IShop shop;
        
        [Inject]
        public GameStarted GameStated
        {
            private get => gameStated;
            set
            {
                if (Equals(gameStated, value)) return;
                gameStated = value;
                OnPropertyChanged(nameof(GameStated));
            }
        }
        private GameStarted gameStated;
        
        [Inject]
        public CarouselSwitched CarouselSwitched
        {
            private get => carouselSwitched;
            set
            {
                if (Equals(carouselSwitched, value)) return;
                carouselSwitched = value;
                OnPropertyChanged(nameof(CarouselSwitched));
            }
        }
        private CarouselSwitched carouselSwitched;
        
        [Binding]
        public ObservableList<MinerTimeWarpShopItemViewModel> Items
        {
            get => items;
            set
            {
                if (Equals(items, value)) return;
                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
        /// <summary>
        /// Starts as an empty list so the binding has a target before the game starts.
        /// </summary>
        private ObservableList<MinerTimeWarpShopItemViewModel> items = new ObservableList<MinerTimeWarpShopItemViewModel>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void Start()
        {
            base.Start();
            // Null-conditional calls skip signals that were not injected.
            GameStated?.AddListener(OnGameStated);
            CarouselSwitched?.AddListener(UpdateItems);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameStated?.RemoveListener(OnGameStated);
            CarouselSwitched?.RemoveListener(UpdateItems);
        }
        
        private void OnGameStated()
        {
            var configs = Config.MinerTimeWarpShopConfigs;

            // With no configs, the list stays empty.
            if (configs == null)
            {
                return;
            }
            
            // Each config becomes a MinerTimeWarpShopItem passed through Shop.PrepareItem.
            // AddRange appends, so items already in the list stay.
            Items.AddRange(configs.Select(t => new MinerTimeWarpShopItemViewModel(Shop.PrepareItem(new MinerTimeWarpShopItem(t)), TryBuyItem)));
        }
        
        private void UpdateItems(CarouselSwitchedData switchedData)
        {
            // Only a switch to the shop plate refreshes the items; switching anywhere else is
            // ignored.
            if (switchedData.To != CarouselPlateType.Shop)
            {
                return;
            }

            foreach (var item in Items)
            {
                item.UpdateView();
            }
        }

        private async void TryBuyItem(MinerTimeWarpShopItem item)
        {
            // Being async void lets the view model call this as a plain callback while the
            // purchase is awaited.
            await Shop.TryBuy(item);
        }

        public void OnPropertyChanged(string propertyName)
        {
            // Notifies the UnityWeld bindings; the property name selects which binding updates.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
