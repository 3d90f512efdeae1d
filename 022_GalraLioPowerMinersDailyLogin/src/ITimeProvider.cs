/*
 * Exposes the current time through an interface, so its source can be replaced.
 */
using System;

namespace GalraLio.PowerMiners.DailyLogin {
    internal interface ITimeProvider {
        DateTime CurrentTime { get; }
    }
}
