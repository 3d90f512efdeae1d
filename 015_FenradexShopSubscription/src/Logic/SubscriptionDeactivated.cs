/*
 * Signal with no arguments, dispatched when a scheduled subscription expiry time arrives.
 */
using strange.extensions.signal.impl;

namespace Fenradex.Shop.Subscription.Logic
{
    public sealed class SubscriptionDeactivated : Signal
    {
    }
}
