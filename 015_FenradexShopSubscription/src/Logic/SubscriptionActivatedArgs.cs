/*
 * Payload of the activation signal, holding the expiry of the period that started.
 */
using System;

namespace Fenradex.Shop.Subscription.Logic
{
    public sealed class SubscriptionActivatedArgs
    {
        public DateTime ExpireDate { get; internal set; }
    }
}
