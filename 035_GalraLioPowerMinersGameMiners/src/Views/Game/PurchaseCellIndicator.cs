/*
 * Shows an upgrade arrow on a purchasable cell while its shop item is affordable. It rechecks
 * whenever the account balance changes or any item is bought.
 */
using System.Linq;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.Shared.Views.Ui;
using UnityEngine;
using strange.extensions.mediation.impl;



namespace GalraLio.PowerMiners.Game.Miners.Views.Game
{
    public class PurchaseCellIndicator : View
    {
        [EditorAssigned, SerializeField] private PrefabProxy upgradeArrow;
        
        [Inject]
        public IShop Shop { get; set; }
        [Inject]
        public AccountValueChanged AccountValueChanged { get; set; }
        [Inject]
        public ShopItemBought ShopItemBought { get; set; }

        private ShopItem shopItem;

        public void InitWith(MineCell cell)
        {
            // First throws if no CellShopItem matches the cell. This must run before OnEnable,
            // which reads shopItem immediately.
            shopItem = Shop.GetAll<CellShopItem>().First(item => item.Cell == cell);
        }
    
        protected override void OnEnable()
        {
            base.OnEnable();
            AccountValueChanged.AddListener(OnAccountValueChanged);
            ShopItemBought.AddListener(OnShopItemBought);
            // Checks at once so the arrow is correct as soon as the view is enabled, not only
            // after the next change.
            OnAccountValueChanged();
        }

        private void OnShopItemBought(ShopItemBoughtArgs args)
        {
            CheckBuyingPossibility();
        }

        /// <summary>
        /// The default argument lets OnEnable call this without arguments.
        /// </summary>
        private void OnAccountValueChanged(AccountChangedArgs args = null)
        {
            CheckBuyingPossibility();
        }

        private void CheckBuyingPossibility()
        {
            upgradeArrow.IsVisible = shopItem.Affordable;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the listeners added in OnEnable; the null-conditional calls skip signals
            // that were never set.
            AccountValueChanged?.RemoveListener(OnAccountValueChanged);
            ShopItemBought?.RemoveListener(OnShopItemBought);
        }
    }
}
