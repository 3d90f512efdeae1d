/*
 * Tags a bonus duration parameter with the bonus that owns it, so that duration modifiers can be
 * limited to bonuses carrying certain tags. The parameter's starting value comes from that bonus's
 * configured duration.
 */
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Bonuses.General.Tags
{
	public class BonusDuration : ModifiableGameParameter<BonusDuration>
	{
		public ContinuousBonus Bonus { get; private set; }

		/// <summary>
		/// Must be called before the default is prepared, because PrepareDefault reads Bonus;
		/// returns this so it can be chained.
		/// </summary>
		public BonusDuration For(ContinuousBonus bonus)
		{
			Bonus = bonus;
			return this;
		}

		protected override void PrepareDefault()
		{
			// A bonus with no Duration config starts at double.MaxValue, so its duration is
			// effectively unlimited.
			Value = Bonus.Descriptor.Duration?.DurationSeconds ?? double.MaxValue;
		}
	}

	public class BonusDurationModifier : GameParameterModifier<BonusDuration>
	{
		private readonly BonusTag[] tags;

		public BonusDurationModifier(params BonusTag[] tags)
		{
			this.tags = tags;
		}

		/// <summary>
		/// With no tags (null or empty) the modifier hits every bonus duration; otherwise one
		/// matching tag on the bonus is enough.
		/// </summary>
		protected override bool CanBeAppliedTo(BonusDuration parameter)
		{
			return tags == null
				|| tags.Length == 0
				|| tags.Any(tag => parameter.Bonus.HasTag(tag));
		}
	}
}
