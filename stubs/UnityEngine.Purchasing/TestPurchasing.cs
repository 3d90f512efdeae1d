// Plain stand-in for Unity IAP: the test hook of the billing stand-in. Nothing in the game calls it.
// Every purchase is declined unless a test has called ApproveNextPurchase() before it; an approved
// purchase gets a local, unsigned Google Play style receipt (which no server validates). Prices come
// from SetPrice, else from Resources/PurchasingProducts.json ({"id": {"price": 4.99, "currency": "USD",
// "title": "...", "description": "...", "subscriptionPeriod": "P1M"}}), else 0.99 USD.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public static class TestPurchasing
    {
        public const decimal DefaultPrice = 0.99m;
        public const string DefaultCurrency = "USD";
        public const string DefaultSubscriptionPeriod = "P1M";

        private sealed class PriceInfo
        {
            public decimal Price = DefaultPrice;
            public string Currency = DefaultCurrency;
            public string Title;
            public string Description;
            public string SubscriptionPeriod;
        }

        private sealed class Transaction
        {
            public string TransactionId;
            public string Receipt;
        }

        private static readonly object gate = new object();
        private static int approvals;
        private static readonly Dictionary<string, PriceInfo> prices = new Dictionary<string, PriceInfo>();
        private static readonly Dictionary<string, Transaction> unfinished = new Dictionary<string, Transaction>();
        private static readonly List<string> paidTransactions = new List<string>();
        private static Dictionary<string, PriceInfo> filePrices;

        /// <summary>Lets the next purchase pay (once).</summary>
        public static void ApproveNextPurchase()
        {
            lock (gate)
            {
                approvals++;
            }
        }

        /// <summary>Sets the price (and currency) a product initialises with.</summary>
        public static void SetPrice(string productId, decimal price, string currencyCode = DefaultCurrency)
        {
            lock (gate)
            {
                var info = Info(productId, true);
                info.Price = price;
                info.Currency = currencyCode ?? DefaultCurrency;
            }
        }

        /// <summary>Sets the ISO 8601 period (e.g. "P1W", "P1M") a paid subscription lasts.</summary>
        public static void SetSubscriptionPeriod(string productId, string isoPeriod)
        {
            lock (gate)
            {
                Info(productId, true).SubscriptionPeriod = isoPeriod;
            }
        }

        public static int PendingApprovals
        {
            get { lock (gate) return approvals; }
        }

        /// <summary>Transaction ids of the purchases that paid, oldest first.</summary>
        public static IReadOnlyList<string> PaidTransactions
        {
            get { lock (gate) return paidTransactions.ToList(); }
        }

        /// <summary>Product ids whose paid purchase the game has not confirmed yet.</summary>
        public static IReadOnlyList<string> UnconfirmedPurchases
        {
            get { lock (gate) return unfinished.Keys.ToList(); }
        }

        public static void Reset()
        {
            lock (gate)
            {
                approvals = 0;
                prices.Clear();
                unfinished.Clear();
                paidTransactions.Clear();
                filePrices = null;
            }
        }

        // ---- used by the store stand-in ----

        internal static bool TakeApproval()
        {
            lock (gate)
            {
                if (approvals <= 0)
                {
                    return false;
                }
                approvals--;
                return true;
            }
        }

        internal static bool IsPending(string productId)
        {
            lock (gate)
            {
                return unfinished.ContainsKey(productId);
            }
        }

        internal static void Finish(string productId)
        {
            lock (gate)
            {
                unfinished.Remove(productId);
            }
        }

        internal static bool RestoreUnfinished(Product product)
        {
            lock (gate)
            {
                if (!unfinished.TryGetValue(product.definition.id, out var transaction))
                {
                    return false;
                }
                product.transactionID = transaction.TransactionId;
                product.receipt = transaction.Receipt;
                return true;
            }
        }

        internal static Product CreateProduct(ProductDefinition definition)
        {
            lock (gate)
            {
                var info = Info(definition.id, false);
                var metadata = new ProductMetadata(
                    PriceString(info.Price, info.Currency),
                    info.Title ?? definition.id,
                    info.Description ?? string.Empty,
                    info.Currency,
                    info.Price);
                return new Product(definition, metadata);
            }
        }

        /// <summary>
        /// The receipt carries the fixed signature "local-unsigned" instead of a Google Play
        /// signature, so it only passes where nothing checks the signature.
        /// </summary>
        internal static void Pay(Product product, string payload)
        {
            lock (gate)
            {
                var info = Info(product.definition.id, false);
                string transactionId = "GPA.local-" + Guid.NewGuid().ToString("N");
                long purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                bool subscription = product.definition.type == ProductType.Subscription;

                var purchaseJson = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "orderId", transactionId },
                    { "packageName", "local.store" },
                    { "productId", product.definition.storeSpecificId },
                    { "purchaseTime", purchaseTime },
                    { "purchaseState", 0 },
                    { "developerPayload", JsonConvert.SerializeObject(new Dictionary<string, object>
                        {
                            { "developerPayload", payload ?? string.Empty },
                            { "is_free_trial", false },
                            { "has_introductory_price_trial", false },
                            { "is_updated", false }
                        }) },
                    { "purchaseToken", Guid.NewGuid().ToString("N") },
                    { "autoRenewing", subscription }
                });
                var skuDetails = new Dictionary<string, object>
                {
                    { "productId", product.definition.storeSpecificId },
                    { "type", subscription ? "subs" : "inapp" },
                    { "price", product.metadata.localizedPriceString },
                    { "price_amount_micros", (long) (product.metadata.localizedPrice * 1000000m) },
                    { "price_currency_code", product.metadata.isoCurrencyCode },
                    { "title", product.metadata.localizedTitle },
                    { "description", product.metadata.localizedDescription }
                };
                if (subscription)
                {
                    skuDetails["subscriptionPeriod"] = info.SubscriptionPeriod ?? DefaultSubscriptionPeriod;
                }
                var receiptPayload = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "json", purchaseJson },
                    { "signature", "local-unsigned" },
                    { "skuDetails", JsonConvert.SerializeObject(skuDetails) }
                });
                var receipt = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "Store", GooglePlay.Name },
                    { "TransactionID", transactionId },
                    { "Payload", receiptPayload }
                });

                product.transactionID = transactionId;
                product.receipt = receipt;
                unfinished[product.definition.id] = new Transaction { TransactionId = transactionId, Receipt = receipt };
                paidTransactions.Add(transactionId);
            }
        }

        private static PriceInfo Info(string productId, bool forWriting)
        {
            if (prices.TryGetValue(productId, out var info))
            {
                return info;
            }
            if (filePrices == null)
            {
                filePrices = LoadFilePrices();
            }
            var fromFile = filePrices.TryGetValue(productId, out var fileInfo) ? fileInfo : null;
            if (!forWriting)
            {
                return fromFile ?? new PriceInfo();
            }
            info = fromFile != null
                ? new PriceInfo { Price = fromFile.Price, Currency = fromFile.Currency, Title = fromFile.Title, Description = fromFile.Description, SubscriptionPeriod = fromFile.SubscriptionPeriod }
                : new PriceInfo();
            prices[productId] = info;
            return info;
        }

        private static Dictionary<string, PriceInfo> LoadFilePrices()
        {
            var result = new Dictionary<string, PriceInfo>();
            var candidates = new[]
            {
                Path.Combine(AppContext.BaseDirectory, "Resources", "PurchasingProducts.json"),
                Path.Combine(Directory.GetCurrentDirectory(), "Resources", "PurchasingProducts.json")
            };
            var path = candidates.FirstOrDefault(File.Exists);
            if (path == null)
            {
                return result;
            }
            foreach (var property in JObject.Parse(File.ReadAllText(path)).Properties())
            {
                var value = property.Value as JObject;
                if (value == null)
                {
                    continue;
                }
                result[property.Name] = new PriceInfo
                {
                    Price = value.Value<decimal?>("price") ?? DefaultPrice,
                    Currency = value.Value<string>("currency") ?? DefaultCurrency,
                    Title = value.Value<string>("title"),
                    Description = value.Value<string>("description"),
                    SubscriptionPeriod = value.Value<string>("subscriptionPeriod")
                };
            }
            return result;
        }

        /// <summary>
        /// Unity IAP takes the localized price string from the store. Here it comes from this small
        /// table of currency symbols, with the code after the amount for any other currency.
        /// </summary>
        internal static string PriceString(decimal price, string currency)
        {
            string amount = price.ToString("0.00", CultureInfo.InvariantCulture);
            switch (currency)
            {
                case "USD": return "$" + amount;
                case "EUR": return "€" + amount;
                case "GBP": return "£" + amount;
                case "JPY": return "¥" + price.ToString("0", CultureInfo.InvariantCulture);
                case "RUB": return amount + " ₽";
                default: return amount + " " + currency;
            }
        }
    }
}
