/*
 * Exposes the current time and time zone through an interface.
 */
using System;

namespace GalraLio.PowerMiners.Analytics
{
    internal interface ITimeProvider
    {
        DateTime CurrentTime { get; }
        TimeZone CurrentTimeZone { get; }
    }
}
