/*
 * Supplies the current time used for the subscription's expiry and reward checks.
 */
using System;

namespace Fenradex.Shop.Subscription
{
    internal interface ITimeProvider
    {
        DateTime CurrentTime { get; }
    }
}
