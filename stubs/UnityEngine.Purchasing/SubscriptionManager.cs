// Plain stand-in for Unity IAP (UnityEngine.Purchasing): subscription info read from a product's receipt.
// Only the store stand-in's own (Google Play style) receipts carry what it needs: the purchase time and
// the subscription period; the subscription lasts one period from the purchase.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.Purchasing
{
    public enum Result
    {
        True,
        False,
        Unsupported
    }

    public class SubscriptionInfo
    {
        private readonly string productId;
        private readonly DateTime purchaseDate;
        private readonly DateTime expireDate;
        private readonly bool isSubscription;

        internal SubscriptionInfo(string productId, DateTime purchaseDate, DateTime expireDate, bool isSubscription)
        {
            this.productId = productId;
            this.purchaseDate = purchaseDate;
            this.expireDate = expireDate;
            this.isSubscription = isSubscription;
        }

        public string getProductId() { return productId; }
        public DateTime getPurchaseDate() { return purchaseDate; }
        public DateTime getExpireDate() { return expireDate; }
        public Result isSubscribed() { return isSubscription && !Expired() ? Result.True : Result.False; }
        public Result isExpired() { return Expired() ? Result.True : Result.False; }
        /// <summary>
        /// These three answers are fixed to False in this stub. Unity IAP takes cancellation,
        /// free-trial and auto-renewing state from the receipt.
        /// </summary>
        public Result isCancelled() { return Result.False; }
        public Result isFreeTrial() { return Result.False; }
        public Result isAutoRenewing() { return Result.False; }
        public TimeSpan getRemainingTime() { return Expired() ? TimeSpan.Zero : expireDate - DateTime.UtcNow; }

        private bool Expired()
        {
            return DateTime.UtcNow >= expireDate;
        }
    }

    public class SubscriptionManager
    {
        private readonly Product product;
        private readonly string introJson;

        public SubscriptionManager(Product product, string intro_json)
        {
            this.product = product;
            // The intro JSON is kept but never read here. Unity IAP uses it for introductory price
            // details.
            introJson = intro_json;
        }

        public SubscriptionInfo getSubscriptionInfo()
        {
            if (product == null || string.IsNullOrEmpty(product.receipt))
            {
                throw new InvalidOperationException("The product has no receipt");
            }
            var wrapper = MiniJson.JsonDecode(product.receipt) as Dictionary<string, object>;
            if (wrapper == null || !wrapper.TryGetValue("Store", out var store) || !wrapper.TryGetValue("Payload", out var payloadText))
            {
                throw new InvalidOperationException("The product receipt is not a unified receipt");
            }
            // Any store other than Google Play throws here. Unity IAP also reads Apple App Store
            // receipts.
            if (!GooglePlay.Name.Equals(store))
            {
                throw new NotSupportedException("Subscription info of " + store + " receipts is not available in this stand-in");
            }

            var payload = (Dictionary<string, object>) MiniJson.JsonDecode((string) payloadText);
            var purchase = (Dictionary<string, object>) MiniJson.JsonDecode((string) payload["json"]);
            var sku = payload.TryGetValue("skuDetails", out var skuText)
                ? MiniJson.JsonDecode((string) skuText) as Dictionary<string, object>
                : null;

            var purchaseDate = DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(purchase["purchaseTime"])).UtcDateTime;
            bool isSubscription = sku != null && "subs".Equals(sku.TryGetValue("type", out var type) ? type : null);
            string period = sku != null && sku.TryGetValue("subscriptionPeriod", out var p) ? p as string : null;
            var expireDate = isSubscription ? AddPeriod(purchaseDate, period) : purchaseDate;
            return new SubscriptionInfo(product.definition.storeSpecificId, purchaseDate, expireDate, isSubscription);
        }

        private static DateTime AddPeriod(DateTime start, string isoPeriod)
        {
            var match = Regex.Match(isoPeriod ?? string.Empty, @"^P(?:(\d+)Y)?(?:(\d+)M)?(?:(\d+)W)?(?:(\d+)D)?$");
            if (!match.Success)
            {
                throw new FormatException("Not an ISO 8601 subscription period: " + isoPeriod);
            }
            int Part(int index) => match.Groups[index].Success ? int.Parse(match.Groups[index].Value) : 0;
            return start.AddYears(Part(1)).AddMonths(Part(2)).AddDays(Part(3) * 7 + Part(4));
        }
    }
}
