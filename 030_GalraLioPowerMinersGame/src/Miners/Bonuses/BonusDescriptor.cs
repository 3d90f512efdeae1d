/*
 * Typed base for bonus descriptors, adding summing and copying between descriptors of the same
 * concrete type T.
 */
using System;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
	public abstract class BonusDescriptor<T> : BonusDescriptor where T : BonusDescriptor<T>, new()
	{
		public override BonusDescriptor SumWith(BonusDescriptor descriptor)
		{
			// A descriptor of any other concrete type is refused with an exception rather than
			// summed.
			if (!(descriptor is T typed))
			{
				throw new Exception("Can not add descriptors of different types");
			}

			return TypedSum(typed);
		}

		public override BonusDescriptor Clone()
		{
			var result = new T();
			result.Percents = Percents;
			result.Amount = Amount;
			result.Multiplier = Multiplier;
			// Duration is copied into a new config so the clone and the source do not share it; a
			// null Duration stays null.
			result.Duration = Duration == null ? null : new DurationConfig {
				DurationSeconds = Duration.DurationSeconds
			};
			return result;
		}

		/// <summary>
		/// Adds Percents, Amount and Multiplier field by field, e.g. 10% + 5% gives 15%. Duration
		/// is not copied from either operand, so the result keeps whatever new T() sets.
		/// </summary>
		public T TypedSum(BonusDescriptor descriptor)
		{
			var result = new T();
			result.Percents = descriptor.Percents + this.Percents;
			result.Amount = descriptor.Amount + this.Amount;
			result.Multiplier = descriptor.Multiplier + this.Multiplier;
			return result;
		}
	}
}
