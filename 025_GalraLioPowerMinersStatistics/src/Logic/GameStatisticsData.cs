/*
 * Stores the persisted tap and merge counters plus the UTC time the initial save was created,
 * under the "Statistics" save key.
 */
using System;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.PowerMiners.Statistics.Logic
{
    [SaveComponent("Statistics")]
    public class GameStatisticsData : IComponentSave
    {
        public int TotalMineTaps { get; set; }
        public int TotalConveyorTaps { get; set; }
        public int TotalMerges { get; set; }
        public DateTime InstallTime { get; set; }
    }
}
