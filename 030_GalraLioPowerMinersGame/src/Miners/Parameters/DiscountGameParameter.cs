/*
 * Parameter whose collected percents lower its value as a discount, with multipliers refused.
 */
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
	public abstract class DiscountGameParameter<T> : ModifiableGameParameter<T> where T : ModifiableGameParameter<T>
	{
		public override double Calculate()
		{
			PrepareDefault();

			Provider.Process(this as T);

			// Capping at 99 keeps the result above zero: Value 200 with Percents 150 gives 200 -
			// 198 = 2, and Percents 25 gives 150.
			Percents = System.Math.Min(Percents, 99);

			return Value - (Value / 100 * Percents);
		}

		public override void AddMultiplier(float multiplier)
		{
			Debug.LogError($"Discount parameter of type {this} does not support Multiplier");
		}
	}
}
