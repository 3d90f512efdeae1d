/*
 * Shows one building's indicator and exposes a building view model, an icon and an
 * upgrade-available flag to data binding, raising PropertyChanged whenever one of them changes.
 * Init must set the building before Start runs, because Start uses it to find the matching shop
 * item and build the view model. Start then subscribes to the upgrade, account-value and purchase
 * signals, and OnDestroy unsubscribes from them. Tapping dispatches BuildingTapped and tries a
 * purchase that does not use an ad, refreshing the view model if it succeeds. Hide and Show scale
 * the transform to zero or one over 0.2 seconds.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Components;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Views.Ui;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui
{
    [Binding]
    public class BuildingIndicator : View, INotifyPropertyChanged
    {
        [Inject]
        public IShop Shop { get; set; }

        [Inject]
        public IBuildingImageProvider BuildingImageProvider { get; set; }

        [Inject]
        public BuildingUpgraded BuildingUpgraded { get; set; }

        [Inject]
        public AccountValueChanged AccountValueChanged { get; set; }

        [Inject]
        public ShopItemBought ShopItemBought { get; set; }

        [Inject]
        public BuildingTapped BuildingTapped { get; set; }

        [Binding]
        public BuildingViewModel Building
        {
            get { return buildingViewModel; }
            private set
            {
                // Assigning an equal value returns early, so bound views are not notified again.
                if (Equals(buildingViewModel, value)) return;

                buildingViewModel = value;
                OnPropertyChanged(nameof(Building));
            }
        }

        [Binding]
        public Sprite Icon
        {
            get { return icon; }
            private set
            {
                if (Equals(icon, value)) return;

                icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        [Binding]
        public bool UpgradeAvailable
        {
            get { return upgradeAvailable; }
            private set
            {
                if (upgradeAvailable == value) return;
                upgradeAvailable = value;
                OnPropertyChanged(nameof(UpgradeAvailable));
            }
        }
        [SerializeField, EditorAssigned]
        private CollectBonusButton buttonPrefab;
        [SerializeField, EditorAssigned]
        private Transform collectParent;
        private BuildingViewModel buildingViewModel;
        private Sprite icon;
        private bool upgradeAvailable;
        private Building building;
        private BuildingShopItem shopItem;
        private BuildingView view;

        /// <summary>
        /// Must run before Start, which reads building to find its shop item and sends it with
        /// BuildingTapped.
        /// </summary>
        public void Init(Building building, BuildingView view)
        {
            this.building = building;
            this.view = view;
        }

        protected override void Awake()
        {
            base.Awake();

            // Placeholder values give the bindings non-null objects until Start replaces them with
            // the real view model.
            Icon = Icons.NullImage;
            Building = BuildingViewModel.Default();
        }

        protected override void Start()
        {
            base.Start();

            // First throws InvalidOperationException if no BuildingShopItem refers to this
            // building.
            shopItem = Shop.GetAll<BuildingShopItem>().First(item => item.Building == building);
            // TryBuy becomes the view model's click action; it awaits the purchase without
            // checking the result or refreshing.
            Building = new BuildingViewModel(shopItem, BuildingImageProvider, TryBuy);

            BuildingUpgraded.AddListener(OnBuildingUpgraded);
            AccountValueChanged.AddListener(OnAccountValueChanged);
            ShopItemBought.AddListener(OnShopItemBought);
            // Called once with null args so UpgradeAvailable matches the current affordability
            // before any account change arrives.
            OnAccountValueChanged();
        }

        private void OnShopItemBought(ShopItemBoughtArgs args)
        {
            // Purchases of other items are ignored; only this indicator's own shop item updates
            // the flag.
            if (args.Item == shopItem) UpgradeAvailable = shopItem.Affordable;
        }

        [Binding]
        public async void OnTapped()
        {
            // The tap is dispatched before the purchase attempt, whether or not the purchase
            // succeeds.
            BuildingTapped.Dispatch(building);

            // FullRefresh runs only when TryBuy returns true, so price, bonus and stages are
            // rebuilt after a real upgrade.
            if (await Shop.TryBuy(shopItem, buyWithAd: false)) Building.FullRefresh();
        }

        private void OnAccountValueChanged(AccountChangedArgs args = null)
        {
            UpgradeAvailable = shopItem.Affordable;
        }

        private void OnBuildingUpgraded(Building upgradedBuilding, Animated animate)
        {
            // Upgrades of other buildings, and upgrades of this building that are not animated,
            // leave the view model as it is.
            if (!animate || building != upgradedBuilding) return;

            Building.FullRefresh();
        }

        private async void TryBuy(BuildingShopItem item)
        {
            await Shop.TryBuy(item, buyWithAd: false);
        }


        public async void Buy()
        {
            if (await Shop.TryBuy(shopItem, buyWithAd: false)) Building.FullRefresh();
        }

        public void Hide()
        {
            // The DOTween scale tween takes 0.2 seconds and shrinks the indicator to nothing.
            transform.DOScale(Vector3.zero, 0.2f);
        }

        public void Show()
        {
            transform.DOScale(Vector3.one, 0.2f);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Each listener added in Start is removed here, so a destroyed indicator no longer
            // receives signals.
            BuildingUpgraded.RemoveListener(OnBuildingUpgraded);
            AccountValueChanged.RemoveListener(OnAccountValueChanged);
            ShopItemBought.RemoveListener(OnShopItemBought);
        }
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the PropertyChanged event for a particular property.
        /// <param name="propertyName">The name of the property that changed.</param>
        /// </summary>
        [NotifyPropertyChangedInvocator]
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber that leaves between the
            // null check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
