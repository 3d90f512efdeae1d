/*
 * One recorded subscription purchase: the product id, the transaction id, when it was started and
 * when it expires.
 */
using System;

namespace Fenradex.Shop.Subscription.Domain
{
    public sealed class SubscriptionHistoryData
    {
        public string InAppId { get; set; }

        public string TransactionId { get; set; }

        public DateTime ExpireTime { get; set; }
        
        public DateTime StartTime { get; set; }
    }
}
