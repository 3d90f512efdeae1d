/*
 * Gathers store items from every registered provider, including itself for the currency items
 * built from ShopConfig. On the first Initialize it hands the items without a soft price to
 * StoreInternal and then injects each item. Once the item list is non-empty, further Initialize
 * calls only dispatch StoreInitialized. Buy sends soft-priced items through the in-game Shop and
 * all other items to StoreInternal by product.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using GalraLio.Core.Wallet.Configs;

namespace GalraLio.Core.Shop.Store
{
    [UsedImplicitly]
    internal class InAppStore : IInAppStore, IStoreItemProvider
    {
        private readonly List<StoreItem> items = new List<StoreItem>();
        private readonly StoreInternal storeInternal = new StoreInternal();
        private readonly List<IStoreItemProvider> providers = new List<IStoreItemProvider>();

        [Inject]
        public ShopConfig Config { get; set; }

        [Inject]
        public IInjectionBinder Binder { get; set; }

        [Inject]
        public IShop Shop { get; set; }

        [Inject]
        public StoreInitialized StoreInitialized { get; set; }

        public bool IsInitialized
        {
            get { return storeInternal.IsInitialized(); }
        }

        public List<StoreItem> AllItems
        {
            // Returns a copy, so callers cannot add or remove entries in the internal list.
            get { return items.ToList(); }
        }

        public IStoreExtensionProvider ExtensionProvider
        {
            get { return storeInternal.ExtensionProvider; }
        }

        [PostConstruct]
        public void Prepare()
        {
            // Self-registration puts the config-based currency items into the collected set;
            // providers registered after items were collected are never queried.
            RegisterItemProvider(this);
        }

        public void RegisterItemProvider(IStoreItemProvider provider)
        {
            providers.Add(provider);
        }

        public void Initialize()
        {
            // Items are collected only once, so a repeated call just re-signals readiness instead
            // of duplicating entries.
            if (items.Any())
            {
                StoreInitialized.Dispatch();
                return;
            }

            items.AddRange(providers.SelectMany(provider => provider.PrepareStoreItems()));
            // StoreInternal must have its dependencies injected before Start uses them.
            Binder.injector.Inject(storeInternal, false);

            // Only items without a soft price, which are bought for real money, are passed to
            // StoreInternal.
            storeInternal.Start(items.Where(item => !item.HasSoftPrice).ToList());

            foreach (StoreItem item in items)
            {
                Binder.injector.Inject(item, false);
            }
        }

        public void Buy(StoreItem item)
        {
            if (item.HasSoftPrice)
            {
                // The item is wrapped as a shop item with its own id, reward callback and soft
                // price, so the wallet-based Shop can handle it.
                var shopItem = new SimpleShopItem(item.Id, item.GiveToPlayer, item.SoftPrice);
                Shop.PrepareItem(shopItem);

                Shop.TryBuy(shopItem, false);
            }
            else
            {
                storeInternal.BuyProductId(item.Product);
            }
        }

        public void Restore()
        {
            storeInternal.RestorePurchases();
        }

        /// <summary>
        /// Yields one CurrencyStoreItem per configured entry lazily; SelectMany in Initialize
        /// enumerates it.
        /// </summary>
        public IEnumerable<StoreItem> PrepareStoreItems()
        {
            foreach (StoreItemConfig storeItemConfig in Config.StoreItems)
            {
                yield return new CurrencyStoreItem(storeItemConfig);
            }
        }
    }
}
