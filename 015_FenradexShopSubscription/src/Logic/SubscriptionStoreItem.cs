/*
 * Store item that represents the subscription, with Type Subscription. Its id comes from the
 * config's in-app id, and delivering it hands the item to the callback given at construction.
 */
using System;
using Fenradex.Shop.Subscription.Configs;
using GalraLio.Core.Shop.Store;

namespace Fenradex.Shop.Subscription.Logic
{
    public sealed class SubscriptionStoreItem : StoreItem
    {
        private event Action<SubscriptionStoreItem> Bought;

        public override string Id { get; }

        public override StoreItemType Type => StoreItemType.Subscription;

        public SubscriptionStoreItem(SubscriptionGeneralConfig config, Action<SubscriptionStoreItem> bought) : base(
            null)
        {
            Id = config.InAppId;
            Bought = bought;
        }

        protected override void GiveInternal()
        {
            Bought?.Invoke(this);
        }
    }
}
