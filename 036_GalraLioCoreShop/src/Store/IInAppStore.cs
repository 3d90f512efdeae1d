/*
 * Contract for an in-app store: register item providers, initialize, then list, buy or restore
 * items and reach store extensions.
 */
using System.Collections.Generic;

namespace GalraLio.Core.Shop.Store
{
    public interface IInAppStore
    {
        void RegisterItemProvider(IStoreItemProvider provider);

        void Initialize();

        bool IsInitialized { get; }

        List<StoreItem> AllItems { get; }

        void Buy(StoreItem item);

        IStoreExtensionProvider ExtensionProvider { get; }

        void Restore();
    }
}
