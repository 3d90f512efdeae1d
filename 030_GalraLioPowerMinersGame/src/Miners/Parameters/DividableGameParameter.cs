/*
 * Parameter whose collected multiplier and percents divide its value, shrinking it.
 */
using System.Linq;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
	public abstract class DividableGameParameter<T> : ModifiableGameParameter<T> where T : ModifiableGameParameter<T>
	{
		public override double Calculate()
		{
			PrepareDefault();

			Provider.Process(this as T);

			// A multiplier below 1 is raised to 1 so the value is never enlarged: Value 60,
			// Multiplier 0, Percents 50 gives 60 / 1.5 = 40.
			Multiplier = System.Math.Max(Multiplier, 1f);

			if (Percents > 0f)
			{
				Multiplier += Percents / 100f;
			}

			return Value / Multiplier;
		}
	}
}
