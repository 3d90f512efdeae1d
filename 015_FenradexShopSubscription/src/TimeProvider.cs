/*
 * Supplies the current UTC time behind ITimeProvider, which the subscription countdown reads.
 */
namespace Fenradex.Shop.Subscription
{
    using System;

    internal sealed class TimeProvider : ITimeProvider
    {
        public DateTime CurrentTime => DateTime.UtcNow;
    }
}
