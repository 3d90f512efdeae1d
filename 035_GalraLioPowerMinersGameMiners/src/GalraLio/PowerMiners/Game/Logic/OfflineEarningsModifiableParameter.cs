/*
 * A modifiable game parameter for offline productivity. Its default is read from the mining
 * config, and it can report how far modifiers raise it above that base, as a percentage.
 */
using System;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Logic
{
    public sealed class OfflineEarningsModifiableParameter : ModifiableGameParameter<OfflineEarningsModifiableParameter>
    {
        protected override void PrepareDefault()
        {
            base.PrepareDefault();

            // Set after base preparation, so the config coefficient becomes the default Value.
            this.Value = Fetch<MiningConfig>().OfflineEarnings.ProductivityCoef;
        }

        public int CalculateExtraProductivity()
        {
            // Percentage above Value, rounded. For example, with Value 2.0 and Calculate() 2.5:
            // 2.5 × 100 / 2 − 100 = 25. An unmodified parameter gives 0.
            return (int) Math.Round(this.Calculate() * 100d / this.Value - 100d);
        }
    }
}
