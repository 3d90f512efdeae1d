// Plain stand-in for Unity IAP (UnityEngine.Purchasing): products, their definitions and metadata.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type, bool enabled = true)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
            this.enabled = enabled;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type)
        {
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public bool enabled { get; }

        public override bool Equals(object obj)
        {
            return obj is ProductDefinition other && other.id == id;
        }

        public override int GetHashCode()
        {
            return id != null ? id.GetHashCode() : 0;
        }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            // Every product starts out purchasable in this stub; in Unity IAP, availableToPurchase
            // reflects what the store reported.
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);

        public override bool Equals(object obj)
        {
            return obj is Product other && Equals(other.definition, definition);
        }

        public override int GetHashCode()
        {
            return definition.GetHashCode();
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;
        private readonly Dictionary<string, Product> byId;

        internal ProductCollection(IEnumerable<Product> products)
        {
            this.products = products.ToList();
            byId = new Dictionary<string, Product>();
            foreach (var product in this.products)
            {
                byId[product.definition.id] = product;
                byId[product.definition.storeSpecificId] = product;
            }
        }

        public Product[] all => products.ToArray();

        public HashSet<Product> set => new HashSet<Product>(products);

        public Product WithID(string id)
        {
            return id != null && byId.TryGetValue(id, out var product) ? product : null;
        }

        public Product WithStoreSpecificID(string id)
        {
            return products.FirstOrDefault(p => p.definition.storeSpecificId == id);
        }
    }
}
