/*
 * Read-only view of the gameplay counters and elapsed time that the statistics indicators display.
 */
using System;

namespace GalraLio.PowerMiners.Statistics.Logic
{
    public interface IGameStatistics
    {
        int TotalMineTaps { get; }
        int TotalConveyorTaps { get; }
        int TotalMerges { get; }
        TimeSpan TotalSpentTime { get; }
    }
}
