/*
 * Per-mine balance data held in level-indexed arrays. The capacity lookups map a mining zone's
 * 1-based level onto the 0-based Capacity array.
 */
using System;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Production;

namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    public class MineConfig
    {
        public int Index { get; set; }

        public ConveyorConfig Conveyor { get; set; }

        public double[] Prices { get; set; }

        public int[] Capacity { get; set; }

        public float TapCoefficient { get; set; }

        public TilesConfig Tiles { get; set; }

        /// <summary>
        /// Maximum level on tapped(offline) zones for this mine
        /// </summary>
        public int MaxLevel => Math.Min(Prices.Length, Capacity.Length);

        public int GetCapacityOf(MiningZone zone)
        {
            // Zone level 1 reads Capacity[0]. A level of 0, or one above Capacity.Length, throws.
            return Capacity[zone.Level - 1];
        }

        public int GetCapacityAfterUpgradeOf(MiningZone zone)
        {
            // Reads one slot ahead: at level 3 it returns Capacity[3], the next level's value. A
            // zone already at Capacity.Length has no next entry, so this throws.
            return Capacity[zone.Level];
        }
    }
}
