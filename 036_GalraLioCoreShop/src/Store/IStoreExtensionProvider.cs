using System.Collections.Generic;

namespace GalraLio.Core.Shop.Store
{
    /// <summary>
    /// What the platform store tells beyond the products themselves.
    /// </summary>
    public interface IStoreExtensionProvider
    {
        /// <summary>
        /// Introductory price data by store-specific product id, or null where the store has none.
        /// </summary>
        IDictionary<string, string> GetIntroductoryPriceDictionary();
    }
}
