/*
 * Per-level upgrade prices and capacities. MaxLevel is the length of the shorter array, so 5
 * prices and 4 capacities give 4.
 */
namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    using System;

    public class MineUpgrades
    {
        public double[] Prices { get; set; }

        public int[] Capacity { get; set; }

        public float TapCoefficient { get; set; }

        public int MaxLevel => Math.Min(Prices.Length, Capacity.Length);
    }
}
