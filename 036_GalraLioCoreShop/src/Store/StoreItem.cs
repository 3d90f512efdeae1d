/*
 * Base for purchasable store entries. It holds the config's image id and extra percent (0 without
 * a config), the Unity product assigned after store initialization, and an optional soft price.
 * GiveToPlayer delegates granting to the subclass.
 */
using GalraLio.Core.Wallet.Configs;
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop.Store
{
    public abstract class StoreItem
    {
        public Product Product { get; set; }
        public int ExtraValue { get; }
        public string ResourceId { get; private set; }

        public virtual StoreItemType Type => StoreItemType.NonConsumable;
        public bool HasSoftPrice => SoftPrice != null;
        public virtual ItemPrice SoftPrice => null;

        public abstract string Id { get; }
        protected abstract void GiveInternal();

        protected StoreItem(StoreItemConfig config)
        {
            ResourceId = config?.Image;
            ExtraValue = config?.ExtraPercent ?? 0;
        }

        public void GiveToPlayer()
        {
            GiveInternal();
        }
    }
}
