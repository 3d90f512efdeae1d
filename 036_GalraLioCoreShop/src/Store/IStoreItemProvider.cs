using System.Collections.Generic;

namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// A source of store items; the in-app store gathers the items of every registered provider
    /// when it initializes.
    /// </summary>
    public interface IStoreItemProvider
    {
        IEnumerable<StoreItem> PrepareStoreItems();
    }
}
