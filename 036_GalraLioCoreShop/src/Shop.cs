/*
 * Runs the shop. It keeps registered items, price providers and lock providers, carries out
 * purchases, and persists how many of each item id were bought with currency. Cataloged items get
 * closures that look up price, lock and expiry from these lists when read, so providers can be
 * registered before or after the items, and the first matching provider wins. A purchase checks
 * registration, availability and preconditions, then pays by ad or by currency (calling
 * CurrencyExchanger for a single shortage). It then gives the item, updates limited stock,
 * schedules a save and dispatches ShopItemBought. A game reload clears every registration but
 * keeps the purchase counts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.Advertising;
using strange.extensions.injector;
using strange.extensions.injector.api;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.Shared.Data;
using GalraLio.Shared.Localization;
using GalraLio.Utils;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.Core.Shop
{
    class Shop : SaveableComponent<ShopSaveData>, IShop
    {
        [Inject]
        public IWallet Wallet { get; set; }

        [Inject]
        public UiBuilder UiBuilder { get; set; }

        [Inject]
        public ShopItemBought ShopItemBought { get; set; }

        [Inject]
        public ICurrencyExchanger CurrencyExchanger { get; set; }

        [Inject]
        public IAdvertiser Advertiser { get; set; }

        [Inject]
        public GameIsReloading GameIsReloading { get; set; }

        /// <summary>
        /// Searched in registration order; the first provider that accepts an item sets its price.
        /// </summary>
        private readonly List<ShopItemPriceProvider> priceProviders = new List<ShopItemPriceProvider>();
        private readonly List<ShopItemLockProvider> lockProviders = new List<ShopItemLockProvider>();

        private readonly List<ShopItem> permanentItems = new List<ShopItem>();
        /// <summary>
        /// Items that can no longer be bought: those registered with no stock and those whose
        /// limited stock ran out. The expiry closure checks membership in this list.
        /// </summary>
        private readonly List<ShopItem> expiredItems = new List<ShopItem>();
        private readonly List<LimitedShopSlot> limitedSlots = new List<LimitedShopSlot>();

        /// <summary>
        /// Purchase counts by item id, taken from and handed to save data as the same dictionary.
        /// Price providers receive these counts.
        /// </summary>
        private IDictionary<string, int> purchasedItems;

        [PostConstruct]
        public void Init()
        {
            // Purchase counts are left alone here because they come from save data.
            GameIsReloading.AddListener(() =>
            {
                priceProviders.Clear();
                lockProviders.Clear();
                permanentItems.Clear();
                expiredItems.Clear();
                limitedSlots.Clear();
            });
        }

        public void RegisterItem<T>(T item) where T : CatalogedShopItem
        {
            PrepareCatalogedItem(item);
            permanentItems.Add(item);
        }

        public void RegisterItem<T>(T item, int quantity) where T : CatalogedShopItem
        {
            PrepareCatalogedItem(item);
            // Zero or negative stock registers the item as already expired, so GetAll lists it but
            // TryBuy never sells it.
            if (quantity <= 0)
            {
                expiredItems.Add(item);
                return;
            }

            limitedSlots.Add(new LimitedShopSlot() { Item = item, Quantity = quantity });
        }

        private void PrepareCatalogedItem<T>(T item) where T : CatalogedShopItem
        {
            Binder.injector.Inject(item);
            // The closure runs on every price read and throws when no provider accepts the item.
            // The purchase count passed in lets a price depend on earlier purchases.
            item.InitPriceGetter(() =>
            {
                ShopItemPriceProvider matchingProvider = priceProviders.FirstOrDefault(priceProvider => priceProvider.CanCalculatePriceFor(item));
                if (matchingProvider == null)
                {
                    throw new System.Exception("Can not find price provider for " + item.Id + ", probably you forget to register it");
                }

                return matchingProvider.CalculatePriceFor(item, GetAmountOfPurchasedItems(item));
            });
            item.InitLockGetter(() =>
            {
                // Of all locks that apply and are locked, the first in provider order is returned;
                // if there are none, NoLock is returned.
                var isolatedLocks = lockProviders
                .Where(lockProvider => lockProvider.CanProvideLockFor(item))
                .Select(provider => provider.GetLockFor(item))
                .Where(@lock => @lock.IsLocked)
                .ToList();
                if (!isolatedLocks.Any())
                {
                    return new NoLock();
                }

                return isolatedLocks.First();
            });
            item.InitExpirationCheck(() =>
            {
                return expiredItems.Contains(item);                
            });
        }

        /// <summary>
        /// Uncataloged items only get injection, and they skip the registration check in TryBuy
        /// because that check applies only when IsCataloged is true.
        /// </summary>
        public T PrepareItem<T>(T item) where T : UncatalogedShopItem
        {
            Binder.injector.Inject(item);
            return item;
        }

        public void RegisterPriceProvider(ShopItemPriceProvider provider)
        {
            // Init runs after injection, so a provider can use its injected members while setting
            // up.
            Binder.injector.Inject(provider);
            provider.Init();
            priceProviders.Add(provider);
        }

        public void RegisterLockProvider(ShopItemLockProvider provider)
        {
            Binder.injector.Inject(provider);
            lockProviders.Add(provider);
        }

        public List<T> GetAll<T>() where T : CatalogedShopItem
        {
            // Union drops duplicates by default equality, so an item in two lists appears once.
            // The order is permanent, then limited, then expired.
            return permanentItems
                .Union(limitedSlots.Select(slot => slot.Item))
                .Union(expiredItems)
                .OfType<T>()
                .ToList();
        }

        /// <summary>
        /// Sums the counts of every stored id that contains the pattern as a substring: with
        /// chest_small at 2 and chest_big at 1, the pattern chest gives 3.
        /// </summary>
        public int GetAmountOfBoughtItems(string pattern)
        {
            var sum = 0;
            foreach (var item in purchasedItems)
            {
                if (item.Key.Contains(pattern))
                {
                    sum += item.Value;
                }
            }

            return sum;
        }

        public async Task<bool> TryBuy<T>(T item, bool buyWithAd = false) where T : ShopItem
        {
            // Checks registration against permanent items and limited slots only, so a cataloged
            // item found only among expired items is logged and refused here.
            if (item.IsCataloged && !permanentItems.Contains(item) && limitedSlots.All(slot => slot.Item != item))
            {
                Debug.LogError($"Cataloged items must be registered before usage, but item {item.Id} not found in catalogs");
                return false;
            }

            if (!item.AvailableToBuy)
            {
                // A locked item shows the lock's description only when it is non-empty; either way
                // the purchase ends.
                var lockDescription = item.CurrentLock.Description;
                if (!string.IsNullOrEmpty(lockDescription))
                {
                    ShowError(lockDescription);
                }

                return false;
            }

            ItemPrice price = item.CurrentPrice;
            var purchaseChecking = item.CanBePurchasedNow;
            if (purchaseChecking.HasErrors)
            {
                ShowError(purchaseChecking.ErrorMessage);
                return false;
            }

            //This strange code is for players who include conversion into item price (e.g. loot-chest)
            //We want to track how player has paid for chest because we can't track neither price nor real spent amount of currencies
            BuyWithCurrenciesInfo buyInfo = null;
            item.OnBuyingAttemptStarted();
            var boughtForAd = false;
            // With buyWithAd set on a free price, neither an ad nor a payment happens, and buyInfo
            // stays null.
            if (buyWithAd)
            {
                if (!price.IsFree)
                {
                    if (!await BuyWithAd(price.Placement))
                    {
                        item.OnBuyingAttemptFailed();
                        return false;
                    }
                    boughtForAd = true;
                }
            }
            else
            {
                buyInfo = await BuyWithCurrencies(item, price);
                if (!buyInfo.Success)
                {
                    item.OnBuyingAttemptFailed();
                    return false;
                }
            }

            var buyShopItemInfo = new BuyShopItemInfo(price.Currencies, buyInfo?.CurrencyExchangerInfo, boughtForAd);

            item.GiveToPlayer(buyShopItemInfo);

            // Stock drops only after the item is given. Reaching zero moves the item from its slot
            // to the expired list, which its expiry check then reports.
            LimitedShopSlot limitedSlot = limitedSlots.FirstOrDefault(shopItem => shopItem.Item == item);
            if (limitedSlot != null)
            {
                limitedSlot.Quantity--;
                if (limitedSlot.Quantity == 0)
                {
                    limitedSlots.Remove(limitedSlot);
                    expiredItems.Add(item);
                }
            }

            ScheduleSave(SaveType.Slow);
            ShopItemBought.Dispatch(new ShopItemBoughtArgs() { Item = item, BuyShopItemInfo = buyShopItemInfo });
            return true;
        }

        private async Task<BuyWithCurrenciesInfo> BuyWithCurrencies<T>(T item, ItemPrice itemPrice) where T : ShopItem
        {
            if (itemPrice.IsFree)
            {
                return new BuyWithCurrenciesInfo(true);
            }
            // Splits the price by what the wallet can cover. For example, a price of 100 Gold and
            // 5 Gems with 60 Gold held puts Gold in shortage and Gems in canSpend.
            var shortage = itemPrice.Currencies.Where(c => !Wallet.CanSpend(c)).ToList();
            var canSpend = itemPrice.Currencies.Where(c => Wallet.CanSpend(c)).ToList();

            if (shortage.Count > 1)
            {
                throw new System.Exception("Shortage of two or more currencies is not supported now");
            }
            if (shortage.Any())
            {
                var currency = shortage.First();
                // Conversion here always targets gems, so a gems shortage cannot be covered and
                // ends with an error popup.
                if (currency.Type == CurrencyType.Gems)
                {
                    ShowError(L10n.Localize("popUpErrorNotEnoughGems"));
                    return new BuyWithCurrenciesInfo(false);
                }
                var info = await CurrencyExchanger.TryBuyWithConversion(itemPrice, currency, item.Id);
                if (!info.IsSuccessful)
                {
                    return new BuyWithCurrenciesInfo(false, info);
                }
            }

            // Nothing is spent until any needed conversion is accepted. The short currency itself
            // is spent by CurrencyExchanger, not in this loop.
            foreach (var itm in canSpend)
            {
                Wallet.Spend(itm, item.Id);
            }

            // Counting happens only here, so free purchases, which return above, and ad purchases
            // leave the counts unchanged.
            IncrementAmountOfPurchasedItems(item);
            return new BuyWithCurrenciesInfo(true);
        }

        private async Task<bool> BuyWithAd(string placement)
        {
            if (!Advertiser.HasRewardedVideos)
            {
                ShowError(L10n.Localize("popUpErrorNoAdsAvailable"));
                return false;
            }

            // Only a fully watched ad counts as payment.
            return await Advertiser.ShowRewardedAd(placement) == AdWatchResult.Watched;                
        }

        private void ShowError(string text)
        {
            UiBuilder.ShowInfoPopUp(text);
        }

        private int GetAmountOfPurchasedItems(ShopItem shopItem)
        {
            // Unknown ids read as 0 through TryGetValue's default.
            purchasedItems.TryGetValue(shopItem.Id, out int amount);
            return amount;
        }

        private void IncrementAmountOfPurchasedItems(ShopItem shopItem)
        {
            if (purchasedItems.ContainsKey(shopItem.Id))
            {
                purchasedItems[shopItem.Id]++;
            }
            else
            {
                purchasedItems[shopItem.Id] = 1;
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public override ShopSaveData Serialize()
        {
            return new ShopSaveData()
            {
                PurchasedItems = purchasedItems
            };
        }

        public override bool Deserialize(ShopSaveData save, System.DateTime lastSaveTime)
        {
            // Replaces the counts with the save's dictionary. This must run before any price read
            // or purchase, since the field starts unset.
            purchasedItems = save.PurchasedItems;
            return true;
        }

        /// <summary>
        /// Remaining stock of a limited item; TryBuy removes the slot when the stock reaches zero.
        /// </summary>
        private class LimitedShopSlot
        {
            public ShopItem Item;
            public int Quantity;
        }

        /// <summary>
        /// Outcome of the currency path; it carries exchanger info when a declined conversion ended
        /// the purchase.
        /// </summary>
        private sealed class BuyWithCurrenciesInfo
        {
            public readonly bool Success;
            public readonly CurrencyExchangerInfo CurrencyExchangerInfo;

            public BuyWithCurrenciesInfo(bool success, CurrencyExchangerInfo currencyExchangerInfo = null)
            {
                Success = success;
                CurrencyExchangerInfo = currencyExchangerInfo;
            }
        }
    }
}
