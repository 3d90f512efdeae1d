// Plain stand-in for Unity IAP (UnityEngine.Purchasing): the configuration builder, purchasing module,
// store names and store configuration/extension interfaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public interface IStoreConfiguration
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IAppleConfiguration : IStoreConfiguration
    {
        string appReceipt { get; }
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AmazonApps
    {
        public const string Name = "AmazonAppStore";
    }

    public static class MacAppStore
    {
        public const string Name = "MacAppStore";
    }

    public enum AppStore
    {
        NotSpecified,
        GooglePlay,
        AmazonAppStore,
        AppleAppStore,
        MacAppStore,
        fake
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }

        /// <summary>
        /// The store argument is ignored in this stub; in Unity IAP it chooses which Android store
        /// the module targets.
        /// </summary>
        public static StandardPurchasingModule Instance(AppStore androidStore)
        {
            return instance;
        }

        /// <summary>The store this stand-in pretends to be (its receipts name it).</summary>
        public AppStore appStore => AppStore.GooglePlay;
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> storeToId = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                storeToId[store] = id;
            }
        }

        internal string SpecificIdFor(string store)
        {
            return storeToId.TryGetValue(store, out var id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return storeToId.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        private readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

        private ConfigurationBuilder(IPurchasingModule module)
        {
            Module = module;
        }

        internal IPurchasingModule Module { get; }

        public HashSet<ProductDefinition> products => new HashSet<ProductDefinition>(definitions);

        internal IReadOnlyList<ProductDefinition> Definitions => definitions;

        internal string GooglePlayPublicKey => googlePlay.PublicKey;

        /// <summary>
        /// Modules after the first are ignored in this stub, unlike Unity IAP, which uses all the
        /// modules it is given.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder(first);
        }

        /// <summary>
        /// Only the Google Play configuration exists in this stub, so any other type throws; Unity
        /// IAP also serves configurations such as IAppleConfiguration.
        /// </summary>
        public T Configure<T>() where T : IStoreConfiguration
        {
            if (googlePlay is T configuration)
            {
                return configuration;
            }
            throw new ArgumentException("No store configuration of type " + typeof(T).Name + " in this stand-in");
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("A product needs an id", nameof(id));
            }
            // The store-specific id is always the Google Play one in this stub, whatever store the
            // module names.
            string specificId = storeIDs?.SpecificIdFor(GooglePlay.Name);
            definitions.RemoveAll(p => p.id == id);
            definitions.Add(new ProductDefinition(id, string.IsNullOrEmpty(specificId) ? id : specificId, type));
            return this;
        }

        private sealed class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            public string PublicKey { get; private set; }

            public void SetPublicKey(string key)
            {
                PublicKey = key;
            }
        }
    }
}
