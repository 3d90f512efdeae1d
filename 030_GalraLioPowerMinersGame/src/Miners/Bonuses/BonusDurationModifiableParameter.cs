/*
 * Modifiable parameter whose starting value is the seconds of a given duration config.
 */
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
	public sealed class BonusDurationModifiableParameter : ModifiableGameParameter<BonusDurationModifiableParameter>
	{
		private DurationConfig config;

		/// <summary>
		/// Call before the value is prepared, since PrepareDefault reads config.
		/// </summary>
		public BonusDurationModifiableParameter For(DurationConfig config)
		{
			this.config = config;
			return this;
		}

		protected override void PrepareDefault()
		{
			Value = config.DurationSeconds;
		}
	}
}
